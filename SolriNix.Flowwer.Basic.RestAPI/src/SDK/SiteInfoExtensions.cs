namespace SolriNix.Flowwer.SDK;

public static class SiteInfoExtensions
{
    /// <summary>
    /// Basically emulates cloning of an class instance, because <see cref="ISiteInfo"/> already implements its POCO
    /// interface needs. Note that _required_ data is very limited for this (see the code below).
    ///
    /// This allows easier behavior and protection from mutation,
    /// which is the specified intent here (so if you clone you get the old Site Info and then
    /// process for a while on that thing, it's going to stay that way for you, even if some asynchronous command
    /// manipulates our instances anywhere in reality).
    /// </summary>
    public static SiteInformation CloneForSerialization(this ISiteInfo source, string clientName) =>
        new()
        {
            ClientName = clientName,
            AccountingCustomerNumber = source.AccountingCustomerNumber,
            TimezoneId = source.TimezoneId,
            WarnThresholdDays = source.WarnThresholdDays,
            CriticalThresholdDays = source.CriticalThresholdDays,
            StatusMailSchedule = source.StatusMailSchedule,
            StatusMailInterval = source.StatusMailInterval,
            CustomInterval = source.CustomInterval,
            EffectiveReplyToDE = source.EffectiveReplyToDE,
            EffectiveReplyToEN = source.EffectiveReplyToEN,
            DenyUploadsWithoutCompanyAssignment = source.DenyUploadsWithoutCompanyAssignment,
            FlowwAssigmentOnUploadRequired = source.FlowwAssigmentOnUploadRequired,
            DocumentFieldRules = source.DocumentFieldRules,
            DiscountPeriodThresholdDays = source.DiscountPeriodThresholdDays,
            HighlightRequiredFieldsStronger = source.HighlightRequiredFieldsStronger,
        };
}
