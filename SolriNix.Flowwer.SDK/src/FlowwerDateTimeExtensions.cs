/*
 * Date arithmetic that moves each DateTime to 12:00 UTC on its date before stepping or comparing,
 * counting Monday to Friday as business days.
 */
using System;

namespace SolriNix.Flowwer.SDK;

public static class FlowwerDateTimeExtensions
{
	/// <summary>
	/// Adds the specified number of business days (Mon-Fri) to the <see cref="DateTime"/> instance.
	/// </summary>
	public static DateTime AddBusinessDays(this DateTime current, int days)
	{
		int sign = Math.Sign(days);
		int unsignedDays = Math.Abs(days);
		current = current.ToMidday();
		for (var i = 0; i < unsignedDays; i++)
		{
			// The loop skips weekend days, so a Friday plus one business day lands on Monday.
			do
			{
				current = current.AddDays(sign);
			} while (current.IsWeekEnd());
		}

		return current;
	}

	public static int DifferenceInBusinessDays(this DateTime date, DateTime otherDate)
	{
		TimeSpan timeSpan = date.ToMidday() - otherDate.ToMidday();
		// Dates on the same calendar day give zero.
		if (timeSpan.Days == 0)
		{
			return 0;
		}

		int sign = Math.Sign(timeSpan.Days);
		int result = timeSpan.Days;
		// Walks from date toward otherDate, removing each weekend day from the calendar span;
		// Monday minus the previous Friday starts at 3, drops Sunday and Saturday, and gives 1.
		DateTime current = date;
		do
		{
			if (current.IsWeekEnd())
			{
				result -= sign;
			}

			current = current.AddDays(-sign);
		} while (current.Date != otherDate.Date);

		return result;
	}

	public static bool IsWeekEnd(this DateTime date)
	{
		var dayOfWeek = date.DayOfWeek;
		return dayOfWeek is DayOfWeek.Sunday or DayOfWeek.Saturday;
	}

	public static bool IsSameDate(this DateTime date, DateTime otherDate)
	{
		return date.ToMidday() == otherDate.ToMidday();
	}

	public static DateTime ToMidday(this DateTime dateTime)
	{
		ToMidday(ref dateTime);
		return dateTime;
	}

	public static void ToMidday(ref DateTime dateTime)
	{
		// SpecifyKind relabels the kind without converting the clock time.
		dateTime = DateTime.SpecifyKind(dateTime.Date.AddHours(12), DateTimeKind.Utc);
	}
}
