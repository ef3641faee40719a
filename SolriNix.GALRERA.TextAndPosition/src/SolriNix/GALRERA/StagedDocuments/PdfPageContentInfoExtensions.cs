/*
 * Finds the words next to a given word by scanning the page's cached word list. The result is null
 * until BackreferenceChildren has filled that list. GetNeighborWord picks one direction out of the
 * full result.
 */
using SolriNix.GALRERA.TextAndPosition;

namespace SolriNix.GALRERA.StagedDocuments;

public static class PdfPageContentInfoExtensions
{
    public static NeighborWords? GetNeighborWords(this PdfPageContentInfo self, WordWithPosition word)
    {
        if (self.AllWordsOnEntirePage == null || self.AllWordsOnEntirePage.Count == 0)
            return null;

        // A word counts as on the same line when its vertical span covers this word's vertical
        // midpoint. For example, Top 10 and Bottom 20 give 15, which a word spanning 12–30 also
        // covers, even if it is in another block.
        float wordMidY = (word.Bottom() - word.Top()) / 2 + word.Top();
        var wordsOnSameLine = self.AllWordsOnEntirePage
            .Where(w => wordMidY >= w.Top() && wordMidY <= w.Bottom())
            .OrderBy(w => w.Left())
            .ToList();
        // IndexOf compares by reference, so the word must be the same object held in the page's
        // list. Such a word always finds itself, since its midpoint lies inside its own span.
        var iMid = wordsOnSameLine.IndexOf(word);
        WordWithPosition? leftWord = iMid < 1 ? null : wordsOnSameLine[iMid - 1];
        WordWithPosition? rightWord = iMid == wordsOnSameLine.Count - 1 ? null : wordsOnSameLine[iMid + 1];
        
        float wordMidX = (word.Right() - word.Left()) / 2 + word.Left();
        var wordsOnSameColumn = self.AllWordsOnEntirePage
            .Where(w => wordMidX >= w.Left() && wordMidX <= w.Right())
            .OrderBy(w => w.Top())
            .ToList();
        var jMid = wordsOnSameColumn.IndexOf(word);
        WordWithPosition? upWord = jMid < 1 ? null : wordsOnSameColumn[jMid - 1];
        WordWithPosition? downWord = jMid == wordsOnSameColumn.Count - 1 ? null : wordsOnSameColumn[jMid + 1];
        
        return new(leftWord, rightWord, upWord, downWord);
    }

    public static WordWithPosition? GetNeighborWord(this PdfPageContentInfo self, WordWithPosition word, WordNeighborDirection direction)
    {
        var neighbors = self.GetNeighborWords(word);
        // Every call recomputes all four neighbors; an undefined enum value throws.
        return direction switch
        {
            WordNeighborDirection.Right => neighbors?.RightWord,
            WordNeighborDirection.Down => neighbors?.DownWord,
            WordNeighborDirection.Left => neighbors?.LeftWord,
            WordNeighborDirection.Up => neighbors?.UpWord,
            _ => throw new ArgumentOutOfRangeException(nameof(direction), direction, null)
        };
    }
}
