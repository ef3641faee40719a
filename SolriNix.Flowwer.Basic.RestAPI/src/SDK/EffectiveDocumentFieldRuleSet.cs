/*
 * Answers visibility and requirement queries for document fields from rules keyed by field name.
 * Rules are kept in two dictionaries, serialized separately as Rules and DocumentFieldRules. Every
 * query reads whichever dictionary RulesToUse points at: V2 by default, V1 after SetToV1. Only the
 * V1 dictionary is filled up with the diverging factory defaults. Data contract deserialization
 * skips the constructor, so OnDeserializing recreates the dictionaries.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using System.Text.Json.Serialization;
using SolriNix.FrameworkExtensions;
using SolriNix.Flowwer.Enums;

namespace SolriNix.Flowwer.SDK;

[DataContract]
// ReSharper disable once UnusedType.Global
public class EffectiveDocumentFieldRuleSet : IEffectiveDocumentFieldRuleSet
{
  /// <summary>
  /// After SetToV1, queries and the derived class's edits read and change RulesDict instead of
  /// RulesDictV2.
  /// </summary>
  protected Dictionary<string, DocumentFieldRule> RulesToUse;
  protected Dictionary<string, DocumentFieldRule> RulesDict = new Dictionary<string, DocumentFieldRule>();
  protected Dictionary<string, DocumentFieldRule> RulesDictV2 = new Dictionary<string, DocumentFieldRule>();

  [Obsolete("nur für Serializer", false)]
  public EffectiveDocumentFieldRuleSet()
  {
    RulesToUse = RulesDictV2;
  }

  /// <summary>The data contract serializer skips constructors and initializers, so the dictionaries are made here.</summary>
  [OnDeserializing]
  private void OnDeserializing(StreamingContext context)
  {
    RulesDict = new Dictionary<string, DocumentFieldRule>();
    // RulesToUse must point at the new V2 dictionary, or it stays null after data contract
    // deserialization and every lookup throws.
    RulesToUse = RulesDictV2 = new Dictionary<string, DocumentFieldRule>();
  }

  [JsonInclude]
  [DataMember]
  public DocumentFieldRule[] DocumentFieldRules
  {
    // The getter returns a snapshot; the setter replaces all V2 rules.
    get => RulesDictV2.Values.ToArray();
    set => SetAllRulesV2(value);
  }

  [JsonInclude]
  [DataMember]
  public DocumentFieldRule[] Rules
  {
    get => RulesDict.Values.ToArray();
    // Clears RulesDict, stores the given rules and re-adds any missing diverging defaults.
    set => SetAllRules(value);
  }

  [Obsolete("-> V2 - (das hier nur noch für Unit-Tests", true)]
  public static EffectiveDocumentFieldRuleSet CreateNew(IEnumerable<DocumentFieldRule> initialValues)
  {
    var newSet = new EffectiveDocumentFieldRuleSet();
    newSet.SetAllRules(initialValues);

    return newSet;
  }

  public static EffectiveDocumentFieldRuleSet CreateNewV2(IEnumerable<DocumentFieldRule> initialValues)
  {
    var newSet = new EffectiveDocumentFieldRuleSet();
    newSet.SetAllRulesV2(initialValues);

    return newSet;
  }

  public DocumentFieldRule GetRule(DocumentField field) => GetRule(field.ToString());

  /// <summary>
  /// Null when the active dictionary has no rule for the field.
  /// </summary>
  public DocumentFieldRule GetRule(string field) => RulesToUse.GetValueOrDefault(field);

  /// <summary>
  /// A missing field gives a new, unstored factory-default rule.
  /// </summary>
  public DocumentFieldRule GetRuleOrFactoryDefault(string field)
  {
    if (!RulesToUse.TryGetValue(field, out DocumentFieldRule? rule))
      return new DocumentFieldRule(field);
    return rule;
  }

  /// <summary>
  /// Always reads RulesDict, whatever RulesToUse points at. A rule whose Field is
  /// "DatevDocumentType" gets DocumentType in place but keeps its old dictionary key.
  /// </summary>
  public DocumentFieldRule GetRuleOld(string field)
  {
    var rule = RulesDict.GetValueOrDefault(field);
    
    if (rule?.Field == "DatevDocumentType")
      rule.Field = nameof(DocumentField.DocumentType);

    return rule;
  }

  public DocumentFieldRule GetRuleV2(DocumentField field) => GetRuleV2(field.ToString());

  public DocumentFieldRule GetRuleV2(string field) => RulesDictV2.GetValueOrDefault(field);

  /// <summary>
  /// Any required stage counts; RequiredForApproved alone does not.
  /// </summary>
  public bool IsRequired(string field)
  {
    DocumentFieldRule rule = GetRule(field);
    return rule != null && rule.RequiredStage != null;
  }
  
  public bool Contains(string field, DocumentFieldVisibility visibility)
  {
    return RulesToUse.TryGetValue(field, out var rule) && rule.Visibility == visibility;
  }

  public bool Contains(FlowwerStatus stage, DocumentField field) => Contains(stage, field.ToString());

  /// <summary>
  /// Only an exact stage match counts, e.g. a rule required at Prepared gives false for Approved.
  /// </summary>
  public bool Contains(FlowwerStatus stage, string field)
  {
    if (RulesToUse.TryGetValue(field, out var rule)) 
      return rule.RequiredStage == stage;
    return false;
  }
  
  public bool Contains(string field) => RulesToUse.ContainsKey(field);

  public bool IsRequired(FlowwerStatus stage, DocumentField field) => IsRequired(stage, field.ToString());
  public bool IsRequired(FlowwerStatus stage, string field) => Contains(stage, field);
  public bool IsRequiredForApproved(string field) => GetRule(field)?.RequiredForApproved ?? false;
  /// <summary>
  /// Fields with no rule give false in all three checks, even though GetFactoryVisibility would
  /// assign them a visibility.
  /// </summary>
  public bool IsVisible(string field) => Contains(field, DocumentFieldVisibility.Presented);
  public bool IsHidden(string field) => Contains(field, DocumentFieldVisibility.Hidden);
  public bool IsToggleable(string field) => Contains(field, DocumentFieldVisibility.Toggleable);
  public int GetCountOfToggleableFields() => RulesToUse.Values.Count(rule => rule.Visibility == DocumentFieldVisibility.Toggleable);

  /// <summary>
  /// Lazy: it reads RulesToUse only when enumerated, and adding or removing rules during the
  /// enumeration throws.
  /// </summary>
  public IEnumerable<DocumentFieldRule> EnumerateReadOnlyRequiredRules()
  {
    return RulesToUse.Values.Where(rule => rule.RequiredStage != null);
  }

  public void SetToV1()
  {
    RulesToUse = RulesDict;
  }
  
  /// <summary>
  /// Adds a factory-default rule for each of the six Toggleable-by-default fields and keeps any
  /// existing rule. Only RulesDict is touched.
  /// </summary>
  protected void SetDivergingFactoryDefaultRulesIfNotPresent()
  {
    if (!RulesDict.ContainsKey(nameof(DocumentField.RemittanceInformation)))
      RulesDict.Add(nameof(DocumentField.RemittanceInformation), new DocumentFieldRule(DocumentField.RemittanceInformation));

    if (!RulesDict.ContainsKey(nameof(DocumentField.SupplierName)))
      RulesDict.Add(nameof(DocumentField.SupplierName), new DocumentFieldRule(DocumentField.SupplierName));

    if (!RulesDict.ContainsKey(nameof(DocumentField.SupplierVATId)))
      RulesDict.Add(nameof(DocumentField.SupplierVATId), new DocumentFieldRule(DocumentField.SupplierVATId));

    if (!RulesDict.ContainsKey(nameof(DocumentField.SupplierFC)))
      RulesDict.Add(nameof(DocumentField.SupplierFC), new DocumentFieldRule(DocumentField.SupplierFC));

    if (!RulesDict.ContainsKey(nameof(DocumentField.Iban)))
      RulesDict.Add(nameof(DocumentField.Iban), new DocumentFieldRule(DocumentField.Iban));

    if (!RulesDict.ContainsKey(nameof(DocumentField.Bic)))
      RulesDict.Add(nameof(DocumentField.Bic), new DocumentFieldRule(DocumentField.Bic));
  }

  /// <summary>
  /// Clears first, so only the given rules remain. DocumentType rules are skipped, a duplicate
  /// field throws, and a null list throws after the clear, which leaves the dictionary empty.
  /// </summary>
  protected void SetAllRulesV2(IEnumerable<DocumentFieldRule> allRules)
  {
    RulesDictV2.Clear();
    foreach (DocumentFieldRule rule in allRules)
    {
      if (rule.Field != nameof(DocumentField.DocumentType))
        RulesDictV2.Add(rule.Field, rule);
    }
  }

  /// <summary>
  /// Same as SetAllRulesV2, but for RulesDict, and afterwards fills in the diverging defaults.
  /// </summary>
  protected void SetAllRules(IEnumerable<DocumentFieldRule> allRules)
  {
    RulesDict.Clear();
    
    foreach (var rule in allRules)
    {
      if(rule.Field != nameof(DocumentField.DocumentType))
        RulesDict.Add(rule.Field, rule);
    }

    SetDivergingFactoryDefaultRulesIfNotPresent();
  }
}
