// Stands in for the point-of-sale front program's plug-in loading: it loads a plug-in assembly, reads
// each plug-in class's licence module and asks the licence server before it creates the class.
using System.Reflection;
using System.Runtime.Loader;
using Brarovo.Front.Api;
using Brarovo.Front.Api.Attributes;

namespace Brarovo.Front.Host;

public static class PluginHost
{
    public static int Main(string[] args)
    {
        if (args.Length != 1)
        {
            Console.Error.WriteLine("usage: Brarovo.Front.Host <plug-in assembly>");
            return 2;
        }

        return Load(args[0], new LicenseServer(), Console.Out).Count > 0 ? 0 : 1;
    }

    /// <summary>Returns the plug-ins created; a class whose module is not licensed is never created.</summary>
    public static IReadOnlyList<IFrontPlugin> Load(string assemblyPath, LicenseServer licenseServer, TextWriter output)
    {
        var folder = Path.GetDirectoryName(Path.GetFullPath(assemblyPath))!;
        // The plug-in's own dependencies lie beside it; the SDK is the host's.
        AssemblyLoadContext.Default.Resolving += (context, name) =>
        {
            var path = Path.Combine(folder, name.Name + ".dll");
            return File.Exists(path) ? context.LoadFromAssemblyPath(path) : null;
        };

        var plugins = new List<IFrontPlugin>();
        var assembly = Assembly.LoadFrom(assemblyPath);

        foreach (var type in assembly.GetTypes().Where(t => typeof(IFrontPlugin).IsAssignableFrom(t) && !t.IsAbstract))
        {
            var moduleId = type.GetCustomAttribute<PluginLicenseModuleIdAttribute>()?.ModuleId;

            if (moduleId is null || !licenseServer.IsGranted(moduleId.Value))
            {
                output.WriteLine($"Licence refused for module {moduleId?.ToString() ?? "(none)"}: plug-in {type.FullName} is not created");
                continue;
            }

            output.WriteLine($"Licence granted for module {moduleId}: creating {type.FullName}");
            plugins.Add((IFrontPlugin)Activator.CreateInstance(type, nonPublic: true)!);
        }

        return plugins;
    }
}
