/*
 * Features are numbered 0 to 8 explicitly, so retired members keep their numbers and the values of
 * later members do not depend on declaration order.
 */
namespace SolriNix.Flowwer.Enums;

public enum FlowwerFeature
{
    /// <summary> Fundamentals </summary>
    Activation = 0,
    /// <summary> plus some fundamentals </summary>
    GuiCustomization = 1,
    CustomizedMails = 2,
    RestAPI = 3,
    Labs = 4,
    /// <summary>
    /// With error true, any use of this member or CostCenters is a compile error, while
    /// UploadByMail and DataExtraction only raise warnings.
    /// </summary>
    [Obsolete("ist jetzt frei konfigurierbar (und wird immer über Anzahl Alter älter 30 Tage abgerechnet)", error: true)]
    DocumentArchiving180Days = 5,
    [Obsolete("durch ReceiptSplitting (am CompanyFeature) abgelöst", error: true)]
    CostCenters = 6,
    [Obsolete("durch CompanyMail (am CompanyFeature) abgelöst", error: false)]
    UploadByMail = 7,
    [Obsolete("war mal für Rossum gedacht (hätte uns selbst Geld gekostet); macht stattdessen unsere eigene Dataextraction (quasi für lau)", error: false)]
    DataExtraction = 8,
}
