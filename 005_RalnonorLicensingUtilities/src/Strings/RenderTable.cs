/*
 * Lays out rows of cells as left-aligned text columns. Each column is padded to its widest cell,
 * cells are joined by a space, and each row starts with the prefix. The object-array and 2D-array
 * overloads format cells with ToStringPretty and then pass the result to the string overload.
 */
using System.Linq;
using Ralnonor.Licensing.Utilities.Collection;

namespace Ralnonor.Licensing.Utilities.Strings;

public static class RenderTable
{
    public static string Render(object[][] table, string prefix, params string[] titles)
    {
        var data = table.Select(l => l.Select(c => c.ToStringPretty()).ToArray());

        // Titles, when given, become the first row and count toward the column widths.
        string[][] tableWithTitles = titles.IsEmpty() ? data.ToArray() : (new[] { titles }).Concat(data).ToArray();

        return Render(tableWithTitles, prefix);
    }

    public static string Render(string[][] table, string prefix = "")
    {
        if (table.IsNullOrEmpty())
            return "";

        var count = table.Select(a => a.Length).Max();

        // Rows with fewer cells than the widest row are still measured; a null cell counts as
        // width 0.
        var maxes = Enumerable
            .Range(0, count)
            .Select(column => table.Select(l => l.GetDefault(column)?.Length ?? 0).Max())
            .ToArray();
        // The last column is padded too, and rows are joined with "\n" with no newline at the end.
        return table.Select(line => prefix + line.Select((item, index) => item.PadRight(maxes[index])).ToStringJoin(" ")).ToStringJoin("\n");
    }

    public static string RenderArray<T>(T[,] array, string prefix = "")
    {
        string[][] table = new string[array.GetLength(0)][];
        for (int x = 0; x < array.GetLength(0); x++)
        {
            table[x] = new string[array.GetLength(1)];
            for (int y = 0; y < array.GetLength(1); y++)
            {
                table[x][y] = array[x,y].ToStringPretty();
            }
        }

        return Render(table, prefix);
    }
}
