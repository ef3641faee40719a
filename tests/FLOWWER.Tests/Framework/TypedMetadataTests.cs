/*
 * Tests the typed string metadata layer. MetadataConvert turns booleans, numbers, spans, dates,
 * enums and XML into invariant text and back. TypedValue and KeyedTypedValue each hold one value
 * whose type is fixed when they are created. The private Color enum and the MetaKey record supply
 * an enum type and a key with a declared data type for the keyed factory.
 */
using System.Xml.Linq;
using SolriNix.FrameworkExtensions.TypedStringMetadata;

namespace FLOWWER.Tests.Framework;

public class TypedMetadataTests
{
    private enum Color { Red, Green }

    private sealed record MetaKey(string Key, MetadataType DataType) : IMetadataKey;

    [Fact]
    public void MetadataConvertRoundTripsEachTypeAsInvariantText()
    {
        // A true boolean is written as X, and the text - reads back as false.
        Assert.Equal("X", MetadataConvert.ToString(true));
        Assert.False(MetadataConvert.ToBoolean("-"));
        Assert.Equal("-1234", MetadataConvert.ToString(-1234L));
        Assert.Equal("1.5", MetadataConvert.ToString(1.5));
        Assert.Equal(2.25m, MetadataConvert.ToDecimal("2.25"));
        // A TimeSpan is written in the d.hh:mm:ss form.
        Assert.Equal("1.02:03:04", MetadataConvert.ToString(new TimeSpan(1, 2, 3, 4)));
        Assert.Equal(new TimeSpan(1, 2, 3, 4), MetadataConvert.ToTimeSpan("1.02:03:04"));
        var utc = new DateTime(2024, 1, 5, 15, 2, 41, DateTimeKind.Utc);
        Assert.Equal(utc, MetadataConvert.ToDateTime(MetadataConvert.ToString(utc)));
        var offset = new DateTimeOffset(2024, 1, 5, 16, 2, 41, TimeSpan.FromHours(1));
        Assert.Equal(offset, MetadataConvert.ToDateTimeOffset(MetadataConvert.ToString(offset)));
        Assert.Equal("Green", MetadataConvert.ToString(Color.Green));
        // Parsing an enum ignores case, while writing uses the declared name.
        Assert.Equal(Color.Green, MetadataConvert.To<Color>("green"));
        // Empty text yields no XML element instead of an error.
        Assert.Null(MetadataConvert.ToXml(""));
        Assert.Equal("a", MetadataConvert.ToXml("<a/>")!.Name.LocalName);
    }

    [Fact]
    public void MetadataConvertRejectsBadInput()
    {
        Assert.Throws<FormatException>(() => MetadataConvert.ToInteger("12a"));
        Assert.ThrowsAny<Exception>(() => MetadataConvert.To<Color>("Blue"));
        // An undefined enum value such as 7 cannot be written.
        Assert.ThrowsAny<Exception>(() => MetadataConvert.ToString((Color)7));
    }

    [Fact]
    public void TypedValuesKeepTheirTypeAndConvertBack()
    {
        var number = new TypedValue(42L);
        var keyed = new KeyedTypedValue("size", number);
        // copy is taken before the edits below, so it still holds 42.
        var copy = new TypedValue(keyed);
        var enumValue = KeyedTypedValue.Create(new MetaKey("color", MetadataType.Enum), Color.Red);

        number.SetValue(43L);
        // SetNull keeps the key but clears the value.
        keyed.SetNull();

        Assert.Equal(43L, number.AsInteger());
        // An integer value can also be read as floating point.
        Assert.Equal(43.0, number.AsFloat());
        Assert.True(keyed.IsNull());
        Assert.Equal("size", keyed.Key);
        Assert.True(copy.IsSameValue(new TypedValue(42L)));
        Assert.False(copy.IsSameValue(new TypedValue("42")));
        Assert.Equal(Color.Red, enumValue.As<Color>());
        // AsObject renders an enum as the tag [ENUM] followed by the member name.
        Assert.Equal("[ENUM] Red", enumValue.AsObject());
        Assert.Equal(new TimeSpan(0, 5, 0), new TypedValue(TimeSpan.FromMinutes(5)).AsTimeSpan());
        Assert.Equal("b", new TypedValue(new XElement("b")).AsXml()!.Name.LocalName);
        Assert.True(new TypedValue(true).AsBoolean());
    }

    [Fact]
    public void TypedValuesRefuseConversionsToOtherTypes()
    {
        var text = new TypedValue("abc");

        // Assigning a value of a different type throws and leaves the old value in place.
        Assert.Throws<InvalidOperationException>(() => text.SetValue(5L));
        Assert.Equal("abc", text.Value);
        Assert.Throws<InvalidOperationException>(() => text.AsInteger());
        Assert.Throws<ArgumentException>(() => new TypedValue(5L).As<Color>());
        // The key declares String, so an integer value is out of range for it.
        Assert.Throws<ArgumentOutOfRangeException>(() => KeyedTypedValue.Create(new MetaKey("n", MetadataType.String), 5L));
    }
}
