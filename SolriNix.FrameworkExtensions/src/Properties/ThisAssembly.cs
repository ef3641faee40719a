namespace SolriNix.FrameworkExtensions.Properties {
  /// <summary>
  /// Stamps the assembly being compiled with the git commit/source and build
  /// date/time of the compilation.
  /// </summary>
  partial class ThisAssembly {
    /// <summary>
    /// Provides access to the git commit and source metadata for compilation.
    /// </summary>
    public partial class Git {
      /// <summary>
      /// The value of the current HEAD commit.
      /// </summary>
      public const string Commit = @"f2427e9";

      /// <summary>
      /// The datetimeoffset of when HEAD was committed.
      /// </summary>
      public const string CommitDate = @"2024-01-05T14:17:30+01:00";

      /// <summary>
      /// The active branch name.
      /// </summary>
      public const string Branch = @"HEAD";

      /// <summary>
      /// The tag associated with the current HEAD or the nearest available tag.
      /// </summary>
      public const string Tag = @"v23.12.0-33-gf2427e9";

      /// <summary>
      /// The value of whether there were any modifications to track files in the repository.
      /// </summary>
      public const bool IsDirty = false;

      /// <summary>
      /// The value of whether there were any modifications to track files in the repository.
      /// </summary>
      public const string IsDirtyString = @"false";

      /// <summary>
      /// The fetch URL of the first git remote.
      /// </summary>
      public const string RepositoryUrl = @"https://gitlab.example/libs/sdk.git";

      /// <summary>
      /// The SHA of the current HEAD commit.
      /// </summary>
      public const string Sha = @"f2427e9f75a5f2da18a1ec2d6f7f2157f2a39b12";

      /// <summary>
      /// The count of the commits since the last tag.
      /// </summary>
      public const string Commits = @"33";

      /// <summary>
      /// The last tag in the repo history.
      /// </summary>
      public const string BaseTag = @"v23.12.0";

      /// <summary>
      /// Provides information about the base version coming from the last tag.
      /// </summary>
      public partial class BaseVersion {
        /// <summary>
        /// The base version derived from the last tag.
        /// </summary>
        public const string Major = @"23";

        /// <summary>
        /// The base version derived from the last tag.
        /// </summary>
        public const string Minor = @"12";

        /// <summary>
        /// The base version derived from the last tag.
        /// </summary>
        public const string Patch = @"0";
      }

      /// <summary>
      /// Provides information about the assembly version derived from the current git HEAD.
      /// </summary>
      public partial class SemVer {
        /// <summary>
        /// The assembly's derived major version.
        /// </summary>
        public const string Major = @"23";

        /// <summary>
        /// The assembly's derived minor version.
        /// </summary>
        public const string Minor = @"12";

        /// <summary>
        /// The assemlby's derived patch version.
        /// </summary>
        public const string Patch = @"33";

        /// <summary>
        /// The assembly's derived semver label.
        /// </summary>
        public const string Label = @"";

        /// <summary>
        /// The value of the semver label with a leading `-` dash if it is not an empty string.
        /// </summary>
        public const string DashLabel = @"";

        /// <summary>
        /// The data source for the assembly's semver: commit, tag, or package.
        /// </summary>
        public const string Source = @"Tag";
      }
    }
  }
}
