/*
 * App route strings and path builders, plus a table that maps route and API slugs to the
 * permission each one needs. Both static usings bring ApiSlugs and this class into scope, but
 * names declared inside AppRoutes, such as Upload and Companies, are found first, so inside it
 * they mean the AppRoutes strings. Many builders turn enum member names into path segments through
 * ToString and lowercasing, so renaming an enum member changes its URL. Most builders return paths
 * with a leading slash, while the list paths and Identity paths have none, so callers must join
 * them to match.
 */
using Flurl;
using SolriNix.Flowwer.GuardedKeys;
using System.Diagnostics.CodeAnalysis;
using static SolriNix.Flowwer.Constants.NavigationConstants;
using SolriNix.Flowwer.SDK;
using SolriNix.Flowwer.Enums;
using static SolriNix.Flowwer.Constants.ApiSlugs;


namespace SolriNix.Flowwer.Constants
{
    public static class NavigationConstants
    {
        /// <summary>
        /// Keys are compared case-insensitively, so "Explorer" and "explorer" hit the same entry; a
        /// null value means the route is listed but needs no permission, which is not the same as a
        /// missing key. AppRoutes and ApiSlugs values share one key space, so a slug such as
        /// "statistics" maps here whatever resource it belongs to. Adding a key already present
        /// makes the initializer's Add throw when the class is first initialized.
        /// </summary>
        public static readonly IReadOnlyDictionary<string, FlowwerPermission?> PermissionRequirement =
            new Dictionary<string, FlowwerPermission?>(StringComparer.OrdinalIgnoreCase)
            {
                {AppRoutes.Explorer, null },
                {  AppRoutes.InvolvedDocuments, null},
                {  AppRoutes.UnassignedDocuments, FlowwerPermission.AssignDocumentsToInvolvedFlows},
                {  AppRoutes.UnassignedDocumentsList, FlowwerPermission.AssignDocumentsToInvolvedFlows},
                {  ApiSlugs.Documents.UnassignedSlug, FlowwerPermission.AssignDocumentsToInvolvedFlows},
                {  ApiSlugs.Documents.AssignFlowSlug, FlowwerPermission.AssignDocuments},
                {  AppRoutes.SignableDocuments, FlowwerPermission.ApproveDocuments},
                {  AppRoutes.SignableDocumentsList,FlowwerPermission.ApproveDocuments},
                {  ApiSlugs.Documents.SignableSlug, FlowwerPermission.ApproveDocuments},
                {  ApiSlugs.Documents.ApproveSlug, FlowwerPermission.ApproveDocuments},
                {  AppRoutes.ApprovedDocuments, FlowwerPermission.TransmitApprovedDocumentsOfInvolvedCompanies},
                {  AppRoutes.ApprovedDocumentsList, FlowwerPermission.TransmitApprovedDocumentsOfInvolvedCompanies},
                {  ApiSlugs.Documents.ApprovedSlug, FlowwerPermission.TransmitApprovedDocumentsOfInvolvedCompanies},
                {  ApiSlugs.Documents.ByTargetStateSlug, FlowwerPermission.AdministerAllDocumentsOfExplicitlyInvolvedCompanies},
                {  AppRoutes.RejectedDocuments, FlowwerPermission.ManageResponsibleRejectedDocuments},
                {  AppRoutes.RejectedDocumentsList, FlowwerPermission.ManageResponsibleRejectedDocuments},
                {  ApiSlugs.Documents.RejectedSlug, FlowwerPermission.ManageResponsibleRejectedDocuments},
                {  ApiSlugs.Documents.ReactivateRejectedSlug, FlowwerPermission.ManageResponsibleRejectedDocuments},
                {  ApiSlugs.Documents.RejectSlug, FlowwerPermission.RejectDocuments},
                {  AppRoutes.DocumentsAdmin, FlowwerPermission.AdministerAllDocuments},
                {  ApiSlugs.Documents.AllSlug, FlowwerPermission.AdministerAllDocuments},
                {  ApiSlugs.Tenant.Statistics, FlowwerPermission.AdministerAllDocuments},
                {  ApiSlugs.Csv.DownloadReportingSlug, FlowwerPermission.AdministerAllDocuments},
                {ApiSlugs.Documents.ProcessedSlug, FlowwerPermission.DownloadApprovedDocuments },
                {  ApiSlugs.Upload.Multipart, FlowwerPermission.UploadDocuments},
                {  AppRoutes.PaymentManagement, FlowwerPermission.AccessPaymentManagementForInvolvedCompanies},
                {  ApiSlugs.Users.Segment, FlowwerPermission.ManageUsers},
            };

