/*
 * Editable field rule set that adds a format Version, a set of fields flagged to ignore inherited
 * rules, and mutators to the query base class. Each mutator fetches the stored rule, or a new
 * factory-default rule, changes it and writes it into RulesToUse. Data read with an older Version
 * is brought up to CurrentVersion by ApplyMigrations. Instances built with CreateNewV2 start at
 * the current version.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Runtime.Serialization;
using System.Text.Json.Serialization;
using SolriNix.FrameworkExtensions;
using SolriNix.FrameworkExtensions.Diagnostics;
using SolriNix.Flowwer.Enums;

namespace SolriNix.Flowwer.SDK;

[DataContract]
public sealed class DocumentFieldRuleSet : EffectiveDocumentFieldRuleSet
{
  /// <summary>
  /// ApplyMigrations raises Version to this value.
  /// </summary>
  public const int CurrentVersion = 2;

  public static readonly IReadOnlyCollection<FlowwerStatus> Stages = new[]
  {
    FlowwerStatus.Approved,
        FlowwerStatus.ReleaseBooking,
        FlowwerStatus.Booked,
        FlowwerStatus.ForApproval,
        FlowwerStatus.ReleaseApproval,
        FlowwerStatus.Prepared,
        FlowwerStatus.Preparing,
        FlowwerStatus.FactoryDefaults,
  };
  
  /// <summary>
  /// Read by the version 0 migration. It is JSON-ignored, so JSON carries it through
  /// IgnoreInheritedFieldsAsString.
  /// </summary>
  [JsonIgnore]
  public HashSet<string> IgnoreInheritedFields { get; set; } = new HashSet<string>();

  /// <summary>
  /// The base constructor runs first and points RulesToUse at the V2 dictionary. This body then
  /// seeds the six diverging defaults into the V1 dictionary only.
  /// </summary>
  [Obsolete("nur für Serializer -> static CreateNew()", false)]
  public DocumentFieldRuleSet()
  {
    SetDivergingFactoryDefaultRulesIfNotPresent();
  }

  /// <summary>The data contract serializer skips initializers, so the set is made here.</summary>
  [OnDeserializing]
  private void OnDeserializingIgnoreInheritedFields(StreamingContext context) => IgnoreInheritedFields = new HashSet<string>();
  
  /// <summary>
  /// Data without a Version stays 0, so ApplyMigrations treats it as the oldest format.
  /// </summary>
  [DataMember]
  [JsonInclude]
  // ReSharper disable once MemberCanBePrivate.Global
  public int Version { get; set; }
  
  /// <summary>
  /// The getter returns a copy as an array. A null or empty setter value replaces the set with an
  /// empty one; otherwise the names are added to the existing set and duplicates collapse.
  /// </summary>
  [DataMember(Name=nameof(IgnoreInheritedFields))]
  [JsonInclude]
  [JsonPropertyName(nameof(IgnoreInheritedFields))]
  public string[] IgnoreInheritedFieldsAsString
  {
    get => IgnoreInheritedFields.ToArray();
    private set
    {
      if(value == null || !value.Any())
        IgnoreInheritedFields = new HashSet<string>();
      else
        foreach (string field in value)
          IgnoreInheritedFields.Add(field);
    }
  }

  /// <summary>
  /// The object initializer sets Version after the constructor has run. SetAllRulesV2 then drops
  /// DocumentType rules and throws on duplicate fields.
  /// </summary>
  public static DocumentFieldRuleSet CreateNewV2(IEnumerable<DocumentFieldRule> initialValues)
  {
    var newSet = new DocumentFieldRuleSet
    {
      Version = CurrentVersion,
    };
    newSet.SetAllRulesV2(initialValues);

    return newSet;
  }
  
  public static DocumentFieldRuleSet CreateNewV2()
  {
    return new DocumentFieldRuleSet
    {
      Version = CurrentVersion,
    };
  }

  /// <summary>
  /// Runs each version's step once and adds one to Version each time. E.g. Version 0 runs case 0,
  /// then case 1, and ends at 2. A negative Version throws, and one above CurrentVersion skips the
  /// loop and fails the assert.
  /// </summary>
  public void ApplyMigrations()
  {
    while (Version < CurrentVersion)
    {
      switch (Version)
      {
        case 0:
          // Flagged fields with a required stage become required for approved. A stage of Approved
          // is then dropped, since the flag already covers it.
          foreach (DocumentFieldRule rule in EnumerateReadOnlyRequiredRules())
          {
            if (rule.RequiredStage is { } requiredStage &&
                IgnoreInheritedFields.Contains(rule.Field))
            {
              rule.RequiredForApproved = true;
              if (requiredStage == FlowwerStatus.Approved)
              {
                rule.RequiredStage = null;
              }
            }
          }
          break;
        // Version 1 needs no changes.
        case 1:
          break;
        default:
          throw new InvalidOperationException($"No case switch for version {Version}!");
      }

      Version++;
    }

    DebuggerTools.Assert(Version == CurrentVersion, "this.Version == CurrentVersion");
  }

  /// <summary>
  /// An existing rule is kept unchanged.
  /// </summary>
  public void AddFactoryDefaultRuleIfNotPresent(string field)
  {
    if (!RulesToUse.ContainsKey(field))
      RulesToUse[field] = new DocumentFieldRule(field);
  }

  public void RemoveRule(string field)
  {
    RulesToUse.Remove(field);
  }

  public void SetVisibility(DocumentField field, DocumentFieldVisibility visibility)
  {
    SetVisibility(field.ToString(), visibility);
  }

  /// <summary>
  /// GetOrCreateRule returns the stored instance, so the change applies in place. The write-back is
  /// what adds a new rule for a field that had none.
  /// </summary>
  public void SetVisibility(string field, DocumentFieldVisibility visibility)
  {
    DocumentFieldRule rule = GetOrCreateRule(field);
    rule.Visibility = visibility;
    RulesToUse[field] = rule;
  }

  public void SetRequiredStage(DocumentField field, FlowwerStatus stage)
  {
    SetRequiredStage(field.ToString(), stage);
  }

  public void SetRequiredStage(string field, FlowwerStatus stage)
  {
    DocumentFieldRule rule = GetOrCreateRule(field);
    rule.RequiredStage = stage;
    RulesToUse[field] = rule;
  }

  public void ClearRequiredStage(DocumentField field)
  {
    ClearRequiredStage(field.ToString());
  }

  /// <summary>
  /// For a field without a rule, this still stores a factory-default rule.
  /// </summary>
  public void ClearRequiredStage(string field)
  {
    DocumentFieldRule rule = GetOrCreateRule(field);
    rule.RequiredStage = null;
    RulesToUse[field] = rule;
  }

  public void SetRequiredForApproved(DocumentField field, bool requiredForApproved)
  {
    SetRequiredForApproved(field.ToString(), requiredForApproved);
  }

  public void SetRequiredForApproved(string field, bool requiredForApproved)
  {
    DocumentFieldRule rule = GetOrCreateRule(field);
    rule.RequiredForApproved = requiredForApproved;
    RulesToUse[field] = rule;
  }

  public bool IsIgnoreInherited(DocumentField field)
  {
    return IsIgnoreInherited(field.ToString());
  }

  public bool IsIgnoreInherited(string field)
  {
    return IgnoreInheritedFields.Contains(field);
  }

  public bool SetIgnoreInherited(DocumentField field)
  {
    return SetIgnoreInherited(field.ToString());
  }

  /// <summary>
  /// Returns false if the field was already flagged.
  /// </summary>
  public bool SetIgnoreInherited(string field)
  {
    return IgnoreInheritedFields.Add(field);
  }
  
  public bool ClearIgnoreInherited(DocumentField field)
  {
    return ClearIgnoreInherited(field.ToString());
  }

  /// <summary>
  /// Returns false if the field was not flagged.
  /// </summary>
  public bool ClearIgnoreInherited(string field)
  {
    return IgnoreInheritedFields.Remove(field);
  }

  /// <summary>
  /// Returns the live set, not a copy, so caller changes affect this rule set.
  /// </summary>
  public HashSet<string> GetIgnoreInheritedFields()
  {
    return IgnoreInheritedFields;
  }

  /// <summary>
  /// A new rule is not stored here; callers store it themselves.
  /// </summary>
  DocumentFieldRule GetOrCreateRule(string field)
  {
    if (!RulesToUse.TryGetValue(field, out DocumentFieldRule? rule))
      return new DocumentFieldRule(field);

    return rule;
  }
}
