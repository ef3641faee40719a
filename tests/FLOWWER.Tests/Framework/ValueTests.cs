/*
 * Checks value helpers for decimals, dates and strings: rounding to a scale with padding, Julian
 * dates, text forms of dates and spans, DateTime kind checks, and string emptiness, masking,
 * sanitizing, shortening and line splitting.
 */
using System.Globalization;
using SolriNix.FrameworkExtensions;

namespace FLOWWER.Tests.Framework;

public class ValueTests
{
    [Fact]
    public void DecimalScaleRoundsAwayFromZeroAndPads()
    {
        // Midpoints round away from zero for both signs: 2.345 becomes 2.35, and -2.345 becomes
        // -2.35.
        Assert.Equal("2.35", 2.345m.SetMoneyScale().ToString(CultureInfo.InvariantCulture));
        Assert.Equal("-2.35", (-2.345m).SetMoneyScale().ToString(CultureInfo.InvariantCulture));
        // Setting the scale also pads, so 2.5 at scale 3 prints as 2.500.
        Assert.Equal("2.500", 2.5m.SetScale(3).ToString(CultureInfo.InvariantCulture));
        Assert.Null(((decimal?)null).SetMoneyScale());
        decimal value = 1.005m;
        DecimalExtensions.SetMoneyScale(ref value);
        Assert.Equal("1.01", value.ToString(CultureInfo.InvariantCulture));
        // Valid scales run from 0 to 28, the limit of the decimal type.
        Assert.Equal(28, 1m.SetScale(28).Scale);
        Assert.Throws<ArgumentOutOfRangeException>(() => 1m.SetScale(29));
        Assert.Throws<ArgumentOutOfRangeException>(() => 1m.SetScale(-1));
    }

    [Fact]
    public void DatesConvertToJulianAndTextAndCheckKind()
    {
        var noon = new DateTime(2000, 1, 1, 12, 0, 0, DateTimeKind.Utc);
        var moment = new DateTime(2024, 2, 29, 7, 8, 9, 250, DateTimeKind.Utc);

        Assert.Equal(2451545.0, DateTimeExtensions.ToJulianDate(noon));
        Assert.Equal(noon, DateTimeExtensions.FromJulianDate(2451545.0));
        // The round trip keeps the milliseconds.
        Assert.Equal(moment, DateTimeExtensions.FromJulianDate(DateTimeExtensions.ToJulianDate(moment)));
        Assert.Equal("20240229T070809Z", moment.ToFilesystemSafeString());
        // The argument 2 appends two fractional-second digits after a semicolon, so 250 ms gives
        // 25.
        Assert.Equal("20240229T070809Z;25", moment.ToFilesystemSafeString(2));
        // A positive span reads as past and a negative span as future; the five-second span prints
        // as 5, while the two-day span prints with one decimal.
        Assert.Equal("before 5", DateTimeExtensions.GetRelativeText(TimeSpan.FromSeconds(5)));
        Assert.Equal(string.Format("in {0:n1}", 2.0), DateTimeExtensions.GetRelativeText(TimeSpan.FromDays(-2)));
        Assert.Equal(string.Empty, DateTimeExtensions.GetRelativeText((TimeSpan?)null));
        // The expectation treats an Unspecified value as UTC, which gives three hours before.
        Assert.Equal(string.Format("before {0:n1}", 3.0), DateTimeExtensions.GetRelativeText(DateTime.SpecifyKind(DateTime.UtcNow.AddHours(-3), DateTimeKind.Unspecified)));
        Assert.Equal(DateTimeKind.Local, new DateTime(2024, 1, 1).SpecifyKindIfUnspecified(DateTimeKind.Local).Kind);
        // Only Unspecified kinds are changed, so a UTC value stays UTC.
        Assert.Equal(DateTimeKind.Utc, moment.SpecifyKindIfUnspecified(DateTimeKind.Local).Kind);
        new DateTime(2024, 1, 1).CheckUnspecifiedKind();
        // A UTC value fails the check.
        Assert.Throws<ArgumentOutOfRangeException>(() => moment.CheckUnspecifiedKind());
    }

    [Fact]
    public void StringHelpers()
    {
        Assert.Null("".NullIfEmpty());
        Assert.Equal("  ", "  ".NullIfEmpty());
        // With true, whitespace-only text also counts as empty.
        Assert.Null("  ".NullIfEmpty(true));
        // Masking keeps the first four and last four characters; a string that is too short comes
        // back unchanged.
        Assert.Equal("XX21******4244", "XX211211634244".Obfuscate());
        Assert.Equal("short", "short".Obfuscate());
        // Ä is written as Ae, disallowed characters such as space and slash become underscores,
        // and the dot survives through extraAllowed.
        Assert.Equal("Aepfel_und_Birnen_2.pdf", "Äpfel und Birnen/2.pdf".Sanitize(extraAllowed: ['.']));
        // The result, including its two dots, is exactly the limit of 5 characters long.
        Assert.Equal("abc..", "abcdefgh".LimitTo(5));
        Assert.Equal("abc", "abc".LimitTo(5));
        Assert.Equal(["a", "b"], "a\r\nb".EnumerateLines());
        Assert.Empty(((string?)null).EnumerateLines());
    }
}
