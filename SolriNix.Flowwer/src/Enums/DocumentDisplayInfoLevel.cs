namespace SolriNix.Flowwer.Enums;

/// <summary>
/// Higher numbers are the more severe dates and deadlines. The values are explicit, so keep them
/// fixed if anything compares or stores them.
/// </summary>
public enum DocumentDisplayInfoLevel
{ 
    /// <summary>
    /// no special affiliation to date
    /// </summary>
    Default = 0,
    /// <summary>
    ///  Date is in Future
    /// </summary>
    Predated = 1,
    /// <summary>
    ///  is the current date
    /// </summary>
    Today = 2,
    /// <summary>
    ///  is the day before the current date
    /// </summary>
    Yesterday = 3,
    /// <summary>
    ///  two days before current day
    /// </summary>
    DayBeforeYesterday = 4,  
    /// <summary>
    /// discountPeriod is expiring within one day from current date
    /// </summary>
    DiscoundPeriodExpires = 5,
    /// <summary>
    /// No dueDate is warning
    /// </summary>
    DueDateWarning = 6,
    /// <summary>
    /// No  dueDate is critical
    /// </summary>
    DueDateCritical = 7,
    /// <summary>
    /// Date is warning
    /// </summary>
    TotalAgeWarning = 8,
    /// <summary>
    /// Date is critical
    /// </summary>
    TotalAgeCritical = 9,
}
