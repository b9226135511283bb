/*
 * Checks diagnostics views by constructing each one and then reading its .axaml as XML. Every
 * attribute of the form {Binding a.b.c} must resolve property by property from the data type in
 * scope. That type comes from the nearest x:DataType or DataType, or from the view model named
 * after the view. An ItemsSource binding makes the collection's element type the scope for the
 * element's children.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using Avalonia.Diagnostics.Views;
using Xunit;

namespace Avalonia.DataGridTests
{
    public class DiagnosticsViewTests
    {
        /// <summary>
        /// This is the XAML language namespace, under which x:DataType is declared.
        /// </summary>
        private static readonly XNamespace X = "http://schemas.microsoft.com/winfx/2006/xaml";

        [Theory]
        [InlineData(typeof(HotKeyPageView))]
        [InlineData(typeof(ResourceDetailsView))]
        public void View_loads_its_axaml_and_every_binding_names_a_view_model_member(Type viewType)
        {
            // The constructor runs AvaloniaXamlLoader.Load, which needs the view's own .axaml.
            Assert.NotNull(Activator.CreateInstance(viewType));

            // The markup is read from the manifest resource named after the view type plus
            // ".axaml".
            using var stream = viewType.Assembly.GetManifestResourceStream(viewType.Name + ".axaml");
            var root = XDocument.Load(stream).Root;
            // A view without x:DataType binds to the view model named after it.
            var context = DataType(root) ?? viewType.Assembly.GetType("Avalonia.Diagnostics.ViewModels." + viewType.Name + "Model", true);
            var paths = new List<string>();
            Check(root, context, paths);
            Assert.NotEmpty(paths);
        }

        /// <summary>
        /// Only the path right after "{Binding " is captured, so a binding that begins with a named
        /// argument is skipped. Each path segment must be a public property, and each step moves to
        /// that property's type.
        /// </summary>
        private static void Check(XElement element, Type context, List<string> paths)
        {
            context = DataType(element) ?? context;
            Type itemType = null;
            foreach (var attribute in element.Attributes())
            {
                var match = Regex.Match(attribute.Value, @"^\{Binding\s+([\w.]+)");
                if (!match.Success)
                    continue;
                var type = context;
                foreach (var name in match.Groups[1].Value.Split('.'))
                {
                    var property = type.GetProperty(name);
                    Assert.True(property != null, $"{type.Name} has no {name} (bound in <{element.Name.LocalName} {attribute.Name}>)");
                    type = property.PropertyType;
                }
                if (attribute.Name.LocalName == "ItemsSource")
                {
                    // The type itself is included so that a property declared as IEnumerable<T>
                    // also yields T. First throws if the bound type is not a generic enumerable.
                    itemType = type.GetInterfaces().Append(type)
                        .First(i => i.IsGenericType && i.GetGenericTypeDefinition() == typeof(IEnumerable<>)).GetGenericArguments()[0];
                }
                paths.Add(match.Groups[1].Value);
            }
            foreach (var child in element.Elements())
                Check(child, itemType ?? context, paths);
        }

        /// <summary>
        /// The value has the form prefix:Name, and the prefix's xmlns is expected to be "using:Ns".
        /// For example, "p:Foo" with xmlns:p="using:A.B" resolves A.B.Foo in the diagnostics
        /// assembly, and an unknown type throws.
        /// </summary>
        private static Type DataType(XElement element)
        {
            var value = (string)element.Attribute(X + "DataType") ?? (string)element.Attribute("DataType");
            if (value == null)
                return null;
            var parts = value.Split(':');
            var ns = element.GetNamespaceOfPrefix(parts[0]).NamespaceName.Substring("using:".Length);
            return typeof(HotKeyPageView).Assembly.GetType(ns + "." + parts[1], true);
        }
    }
}
