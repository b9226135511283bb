using System;

namespace Avalonia.Utilities;

/// <summary>
/// Comparisons of doubles that tolerate rounding errors.
/// </summary>
public static class MathUtilities
{
    // Relative tolerance: a few units in the last place of the larger value.
    private const double Epsilon = 2.2204460492503131e-16 * 10;

    public static bool AreClose(double value1, double value2) =>
        value1 == value2 || Math.Abs(value1 - value2) <= Epsilon * Math.Max(1, Math.Max(Math.Abs(value1), Math.Abs(value2)));

    /// <summary>
    /// Whether value1 exceeds value2 by more than rounding error.
    /// </summary>
    public static bool GreaterThan(double value1, double value2) => value1 > value2 && !AreClose(value1, value2);
}
