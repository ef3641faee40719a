using System;
using System.Xml.Linq;

namespace SolriNix.FrameworkExtensions.TypedStringMetadata;

/// <summary>
/// Provides some extensions for <see cref="ITypedValue"/> instances.
/// </summary>
public static class TypedValueExtensions
{
    /// <summary>
    /// Tells whether the given instance is set to null value (its <see cref="ITypedValue.Value"/> may be anything
    /// from <c>null</c>, <see cref="string.Empty"/> to whitespaces like line breaks and so on.
    /// </summary>
    /// <param name="tv">Provides the instance.</param>
    /// <returns><c>True</c> if the value is considered to be <c>null</c>.</returns>
    public static bool IsNull(this ITypedValue? tv) => string.IsNullOrWhiteSpace(tv?.Value);

    /// <summary>
    /// Tells whether this instance holds the same value as thge given <paramref name="other"/>.
    /// </summary>
    /// <param name="tv">Provides the current instance.</param>
    /// <param name="other">Provides the instance to compare to.</param>
    /// <returns><c>True</c> if the values are the same.</returns>
    public static bool IsSameValue(this ITypedValue? tv, ITypedValue? other) => other?.DataType == tv?.DataType && other.IsNull() == tv.IsNull() && other?.Value == tv?.Value;

    #region Setter

    /// <summary>
    /// Assigns the given value to the instance.
    /// </summary>
    /// <param name="tv">Provides the target instance.</param>
    /// <param name="value">Provides the value to assign.</param>
    public static void SetValue(this ITypedValue tv, bool? value)
    {
        // The type check runs before the write, so a mismatched call throws
        // InvalidOperationException and leaves Value unchanged. The same order holds for every
        // setter below.
        if (tv.DataType != MetadataType.Boolean)
            throw CreateWrongDataTypeException(tv, MetadataType.Boolean);

        // A null argument stores null, which IsNull then reports as a null value; true and false
        // are stored as "X" and "-".
        tv.Value = MetadataConvert.ToString(value);
    }

    /// <summary>
    /// Assigns the given value to the instance.
    /// </summary>
    /// <param name="tv">Provides the target instance.</param>
    /// <param name="value">Provides the value to assign.</param>
    public static void SetValue(this ITypedValue tv, long? value)
    {
        if (tv.DataType != MetadataType.Integer)
            throw CreateWrongDataTypeException(tv, MetadataType.Integer);

        // The number is written with the invariant culture, so -1234 is stored as "-1234" whatever
        // the current culture is.
        tv.Value = MetadataConvert.ToString(value);
    }

    /// <summary>
    /// Assigns the given value to the instance.
    /// </summary>
    /// <param name="tv">Provides the target instance.</param>
    /// <param name="value">Provides the value to assign.</param>
    public static void SetValue(this ITypedValue tv, DateTime? value)
    {
        if (tv.DataType != MetadataType.DateTime)
            throw CreateWrongDataTypeException(tv, MetadataType.DateTime);

        // Local times are stored as UTC, so the stored text does not depend on the machine's time
        // zone.
        tv.Value = MetadataConvert.ToString(value);
    }

    /// <summary>
    /// Assigns the given value to the instance.
    /// </summary>
    /// <param name="tv">Provides the target instance.</param>
    /// <param name="value">Provides the value to assign.</param>
    public static void SetValue(this ITypedValue tv, DateTimeOffset? value)
    {
        if (tv.DataType != MetadataType.DateTimeOffset)
            throw CreateWrongDataTypeException(tv, MetadataType.DateTimeOffset);

        tv.Value = MetadataConvert.ToString(value);
    }

    /// <summary>
    /// Assigns the given value to the instance.
    /// </summary>
    /// <param name="tv">Provides the target instance.</param>
    /// <param name="value">Provides the value to assign.</param>
    public static void SetValue(this ITypedValue tv, Guid? value)
    {
        if (tv.DataType != MetadataType.Guid)
            throw CreateWrongDataTypeException(tv, MetadataType.Guid);

        tv.Value = MetadataConvert.ToString(value);
    }

    /// <summary>
    /// Assigns the given value to the instance.
    /// </summary>
    /// <param name="tv">Provides the target instance.</param>
    /// <param name="value">Provides the value to assign.</param>
    public static void SetValue(this ITypedValue tv, double? value)
    {
        if (tv.DataType != MetadataType.Float)
            throw CreateWrongDataTypeException(tv, MetadataType.Float);

        // The invariant culture always uses a dot as separator, so 1.5 is stored as "1.5".
        tv.Value = MetadataConvert.ToString(value);
    }

