// Stand-in for the framework's Android and iOS host views: a native view that shows a visual tree
// under an EmbeddableControlRoot, whose content is the view's Content.
using Avalonia.Controls.Embedding;

namespace Avalonia.Android
{
    public class AvaloniaView
    {
        private readonly EmbeddableControlRoot _root = new();

        public AvaloniaView(global::Android.Content.Context context)
        {
        }

        public object? Content
        {
            get => _root.Content;
            set => _root.Content = value;
        }

        public global::Android.Graphics.Color BackgroundColor { get; private set; }

        public void SetBackgroundColor(global::Android.Graphics.Color color) => BackgroundColor = color;
    }
}

namespace Avalonia.iOS
{
    public class AvaloniaView
    {
        private readonly EmbeddableControlRoot _root = new();

        public object? Content
        {
            get => _root.Content;
            set => _root.Content = value;
        }
    }
}
