/*
 * Derives whether a document counts as paid or dunning from its payment state and flags.
 */
namespace SolriNix.Flowwer.SDK;

public static class DocumentPropertiesReadOnlyForPaymentExtensions
{
	/// <summary>
	/// Every state outside the three paid ones, including Unset, SentPaymentReminder and Open,
	/// yields false.
	/// </summary>
	public static bool GetIsPaid(this IDocumentPropertiesReadOnlyForPayment self) => self.PaymentState switch
	{
		PaymentState.Transferred or PaymentState.Paid or PaymentState.DoneWithoutPayment => true,
		PaymentState.ToBePaid or PaymentState.TransferIsPrepared or PaymentState.ToBePaidExternal => false,
		_ => false
	};
	/// <summary>
	/// Dunning requires the dunning flag and neither a hold nor a paid state.
	/// </summary>
	public static bool GetIsDunning(this IDocumentPropertiesReadOnlyForPayment self) => self.IsDunning && !self.IsOnHold && !self.GetIsPaid();
}
