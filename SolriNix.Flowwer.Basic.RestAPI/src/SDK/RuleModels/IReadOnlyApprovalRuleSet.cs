/*
 * Read-only views of rule sets, stage rules and signers, with no setters. ApprovalRuleSet,
 * ApprovalStageRule and Signer implement them, so callers can inspect approval rules through these
 * types.
 */
using SolriNix.Flowwer.Constants;
using SolriNix.Flowwer.Enums;
using System.Collections.Generic;

namespace SolriNix.Flowwer.SDK.RuleModels
{
    public interface IReadOnlyApprovalRuleSet
    {
        string Version { get; }
        IReadOnlyCollection<IReadOnlyApprovalStageRule> AllRules { get; }
        IReadOnlyCollection<IReadOnlyUserKey> Supervisors { get; }
        IEnumerable<IEnumerable<IReadOnlyUserKey>> EnumerateExclusiveUserGroups();
        /// <summary>
        /// The flag defaults to false, so a missing stage yields null rather than an exception.
        /// </summary>
        IReadOnlyApprovalStageRule this[FlowwerStatus stage, bool throwForInvalid = false] { get; }
        bool GetIsSealed();
    }

    public interface IReadOnlyApprovalStageRule
    {
        FlowwerStatus Stage { get; }
        string Name { get; }
        string Description { get; }
        System.Guid? InheritedTeamId { get; }
        int RequiredSigners { get; }
        decimal? ShortcutLimit { get; }

        bool UnskippableStage { get; }
        bool UseDynamicRequiredSigners { get; }
        IReadOnlyCollection<IReadOnlySigner> Signers { get; }
        
        /// <summary>
        /// ApprovalStageRule's public AllSigners has a different type, so calls through this
        /// interface use this default, which returns Signers.
        /// </summary>
        IReadOnlyCollection<IReadOnlySigner> AllSigners => Signers;
        
        bool Active { get; }
        bool CanAnyInheritApproval { get; }
    }

    public interface IReadOnlySigner : IReadOnlyUserKey
    {
        NotificationMode NotificationMode { get; }
        bool InstantStageIncrease { get; }
        bool CanInheritApproval { get; }
    }
}
