/*
 * Company feature switches with explicit numbers, so reordering members keeps each value.
 */
namespace SolriNix.Flowwer.Enums;

public enum CompanyFeature
{
	Activation = 0,
	ReceiptSplitting = 1,
	CompanyMail = 2,
	PaymentManagement = 3,
}
