/*
 * An image region on a page whose parent is the page itself; it has an optional Guid-typed Md5 and
 * exposes Idx as its index on the page.
 */
using System.Text.Json.Serialization;
using System.Runtime.Serialization;

namespace SolriNix.GALRERA.TextAndPosition;

[DataContract]
public class ImageBlockWithPosition : ElementWithPosition<PdfPageContentInfo>
{
	[DataMember]
	public Guid? Md5 { get; set; }
	
	[JsonIgnore]
	[Newtonsoft.Json.JsonIgnore]
	public int IndexOnPage => this.Idx;
    
	[JsonIgnore]
	[Newtonsoft.Json.JsonIgnore]
	public override PdfPageContentInfo? Page => this.Parent;
}
