/*
 * Read-only contract for the settings of one site, grouping accounting and time-zone data, warning
 * day thresholds, status-mail timing, reply-to addresses, upload restrictions and document-field
 * rules. The annotations mark the two reply-to addresses as possibly null.
 */
using SolriNix.Flowwer.Enums;
using JetBrains.Annotations;

namespace SolriNix.Flowwer.SDK;

[PublicAPI]
public interface ISiteInfo
{
    [NotNull]
    string AccountingCustomerNumber { get; }

    [NotNull]
    string TimezoneId { get; }

    int WarnThresholdDays { get; }

    int CriticalThresholdDays { get; }

    [NotNull, ItemNotNull]
    TimeSpan[] StatusMailSchedule { get; }

    [PublicAPI]
    MailInterval StatusMailInterval { get; }

    [PublicAPI]
    StatusMailDays CustomInterval { get; }

    [CanBeNull]
    string EffectiveReplyToDE { get; }

    [CanBeNull]
    string EffectiveReplyToEN { get; }

    bool DenyUploadsWithoutCompanyAssignment { get; }

    bool FlowwAssigmentOnUploadRequired { get; }

    [PublicAPI]
    DocumentFieldRuleSet DocumentFieldRules { get; }

    int DiscountPeriodThresholdDays { get; }
    bool HighlightRequiredFieldsStronger { get; }
}
