namespace System;

/// <summary>
/// Both overloads report a (fraction, text) pair; a null text is passed through as null.
/// </summary>
public static class ProgressExtensions
{
	/// <summary>Custom progress status information for see notes</summary>
	/// <param name="progress"></param>
	/// <param name="fraction"></param>
	/// <param name="customText">Custom status text. Typically this is used when used by CASSINI <see cref="IProgress{T}"/> reporting.</param>
	public static void Report(this IProgress<(double fraction, string? customText)> progress, double fraction,
		string? customText = null) => progress.Report((fraction, customText));

	public static void Report(this IProgress<(double fraction, string? customText)> progress, double position, double total,
		string? customText = null, bool skipEmptyTextWithDetailsReplacement = false)
	{
		// An explicit customText always wins. Otherwise the text is "position / total" in n0
		// format, e.g. "1,234 / 5,000", or null when the flag is set.
		var resultText = customText ?? (skipEmptyTextWithDetailsReplacement ? null : $"{position:n0} / {total:n0}");
		// This is double division, so a total of zero gives an infinite or NaN fraction rather
		// than an exception.
		progress.Report(position / total, resultText);
	}
}
