/*
 * Document link kinds with fixed numbers; Unspecified is zero, the default.
 */
namespace SolriNix.Flowwer.Enums;

public enum DocumentLinkKind
{
	Unspecified = 0,
	CorrelatedDocumentFromSameEmailAttachment = 1,
	SourceShouldBeAttachmentOfTarget = 2
}
