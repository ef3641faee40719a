/*
 * Returns true only for CorrelatedDocumentFromSameEmailAttachment; every other link kind gives
 * false.
 */
namespace SolriNix.Flowwer.Enums;

public static class DocumentLinkKindExtensions
{
    public static bool SourceAndTargetHaveNoSemanticMeaning(this DocumentLinkKind kind)
    {
        return kind == DocumentLinkKind.CorrelatedDocumentFromSameEmailAttachment;
    }
}