        public static class AppRoutes
        {


            public const string Signin = "signin";
            public const string ResetPassword = "resetpassword";
            public const string RecoverLogin = "recoverlogin";
            public const string ApproveEmailAddress = "approveemailaddress";


            public const string Dashboard = "";
            public const string Upload = "upload";
            public const string ConsentReturn = "consentreturn";
            public const string DocumentQuery = "documentquery";
            public const string SignableDocuments = "signabledocuments";


            public const string UnstartedDocuments = "unstarteddocuments";
            public const string UnassignedDocuments = "unassigneddocuments";
            public const string DocumentsAdmin = "documentsadmin";
            public const string InvolvedDocuments = "involveddocuments";
            public const string RejectedDocuments = "rejecteddocuments";
            public const string ApprovedDocuments = "approveddocuments";
            public const string SingleDocument = "singledocument";
            public const string PaymentManagement = "paymentmanagement";
            /// <summary>
            /// Also the page slug for BuildExplorerPath and a permission key mapped to null.
            /// </summary>
            public const string Explorer = "explorer";
            public const string Labs = "labs";



            public const string DocumentsExplorer = "documentsexplorer";


            public const string Explore = "explore";

            /// <summary>
            /// The interpolation puts no slash between the parts, so this is
            /// "/exploreapproveddocuments", and the line below is "/explorepaymentmanagement".
            /// </summary>
            public const string ExploreApprovedDocuments = $"/{Explore}approveddocuments";
            public const string ExplorePaymentManagement = $"/{Explore}paymentmanagement";

            public const string Unset = "unset";
            public const string Dunning = "dunning";
            public const string OnHold = "onhold";
            public const string Done = "done";
            public const string ToBePaid = "tobepaid";
            /// <summary>
            /// List routes with no leading slash, such as "list/signabledocuments"; this is the
            /// same form that BuildAllInOneListPath produces. List is a const declared further
            /// down.
            /// </summary>
            public const string SignableDocumentsList = $"{List}/signabledocuments";
            public const string UnassignedDocumentsList = $"{List}/unassigneddocuments";
            public const string RejectedDocumentsList = $"{List}/rejecteddocuments";
            public const string ApprovedDocumentsList = $"{List}/approveddocuments";

            /// <summary>
            /// The tab is written with its own casing, not lowercased as in the other builders, so
            /// the default gives "/flowweditor/{flowId}/StageRules".
            /// </summary>
            public static string BuildFlowEditorPath(FlowId flowId, FlowEditorTab tab = FlowEditorTab.StageRules) =>
                $"/{FlowwEditor}/{flowId}/{tab}";

            /// <summary>
            /// Delegates to the id overload with user.UserId, so both give e.g.
            /// "/manageusers/{userId}/permissions".
            /// </summary>
            public static string BuildUserManagerPath(IUserIdent user, UserSettingsTab tab) =>
                BuildUserManagerPath(user.UserId, tab);
            public static string BuildUserManagerPath(IdentityFrameworkId userId, UserSettingsTab tab) =>
                $"/{UserManager}/{userId}/{tab.ToString().ToLowerInvariant()}";

            /// <summary>
            /// Concatenation gives the same shape as the interpolated builders: StatusMails yields
            /// "/usersettings/statusmails".
            /// </summary>
            public static string BuildUserSettingsPath(UserSettingsTab tab) =>
                $"/{UserSettings}/" + tab.ToString().ToLowerInvariant();

            /// <summary>
            /// The default tab Basics gives "/sitesettings/basics".
            /// </summary>
            public static string BuildSiteSettingsPath(SiteSettingsTab tab = SiteSettingsTab.Basics) =>
                $"/{SiteSettings}/{tab.ToString().ToLowerInvariant()}";

            /// <summary>
            /// Member names appear verbatim, with their casing, as the last segment of flow editor
            /// paths.
            /// </summary>
            public enum FlowEditorTab { StageRules, Settings, Supervisors, ExclusiveUsergroups, FieldRules, OfferedMasterData, Logs, Stats } 

