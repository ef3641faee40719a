/*
 * An init-only record of a user's action on words on one page. It keeps the current words,
 * corrected text and classification next to their initial counterparts. The enum lists the
 * classification kinds.
 */
namespace SolriNix.GALRERA.TextAndPosition;

public class TextBoxUsageTrack
{
	public DateTime TimeStampUtc { get; init; }
	public string UserLogin { get; init; }
	public int PageNumber { get; init; }
	public WordWithPosition[] Words { get; init; }
	public string CorrectedText { get; init; }
	public TextClassificationType? Classification { get; init; }
	public WordWithPosition[] InitialWords { get; init; }
	public TextClassificationType? InitialClassification { get; init; }
	public WordWithPosition[] InitialClassificationWords { get; init; }
}

public enum TextClassificationType
{
	Iban,
	EUVatId,
	FCDE,
	Date,
	Decimal,
}
