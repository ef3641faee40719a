using System;
using SolriNix.FrameworkExtensions.Properties;

namespace SolriNix.FrameworkExtensions;

/// <summary>
/// Git Infos about the SDK, extracted via linked <see cref="ThisAssembly"/> source file.
/// </summary>
public static class SdkGitInfo
{
    /// <summary>
    /// Example:
    /// v1.8.11-29-g6ed4b4e@HEAD
    /// </summary>
    public static readonly string TagAndBranch = ThisAssembly.Git.Tag + "@" + ThisAssembly.Git.Branch + (ThisAssembly.Git.IsDirty ? "\\+" : string.Empty);

    /// <summary>
    /// Example:
    /// 1
    /// </summary>
    public static readonly string Major = ThisAssembly.Git.SemVer.Major;

    /// <summary>
    /// Example:
    /// 8
    /// </summary>
    public static readonly string Minor = ThisAssembly.Git.SemVer.Minor;

    /// <summary>
    /// Example:
    /// 11
    /// </summary>
    public static readonly string Patch = ThisAssembly.Git.SemVer.Patch;

    /// <summary>
    /// Example:
    /// 1.8.11
    /// </summary>
    public static readonly string SemVer = Major + "." + Minor + "." + Patch;

    /// <summary>
    /// Example:
    /// 6ed4b4e
    /// </summary>
    public static readonly string Commit = ThisAssembly.Git.Commit;

    /// <summary>
    /// Example:
    /// 2023-09-04T18:14:22+02:00
    /// </summary>
    public static readonly string CommitDate = ThisAssembly.Git.CommitDate;

    /// <summary>
    /// Example:
    /// 2023-09-04T18:14:22+02:00.
    /// </summary>
    public static readonly DateTimeOffset? CommitDateTimeOffset = DateTimeOffset.TryParse(CommitDate, out var datetime) ? datetime : null;
}
