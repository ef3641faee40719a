/*
 * Tells whether a page's content came from the PDF itself or from OCR.
 */
namespace SolriNix.GALRERA.TextAndPosition;

public enum PdfPageContentInfoSource
{
	PDF,
	OCR
}
