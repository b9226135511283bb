[System.CodeDom.Compiler.GeneratedCode("Nerdbank.GitVersioning.Tasks", "3.6.133.12845")]
[System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
static partial class ThisAssembly
{
	/// <summary>The build configuration used to build this assembly.</summary>
	internal const string AssemblyConfiguration = "Release";

	/// <summary>The file version of this assembly.</summary>
	internal const string AssemblyFileVersion = "1.2.45.10906";

	/// <summary>The name of this assembly.</summary>
	internal const string AssemblyName = "Brarovo.Front.Api.UINotificationPlugin";

	/// <summary>The title of this assembly.</summary>
	internal const string AssemblyTitle = "Brarovo.Front.Api.UINotificationPlugin";

	/// <summary>The version of this assembly.</summary>
	internal const string AssemblyVersion = "1.2.0.0";

	/// <summary>The root namespace of the project that built this assembly.</summary>
	internal const string RootNamespace = "Brarovo.Front.Api.UINotificationPlugin";

	/// <summary>The commit ID for the source code used to build this assembly.</summary>
	internal const string GitCommitId = "2a9aae7a0939312f2293c7e39b6bd83a8a38e01d";

	/// <summary>The date of the commit that the source code used to build this assembly.</summary>
	internal static readonly global::System.DateTime GitCommitDate = new global::System.DateTime(638773065760000000, global::System.DateTimeKind.Utc);

	/// <summary>Identifies whether this assembly was built from publicly released source code.</summary>
	internal const bool IsPublicRelease = true;

	/// <summary>Identifies whether this assembly was built from a pre-release version.</summary>
	internal const bool IsPrerelease = false;

	/// <summary>The Major.Minor.Build.Revision version portion without the Prerelease suffix.</summary>
	internal const string AssemblyInformationalVersion = "1.2.45+2a9aae7a09";
}
