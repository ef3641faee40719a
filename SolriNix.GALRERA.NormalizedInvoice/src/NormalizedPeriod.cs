/*
 * Holds the start and end offsets of one period.
 */
using System;

namespace SolriNix.GALRERA.NormalizedInvoice;

public class NormalizedPeriod
{
  public DateTimeOffset StartDate { get; set; }
  public DateTimeOffset EndDate { get; set; }
}
