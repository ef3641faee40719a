// Stand-in for the F2 server (the real server is not available here): the document lists and
// commands of F2ApiClient, acting on the tenant held in memory.
using Microsoft.AspNetCore.JsonPatch;
using SolriNix.Flowwer.Enums;
using SolriNix.Flowwer.SDK;
using SolriNix.Flowwer.SDK.TransportModels;
using static F2ServerStandIn.StandInServer;

namespace F2ServerStandIn;

public static class DocumentCommands
{
    private static bool InApproval(FlowwerStatus stage) => stage is >= FlowwerStatus.Stage1 and <= FlowwerStatus.MaxStage;

    public static void Map(RouteGroupBuilder api, TenantStore store)
    {
        api.MapGet("/documents/all", (bool? includeProcessed, bool? includeDeleted) => Json(store.Query(d =>
            (includeDeleted == true || !d.Deleted) && (includeProcessed == true || d.Info.CurrentStage != FlowwerStatus.Processed))));

        api.MapGet("/documents/unassigned", () => Json(store.Query(d => !d.Deleted && (d.Info.Flow is null || d.Info.CurrentStage == FlowwerStatus.Draft))));

        api.MapGet("/documents/rejected", () => Json(store.Query(d => !d.Deleted && d.Info.CurrentStage == FlowwerStatus.Rejected)));

        // The stand-in keeps no signer lists, so every document in an approval stage is signable.
        api.MapGet("/documents/signable", (bool? backupList) => Json(store.Query(d => !d.Deleted && InApproval(d.Info.CurrentStage))));

        api.MapGet("/documents/{id:long}", (long id) => store.Find(id) is { Deleted: false } d ? Json(d.Info) : Results.NotFound());

        api.MapDelete("/documents/{id:long}", (long id) => store.Apply(id, d =>
        {
            d.Deleted = true;
            if (d.Info.CurrentStage == FlowwerStatus.Rejected)
                SetStage(d, FlowwerStatus.DeletedAfterRejection, "deleted");
            return Results.Ok();
        }));

        api.MapPost("/documents/{id:long}/approve", async (long id, HttpContext context) =>
        {
            var data = await ReadJsonAsync<ApproveDocumentData>(context.Request);
            var user = (CurrentFlowwerUserInfo)context.Items[nameof(CurrentFlowwerUserInfo)]!;
            return store.Apply(id, d =>
            {
                if (!InApproval(d.Info.CurrentStage) || d.Info.CurrentStage != data.AtStage)
                    return Results.Conflict($"Document is at {d.Info.CurrentStage}, not {data.AtStage}");
                var next = d.Info.CurrentStage == FlowwerStatus.MaxStage ? FlowwerStatus.Approved : d.Info.CurrentStage + 1;
                SetStage(d, next, $"approved at {data.AtStage} by {user.LoginName}");
                return Results.Ok();
            });
        });

        api.MapPost("/documents/{id:long}/reject", async (long id, HttpRequest request) =>
        {
            var reason = await ReadJsonAsync<string>(request);
            return store.Apply(id, d =>
            {
                if (!InApproval(d.Info.CurrentStage))
                    return Results.Conflict($"Document at {d.Info.CurrentStage} cannot be rejected");
                d.Info.StageBeforeRejected = d.Info.CurrentStage;
                SetStage(d, FlowwerStatus.Rejected, reason);
                return Results.Ok();
            });
        });

        api.MapPost("/documents/{id:long}/reactivaterejected", async (long id, bool? removeAllSignments, HttpRequest request) =>
        {
            var comment = await ReadJsonAsync<string?>(request);
            return store.Apply(id, d =>
            {
                if (d.Info.CurrentStage != FlowwerStatus.Rejected)
                    return Results.Conflict("Only rejected documents can be reactivated");
                SetStage(d, removeAllSignments == true ? FlowwerStatus.Stage1 : d.Info.StageBeforeRejected ?? FlowwerStatus.Stage1, "reactivated: " + comment);
                d.Info.StageBeforeRejected = null;
                return Results.Ok();
            });
        });

        api.MapPatch("/documents/{id:long}/annotations", async (long id, HttpRequest request) =>
        {
            var comment = await ReadJsonAsync<string>(request);
            return store.Apply(id, d =>
            {
                d.Comment = comment.Length == 0 ? null : comment;
                return Results.Ok();
            });
        });

        api.MapPost("/documents/{id:long}/annotations", async (long id, HttpRequest request) =>
        {
            var comment = await ReadJsonAsync<string?>(request);
            return store.Apply(id, d =>
            {
                d.UserComments.Add(comment ?? string.Empty);
                return Results.Ok();
            });
        });

        api.MapGet("/documents/{id:long}/accountingcomment", (long id) =>
            store.Find(id) is { } d ? Results.Text(d.Info.FinancialAccountingComment ?? string.Empty) : Results.NotFound());

        api.MapPost("/documents/{id:long}/assignflow/{flowId:int}", async (long id, int flowId, HttpRequest request) =>
        {
            var data = await ReadJsonAsync<AssignDocumentToApprovalFlowwData>(request);
            if (store.GetFlow(flowId) is not { } flow)
                return Results.NotFound();
            return store.Apply(id, d =>
            {
                d.Info.Flow = flow;
                d.Info.Company = store.GetCompany(flow.CompanyId);
                d.Info.Stage1Nominees = data.Stage1NomineeGuids ?? [];
                d.Log.Add($"{DateTime.UtcNow:O} assigned to flow {flowId}");
                return Json(d.Info);
            });
        });

        api.MapPost("/documents/{id:long}/startapproval", async (long id, HttpRequest request) =>
        {
            var data = await ReadJsonAsync<StartDocumentApprovalData>(request);
            return store.Apply(id, d =>
            {
                var canStart = d.Info.Flow is not null && d.Info.CurrentStage == FlowwerStatus.Draft;
                if (canStart)
                {
                    d.Info.Stage1Nominees = data.Stage1NomineeGuids ?? [];
                    SetStage(d, FlowwerStatus.Stage1, "approval started");
                }
                return Json(new StartDocumentApprovalResult { Success = canStart });
            });
        });

        api.MapPatch("/documents/{id:long}", async (long id, string? source, HttpRequest request) =>
        {
            var patch = await ReadJsonAsync<EditableDocumentProperties>(request);
            return store.Apply(id, d =>
            {
                var info = d.Info;
                info.InvoiceDate = patch.InvoiceDate ?? info.InvoiceDate;
                info.InvoiceDateIsAutogenerated &= patch.InvoiceDate is null;
                info.DocumentType = patch.DatevDocumentType ?? info.DocumentType;
                info.CostCenter = patch.CostCenter ?? info.CostCenter;
                info.CostCenter2 = patch.CostCenter2 ?? info.CostCenter2;
                info.Total = patch.Total ?? info.Total;
                info.TotalWithoutTax = patch.TotalWithoutTax ?? info.TotalWithoutTax;
                info.InvoiceNumber = patch.InvoiceNumber ?? info.InvoiceNumber;
                info.DueDate = patch.DueDate ?? info.DueDate;
                info.DiscountPeriodEnd = patch.DiscountPeriodEnd ?? info.DiscountPeriodEnd;
                info.DiscountAmount = patch.DiscountAmount ?? info.DiscountAmount;
                info.DiscountRate = patch.DiscountRate ?? info.DiscountRate;
                info.CurrencyCode = patch.CurrencyCode ?? info.CurrencyCode;
                info.SupplierName = patch.SupplierName ?? info.SupplierName;
                info.SupplierVATId = patch.SupplierVATId ?? info.SupplierVATId;
                info.SupplierFC = patch.SupplierFC ?? info.SupplierFC;
                info.RemittanceInformation = patch.RemittanceInformation ?? info.RemittanceInformation;
                info.FinancialAccountingComment = patch.FinancialAccountingComment ?? info.FinancialAccountingComment;
                info.Iban = patch.Iban ?? info.Iban;
                info.Bic = patch.Bic ?? info.Bic;
                info.DateOfReceipt = patch.DateOfReceipt ?? info.DateOfReceipt;
                info.ServiceStartDate = patch.ServiceStartDate ?? info.ServiceStartDate;
                info.ServiceEndDate = patch.ServiceEndDate ?? info.ServiceEndDate;
                info.PurchaseOrderNumber = patch.PurchaseOrderNumber ?? info.PurchaseOrderNumber;
                d.Log.Add($"{DateTime.UtcNow:O} updated from {source ?? "api"}");
                return Json(true);
            });
        });

        api.MapPatch("/documents/{id:long}/jsonpatch", async (long id, HttpRequest request) =>
        {
            var patch = await ReadJsonAsync<JsonPatchDocument>(request);
            return store.Apply(id, d =>
            {
                patch.ApplyTo(d.Info);
                return Json(true);
            });
        });
    }
}
