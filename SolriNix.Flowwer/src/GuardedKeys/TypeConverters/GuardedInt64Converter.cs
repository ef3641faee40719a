using System.ComponentModel;
using System.Globalization;

namespace SolriNix.Flowwer.GuardedKeys.TypeConverters;

internal class GuardedInt64Converter<TGuard> : TypeConverter
    where TGuard : struct, IGuardedKey<TGuard, long>
{
    /// <summary>
    /// Adds string as a convertible source type on top of the base TypeConverter behaviour.
    /// </summary>
    public override bool CanConvertFrom(ITypeDescriptorContext? context, Type? sourceType)
        => sourceType == typeof(string) || base.CanConvertFrom(context, sourceType);

    /// <summary>
    /// Parses the number from a string and wraps it in the key.
    /// </summary>
    public override object? ConvertFrom(ITypeDescriptorContext? context, CultureInfo? culture, object value)
        => value is string text ? (TGuard)long.Parse(text, NumberStyles.Integer, culture) : base.ConvertFrom(context, culture, value);
}
