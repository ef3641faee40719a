/*
 * A split that holds a set of related position IDs and a tax percentage. The Value member lets
 * serialized data that stored a single net amount fill both net and gross on import.
 */
using System.Runtime.Serialization;
using System.Text.Json.Serialization;
using SolriNix.FrameworkExtensions.Diagnostics;

namespace SolriNix.GALRERA.NormalizedInvoice;

[DataContract]
public class StandaloneSplitGroup : NormalizedSplit {
    private decimal? taxPercent;

    [DataMember]
    public ICollection<Guid> RelatedPositions { get; set; } = new HashSet<Guid>();

    [DataMember]
    public decimal TaxPercent {
        // Reads as 0 while no percentage has been assigned; the import setter below checks the
        // backing field to tell an unset percentage from an explicit 0.
        get => this.taxPercent ?? 0m;
        set => this.taxPercent = value;
    }

    [JsonPropertyName("Value")]
    [DataMember(Name = "Value")]
    [Obsolete("-> net+gross", false)]
    public decimal? ObsoleteValueForImport {
        // Always null, so only assignment has any effect.
        get => null;
        // Null is ignored. Otherwise the amount is taken as net and the tax is rounded to two
        // places away from zero: net 10.05 at 19% gives 1.9095, which rounds to 1.91, so gross is
        // 11.96. TaxPercent must be set before this member, or the tax is computed at 0% and the
        // first assertion reports it.
        set {
            if (!value.HasValue) {
                return;
            }

            var net = value.Value;
            DebuggerTools.Assert(this.taxPercent.HasValue, "this.taxPercent != null");
            this.NetValue = net;
            var tax = Math.Round(net * this.TaxPercent / 100, 2, MidpointRounding.AwayFromZero);
            this.GrossValue = net + tax;
            // Checks that the inherited CalculateTax gives the same rounded tax as the value
            // computed here.
            DebuggerTools.Assert(this.CalculateTax() == tax, "this.CalculateTax() == tax");
        }
    }
}
