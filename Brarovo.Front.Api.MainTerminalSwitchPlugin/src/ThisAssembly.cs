#pragma warning disable

using System;
using System.Reflection;

namespace Brarovo.Front.Api.MainTerminalSwitchPlugin;

/// <summary>
/// Provides build and version information about this assembly.
/// </summary>
[System.CodeDom.Compiler.GeneratedCode("Nerdbank.GitVersioning.Tasks", "3.6.133.12845")]
[System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
internal static class ThisAssembly
{
	/// <summary>
	/// The Git source control commit id of this build of the assembly.
	/// </summary>
	internal const string GitCommitId = @"695d7408260ad02128b152d2dd23c611d155c663";

	/// <summary>
	/// The timestamp of the Git source control commit that produced this build.
	/// </summary>
	internal static readonly DateTime GitCommitDate = new DateTime(638487724130000000L, DateTimeKind.Utc);

	/// <summary>
	/// A value indicating whether this is a prerelease.
	/// </summary>
	internal const bool IsPrerelease = false;

	/// <summary>
	/// A value indicating whether this release was produced for a public release.
	/// </summary>
	internal const bool IsPublicRelease = true;

	/// <summary>
	/// A value indicating which MSBuild Configuration this assembly was built with.
	/// </summary>
	internal const string AssemblyConfiguration = @"Release";

	/// <summary>
	/// The assembly informational version.
	/// </summary>
	internal const string AssemblyInformationalVersion = @"1.2.1+695d740826";

	/// <summary>
	/// The file version.
	/// </summary>
	internal const string AssemblyFileVersion = @"1.2.1.26973";

	/// <summary>
	/// The assembly version.
	/// </summary>
	internal const string AssemblyVersion = @"1.2.0.0";

	/// <summary>
	/// The value of the AssemblyTitle attribute of the assembly.
	/// </summary>
	internal const string AssemblyTitle = @"Brarovo.Front.Api.MainTerminalSwitchPlugin";

	/// <summary>
	/// The value of the AssemblyName attribute of the assembly.
	/// </summary>
	internal const string AssemblyName = @"Brarovo.Front.Api.MainTerminalSwitchPlugin";

	/// <summary>
	/// The default namespace of the project.
	/// </summary>
	internal const string RootNamespace = @"Brarovo.Front.Api.MainTerminalSwitchPlugin";
}
