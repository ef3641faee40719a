/*
 * Pins the behaviour of the library's building blocks with plain asserts and no server. It covers
 * the typed id keys (conversions, null handling, ordering, TypeDescriptor parsing), the URL
 * builders for API slugs and app routes (with escaping and boolean formatting), and the currency
 * and stage constants. It also covers the agent string and the enum extension rules, such as
 * envelope state mutation, SKU names and retry counts. Each test stands alone.
 */
using System.ComponentModel;
using SolriNix.Flowwer.Basic.RestAPI.F2API;
using SolriNix.Flowwer.Constants;
using SolriNix.Flowwer.Elementary;
using SolriNix.Flowwer.Enums;
using SolriNix.Flowwer.GuardedKeys;
using SolriNix.Flowwer.IdProviders;
using SolriNix.Flowwer.SDK;
using static SolriNix.Flowwer.Constants.NavigationConstants;

namespace FLOWWER.Tests;

public class ConstantsAndKeysTests
{
    /// <summary>
    /// This is the smallest IWithDocumentUniqueId the URL builders accept. Integer literals convert
    /// to DocumentId, as new Doc(7, token) shows.
    /// </summary>
    private sealed record Doc(DocumentId DocumentId, Guid UniqueId) : IWithDocumentUniqueId;

    [Fact]
    public void GuardedKeysConvertOrderAndKeepNull()
    {
        // Null nullable ints and longs must convert to null keys for every key type, not to a key
        // with value 0.
        int? noInt = null;
        long? noLong = null;
        CompanyId company = 5;
        DocumentId? noDocument = noLong;
        var keys = new[] { new FlowId(3), new FlowId(1), new FlowId(2) };

        Assert.Equal(5, (int)company);
        Assert.Equal(new CompanyId(5), company);
        Assert.Null((CompanyId?)noInt);
        Assert.Null(noDocument);
        Assert.Null((DataStreamId?)noInt);
        Assert.Null((EmailId?)noInt);
        Assert.Null((FlowId?)noInt);
        Assert.Null((IdentityFrameworkId?)noInt);
        Assert.Null((SupplierId?)noInt);
        Assert.Null((UserBackTrackId?)noInt);
        // A value that goes through int? keeps its number, so 7 comes out as 7.
        Assert.Equal(7, ((SupplierId?)(int?)7)!.Value.Value);
        // Keys compare by their wrapped value, so 3, 1, 2 orders as 1, 2, 3.
        Assert.Equal([1, 2, 3], keys.Order().Select(k => k.Value));
        Assert.Equal("5", company.ToString());
        Assert.Equal(new CompanyId(42), TypeDescriptor.GetConverter(typeof(CompanyId)).ConvertFromInvariantString("42"));
        // 9,000,000,000 is above Int32.MaxValue, so this proves DocumentId parses and holds 64-bit
        // values.
        Assert.Equal(new DocumentId(9_000_000_000), TypeDescriptor.GetConverter(typeof(DocumentId)).ConvertFromInvariantString("9000000000"));
        // Text that is not a number makes the converter throw FormatException rather than return a
        // default key.
        Assert.Throws<FormatException>(() => TypeDescriptor.GetConverter(typeof(FlowId)).ConvertFromInvariantString("x"));
    }

    [Fact]
    public void ApiSlugsBuildUrls()
    {
        var token = Guid.Parse("11111111-2222-3333-4444-555555555555");
        var doc = new Doc(7, token);

        Assert.Equal($"/api/v1/csv/downloadreportingforids?accessToken={token}", ApiSlugs.Csv.BuildDownloadReportingForIdsUri(token));
        // The file name is escaped, so "a/b.pdf" becomes a%2Fb.pdf. The optional attachment id is
        // appended as a query parameter.
        Assert.Equal($"/api/v1/download/7/download/a%2Fb.pdf?uniqueId={token}&attachmentId=3", ApiSlugs.Download.BuildDownloadUri(7, token, "a/b.pdf", 3));
        // Booleans render as True and False. The id and the unique id are both taken from the Doc
        // record.
        Assert.Equal($"/api/v1/download/7/combifile?uniqueId={token}&Format=pdf&WithLogs=True&WithAttachments=False", ApiSlugs.Download.BuildDownloadCombifileUri(doc, "pdf", true, false));
        Assert.Equal($"/api/v1/download/7/logs?uniqueId={token}", ApiSlugs.Download.BuildLogsUri(doc));
        Assert.Equal($"/api/v1/download/downloaddocumentszip?AccessToken={token}&Format=DatevXml&SkipSetProcessed=True&WithAttachments=False", ApiSlugs.Download.BuildDownloadDocumentsZipUri(token, ExportTargetType.DatevXml, true, false));
        Assert.Equal("https://t.example/api/v1/tenant/instanceguid", ApiSlugs.Tenant.BuildInstanceGuidUri("t.example"));
        // The guid is formatted as "N", which gives 32 hex digits with no hyphens, followed by the
        // tenant in brackets.
        Assert.Equal($"SelfTenantCheck/{ApiSlugs.Tenant.InstanceGuidValue:N} (t)", ApiSlugs.Tenant.BuildExpectedUserAgent("t"));
    }