            /// <summary>
            /// Lowercased member names become the last segment of user manager and user settings
            /// paths, so renaming a member moves its route.
            /// </summary>
            public enum UserSettingsTab
            {
                /// <summary>
                ///  Benutzer-Einstellungen
                /// </summary>
                Settings,
                /// <summary>
                /// BenachrichtigungsEmails
                /// </summary>
                StatusMails,
                /// <summary>
                /// Konto
                /// </summary>
                Account,
                /// <summary>
                /// Rechte
                /// </summary>
                Permissions,
                /// <summary>
                /// Firmenzuordnung
                /// </summary>
                CompanyRelation,
                UserTour,
                /// <summary>
                /// Zugriffsprotokolle
                /// </summary>
                Logs,
                /// <summary>
                /// Dokument-Sichtbarkeit
                /// </summary>
                DocumentVisibility
                

                
            } 
            /// <summary>
            /// Lowercased names form site settings paths; AsservioScriptSources is also the base of
            /// BuildAsservioScriptTargetPath.
            /// </summary>
            public enum SiteSettingsTab
            {
                /// <summary>
                ///  Wird nicht mehr verwendet
                /// </summary>
                Basics,
                /// <summary>
                /// Archivierung
                /// </summary>
                Retention,
                /// <summary>
                /// OpenId-Connect Login-Server
                /// </summary>
                ExternalLogins,
                /// <summary>
                /// NotificationMails
                /// </summary>
                StatusMails,
                /// <summary>
                /// Dokumenten-Optionen
                /// </summary>
                Documents,
                /// <summary>
                /// Reviewer-Teams 
                /// </summary>
                ApproverTeams,
                /// <summary>
                /// CustomizeableFields
                /// </summary>
                CustomFields,
                /// <summary>
                /// DocumentFieldRules
                /// </summary>
                DocumentFieldRules,
                /// <summary>
                /// PaymentManagement
                /// </summary>
                PaymentManagement,
                /// <summary>
                /// Währungen
                /// </summary>
                Currencies,
                /// <summary>
                /// AsservioScriptSources
                /// </summary>
                AsservioScriptSources,
                /// <summary>
                /// Protokoll
                /// </summary>
                Logs,
                /// <summary>
                /// Marktplatz 24
                /// </summary>
                MarketPlace,
                GuiCustomization,
                /// <summary>
                /// CustomizedMails
                /// </summary>
                CustomizedMails,
                /// <summary>
                /// Accounting
                /// </summary>
                Accounting,
                /// <summary>
                /// ConnectedUsers
                /// </summary>
                ConnectedUsers,
                EditLocks,
                /// <summary>
                /// OAuthState
                /// </summary>
                OAuthState,
                TriggersAndJobsState,
                /// <summary>
                /// TenantMaster
                /// </summary>
                TenantMaster,


            } 
            /// <summary>
            /// Lowercased names are the last segment of company editor paths; ExportTargets is also
            /// the base of BuildCompanyExportTargetPath.
            /// </summary>
            public enum CompanyPart { Basics, MarketPlace, CompanyMail, ExportTargets, Flowws, DocumentFieldRules, PaymentManagement, TriggersAndJobs, AccountingMasterData, Suppliers, Retention, Logs } 

            /// <summary>
            /// CompanySlug and DocumentSlug are the marker segments that the list and explore
            /// builders put before an id.
            /// </summary>
            public const string FlowwSlug = "floww";
            public const string CompanySlug = "company";
            public const string DocumentSlug = "document";
            public const string UserSlug = "user";
            public const string Companies = "companies";
            public const string FlowwEditor = "flowweditor";
            public const string FlowwsSummary = "flowwssummary";
            public const string ApprovalMonitor = "approvalmonitor";

            [Obsolete("Nur noch eine Weile drin")]
            public const string ApprovalOverview = "approvaloverview";

            /// <summary>
            /// First segment of BuildUserManagerPath: "/manageusers/...".
            /// </summary>
            public const string UserManager = "manageusers";

            public const string SiteSettings = "sitesettings";
            public const string UserSettings = "usersettings";
            public const string News = "news";
            public const string Affiliate = "affiliate";
            public const string List = "list";
            /// <summary>
            /// The prefix that BuildAllInOneListPath checks for and prepends when missing.
            /// </summary>
            public const string ListSlash = List + "/";
            public const string CompanyId = "CompanyId";
            public const string FlowwId = "FlowwId";

            public const string LoginRegister = "register";
            public const string LoginApproveRegistration = "approveregistration";


