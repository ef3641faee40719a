using System.Runtime.CompilerServices;

namespace SolriNix.FrameworkExtensions;

/// <summary>Static class <see cref="DecimalExtensions"/> containing extension methods for
/// <see cref="decimal"/>.</summary>
public static class DecimalExtensions
{
	/// <summary>ISO 4217 currency scale</summary>
	public const int MoneyScale = 2;

	/// <summary>Cache for performance optimization</summary>
	private static readonly decimal[] mods;

	static DecimalExtensions()
	{
		// Indices 0 to 28 cover every scale a decimal can hold.
		const int DecimalScaleMax = 28 + 1; // decimal scale has 28 positions, plus one

		mods = new decimal[DecimalScaleMax];
		mods[0] = decimal.One;
		// Multiplying by 1.0m adds one to the scale without changing the value, so mods[i] is 1
		// written with i decimals.
		for (var i = 1; i < mods.Length; i++) mods[i] = mods[i - 1] * 1.0m;
	}

	/// <summary>Modifies decimal scale. By default this is done with rounding.</summary>
	/// <param name="value">Source value that was replaced</param>
	/// <param name="scale">Percision value. Up to <see cref="decimal.GetBits"/> is supported. E.g. money should use 2. Currency specific sacle is in <see cref="System.Globalization.NumberFormatInfo.CurrencyDecimalDigits"/>.</param>
	/// <param name="skipRounding">No rounding</param>
	public static void SetScale(ref decimal value, int scale, bool skipRounding = false)
	{
		ArgumentOutOfRangeException.ThrowIfLessThan(scale, 0);
		// Negative scales throw, and so do scales above the 28 a decimal can hold.
		ArgumentOutOfRangeException.ThrowIfGreaterThan(scale, mods.Length - 1);
		if (value.Scale == scale) // already fits?
			return;

		if (value.Scale > scale) // should be less in scale, need rounding
		{
			// Rounding is away from zero: 2.345 becomes 2.35, and -2.345 becomes -2.35.
			value = skipRounding ? (value / mods[value.Scale - scale]) : Math.Round(value, scale, MidpointRounding.AwayFromZero);
			// after rounding we might have unwanted scale, so check it again
			if (value.Scale >= scale) // rounding may have further reduced the number
				return;
		}

		// Raises the scale by multiplying by a 1 carrying the missing decimals, e.g. 2.5m * 1.0m =
		// 2.50m.
		var mulIndex = scale - value.Scale;
		// using cache

		value *= mods[mulIndex];
	}

	/// <summary>Modifies decimal scale. By default this is done with rounding.</summary>
	/// <param name="value">Source value that was replaced</param>
	/// <param name="skipRounding">No rounding</param>
	[MethodImpl(MethodImplOptions.AggressiveInlining)]
	public static void SetMoneyScale(ref decimal value, bool skipRounding = false) => SetScale(ref value, MoneyScale, skipRounding);

	/// <summary>Modifies decimal scale. By default this is done with rounding.</summary>
	/// <param name="value">Source value</param>
	/// <param name="skipRounding">No rounding</param>
	[MethodImpl(MethodImplOptions.AggressiveInlining)]
	public static decimal SetMoneyScale(this decimal value, bool skipRounding = false) => SetScale(value, MoneyScale, skipRounding);

	/// <summary>Modifies decimal scale. By default this is done with rounding.</summary>
	/// <param name="value">Source value</param>
	/// <param name="scale">Percision value. Up to <see cref="decimal.GetBits"/> is supported. E.g. money should use 2. Currency specific sacle is in <see cref="System.Globalization.NumberFormatInfo.CurrencyDecimalDigits"/>.</param>
	/// <param name="skipRounding">No rounding</param>
	[MethodImpl(MethodImplOptions.AggressiveInlining)]
	public static decimal SetScale(this decimal value, int scale, bool skipRounding = false)
	{
		SetScale(ref value, scale, skipRounding);
		return value;
	}

	/// <summary>Modifies decimal scale. By default this is done with rounding.</summary>
	/// <param name="value">Source value</param>
	/// <param name="skipRounding">No rounding</param>
	[MethodImpl(MethodImplOptions.AggressiveInlining)]
	public static decimal? SetMoneyScale(this decimal? value, bool skipRounding = false) => SetScale(value, MoneyScale, skipRounding);

	/// <summary>Modifies decimal scale. By default this is done with rounding.</summary>
	/// <param name="value">Source value</param>
	/// <param name="scale">Percision value. Up to <see cref="decimal.GetBits"/> is supported. E.g. money should use 2. Currency specific sacle is in <see cref="System.Globalization.NumberFormatInfo.CurrencyDecimalDigits"/>.</param>
	/// <param name="skipRounding">No rounding</param>
	[MethodImpl(MethodImplOptions.AggressiveInlining)]
	public static decimal? SetScale(this decimal? value, int scale, bool skipRounding = false)
	{
		SetScale(ref value, scale, skipRounding);
		return value;
	}

	/// <summary>Modifies decimal scale. By default this is done with rounding.</summary>
	/// <param name="value">Source value that was replaced</param>
	/// <param name="skipRounding">No rounding</param>
	[MethodImpl(MethodImplOptions.AggressiveInlining)]
	public static void SetMoneyScale(ref decimal? value, bool skipRounding = false) => SetScale(ref value, MoneyScale, skipRounding);

	/// <summary>Modifies decimal scale. By default this is done with rounding.</summary>
	/// <param name="value">Source value that was replaced</param>
	/// <param name="scale">Percision value. Up to <see cref="decimal.GetBits"/> is supported. E.g. money should use 2. Currency specific sacle is in <see cref="System.Globalization.NumberFormatInfo.CurrencyDecimalDigits"/>.</param>
	/// <param name="skipRounding">No rounding</param>
	[MethodImpl(MethodImplOptions.AggressiveInlining)]
	public static void SetScale(ref decimal? value, int scale, bool skipRounding = false)
	{
		// Null stays null.
		if (value is not { } valueValue)
			return;
		SetScale(ref valueValue, scale, skipRounding);
		// valueValue is a copy of the nullable's value, so the result must be written back.
		value = valueValue;
	}
}
