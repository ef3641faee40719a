using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;
using SolriNix.FrameworkExtensions.IO;

namespace SolriNix.FrameworkExtensions;

/// <summary>
/// Extension methods for inherited system types like <see cref="string"/> or <see cref="bool"/> with high reuse potential.
/// </summary>
public static class SystemTypesExtensions
{
	/// <summary>
	/// Splits the input into lines.
	/// </summary>
	/// <remarks>
	/// Use <see cref="ReaderExtensions.EnumerateLines(System.IO.TextReader)"/> for a convenient way to create an iterator from a reader.
	/// </remarks>
	/// <returns>The lines of the input; nothing if the input is null.</returns>
	public static IEnumerable<string> EnumerateLines(this string? source)
	{
		// A null input yields an empty sequence rather than throwing.
		if(source == null)
        {
			yield break;
         }

		// Because this is an iterator, the reader is disposed when enumeration finishes or the
		// enumerator is disposed early.
		using var reader = new StringReader(source);
		foreach (var line in reader.EnumerateLines())
		{
			yield return line;
		}
	}

	/// <summary>
	/// Returns the given string value if the bool is true.
	/// </summary>
	public static string IfTrue(this bool  self,string trueValue, string? anyValue = null)
	{
		// Join treats a null part as empty but keeps the separator, e.g. true with "a" and no
		// anyValue gives "a ", and false with anyValue "b" gives " b".
		return string.Join(' ', self ? trueValue : null, anyValue);
	}

	/// <summary>
	/// Returns the given string value if the bool is false.
	/// </summary>
	public static string IfFalse(this bool self, string falseValue, string? anyValue = null)
	{
		return string.Join(' ', self ? null : falseValue, anyValue);
	}

	/// <summary>
	/// Returns a new string cut off at the given limit and with a optionally added suffix, if the input has more chars than the limit.
	/// </summary>
	[return: NotNullIfNotNull("source")]
	public static string? LimitTo(this string? source, int maxChars, string? overflowSuffix = "..")
	{
		if (source is null || source.Length <= maxChars)
		{
			return source;
		}

		overflowSuffix ??= string.Empty;
		// A limit below the suffix length keeps only that much of the suffix.
		overflowSuffix = overflowSuffix[..Math.Min(maxChars, overflowSuffix.Length)];
		// The result is exactly maxChars long including the suffix; e.g. "abcdefgh" with 5 gives
		// "abc..". A null suffix cuts at maxChars with nothing appended.
		return source[..(maxChars - overflowSuffix.Length)] + overflowSuffix;
	}

	/// <summary>
	/// Interns a string, which might be used for optimisation.
	/// </summary>
	[return: NotNullIfNotNull("input")]
	public static string? Intern(this string? input)
	{
		if (input is null)
		{
			return null;
		}

		// The null check is needed because string.Intern rejects null.
		return string.Intern(input);
	}

	/// <summary>
	/// Returns null if the input equals the given value, otherwise the input.
	/// </summary>
	[MethodImpl(MethodImplOptions.AggressiveInlining)]
	public static string? NullIf(this string? input, string valueWhichMeansNull)
	{
		// The == operator compares ordinally and case-sensitively.
		if (input == valueWhichMeansNull)
		{
			return null;
		}

		return input;
	}

	/// <summary>
	/// Returns null if the input equals the given value using the given comparison, otherwise the input.
	/// </summary>
	[MethodImpl(MethodImplOptions.AggressiveInlining)]
	public static string? NullIf(this string? input, string valueWhichMeansNull, StringComparison stringComparison)
	{
		if (String.Equals(input, valueWhichMeansNull, stringComparison))
		{
			return null;
		}

		return input;
	}

	/// <summary>
	/// Returns the input string or null if that very string is null - or emty.
	/// </summary>
	/// <param name="onlyWhitespaceMeansEmpty">If false then empty means String.Empty, if true then empty means containing only white space</param>
	public static string? NullIfEmpty(this string? input, bool onlyWhitespaceMeansEmpty = false)
	{
		// With onlyWhitespaceMeansEmpty, "  " also becomes null; otherwise only null and "" do.
		var isEmpty = onlyWhitespaceMeansEmpty ? string.IsNullOrWhiteSpace(input) : string.IsNullOrEmpty(input);
		if (isEmpty)
		{
			return null;
		}

		return input;
	}

