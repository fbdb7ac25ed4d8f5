using System.Globalization;
using System.Numerics;

namespace Ralnonor.Licensing.Utilities.Strings;

public static partial class CoreFormatUtil
{
    /// <summary>
    /// Invariant culture with up to three decimals. Example: 1.23456 gives "1.235".
    /// </summary>
    public static string FormatEv<T>(this T ev) where T : IBinaryFloatingPointIeee754<T>
        => ev.ToString("0.###", CultureInfo.InvariantCulture);

    /// <summary>
    /// As a percentage with up to two decimals. Example: 0.12345 gives "12.35%".
    /// </summary>
    public static string FormatProbability<T>(this T probability) where T : IBinaryFloatingPointIeee754<T>
        => (probability * T.CreateChecked(100)).ToString("0.##", CultureInfo.InvariantCulture) + "%";

    public static TTo DoConvert<TFrom, TTo>(this TFrom value) where TFrom : INumberBase<TFrom> where TTo : INumberBase<TTo>
        => TTo.CreateChecked(value);
}
