/*
 * Two modes: Inactive at zero and Active at one, so the default is Inactive.
 */
namespace SolriNix.Flowwer.Enums;

public enum UnethicalPdfMode
{
    Inactive = 0,
    Active = 1,
};
