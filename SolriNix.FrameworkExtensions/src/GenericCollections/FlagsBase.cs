/*
 * Stores named tri-state flags under property names, so derived properties pass their own name to
 * Get and Set through CallerMemberName. The non-nullable Get tries the property, then each
 * obsolete alias that holds a value, and finally writes its default into the dictionary, so later
 * reads and enumeration see it. The nullable Get only reads. Sample shows the three property
 * shapes.
 */
using System.Runtime.CompilerServices;

namespace SolriNix.FrameworkExtensions.GenericCollections;

public abstract class FlagsBase : Dictionary<string, bool?>
{
    protected bool Get(bool defaultValue, IReadOnlySet<string>? obsoleteAliasNames = null, [CallerMemberName] string? propertyName = null)
    {
        if (propertyName == null)
        {
            throw new ArgumentNullException(nameof(propertyName));
        }

        // A stored null counts as unset here, so the search moves on to the aliases and then the
        // default.
        if (this.TryGetValue(propertyName, out var currentValue) && currentValue.HasValue)
            return currentValue.Value;

        if (obsoleteAliasNames != null)
        {
            foreach (var alias in obsoleteAliasNames)
            {
                if (this.TryGetValue(alias, out var aliasValue) && aliasValue.HasValue)
                    return aliasValue.Value;
            }
        }

        this[propertyName] = defaultValue;
        return defaultValue;
    }

    protected bool? Get(IReadOnlySet<string>? obsoleteAliasNames = null, [CallerMemberName] string? propertyName = null)
    {
        if (propertyName == null)
        {
            throw new ArgumentNullException(nameof(propertyName));
        }

        // Unlike the overload above, a key stored with null returns null at once and stops the
        // alias search.
        if (this.TryGetValue(propertyName, out var currentValue))
            return currentValue;
        if (obsoleteAliasNames != null)
        {
            foreach (var alias in obsoleteAliasNames)
            {
                if (this.TryGetValue(alias, out var aliasValue))
                    return aliasValue;
            }
        }

        return null;
    }

    protected void Set(bool? value, [CallerMemberName] string? propertyName = null)
    {
        if (propertyName == null)
        {
            throw new ArgumentNullException(nameof(propertyName));
        }
        this[propertyName] = value;
    }

    private sealed class Sample : FlagsBase
    {
        public bool NonNullableInitiallyFalse
        {
            get => Get(false);
            set => Set(value);
        }

        public bool NonNullableInitiallyTrue
        {
            get => Get(true);
            set => Set(value);
        }

        public bool? NullableWithoutAnyDefaults
        {
            get => Get();
            set => Set(value);
        }
    }
}
