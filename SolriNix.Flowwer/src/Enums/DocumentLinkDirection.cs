/*
 * Direction of a document link; Outgoing is zero, the default value.
 */
namespace SolriNix.Flowwer.Enums;

public enum DocumentLinkDirection
{
    Outgoing = 0,
    Incoming = 1, 
    NonDirectionalGroup = 2
}
