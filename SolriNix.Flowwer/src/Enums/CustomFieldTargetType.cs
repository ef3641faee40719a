/*
 * Flags enum whose Any is zero, so it sets no bit.
 */
namespace SolriNix.Flowwer.Enums;

[Flags]
public enum CustomFieldTargetType
{
    Any = 0,
    Document = 1,
}
