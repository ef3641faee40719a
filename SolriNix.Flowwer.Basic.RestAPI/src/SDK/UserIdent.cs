/*
 * Carries a user's identity as GUID, numeric ID and login name, marked for data-contract
 * serialization, and can be copied from any IUserIdent. UserIdentWithBacktrack adds Born, which is
 * true when the bearer user ID differs from the user's own ID.
 */
using JetBrains.Annotations;
using Newtonsoft.Json;
using System.Runtime.Serialization;
using JsonConstructorAttribute = System.Text.Json.Serialization.JsonConstructorAttribute;
using JsonExtensionDataAttribute = System.Text.Json.Serialization.JsonExtensionDataAttribute;
using JsonIgnoreAttribute = System.Text.Json.Serialization.JsonIgnoreAttribute;
using JsonPropertyNameAttribute = System.Text.Json.Serialization.JsonPropertyNameAttribute;

namespace SolriNix.Flowwer.SDK
{
    [DataContract]
    public partial class UserIdent : IUserIdent, IEquatable<IUserIdent>, IReadOnlyUserKey
    {
        public UserIdent() { }

        public UserIdent(IUserIdent source)
        {
            UserGuid = source.UserGuid;
            UserId = source.UserId;
            LoginName = source.LoginName;
        }

        [DataMember]
        public string? LoginName
        {
            get => loginName;
            // string.Intern makes equal login names share one string instance; null is stored as
            // null without interning.
            set => loginName = value == null ? default : string.Intern(value);
        }
    }

    [DataContract]
    public partial class UserIdentWithBacktrack : UserIdent
    {
        public UserIdentWithBacktrack() { }

        public bool Born => BearerUserId != UserId;
    }
}