	public static int? NullIfZeroOrNegative(this int input)
	{
		// Zero maps to null here, unlike NullIfNegative, where zero is kept.
		return input <= 0 ? null : input;
	}

	public static int? NullIfNegative(this int input)
	{
		return input >= 0 ? input : null;
	}

	/// <summary>
	/// Turns a string like XX211211634244 into XX21******4244 by replacing all chars except the specified number of leading and trailing chars.
	/// Useful for obfuscating IBANs, PINs and other sensitive data.
	/// </summary>
	/// <returns>null only if the input is null</returns>
	public static string? Obfuscate(this string? input, char replacement = '*', int keepFirstChars = 4, int keepLastChars = 4)
	{
		if (input is null)
		{
			return null;
		}

		int length = input.Length;
		// Inputs no longer than keepFirstChars + keepLastChars are returned unmasked, since
		// nothing would be left to replace.
		if (length <= keepFirstChars + keepLastChars)
        {
			return input;
        }
		// Example: "XX211211634244" has 14 chars, so 4 are kept at each end and 6 replaced, giving
		// "XX21******4244".
		return input[..keepFirstChars] + new string(replacement, length - keepFirstChars - keepLastChars) + input[^keepLastChars..];
	}

	/// <summary>
	/// Replaces chars with a double meaning by char or, at best, by strings. E.g. Ä => Ae, ß => ss, etc.
	/// </summary>
	/// <returns>null only if the input is null</returns>
	public static string? Sanitize(this string? input, char replacement = '_', bool fixUmlauts = true, IReadOnlyCollection<char>? extraAllowed = null)
	{
		if (input is null)
		{
			return null;
		}

		// Umlauts are expanded before the regex runs, so their ASCII forms survive instead of
		// becoming the replacement char.
		string umlautsFixedText = fixUmlauts ?
			input
				.Replace("Ä", "Ae", StringComparison.InvariantCulture)
				.Replace("Ö", "Oe", StringComparison.InvariantCulture)
				.Replace("Ü", "Ue", StringComparison.InvariantCulture)
				.Replace("ä", "ae", StringComparison.InvariantCulture)
				.Replace("ö", "oe", StringComparison.InvariantCulture)
				.Replace("ü", "ue", StringComparison.InvariantCulture)
				.Replace("ß", "ss", StringComparison.InvariantCulture)
				: input;
		// Each added char is written as a \uXXXX escape, because chars like '-', ']', '\' or '^' have a
		// meaning inside a character class.
		string patternString = $"[^0-9A-Za-z{string.Concat((extraAllowed ?? []).Prepend(replacement).Select(c => $@"\u{(int)c:X4}"))}]";
		// The replacement char is inside the allowed class, so existing occurrences stay; e.g. '_'
		// with extraAllowed {'.', '-'} gives the class [^0-9A-Za-z\u005F\u002E\u002D].
		string result = Regex.Replace(umlautsFixedText, patternString, replacement.ToString(), RegexOptions.Compiled | RegexOptions.IgnorePatternWhitespace);
		return result;
	}

	/// <summary>
	/// Returns 'X' for true and '-' for false.
	/// </summary>
	public static char ToIndicatorChar(this bool flag)
	{
		return flag ? 'X' : '-';
	}

	/// <summary>
	/// Returns 'X' for true, '-' for false and '?' if null.
	/// </summary>
	public static char ToIndicatorChar(this bool? flag)
	{
		if (flag is null)
		{
			return '?';
		}

		return flag.Value.ToIndicatorChar();
	}

	/// <summary>
	/// Returns the input unchanged, typed as <typeparamref name="T"/>.
	/// </summary>
	[MethodImpl(MethodImplOptions.AggressiveInlining)]
	public static T SafeCastObj<T>(this T input)
	{
		return input;
	}
}
