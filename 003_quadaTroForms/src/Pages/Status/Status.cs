/*
 * Builds the status page as a scrolling stack of panels (connection, aircraft identity, engines
 * and APU, flight data, position, other parameters) and fills them from the `AircraftStore`'s
 * current `FlightStatus`. `Show` runs once at construction, again on each activation, and on every
 * `Status` change while the page is active. It writes identity and the support note, rebuilds the
 * engine rows, sets the three key/value grids by key, then refreshes the connection row. A
 * one-second timer, running only between activation and deactivation, keeps the connection row
 * current on its own. `SampleData` holds constant, already formatted sample strings for the same
 * fields.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using quadaTro.Controls;
using quadaTro.Core.Aircraft;
using quadaTro.Core.Gsx;
using quadaTro.Core.I18n;
using quadaTro.Core.Sim;
using quadaTro.Core.State;
using ContentAlignment = System.Drawing.ContentAlignment;

namespace quadaTro.Forms.Pages.Status;

internal static class SampleData
{
    public const string AircraftType    = "A20N",   Manufacturer = "Airbus",
        // [DESIGN] Mock
        AircraftName    = "Airbus A320neo (FlyByWire)", Creator = "FlyByWire Simulations",
        GroundSpeed     = "452 kt", Airspeed = "276 kt",  TrueAirspeed = "458 kt",
        VerticalSpeed   = "-12 fpm", Altitude = "35,000 ft", RadioAltitude = "34,812 ft",
        Pitch           = "2.4°",   Bank     = "-0.3°",   Sideslip = "0.1°", GForce = "1.00",
        GroundState     = "AIR",    GlideSlopeAngle = "--",
        Latitude        = "34.52°", Longitude = "118.77°",
        WindSpeedDirection = "86 kt / 275°", TrueHeading = "336°", MagneticHeading = "341°",
        MagneticVariation = "-5.4°", NearbyAirport = "ZSXZ", NearbyRunway = "10",
        RunwayLatitude  = "34.29°", RunwayLongitude = "117.16°", RunwayAltitude = "115 ft", Pressure = "1013.2",
        ApuState        = "OFF",    ApuN = "0.0 %", Flaps = "UP", Autopilot = "ON", LandingGear = "UP",
        GsxState        = "--",     PaxPercent = "100 %", CargoPercent = "100 %", Spoilers = "RET", Chocks = "OFF",
        Gpu             = "OFF",    LeftDoor = "CLOSED", RightDoor = "CLOSED", CargoDoor = "CLOSED";

    // [DESIGN] Mock engine rows for N1/N2
    public static readonly string[] N1  = ["84.6 %", "84.4 %", "--", "--"], N2 = ["93.1 %", "92.9 %", "--", "--"];
    /// <summary>
    /// Matches the two real entries at the start of `N1` and `N2`; the other two slots hold "--".
    /// </summary>
    public const int EngineCount = 2;
}

/// <summary>StatusPage — aircraft and flight status information.</summary>
[Page("status", "status", 11, Icon = "PulseOutline", Free = true)]
public sealed class StatusPage : PageBase
{
    private readonly AircraftStore store;
    private readonly SkScreen type, manufacturer, creator, name;
    private readonly SkLabel supportNote;
    private readonly SkTable engines;
    private readonly KeyValueGrid flight, position, other, connection;
    private readonly IGsxState gsx;
    private readonly ISimHost sim;
    private readonly FeatureStatusStore features;
    /// <summary>
    /// A WinForms timer raises `Tick` on the UI thread, so the handler can touch controls directly.
    /// It is started and stopped only by activation.
    /// </summary>
    private readonly System.Windows.Forms.Timer connectionTimer = new() { Interval = 1000 };
    /// <summary>
    /// Set by `OnActivated` and cleared by `OnDeactivated`; `OnStoreChanged` drops updates while it
    /// is false.
    /// </summary>
    private bool active;
    /// <summary>
    /// -1 means no columns have been built yet. The first `ShowEngines` sets it to 4, so the column
    /// layout is built exactly once.
    /// </summary>
    private int engineColumns = -1;

    public StatusPage(AircraftStore store, IGsxState gsx, ISimHost sim, FeatureStatusStore features)
    {
        this.store = store;
        this.gsx = gsx;
        this.sim = sim;
        this.features = features;
        type = Screen("type");
        manufacturer = Screen("manufacturer");
        creator = Screen("creator");
        name = Screen("name");

        var top = new Flex { Horizontal = true, Gap = 4 };
        // Fill weights 2:2:3:4 split the row, so the name box gets 4/11 of the width and type and
        // manufacturer get 2/11 each.
        top.Add(type, FlexSize.Fill(2)).Add(manufacturer, FlexSize.Fill(2))
           .Add(creator, FlexSize.Fill(3)).Add(name, FlexSize.Fill(4));
        supportNote = new SkLabel { FontPx = 10f, Wrap = true, Visible = false };
        Flex identity = new() { Gap = 4 };
        // The identity row is fixed at 38 px, while the support note takes only the height its
        // wrapped text needs.
        identity.Add(top, FlexSize.Px(38)).Add(supportNote, FlexSize.Content);
        engines = new SkTable();

        Flex upper = new() { Gap = 4 };
        _ = upper
            .Add(new SkPanel { Title = (UiText)"aircraftInfo", Content = identity }, FlexSize.Content)
            .Add(new SkPanel { Title = (UiText)"engineApu", Content = engines }, FlexSize.Content);

        flight = Grid("groundSpeed", "airSpeed", "trueAirSpeed", "verticalSpeed", "altitude",
            "radioAltitude", "pitch", "bank", "sideslip", "gForce", "groundState", "glideSlopeAngle");
        position = Grid("latitude", "longitude", "wswd", "trueHeading", "magneticHeading",
            "magneticVariation", "nearbyAirport", "nearbyRunway", "runwayLatitude",
            "runwayLongitude", "runwayAltitude", "pressure");
        other = Grid("flaps", "autopilot", "landingGear", "gsxState", "paxPercent", "cargoPercent",
            "spoilers", "chocks", "status.gpu", "leftDoor", "rightDoor", "cargoDoor");
        // The keys "sim", "simconnect", "gsx" and "raas" must match the keys used by
        // `ShowConnection`, since values are set by key.
        connection = new KeyValueGrid { Columns = 4 };
        connection.Add("sim", (UiText)"c2g.status.simulator", "--");
        connection.Add("simconnect", (UiText)"c2g.status.simconnect", "--");
        connection.Add("gsx", (UiText)"c2g.status.gsx", "--");
        connection.Add("raas", UiText.Raw("RAAS"), "--");

        ScrollStack page = new() { Gap = 4 };
        _ = page
            .Add(new SkPanel { Title = (UiText)"status.connection", Content = connection }, FlexSize.Content)
            .Add(upper, FlexSize.Content)
            .Add(new SkPanel { Title = (UiText)"flightData", Content = flight }, FlexSize.Content)
            .Add(new SkPanel { Title = (UiText)"positionEnvironment", Content = position }, FlexSize.Content)
            .Add(new SkPanel { Title = (UiText)"otherParameters", Content = other }, FlexSize.Content);
        Content = page;

        // Each tick refreshes only the connection row, not the full status.
        connectionTimer.Tick += (_, _) => ShowConnection();
        store.PropertyChanged += OnStoreChanged;
        // Fills the panels before the first activation so the page never shows only placeholders
        // once data exists.
        Show(store.Status);
    }

    public override void OnActivated()
    {
        base.OnActivated();
        active = true;
        // Status changes that arrive while inactive are ignored, so activation redraws from the
        // latest store state.
        Show(store.Status);
        connectionTimer.Start();
    }

    public override void OnDeactivated()
    {
        base.OnDeactivated();
        active = false;
        connectionTimer.Stop();
    }

    // Refresh only while the page is visible.
    private void OnStoreChanged(object? sender, PropertyChangedEventArgs e)
    {
        // Changes to any other store property are ignored.
        if (active && e.PropertyName == nameof(AircraftStore.Status)) Show(store.Status);
    }

    private void Show(FlightStatus s)
    {
        type.Text = UiText.Raw(s.AircraftType);
        manufacturer.Text = UiText.Raw(s.Manufacturer);
        creator.Text = UiText.Raw(s.Creator);
        name.Text = UiText.Raw(s.AircraftName);
        // The support lock is read from the store's identity systems, not from the `FlightStatus`
        // passed in. Any value other than `None` shows a note: `PermanentOnly` gets its own text,
        // and every other value gets the subscription text.
        AircraftSupportLock lockState = store.Systems.Identity.SupportLock;
        bool show = lockState != AircraftSupportLock.None;
        if (show)
            supportNote.Text = (UiText)(lockState == AircraftSupportLock.PermanentOnly
                ? "status.aircraft.permanentOnly"
                : "status.aircraft.subscriptionOnly");
        // Layout is re-measured only when visibility flips, because showing or hiding the note
        // changes the panel height. A text-only change does not trigger it here.
        if (supportNote.Visible != show)
        {
            supportNote.Visible = show;
            InvalidateMeasure();
        }
        ShowEngines(s);
        Set(flight, ("groundSpeed", s.GroundSpeed), ("airSpeed", s.Airspeed), ("trueAirSpeed", s.TrueAirspeed),
            ("verticalSpeed", s.VerticalSpeed), ("altitude", s.Altitude), ("radioAltitude", s.RadioAltitude),
            ("pitch", s.Pitch), ("bank", s.Bank), ("sideslip", s.Sideslip), ("gForce", s.GForce),
            ("groundState", s.GroundState), ("glideSlopeAngle", s.GlideSlopeAngle));
        Set(position, ("latitude", s.Latitude), ("longitude", s.Longitude), ("wswd", s.Wind),
            ("trueHeading", s.TrueHeading), ("magneticHeading", s.MagneticHeading), ("magneticVariation", s.MagneticVariation),
            ("nearbyAirport", s.NearbyAirport), ("nearbyRunway", s.NearbyRunway), ("runwayLatitude", s.RunwayLatitude),
            ("runwayLongitude", s.RunwayLongitude), ("runwayAltitude", s.RunwayAltitude), ("pressure", s.Pressure));
        Set(other, ("flaps", s.Flaps), ("autopilot", s.Autopilot), ("landingGear", s.LandingGear), ("gsxState", s.GsxState),
            ("paxPercent", s.PaxPercent), ("cargoPercent", s.CargoPercent), ("spoilers", s.Spoilers), ("chocks", s.Chocks),
            ("status.gpu", s.Gpu), ("leftDoor", s.LeftDoor), ("rightDoor", s.RightDoor), ("cargoDoor", s.CargoDoor));
        // Refreshing the connection here too keeps it current between timer ticks and while the
        // timer is stopped.
        ShowConnection();
    }

    private void ShowConnection()
    {
        bool simConnected = sim.State == SimConnectionState.Connected;
        // When connected but the sim reports no name, "MSFS 2024" is shown instead.
        connection.Set("sim", simConnected
            ? string.IsNullOrEmpty(sim.SimName) ? "MSFS 2024" : sim.SimName
            : Tr.T("c2g.status.notDetected"));
        connection.Set("simconnect", Tr.T(simConnected ? "c2g.status.connected" : "c2g.status.disconnected"));
        // If the link is not `Detected`, a `Requested` link shows the not-started text and
        // anything else shows not detected. If it is detected, only an explicit false for
        // `GsxRunning` shows idle; any other value shows detected.
        connection.Set("gsx", gsx.Link != GsxLinkState.Detected
            ? Tr.T(gsx.Link == GsxLinkState.Requested ? "c2g.settings.linkNotStarted" : "c2g.status.notDetected")
            : Tr.T(gsx.GsxRunning == false ? "c2g.settings.linkGsxIdle" : "c2g.status.detected"));
        string raasState = features.Raas.State;
        // The translation key is built from the lower-cased state, e.g. "Connected" becomes
        // "shell.raas.connected". A null or empty state falls back to "shell.raas.notconnected".
        connection.Set("raas", Tr.T("shell.raas." + (string.IsNullOrEmpty(raasState)
            ? "notconnected" : raasState.ToLowerInvariant())));
    }

    /// <summary>Real engines fill their cells; the rest stay "--". <c>[DESIGN]</c></summary>
    private void ShowEngines(FlightStatus s)
    {
        // Clamps the engine count to 1..4, e.g. 0 becomes 1 and 6 becomes 4.
        int real = Math.Max(1, Math.Min(4, s.EngineCount));
        // The table always has four engine columns whatever the count; only the cell contents
        // depend on `real`.
        if (4 != engineColumns)
        {
            engineColumns = 4;
            // A blank-titled label column fixed at 36 px, followed by four engine columns and an
            // APU column.
            var cols = new List<SkColumn> { new(UiText.Raw(""), 36f, ContentAlignment.MiddleLeft) };
            for (int i = 0; i < 4; i++) cols.Add(new SkColumn((UiText)("engine" + (i + 1)), 0f, ContentAlignment.MiddleCenter));
            cols.Add(new SkColumn((UiText)"status.apu", 0f, ContentAlignment.MiddleCenter));
            engines.SetColumns([.. cols]);
        }
        // Two rows, N1 and N2; the APU column gets `s.Apu` on the N1 row and `s.ApuRpm` on the N2
        // row.
        engines.SetRows([
            EngineRow("N1", s.N1, s.Apu, real),
            EngineRow("N2", s.N2, s.ApuRpm, real),
        ]);
    }

    private static SkCell[] EngineRow(string label, string[] values, string apu, int real)
    {
        var cells = new List<SkCell> { SkCell.Of(label) };
        // A cell shows a value only when its index is below both `real` and the array length. With
        // `real` = 2 and four values, engines 3 and 4 show "--"; with `real` = 4 and two values,
        // they do too.
        for (int i = 0; i < 4; i++) cells.Add(SkCell.Of(i < real && i < values.Length ? values[i] : "--"));
        cells.Add(SkCell.Of(apu));
        return [.. cells];
    }

    /// <summary>
    /// The caption is a translation key, and the text starts as the raw placeholder "--" until
    /// `Show` sets it.
    /// </summary>
    private static SkScreen Screen(string captionKey) =>
        new() { Caption = (UiText)captionKey, Text = UiText.Raw("--"), FontPx = 12f, CaptionPx = 9f };

    /// <summary>
    /// Six columns per grid; each key is both the cell's lookup key and its caption.
    /// </summary>
    private static KeyValueGrid Grid(params string[] keys)
    {
        var g = new KeyValueGrid { Columns = 6 };
        // i18n keys double as captions.
        foreach (string k in keys) g.Add(k, (UiText)k, "--");
        return g;
    }

    /// <summary>
    /// Values are written by key, so the keys here must be the same strings passed to `Grid` for
    /// that grid.
    /// </summary>
    private static void Set(KeyValueGrid grid, params (string Key, string Value)[] cells)
    { foreach ((string key, string value) in cells) grid.Set(key, value); }
}