    /// <summary>
    /// Assigns the given value to the instance.
    /// </summary>
    /// <param name="tv">Provides the target instance.</param>
    /// <param name="value">Provides the value to assign.</param>
    public static void SetValue(this ITypedValue tv, TimeSpan? value)
    {
        if (tv.DataType != MetadataType.Timespan)
            throw CreateWrongDataTypeException(tv, MetadataType.Timespan);

        // The constant "c" format is used, so 1 day, 2 h, 3 min and 4 s are stored as
        // "1.02:03:04".
        tv.Value = MetadataConvert.ToString(value);
    }

    /// <summary>
    /// Assigns the given value to the instance.
    /// </summary>
    /// <param name="tv">Provides the target instance.</param>
    /// <param name="value">Provides the value to assign.</param>
    public static void SetValue(this ITypedValue tv, XElement value)
    {
        if (tv.DataType != MetadataType.Xml)
            throw CreateWrongDataTypeException(tv, MetadataType.Xml);

        tv.Value = MetadataConvert.ToString(value);
    }

    /// <summary>
    /// Assigns the given value to the instance.
    /// </summary>
    /// <param name="tv">Provides the target instance.</param>
    /// <param name="value">Provides the value to assign.</param>
    public static void SetValue(this ITypedValue tv, string? value)
    {
        // Enum-typed instances accept raw text here as well; the text is not checked against any
        // enum type. A mismatch is reported with String as the requested type.
        if (tv.DataType != MetadataType.String && tv.DataType != MetadataType.Enum)
            throw CreateWrongDataTypeException(tv, MetadataType.String);

        tv.Value = value;
    }

    /// <summary>
    /// Assigns the given value to the instance.
    /// </summary>
    /// <param name="tv">Provides the target instance.</param>
    /// <param name="value">Provides the value to assign.</param>
    public static void SetValue<TEnum>(this ITypedValue tv, TEnum? value)
        where TEnum : struct, Enum
    {
        if (tv.DataType != MetadataType.Enum)
            throw CreateWrongDataTypeException(tv, MetadataType.Enum);

        // The value is stored as its member name, so a member Red is stored as "Red"; null stores
        // null.
        tv.Value = MetadataConvert.ToString(value);
    }

    /// <summary>
    /// Assigns the given value to the instance.
    /// </summary>
    /// <param name="tv">Provides the target instance.</param>
    /// <param name="value">Provides the value to assign.</param>
    public static void SetValue<TEnum>(this ITypedValue tv, TEnum value)
        where TEnum : struct, Enum
    {
        if (tv.DataType != MetadataType.Enum)
            throw CreateWrongDataTypeException(tv, MetadataType.Enum);

        // A value with no named member is not in the name table, and the lookup throws.
        tv.Value = MetadataConvert.ToString(value);
    }

    /// <summary>
    /// Sets the instance to a null value.
    /// </summary>
    /// <param name="tv">Provides the target instance.</param>
    public static void SetNull(this ITypedValue tv) => tv.Value = null;

    #endregion Setter

    #region Getter

    /// <summary>
    /// Extracts the string representation of the value without modification. This method handles <c>null</c> input and
    /// returns a corresponding <c>null</c> output, but doesn't handle <c>null</c> values.
    /// </summary>
    /// <param name="tv">Provides the source object.</param>
    /// <returns>Either <c>null</c> or the <see cref="ITypedValue.Value"/> property of the given instance.</returns>
    public static string? AsString(this ITypedValue? tv) => tv?.Value;

    /// <summary>
    /// Extracts the value and converts it into an enum. This method handles <c>null</c> input and
    /// returns a corresponding <c>null</c> output, but doesn't handle <c>null</c> values.
    /// </summary>
    /// <typeparam name="TEnum"></typeparam>
    /// <param name="tv">Provides the source object.</param>
    /// <returns>Either <c>null</c> or the <see cref="ITypedValue.Value"/> property of the given instance.</returns>
    public static TEnum? As<TEnum>(this ITypedValue? tv)
        where TEnum : struct, Enum
    {
        // A null instance returns null before the type check runs.
        if (tv is null) return null;

        // Dynamic and String values may also be read as enums. Unlike the other getters, a
        // mismatch here throws ArgumentException.
        if (tv.DataType != MetadataType.Enum && tv.DataType != MetadataType.String && tv.DataType != MetadataType.Dynamic)
            throw new ArgumentException("Source must be of type string or enum!", nameof(tv));

        // Whitespace-only text yields null. Other text is matched against member names ignoring
        // case, and an unknown name throws InvalidDataException.
        return IsNull(tv) ? null : MetadataConvert.To<TEnum>(tv.Value);
    }

