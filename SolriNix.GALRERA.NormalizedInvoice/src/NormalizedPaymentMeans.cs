/*
 * Holds one payment identifier and the payee account fields. A factory wraps a single entry in a
 * list, and IsEmpty tests all four strings.
 */
using System.Collections.Generic;

namespace SolriNix.GALRERA.NormalizedInvoice;

public class NormalizedPaymentMeans
{
  public string PaymentId { get; set; }
  public string PayeeFinancialAccountId { get; set; }
  public string PayeeFinancialAccountName { get; set; }
  public string PayeeFinancialAccountCode { get; set; }

  public static List<NormalizedPaymentMeans> CreateSingle(string paymentId, string payeeFinancialAccountId, string payeeFinancialAccountName, string payeeFinancialAccountCode)
  {
    return new List<NormalizedPaymentMeans> {
      new NormalizedPaymentMeans {
        PaymentId = paymentId,
        PayeeFinancialAccountId = payeeFinancialAccountId,
        PayeeFinancialAccountName = payeeFinancialAccountName,
        PayeeFinancialAccountCode = payeeFinancialAccountCode,
      }
    };
  }

  /// <summary>
  /// Null, empty and whitespace-only values all count as empty, and any one non-blank field makes
  /// the entry non-empty.
  /// </summary>
  public bool IsEmpty()
  {
    return string.IsNullOrWhiteSpace(PaymentId) && string.IsNullOrWhiteSpace(PayeeFinancialAccountId) && string.IsNullOrWhiteSpace(PayeeFinancialAccountName) && string.IsNullOrWhiteSpace(PayeeFinancialAccountCode);
  }
}
