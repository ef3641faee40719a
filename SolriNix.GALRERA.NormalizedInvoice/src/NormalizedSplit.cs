using System.Text.Json.Serialization;
using System.Runtime.Serialization;
using SolriNix.FrameworkExtensions;

namespace SolriNix.GALRERA.NormalizedInvoice
{
  /// <summary>
  /// Zerlegungs (Aufteilungs-) Typ.
  /// 
  /// Wird stets aufgebaut per GroupName analog SplitGroup (dort aber auch ohne Position) und liegt jeweils immer in NormalizedInvoiceLine.Splits.
  /// </summary>
  [DataContract]
  public class NormalizedSplit
  {
    /// <summary>
    /// Placeholder used whenever no group name is given.
    /// </summary>
    public const string EmptyGroupName = "-/-";

    private string groupName = EmptyGroupName;

    /// <summary>
    /// Convenience für den gewohnten Quick-Style Zugriff, auch unter Linq
    /// </summary>
    /// <param name="netValue"></param>
    /// <param name="grossValue"></param>
    /// <param name="groupName"></param>
    public NormalizedSplit(decimal netValue, decimal grossValue, string groupName)
    {
      NetValue = netValue;
      GrossValue = grossValue;
      GroupName = groupName;
    }

    public NormalizedSplit()
    {
    }

    /// <summary>
    /// Name der Zerlegungsgruppe, der die konkrete Aufteilung (normalerweise Kostenstelle, Kto, ...)
    /// zugeordnet wird.
    ///
    /// Default wird hier -/- gesetzt wenn nichts angegeben wird.
    /// </summary>
    [DataMember]
    public string GroupName
    {
      get => groupName;
      // Null or empty names become the placeholder, so GroupName is never null or empty.
      set => groupName = value.NullIfEmpty() ?? EmptyGroupName;
    }

    /// <summary>
    /// Nettobetrag
    /// </summary>
    [DataMember]
    public decimal NetValue { get; set; }

    /// <summary>
    /// Bruttobetrag (inkl. MwSt)
    /// </summary>
    [DataMember]
    public decimal GrossValue { get; set; }

    /// <summary>
    /// Optional amount with no calculation in this class.
    /// </summary>
    [DataMember]
    public decimal? CostAmount { get; set; }

    /// <summary>
    /// Kostenstelle 1 (in ZUGFeRD als Abteilung bezeichnet) seit 23.1
    /// </summary>
    [DataMember]
    public IdWithOptionalName CostCenter { get; set; }

    /// <summary>
    /// Kostenstelle 2 (in ZUGFeRD als Projektnummer bezeichnet) seit 23.1
    /// </summary>
    [DataMember]
    public IdWithOptionalName CostCenter2 { get; set; }

    [DataMember]
    public IdWithOptionalName Account { get; set; }

    [DataMember]
    public IdWithOptionalName BookingCode { get; set; }

    /// Auswertungshilfe
    [JsonIgnore]
    public double ValuePercent { get; set; }

    /// Auswertungshilfe
    public decimal CalculateTax() => GrossValue - NetValue;

    /// Auswertungshilfe
    public double CalculateTaxPercent() => (double)CalculateTax() / (double)NetValue;
  }
}
