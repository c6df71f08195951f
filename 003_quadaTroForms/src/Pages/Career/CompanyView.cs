using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using quadaTro.Controls;
using quadaTro.Core.Career;
using quadaTro.Core.Data;
using quadaTro.Core.I18n;
using quadaTro.Core.State;
using quadaTro.Functions.Career;

namespace quadaTro.Forms.Pages.Career;

/// <summary>
/// Accepted company: a narrow column carries the logo, company name/country
/// and four fields (code+hub, flights, routes, rating stars); beside it the
/// route filters, a compact map of every route in the current list, and the
/// company's flights below the map.
/// </summary>
public sealed class CompanyView : CareerView {

    private const int MaxRows = 400;  // huge companies otherwise freeze the list
    private readonly SkImage logo;
    private readonly KeyValueGrid info;
    private readonly SkLabel name, country;
    private readonly SkTextBox aircraft, dep, arr;
    private readonly MapView map;
    private readonly SkTable table;
    private readonly SkLabel count;
    private List<CareerFlight> flights = new();
    private List<CareerFlight> shown = new();
    private List<CareerFlight> lastMatched = new();
    private string? companyCode;
    private CareerFlight? selected;

    public CompanyView(CareerFunctions functions, CareerStore store) : base(functions, store) {
        // Company column: logo above the name/country, then code+hub /
        // flights / routes / stars beneath.
        logo = new SkImage { Placeholder = UiText.Raw("--") };
        name = new SkLabel { FontPx = 12, Dim = false, Wrap = true, Align = ContentAlignment.MiddleCenter };
        country = new SkLabel { FontPx = 10, Wrap = true, Align = ContentAlignment.MiddleCenter };
        info = Grid(1, "career.companyCodeHub", "career.flights", "career.routes", "career.airlineStars");
        info.StretchRows = true;
        var infoCol = new Flex { Gap = 4 };
        infoCol.Add(logo, FlexSize.Px(64));
        infoCol.Add(name, FlexSize.Content);
        infoCol.Add(country, FlexSize.Content);
        infoCol.Add(info, FlexSize.Fill());

        // Filters on one row above the map.
        aircraft = new SkTextBox { Placeholder = "career.aircraft", UpperCase = true };
        dep = new SkTextBox { Placeholder = UiText.Raw("DEP"), UpperCase = true };
        arr = new SkTextBox { Placeholder = UiText.Raw("ARR"), UpperCase = true };
        foreach (var box in new[] { aircraft, dep, arr }) box.TextChanged += (_, _) => Filter();
        var filterRow = new Flex { Horizontal = true, Gap = 6 };
        filterRow.Add(aircraft, FlexSize.Fill());
        filterRow.Add(dep, FlexSize.Fill());
        filterRow.Add(arr, FlexSize.Fill());

        // Compact map view.
        map = new MapView { Compact = true };

        // Company flight list below the map.
        table = new SkTable { SelectableRows = true };
        table.SetColumns(
            new SkColumn("career.flightNo", -1),
            new SkColumn("career.route", 0),                     // absorbs the spare width
            new SkColumn("career.distance", -1, align: ContentAlignment.MiddleRight),
            new SkColumn("career.aircraft", -1, align: ContentAlignment.MiddleCenter));
        // Clicking a company row pins the map to that route; clicking again
        // (or the empty area below the rows) shows the whole list.
        table.RowSelected += row => {
            // Indices outside the shown rows, such as the empty area below them, count as no row
            // and clear the selection.
            var clicked = row is >= 0 && row < shown.Count ? shown[row] : null;
            // Clicking the selected flight again toggles it off; comparison is by reference, not
            // value.
            selected = ReferenceEquals(clicked, selected) ? null : clicked;
            if (selected == null) table.SelectedRow = -1;
            DrawMap();
        };
        count = Ui.Muted(UiText.Raw(""), 10);
        var companyList = new ScrollStack { Gap = 0 };
        companyList.Add(table, FlexSize.Content);                              // Content -> scrolls when rows overflow
        var right = new Flex { Gap = 4 };
        right.Add(count, FlexSize.Content);
        right.Add(companyList, FlexSize.Fill());

        // Filter boxes above the map, the company's flights below it.
        var bottom = new Flex { Gap = 4 };
        bottom.Add(filterRow, FlexSize.Px(26));
        bottom.Add(map, FlexSize.Fill());
        bottom.Add(right, FlexSize.Fill());

        var top = new Flex { Horizontal = true, Gap = 4 };
        top.Add(new SkPanel { Title = "career.company", Content = infoCol }, FlexSize.Px(150));
        var routesPanel = new SkPanel { Title = "career.routes", Content = bottom };
        top.Add(routesPanel, FlexSize.Fill());
        Add(top, FlexSize.Fill());
    }

