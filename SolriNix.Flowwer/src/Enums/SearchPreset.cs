/*
 * Presets with explicit values 0 to 6; UploadedByMe is the default.
 */
namespace SolriNix.Flowwer.Enums;

public enum SearchPreset
{
    UploadedByMe = 0,
    UploadedByMeToday = 1,
    SignedByMe = 2,
    Supervisor = 3,
    UploadedLastFourWeeks = 4,
    ProcessedLastTwoWeeks = 5,
    Active = 6,
}
