/*
 * Holds a document's pages keyed by page number. Serialization goes through AllPagesForSerializer,
 * whose setter rebuilds the dictionary and each page's back-references.
 */
using System.Runtime.Serialization;
using SolriNix.FrameworkExtensions;
using System.Text.Json.Serialization;

namespace SolriNix.GALRERA.TextAndPosition;

[DataContract]
public class TextBlockCollectionForDocument
{
	[DataMember]
	public long DocumentId { get; set; }
	
	private readonly Dictionary<int, PdfPageContentInfo> pages = new();
	
	[JsonIgnore]
	[Newtonsoft.Json.JsonIgnore]
	public IReadOnlyDictionary<int, PdfPageContentInfo> Pages => this.pages;

	[DataMember]
	[Obsolete("don't use directly in code")]
	[JsonPropertyName(nameof(Pages))]
	public IReadOnlyCollection<PdfPageContentInfo> AllPagesForSerializer
	{
		get => this.pages.Values;
		// Replaces all pages; a repeated PageNo keeps the later page, and the AddPage checks are
		// not applied here.
		set
		{
			this.pages.Clear();
			foreach (var page in value.EmptyIfNull())
			{
				page.BackreferenceChildren();
				this.pages[page.PageNo] = page;
			}
		}
	}

	public void AddPage(PdfPageContentInfo page)
	{
		var pageNo = page.PageNo;
		// A negative number is accepted only once the matching positive page exists, e.g. -3 needs
		// page 3. The page is stored as given, without calling BackreferenceChildren.
		if (pageNo == 0)
			throw new ArgumentException("PageNo must not be zero", nameof(page));
		if (pageNo < 0 && !this.Pages.ContainsKey(-pageNo))
			throw new ArgumentException("PageNo must exist positive when negative", nameof(page));
		this.pages[pageNo] = page;
	}
}
