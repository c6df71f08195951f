using System.Collections.Generic;
using System.Linq;
using quadaTro.Core.Cabin.Passengers;
using Xunit;

namespace quadaTro.Tests.Cabin;

[Collection("License")]
public sealed class ManifestTests
{
    private static CabinSetup Setup(int passengers, int protocol = 0) => new()
    {
        Flight = "CCA981", Airline = "CCA", OriginIcao = "ZBAA", ArrivalIcao = "KJFK", AircraftCode = "A320",
        Passengers = passengers, Baggage = 2000, Protocol = protocol, International = true,
    };

    [Fact]
    public void A_manifest_seats_everyone_in_the_layout_and_is_the_same_every_time()
    {
        using var scope = new CabinScope();
        var setup = Setup(120);
        var list = ManifestBuilder.Build(setup, "ZBAA", "KJFK");
        var seats = LayoutLibrary.Parse(setup).SeatCells().ToDictionary(c => c.Label, c => c.Cabin);
        Assert.Equal(120, list.Count);
        Assert.Equal(120, list.Select(p => p.Seat).Distinct().Count());
        Assert.All(list, p => Assert.Equal(seats[p.Seat], p.Cabin));
        // 12 of 174 seats are business: 120 passengers put 8 there.
        Assert.Equal(8, list.Count(p => p.Cabin == "business"));
        Assert.Equal(list.Select(p => p.Name + p.Seat), ManifestBuilder.Build(setup, "ZBAA", "KJFK").Select(p => p.Name + p.Seat));
        Assert.True(list.Where(p => p.Checked > 0).Sum(p => p.CheckedKg) <= 2000);
    }

    [Fact]
    public void More_passengers_than_seats_fill_the_aircraft_and_no_more()
    {
        using var scope = new CabinScope();
        var list = ManifestBuilder.Build(Setup(500), "ZBAA", "KJFK");
        Assert.Equal(LayoutLibrary.Parse(Setup(500)).Seats(), list.Count);
    }

    [Theory]
    [InlineData(1, true)]
    [InlineData(2, false)]
    public void Boarding_goes_by_row_with_help_first_and_parties_together(int protocol, bool frontFirst)
    {
        using var scope = new CabinScope();
        var list = ManifestBuilder.Build(Setup(150, protocol), "ZBAA", "KJFK");
        var queue = list.OrderBy(p => p.BoardingOrder).ToList();
        int priority = queue.TakeWhile(p => list.Any(x => x.Party == p.Party && x.Ptc is "WCHR" or "UNMIN")).Count();
        var rows = queue.Skip(priority).Select(p => list.First(x => x.Party == p.Party)).Select(p => int.Parse(new string(p.Seat.TakeWhile(char.IsDigit).ToArray()))).ToList();
        Assert.Equal(frontFirst ? rows.OrderBy(r => r) : rows.OrderByDescending(r => r), rows);
        // A party's members board one after another.
        foreach (var party in list.GroupBy(p => p.Party))
        {
            var places = party.Select(p => p.BoardingOrder).OrderBy(o => o).ToList();
            Assert.Equal(places.Count - 1, places.Last() - places.First());
        }
    }

    [Fact]
    public void Setup_preferences_and_catalogue_survive_between_flights()
    {
        using var scope = new CabinScope();
        var setup = new CabinSetup();
        setup.ApplyTier(2);
        setup.Protocol = 3;
        CabinManifest.Catalog.Add(new CabinProduct { Name = "Tea", Price = 2.5m, Stock = 9 });
        CabinSetupStore.Save(setup);
        CabinManifest.Catalog.RemoveAt(CabinManifest.Catalog.Count - 1);

        var again = new CabinSetup { Flight = "X1" };
        CabinSetupStore.Load(again);
        Assert.Equal((2, 3, 3, 3), (again.Tier, again.Protocol, again.Wifi, again.Menus["business"].Drinks));
        Assert.Equal("X1", again.Flight);
        Assert.Equal(2.5m, CabinManifest.Catalog.Last().Price);
        CabinManifest.Catalog.RemoveAt(CabinManifest.Catalog.Count - 1);
    }
}
