using MiniExcelLibs;

namespace quadaTro.Core.Pa;

/// <summary>
/// The dedicated-voice texts as a spreadsheet: a header row "broadcastName" then one column per
/// voice language, one row per broadcast. Each airline keeps its own beside its audio.
/// </summary>
public static class PaDedicatedVoices
{
    public const string NameColumn = "broadcastName";

    public static string FileOf(string airlineKey) => Path.Combine(PaPaths.Airline(airlineKey), "dedicated.xlsx");

    public static void Write(string path, PaDedicatedTable table)
    {
        var rows = table.Broadcasts.Select(b =>
        {
            var row = new Dictionary<string, object> { [NameColumn] = b };
            foreach (var l in table.Languages) row[l] = table.Get(b, l) ?? "";
            return row;
        }).ToList();
        // With no broadcasts the header still goes out, so the file is a valid template.
        if (rows.Count == 0) rows.Add(new[] { NameColumn }.Concat(table.Languages).ToDictionary(c => c, _ => (object)""));
        Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(path))!);
        MiniExcel.SaveAs(path, rows, overwriteFile: true);
    }

    /// <summary>The table in a file; null when it cannot be read or has no broadcast column.</summary>
    public static PaDedicatedTable? Read(string path)
    {
        try
        {
            var rows = MiniExcel.Query(path, useHeaderRow: true).Cast<IDictionary<string, object>>().ToList();
            var columns = MiniExcel.GetColumns(path, useHeaderRow: true).ToList();
            if (!columns.Contains(NameColumn, StringComparer.OrdinalIgnoreCase)) return null;
            string nameColumn = columns.First(c => string.Equals(c, NameColumn, StringComparison.OrdinalIgnoreCase));
            var languages = columns.Where(c => c != nameColumn && !string.IsNullOrWhiteSpace(c)).ToList();
            var named = rows.Where(r => !string.IsNullOrWhiteSpace(r[nameColumn]?.ToString())).ToList();
            var table = new PaDedicatedTable(named.Select(r => r[nameColumn].ToString()!.Trim()), languages);
            foreach (var r in named)
                foreach (var l in languages)
                    table.Set(r[nameColumn].ToString()!.Trim(), l, r.TryGetValue(l, out var v) ? v?.ToString() : null);
            return table;
        }
        catch (Exception e) when (e is IOException or UnauthorizedAccessException or InvalidDataException or InvalidOperationException or System.Xml.XmlException) { return null; }
    }
}
