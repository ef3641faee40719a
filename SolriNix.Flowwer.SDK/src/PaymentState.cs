/*
 * Payment states of a document; Unset (0) is the default value.
 */
namespace SolriNix.Flowwer.SDK;

public enum PaymentState
{
	Unset = 0,
	ToBePaid = 1,
	TransferIsPrepared = 2,
	Transferred = 3,
	Paid = 4,
	DoneWithoutPayment = 5,
	ToBePaidExternal = 6,
	SentPaymentReminder = 7,
	Open = 8,
}
