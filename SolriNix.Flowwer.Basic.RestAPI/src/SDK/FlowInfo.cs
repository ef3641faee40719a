using System.Runtime.Serialization;
using SolriNix.Flowwer.Enums;
using SolriNix.Flowwer.SDK.RuleModels;

namespace SolriNix.Flowwer.SDK;

[DataContract]
public class FlowInfo
{
    [DataMember]
    public int FlowId { get; set; }

    [DataMember]
    public string? Name { get; set; }

    [DataMember]
    public int CompanyId { get; set; }

    /// <summary>
    /// CompanyId sometimes has no special meaning / or is unavailable
    /// (like all the places, where FlowInfo is used in the context of LineOfBusinessComponent.BusinessCase).
    /// Use this one, when possible instead.
    /// </summary>
    public CompanyInfo? Company { get; set; }

    [DataMember]
    public string? Description { get; set; }

    [DataMember]
    public bool IsEnabled { get; set; }

    [DataMember]
    public ExportTargetType? ExportTargetOverride { get; set; }

    [DataMember]
    public ApprovalRuleSet? ApprovalRules { get; set; }

    [DataMember]
    public DocumentFieldRuleSet? DocumentFieldRules { get; set; }

    [DataMember]
    public bool PreventMultiApproval { get; set; }
}
