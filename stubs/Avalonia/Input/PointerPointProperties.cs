// Stand-in for the framework's PointerPointProperties: the button state of a pointer event.
namespace Avalonia.Input
{
    public class PointerPointProperties
    {
        public bool IsLeftButtonPressed { get; init; }

        public bool IsMiddleButtonPressed { get; init; }

        public bool IsRightButtonPressed { get; init; }

        public PointerUpdateKind PointerUpdateKind { get; init; } = PointerUpdateKind.Other;
    }
}
