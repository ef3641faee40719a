namespace SolriNix.FrameworkExtensions.IO;

/// <summary>Extensions for <see cref="TextReader"/>.</summary>
public static class ReaderExtensions
{
	/// <summary>Yields the lines of the reader until its end.</summary>
	public static IEnumerable<string> EnumerateLines(this TextReader reader)
	{
		while (reader.ReadLine() is { } line)
		{
			yield return line;
		}
	}
}
