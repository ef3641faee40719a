namespace SolriNix.Flowwer.Elementary.Properties;

/// <summary>
/// Provides access to the MSBuild project information.
/// </summary>
internal class ThisAssembly
{
    /// <summary>
    /// Provides access to Git-related build information.
    /// </summary>
    public class Git
    {
        /// <summary>
        /// Value of the Git.IsDirty property.
        /// </summary>
        public const bool IsDirty = false;
        /// <summary>
        /// Value of the Git.IsDirtyString property.
        /// </summary>
        public const string IsDirtyString = "false";
        /// <summary>
        /// Value of the Git.RepositoryUrl property.
        /// </summary>
        public const string RepositoryUrl = "https://gitlab.example/team/product.git";
        /// <summary>
        /// Value of the Git.Branch property.
        /// </summary>
        public const string Branch = "HEAD";
        /// <summary>
        /// Value of the Git.Commit property.
        /// </summary>
        public const string Commit = "6e91a0c9c";
        /// <summary>
        /// Value of the Git.Sha property.
        /// </summary>
        public const string Sha = "6e91a0c9c314b4feb38543d9b983e6ff3b74ebd6";
        /// <summary>
        /// Value of the Git.CommitDate property.
        /// </summary>
        public const string CommitDate = "2024-01-05T16:02:41+01:00";
        /// <summary>
        /// Value of the Git.Commits property.
        /// </summary>
        public const string Commits = "57";
        /// <summary>
        /// Value of the Git.Tag property.
        /// </summary>
        public const string Tag = "v24.1.0-57-g6e91a0c9c";
        /// <summary>
        /// Value of the Git.BaseTag property.
        /// </summary>
        public const string BaseTag = "v24.1.0";

        /// <summary>
        /// Provides access to Git-related build information about the base version.
        /// </summary>
        public class BaseVersion
        {
            /// <summary>
            /// Value of the Git.BaseVersion.Major property.
            /// </summary>
            public const string Major = "24";
            /// <summary>
            /// Value of the Git.BaseVersion.Minor property.
            /// </summary>
            public const string Minor = "1";
            /// <summary>
            /// Value of the Git.BaseVersion.Patch property.
            /// </summary>
            public const string Patch = "0";
        }

        /// <summary>
        /// Provides access to Git-related build information about the version.
        /// </summary>
        public class SemVer
        {
            /// <summary>
            /// Value of the Git.SemVer.Major property.
            /// </summary>
            public const string Major = "24";
            /// <summary>
            /// Value of the Git.SemVer.Minor property.
            /// </summary>
            public const string Minor = "1";
            /// <summary>
            /// Value of the Git.SemVer.Patch property.
            /// </summary>
            public const string Patch = "57";
            /// <summary>
            /// Value of the Git.SemVer.Label property.
            /// </summary>
            public const string Label = "";
            /// <summary>
            /// Value of the Git.SemVer.DashLabel property.
            /// </summary>
            public const string DashLabel = "";
            /// <summary>
            /// Value of the Git.SemVer.Source property.
            /// </summary>
            public const string Source = "Tag";
        }
    }
}
