/*
 * A random float within a range and a short date format that does not depend on the culture.
 */
using System;
using System.Globalization;

public class CUtils
{
    private static readonly System.Random random = new System.Random();

    public static float FloatRand(float min, float max)
    {
        // NextDouble is in [0,1), so min 2 and max 5 give values from 2 up to but not including 5.
        return min + (float)random.NextDouble() * (max - min);
    }

    public static string FormatDateShort(DateTime date)
    {
        return date.ToString("d MMM yyyy", CultureInfo.InvariantCulture);
    }
}
