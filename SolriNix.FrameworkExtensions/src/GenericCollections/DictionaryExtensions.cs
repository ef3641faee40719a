/*
 * Helpers for dictionaries and key/value sequences: they invert a one-to-many map, project keys or
 * values, look up with a fallback or a nullable result, and copy a dictionary while transforming
 * its values. The shorter overloads call the fuller ones with an identity extractor or a discarded
 * found flag.
 */
using System.Collections.Concurrent;
using System.Collections.Immutable;

namespace SolriNix.FrameworkExtensions.GenericCollections;

public static class DictionaryExtensions
{
    public static Dictionary<TValue, TKey> ToReverseDictionary<TKey, TValue>(
      this IEnumerable<KeyValuePair<TKey, IReadOnlyCollection<TValue>>> input)
    {
        return input.ToReverseDictionary(kv => kv);
    }
    public static Dictionary<TResultValue, TKey> ToReverseDictionary<TKey, TValue, TResultValue>(
      this IEnumerable<KeyValuePair<TKey, IReadOnlyCollection<TValue>>> input,
      Func<TValue, TResultValue> keyFromValueExtractor)
    {
        // Each element of each key's collection goes through the extractor and becomes a key, with
        // the original key as its value; e.g. {a:[1,2], b:[3]} becomes {1:a, 2:a, 3:b}. If two
        // elements give the same new key, ToDictionary throws instead of merging them.
        return input
          .SelectMany(kv => kv.Value, (kv, value) => new { kv, value })
          .Select(entry => new { entry, newKey = keyFromValueExtractor(entry.value) })
          .Select(keyed => KeyValuePair.Create(keyed.newKey, keyed.entry.kv.Key))
          .ToDictionary();
    }
    public static IEnumerable<TKey> SelectKey<TKey, TValue>(this IEnumerable<KeyValuePair<TKey, TValue>> input)
    {
        return input
          .Select(kv => kv.Key);
    }
    public static IEnumerable<TValue> SelectValue<TKey, TValue>(this IEnumerable<KeyValuePair<TKey, TValue>> input)
    {
        return input
          .Select(kv => kv.Value);
    }
    public static TValue? GetValueOrDefaultEx<TKey, TValue>(this IReadOnlyDictionary<TKey, TValue> dict, TKey key, TValue? defaultValue = default)
    {
        return dict.GetValueOrDefaultEx(key, out _, defaultValue);
    }
    public static TValue? GetValueOrDefaultEx<TKey, TValue>(this IReadOnlyDictionary<TKey, TValue> dict, TKey key, out bool found, TValue? defaultValue = default)
    {
        // TryGetValue alone decides found, so a key stored with a null value counts as found and
        // returns that null, not defaultValue.
        found = dict.TryGetValue(key, out TValue? value);
        if (!found)
            return defaultValue;
        return value;
    }
    public static TValue? GetValueOrNullEx<TKey, TValue>(this IReadOnlyDictionary<TKey, TValue> dict, TKey key) where TValue : struct
    {
        return dict.GetValueOrNullEx(key, out _);
    }
    public static TValue? GetValueOrNullEx<TKey, TValue>(this IReadOnlyDictionary<TKey, TValue> dict, TKey key, out bool found) where TValue : struct
    {
        found = dict.TryGetValue(key, out TValue value);
        if (!found)
            return null;
        return value;
    }
    public static Dictionary<TKey, TNewValue> TransformValue<TKey, TOldValue, TNewValue>(
        this IDictionary<TKey, TOldValue> dict,
        Func<TKey, TOldValue, TNewValue> transform)
    {
        // The capacity is preset to the source count, and the copy uses the default key comparer,
        // not the source's.
        var dictNew = new Dictionary<TKey, TNewValue>(dict.Count);
        foreach ((TKey key, TOldValue value) in dict)
        {
            var newValue = transform(key, value);
            dictNew.Add(key, newValue);
        }
        return dictNew;
    }
}
