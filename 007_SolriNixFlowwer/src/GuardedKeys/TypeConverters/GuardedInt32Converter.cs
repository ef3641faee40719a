using System.ComponentModel;

namespace SolriNix.Flowwer.GuardedKeys.TypeConverters;

internal class GuardedInt32Converter<TGuard> : TypeConverter
    where TGuard : struct, IGuardedKey<TGuard, int>
{
    /// <summary>
    /// Advertises string as a source in addition to what the base TypeConverter accepts.
    /// </summary>
    public override bool CanConvertFrom(ITypeDescriptorContext? context, Type? sourceType)
        => sourceType == typeof(string) || base.CanConvertFrom(context, sourceType);
}
