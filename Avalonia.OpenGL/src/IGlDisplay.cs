namespace Avalonia.OpenGL
{
    /// <summary>
    /// The GL display a surface belongs to.
    /// </summary>
    public interface IGlDisplay
    {
    }
}
