/*
 * Data contract for one user's profile and settings. It holds identity data (id, guid, login and
 * display name, email, phone) and a timezone. It also holds the status-mail schedule and
 * per-category mail flags, a substitute, a default company and a service-user flag, plus news and
 * message-of-the-day markers. Every instance property is a DataMember, so all of them are
 * serialized, while the two static members stay with the type.
 */
using System.Runtime.Serialization;
using SolriNix.Flowwer.Enums;

namespace SolriNix.Flowwer.SDK;

[DataContract]
public class FlowwerUserInfo
{
    /// <summary>
    /// Static and not a DataMember, so it belongs to the type and is never written out with an
    /// instance.
    /// </summary>
    public static readonly Guid TenantMasterUserGuid = Guid.Empty;

    public const string TenantMasterDisplayName = "FLOWWER-SYSTEM";

    [DataMember]
    public int UserId { get; set; }

    [DataMember]
    public string? DisplayName { get; set; }

    [DataMember]
    public string? EmailAddress { get; set; }

    [DataMember]
    public string? TimezoneId { get; set; }

    [DataMember]
    public MailInterval? StatusMailInterval { get; set; }

    /// <summary>
    /// The null! initializer only silences the nullable warning. The array stays null until a
    /// setter or the deserializer assigns it.
    /// </summary>
    [DataMember]
    public TimeSpan[] StatusMailSchedule { get; set; } = null!;

    [DataMember]
    public StatusMailDays CustomInterval { get; set; }

    [DataMember]
    public bool StatusMailForSignable { get; set; }

    [DataMember]
    public bool StatusMailForRejected { get; set; }

    [DataMember]
    public bool StatusMailForUnpaid { get; set; }

    [DataMember]
    public bool StatusMailForApproved { get; set; }

    [DataMember]
    public bool StatusMailForDue { get; set; }

    [DataMember]
    public bool StatusMailForUnassigned { get; set; }

    [DataMember]
    public bool UseOldPageSelectorInsteadAllPagesAtOnce { get; set; }

    [DataMember]
    public string? PhoneNumber { get; set; }

    [DataMember]
    public Guid? SubstituteUser { get; set; }

    /// <inheritdoc cref="CurrentFlowwerUserInfo.DefaultCompanyId"/>
    [DataMember]
    public int? DefaultCompanyId { get; set; }

    [DataMember]
    public bool IsServiceUser { get; set; }

    [DataMember]
    public string? MailToFlowwerRegEx { get; set; }

    /// <summary>
    /// The date when the user last said he has seen the news (edits of news, not newly added news).
    /// </summary>
    [DataMember]
    public DateTime? LastSeenNewsEdit { get; set; }

    /// <summary>
    /// The number of latest message of the day, the user has already seen.
    /// </summary>
    [DataMember]
    public int LastSeenMOTD { get; set; }

    [DataMember]
    public Guid UserGuid { get; set; }

    [DataMember]
    public string? LoginName { get; set; }
}
