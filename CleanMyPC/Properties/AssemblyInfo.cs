using System.Reflection;

// The settings file records this version; the last settings patch (1.5.3) must not be newer.
[assembly: AssemblyVersion("1.5.3.0")]
[assembly: AssemblyFileVersion("1.5.3.0")]
