using System.CodeDom.Compiler;
using System.Diagnostics.CodeAnalysis;

/// <summary>
/// Provides programmatic access to the assembly and bound source code version information for this assembly.
/// </summary>
[GeneratedCode("Nerdbank.GitVersioning.Tasks", "3.5.119.9565")]
[ExcludeFromCodeCoverage]
internal static class ThisAssembly
{
    #region Assembly symbols
    internal const string AssemblyConfiguration = "Debug";
    internal const string AssemblyFileVersion = "2.0.0.44128";
    internal const string AssemblyInformationalVersion = "2.0.0+ac608cf76f";
    internal const string AssemblyName = "Siemens.Collaboration.Net";
    internal const string AssemblyTitle = "Siemens.Collaboration.Net";
    internal const string AssemblyVersion = "2.0.0.0";
    internal const bool IsPrerelease = false;
    internal const bool IsPublicRelease = true;
    /// <summary>
    /// The public key of the strong name used to sign this assembly.
    /// </summary>
    internal const string PublicKey = "002400000480000094000000060200000024000052534131000400000100010085b64047cba8832ef3173dfe1b3381a8eda6edfe05aabb32b3df67d53d5f22ff846486b8a2a558b8b68c6ecae118168be0666f80d1ef483bd6994ee5571b65b49c7ffced9b81c4155695f63b1d01a9cdb8004f3ceb1cc43bffda9bc8e40cde165abcf6cbca33b1641063c161158d5052ae15571c56f15a5bc164d053181bc3a9";
    internal const string PublicKeyToken = "270fec7c1f6d7fdd";
    internal const string RootNamespace = "Siemens.Collaboration.Net";
    #endregion
    #region Git commit information

    /// <summary>
    /// Gets the date of the last Git commit.
    /// </summary>
    /// <remarks>
    /// This value reflects the last commit made to the original, unstamped files.
    /// </remarks>
    internal static readonly System.DateTime GitCommitDate = new System.DateTime(638209563340000000L, System.DateTimeKind.Utc);
    /// <summary>
    /// The Git commit hash of the original, unstamped files.
    /// </summary>
    internal const string GitCommitId = "ac608cf76fa5e2cb5ecb4044143939e587277f4c";
    #endregion
}
