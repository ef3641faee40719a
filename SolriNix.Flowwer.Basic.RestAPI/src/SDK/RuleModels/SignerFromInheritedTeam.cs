/*
 * A Signer subtype for signers taken from an inherited team, with the same constructors.
 */
using SolriNix.Flowwer.SDK;
using System.Runtime.Serialization;

namespace SolriNix.Flowwer.SDK.RuleModels
{
    [DataContract]
    public class SignerFromInheritedTeam : Signer
    {
        public SignerFromInheritedTeam()
        {
        }

        public SignerFromInheritedTeam(IUserIdent user) : base(user)
        {
        }
    }
}
