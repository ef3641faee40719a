/*
 * A user key carrying per-signer approval settings, with notification mode defaulting to Always.
 * BuildFromReadOnlyInterface copies a read-only signer's settings, login name and guid into a new
 * mutable Signer or subclass.
 */
using SolriNix.Flowwer.Enums;
using System.Runtime.Serialization;

namespace SolriNix.Flowwer.SDK.RuleModels;

[DataContract]
public class Signer : UserKey, IReadOnlySigner
{
    [DataMember]
    public NotificationMode NotificationMode { get; set; } = NotificationMode.Always;

    public Signer()
    {
    }

    public Signer(IUserIdent user) : base(user)
    {
    }

    [DataMember]
    public bool InstantStageIncrease { get; set; }

    [DataMember]
    public bool CanInheritApproval { get; set; }

    public static Signer BuildFromReadOnlyInterface(IReadOnlySigner signer)
        => BuildFromReadOnlyInterface<Signer>(signer);

    /// <summary>
    /// The new() constraint lets subclasses such as SignerFromInheritedTeam be built with the same
    /// copy.
    /// </summary>
    public static T BuildFromReadOnlyInterface<T>(IReadOnlySigner signer) where T : Signer, new()
        => new T
        {
            NotificationMode = signer.NotificationMode,
            InstantStageIncrease = signer.InstantStageIncrease,
            CanInheritApproval = signer.CanInheritApproval,
            LoginName = signer.LoginName!,
            UserGuid = signer.UserGuid
        };
}
