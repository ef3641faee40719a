/*
 * Serializable signature extras: an optional substitute guid and an approval-inherited flag.
 */
using System.Runtime.Serialization;

namespace SolriNix.Flowwer.SDK;

[DataContract]
public class SignatureExtraData
{
    [DataMember(EmitDefaultValue = true)]
    public Guid? Substitute { get; set; }
    [DataMember]
    public bool WasApprovalInherited { get; set; }
}
