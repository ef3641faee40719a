using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using JetBrains.Annotations;

namespace SolriNix.FrameworkExtensions.TypedStringMetadata;

/// <summary>
/// This static class provides methods to convert back-and-forth between
/// runtime data types and a string representation.
/// </summary>
[PublicAPI]
public static class MetadataConvert
{
    /// <summary>
    /// ToBoolean compares only against this value, so any other text, FalseValue included, reads as
    /// false.
    /// </summary>
    private const string TrueValue = "X";
    private const string FalseValue = "-";

    /// <summary>
    /// Turns a boolean into a null (salesforce) - compatible string representation.
    /// </summary>
    /// <param name="nullable">Provides the value to convert.</param>
    /// <returns>Returns null or one of the above defined true/false values.</returns>
    public static string? ToString(bool? nullable) => nullable is null ? null : ToString((bool)nullable);

    /// <summary>
    /// Turns a boolean into a string representation.
    /// </summary>
    /// <param name="value">Provides the value to convert.</param>
    /// <returns>Returns one of the above defined true/false values.</returns>
    public static string ToString(bool value) => value ? TrueValue : FalseValue;
    /// <summary>
    /// Turns a string representation into a <see cref="bool"/>
    /// </summary>
    /// <param name="valueAsString"></param>
    /// <returns></returns>
    public static bool ToBoolean(string? valueAsString) => valueAsString == TrueValue;

    /// <summary>
    /// Turns a date/time into a null (salesforce) - compatible string representation.
    /// </summary>
    /// <param name="nullable">Provides the value to convert.</param>
    /// <returns>Returns null or an ISO 8601 conform date time string.</returns>
    public static string? ToString(DateTime? nullable) => nullable is null ? null : ToString((DateTime)nullable);