            /// <summary>
            /// With no id the part is ignored and "/companies" is returned; id 5 with ExportTargets
            /// gives "/companies/5/exporttargets". Companies here is the AppRoutes string, not the
            /// ApiSlugs class.
            /// </summary>
            public static string BuildCompanyEditorPath(int? companyId = null, AppRoutes.CompanyPart part = AppRoutes.CompanyPart.Basics) =>
                companyId is { } ? $"/{Companies}/{companyId}/{part.ToString().ToLowerInvariant()}" : $"/{Companies}";

            /// <summary>
            /// A null companyId interpolates as empty text, so the path then ends in a slash:
            /// "/approveddocuments/{type}/".
            /// </summary>
            public static string BuildApprovedDocumentsPath(ExportTargetType targetType, int? companyId = null) =>
                $"/{ApprovedDocuments}/{targetType.ToString().ToLowerInvariant()}/{companyId}";

            /// <summary>
            /// Appends the script guid as given, with no encoding, to
            /// "/sitesettings/asservioscriptsources".
            /// </summary>
            public static string BuildAsservioScriptTargetPath(string scriptGuid) =>
                $"{BuildSiteSettingsPath(SiteSettingsTab.AsservioScriptSources)}/{scriptGuid}";

            /// <summary>
            /// Builds on the company editor path, so for company 7 the result is
            /// "/companies/7/exporttargets/{type in lowercase}".
            /// </summary>
            public static string BuildCompanyExportTargetPath(CompanyId companyId, ExportTargetType exportTargetType) =>
                $"{BuildCompanyEditorPath(companyId, CompanyPart.ExportTargets)}/{exportTargetType.ToString().ToLowerInvariant()}";


            public const string Origin = "origin";
            public const string Search = "search";



            /// <summary>
            /// The kind is lowercased and the id is written through its ToString; the origin query
            /// is added only when origin has non-whitespace text, and SetQueryParam returns a Flurl
            /// Url that converts back to string.
            /// </summary>
            public static string BuildGotoIdPath(DocumentId documentId, GoToIdKind kind, string? origin = null)
            {
                var url = $"/goto/{kind.ToString().ToLower()}/{documentId}";
                if (!string.IsNullOrWhiteSpace(origin))
                {
                    url = url.SetQueryParam(Origin, origin);
                }
                return url;
            }
            public static string BuildAllInOneListPath(string listType, DocumentId? documentId, string? quickSearch = null)
            {
                // Normalizes the list type so that "signabledocuments" and
                // "list/signabledocuments" both become "list/signabledocuments"; no leading slash
                // is added.
                if (!listType.StartsWith(ListSlash))
                {
                    listType = ListSlash + listType;
                }

                // A document id takes precedence, so quickSearch is ignored when both are given
                // and the result is "list/{type}/document/{id}".
                if (documentId is { } id)
                {
                    return $"{listType}/{DocumentSlug}/{id}";
                }

                // The check is IsNullOrEmpty rather than IsNullOrWhiteSpace, so a single space
                // still produces "list/{type}/search/%20".
                if (!string.IsNullOrEmpty(quickSearch))
                {
                    // The search text is encoded as one path segment, so '/', '?' or '#' stay in it.
                    return $"{listType}/{Search}/{Uri.EscapeDataString(quickSearch)}";
                }

                return listType;
            }

            /// <summary>
            /// Unlike BuildAllInOneListPath, this adds a leading slash and takes the page slug as
            /// given: "explorer" with no id gives "/explorer".
            /// </summary>
            public static string BuildListPath(string pageSlug, DocumentId? documentId)
            {
                return documentId is { } id
                    ? $"/{pageSlug}/{DocumentSlug}/{id}"
                    : $"/{pageSlug}";
            }

            public static string BuildPaymentManagementPath(int? companyId = null)
            {
                // With no company this is the bare route; company 5 gives
                // "/paymentmanagement/company/5/", with a trailing slash that the bare form lacks.
                return companyId == null
                    ? "/paymentmanagement"
                    : $"/{PaymentManagement}/{CompanySlug}/{companyId}/";
            }

            public static string BuildExplorerPath(DocumentId? documentId = null)
            {
                // Example result: "/explorer/document/{id}", or "/explorer" when no id is given.
                return BuildListPath(Explorer, documentId);
            }
            