    [Fact]
    public void AppRoutesPermaLinksAndPermissions()
    {
        var unique = Guid.NewGuid();
        var shortLink = FlowwerAppRoutes.Document.BuildPermaLink(new Doc(1, unique), true);

        Assert.Equal("https://t.example/document", FlowwerAppRoutes.CreateUrl("t.example", "document").ToString());
        Assert.Equal($"/document/{unique}", FlowwerAppRoutes.Document.BuildPermaLink(new Doc(1, unique), false));
        // The short permalink carries an encoded guid after "/document/". Decoding that part must
        // give back the original guid, while the long form shows the guid as it is.
        Assert.Equal(unique, FlowwerAppRoutes.Document.DecodeShortGuid(shortLink["/document/".Length..]));
        Assert.Equal("/flowweditor/4/StageRules", AppRoutes.BuildFlowEditorPath(4));
        Assert.Equal("/companies/2/exporttargets/datevxml", AppRoutes.BuildCompanyExportTargetPath(2, ExportTargetType.DatevXml));
        Assert.Equal("/goto/approvedocument/9?origin=mail", AppRoutes.BuildGotoIdPath(9, GoToIdKind.ApproveDocument, "mail"));
        // This path has no leading slash, unlike the other route builders.
        Assert.Equal("list/signabledocuments/document/3", AppRoutes.BuildAllInOneListPath("signabledocuments", 3));
        // The search text is escaped, so "/" becomes %2F, "?" becomes %3F and "#" becomes %23.
        Assert.Equal("list/signabledocuments/search/a%2Fb%3F%23c", AppRoutes.BuildAllInOneListPath("signabledocuments", null, "a/b?#c"));
        Assert.Equal("/paymentmanagement/company/2/", AppRoutes.BuildPaymentManagementPath(2));
        Assert.Equal("/explorer/document/5", AppRoutes.BuildExplorerPath(5));
        Assert.Equal("/explorepaymentmanagement/company/2/document/5", AppRoutes.BuildExplorePaymentManagementPath(2, 5));
        Assert.Equal("/exploreapproveddocuments/DatevXml/company/1/document/5", AppRoutes.BuildExploreApprovedDocumentsPath(ExportTargetType.DatevXml, 1, 5));
        // The lookup key is upper case, and the explorer route maps to no permission at all.
        Assert.Equal(FlowwerPermission.ApproveDocuments, PermissionRequirement["SIGNABLEDOCUMENTS"]);
        Assert.Null(PermissionRequirement[AppRoutes.Explorer]);
    }

