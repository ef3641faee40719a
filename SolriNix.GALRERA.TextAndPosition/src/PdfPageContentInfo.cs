/*
 * Holds one page's metadata and its text and image blocks. BackreferenceChildren must run after
 * the blocks are set or loaded. It links every block, line and word to its parent, then caches
 * flat lists of all lines and all words. AllText and the neighbor lookups read those caches, which
 * stay null until it runs.
 */
using System.Runtime.Serialization;
using System.Text;
using SolriNix.FrameworkExtensions;
using System.Text.Json.Serialization;

namespace SolriNix.GALRERA.TextAndPosition;

[DataContract]
public class PdfPageContentInfo
{
	[DataMember]
	public int PageNo { get; set; }
	
	[DataMember]
	public PdfPageContentInfoSource Source { get; set; }
	
	[DataMember]
	public float Confidence { get; set; }
	
	[DataMember]
	public bool TriedOCR { get; set; }
	
	[DataMember]
	public float Width { get; set; }
	
	[DataMember]
	public float Height { get; set; }
	
	[DataMember]
	public float MediaWidth { get; set; }
	
	[DataMember]
	public float MediaHeight { get; set; }
	
	[DataMember]
	public TextBlockWithPosition[] TextBlocks { get; set; } = Array.Empty<TextBlockWithPosition>();
	
	[DataMember]
	public ImageBlockWithPosition[] ImageBlocks { get; set; } = Array.Empty<ImageBlockWithPosition>();
	
	private IReadOnlyCollection<LineWithPosition>? allLinesOnEntirePage;
	
	[JsonIgnore]
	[Newtonsoft.Json.JsonIgnore]
	public IReadOnlyCollection<LineWithPosition>? AllLinesOnEntirePage => this.allLinesOnEntirePage;
	
	private IReadOnlyCollection<WordWithPosition>? allWordsOnEntirePage;
	
	[JsonIgnore]
	[Newtonsoft.Json.JsonIgnore]
	public IReadOnlyCollection<WordWithPosition>? AllWordsOnEntirePage => this.allWordsOnEntirePage;

	[JsonIgnore]
	[Newtonsoft.Json.JsonIgnore]
	public string AllText
	{
		get
		{
			var sb = new StringBuilder();
			// Before BackreferenceChildren has run, the cache is null and the result is an empty
			// string; otherwise every line ends with a newline.
			foreach(var line in this.AllLinesOnEntirePage.EmptyIfNull())
				line.AppendToStringBuilder(sb).AppendLine();
			return sb.ToString();
		}
	}
	
	public void BackreferenceChildren()
	{
		foreach (var block in this.TextBlocks.EmptyIfNull())
		{
			block.BackreferenceChildren(this);
		}
		foreach (var img in this.ImageBlocks.EmptyIfNull())
		{
			img.BackreferenceChildren(this);
		}
		
		// Lines are gathered in block order and words in line order, with the list capacity preset
		// from the counts. The lists are rebuilt on each call, so later edits to the blocks show
		// up only after calling again.
		var lines = new List<LineWithPosition>(this.TextBlocks.Sum(tb => tb.Lines.Count));
		lines.AddRange(this.TextBlocks.SelectMany(tb => tb.Lines));
		var words = new List<WordWithPosition>(lines.Sum(l => l.Words.Count));
		words.AddRange(lines.SelectMany(l => l.Words));

		this.allLinesOnEntirePage = lines;
		this.allWordsOnEntirePage = words;
	}
	
	public void RecalculateTextBlockAndLineSizes()
	{
		// Each line is first refit to its words so that the block box is then computed from the
		// updated line boxes. A line without words, or a block without lines, keeps its old box.
		foreach (var block in this.TextBlocks)
		{
			block.RecalculateLineSizes();
			block.CalculateBoxByChildren(block.Lines);
		}
	}
}
