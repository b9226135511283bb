// Stands in for the host's licence server, which can't be had here: it refuses every module.
namespace Brarovo.Front.Host;

public class LicenseServer
{
    public bool IsGranted(int moduleId) => false;
}
