/*
 * Holds one approval stage rule for each stage in FlowwerConstants.ApprovalStages, linked so that
 * each rule's Parent is the rule of the stage before it, together with supervisors and exclusive
 * user groups. Serialization runs through private properties. Stage rules travel as an array and
 * are linked again on load. User lists travel as login-name-to-guid dictionaries and are rebuilt
 * into UserKey objects. Setters check a seal flag. SealAndSetReadOnly sets that flag, seals every
 * stage rule and wraps the user lists in read-only collections, so later changes throw. CreateNew
 * stamps the contract version, and sealing with willGetPersisted stamps it too.
 */
using SolriNix.Flowwer.Constants;
using SolriNix.Flowwer.Enums;
using SolriNix.FrameworkExtensions;
using SolriNix.FrameworkExtensions.GenericCollections;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace SolriNix.Flowwer.SDK.RuleModels
{
    [DataContract]
    public class ApprovalRuleSet : IReadOnlyApprovalRuleSet
    {
        /// <summary>
        /// Written into Version by CreateNew, and by SealAndSetReadOnly when willGetPersisted is
        /// true.
        /// </summary>
        private const string ContractVersion = "2020-09-30";
        private bool sealedReadonly;
        private string description;
        private string? version;
        /// <summary>
        /// The constructor fills this with one rule per stage. Later code only replaces values
        /// under existing keys and never adds a key.
        /// </summary>
        private readonly Dictionary<FlowwerStatus, ApprovalStageRule> internalDict = new(FlowwerConstants.ApprovalStages.Count);

        [DataMember]
        public string? Version
        {
            get => version;
            set
            {
                CheckNotSealedReadOnly();
                version = value;
            }
        }

        [DataMember]
        [Obsolete("ist jetzt direkt an der FlowEntity")]
        public string? Description
        {
            get => description;
            set
            {
                CheckNotSealedReadOnly();
                description = value;
            }
        }

        public IReadOnlyCollection<ApprovalStageRule> AllRules => internalDict.Values;
        IReadOnlyCollection<IReadOnlyApprovalStageRule> IReadOnlyApprovalRuleSet.AllRules => AllRules;
        IReadOnlyCollection<IReadOnlyUserKey> IReadOnlyApprovalRuleSet.Supervisors => (IReadOnlyCollection<UserKey>)Supervisors;

        public IList<IList<UserKey>> ExclusiveUserGroups { get; private set; } = new List<IList<UserKey>>();
        public IList<UserKey> Supervisors { get; private set; } = new List<UserKey>();

        /// <summary>
        /// Walks the stages in order and links each new rule to the one before it, so the first
        /// stage gets a null Parent. For example, with stages Stage1 and Stage2, the Stage2 rule's
        /// Parent is the Stage1 rule. Setting Stage to Stage1 also makes that rule unskippable.
        /// </summary>
        public ApprovalRuleSet()
        {
            ApprovalStageRule? prev = null;
            foreach (FlowwerStatus stage in FlowwerConstants.ApprovalStages)
            {
                var stageRule = new ApprovalStageRule
                {
                    Stage = stage,
                    Parent = prev
                };
                prev = stageRule;
                internalDict.Add(stage, stageRule);
            }
        }

        /// <summary>
        /// Returns null for a stage that has no entry, unless throwForInvalid is true; in that case
        /// it throws ArgumentOutOfRangeException instead.
        /// </summary>
        public ApprovalStageRule this[FlowwerStatus stage, bool throwForInvalid = false]
        {
            get
            {
                ApprovalStageRule? stageRule = internalDict.GetValueOrDefault(stage);
                if (stageRule is null & throwForInvalid)
                {
                    throw new ArgumentOutOfRangeException(nameof(stage), stage, "Invalid stage!");
                }
                return stageRule;
            }
        }

        IReadOnlyApprovalStageRule IReadOnlyApprovalRuleSet.this[FlowwerStatus stage, bool throwForInvalid]
            => this[stage, throwForInvalid];

        /// <summary>
        /// Parent is not serialized, so the setter rebuilds the chain. Each existing stage keeps
        /// its slot: an incoming rule with the same Stage replaces it; otherwise the old rule is
        /// reset and kept. Incoming rules for stages without a slot are dropped. Two incoming rules
        /// with the same Stage make ToDictionary throw.
        /// </summary>
        [DataMember(Name = "StageRules")]
        private ApprovalStageRule[] SerializedStageRules
        {
            get => internalDict.Values.ToArray();
            set
            {
                var newRulesByStage = value.ToDictionary(rule => rule.Stage);
                ApprovalStageRule? prev = null;
                // Iterates a snapshot because the loop body assigns into internalDict.
                foreach ((FlowwerStatus stage, ApprovalStageRule oldRule) in internalDict.ToArray())
                {
                    if (!newRulesByStage.TryGetValue(stage, out var newRule))
                    {
                        newRule = oldRule;
                        newRule.Reset();
                    }
                    newRule.Parent = prev;
                    internalDict[stage] = newRule;
                    prev = newRule;
                }
            }
        }

        /// <summary>
        /// Key is login name, value is user guid
        /// </summary>
        [DataMember(Name = nameof(ExclusiveUserGroups))]
        private Dictionary<string, Guid>[] SerializedExclusiveUserGroups
        {
            // Each group becomes its own name dictionary, so a group with a repeated login name
            // makes the getter throw.
            get => ExclusiveUserGroups.ToArray(ToNameDictionary);
            set
            {
                // Clears and refills the existing list rather than replacing it.
                ExclusiveUserGroups.Clear();
                foreach (Dictionary<string, Guid> entry in value)
                {
                    List<UserKey> userGroup = entry.ToList(UserKey.Create);
                    ExclusiveUserGroups.Add(userGroup);
                }
            }
        }

        /// <summary>
        /// Key is login name, value is user guid
        /// </summary>
        [DataMember(Name = nameof(Supervisors))]
        private JObject SerializedSupervisors
        {
            // The result is a JSON object whose property names are login names and whose values
            // are user guids.
            get => JObject.FromObject(ToNameDictionary(Supervisors));
            set
            {
                Supervisors.Clear();
                var users = value.ToObject<Dictionary<string, Guid>>();

                // A null result from ToObject is treated as no supervisors.
                foreach (KeyValuePair<string, Guid> user in users.EmptyIfNull())
                {
                    Supervisors.Add(UserKey.Create(user));
                }
            }
        }

        public static ApprovalRuleSet CreateNew()
            => new ApprovalRuleSet
            {
                Version = ContractVersion
            };
        /// <summary>
        /// Yields the stored group lists unchanged; they are exposed as read-only user keys.
        /// </summary>
        IEnumerable<IEnumerable<IReadOnlyUserKey>> IReadOnlyApprovalRuleSet.EnumerateExclusiveUserGroups()
        {
            foreach (IList<UserKey>? list in ExclusiveUserGroups)
            {
                yield return list;
            }
        }

        /// <summary>
        /// The flag is set first, so the version is written straight to the field; the Version
        /// setter would throw at that point. The read-only wrappers are views over the previous
        /// lists.
        /// </summary>
        public void SealAndSetReadOnly(bool willGetPersisted = false)
        {
            IList<UserKey> Transform(IList<UserKey> list)
                => new System.Collections.ObjectModel.ReadOnlyCollection<UserKey>(list);

            sealedReadonly = true;
            if (willGetPersisted)
            {
                version = ContractVersion;
            }
            foreach (var stageRule in AllRules)
            {
                stageRule.SealAndSetReadOnly();
            }

            // Wraps each inner group with Transform and then wraps the outer list, so neither
            // level can be changed through these properties.
            ExclusiveUserGroups = ExclusiveUserGroups.ToList(Transform).AsReadOnly();
            Supervisors = new System.Collections.ObjectModel.ReadOnlyCollection<UserKey>(Supervisors);
        }

        public bool GetIsSealed()
            => sealedReadonly;

        /// <summary>
        /// Clears the exclusive groups and resets each stage rule. Supervisors, version and
        /// description are left as they are.
        /// </summary>
        internal void Reset()
        {
            ExclusiveUserGroups.Clear();
            foreach (var stageRule in AllRules)
            {
                stageRule.Reset();
            }
        }

        /// <summary>
        /// ToDictionary throws on a repeated or null login name.
        /// </summary>
        private static Dictionary<string, Guid> ToNameDictionary(IEnumerable<UserKey> users)
            => users.ToDictionary(user => user.LoginName!, user => user.UserGuid);

        /// <summary>
        /// Every guarded setter in this class calls this first.
        /// </summary>
        private void CheckNotSealedReadOnly()
        {
            if (sealedReadonly)
            {
                throw new InvalidOperationException("Object is sealed (read-only)!");
            }
        }
    }
}
