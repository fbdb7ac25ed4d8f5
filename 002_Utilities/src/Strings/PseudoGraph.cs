/*
 * Renders a series of numbers as a text bar chart, with one column per point, bars growing upward
 * from the bottom bar row, and two label rows beneath. Values are optionally moved to log10 scale
 * and scaled between min and max onto height rows at half-row resolution. They are then drawn into
 * a character grid, which is flattened row by row into the returned string.
 */
using System.Globalization;
using System.Text;
using Utilities.Collection;

namespace Utilities.Strings;

public class PseudoGraph
{
    public static string Draw(double[] points, double? min = null, double? max = null, int height = 25, bool logMode = false, Func<double, string>? toString = null)
    {
        if (points.IsNullOrEmpty()) return "<<empty>>";
        // In log mode, non-positive values map to -1000, far below any real logarithm, so they
        // draw as empty columns when min is derived.
        var preparedValues = points.Select(p => logMode ? (p <= 0 ? -1000 : Math.Log10(p)) : p).ToArray();

        max ??= preparedValues.Max();
        // The -1000 stand-ins are left out of the minimum, so they do not flatten the real points.
        min ??= preparedValues.Where(p => !logMode || p > -1000).DefaultIfEmpty(-1000).Min();

        var span = max.Value - min.Value;
        // With equal min and max, the tiny span keeps the division finite: points at min draw
        // nothing, and points above it reach the full-height clamp.
        if (span == 0) span = 1e-9;

        // Rows 0 to height-1 hold bars and the last two rows hold labels; the 20 extra columns
        // leave room for labels that run past the last point.
        var renderX = height + 2;
        var renderY = preparedValues.Length + 20;
        var render = new char[renderX, renderY];

        // Writes text left to right from column y of row x, dropping any character that falls
        // outside the grid.
        void Add(int x, int y, string? obj)
        {
            if(x < 0 || x >= renderX)
                return;
            
            for (var index = 0; index < obj.Length; index++)
            {
                var pos = y + index;
                if (pos < 0 || pos >= renderY)
                {
                    continue;
                }

                render[x, pos] = obj[index];
            }
        }

        for (var i = 0; i < renderX; i++)
        {
        for (var j = 0; j < renderY; j++)
        {
            render[i, j] = ' ';
        }
        }

        for (var i = 0; i < preparedValues.Length; i++)
        {
            var p = preparedValues[i];
            // Each row has two steps: an odd intCount ends the bar with '.' (half a row) and an even
            // intCount ends it with '*'.
            var halfRows = (p - min) / span * height * 2.0;
            // Convert.ToInt32 rounds to nearest, with ties to even. With min 0, max 10 and height
            // 25, p = 5 gives halfRows 25 and digitsCount 13, ending in '.'; p = 10 gives 50, a
            // full 25-row '*' bar.
            var intCount = Convert.ToInt32(halfRows);
            var digitsCount = (intCount + 1) / 2;
            var lastDigitChar = intCount % 2 == 0 ? '*' : '.';
            // Values above max are clamped to a full '*' bar. Values below min give a non-positive
            // digitsCount and draw nothing.
            if (digitsCount > height)
            {
                digitsCount = height;
                lastDigitChar = '*';
            }

            for (int j = 0; j < digitsCount; j++)
            {
                // Row height-1 is the bottom bar row, so bars grow upward as j increases.
                var row = height - 1 - j;
                if (j == digitsCount - 1)
                {
                    render[row, i] = lastDigitChar;
                }
                else
                {
                    render[row, i] = '*';
                }
            }
        }

        for (var i = 0; i < preparedValues.Length; i++)
        {
            // Every tenth point gets its index on the first label row and its original, not
            // log-scaled, value on the second.
            if(i % 10 == 0)
            {
                Add(renderX - 2, i, i.ToString());
                Add(renderX - 1, i, toString == null ? points[i].ToString("0.######", CultureInfo.InvariantCulture) : toString(points[i]));
            }
        }

        var result = new StringBuilder();

        for (var i = 0; i < renderX; i++)
        {
        for (var j = 0; j < renderY; j++)
        {
            result.Append(render[i, j]);
        }

        // AppendLine adds the platform newline after each grid row.
        result.AppendLine();
        }

        return result.ToString();
    }
}
