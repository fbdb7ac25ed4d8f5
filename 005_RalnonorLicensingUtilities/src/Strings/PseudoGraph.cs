/*
 * Renders a series of numbers as a text bar chart in which each point becomes one column of '*'
 * characters, scaled between a minimum and a maximum. Draw fills a grid of characters with spaces,
 * draws each bar from the bottom up, and places index and value labels under every tenth column
 * through PlaceElement. It then joins the grid row by row into the result.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using Ralnonor.Licensing.Utilities.Collection;

namespace Ralnonor.Licensing.Utilities.Strings;

public class PseudoGraph
{
    /// <param name="logMode">render as logarithmic graph</param>
    public static string Draw(
        double[] points,
        double? min = null,
        double? max = null,
        int height = 25,
        bool logMode = false,
        Func<double, string> toString = null
    )
    {
        // In log mode, non-positive points map to -1000 instead of failing in Log10; they are
        // left out of the minimum, so they do not flatten the real points.
        double GetY(double p) => logMode ? p <= 0 ? -1000 : Math.Log10(p) : p;

        if (points.IsNullOrEmpty())
            return "<<empty>>";

        var items = points.Select(GetY).ToArray();

        var maxVal = max ?? items.Max();
        var minVal = min ?? items.Where(p => !logMode || p > -1000).DefaultIfEmpty(-1000).Min();
        var span = maxVal - minVal;

        // When all points are equal, the tiny span avoids a division by zero, and every point then
        // scales to 0.
        if (span == 0)
            span = 0.000000001;

        // There are two rows below the bars for the labels, and 20 extra columns so that labels
        // starting near the last column can run past it.
        var renderX = height + 2;
        var renderY = items.Length + 20;
        var render = new char[renderX, renderY];
        for (int x = 0; x < renderX; x++)
        {
            for (int y = 0; y < renderY; y++)
            {
                render[x, y] = ' ';
            }
        }

        // Writes the text left to right along row x from column y, dropping any character that
        // falls outside the grid.
        void PlaceElement(int x, int y, string obj)
        {
            if (x < 0 || x >= renderX)
                return;

            for (int i = 0; i < obj.Length; i++)
            {
                var pos = y + i;
                if (pos >= 0 && pos < renderY)
                {
                    render[x, pos] = obj[i];
                }
            }
        }

        for (var i = 0; i < items.Length; i++)
        {
            var p = items[i];

            var scaledHeight = ((p - minVal) / span) * height;

            // Bars have half-row resolution: with height 25, min 0, max 10 and p 3, scaledHeight
            // is 7.5, halfRows 15, digitsCount 8 and lastDigitChar '.', so the bar is seven '*'
            // topped by '.'.
            var halfRows = scaledHeight * 2;

            var intCount = Convert.ToInt32(halfRows);

            var digitsCount = (intCount + 1) / 2;
            var lastDigitChar = intCount % 2 == 0 ? '*' : '.';
            // Points above max would be taller than the grid, so they are clamped to a full
            // column; points below min give digitsCount <= 0 and draw nothing.
            if (digitsCount > height)
            {
                digitsCount = height;
                lastDigitChar = '*';
            }
            for (int y = 0; y < digitsCount; y++)
            {
                // y counts up from the bottom bar row, height-1.
                int row = height - 1 - y;
                if (y == digitsCount - 1)
                {
                    render[row, i] = lastDigitChar;
                }
                else
                {
                    render[row, i] = '*';
                }
            }
        }

        // Labels show the index and the raw point, not its log value, so log mode still prints the
        // input numbers.
        for (int x = 0; x < items.Length; x++)
        {
            if (x % 10 == 0)
            {
                PlaceElement(renderX - 2, x, $"{x}");
                PlaceElement(
                    renderX - 1,
                    x,
                    toString == null ? points[x].ToString("0.######", CultureInfo.InvariantCulture) : toString(points[x])
                );
            }
        }

        var stringBuilder = new StringBuilder();
        for (int x = 0; x < renderX; x++)
        {
            for (int y = 0; y < renderY; y++)
            {
                stringBuilder.Append(render[x, y]);
            }
            stringBuilder.AppendLine();
        }

        return stringBuilder.ToString();
    }
}
