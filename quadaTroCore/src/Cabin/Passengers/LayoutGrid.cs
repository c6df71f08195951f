using System.Text;

namespace quadaTro.Core.Cabin.Passengers;

/// <summary>
/// An editable seat layout: decks of columns (nose to tail), each column one code per lane (across
/// the cabin). The text form is one line per column, codes separated by spaces, a "[upper]" or
/// "[main]" line before each deck; the last deck is the main deck.
/// </summary>
public sealed class LayoutGrid
{
    /// <summary>The code of an empty slot in the text; <see cref="Get"/> reports it as the eraser "X".</summary>
    public const string EmptyCode = ".";

    /// <summary>Every code a layout may hold, with the slot kind and the cabin of a seat.</summary>
    internal static readonly Dictionary<string, (LayoutCellKind Kind, string? Cabin)> Codes = new(StringComparer.OrdinalIgnoreCase)
    {
        [EmptyCode] = (LayoutCellKind.Empty, null),
        ["F"] = (LayoutCellKind.Seat, "first"),
        ["B"] = (LayoutCellKind.Seat, "business"),
        ["P"] = (LayoutCellKind.Seat, "premium"),
        ["E"] = (LayoutCellKind.Seat, "economy"),
        ["-"] = (LayoutCellKind.Aisle, null),
        ["K"] = (LayoutCellKind.Galley, null),
        ["T"] = (LayoutCellKind.Toilet, null),
        ["D"] = (LayoutCellKind.Door, null),
        ["EE"] = (LayoutCellKind.Exit, null),
        ["G"] = (LayoutCellKind.Jump, null),
        ["I"] = (LayoutCellKind.Intercom, null),
        ["BAR"] = (LayoutCellKind.Bar, null),
        ["S"] = (LayoutCellKind.Stairs, null),
        ["C"] = (LayoutCellKind.Cockpit, null),
    };

    private LayoutGrid(List<List<string[]>> decks) => Decks = decks;

    /// <summary>Deck by deck, the columns from nose to tail, each an array of lane codes.</summary>
    public List<List<string[]>> Decks { get; }

    public static LayoutGrid Blank(int lanes, int columns) => new([BlankDeck(lanes, columns)]);

    private static List<string[]> BlankDeck(int lanes, int columns)
        => Enumerable.Range(0, Math.Max(1, columns)).Select(_ => Fill(Math.Max(1, lanes))).ToList();

    private static string[] Fill(int lanes) => Enumerable.Repeat(EmptyCode, lanes).ToArray();

    /// <summary>Reads the text form. Unknown codes are kept as written (<see cref="LayoutLibrary.Validate"/> reports them).</summary>
    public static LayoutGrid FromText(string? text)
    {
        var decks = new List<(bool Main, List<string[]> Columns)>();
        List<string[]>? current = null;
        foreach (var raw in (text ?? "").Replace("\r", "").Split('\n'))
        {
            var line = raw.Trim();
            if (line.Length == 0 || line.StartsWith("#", StringComparison.Ordinal)) continue;
            if (line.StartsWith("[", StringComparison.Ordinal))
            {
                decks.Add((line.Equals("[main]", StringComparison.OrdinalIgnoreCase), current = new List<string[]>()));
                continue;
            }
            if (current == null) decks.Add((true, current = new List<string[]>()));
            current.Add(line.Split((char[]?)null, StringSplitOptions.RemoveEmptyEntries).Select(c => c.ToUpperInvariant()).ToArray());
        }
        // The main deck goes last, the way the editor numbers its decks.
        var ordered = decks.Where(d => !d.Main).Concat(decks.Where(d => d.Main).Take(1))
            .Concat(decks.Where(d => d.Main).Skip(1)).Select(d => d.Columns).Where(c => c.Count > 0).ToList();
        if (ordered.Count == 0) ordered.Add(BlankDeck(1, 1));
        // Short lines are padded, so every column of a deck has the deck's full width.
        foreach (var deck in ordered)
        {
            int lanes = deck.Max(c => c.Length);
            for (int i = 0; i < deck.Count; i++)
                if (deck[i].Length < lanes) deck[i] = deck[i].Concat(Fill(lanes - deck[i].Length)).ToArray();
        }
        return new LayoutGrid(ordered);
    }

