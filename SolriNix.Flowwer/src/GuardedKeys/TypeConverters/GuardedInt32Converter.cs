using System.ComponentModel;
using System.Globalization;

namespace SolriNix.Flowwer.GuardedKeys.TypeConverters;

internal class GuardedInt32Converter<TGuard> : TypeConverter
    where TGuard : struct, IGuardedKey<TGuard, int>
{
    /// <summary>
    /// Advertises string as a source in addition to what the base TypeConverter accepts.
    /// </summary>
    public override bool CanConvertFrom(ITypeDescriptorContext? context, Type? sourceType)
        => sourceType == typeof(string) || base.CanConvertFrom(context, sourceType);

    /// <summary>
    /// Parses the number from a string and wraps it in the key.
    /// </summary>
    public override object? ConvertFrom(ITypeDescriptorContext? context, CultureInfo? culture, object value)
        => value is string text ? (TGuard)int.Parse(text, NumberStyles.Integer, culture) : base.ConvertFrom(context, culture, value);
}
