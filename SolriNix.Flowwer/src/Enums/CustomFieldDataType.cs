/*
 * Custom field value kinds numbered from one; zero matches no member.
 */
namespace SolriNix.Flowwer.Enums;


public enum CustomFieldDataType
{
    Text = 1,
    Date = 2
}
