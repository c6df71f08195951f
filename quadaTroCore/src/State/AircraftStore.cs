using System.Globalization;
using CommunityToolkit.Mvvm.ComponentModel;
using quadaTro.Core.Aircraft;
using quadaTro.Core.Apron;
using quadaTro.Core.Gsx;
using quadaTro.Core.Nav;
using quadaTro.Core.Sim;

namespace quadaTro.Core.State;

/// <summary>
/// The loaded aircraft: the Status page's rows fed from the simulator, and what is known of its
/// systems. PropertyChanged comes on the UI thread.
/// </summary>
public sealed class AircraftStore : ObservableObject, IAircraftSystems
{
    private static readonly CultureInfo Inv = CultureInfo.InvariantCulture;
    private const string None = FlightStatus.None;

    private readonly INavData? nav;
    /// <summary>Asked for on each feed: the GSX state reads the simulator host, which feeds this store.</summary>
    private readonly Func<IGsxState>? gsx;
    private FlightStatus status = FlightStatus.Empty;
    private AircraftSystems systems = AircraftSystems.Empty;

    public FlightStatus Status { get => status; private set => SetProperty(ref status, value); }

    public AircraftSystems Systems { get => systems; set => SetProperty(ref systems, value ?? AircraftSystems.Empty); }

    AircraftSystems IAircraftSystems.Current => Systems;

    public AircraftStore(INavData? nav = null, Func<IGsxState>? gsx = null)
    {
        this.nav = nav;
        this.gsx = gsx;
    }