    public override void Show(CareerState s) {
        var offer = s?.ActiveCompanyOffer;
        logo.Load(AirlineLogos.Find(offer?.Code));
        // Rebuild only when the company code differs, so routine refreshes keep the filters, list
        // and selection. A null offer after a company also counts as a change and empties the
        // list.
        if (offer?.Code != companyCode) {
            // Company changed: list is rebuilt, route selection resets.
            companyCode = offer?.Code;
            // Sorted by distance, then flight number, so the row order stays stable between
            // refreshes.
            flights = Functions.Data.FlightsOf(companyCode ?? "")
                .OrderBy(f => f.DistanceNm).ThenBy(f => f.FlightNumber).ToList();
            selected = null;
            Filter();
        }
        name.Text = offer == null || offer.Name.Length == 0 ? "career.notEmployed" : UiText.Raw(offer.Name);
        country.Text = UiText.Raw(offer?.Country ?? "");
        info.Set("career.companyCodeHub", (offer?.Code ?? "--") + " / " + (s?.HomeBase ?? "--"));
        info.Set("career.flights", flights.Count.ToString(Inv));
        // Routes are distinct departure+arrival concatenations, so the two directions of a pair
        // count as two routes.
        info.Set("career.routes", flights.Select(f => f.Departure + f.Arrival).Distinct().Count().ToString(Inv));
        info.Set("career.airlineStars", Stars(offer?.Tier ?? 0) + "  " + (offer?.Tier ?? 0) + " / 5");
    }

    /// <summary>
    /// Upper-cases, then strips everything but A-Z and 0-9, so "b737-800" becomes "B737800"; null
    /// gives an empty string.
    /// </summary>
    private static string Norm(string s) => System.Text.RegularExpressions.Regex.Replace((s ?? "").ToUpperInvariant(), "[^A-Z0-9]", "");

    /// <summary>
    /// Rebuilds the list rows and redraws the map from the three filter
    /// boxes (aircraft, departure, arrival).
    /// </summary>
    private void Filter() {
        var ac = Norm(aircraft.Text);  // boxes are uppercase already
        var d = Norm(dep.Text);
        var r = Norm(arr.Text);
        // Empty filters match everything. The aircraft type is normalised like the box text, while
        // departure and arrival are compared as stored, so they match only when already upper-case
        // letters and digits.
        var matched = flights.Where(f => (ac.Length == 0 || Norm(f.AircraftType).Contains(ac)) &&
                                         (d.Length == 0 || f.Departure.Contains(d)) &&
                                         (r.Length == 0 || f.Arrival.Contains(r))).ToList();
        // Only the first MaxRows go to the table, but the count and the map use the full match, so
        // both can show more than the list.
        shown = matched.Take(MaxRows).ToList();
        // The text is built lazily through Tr, so a language switch re-renders it; the suffix
        // appears only when rows were cut, e.g. 612 matched, 400 shown.
        count.Text = UiText.From(() => Tr.T("career.flights") + " " + matched.Count + (matched.Count > shown.Count ? "  (" + Tr.F("career.company.firstRows", ("value", shown.Count)) + ")" : ""));
        table.SetRows(shown.Select(f => new[] {
            SkCell.Of(f.FlightNumber.Length > 0 ? f.FlightNumber : Tr.T("career.unnamedFlight")),
            SkCell.Of(f.Departure + " -> " + f.Arrival),
            SkCell.Of(Nm((int)Math.Round(f.DistanceNm))),
            SkCell.Of(f.AircraftType)}));
        // Selection survives refiltering only while the flight is still among the visible rows;
        // past MaxRows it is dropped even if it still matches.
        if (selected != null && !shown.Contains(selected)) selected = null;  // filtered out of the list
        // Row index is looked up again because filtering shifts positions, e.g. a flight at row 7
        // may now sit at row 2.
        table.SelectedRow = selected == null ? -1 : shown.IndexOf(selected);
        DrawMap(matched);
        // The panel grows with its content, so a new row count needs a fresh measure.
        InvalidateMeasure();  // rows changed -> panel (which grows with its content) re-measure
    }

    /// <summary>
    /// Redraws the map from the airports the matching flights connect. Passed
    /// a matching list (Filter), it's remembered; selection alone just redraws
    /// the remembered set.
    /// </summary>
    private void DrawMap(List<CareerFlight>? matched = null) {
        // Selection changes call without a list, so the last filtered set is reused; without
        // remembering it a click would redraw an empty or stale network.
        if (matched != null) lastMatched = matched;
        var pins = new Dictionary<string, MapView.Pin?>(StringComparer.OrdinalIgnoreCase);
        // Lookups are cached per call, including misses: an unknown airport stores null once and
        // is not queried again while this network is built.
        MapView.Pin? pin(string icao) => pins.TryGetValue(icao, out var cached) ? cached
            : pins[icao] = Functions.Airport(icao) is { } a ? new MapView.Pin(a.Latitude, a.Longitude, icao) : null;
        // One map line per distinct departure|arrival pair; duplicates are dropped, so the
        // highlight flag is true for every flight sharing the selected flight's endpoints, not
        // just the selected one.
        var network = lastMatched.GroupBy(f => f.Departure + "|" + f.Arrival).Select(g => g.First())
            .Select(f => (pin(f.Departure), pin(f.Arrival), selected != null && f.Departure == selected.Departure && f.Arrival == selected.Arrival)).ToList();
        map.ShowNetwork(network);
    }
}
