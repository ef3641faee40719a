using System.Diagnostics.CodeAnalysis;
using SolriNix.FrameworkExtensions.Diagnostics;

namespace SolriNix.FrameworkExtensions;

/// <summary>Static class <see cref="DateTimeExtensions"/> containing extension methods for
/// <see cref="DateTime"/>.</summary>
public static class DateTimeExtensions
{
	/// <summary>Returns a string that is save to use as filename or path even on non-windows systems. Combines days up to second precision with a ';' char to express fractions.</summary>
	/// <param name="dateTime">Universal date/time that should be saved into the filename or path</param>
	/// <param name="secondFractionDecimals">Up to 7 fraction decimals are supported</param>
	public static string ToFilesystemSafeString(this DateTime dateTime, int secondFractionDecimals = 0) // write now, we use ';' as decimal point since '.' might have interpreted as extension separator
	{
		// 'T' and 'Z' are copied as literals. The result has no ':' or '.', so it stays usable as
		// a file or path name.
		var timeFormat = "yyyyMMddTHHmmssZ";

		// Zero or negative decimals add no fraction part. More than seven 'f' characters make
		// ToString throw a FormatException.
		if (secondFractionDecimals > 0)
			timeFormat += ";" + new string('f', secondFractionDecimals); // add fraction part

		// Unspecified kind is treated as local time by ToUniversalTime.
		return dateTime.ToUniversalTime().ToString(timeFormat);
	}

	/// <summary>Provides a human readable, translatable representation of a relative UTC DateTime</summary>
	/// <param name="ts">time span between two <see cref="DateTime"/>s</param>
	/// <returns>formatted relative text, e.g. "before 2.5"</returns>
	/// <remarks>Since tests are time dependent, we do not provide unit tests here. Use manual runs for verification.</remarks>
	public static string GetRelativeText(TimeSpan? ts)
	{
		// A null span gives an empty string, not "before 0".
		if (ts is not { } timeSpan)
			return string.Empty; // no timespan -> no relative time

		// Callers pass now minus the target, so a negative span means the target lies in the
		// future.
		var isFuture = timeSpan < TimeSpan.Zero; // remember fact that we're talking about something in future
		if (isFuture)
			timeSpan = -timeSpan; // re-normalize timeSpan value

		double num;
		string keySuffix;
		var format = "n1";
		// The largest unit reached wins. For example, 45 days is 45 / 30.436875 ≈ 1.5 months and
		// reads "before 1.5".
		switch (timeSpan.TotalDays)
		{
			case >= 365.2425: // average days per UTC year
				num = timeSpan.TotalDays / 365.2425;
				keySuffix = "Y"; // years
				break;
			case >= 30.436875: // average days per UTC month (365.2425/12)
				num = timeSpan.TotalDays / 30.436875;
				keySuffix = "M"; // months
				break;
			case >= 1.0:
				num = timeSpan.TotalDays;
				keySuffix = "d"; // days
				break;
			default: // below a day ...
				switch (timeSpan.TotalHours)
				{
					case >= 1.0:
						num = timeSpan.TotalHours;
						keySuffix = "h"; // hours
						break;
					default: // below an hour ...
						switch (timeSpan.TotalMinutes)
						{
							case >= 1.0:
								num = timeSpan.TotalMinutes;
								keySuffix = "min"; // minutes
								break;
							default: // below a minute ...
								// Below a minute, seconds are rounded to whole numbers, so 59.6 s
								// is shown as 60.
								num = Math.Round(timeSpan.TotalSeconds, MidpointRounding.AwayFromZero);
								keySuffix = "s"; // seconds
								format = "n0";
								break;
						}
						break;
				}
				break;
		}

		var template = isFuture ? "in {0}" : "before {0}";
		// Turns "{0}" into "{0:n1}" or "{0:n0}". The number is formatted with the current culture.
		template = template.Replace("{0}", "{0:" + format + "}");
		return string.Format(template, num, keySuffix);
	}

	/// <summary>Provides a human readable, translatable representation of a UTC DateTime relative to current DateTime.UtcNow</summary>
	/// <param name="dto"><see cref="DateTimeOffset"/> in UTC</param>
	/// <returns>formatted relative text, e.g. "before 2.5"</returns>
	/// <remarks>Since tests are time dependent, we do not provide unit tests here. Use manual runs for verification.</remarks>
	public static string GetRelativeText(DateTimeOffset? dto) => GetRelativeText((DateTime?)dto?.UtcDateTime);

	/// <summary>Provides a human readable, translatable representation of a UTC DateTime relative to current DateTime.UtcNow</summary>
	/// <param name="dt">Our internally used <see cref="DateTime"/> in UTC (no kind checks are done!)</param>
	/// <returns>formatted relative text, e.g. "before 2.5"</returns>
	/// <remarks>Since tests are time dependent, we do not provide unit tests here. Use manual runs for verification.</remarks>
	public static string GetRelativeText(DateTime? dt)
	{
		// A null dt lifts the subtraction to null, which gives an empty string. A dt later than
		// now gives a negative span and an "in" text. An unspecified kind is taken as UTC.
		var ts = DateTime.UtcNow - dt.SpecifyKindIfUnspecified(DateTimeKind.Utc)?.ToUniversalTime();
		return GetRelativeText(ts);
	}

	/// <summary>Checks if a given value is null or has <see cref="DateTimeKind.Unspecified"/>. An exception is thrown otherwise!</summary>
	public static void CheckUnspecifiedKind([NotNull] this DateTime? dt)
	{
		// A null value passes without any check.
		if (dt is { } dtValue)
			CheckUnspecifiedKind(dtValue);
	}

