using System.Linq;
using quadaTro.Core.Cabin.Passengers;
using quadaTro.Core.I18n;
using Xunit;

namespace quadaTro.Tests.Cabin;

[Collection("License")]
public sealed class LayoutTests
{
    [Fact]
    public void Editing_and_saving_a_custom_layout_puts_it_in_the_library()
    {
        using var scope = new CabinScope();
        // The editor's quick generator, then a stroke of business seats and a removed column.
        var grid = LayoutGrid.FromText(LayoutCatalog.Generate(new LayoutCatalog.Spec
        {
            Icao = "A320", Name = "Mine",
            Decks = [new LayoutCatalog.DeckSpec { WidePattern = "3-3", Doors = 2, ExitRows = [12], Zones = [new("B", 1, 3, "2-2"), new("E", 4, 20, "3-3")] }],
        }));
        var before = grid.Count();
        Assert.Equal((0, 12, 0, 120, 4, 4), before);
        grid.Set(0, 0, grid.Decks[0].Count - 4, "X");
        grid.AddLane(0);
        grid.RemoveLane(0);
        var text = grid.ToText(false);
        Assert.Null(LayoutLibrary.Validate(text));

        Assert.False(LayoutLibrary.CustomExists("A320", "Mine"));
        var saved = LayoutLibrary.SaveCustom("a320", "Mine", text);
        Assert.True(LayoutLibrary.CustomExists("A320", "Mine"));
        Assert.Equal(LayoutSource.Custom, saved.Source);
        Assert.Equal("A320 · Mine", saved.Display);
        Assert.Contains(LayoutLibrary.For("A20N"), e => e.Key == saved.Key);
        Assert.Equal(text, LayoutLibrary.Text(saved));
        // Saving an edit under a new name renames the file rather than copying it.
        var renamed = LayoutLibrary.SaveCustom("A320", "Mine 2", text, saved);
        Assert.False(LayoutLibrary.CustomExists("A320", "Mine"));
        LayoutLibrary.Delete(renamed);
        Assert.DoesNotContain(LayoutLibrary.All(), e => e.Source == LayoutSource.Custom);
    }

    [Fact]
    public void Layout_text_numbers_rows_seats_and_doors()
    {
        var parsed = CabinLayoutText.Parse("[main]\nD G - G D\nB B - B B\nEE . - . EE\nE E - E E\nD . - . D\n");
        var deck = Assert.Single(parsed.Decks);
        Assert.Equal(new[] { "1A", "1B", "1C", "1D", "2A", "2B", "2C", "2D" }, parsed.SeatCells().Select(c => c.Label));
        Assert.Equal("2", deck.RowLabels[3]);
        Assert.Equal(new[] { "1L", "1R", "2L", "2R" }, deck.Cells.Where(c => c.Kind == LayoutCellKind.Door).Select(c => c.Label));
        Assert.Equal(4, parsed.Seats("business"));
        Assert.Equal(2, parsed.CrewSeats);
    }

    [Theory]
    [InlineData("", "pax.layout.invalid.empty")]
    [InlineData("E E Q E", "pax.layout.invalid.code")]
    [InlineData("D - D\nK - T", "pax.layout.invalid.noSeats")]
    public void Validate_names_what_is_wrong(string text, string key)
        => Assert.Equal(Tr.F(key, ("code", "Q"), ("line", 1)), LayoutLibrary.Validate(text));

    [Fact]
    public void Without_any_layout_files_an_aircraft_gets_the_standard_layout()
    {
        using var scope = new CabinScope();
        var setup = new CabinSetup { AircraftCode = "B77W" };
        var entry = LayoutLibrary.Resolve(setup);
        Assert.Equal(LayoutSource.Builtin, entry.Source);
        Assert.Equal(3, LayoutLibrary.Parse(setup).Decks[0].Cells.Where(c => c.Kind == LayoutCellKind.Seat).Select(c => c.Cabin).Distinct().Count());
    }
}
