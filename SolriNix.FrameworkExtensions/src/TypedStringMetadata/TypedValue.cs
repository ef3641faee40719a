using System.Runtime.Serialization;
using System.Xml.Linq;

namespace SolriNix.FrameworkExtensions.TypedStringMetadata;

/// <summary>
/// A value stored as text together with the type it stands for.
/// </summary>
public interface ITypedValue
{
    /// <summary>The type of the value.</summary>
    MetadataType DataType { get; }

    /// <summary>The value as text, see <see cref="MetadataConvert"/>.</summary>
    string? Value { get; set; }
}

/// <summary>
/// The key of a metadata entry and the type of its values.
/// </summary>
public interface IMetadataKey
{
    /// <summary>The unique id/key of the metadata.</summary>
    string Key { get; }

    /// <summary>The type of the values under this key.</summary>
    MetadataType DataType { get; }
}

/// <summary>
/// A value stored as text together with its <see cref="MetadataType"/>; each constructor sets the type that fits its argument.
/// </summary>
[DataContract]
public class TypedValue : ITypedValue
{
    /// <summary>Default constructor for (de-)serialization</summary>
    public TypedValue() { }

    public TypedValue(string? value) : this(MetadataType.String, value) { }

    public TypedValue(bool? value) : this(MetadataType.Boolean, MetadataConvert.ToString(value)) { }

    public TypedValue(long? value) : this(MetadataType.Integer, MetadataConvert.ToString(value)) { }

    public TypedValue(DateTime? value) : this(MetadataType.DateTime, MetadataConvert.ToString(value)) { }

    public TypedValue(DateTimeOffset? value) : this(MetadataType.DateTimeOffset, MetadataConvert.ToString(value)) { }

    public TypedValue(Guid? value) : this(MetadataType.Guid, MetadataConvert.ToString(value)) { }

    public TypedValue(double? value) : this(MetadataType.Float, MetadataConvert.ToString(value)) { }

    public TypedValue(TimeSpan? value) : this(MetadataType.Timespan, MetadataConvert.ToString(value)) { }

    public TypedValue(XElement? value) : this(MetadataType.Xml, MetadataConvert.ToString(value)) { }

    /// <summary>Copies type and value of another instance.</summary>
    public TypedValue(ITypedValue value) : this(value.DataType, value.Value) { }

    private TypedValue(MetadataType dataType, string? value)
    {
        DataType = dataType;
        Value = value;
    }

    /// <inheritdoc/>
    [DataMember]
    public MetadataType DataType { get; set; }

    /// <inheritdoc/>
    [DataMember]
    public string? Value { get; set; }
}
