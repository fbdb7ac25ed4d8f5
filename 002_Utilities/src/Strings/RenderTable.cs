/*
 * Lays out rows of cells as plain text columns: cells become strings, each column is padded to its
 * widest cell, cells are joined with a single space, and rows are joined with "\n", each row
 * starting with prefix.
 */
using Utilities.Collection;

namespace Utilities.Strings;

public static class RenderTable
{
    public static string Render(object[][] table, string? prefix, params string[] titles)
    {
        var rows = table.Select(l => l.Select(c => c.ToStringPretty()).ToArray());
        // Non-empty titles become the first row and count toward column widths like any other row.
        return titles.IsEmpty()
            ? Render(rows.ToArray(), prefix)
            : Render(new[] { titles }.Concat(rows).ToArray(), prefix);
    }

    public static string Render(string[][] table, string? prefix = "")
    {
        if (table.IsNullOrEmpty()) return "";

        int columnCount = table.Max(a => a.Length);
        // Widths are taken over all rows, and shorter rows add nothing for the columns they lack.
        var maxes = Enumerable.Range(0, columnCount).Select(column => table.Max(l => l.GetDefault(column, null)?.Length ?? 0)).ToArray();

        // Every cell is padded, including the last one in a row, so lines can carry trailing
        // spaces.
        return table.Select(line => prefix + line.Select((item, index) => item.PadRight(maxes[index])).ToStringJoin(" ")).ToStringJoin("\n");
    }

    public static string RenderArray<T>(T[,] array, string? prefix = "")
    {
        // The first dimension becomes the rows and the second the columns.
        var table = new string[array.GetLength(0)][];
        for (int i = 0; i < array.GetLength(0); i++)
        {
            table[i] = new string[array.GetLength(1)];
            for (int j = 0; j < array.GetLength(1); j++)
            {
                table[i][j] = array[i, j].ToStringPretty();
            }
        }

        return Render(table, prefix);
    }
}
