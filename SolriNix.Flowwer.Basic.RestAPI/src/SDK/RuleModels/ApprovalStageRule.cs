/*
 * Configures one approval stage: how many signers it needs, who they are, an optional shortcut
 * limit, and whether the stage can be skipped or draws signers from an inherited team. Most
 * setters call a seal check that throws once SealAndSetReadOnly has run; that method also wraps
 * Signers in a read-only collection. The inherited team and group properties have no such check.
 * Active, HasNominees and CanAnyInheritApproval are recomputed on every read. Parent points to the
 * previous stage's rule; ApprovalRuleSet sets it, and it is not serialized.
 */
using SolriNix.Flowwer.Enums;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace SolriNix.Flowwer.SDK.RuleModels
{
    [DataContract]
    public class ApprovalStageRule : IReadOnlyApprovalStageRule
    {
        private bool sealedReadonly;
        private FlowwerStatus stage;
        private string? name;
        private string description;
        private int requiredSigners;
        private decimal? shortcutLimit;
        private bool unskippableStage;
        private bool useDynamicRequiredSigners;
        private Guid? inheritedTeamId;
        private string? inheritedTeamName;

        [DataMember]
        public FlowwerStatus Stage
        {
            get => stage;
            // Setting Stage1 forces UnskippableStage to true. Changing the stage later does not
            // clear that flag.
            internal set
            {
                CheckNotSealedReadOnly();
                stage = value;
                if (value is FlowwerStatus.Stage1)
                {
                    // "(force unskippable)"
                    UnskippableStage = true;
                }
            }
        }

        [DataMember]
        public string? Name
        {
            get => name;
            set
            {
                CheckNotSealedReadOnly();
                name = value;
            }
        }

        [DataMember]
        public string Description
        {
            get => description;
            set
            {
                CheckNotSealedReadOnly();
                description = value;
            }
        }

        [DataMember]
        public int RequiredSigners
        {
            get => requiredSigners;
            set
            {
                CheckNotSealedReadOnly();
                requiredSigners = value;
            }
        }

        [DataMember]
        public decimal? ShortcutLimit
        {
            get => shortcutLimit;
            set
            {
                CheckNotSealedReadOnly();
                shortcutLimit = value;
            }
        }

        [DataMember]
        public bool UnskippableStage
        {
            get => unskippableStage;
            set
            {
                CheckNotSealedReadOnly();
                unskippableStage = value;
            }
        }

        [DataMember]
        public bool UseDynamicRequiredSigners
        {
            get => useDynamicRequiredSigners;
            set
            {
                CheckNotSealedReadOnly();
                useDynamicRequiredSigners = value;
            }
        }

        [DataMember]
        [Obsolete("Use " + nameof(InheritedTeamId))]
        public Guid? InheritedGroupId { get; set; }

        /// <summary>
        /// The getter falls back to the obsolete InheritedGroupId, so data that carries only the
        /// old member still reads. For example, if only InheritedGroupId is g, this returns g. The
        /// setter writes both members so they stay equal.
        /// </summary>
        [DataMember]
        public Guid? InheritedTeamId
        {
            get => inheritedTeamId ?? InheritedGroupId;
            set
            {
                inheritedTeamId = value;
                InheritedGroupId = value;
            }
        }

        [DataMember]
        [Obsolete("Use " + nameof(InheritedTeamName))]
        public string? InheritedGroupName { get; set; }
        
        /// <summary>
        /// Falls back to and writes the obsolete InheritedGroupName in the same way InheritedTeamId
        /// does.
        /// </summary>
        [DataMember]
        public string? InheritedTeamName
        {
            get => inheritedTeamName ?? InheritedGroupName;
            set
            {
                inheritedTeamName = value;
                InheritedGroupName = value;
            }
        }

        /// <summary>
        /// Its setter is private; only SealAndSetReadOnly replaces the list, with a read-only
        /// wrapper.
        /// </summary>
        [DataMember]
        public IList<Signer> Signers { get; private set; } = new List<Signer>();
        IReadOnlyCollection<IReadOnlySigner> IReadOnlyApprovalStageRule.Signers => (IReadOnlyCollection<Signer>)Signers;
        public IEnumerable<Signer> AllSigners => Signers;

        /// <summary>
        /// Needs both a signer count (a positive RequiredSigners, or dynamic) and a signer source
        /// (listed signers or an inherited team). For example, RequiredSigners 2 with no signers
        /// and no team gives false.
        /// </summary>
        public bool Active =>
            (RequiredSigners > 0 || UseDynamicRequiredSigners) &&
            (Signers.Any() || InheritedTeamId is not null);

        public bool HasNominees => Signers.Any(signer => signer.NotificationMode == NotificationMode.ToBeNominatedInPreviousStage);

        public bool CanAnyInheritApproval => Signers.Any(signer => signer.CanInheritApproval);

        // not serialized:
        internal ApprovalStageRule? Parent { get; set; }

        /// <summary>
        /// Goes through the guarded RequiredSigners setter, so it throws once the rule is sealed.
        /// All other settings are kept.
        /// </summary>
        internal void Reset()
        {
            RequiredSigners = 0;
            Signers.Clear();
        }

        /// <summary>
        /// Sets the flag first, then replaces Signers with a read-only view of the current list.
        /// </summary>
        internal void SealAndSetReadOnly()
        {
            sealedReadonly = true;
            Signers = new System.Collections.ObjectModel.ReadOnlyCollection<Signer>(Signers);
        }

        private void CheckNotSealedReadOnly()
        {
            if(sealedReadonly)
            {
                throw new InvalidOperationException("Object is sealed (read-only)!");
            }
        }
    }
}
