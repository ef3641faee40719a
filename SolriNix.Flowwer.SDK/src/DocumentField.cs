/*
 * Numbers document fields from None (the zero default) to TotalTax; explicit values keep each
 * member's number fixed.
 */
namespace SolriNix.Flowwer.SDK;

public enum DocumentField
{
	/// <summary>
	/// An uninitialized DocumentField reads as None, since enum fields default to zero.
	/// </summary>
	None = 0,
	InvoiceNumber = 1,
	CostCenter = 2,
	CostCenter2 = 3,
	Total = 4,
	InvoiceDate = 5,
	DocumentType = 6,
	TotalWithoutTax = 7,
	CurrencyCode = 8,
	SupplierName = 9,
	SupplierVATId = 10,
	SupplierFC = 11,
	DueDate = 12,
	RemittanceInformation = 13,
	FinancialAccountingComment = 14,
	Iban = 15,
	Bic = 16,
	PaidAt = 17,
	DateOfReceipt = 18,
	ServiceDate = 19,
	PurchaseOrderNumber = 20,
	DiscountPeriodEnd = 21,
	DiscountAmount = 22,
	DiscountRate = 23,
	PaymentState = 24,
	IsDunned = 25,
	IsOnHold = 26,
	ReceiptSplitting = 27,
	TotalTax = 28,
}
