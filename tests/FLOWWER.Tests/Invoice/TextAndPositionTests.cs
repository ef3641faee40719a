/*
 * Builds a one-page tree of two lines with two words each. The tests check parent links, the
 * flattening into lines, words and text, the recalculation of bounding boxes and the lookup of
 * neighbours by direction. Page calls BackreferenceChildren before returning so that Page and
 * Parent are set on every word.
 */
using SolriNix.GALRERA.StagedDocuments;
using SolriNix.GALRERA.TextAndPosition;

namespace FLOWWER.Tests.Invoice;

public class TextAndPositionTests
{
    private static WordWithPosition Word(string text, float x1, float y1, float x2, float y2) => new() { Text = text, X1 = x1, Y1 = y1, X2 = x2, Y2 = y2 };

    // A 2x2 grid of words; y grows down the page.
    private static PdfPageContentInfo Page(out WordWithPosition[] w)
    {
        // Total is given with Y1 at 40 and Y2 at 30, so the box asserts cover coordinates in
        // either order.
        w = [Word("Invoice", 10, 10, 60, 20), Word("No", 70, 10, 90, 20), Word("Total", 10, 40, 60, 30), Word("42", 70, 30, 90, 40)];
        var page = new PdfPageContentInfo
        {
            PageNo = 1,
            TextBlocks =
            [
                new TextBlockWithPosition
                {
                    Lines = [new LineWithPosition { Words = [w[0], w[1]] }, new LineWithPosition { Words = [w[2], w[3]] }],
                },
            ],
        };
        page.BackreferenceChildren();
        return page;
    }

    [Fact]
    public void PageTreeIsLinkedAndFlattened()
    {
        var page = Page(out var w);
        var document = new TextBlockCollectionForDocument();

        document.AddPage(page);
        // Page number -1 is accepted like 1, while 0 and -2 throw ArgumentException.
        document.AddPage(new PdfPageContentInfo { PageNo = -1 });

        Assert.Same(page, w[3].Page);
        Assert.Same(page.TextBlocks[0].Lines[1], w[3].Parent);
        Assert.Equal(2, page.AllLinesOnEntirePage!.Count);
        Assert.Equal(w, page.AllWordsOnEntirePage);
        // Words on a line are joined by a space, and every line, the last included, ends with a
        // newline.
        Assert.Equal("Invoice No" + Environment.NewLine + "Total 42" + Environment.NewLine, page.AllText);
        Assert.Equal(2, document.Pages.Count);
        Assert.Throws<ArgumentException>(() => document.AddPage(new PdfPageContentInfo { PageNo = 0 }));
        Assert.Throws<ArgumentException>(() => document.AddPage(new PdfPageContentInfo { PageNo = -2 }));
    }

    [Fact]
    public void BoxesFollowTheirChildren()
    {
        var page = Page(out var w);

        // Line and block boxes are recomputed from their words. The second line spans 10 to 90
        // across and 30 to 40 down, taken from Total and 42.
        page.RecalculateTextBlockAndLineSizes();

        var secondLine = page.TextBlocks[0].Lines[1];
        Assert.Equal((10f, 30f, 90f, 40f), (secondLine.Left(), secondLine.Top(), secondLine.Right(), secondLine.Bottom()));
        Assert.Equal((10f, 10f, 90f, 40f), (page.TextBlocks[0].X1, page.TextBlocks[0].Y1, page.TextBlocks[0].X2, page.TextBlocks[0].Y2));
        // The height of 10 comes from Total's reversed 40 and 30, and the width of 50 from 10 to
        // 60.
        Assert.Equal(10f, w[2].EffectiveHeight());
        Assert.Equal(50f, w[2].EffectiveWidth());
    }

    [Fact]
    public void NeighbourWordsLieInTheirDirection()
    {
        var page = Page(out var w);

        // Invoice has No to its right and Total beneath it, with nothing to its left or above, so
        // two slots are null.
        var neighbours = page.GetNeighborWords(w[0]);

        Assert.Equal(new NeighborWords(null, w[1], null, w[2]), neighbours);
        Assert.Same(w[1], page.GetNeighborWord(w[3], WordNeighborDirection.Up));
        Assert.Same(w[2], page.GetNeighborWord(w[3], WordNeighborDirection.Left));
        Assert.Null(page.GetNeighborWord(w[3], WordNeighborDirection.Down));
        // A page with no text blocks gives null rather than an empty result.
        Assert.Null(new PdfPageContentInfo().GetNeighborWords(w[0]));
    }
}
