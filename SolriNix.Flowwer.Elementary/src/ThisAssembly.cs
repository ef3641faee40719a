/// <summary>
/// Holds the target framework name as a compile-time constant, matching
/// GitInfo.MSBuildSolutionNetCoreAppVersion.
/// </summary>
internal class ThisAssembly
{
    public static class Constants
    {
        public const string MSBuildSolutionNetCoreAppVersion = "net8.0";
    }
}
