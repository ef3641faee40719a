using System.Runtime.Serialization;
using SolriNix.Flowwer.Enums;
using SolriNix.Flowwer.SDK.RuleModels;

namespace SolriNix.Flowwer.SDK;

/// <summary>
/// The GUI determines, whether the <see cref="EffectiveReplyToDE"/> or the <see cref="EffectiveReplyToEN"/> should be taken.
/// </summary>
[DataContract]
public class SiteInformation : ISiteInfo
{
    /// <summary>
    /// The customer view only entry, which allows him to determine what
    /// system he is connected to.
    /// </summary>
    [DataMember]
    public string ClientName { get; set; } = null!;

    [DataMember]
    public string AccountingCustomerNumber { get; set; } = null!;

    [DataMember]
    public string TimezoneId { get; set; } = null!;

    /// <summary>
    /// Day thresholds used together with CriticalThresholdDays; nothing here enforces that one is
    /// smaller than the other.
    /// </summary>
    [DataMember]
    public int WarnThresholdDays { get; set; }

    [DataMember]
    public int CriticalThresholdDays { get; set; }

    [DataMember]
    public TimeSpan[] StatusMailSchedule { get; set; } = null!;

    /// <summary>
    /// Non-nullable here, unlike FlowwerUserInfo.StatusMailInterval, so a site always has an
    /// interval.
    /// </summary>
    [DataMember]
    public MailInterval StatusMailInterval { get; set; }

    [DataMember]
    public StatusMailDays CustomInterval { get; set; }

    [DataMember]
    public string EffectiveReplyToDE { get; set; } = null!;

    [DataMember]
    public string EffectiveReplyToEN { get; set; } = null!;

    [DataMember]
    public bool DenyUploadsWithoutCompanyAssignment { get; set; }

    /// <summary>
    /// Together with DenyUploadsWithoutCompanyAssignment this controls what an upload must name
    /// before it is accepted.
    /// </summary>
    [DataMember]
    public bool FlowwAssigmentOnUploadRequired { get; set; }

    [DataMember]
    public DocumentFieldRuleSet? DocumentFieldRules { get; set; }

    [DataMember]
    public int DiscountPeriodThresholdDays { get; set; }

    /// <inheritdoc />
    [DataMember]
    public bool HighlightRequiredFieldsStronger { get; set; }
}
