/*
 * A text block on a page that holds its lines. It passes back-references down to its lines and
 * words and can refit each line's box to that line's words.
 */
using System.Runtime.Serialization;
using SolriNix.FrameworkExtensions;
using System.Text.Json.Serialization;

namespace SolriNix.GALRERA.TextAndPosition;

[DataContract]
public class TextBlockWithPosition : ElementWithPosition<PdfPageContentInfo>
{
    [DataMember]
    public TextBlockSource Source { get; set; }

    [DataMember]
    public List<LineWithPosition> Lines { get; set; } = new();

    [JsonIgnore]
    [Newtonsoft.Json.JsonIgnore]
    public int IndexOnPage => this.Idx;

    [JsonIgnore]
    [Newtonsoft.Json.JsonIgnore]
    public override PdfPageContentInfo? Page => this.Parent;

    public override void BackreferenceChildren(PdfPageContentInfo parent)
    {
        base.BackreferenceChildren(parent);
        foreach(var line in this.Lines.EmptyIfNull())
            line.BackreferenceChildren(this);
    }

    /// <summary>
    /// Refits only the line boxes; the block's own box has to be recomputed separately, as
    /// RecalculateTextBlockAndLineSizes does right after this call.
    /// </summary>
    public void RecalculateLineSizes()
    {
        foreach (var line in this.Lines)
        {
            line.CalculateBoxByChildren(line.Words);
        }
    }
}

/// <summary>
/// Marks whether a block shares its page's source or was produced by OCR.
/// </summary>
public enum TextBlockSource
{
    SameAsPage,
    Ocr
}
