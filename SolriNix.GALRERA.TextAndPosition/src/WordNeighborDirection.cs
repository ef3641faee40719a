/*
 * Selects which neighbor GetNeighborWord returns; any other value makes it throw.
 */
namespace SolriNix.GALRERA.TextAndPosition;

public enum WordNeighborDirection
{
	Right,
	Down,
	Left,
	Up
}
