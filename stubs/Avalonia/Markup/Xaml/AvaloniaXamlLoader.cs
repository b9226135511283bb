// Stand-in for the framework's AvaloniaXamlLoader. The framework's XAML compiler is not had: this
// loader only finds the view's .axaml (shipped as an embedded resource of the view's assembly,
// named after the class) and checks that its x:Class is the view's class. It builds no control tree.
using System;
using System.Linq;
using System.Xml.Linq;

namespace Avalonia.Markup.Xaml
{
    public static class AvaloniaXamlLoader
    {
        private static readonly XNamespace s_x = "http://schemas.microsoft.com/winfx/2006/xaml";

        public static void Load(object obj)
        {
            var type = obj.GetType();
            var assembly = type.Assembly;
            var name = assembly.GetManifestResourceNames().FirstOrDefault(n => n == type.Name + ".axaml" || n.EndsWith("." + type.Name + ".axaml"))
                ?? throw new InvalidOperationException($"No .axaml for {type.FullName} in {assembly.GetName().Name}.");
            using var stream = assembly.GetManifestResourceStream(name)!;
            var xClass = (string?)XDocument.Load(stream).Root?.Attribute(s_x + "Class");
            if (xClass != type.FullName)
                throw new InvalidOperationException($"{name} declares x:Class '{xClass}', not {type.FullName}.");
        }
    }
}
