using System.Runtime.Serialization;

namespace SolriNix.Flowwer.SDK
{
    public partial class UserIdent
    {
        private string? loginName;

        [DataMember]
        public Guid UserGuid { get; set; }

        [DataMember]
        public int UserId { get; set; }

        string IReadOnlyUserKey.LoginName => LoginName!;
    }

    public partial class UserIdentWithBacktrack
    {
        /// <summary>
        /// The id of the user who holds the identity; differs from UserId when acting on behalf of
        /// another user.
        /// </summary>
        [DataMember]
        public int BearerUserId { get; set; }
    }
}
