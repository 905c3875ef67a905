using System.Runtime.CompilerServices;

// The uninstall engine's internal classes (forbidden programs and folders, uninstallers) are
// tested from the test project.
[assembly: InternalsVisibleTo("CleanMyPC.Tests")]
