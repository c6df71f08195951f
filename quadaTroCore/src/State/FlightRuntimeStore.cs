using System.Globalization;
using CommunityToolkit.Mvvm.ComponentModel;
using quadaTro.Core.Apron;
using quadaTro.Core.Nav;
using quadaTro.Core.Plan;
using quadaTro.Core.Sim;
using quadaTro.Core.Threading;

namespace quadaTro.Core.State;

/// <summary>
/// The flight as it runs: the readouts fed from the simulator, the header texts made from them,
/// the aircraft code, the flight phase and the PA playing. PropertyChanged comes on the UI thread.
/// </summary>
public sealed class FlightRuntimeStore : ObservableObject, IDisposable
{
    private static readonly CultureInfo Inv = CultureInfo.InvariantCulture;
    private readonly INavData? nav;

    private FlightReadouts readouts = FlightReadouts.Empty;
    private string headerGs = "", headerIas = "", headerTas = "", headerAltitude = "", headerAgl = "",
        headerHeading = "", headerVerticalSpeed = "", aircraftCode = "", currentPaName = "";
    private int currentPhase;

    public FlightRuntimeStore(INavData? nav = null)
    {
        this.nav = nav;
        SimBrief.Changed += OnPlanChanged;
        Readouts = WithPlan(Readouts);
    }

    public FlightReadouts Readouts
    {
        get => readouts;
        set
        {
            if (!SetProperty(ref readouts, value ?? FlightReadouts.Empty)) return;
            // The header shows the readouts in the units its labels carry: KT, FT, ° and FPM.
            var r = readouts;
            HeaderGs = Whole(r.GroundSpeed);
            HeaderIas = Whole(r.IndicatedAirspeed);
            HeaderTas = Whole(r.TrueAirspeed);
            HeaderAltitude = Whole(r.Altitude);
            HeaderAgl = Whole(r.Agl);
            HeaderHeading = Whole(r.Heading);
            HeaderVerticalSpeed = Whole(r.VerticalSpeed);
        }
    }

    public string HeaderGs { get => headerGs; private set => SetProperty(ref headerGs, value); }
    public string HeaderIas { get => headerIas; private set => SetProperty(ref headerIas, value); }
    public string HeaderTas { get => headerTas; private set => SetProperty(ref headerTas, value); }
    public string HeaderAltitude { get => headerAltitude; private set => SetProperty(ref headerAltitude, value); }
    public string HeaderAgl { get => headerAgl; private set => SetProperty(ref headerAgl, value); }
    public string HeaderHeading { get => headerHeading; private set => SetProperty(ref headerHeading, value); }
    public string HeaderVerticalSpeed { get => headerVerticalSpeed; private set => SetProperty(ref headerVerticalSpeed, value); }

    /// <summary>The ICAO type of the loaded aircraft, as the simulator names it.</summary>
    public string AircraftCode { get => aircraftCode; set => SetProperty(ref aircraftCode, value ?? ""); }

    /// <summary>Index into the ten flight phases, ready (0) to parked (9).</summary>
    public int CurrentPhase { get => currentPhase; set => SetProperty(ref currentPhase, value); }

    public string CurrentPaName { get => currentPaName; set => SetProperty(ref currentPaName, value ?? ""); }

    /// <summary>Takes the simulator's current values, the plan's fields and the progress from the aircraft's position.</summary>
    internal void Feed(ISimHost sim)
    {
        double? V(string name) => sim.Var(name) is { HasValue: true } v ? v.Value : null;
        var ete = V("S:GPS ETE|seconds");
        var squawk = V("S:TRANSPONDER CODE:1|Bco16");
        var plan = WithPlan(Readouts);
        Readouts = plan with
        {
            Progress = nav == null ? null
                : ProgressOf(nav.Airport(plan.Departure), nav.Airport(plan.Arrival), V("S:PLANE LATITUDE|degrees"), V("S:PLANE LONGITUDE|degrees")),
            Connected = sim.State == SimConnectionState.Connected,
            GroundSpeed = V("S:GROUND VELOCITY|knots"),
            IndicatedAirspeed = V("S:AIRSPEED INDICATED|knots"),
            TrueAirspeed = V("S:AIRSPEED TRUE|knots"),
            Altitude = V("S:INDICATED ALTITUDE|feet"),
            Agl = V("S:PLANE ALT ABOVE GROUND|feet"),
            VerticalSpeed = V("S:VERTICAL SPEED|feet per minute"),
            Heading = V("S:PLANE HEADING DEGREES MAGNETIC|degrees"),
            // The simulator counts pitch nose down.
            Pitch = -V("S:PLANE PITCH DEGREES|degrees"),
            Bank = V("S:PLANE BANK DEGREES|degrees"),
            Sideslip = V("S:INCIDENCE BETA|degrees"),
            GForce = V("S:G FORCE|GForce"),
            Squawk = squawk is { } s ? Bco16((int)s) : null,
            Com1Mhz = V("S:COM ACTIVE FREQUENCY:1|MHz"),
            LocalTimeSeconds = V("S:LOCAL TIME|seconds"),
            UtcTimeSeconds = V("S:ZULU TIME|seconds"),
            EteSeconds = ete > 0 ? ete : null,
        };
        AircraftCode = sim.AtcModel;
    }

    private void OnPlanChanged(object? sender, EventArgs e) => UiThread.Post(() => Readouts = WithPlan(Readouts));

    /// <summary>The readouts with the flight number (airline and number, or the callsign) and airports of the current plan.</summary>
    private static FlightReadouts WithPlan(FlightReadouts r)
    {
        var plan = SimBrief.Current;
        return r with
        {
            FlightNumber = plan == null ? "" : string.IsNullOrWhiteSpace(plan.FlightNumber) ? plan.Callsign : plan.Airline + plan.FlightNumber,
            Departure = FlightPlan.IcaoOf(plan?.Origin),
            Arrival = FlightPlan.IcaoOf(plan?.Arrival),
        };
    }

    /// <summary>
    /// How far the aircraft has come from the departure to the arrival airport: its distance from
    /// the departure over the sum of its distances from both, 0 at the departure and 1 at the
    /// arrival; null without both airports or the position.
    /// </summary>
    internal static double? ProgressOf(NavAirport? departure, NavAirport? arrival, double? latitude, double? longitude)
    {
        if (departure == null || arrival == null || latitude is not { } lat || longitude is not { } lon) return null;
        var flown = ApronGeo.Meters(lat, lon, departure.Latitude, departure.Longitude);
        var left = ApronGeo.Meters(lat, lon, arrival.Latitude, arrival.Longitude);
        return flown + left > 0 ? flown / (flown + left) : null;
    }

    public void Dispose() => SimBrief.Changed -= OnPlanChanged;

    /// <summary>A squawk sent as four octal digits, one per hex nibble: 0x7700 is 7700.</summary>
    internal static int Bco16(int code)
        => (code >> 12 & 0xF) * 1000 + (code >> 8 & 0xF) * 100 + (code >> 4 & 0xF) * 10 + (code & 0xF);

    /// <summary>Nearest whole unit, grouped from 1,000; empty when unknown.</summary>
    private static string Whole(double? v) => v is { } x ? Math.Round(x).ToString("#,0", Inv) : "";
}
