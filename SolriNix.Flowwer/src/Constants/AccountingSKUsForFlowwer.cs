using SolriNix.Flowwer.Enums;

namespace SolriNix.Flowwer.Constants;

// Unfortunately, we can't centralize this list in a nuget or something.
// 2 reasons:
//  a) The only FLOWWER products go into the admin portal. Its code is not reusable by anyone else.
//  b) While we hardcode the SKUs, these names aren't "business-final" yet.
// This means I expect this solution to still be in a state of flux for the next few weeks, compared to a stable ">10 years" lifetime.
// With all that in mind, I decided to define (and ever since keep) the SKUs here in the software that records/tallies their consumption.
public static class AccountingSKUsForFlowwer
{
    public const string Tenant = "FLOWWER"; //used to be called BASE
    public const string UploadTracker = "FLOWWER-UPLOAD";
    public const string DocumentProcessedTracker = "FLOWWER-DOCUMENTPROCESSED";
    public const string ExternalLoginUserCounter = "FLOWWER-EXTERNALLOGINUSERS";

    public const string User = "FLOWWER-USER";

    public const string Company = "FLOWWER-COMPANY"; //used to be called COM
    /// <summary>
    /// Const interpolation builds "FLOWWER-COMPANY-STARTDOC" at compile time. Changing Company also
    /// changes every derived SKU.
    /// </summary>
    public const string CompanyDocStartTracker = $"{Company}-STARTDOC";
    public const string CompanyFreeDocumentRetention = $"{Company}-FREEDOCRETENTION";
    public const string CompanyDocumentRetention = $"{Company}-DOCRETENTION";

    public const string Flow = "FLOWWER-FLOWW";

    /// <summary>
    /// The default arm uses the enum member name, so renaming a FlowwerFeature member silently
    /// changes its billing SKU. Activation maps to the bare tenant SKU "FLOWWER", and RestAPI maps
    /// to a fixed, differently named SKU.
    /// </summary>
    public static string BuildSku(FlowwerFeature feature)
    {
        return feature switch
        {
            FlowwerFeature.Activation => Tenant //recreate weird enum entry
            , FlowwerFeature.RestAPI => "FLOWWER-ALTERNATIVEDOWNLOAD" //recreate weird enum entry
            , _ => $"FLOWWER-{feature}"
        };
    }

    /// <summary>
    /// Activation yields "FLOWWER-COMPANY". Every other feature appends its member name, so the
    /// same renaming rule applies.
    /// </summary>
    public static string BuildSku(CompanyFeature feature)
    {
        return feature == CompanyFeature.Activation ? Company : $"FLOWWER-COMPANY-{feature}";
    }
}