    [Fact]
    public void CurrenciesStagesAndBuildIdentity()
    {
        Assert.Equal("€", ApplicationConstants.TryGetShortCurrencySymbol("EUR"));
        // An unknown code comes back unchanged, and null gives an empty string instead of
        // throwing.
        Assert.Equal("XYZ", ApplicationConstants.TryGetShortCurrencySymbol("XYZ"));
        Assert.Equal(string.Empty, ApplicationConstants.TryGetShortCurrencySymbol(null!));
        Assert.Equal(["CHF", "CNY", "EGP", "EUR", "GBP", "JPY", "USD"], ApplicationConstants.GetDefaultCurrencies().Keys.Order());
        Assert.Equal(("Euro", "€"), ApplicationConstants.Euro);
        Assert.Equal([PaymentState.Paid, PaymentState.SentPaymentReminder, PaymentState.Open], ApplicationConstants.PaymentStatesInDisplayOrder);
        Assert.Equal([FlowwerStatus.Stage1, FlowwerStatus.Stage2, FlowwerStatus.Stage3, FlowwerStatus.Stage4, FlowwerStatus.Stage5], FlowwerConstants.ApprovalStages);
        Assert.DoesNotContain(FlowwerStatus.Processed, FlowwerConstants.ActiveDocumentsStages);
        Assert.Contains(FlowwerStatus.Approved, FlowwerConstants.ActiveDocumentsStages);
        // ReleaseBooking is the same enum value as Stage5.
        Assert.Equal(FlowwerStatus.Stage5, FlowwerStatus.ReleaseBooking);
        // Counting the distinct values proves the list of active stages has no duplicates.
        Assert.Equal(FlowwerConstants.ActiveDocumentsStages.Count, FlowwerConstants.ActiveDocumentsStages.Distinct().Count());
        Assert.Equal($"FLOWWER-CLI // {GitInfo.SemVer}.0 // {GitInfo.Commit}", F2ApiClientFactory.BuildAgentString("FLOWWER-CLI", GitInfo.SemVer, GitInfo.Commit));
        Assert.Equal("24.1.57", GitInfo.SemVer);
    }

    [Fact]
    public void EnumRules()
    {
        var state = new EnvelopeState(EnvelopeStatus.WaitingForOcr, EnvelopeErrors.None);
        // Mutate works by ref. It adds errors to the state and keeps the status, here
        // WaitingForOcr.
        EnvelopeState.Mutate(ref state, additionalErrors: EnvelopeErrors.PageRenderFailed);
        // CreateMutation returns a new state. The test shows that it keeps the error added earlier
        // alongside the new one.
        var done = state.CreateMutation(EnvelopeStatus.Done, EnvelopeErrors.UnsupportedFormat);

        Assert.True((StatusMailDays.Monday | StatusMailDays.Friday).ContainsDayOfWeek(DayOfWeek.Friday));
        Assert.False(StatusMailDays.Monday.ContainsDayOfWeek(DayOfWeek.Sunday));
        // A value of 9 lies outside DayOfWeek, so the method throws instead of returning false.
        Assert.Throws<ArgumentOutOfRangeException>(() => StatusMailDays.Monday.ContainsDayOfWeek((DayOfWeek)9));
        Assert.True(ExportTargetType.DatevXml.RequiresReceiptSplitting());
        Assert.False(ExportTargetType.DatevCsv.RequiresReceiptSplitting());
        Assert.True(ExportTargetType.Email.IsDefinedValue());
        Assert.False(((ExportTargetType)12345).IsDefinedValue());
        // The expected retry count depends on the message kind, with 1 for incoming mail and 10
        // for approval mails.
        Assert.Equal(1, MessageKind.SmtpMailIn.ExpectedRetries());
        Assert.Equal(10, MessageKind.SmtpOutUserApproval.ExpectedRetries());
        Assert.True(MessageKind.SmtpOutPasswordResetRequest.ContainsConfidentialData());
        Assert.True(ToolLogType.DocumentRejected.IsTypeWithUserInput());
        Assert.True(DocumentLinkKind.CorrelatedDocumentFromSameEmailAttachment.SourceAndTargetHaveNoSemanticMeaning());
        Assert.True(DocumentDataStreamKind.CurrentAttachment.IsUserAttachment());
        Assert.False(DocumentDataStreamKind.InternalAttachment.IsUserAttachment());
        Assert.True(state.IsWaitingForOcr && state.PageRenderHasFailed);
        // UnsupportedFormat is expected to count as a failed initial analysis.
        Assert.True(done.IsFinished && done.InitialAnalysisHasFailed && done.PageRenderHasFailed);
        // Activation gives the bare product SKU, while RestAPI maps to ALTERNATIVEDOWNLOAD and not
        // to its own name.
        Assert.Equal("FLOWWER", AccountingSKUsForFlowwer.BuildSku(FlowwerFeature.Activation));
        Assert.Equal("FLOWWER-ALTERNATIVEDOWNLOAD", AccountingSKUsForFlowwer.BuildSku(FlowwerFeature.RestAPI));
        Assert.Equal("FLOWWER-Labs", AccountingSKUsForFlowwer.BuildSku(FlowwerFeature.Labs));
        Assert.Equal("FLOWWER-COMPANY", AccountingSKUsForFlowwer.BuildSku(CompanyFeature.Activation));
    }
}
