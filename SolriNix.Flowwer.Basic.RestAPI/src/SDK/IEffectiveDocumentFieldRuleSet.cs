/*
 * Read-only contract for querying field rules by field name. Implementers supply the string
 * members. The DocumentField overloads are default methods that pass the enum member name on, so
 * without a class's own version they are reached only through the interface type.
 */
using System.Collections.Generic;
using SolriNix.Flowwer.Enums;

namespace SolriNix.Flowwer.SDK
{
  public interface IEffectiveDocumentFieldRuleSet
  {
    DocumentFieldRule GetRule(string field);
    bool IsRequired(string field);
    bool IsRequired(FlowwerStatus stage, string field);
    bool IsVisible(string field);
    bool IsHidden(string field);
    bool IsToggleable(string field);
    int GetCountOfToggleableFields();

    bool Contains(string field);
    bool Contains(string field, DocumentFieldVisibility visibility);
    IEnumerable<DocumentFieldRule> EnumerateReadOnlyRequiredRules();

    /// <summary>
    /// A public class method with the same signature, such as the one in
    /// EffectiveDocumentFieldRuleSet, takes the place of this default.
    /// </summary>
    DocumentFieldRule GetRule(DocumentField field) => GetRule(field.ToString());
    bool IsRequired(DocumentField field) => IsRequired(field.ToString());
    bool IsRequired(FlowwerStatus stage, DocumentField field) => IsRequired(stage, field.ToString());
    bool IsVisible(DocumentField field) => IsVisible(field.ToString());
    bool IsHidden(DocumentField field) => IsHidden(field.ToString());
    bool IsToggleable(DocumentField field) => IsToggleable(field.ToString());
    bool Contains(DocumentField field) => Contains(field.ToString());
    bool Contains(DocumentField field, DocumentFieldVisibility visibility) => Contains(field.ToString(), visibility);
  }
}