            public static string BuildExplorePaymentManagementPath(CompanyId companyId, DocumentId? documentId)
            {
                // The string extension starts a new Flurl Url from the constant; the
                // AppendPathSegments call below relies on that Url being changed in place, giving
                // "/explorepaymentmanagement/company/{companyId}/document/{id}".
                var url = ExplorePaymentManagement.AppendPathSegments(CompanySlug, companyId);
                if (documentId is {} id)
                {
                    url.AppendPathSegments(DocumentSlug, id);
                }

                return url;
            }

            public static string BuildExploreApprovedDocumentsPath(ExportTargetType exportTargetType, int? companyId, DocumentId? documentId)
            {
                // Segments follow in a fixed order: the type, then the optional company, then the
                // optional document, e.g. "/exploreapproveddocuments/{type}/company/3/document/9".
                // The enum goes in by its string form and is not lowercased here.
                var url = ExploreApprovedDocuments.AppendPathSegment(exportTargetType);

                if (companyId is { } accountId)
                {
                    url.AppendPathSegments(CompanySlug, companyId);
                }

                if (documentId is { } id)
                {
                    url.AppendPathSegments(DocumentSlug, documentId);
                }
                return url;
            }

            /// <summary>
            /// Identity paths have no leading slash and keep their capitalized casing.
            /// </summary>
            public static class Identity
            {
                public const string Segment = "Identity";

                /// <summary>
                /// Full paths under Identity, e.g. "Identity/Account/Login"; Account.LoginPath
                /// below is the shorter "Account/Login", relative to Identity.
                /// </summary>
                public const string AccountPath = $"{Segment}/Account";
                public const string AccountManagePath = $"{Segment}/Account/Manage";
                public const string AccessDeniedPath = $"{Segment}/Account/AccessDenied";
                public const string Disable2FAPath = $"{Segment}/Account/Manage/Disable2fa";
                public const string EnableAuthenticatorPath = $"{Segment}/Account/Manage/EnableAuthenticator";
                public const string GenerateRecoveryCodesPath = $"{Segment}/Account/Manage/GenerateRecoveryCodes";
                public const string LockoutPath = $"{Segment}/Account/Lockout";
                public const string LoginPath = $"{Segment}/Account/Login";
                public const string LoginWith2FaPath = $"{Segment}/Account/LoginWith2fa";
                public const string LoginWithRecoveryCodePath = $"{Segment}/Account/LoginWithRecoveryCode";
                public const string LogOutPath = $"{Segment}/Account/LogOut";
                public const string ExternalLoginsPath = $"{Segment}/Account/Manage/ExternalLogins";
                public const string TwoFactorAuthenticationPath = $"{Segment}/Account/Manage/TwoFactorAuthentication";
                public const string ResetAuthenticatorPath = $"{Segment}/Account/Manage/ResetAuthenticator";
                public const string ShowRecoveryCodesPath = $"{Segment}/Account/Manage/ShowRecoveryCodes";

                public static class Account
                {
                    public const string Segment = "Account";
                    public const string AccessDeniedSlug = "AccessDenied";
                    public const string ExternalLoginSlug = "ExternalLogin";
                    public const string LockoutSlug = "Lockout";
                    public const string LoginSlug = "Login";
                    public const string LoginPath = $"{Segment}/{LoginSlug}";
                    public const string LoginWith2FaSlug = "LoginWith2fa";
                    public const string LoginWithRecoveryCodeSlug = "LoginWithRecoveryCode";
                    /// <summary>
                    /// Refers to LogOutSlug on the next line; const initializers may refer forward,
                    /// and the result is "Account/LogOut".
                    /// </summary>
                    public const string LogOutPath = $"{Segment}/{LogOutSlug}";
                    public const string LogOutSlug = "LogOut";
                    public static class Manage
                    {
                        public const string Segment = "Manage";

                        public const string Disable2FASlug = "Disable2fa";
                        public const string EnableAuthenticatorSlug = "EnableAuthenticator";
                        public const string ExternalLoginsSlug = "ExternalLogins";
                        public const string GenerateRecoveryCodesSlug = "GenerateRecoveryCodes";
                        public const string ResetAuthenticatorSlug = "ResetAuthenticator";
                        public const string ShowRecoveryCodesSlug = "ShowRecoveryCodes";
                        public const string TwoFactorAuthenticationSlug = "TwoFactorAuthentication";
                    }
                }
            }
        }
    }
}
