/*
 * Sets the assembly's title, product, version and configuration attributes; the ThisAssembly class
 * itself is empty.
 */
using System.Reflection;

[assembly: AssemblyConfiguration("Release")]
[assembly: AssemblyFileVersion("24.1.57.0")]
[assembly: AssemblyInformationalVersion("24.1.57")]
[assembly: AssemblyProduct("FLOWWER")]
[assembly: AssemblyTitle("FLOWWER")]

internal class ThisAssembly
{
}