    /// <summary>
    /// Extracts the value and converts it into a boolean. This method handles <c>null</c> input and
    /// returns a corresponding <c>null</c> output, but doesn't handle <c>null</c> values.
    /// </summary>
    /// <param name="tv">Provides the source object.</param>
    /// <returns>Either <c>null</c> or the <see cref="ITypedValue.Value"/> property of the given instance.</returns>
    public static bool? AsBoolean(this ITypedValue? tv)
    {
        // A null instance passes this check and then yields null through IsNull. Dynamic values
        // skip type checking and are parsed as if they had the requested type.
        if (tv is not null && tv.DataType != MetadataType.Dynamic && tv.DataType != MetadataType.Boolean) 
            throw CreateWrongDataTypeException(tv, MetadataType.Boolean);

        // Only the exact text "X" is true; "-", "true" or any other text reads as false.
        return IsNull(tv) ? null : MetadataConvert.ToBoolean(tv.Value);
    }

    /// <summary>
    /// Extracts the value and converts it into an integer. This method handles <c>null</c> input and
    /// returns a corresponding <c>null</c> output, but doesn't handle <c>null</c> values.
    /// </summary>
    /// <param name="tv">Provides the source object.</param>
    /// <returns>Either <c>null</c> or the <see cref="ITypedValue.Value"/> property of the given instance.</returns>
    public static long? AsInteger(this ITypedValue? tv)
    {
        if (tv is not null && tv.DataType != MetadataType.Dynamic && tv.DataType != MetadataType.Integer)
            throw CreateWrongDataTypeException(tv, MetadataType.Integer);

        // Text outside the long range throws OverflowException, and non-numeric text throws
        // FormatException.
        return IsNull(tv) ? null : MetadataConvert.ToInteger(tv.Value);
    }

    /// <summary>
    /// Extracts the value and converts it into a date/time value. This method handles <c>null</c> input and
    /// returns a corresponding <c>null</c> output, but doesn't handle <c>null</c> values.
    /// </summary>
    /// <param name="tv">Provides the source object.</param>
    /// <returns>Either <c>null</c> or the <see cref="ITypedValue.Value"/> property of the given instance.</returns>
    public static DateTime? AsDateTime(this ITypedValue? tv)
    {
        if (tv is not null && tv.DataType != MetadataType.Dynamic && tv.DataType != MetadataType.DateTime)
            throw CreateWrongDataTypeException(tv, MetadataType.DateTime);

        // Parsed values that carry an explicit offset come back as UTC.
        return IsNull(tv) ? null : MetadataConvert.ToDateTime(tv.Value);
    }

    /// <summary>
    /// Extracts the value and converts it into a date/time value. This method handles <c>null</c> input and
    /// returns a corresponding <c>null</c> output, but doesn't handle <c>null</c> values.
    /// </summary>
    /// <param name="tv">Provides the source object.</param>
    /// <returns>Either <c>null</c> or the <see cref="ITypedValue.Value"/> property of the given instance.</returns>
    public static DateTimeOffset? AsDateTimeOffset(this ITypedValue? tv)
    {
        if (tv is not null && tv.DataType != MetadataType.Dynamic && tv.DataType != MetadataType.DateTimeOffset)
            throw CreateWrongDataTypeException(tv, MetadataType.DateTimeOffset);

        return IsNull(tv) ? null : MetadataConvert.ToDateTimeOffset(tv.Value);
    }

    /// <summary>
    /// Extracts the value and converts it into a <see cref="Guid"/>. This method handles <c>null</c> input and
    /// returns a corresponding <c>null</c> output, but doesn't handle <c>null</c> values.
    /// </summary>
    /// <param name="tv">Provides the source object.</param>
    /// <returns>Either <c>null</c> or the <see cref="ITypedValue.Value"/> property of the given instance.</returns>
    public static Guid? AsGuid(this ITypedValue? tv)
    {
        if (tv is not null && tv.DataType != MetadataType.Dynamic && tv.DataType != MetadataType.Guid)
            throw CreateWrongDataTypeException(tv, MetadataType.Guid);

        return IsNull(tv) ? null : MetadataConvert.ToGuid(tv.Value);
    }

    /// <summary>
    /// Extracts the value and converts it into a floating point type variable. This method handles <c>null</c> input and
    /// returns a corresponding <c>null</c> output, but doesn't handle <c>null</c> values.
    /// </summary>
    /// <param name="tv">Provides the source object.</param>
    /// <returns>Either <c>null</c> or the <see cref="ITypedValue.Value"/> property of the given instance.</returns>
    public static double? AsFloat(this ITypedValue? tv)
    {
        // Integer values are accepted too, so "42" reads as 42.0. A mismatch is reported with
        // Float as the requested type.
        if (tv is not null && tv.DataType != MetadataType.Dynamic && tv.DataType != MetadataType.Float && tv.DataType != MetadataType.Integer)
            throw CreateWrongDataTypeException(tv, MetadataType.Float);

        return IsNull(tv) ? null : MetadataConvert.ToFloat(tv.Value);
    }

