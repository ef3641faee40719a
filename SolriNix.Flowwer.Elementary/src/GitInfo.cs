/*
 * Holds fixed build and version data as static members, set once by the static constructor; only
 * the constant is usable without running it. Order matters there: SemVer joins Major, Minor and
 * Patch, and TagAndBranch reads GitTag, GitBranch and IsDirtyRepo, so those are assigned first.
 */
using System;

namespace SolriNix.Flowwer.Elementary;
public static class GitInfo
{
    public const string MajorMinorPatchSemVer = "24.1.57";
    public static readonly string Major;
    public static readonly string Minor;
    public static readonly string Patch;
    public static readonly string SemVer;
    public static readonly string Commit;
    public static readonly string CommitDate;
    public static readonly string GitTag;
    public static readonly string GitBranch;
    public static readonly bool IsDirtyRepo;
    public static readonly string TagAndBranch;
    public static readonly DateTimeOffset? CommitDateTimeOffset;
    public static readonly string ProjectTargetFrameworkMoniker;
    public static readonly string AssemblyInfoProduct;
    public static readonly string MSBuildSolutionNetCoreAppVersion;
    public static readonly string BuildTime;

    static GitInfo()
    {
        Major = "24";
        Minor = "1";
        Patch = "57";
        SemVer = $"{Major}.{Minor}.{Patch}";
        Commit = "6e91a0c9c";
        CommitDate = "2024-01-05T16:02:41+01:00";
        GitTag = "v24.1.0-57-g6e91a0c9c";
        GitBranch = "HEAD";
        IsDirtyRepo = false;
        // With IsDirtyRepo false the suffix is empty, so the result is GitTag plus "@HEAD".
        TagAndBranch = GitTag + "@" + GitBranch + (IsDirtyRepo ? "+DiRe" : string.Empty);
        // A parse failure yields null rather than an exception.
        CommitDateTimeOffset = DateTimeOffset.TryParse("2024-01-05T16:02:41+01:00", out var parsed)
            ? parsed
            : null;
        ProjectTargetFrameworkMoniker = ".NETCoreApp,Version=v8.0";
        AssemblyInfoProduct = "FLOWWER";
        MSBuildSolutionNetCoreAppVersion = "net8.0";
        BuildTime = "150335Z";
    }
}