	/// <summary>Checks if a given value has <see cref="DateTimeKind.Unspecified"/>. An exception is thrown otherwise!</summary>
	public static void CheckUnspecifiedKind(this DateTime dt)
	{
		// Both Utc and Local throw; only Unspecified passes.
		if (dt.Kind != DateTimeKind.Unspecified) // just to be sure that nobody enters a nullable date time which is already specified
			throw new ArgumentOutOfRangeException(nameof(dt), dt.Kind, "Kind must be Unspecified!");
	}

	/// <summary>Assumes <see cref="DateTimeKind.Unspecified"/> for the <see cref="DateTime"/>, overriding the specified kind</summary>
	/// <returns>Either a <see cref="DateTimeKind.Utc"/> or <see cref="DateTimeKind.Local"/> <see cref="DateTime"/></returns>
	public static DateTime? SpecifyKindIfUnspecified(this DateTime? input, DateTimeKind kind) =>
		input is {} dt ? SpecifyKindIfUnspecified(dt, kind) : null;

	/// <summary>Assumes <see cref="DateTimeKind.Unspecified"/> for the <see cref="DateTime"/>, overriding the specified kind</summary>
	/// <returns>Either a <see cref="DateTimeKind.Utc"/> or <see cref="DateTimeKind.Local"/> <see cref="DateTime"/></returns>
	public static DateTime SpecifyKindIfUnspecified(this DateTime input, DateTimeKind kind) =>
		input.Kind is not DateTimeKind.Unspecified ? input : DateTime.SpecifyKind(input, kind);

	/// <summary>
	/// Convert Gregorian calendar into Julian date. Provides accurate fractional result with
	/// millisecond precision.
	/// See https://en.wikipedia.org/wiki/Julian_day#Julian_or_Gregorian_calendar_from_Julian_day_number
	/// </summary>
	/// <param name="dateTime">input date which has to be converted (expected to be UTC)</param>
	/// <returns>positive floating point number including decimals</returns>
	public static double ToJulianDate(DateTime dateTime)
	{
		DebuggerTools.Assert(dateTime.Kind == DateTimeKind.Utc, "dateTime.Kind == DateTimeKind.Utc");

		var year = dateTime.Year;
		var month = dateTime.Month;
		var day = dateTime.Day;
		// January and February count as months 13 and 14 of the previous year, so a leap day falls
		// at the end of the counted year.
		if (month <= 2)
		{
			year--;
			month += 12;
		}

		var century = year / 100;
		// Gregorian correction. For year 2000, century is 20 and g = 2 - 20 + 5 = -13.
		var g = 2 - century + century / 4;
		// Integer form of floor(365.25 * (year + 4716)). For years up to 9999 the product stays
		// within int range.
		var y = 36525 * (year + 4716) / 100;
		// Integer form of floor(30.6001 * (month + 1)).
		var m = 306001 * (month + 1) / 10000;
		// The -1524.5 makes the day start at noon. The day count is converted to whole
		// milliseconds before the time of day is added.
		var jd = (long)((y + m + day + g - 1524.5) * (24 * 60 * 60 * 1000));
		// Time of day in milliseconds; 12:00:00 adds 43,200,000 ms, which is 0.5 day.
		jd += dateTime.Hour * 3600000 + dateTime.Minute * 60000 + (long)((dateTime.Second + (dateTime.Millisecond / 1000.0)) * 1000);
		return jd / (24.0 * 60 * 60 * 1000);
	}

	/// <summary>
	/// Convert Julian date into Gregorian calendar. Provides accurate fractional result with
	/// millisecond precision.
	/// See https://en.wikipedia.org/wiki/Julian_day#Converting_Julian_or_Gregorian_calendar_date_to_Julian_Day_Number
	/// </summary>
	/// <returns><see cref="DateTime"/> instance in UTC</returns>
	public static DateTime FromJulianDate(double julianDate)
	{
		// Converts to whole milliseconds, rounded to the nearest for positive dates.
		var jds = (long)(julianDate * 24 * 60 * 60 * 1000 + 0.5);

		// Adding half a day moves the noon-based start to midnight, so the integer division yields
		// the calendar day number.
		var jdni = (int)((jds + 0.5 * 24 * 60 * 60 * 1000) / (24 * 60 * 60 * 1000));
		var century = (int)((jdni - 1867216.25) / 36524.25);
		var a = jdni + 1 + century - century / 4;
		var b = a + 1524;
		var c = (int)((b - 122.1) / 365.25);
		var d = 36525 * (c & 32767) / 100;
		var e = (int)((b - d) / 30.6001);
		var f = (int)(30.6001 * e);

		var day = b - d - f;

		// An e of 14 or 15 maps back to January or February, undoing the month shift used by
		// ToJulianDate.
		var month = e < 14 ? e - 1 : e - 13;
		var year = month > 2 ? c - 4716 : c - 4715;
		// Milliseconds since midnight of the day found above.
		var remainingMillis = (int)((jds + 0.5 * 24 * 60 * 60 * 1000) % (24 * 60 * 60 * 1000));
		var seconds = remainingMillis / 1000.0;
		// From here on, millis holds whole seconds since midnight, not milliseconds.
		var millis = (int)seconds;
		seconds -= millis;
		var hour = millis / 3600;
		millis -= hour * 3600;
		var min = millis / 60;
		seconds += millis - min * 60;
		var sec = (int)seconds;
		millis = (int)Math.Round((seconds - sec) * 1000.0);
		return new(year, month, day, hour, min, sec, millis, DateTimeKind.Utc);
	}
}
