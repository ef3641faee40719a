using System;
using System.Runtime.Serialization;
using System.Xml.Linq;

namespace SolriNix.FrameworkExtensions.TypedStringMetadata;

/// <summary>
/// This interace combines an <see cref="IMetadataKey"/> with an <see cref="ITypedValue"/>.
/// </summary>
public interface IKeyedTypedValue : IMetadataKey, ITypedValue
{
}

/// <summary>
/// This class is intended to be used inside containers, in other words it combines an <see cref="IMetadataKey"/> with
/// an <see cref="IKeyedTypedValue"/>. <b>Note:</b> This class must be deserializable and therefore must have a
/// (empty) default constructor, even if it is not used at all.
/// </summary>
/// <remarks>
/// This class exists for serialization only. It must be public for serialization and must have a default constructor. <b>Do not use it.</b>
/// </remarks>
[DataContract]
public class KeyedTypedValue
    : TypedValue, IKeyedTypedValue
{
    /// <summary>
    /// Default constructor for (de-)serialization
    /// </summary>
    public KeyedTypedValue() { }

    /// <summary>
    /// Constructor
    /// </summary>
    /// <param name="key"></param>
    /// <param name="value"></param>
    public KeyedTypedValue(string key, string? value)
        : base(value)
    {
        // Key is set after the base constructor has stored the value. It is not validated, so a
        // null key passes through. The same holds for every constructor below.
        Key = key;
    }

    /// <summary>
    /// Constructor
    /// </summary>
    /// <param name="key"></param>
    /// <param name="value"></param>
    public KeyedTypedValue(string key, bool? value)
        : base(value)
    {
        Key = key;
    }

    /// <summary>
    /// Constructor
    /// </summary>
    /// <param name="key"></param>
    /// <param name="value"></param>
    public KeyedTypedValue(string key, long? value)
        : base(value)
    {
        Key = key;
    }

    /// <summary>
    /// Constructor
    /// </summary>
    /// <param name="key"></param>
    /// <param name="value"></param>
    public KeyedTypedValue(string key, DateTime? value) 
        : base(value)
    {
        Key = key;
    }

    /// <summary>
    /// Constructor
    /// </summary>
    /// <param name="key"></param>
    /// <param name="value"></param>
    public KeyedTypedValue(string key, DateTimeOffset? value)
        : base(value)
    {
        Key = key;
    }

    /// <summary>
    /// Constructor
    /// </summary>
    /// <param name="key"></param>
    /// <param name="value"></param>
    public KeyedTypedValue(string key, Guid? value)
        : base(value)
    {
        Key = key;
    }

    /// <summary>
    /// Constructor
    /// </summary>
    /// <param name="key"></param>
    /// <param name="value"></param>
    public KeyedTypedValue(string key, double? value)
        : base(value)
    {
        Key = key;
    }

    /// <summary>
    /// Constructor
    /// </summary>
    /// <param name="key"></param>
    /// <param name="value"></param>
    public KeyedTypedValue(string key, TimeSpan? value)
        : base(value)
    {
        Key = key;
    }

    /// <summary>
    /// Constructor
    /// </summary>
    /// <param name="key"></param>
    /// <param name="value"></param>
    public KeyedTypedValue(string key, XElement? value)
        : base(value)
    {
        Key = key;
    }

    /// <summary>
    /// This constructor allows to convert one <see cref="ITypedValue"/> instance to another one.
    /// </summary>
    /// <param name="key"></param>
    /// <param name="value"></param>
    public KeyedTypedValue(string key, ITypedValue value)
        : base(value)
    {
        // The type and value come from the other instance through the base constructor; only the
        // key is taken from the argument.
        Key = key;
    }

    /// <summary>
    /// The unique id/key of the metadata.
    /// </summary>
    [DataMember]
    public string Key { get; set; }

    /// <summary>
    /// Factory method to easily create instances with a determined value type.
    /// </summary>
    /// <param name="key">Provides the metadata key.</param>
    /// <param name="value">Provides the value.</param>
    /// <returns>Returns a new <see cref="KeyedTypedValue"/> instance.</returns>
    /// <exception cref="ArgumentOutOfRangeException">Thrown in case the given key's type doesn't match the one of the value.</exception>

    public static KeyedTypedValue Create(IMetadataKey key, DateTime? value)
    {
        // The key's declared type is checked before construction, so a mismatch throws
        // ArgumentOutOfRangeException and no instance is created. The same holds for all
        // IMetadataKey overloads.
        CheckType(key, MetadataType.DateTime);
        return new KeyedTypedValue(key.Key, value);
    }

    /// <summary>
    /// Factory method to easily create instances with a determined value type.
    /// </summary>
    /// <param name="key">Provides the metadata key.</param>
    /// <param name="value">Provides the value.</param>
    /// <returns>Returns a new <see cref="KeyedTypedValue"/> instance.</returns>
    /// <exception cref="ArgumentOutOfRangeException">Thrown in case the given key's type doesn't match the one of the value.</exception>
    public static KeyedTypedValue Create(IMetadataKey key, DateTimeOffset? value)
    {
        CheckType(key, MetadataType.DateTimeOffset);
        return new KeyedTypedValue(key.Key, value);
    }

    /// <summary>
    /// Factory method to easily create instances with a determined value type.
    /// </summary>
    /// <param name="key">Provides the metadata key.</param>
    /// <param name="value">Provides the value.</param>
    /// <returns>Returns a new <see cref="KeyedTypedValue"/> instance.</returns>
    /// <exception cref="ArgumentOutOfRangeException">Thrown in case the given key's type doesn't match the one of the value.</exception>
    public static KeyedTypedValue Create(IMetadataKey key, Guid? value)
    {
        CheckType(key, MetadataType.Guid);
        return new KeyedTypedValue(key.Key, value);
    }

    /// <summary>
    /// Factory method to easily create instances with a determined value type.
    /// </summary>
    /// <param name="key">Provides the metadata key.</param>
    /// <param name="value">Provides the value.</param>
    /// <returns>Returns a new <see cref="KeyedTypedValue"/> instance.</returns>
    /// <exception cref="ArgumentOutOfRangeException">Thrown in case the given key's type doesn't match the one of the value.</exception>
    public static KeyedTypedValue Create(IMetadataKey key, TimeSpan? value)
    {
        CheckType(key, MetadataType.Timespan);
        return new KeyedTypedValue(key.Key, value);
    }

    /// <summary>
    /// Factory method to easily create instances with a determined value type.
    /// </summary>
    /// <param name="key">Provides the metadata key.</param>
    /// <param name="value">Provides the value.</param>
    /// <returns>Returns a new <see cref="KeyedTypedValue"/> instance.</returns>
    /// <exception cref="ArgumentOutOfRangeException">Thrown in case the given key's type doesn't match the one of the value.</exception>
    public static KeyedTypedValue Create(IMetadataKey key, XElement? value)
    {
        CheckType(key, MetadataType.Xml);
        // A null element stores a null value.
        return new KeyedTypedValue(key.Key, value);
    }

    /// <summary>
    /// Factory method to easily create instances with a determined value type.
    /// </summary>
    /// <param name="key">Provides the metadata key.</param>
    /// <param name="value">Provides the value.</param>
    /// <returns>Returns a new <see cref="KeyedTypedValue"/> instance.</returns>
    /// <exception cref="ArgumentOutOfRangeException">Thrown in case the given key's type doesn't match the one of the value.</exception>
    public static KeyedTypedValue Create(IMetadataKey key, bool? value)
    {
        CheckType(key, MetadataType.Boolean);
        return new KeyedTypedValue(key.Key, value);
    }

    /// <summary>
    /// Factory method to easily create instances with a determined value type.
    /// </summary>
    /// <param name="key">Provides the metadata key.</param>
    /// <param name="value">Provides the value.</param>
    /// <returns>Returns a new <see cref="KeyedTypedValue"/> instance.</returns>
    /// <exception cref="ArgumentOutOfRangeException">Thrown in case the given key's type doesn't match the one of the value.</exception>
    public static KeyedTypedValue Create(IMetadataKey key, double? value)
    {
        CheckType(key, MetadataType.Float);
        return new KeyedTypedValue(key.Key, value);
    }

    /// <summary>
    /// Factory method to easily create instances with a determined value type.
    /// </summary>
    /// <param name="key">Provides the metadata key.</param>
    /// <param name="value">Provides the value.</param>
    /// <returns>Returns a new <see cref="KeyedTypedValue"/> instance.</returns>
    /// <exception cref="ArgumentOutOfRangeException">Thrown in case the given key's type doesn't match the one of the value.</exception>
    public static KeyedTypedValue Create(IMetadataKey key, long? value)
    {
        CheckType(key, MetadataType.Integer);
        return new KeyedTypedValue(key.Key, value);
    }

    /// <summary>
    /// Factory method to easily create instances with a determined value type.
    /// </summary>
    /// <param name="key">Provides the metadata key.</param>
    /// <param name="value">Provides the value.</param>
    /// <returns>Returns a new <see cref="KeyedTypedValue"/> instance.</returns>
    /// <exception cref="ArgumentOutOfRangeException">Thrown in case the given key's type doesn't match the one of the value.</exception>
    public static KeyedTypedValue Create(IMetadataKey key, string? value)
    {
        // Only String keys pass this check. An Enum-typed key is rejected here, even though
        // SetValue(string) accepts Enum instances.
        CheckType(key, MetadataType.String);
        return new KeyedTypedValue(key.Key, value);
    }

    /// <summary>
    /// Factory method to easily create instances with a determined value type.
    /// </summary>
    /// <param name="key">Provides the metadata key.</param>
    /// <param name="value">Provides the value.</param>
    /// <returns>Returns a new <see cref="KeyedTypedValue"/> instance.</returns>
    /// <exception cref="ArgumentOutOfRangeException">Thrown in case the given key's type doesn't match the one of the value.</exception>
    public static KeyedTypedValue Create<TEnum>(IMetadataKey key, TEnum? value)
        where TEnum : struct, Enum
    {
        CheckType(key, MetadataType.Enum);
        // After the check, this delegates to the string-key overload, so enum text is built in one
        // place.
        return Create<TEnum>(key.Key, value);
    }

    /// <summary>
    /// Factory method to easily create instances with a determined value type.
    /// </summary>
    /// <param name="key">Provides the metadata key.</param>
    /// <param name="value">Provides the value.</param>
    /// <returns>Returns a new <see cref="KeyedTypedValue"/> instance.</returns>
    /// <exception cref="ArgumentOutOfRangeException">Thrown in case the given key's type doesn't match the one of the value.</exception>
    public static KeyedTypedValue Create<TEnum>(IMetadataKey key, TEnum value)
        where TEnum : struct, Enum
    {
        CheckType(key, MetadataType.Enum);
        return Create<TEnum>(key.Key, value);
    }

    /// <summary>
    /// Factory method to easily create instances with a determined value type.
    /// </summary>
    /// <param name="key">Provides the metadata key.</param>
    /// <param name="value">Provides the value.</param>
    /// <returns>Returns a new <see cref="KeyedTypedValue"/> instance.</returns>
    public static KeyedTypedValue Create<TEnum>(string key, TEnum? value)
        where TEnum : struct, Enum
    {
        // DataType is set to Enum explicitly. A null value gives an Enum-typed instance whose
        // Value is null.
        return new KeyedTypedValue
        {
            DataType = MetadataType.Enum,
            Key = key,
            Value = MetadataConvert.ToString(value),
        };
    }

    /// <summary>
    /// Factory method to easily create instances with a determined value type.
    /// </summary>
    /// <param name="key">Provides the metadata key.</param>
    /// <param name="value">Provides the value.</param>
    /// <returns>Returns a new <see cref="KeyedTypedValue"/> instance.</returns>
    public static KeyedTypedValue Create<TEnum>(string key, TEnum value)
        where TEnum : struct, Enum
    {
        // The member name comes from the shared name table. A value with no named member, such as
        // a combination of flags, throws from that lookup.
        return new KeyedTypedValue
        {
            DataType = MetadataType.Enum,
            Key = key,
            Value = MetadataConvert.ToString(value),
        };
    }

    /// <summary>
    /// Shared guard for the IMetadataKey factories. The exception carries the key's name in its
    /// message and the key's actual type as its ActualValue.
    /// </summary>
    private static void CheckType(IMetadataKey key, MetadataType expectedType)
    {
        if (key.DataType != expectedType)
            throw new ArgumentOutOfRangeException(nameof(key), key.DataType, "Value for key '" + key.Key + "' has wrong type!");
    }
}
