namespace SolriNix.Flowwer.SDK;

/// <summary>
/// The editable properties of a document: read through <see cref="IEditableDocumentPropertiesReadOnly"/>, and the ones that need editing help written through <see cref="IEditableDocumentPropertiesWhichNeedEditingHelp"/>.
/// </summary>
public interface IEditableDocumentProperties : IEditableDocumentPropertiesReadOnly, IEditableDocumentPropertiesWhichNeedEditingHelp
{
}
