// Stand-in for the framework's Location: the side a button spinner's buttons sit on.
namespace Avalonia.Controls
{
    public enum Location
    {
        Left,
        Right,
    }
}