    /// <summary>
    /// Turns a date/time into a string representation.
    /// </summary>
    /// <param name="value">Provides the value to convert.</param>
    /// <returns>Returns 8 ISO 8601 conform date time string.</returns>
    public static string ToString(DateTime value)
    {
        // Local times are converted so that the round-trip output ends in "Z". Utc values are also
        // written with "Z", and Unspecified values are written without any offset, e.g.
        // "12:00:00.0000000".
        if (value.Kind == DateTimeKind.Local) value = value.ToUniversalTime();
        // The "o" format writes all seven fractional digits, so the ticks survive the round trip.
        return value.ToString("o", CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// Converts an ISO 8601 conform date-time string to a value of type <see cref="DateTime"/>.
    /// </summary>
    /// <param name="valueAsString">Provides the string to convert</param>
    /// <returns>Returns a <see cref="DateTime"/> value.</returns>
    public static DateTime ToDateTime(string? valueAsString)
    {
        // RoundtripKind keeps "Z" as Utc and no offset as Unspecified, and it turns an explicit
        // offset into a Local value. Null input throws here, so callers check IsNull first.
        var result = DateTime.Parse(valueAsString!, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind);
        // This converts that Local case back to UTC, so "14:00:00+02:00" becomes 12:00 Utc.
        return result.Kind == DateTimeKind.Local ? result.ToUniversalTime() : result;
    }

    /// <summary>
    /// Turns a date/time into a null (salesforce) - compatible string representation.
    /// </summary>
    /// <param name="nullable">Provides the value to convert.</param>
    /// <returns>Returns null or an ISO 8601 conform date/time/offset string.</returns>
    public static string? ToString(DateTimeOffset? nullable) => nullable is null ? null : ToString((DateTimeOffset)nullable);

    /// <summary>
    /// Turns a date/time into a string representation.
    /// </summary>
    /// <param name="value">Provides the value to convert.</param>
    /// <returns>Returns 8 ISO 8601 conform date/time/offset string.</returns>
    public static string ToString(DateTimeOffset value) => value.ToString("o", CultureInfo.InvariantCulture);

    /// <summary>
    /// Converts an ISO 8601 conform date/time/offset string to a value of type <see cref="DateTimeOffset"/>.
    /// </summary>
    /// <param name="valueAsString">Provides the string to convert</param>
    /// <returns>Returns a <see cref="DateTimeOffset"/> value.</returns>
    public static DateTimeOffset ToDateTimeOffset(string? valueAsString) => DateTimeOffset.Parse(valueAsString!, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind);

    /// <summary>
    /// Turns a floating point number into a null (salesforce) - compatible string representation.
    /// </summary>
    /// <param name="nullable">Provides the value to convert.</param>
    /// <returns>Returns null or a culture invariant string representation of the double value.</returns>
    public static string? ToString(double? nullable) => nullable is null ? null : ToString((double)nullable);
    /// <summary>
    /// Turns a decimal number into a null (salesforce) - compatible string representation.
    /// </summary>
    /// <param name="nullable">Provides the value to convert.</param>
    /// <returns>Returns null or a culture invariant string representation of the decimal value.</returns>
    public static string? ToString(decimal? nullable) => nullable is null ? null : ToString((decimal)nullable);

    /// <summary>
    /// Turns a floating point number into a string representation.
    /// </summary>
    /// <param name="value">Provides the value to convert.</param>
    /// <returns>Returns a culture invariant string representation of the double value.</returns>
    public static string ToString(double value) => value.ToString(CultureInfo.InvariantCulture);

    /// <summary>
    /// Turns a decimal number into a string representation.
    /// </summary>
    /// <param name="value">Provides the value to convert.</param>
    /// <returns>Returns a culture invariant string representation of the decimal value.</returns>
    public static string ToString(decimal value) => value.ToString(CultureInfo.InvariantCulture);

    /// <summary>
    /// Converts a culture invariant floating point number given as a string into a double value.
    /// </summary>
    /// <param name="valueAsString">Provides the string to convert.</param>
    /// <returns>Returns a double value.</returns>
    public static double ToFloat(string? valueAsString) => double.Parse(valueAsString!, CultureInfo.InvariantCulture);
    /// <summary>
    /// Converts a culture invariant decimal number given as a string into a decimal value.
    /// </summary>
    /// <param name="valueAsString">Provides the string to convert.</param>
    /// <returns>Returns a decimal value.</returns>
    public static decimal ToDecimal(string? valueAsString) => decimal.Parse(valueAsString!, CultureInfo.InvariantCulture);

    /// <summary>
    /// Turns a <see cref="Guid"/> into a null (salesforce) - compatible string representation.
    /// </summary>
    /// <param name="nullable">Provides the value to convert.</param>
    /// <returns>Returns null or a string representation of the <see cref="Guid"/> value.</returns>
    public static string? ToString(Guid? nullable) => nullable is null ? null : ToString((Guid)nullable);

    /// <summary>
    /// Turns a <see cref="Guid"/> into a string representation.
    /// </summary>
    /// <param name="value">Provides the value to convert.</param>
    /// <returns>Returns a string representation of the <see cref="Guid"/> value.</returns>
    public static string ToString(Guid value) => value.ToString();

    /// <summary>
    /// Converts a <see cref="Guid"/> given as a string into a <see cref="Guid"/> value.
    /// </summary>
    /// <param name="valueAsString">Provides the string to convert.</param>
    /// <returns>Returns a <see cref="Guid"/> value.</returns>
    public static Guid ToGuid(string? valueAsString) => Guid.Parse(valueAsString!);

    /// <summary>
    /// Turns an integer into a null (salesforce) - compatible string representation.
    /// </summary>
    /// <param name="nullable">Provides the value to convert.</param>
    /// <returns>Returns null or a culture invariant string representation of the integer value.</returns>
    public static string? ToString(long? nullable) => nullable is null ? null : ToString((long)nullable);

    /// <summary>
    /// Turns an integer into a string representation.
    /// </summary>
    /// <param name="value">Provides the value to convert.</param>
    /// <returns>Returns a culture invariant string representation of the integer value.</returns>
    public static string ToString(long value) => value.ToString(CultureInfo.InvariantCulture);

    /// <summary>
    /// Converts an integer given as a string into a value of type <see cref="long"/>.
    /// </summary>
    /// <param name="valueAsString">Provides the source string.</param>
    /// <returns>Returns a <see cref="long"/> value.</returns>
    public static long ToInteger(string? valueAsString) => long.Parse(valueAsString!, CultureInfo.InvariantCulture);

    /// <summary>
    /// Turns a time interval into a null (salesforce) - compatible string representation.
    /// </summary>
    /// <param name="nullable">Provides the value to convert.</param>
    /// <returns>Returns null or a culture invariant time interval string.</returns>
    public static string? ToString(TimeSpan? nullable) => nullable is null ? null : ToString((TimeSpan)nullable);

    /// <summary>
    /// Turns a time interval into a string representation.
    /// </summary>
    /// <param name="value">Provides the value to convert.</param>
    /// <returns>Returns a culture invariant time interval string.</returns>
    public static string ToString(TimeSpan value) => value.ToString("c", CultureInfo.InvariantCulture);

    /// <summary>
    /// Converts a culture invariant time interval strin into a value of type <see cref="TimeSpan"/>.
    /// </summary>
    /// <param name="valueAsString">Provides the source string.</param>
    /// <returns>Returns a culture invariant time interval string.</returns>
    public static TimeSpan ToTimeSpan(string? valueAsString) => TimeSpan.ParseExact(valueAsString!, "c", CultureInfo.InvariantCulture);

    /// <summary>
    /// Turns an enum into a null - compatible string representation.
    /// </summary>
    /// <param name="nullable">Provides the value to convert.</param>
    /// <returns>Returns null or the enum value converted to a string.</returns>
    public static string? ToString<TEnum>(TEnum? nullable)
        where TEnum : struct, Enum => nullable is null ? null : ToString((TEnum)nullable);

    /// <summary>
    /// Turns an enum into a string.
    /// </summary>
    /// <param name="value">Provides the value to convert.</param>
    /// <returns>Returns the enum value converted to a string.</returns>

    public static string ToString<TEnum>(TEnum value)
        where TEnum : struct, Enum =>
        EnumHelper<TEnum>.EnumToString[value];

    /// <summary>
    /// Converts a string into an enumeration value of the specified type.
    /// </summary>
    /// <typeparam name="TEnum">The type of enumeration to convert to.</typeparam>
    /// <param name="valueAsString">The string representation to convert.</param>
    /// <returns>The enumeration value corresponding to the specified string.</returns>
    public static TEnum To<TEnum>(string? valueAsString) 
        where TEnum : struct, Enum
    => EnumHelper<TEnum>.EnumFromString.TryGetValue(valueAsString!, out var returnValue) ? returnValue : throw new InvalidDataException($"The value '{valueAsString}' cannot be converted to enum of type {typeof(TEnum).FullName}!");

    /// <summary>
    /// Turns an XML fragment into a string representation.
    /// </summary>
    /// <param name="value">Provides the value to convert.</param>
    /// <returns>Returns an XML friendly string representation.</returns>
    public static string? ToString(XElement? value) => value?.ToString(SaveOptions.OmitDuplicateNamespaces);

    /// <summary>
    /// Converts a string into an XML fragment.
    /// </summary>
    /// <param name="valueAsString">Provides the string to convert.</param>
    /// <returns>Returns an fragment.</returns>

    public static XElement? ToXml(string? valueAsString) => valueAsString?.Length > 0 ? XElement.Parse(valueAsString) : null;

    /// <summary>
    /// The lookups are built once per enum type on first use and are only read afterwards.
    /// </summary>
    private static class EnumHelper<T>
        where T : struct, Enum
    {
        /// <summary>
        /// Distinct keeps one entry per underlying value, because aliased names share a value and
        /// duplicate keys would make ToDictionary throw. For an alias, the name written is whatever
        /// Enum.ToString returns.
        /// </summary>
        public static readonly IReadOnlyDictionary<T, string> EnumToString = Enum.GetValues<T>().Distinct().ToDictionary(e => e, e => e.ToString());
        /// <summary>
        /// The keys are member names only and are matched ignoring case, so "red" reads as Red
        /// while a numeric string such as "1" is rejected.
        /// </summary>
        public static readonly IReadOnlyDictionary<string, T> EnumFromString = Enum.GetNames(typeof(T)).ToDictionary(name => name, name => Enum.Parse<T>(name), StringComparer.OrdinalIgnoreCase);
    }
}
