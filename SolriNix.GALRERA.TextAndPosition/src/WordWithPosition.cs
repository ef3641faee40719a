/*
 * A single word with its text, placed in a line. PgIdx holds its place on the page and Idx its
 * place on the line. It reaches its page through its line and block.
 */
using System.Runtime.Serialization;
using System.Text.Json.Serialization;

namespace SolriNix.GALRERA.TextAndPosition;

[DataContract]
public class WordWithPosition : ElementWithPosition<LineWithPosition>
{
	[DataMember]
	public int PgIdx { get; set; }
	
	[JsonIgnore]
	[Newtonsoft.Json.JsonIgnore]
	public int IndexOnPage => this.PgIdx;
	
	[JsonIgnore]
	[Newtonsoft.Json.JsonIgnore]
	public int IndexOnLine => this.Idx;
	
	[DataMember]
	public string Text { get; set; } = string.Empty;
	
	[JsonIgnore]
	[Newtonsoft.Json.JsonIgnore]
	public override PdfPageContentInfo? Page => this.Parent?.Page;
}