    /// <summary>
    /// Extracts the value and converts it into a floating point type variable. This method handles <c>null</c> input and
    /// returns a corresponding <c>null</c> output, but doesn't handle <c>null</c> values.
    /// </summary>
    /// <param name="tv">Provides the source object.</param>
    /// <returns>Either <c>null</c> or the <see cref="ITypedValue.Value"/> property of the given instance.</returns>
    public static decimal? AsDecimal(this ITypedValue? tv)
    {
        // The same types are accepted as in AsFloat; the text is parsed directly as decimal, not
        // through double.
        if (tv is not null && tv.DataType != MetadataType.Dynamic && tv.DataType != MetadataType.Float && tv.DataType != MetadataType.Integer)
            throw CreateWrongDataTypeException(tv, MetadataType.Float);

        return IsNull(tv) ? null : MetadataConvert.ToDecimal(tv.Value);
    }

    /// <summary>
    /// Extracts the value and converts it into a time interval. This method handles <c>null</c> input and
    /// returns a corresponding <c>null</c> output, but doesn't handle <c>null</c> values.
    /// </summary>
    /// <param name="tv">Provides the source object.</param>
    /// <returns>Either <c>null</c> or the <see cref="ITypedValue.Value"/> property of the given instance.</returns>
    public static TimeSpan? AsTimeSpan(this ITypedValue? tv)
    {
        if (tv is not null && tv.DataType != MetadataType.Dynamic && tv.DataType != MetadataType.Timespan)
            throw CreateWrongDataTypeException(tv, MetadataType.Timespan);

        return IsNull(tv) ? null : MetadataConvert.ToTimeSpan(tv.Value);
    }

    /// <summary>
    /// Extracts the value and converts it into a XML fragment. This method handles <c>null</c>, but doesn't converts `<see cref="ITypedValue.Value"/> = null` to an empty or `null` fragment.
    /// </summary>
    /// <param name="tv">Provides the source object.</param>
    /// <returns>Either <c>null</c> or the <see cref="ITypedValue.Value"/> property of the given instance.</returns>
    public static XElement? AsXml(this ITypedValue? tv)
    {
        if (tv is not null && tv.DataType != MetadataType.Dynamic && tv.DataType != MetadataType.Xml)
            throw CreateWrongDataTypeException(tv, MetadataType.Xml);

        // There is no IsNull check here. Only null or zero-length text yields null;
        // whitespace-only text goes to the XML parser.
        return MetadataConvert.ToXml(tv?.Value);
    }

    /// <summary>
    /// Extracts the value and converts it into a 32-bit integer. This method handles <c>null</c> input and
    /// returns a corresponding <c>null</c> output, but doesn't handle <c>null</c> values.
    /// </summary>
    /// <param name="tv">Provides the source object.</param>
    /// <returns>Either <c>null</c> or the <see cref="ITypedValue.Value"/> property of the given instance.</returns>
    public static int? AsInt32(this ITypedValue? tv) => checked((int?)tv.AsInteger());

    /// <summary>
    /// Gets the metadata as its corresponding object type.
    /// </summary>
    /// <param name="tv"></param>
    /// <returns></returns>
    public static object? AsObject(this ITypedValue tv)
    {
        // Blank values return null before dispatch, so no branch below ever sees empty text.
        if (IsNull(tv))
            return null;

        // Enum values come back as prefixed text because no enum type is known here, so "Red"
        // becomes "[ENUM] Red". A DataType outside the listed ones throws
        // ArgumentOutOfRangeException.
        return tv.DataType switch
        {
            MetadataType.Boolean => tv.AsBoolean(),
            MetadataType.Integer => tv.AsInteger(),
            MetadataType.String => tv.Value,
            MetadataType.Dynamic => tv.Value,
            MetadataType.Enum => "[ENUM] " + tv.Value,
            MetadataType.DateTime => tv.AsDateTime(),
            MetadataType.DateTimeOffset => tv.AsDateTimeOffset(),
            MetadataType.Guid => tv.AsGuid(),
            MetadataType.Float => tv.AsFloat(),
            MetadataType.Timespan => tv.AsTimeSpan(),
            MetadataType.Xml => tv.AsXml(),
            _ => throw new ArgumentOutOfRangeException()
        };
    }

    #endregion Getter

    #region Misc

    /// <summary>
    /// For example, "Cannot convert metadata of type Integer to Boolean!".
    /// </summary>
    private static Exception CreateWrongDataTypeException(ITypedValue tv, MetadataType requested) => new InvalidOperationException($"Cannot convert metadata of type {tv.DataType} to {requested}!");

    #endregion Misc
}
