/*
 * Permissions carry explicit values 0 to 30, grouped into lifecycle, master data and
 * administration regions; the regions only group the source and do not change any value.
 */
namespace SolriNix.Flowwer.Enums;

public enum FlowwerPermission
{
    #region Lifecycle

    /// <summary>
    /// UploadDocuments is zero, so a default FlowwerPermission value equals this permission rather
    /// than meaning no permission.
    /// </summary>
    UploadDocuments = 0,

    AssignDocuments = 1,

    AssignDocumentsToFlowsOfInvolvedCompanies 
        = 2,
    
    AssignDocumentsToInvolvedFlows 
        = 3,

    AccessPaymentManagement = 4,

    AccessPaymentManagementForInvolvedCompanies = 5,

    ApproveDocuments = 6,
    
    EditDocumentData = 7,
    
    EditReceiptSplitting = 8,

    UpdateComments = 9,

    AddAttachments = 10,

    RemoveAttachments = 11,

    RejectDocuments = 12,

    DowngradeDocumentStage = 13,

    EditNomination = 14,

    DownloadApprovedDocuments = 15,

    TransmitApprovedDocuments = 16,

    TransmitApprovedDocumentsOfInvolvedCompanies 
        = 17,

    AdministerAllDocuments = 18,

    AdministerAllDocumentsOfExplicitlyInvolvedCompanies 
        = 19,

    ManageRejectedDocuments = 20,

    ManageResponsibleRejectedDocuments = 21,

    #endregion 

    #region Master Data

    /// <summary>
    /// Master data permissions continue the sequence at 22 with no gap after the lifecycle block.
    /// </summary>
    EditMasterDataForAllCompanies = 22,
    EditMasterDataForInvolvedCompanies = 23,
    EditMasterDataForExplicitlyInvolvedCompanies = 24,

    #endregion

    #region Administration

    /// <summary>
    /// Administration permissions run from 25 to 30, ending the sequence.
    /// </summary>
    TenantAdmin = 25,
    ManageCompaniesAndFlows = 26,
    ManageExclusiveUserGroups = 27,
    ManageUsers = 28,
    ManageSiteSettings = 29,

    UseMarketPlace = 30,

    #endregion
}