    /// <summary>The text form; with <paramref name="legend"/> a comment naming the codes leads it.</summary>
    public string ToText(bool legend = true)
    {
        var sb = new StringBuilder();
        if (legend)
            sb.Append("# quadaTro cabin layout: one line per column from nose to tail, one code per lane\n")
              .Append("# F B P E seats, - aisle, K galley, T toilet, D door, EE exit, G crew seat, I intercom, BAR bar, S stairs, C cockpit, . empty\n");
        for (int d = 0; d < Decks.Count; d++)
        {
            sb.Append(d == Decks.Count - 1 ? "[main]\n" : "[upper]\n");
            foreach (var column in Decks[d]) sb.Append(string.Join(" ", column)).Append('\n');
        }
        return sb.ToString();
    }

    public string Get(int deck, int lane, int column)
    {
        var code = Decks[deck][column][lane];
        return code == EmptyCode ? "X" : code;
    }

    /// <summary>Puts a code in a slot; the eraser "X" empties it.</summary>
    public void Set(int deck, int lane, int column, string code)
        => Decks[deck][column][lane] = code == "X" ? EmptyCode : code;

    private int Lanes(int deck) => Decks[deck][0].Length;

    public void InsertColumn(int deck, int column) => Decks[deck].Insert(Math.Max(0, Math.Min(column, Decks[deck].Count)), Fill(Lanes(deck)));

    /// <summary>Removes one column; the last one stays.</summary>
    public void DeleteColumn(int deck, int column)
    {
        if (Decks[deck].Count > 1 && column >= 0 && column < Decks[deck].Count) Decks[deck].RemoveAt(column);
    }

    public void AddColumnAtEnd(int deck) => Decks[deck].Add(Fill(Lanes(deck)));

    public void RemoveColumnAtEnd(int deck) => DeleteColumn(deck, Decks[deck].Count - 1);

    /// <summary>Adds a lane on the far side of every column of the deck.</summary>
    public void AddLane(int deck)
    {
        for (int i = 0; i < Decks[deck].Count; i++) Decks[deck][i] = Decks[deck][i].Concat([EmptyCode]).ToArray();
    }

    /// <summary>Removes the far lane; the last one stays.</summary>
    public void RemoveLane(int deck)
    {
        if (Lanes(deck) < 2) return;
        for (int i = 0; i < Decks[deck].Count; i++) Decks[deck][i] = Decks[deck][i].Take(Decks[deck][i].Length - 1).ToArray();
    }

    /// <summary>Puts a blank upper deck in front: as wide as the main deck and a third as long.</summary>
    public void AddUpperDeck()
    {
        var main = Decks[Decks.Count - 1];
        Decks.Insert(0, BlankDeck(main[0].Length, Math.Max(4, main.Count / 3)));
    }

    /// <summary>Removes a deck; the last one stays.</summary>
    public void RemoveDeck(int deck)
    {
        if (Decks.Count > 1 && deck >= 0 && deck < Decks.Count) Decks.RemoveAt(deck);
    }

    public LayoutGrid Clone() => new(Decks.Select(d => d.Select(c => (string[])c.Clone()).ToList()).ToList());

    /// <summary>First, business, premium and economy seats, crew seats and doors, over every deck.</summary>
    public (int First, int Business, int Premium, int Economy, int Crew, int Doors) Count()
    {
        int Of(string code) => Decks.Sum(d => d.Sum(c => c.Count(x => x == code)));
        return (Of("F"), Of("B"), Of("P"), Of("E"), Of("G"), Of("D"));
    }
}
