namespace quadaTro.Core.Cabin.Passengers;

/// <summary>Builds a layout text from a few numbers: seat pattern, cabin zones, doors and exit rows.</summary>
public static class LayoutCatalog
{
    /// <summary>Rows <see cref="Start"/>.. of one cabin class ("F", "B", "P", "E") in a seat pattern such as "2-2".</summary>
    public sealed class Zone
    {
        public Zone(string cabin, int start, int rows, string pattern)
        {
            Cabin = cabin;
            Start = start;
            Rows = rows;
            Pattern = pattern;
        }

        public string Cabin { get; }
        public int Start { get; }
        public int Rows { get; }
        public string Pattern { get; }
    }

    public sealed class DeckSpec
    {
        /// <summary>The widest seat pattern, which sets the lanes and aisles, e.g. "3-4-3".</summary>
        public string WidePattern = "3-3";
        /// <summary>Door pairs: one at the nose, one at the tail, the rest spread between.</summary>
        public int Doors = 2;
        /// <summary>Seat rows that have an exit pair in front of them.</summary>
        public int[] ExitRows = [];
        public Zone[] Zones = [];
    }

    public sealed class Spec
    {
        public string Icao = "";
        public string Name = "";
        public DeckSpec[] Decks = [];
    }

    public static string Generate(Spec spec)
    {
        var text = new System.Text.StringBuilder();
        text.Append("# ").Append((spec.Icao + " " + spec.Name).Trim()).Append('\n');
        for (int d = 0; d < spec.Decks.Length; d++)
        {
            text.Append(d == spec.Decks.Length - 1 ? "[main]\n" : "[upper]\n");
            foreach (var column in Deck(spec.Decks[d])) text.Append(string.Join(" ", column)).Append('\n');
        }
        return text.ToString();
    }

    private static List<string[]> Deck(DeckSpec spec)
    {
        var groups = Groups(spec.WidePattern);
        // Lanes: the seat groups with one aisle lane between neighbours.
        var ranges = new List<(int Start, int Width)>();
        int lanes = 0;
        foreach (int g in groups)
        {
            if (ranges.Count > 0) lanes++;
            ranges.Add((lanes, g));
            lanes += g;
        }
        var aisles = new HashSet<int>(Enumerable.Range(0, lanes).Where(l => !ranges.Any(r => l >= r.Start && l < r.Start + r.Width)));
        string[] Column(Func<int, string> code) => Enumerable.Range(0, lanes).Select(l => aisles.Contains(l) ? "-" : code(l)).ToArray();
        string[] DoorColumn() => Column(l => l == 0 || l == lanes - 1 ? "D" : l == 1 || l == lanes - 2 ? "G" : ".");
        string[] Galley() => Column(_ => "K");
        string[] Toilets() => Column(l => l < ranges[0].Width || l >= ranges[ranges.Count - 1].Start ? "T" : "K");
        string[] Exit() => Column(l => l == 0 || l == lanes - 1 ? "EE" : ".");

        var columns = new List<string[]>
        {
            Enumerable.Range(0, lanes).Select(l => Math.Abs(l - (lanes - 1) / 2.0) < 1 ? "C" : ".").ToArray(),
            DoorColumn(),
            Galley(),
        };
        var rows = spec.Zones.SelectMany(z => Enumerable.Range(z.Start, z.Rows).Select(r => (Row: r, Zone: z))).ToList();
        int interior = Math.Max(0, spec.Doors - 2);
        // Interior doors sit at even spacing between the seat rows, e.g. 2 in 30 rows before rows 11 and 21.
        var doorBefore = new HashSet<int>(Enumerable.Range(1, interior).Select(k => rows.Count * k / (interior + 1)).Where(i => i > 0 && i < rows.Count));
        for (int i = 0; i < rows.Count; i++)
        {
            if (doorBefore.Contains(i)) columns.Add(DoorColumn());
            if (spec.ExitRows.Contains(rows[i].Row)) columns.Add(Exit());
            columns.Add(SeatColumn(rows[i].Zone, ranges, Column));
        }
        columns.Add(Toilets());
        columns.Add(DoorColumn());
        columns.Add(Galley());
        return columns;
    }

    /// <summary>
    /// One seat row: the zone's groups go into the wide groups, the outer ones against the windows
    /// and the middle ones centred. A zone with fewer groups keeps its first and last at the windows.
    /// </summary>
    private static string[] SeatColumn(Zone zone, List<(int Start, int Width)> ranges, Func<Func<int, string>, string[]> column)
    {
        var seats = Groups(zone.Pattern);
        var taken = new HashSet<int>();
        for (int i = 0; i < seats.Length; i++)
        {
            int target = i == 0 ? 0 : i == seats.Length - 1 ? ranges.Count - 1 : Math.Min(i, ranges.Count - 2);
            var (start, width) = ranges[target];
            int n = Math.Min(seats[i], width);
            int from = target == 0 ? start : target == ranges.Count - 1 ? start + width - n : start + (width - n) / 2;
            for (int l = from; l < from + n; l++) taken.Add(l);
        }
        return column(l => taken.Contains(l) ? zone.Cabin : ".");
    }

    private static int[] Groups(string pattern)
        => (pattern ?? "").Split('-').Select(p => int.TryParse(p.Trim(), out var n) ? Math.Max(0, n) : 0).Where(n => n > 0).DefaultIfEmpty(1).ToArray();
}
