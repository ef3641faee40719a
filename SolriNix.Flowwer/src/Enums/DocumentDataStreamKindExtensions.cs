/*
 * Returns true for a data stream kind only when it is CurrentAttachment or OriginalAttachment;
 * every other kind gives false.
 */
namespace SolriNix.Flowwer.Enums;

public static class DocumentDataStreamKindExtensions
{
    public static bool IsUserAttachment(this DocumentDataStreamKind kind)
    {
        return kind == DocumentDataStreamKind.CurrentAttachment ||
               kind == DocumentDataStreamKind.OriginalAttachment;
    }
}
