using System.ComponentModel;

namespace SolriNix.Flowwer.GuardedKeys.TypeConverters;

internal class GuardedInt64Converter<TGuard> : TypeConverter
    where TGuard : struct, IGuardedKey<TGuard, long>
{
    /// <summary>
    /// Adds string as a convertible source type on top of the base TypeConverter behaviour.
    /// </summary>
    public override bool CanConvertFrom(ITypeDescriptorContext? context, Type? sourceType)
        => sourceType == typeof(string) || base.CanConvertFrom(context, sourceType);
}
