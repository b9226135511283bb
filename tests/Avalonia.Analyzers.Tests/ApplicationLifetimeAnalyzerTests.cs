/*
 * Compiles minimal declarations of the Avalonia application and lifetime types together with a
 * sample class, with nullable annotations on, and runs ApplicationLifetimeAnalyzer over them. One
 * test checks that AVA2003 is reported once on each line marked "fires" and on no other line. The
 * other renames Application so that the same casts no longer involve that type, and expects no
 * diagnostics.
 */
using System.Collections.Immutable;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.CodeAnalysis;
using Microsoft.CodeAnalysis.CSharp;
using Microsoft.CodeAnalysis.Diagnostics;
using Xunit;

namespace Avalonia.Analyzers.Tests;

public class ApplicationLifetimeAnalyzerTests
{
    /// <summary>
    /// The types carry their real namespaces so that the sample compiles with only the core library
    /// referenced, and the analyzer sees the same type names it would see in an application.
    /// </summary>
    private const string Framework = """
        namespace Avalonia.Controls.ApplicationLifetimes
        {
            public interface IApplicationLifetime { }
            public interface IClassicDesktopStyleApplicationLifetime : IApplicationLifetime { }
            public class DesktopLifetime : IClassicDesktopStyleApplicationLifetime { }
        }
        namespace Avalonia
        {
            public class Application
            {
                public static Application? Current { get; set; }
                public Controls.ApplicationLifetimes.IApplicationLifetime? ApplicationLifetime { get; set; }
            }
        }
        """;

    // Each statement stands on its own line; the ones marked "fires" must get AVA2003, no other.
    private const string Uses = """
        using Avalonia;
        using Avalonia.Controls.ApplicationLifetimes;
        class Uses
        {
            void Run(Application app, IApplicationLifetime local)
            {
                var a = (IClassicDesktopStyleApplicationLifetime)app.ApplicationLifetime!; // fires
                var b = (IClassicDesktopStyleApplicationLifetime?)Application.Current?.ApplicationLifetime; // fires
                var c = (app.ApplicationLifetime as IClassicDesktopStyleApplicationLifetime)!; // fires
                var d = ((DesktopLifetime)(app.ApplicationLifetime!)); // fires
                var e = app.ApplicationLifetime as IClassicDesktopStyleApplicationLifetime;
                if (app.ApplicationLifetime is IClassicDesktopStyleApplicationLifetime f) { }
                var g = (IApplicationLifetime)app.ApplicationLifetime!;
                var h = (object)app.ApplicationLifetime!;
                var i = (IClassicDesktopStyleApplicationLifetime)local;
            }
        }
        """;

    /// <summary>
    /// Every source is parsed under the same path, and only the core library is referenced.
    /// Nullable is enabled so that the sample's `?` and `!` compile as annotations. Only analyzer
    /// diagnostics are returned, and compiler warnings are ignored.
    /// </summary>
    private static async Task<ImmutableArray<Diagnostic>> Analyze(params string[] sources)
    {
        var references = new[] { MetadataReference.CreateFromFile(typeof(object).Assembly.Location) };
        var compilation = CSharpCompilation.Create("Sample",
            sources.Select(source => CSharpSyntaxTree.ParseText(source, path: "Uses.cs")), references,
            new CSharpCompilationOptions(OutputKind.DynamicallyLinkedLibrary, nullableContextOptions: NullableContextOptions.Enable));
        // A broken sample would fail here, rather than surfacing later as missing or misplaced
        // analyzer diagnostics.
        Assert.Empty(compilation.GetDiagnostics().Where(d => d.Severity == DiagnosticSeverity.Error));
        return await compilation.WithAnalyzers([new ApplicationLifetimeAnalyzer()]).GetAnalyzerDiagnosticsAsync();
    }

    [Fact]
    public async Task Reports_unchecked_casts_of_the_lifetime_only()
    {
        var diagnostics = await Analyze(Framework, Uses);

        // The split gives zero-based line indexes, which is also how StartLinePosition counts
        // within the Uses tree. The marked casts sit on indexes 6 to 9, so the diagnostics must
        // come out as exactly [6, 7, 8, 9] in that order.
        var lines = Uses.Split('\n');
        var expected = Enumerable.Range(0, lines.Length).Where(i => lines[i].Contains("// fires"));
        Assert.Equal(expected, diagnostics.Select(d => d.Location.GetLineSpan().StartLinePosition.Line));
        Assert.All(diagnostics, d => Assert.Equal("AVA2003", d.Id));
        Assert.Contains("'IClassicDesktopStyleApplicationLifetime'", diagnostics[0].GetMessage());
    }

    [Fact]
    public async Task Stays_silent_without_the_framework()
    {
        // Both sources are renamed together so that the compile-error check in Analyze still
        // passes, while no type named Avalonia.Application remains.
        var framework = Framework.Replace("public class Application", "public class NotApplication")
            .Replace("Application? Current", "NotApplication? Current");
        var uses = Uses.Replace("Application app", "NotApplication app").Replace("Application.Current", "NotApplication.Current");

        Assert.Empty(await Analyze(framework, uses));
    }
}
