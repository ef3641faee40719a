/*
 * Holds the nearest word in each of four directions; each one is null when there is no such word.
 */
namespace SolriNix.GALRERA.TextAndPosition;

public record NeighborWords(WordWithPosition? LeftWord, WordWithPosition? RightWord, WordWithPosition? UpWord, WordWithPosition? DownWord);
