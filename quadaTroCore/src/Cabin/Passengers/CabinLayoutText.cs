namespace quadaTro.Core.Cabin.Passengers;

/// <summary>
/// A layout text read into labelled cells: seat rows numbered from the nose of the main deck on
/// (upper decks go on from there), seat letters per lane across the deck (no I), doors and exits
/// numbered front to back with their side.
/// </summary>
public static class CabinLayoutText
{
    public sealed class Cell
    {
        public int Column { get; init; }
        public int Lane { get; init; }
        public LayoutCellKind Kind { get; init; }
        /// <summary>"12A" for a seat, "1L" for a door or exit, else empty.</summary>
        public string Label { get; init; } = "";
        /// <summary>The cabin class of a seat ("first", "business", "premium", "economy").</summary>
        public string? Cabin { get; init; }
    }

    public sealed class Deck
    {
        public int Id { get; init; }
        public bool Upper { get; init; }
        public List<Cell> Cells { get; } = [];
        /// <summary>Column → row number, for the columns that hold seats.</summary>
        public IDictionary<int, string> RowLabels { get; } = new Dictionary<int, string>();
    }

    public sealed class Parsed
    {
        public List<Deck> Decks { get; } = [];

        public int CrewSeats => Decks.Sum(d => d.Cells.Count(c => c.Kind == LayoutCellKind.Jump));

        /// <summary>Passenger seats of one cabin class, or of all with null.</summary>
        public int Seats(string? cabin = null)
            => Decks.Sum(d => d.Cells.Count(c => c.Kind == LayoutCellKind.Seat && (cabin == null || c.Cabin == cabin)));

        /// <summary>Every seat label with its cabin, main deck first, front to back, left to right.</summary>
        public IEnumerable<Cell> SeatCells() => Decks.OrderBy(d => d.Upper).SelectMany(d => d.Cells)
            .Where(c => c.Kind == LayoutCellKind.Seat);
    }

    public static Parsed Parse(string? text)
    {
        var grid = LayoutGrid.FromText(text);
        var parsed = new Parsed();
        int last = grid.Decks.Count - 1;
        int row = 0;
        // The main deck (the last) is numbered first, then the upper decks go on from its last row.
        var decks = new Deck[grid.Decks.Count];
        foreach (int d in new[] { last }.Concat(Enumerable.Range(0, last)))
        {
            var columns = grid.Decks[d];
            int lanes = columns[0].Length;
            var seatLanes = Enumerable.Range(0, lanes).Where(l => columns.Any(c => Kind(c[l]).Kind == LayoutCellKind.Seat)).ToList();
            var letters = new Dictionary<int, string>();
            foreach (int l in seatLanes) letters[l] = Letter(letters.Count);
            var deck = decks[d] = new Deck { Id = d, Upper = d != last };
            int doorNo = 0, exitNo = 0;
            double mid = (lanes - 1) / 2.0;
            for (int col = 0; col < columns.Count; col++)
            {
                var codes = columns[col];
                bool seats = codes.Any(c => Kind(c).Kind == LayoutCellKind.Seat);
                if (seats) deck.RowLabels[col] = (++row).ToString();
                if (codes.Any(c => Kind(c).Kind == LayoutCellKind.Door)) doorNo++;
                if (codes.Any(c => Kind(c).Kind == LayoutCellKind.Exit)) exitNo++;
                for (int lane = 0; lane < lanes; lane++)
                {
                    var (kind, cabin) = Kind(codes[lane]);
                    string side = lane <= mid ? "L" : "R";
                    string label = kind switch
                    {
                        LayoutCellKind.Seat => row + letters[lane],
                        LayoutCellKind.Door => doorNo + side,
                        LayoutCellKind.Exit => exitNo + side,
                        _ => "",
                    };
                    deck.Cells.Add(new Cell { Column = col, Lane = lane, Kind = kind, Cabin = cabin, Label = label });
                }
            }
        }
        parsed.Decks.AddRange(decks);
        return parsed;
    }

    /// <summary>A code's slot kind; an unknown code is an empty slot.</summary>
    private static (LayoutCellKind Kind, string? Cabin) Kind(string code)
        => LayoutGrid.Codes.TryGetValue(code, out var k) ? k : (LayoutCellKind.Empty, null);

    /// <summary>Seat letters A, B, C … without I; past Z they double up (AA, AB …).</summary>
    private static string Letter(int i)
    {
        const string Abc = "ABCDEFGHJKLMNOPQRSTUVWXYZ";
        return i < Abc.Length ? Abc[i].ToString() : Abc[i / Abc.Length - 1].ToString() + Abc[i % Abc.Length];
    }
}