    internal void Feed(SimHost sim)
    {
        // Var registers a name on first use, and the host requests it on a later pump, so a new
        // name shows None for at least one feed.
        double? V(string name) => sim.Var(name) is { HasValue: true } v ? v.Value : null;
        string F(string name, string format, string unit = "")
            => V(name) is { } x ? x.ToString(format, Inv) + unit : None;
        string Flag(string name, string on, string off) => V(name) is { } x ? x != 0 ? on : off : None;
        string Door(int index) => Flag($"S:EXIT OPEN:{index}|percent", "OPEN", "CLOSED");

        // 0 when the engine count is unknown, which leaves the N1 and N2 arrays empty.
        var engines = (int)(V("S:NUMBER OF ENGINES|number") ?? 0);
        // Clamped to 0–4 rows: six engines show four, and a negative count shows none.
        string[] Engines(string var)
            => Enumerable.Range(1, Math.Max(0, Math.Min(4, engines))).Select(i => F($"S:{var}:{i}|percent", "0.0", " %")).ToArray();
        var wind = V("S:AMBIENT WIND VELOCITY|knots") is { } speed && V("S:AMBIENT WIND DIRECTION|degrees") is { } from
            ? speed.ToString("0", Inv) + " kt / " + from.ToString("0", Inv) + "°" : None;
        // Handle index 0 shows UP; any other index shows its number.
        var flaps = V("S:FLAPS HANDLE INDEX|number") is { } f ? f == 0 ? "UP" : f.ToString("0", Inv) : None;
        // Extended wins over armed; with the handle at 0, an unknown armed value shows RET.
        var spoilers = V("S:SPOILERS HANDLE POSITION|percent") is { } sp
            ? sp > 0 ? "EXT" : V("S:SPOILERS ARMED|Bool") is > 0 ? "ARM" : "RET" : None;
        // A zero or negative angle shows None.
        var glideSlope = V("S:NAV RAW GLIDE SLOPE:1|degrees") is { } g && g > 0 ? g.ToString("0.0", Inv) + "°" : None;
        var pitch = V("S:PLANE PITCH DEGREES|degrees") is { } p ? (-p).ToString("0.0", Inv) + "°" : None;
        // Names are matched exactly, unit included, so "degree" and "degrees" are separate
        // requests.
        var nearby = nav != null && V("S:PLANE LATITUDE|degree") is { } lat && V("S:PLANE LONGITUDE|degree") is { } lon ? Nearby(nav, lat, lon) : null;
        var runway = nearby?.Runway;
        // Without a detected GSX link, all GSX rows show None.
        var services = gsx?.Invoke() is { Link: GsxLinkState.Detected } link ? link.Current : null;
        var performing = GsxState.Services.Where(x => services?.Service(x.Id)?.StateRaw == (int)GsxCore.ServiceState.Performing).Select(x => x.Id).ToList();
        // GSX counts the passengers and the cargo on and off.
        var pax = V("L:FSDT_GSX_NUMPASSENGERS|number");
        // A missing deboarding total counts as 0: 120 boarded, 20 deboarded and 150 passengers
        // give 100 / 150 × 100 = 67 %.
        var paxAboard = V("L:FSDT_GSX_NUMPASSENGERS_BOARDING_TOTAL|number") - (V("L:FSDT_GSX_NUMPASSENGERS_DEBOARDING_TOTAL|number") ?? 0);
        // Boarded minus deboarded cargo percent: 100 − 40 shows 60 %.
        var cargoAboard = V("L:FSDT_GSX_BOARDING_CARGO_PERCENT|number") - (V("L:FSDT_GSX_DEBOARDING_CARGO_PERCENT|number") ?? 0);

        Status = new FlightStatus
        {
            AircraftType = Text(sim.AtcModel),
            Manufacturer = Text(sim.AtcType),
            AircraftName = Text(sim.AircraftTitle),
            GroundSpeed = F("S:GROUND VELOCITY|knots", "#,0", " kt"),
            Airspeed = F("S:AIRSPEED INDICATED|knots", "#,0", " kt"),
            TrueAirspeed = F("S:AIRSPEED TRUE|knots", "#,0", " kt"),
            VerticalSpeed = F("S:VERTICAL SPEED|feet per minute", "#,0", " fpm"),
            Altitude = F("S:INDICATED ALTITUDE|feet", "#,0", " ft"),
            RadioAltitude = F("S:PLANE ALT ABOVE GROUND|feet", "#,0", " ft"),
            Pitch = pitch,
            Bank = F("S:PLANE BANK DEGREES|degrees", "0.0", "°"),
            Sideslip = F("S:INCIDENCE BETA|degrees", "0.0", "°"),
            GForce = F("S:G FORCE|GForce", "0.00"),
            GroundState = Flag("S:SIM ON GROUND|Bool", "GROUND", "AIR"),
            GlideSlopeAngle = glideSlope,
            Latitude = F("S:PLANE LATITUDE|degree", "0.00", "°"),
            Longitude = F("S:PLANE LONGITUDE|degree", "0.00", "°"),
            Wind = wind,
            TrueHeading = F("S:PLANE HEADING DEGREES TRUE|degree", "0", "°"),
            MagneticHeading = F("S:PLANE HEADING DEGREES MAGNETIC|degrees", "0", "°"),
            MagneticVariation = F("S:MAGVAR|degrees", "0.0", "°"),
            NearbyAirport = nearby?.Airport.Icao ?? None,
            NearbyRunway = runway?.Id ?? None,
            RunwayLatitude = runway != null ? runway.Latitude.ToString("0.00", Inv) + "°" : None,
            RunwayLongitude = runway != null ? runway.Longitude.ToString("0.00", Inv) + "°" : None,
            RunwayAltitude = (runway?.ElevationFeet ?? nearby?.Airport.ElevationFeet) is { } elevation ? elevation.ToString("#,0", Inv) + " ft" : None,
            Pressure = F("S:SEA LEVEL PRESSURE|millibars", "0.0"),
            Flaps = flaps,
            Autopilot = Flag("S:AUTOPILOT MASTER|Bool", "ON", "OFF"),
            LandingGear = Flag("S:GEAR HANDLE POSITION|Bool", "DOWN", "UP"),
            GsxState = services == null ? None : performing.Count > 0 ? string.Join(", ", performing) : "IDLE",
            PaxPercent = services != null && pax > 0 && paxAboard is { } boarded ? (boarded / pax.Value * 100).ToString("0", Inv) + " %" : None,
            CargoPercent = services != null && cargoAboard is { } cargo ? cargo.ToString("0", Inv) + " %" : None,
            Spoilers = spoilers,
            Chocks = Flag("S:WHEEL CHOCKS ON|Bool", "ON", "OFF"),
            Gpu = Flag("S:EXTERNAL POWER ON:1|Bool", "ON", "OFF"),
            LeftDoor = Door(0),
            RightDoor = Door(1),
            CargoDoor = Door(2),
            EngineCount = engines,
            N1 = Engines("TURB ENG N1"),
            N2 = Engines("TURB ENG N2"),
            Apu = Flag("S:APU SWITCH|Bool", "ON", "OFF"),
            ApuRpm = F("S:APU PCT RPM|percent", "0.0", " %"),
        };
        // Written only when the type differs, so Systems is not replaced on every feed.
        if (Systems.Identity.IcaoType != sim.AtcModel)
            Systems = Systems with { Identity = Systems.Identity with { IcaoType = sim.AtcModel } };
    }

    /// <summary>
    /// The airport of the navigation data whose reference point is nearest to the position, and its
    /// runway end whose threshold is nearest (null when it has none); null without airports.
    /// </summary>
    public static (NavAirport Airport, NavRunway? Runway)? Nearby(INavData nav, double latitude, double longitude)
    {
        double Meters(double lat, double lon) => ApronGeo.Meters(latitude, longitude, lat, lon);
        // Looks at every airport on each feed; with no airports the result is null, and ties go to
        // the first listed.
        var airport = nav.Airports.OrderBy(a => Meters(a.Latitude, a.Longitude)).FirstOrDefault();
        return airport == null ? null : (airport, airport.Runways.OrderBy(r => Meters(r.Latitude, r.Longitude)).FirstOrDefault());
    }

    /// <summary>
    /// Empty simulator strings show None.
    /// </summary>
    private static string Text(string s) => string.IsNullOrEmpty(s) ? None : s;
}
