/*
 * Sizes are numbered implicitly from 0, so inserting a member shifts every later value.
 */
namespace SolriNix.Flowwer.Enums;

public enum FontAwesomeSize
{
    Normal,
    XXS,
    XS,
    S,
    L,
    XL,
    XXL,
    Lit1x,
    Lit2x,
    Lit3x,
    Lit4x,
    Lit5x,
    Lit6x,
    Lit7x,
    Lit8x,
    Lit9x,
    Lit10x,
}
