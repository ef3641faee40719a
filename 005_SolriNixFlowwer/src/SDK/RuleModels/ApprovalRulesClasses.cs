using SolriNix.Flowwer.Enums;

namespace SolriNix.Flowwer.SDK.RuleModels
{
    public interface IReadOnlyApprovalRuleSet
    {
        IReadOnlyCollection<IReadOnlyApprovalStageRule> AllRules { get; }
        /// <summary>
        /// With throwForInvalid false, an invalid stage does not throw; what is returned then
        /// depends on the implementation.
        /// </summary>
        IReadOnlyApprovalStageRule this[FlowwerStatus stage, bool throwForInvalid = false] { get; }
        IReadOnlyCollection<IReadOnlyUserKey> Supervisors { get; }
        IEnumerable<IEnumerable<IReadOnlyUserKey>> EnumerateExclusiveUserGroups();
        /// <summary>
        /// A method rather than a property, so read it at each use, not once.
        /// </summary>
        bool GetIsSealed();
    }

    /// <summary>
    /// A user key extended with per-signer notification and stage behaviour.
    /// </summary>
    public interface IReadOnlySigner : IReadOnlyUserKey
    {
        NotificationMode NotificationMode { get; }
        bool InstantStageIncrease { get; }
        bool CanInheritApproval { get; }
    }
}
