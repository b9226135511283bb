// Stand-in for the framework's ITopLevelImpl: the platform window behind a TopLevel.
namespace Avalonia.Platform
{
    public interface ITopLevelImpl
    {
        IPlatformHandle? Handle => null;
    }
}
