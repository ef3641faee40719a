/*
 * A line of text inside a text block that holds its words in order, links itself and its words to
 * their parents, and renders its words as text for the page.
 */
using System.Text;
using System.Text.Json.Serialization;
using System.Runtime.Serialization;
using SolriNix.FrameworkExtensions;

namespace SolriNix.GALRERA.TextAndPosition;

[DataContract]
public class LineWithPosition : ElementWithPosition<TextBlockWithPosition>
{
	[DataMember]
	public List<WordWithPosition> Words { get; set; } = new();
    
	[JsonIgnore]
	[Newtonsoft.Json.JsonIgnore]
	public int IndexOnBlock => this.Idx;
    
	[JsonIgnore]
	[Newtonsoft.Json.JsonIgnore]
	public override PdfPageContentInfo? Page => this.Parent?.Page;
    
	public override void BackreferenceChildren(TextBlockWithPosition parent)
	{
		base.BackreferenceChildren(parent);
		foreach (var word in this.Words.OfType<WordWithPosition>().EmptyIfNull())
		{
			word.BackreferenceChildren(this);
		}
	}

	/// <summary>
	/// Joins the word texts with single spaces and adds no line break; e.g. the words "Net" and
	/// "total" append "Net total".
	/// </summary>
	internal StringBuilder AppendToStringBuilder(StringBuilder sb) => sb.AppendJoin(" ", this.Words.Select(word => word.Text));
}
