/*
 * Holds the rule for one document field: its visibility, an optional required stage and a
 * required-for-approved flag. Both serializers write the two enum values through string shadow
 * properties named Visibility and RequiredStage. Those setters parse text without regard to case
 * and fall back to Presented or to null. The factory visibility comes from the field name alone,
 * and IsFactoryDefault compares the rule against it.
 */
using System;
using System.Runtime.Serialization;
using System.Text.Json.Serialization;
using SolriNix.Flowwer.Enums;

namespace SolriNix.Flowwer.SDK
{
  [DataContract]
  public class DocumentFieldRule
  {
    private string _field;

    /// <summary>
    /// Visibility stays at default(DocumentFieldVisibility), not the factory value, until a
    /// serializer or caller sets it.
    /// </summary>
    public DocumentFieldRule()
    {
    }

    public DocumentFieldRule(string field)
    {
      Field = field;
      // Must follow the Field assignment because FactoryVisibility is computed from Field; the
      // result has IsFactoryDefault true, e.g. "Iban" gets Toggleable.
      Visibility = FactoryVisibility;
    }

    /// <summary>
    /// The key is the enum member name, which matches the nameof keys in GetFactoryVisibility.
    /// </summary>
    public DocumentFieldRule(DocumentField field)
      : this(field.ToString())
    {
    }

    /// <summary>
    /// Visibility is left at its default here, not at the factory value.
    /// </summary>
    public DocumentFieldRule(string field, FlowwerStatus? requiredStage)
    {
      Field = field;
      RequiredStage = requiredStage;
    }

    public DocumentFieldRule(DocumentField field, DocumentFieldVisibility visibility)
      : this(field.ToString(), visibility)
    {
    }

    public DocumentFieldRule(string field, DocumentFieldVisibility visibility)
    {
      Field = field;
      Visibility = visibility;
    }
    
    public DocumentFieldRule(string field, DocumentFieldVisibility visibility, FlowwerStatus? requiredStage, bool requiredForApproved)
    {
      Field = field;
      Visibility = visibility;
      RequiredStage = requiredStage;
      RequiredForApproved = requiredForApproved;
    }

    /// <summary>Deep-Copy CloneConstructor</summary>
    public DocumentFieldRule(DocumentFieldRule cloneSource) : this(cloneSource.Field, cloneSource.Visibility, cloneSource.RequiredStage, cloneSource.RequiredForApproved)
    {
    }

    [JsonIgnore]
    public DocumentFieldVisibility Visibility { get; set; }

    [JsonIgnore]
    public FlowwerStatus? RequiredStage { get; set; }

    [JsonInclude]
    [DataMember]
    public bool RequiredForApproved { get; set; }

    /// <summary>
    /// True only if nothing diverges: SupplierName with Toggleable and no requirement is a default,
    /// but with Presented it is not.
    /// </summary>
    [JsonIgnore]
    public bool IsFactoryDefault => Visibility == FactoryVisibility && !RequiredStage.HasValue && !RequiredForApproved;

    [JsonIgnore]
    public DocumentFieldVisibility FactoryVisibility => GetFactoryVisibility(Field);

    [DataMember(Name = nameof(Field))]
    [JsonInclude]
    public string Field
    {
      get => _field;
      set => _field = value;
    }

    /// <summary>
    /// Visibility itself is JSON-ignored and has no DataMember, so its value is serialized only
    /// through this string.
    /// </summary>
    [DataMember(Name = nameof(Visibility))]
    [JsonInclude]
    [JsonPropertyName(nameof(Visibility))]
    public string VisibilityAsString
    {
      get => Visibility.ToString();
      private set
      {
        // Null or blank text gives Presented.
        if (string.IsNullOrWhiteSpace(value))
        {
          Visibility = DocumentFieldVisibility.Presented;
          return;
        }

        // Case is ignored, so "hidden" gives Hidden; unknown names fall back to Presented.
        // Enum.TryParse also accepts numeric text.
        Visibility = Enum.TryParse(value, true, out DocumentFieldVisibility newStatus) ? newStatus : DocumentFieldVisibility.Presented;
      }
    }

    [DataMember(Name = nameof(RequiredStage))]
    [JsonInclude]
    [JsonPropertyName(nameof(RequiredStage))]
    public string RequiredStageAsString
    {
      // Null when no stage is set.
      get => RequiredStage?.ToString();
      private set
      {
        // Null, blank or unknown text clears RequiredStage instead of keeping the old value.
        if (Enum.TryParse(value, true, out FlowwerStatus newStatus))
          RequiredStage = newStatus;
        else
          RequiredStage = null;
      }
    }

    /// <summary>
    /// The match is exact and case-sensitive. Only these six names give Toggleable; any other
    /// string, null included, gives Presented.
    /// </summary>
    public static DocumentFieldVisibility GetFactoryVisibility(string field)
    {
      return field switch
      {
        nameof(DocumentField.RemittanceInformation) => DocumentFieldVisibility.Toggleable,
        nameof(DocumentField.SupplierName) => DocumentFieldVisibility.Toggleable,
        nameof(DocumentField.SupplierVATId) => DocumentFieldVisibility.Toggleable,
        nameof(DocumentField.SupplierFC) => DocumentFieldVisibility.Toggleable,
        nameof(DocumentField.Iban) => DocumentFieldVisibility.Toggleable,
        nameof(DocumentField.Bic) => DocumentFieldVisibility.Toggleable,
        _ => DocumentFieldVisibility.Presented
      };
    }
  }
}
