using System.Globalization;
using Microsoft.FlightSimulator.SimConnect;
using quadaTro.Core.Apron;
using quadaTro.Core.Atc;
using quadaTro.Core.I18n;
using quadaTro.Core.Nav;
using quadaTro.Core.Plan;
using quadaTro.Core.Settings;
using quadaTro.Core.Sim;
using quadaTro.Core.Speech;
using quadaTro.Core.State;
using quadaTro.Engine.Sim;
using quadaTro.Functions.Pa;

namespace quadaTro.Functions.Atc;

/// <summary>
/// The ATC session: open while ATC is switched on and the simulator is connected. COM1 picks
/// the station among the plan's airports' frequencies; the menu offers what that station
/// handles at this point of the flight (clearance, pushback, taxi, take-off, check-in, landing),
/// and each request is said by the pilot and answered by the controller into the transcript.
/// CPDLC gives the same clearances in writing. An instruction waits for the pilot's readback, and
/// some readbacks are followed by a handoff to the next station. With traffic on, ATC places
/// traffic in the simulator (<see cref="AtcTraffic"/>) and speaks with it on its frequency. The
/// session is published as <see cref="AtcComms.Current"/>, its taxi route and traffic as <see cref="AtcMap.Current"/>.
/// </summary>
public sealed class AtcFunctions : ISimClientSink, IDisposable
{
    /// <summary>How long the controller takes to answer.</summary>
    internal static TimeSpan ReplyDelay = TimeSpan.FromSeconds(2);
    /// <summary>How often the traffic on the tuned frequency speaks.</summary>
    internal static TimeSpan TrafficChatter = TimeSpan.FromSeconds(20);
    private static readonly CultureInfo Inv = CultureInfo.InvariantCulture;
    private const int MaxLines = 500;

    private enum Ids : uint { Group = 0, Com1 = 1, Com2 = 2, Transponder = 3, GsxMenu = 4, PlanActivated = 5, GsxChoice = 6, Objects = 1000 }

    /// <summary>The item of GSX's main menu that asks for the pushback (L:FSDT_GSX_MENU_CHOICE counts from 0).</summary>
    private const int GsxPushbackChoice = 4;
    /// <summary>The simulated object placed along the taxi route, every <see cref="ArrowSpacing"/> metres.</summary>
    internal const string TaxiArrowTitle = "quadatro-taxi-arrow";
    private const double ArrowSpacing = 30;
    /// <summary>How far from the runway the aircraft may be for a taxi route to it.</summary>
    private const double MaxTaxiMeters = 8000;

    private readonly SettingsStore settings;
    private readonly ISimHost host;
    private readonly INavData nav;
    private readonly CrewVoice voice;
    private readonly SimClient client;
    private readonly ISimVar com1, com2, onGround, comTransmit2, com1Volume, parkingBrake, latitude, longitude;
    private readonly SimObjects objects;
    private readonly AtcTraffic traffic;
    private DateTime chatterAt;
    private readonly System.Threading.Timer timer;
    private readonly object gate = new();
    private readonly List<AtcLine> lines = [];
    private readonly List<AtcCpdlcMessage> cpdlcMessages = [];
    private readonly Random random = new();
    /// <summary>The airports put into <see cref="AtcAirports"/> this session.</summary>
    private readonly HashSet<string> served = new(StringComparer.OrdinalIgnoreCase);
    private bool open;
    private int epoch, seq;
    private bool busy, cleared, pushApproved, taxiCleared, takeoffCleared, landingCleared, checkedIn;
    private string squawk = "";
    private bool loggedOn;
    private (AtcCpdlcPending Pending, string Effect)? pending;
    private string signature = "";
    /// <summary>The program's own radio (MHz) while the cockpit radios are not used: COM1 as first seen, then what the program tunes.</summary>
    private double radio;
    /// <summary>The instruction awaiting the pilot's readback.</summary>
    private Readback? readback;
    private bool airborneHandoff, landedHandoff;
    private IReadOnlyList<(double Lat, double Lon)>? taxiRoute;
    private List<RoutePoint> simPlan = [];
    private (string Path, DateTime Time, List<RoutePoint> Points) planFile = ("", default, []);

    private sealed record Readback(string Id, (NavAirport Airport, NavFrequency Freq) Station, (string name, object? value)[] Args,
        (NavAirport Airport, NavFrequency Freq)? Next);

    public AtcFunctions(SettingsStore settings, ISimHost host, SimClientHub hub, INavData nav, CrewVoice voice)
    {
        this.settings = settings;
        this.host = host;
        this.nav = nav;
        this.voice = voice;
        com1 = host.Var("S:COM ACTIVE FREQUENCY:1|MHz");
        com2 = host.Var("S:COM ACTIVE FREQUENCY:2|MHz");
        onGround = host.Var("S:SIM ON GROUND|Bool");
        comTransmit2 = host.Var("S:COM TRANSMIT:2|Bool");
        com1Volume = host.Var("S:COM VOLUME:1|percent over 100");
        parkingBrake = host.Var("S:BRAKE PARKING POSITION|Bool");
        latitude = host.Var("S:PLANE LATITUDE|degrees");
        longitude = host.Var("S:PLANE LONGITUDE|degrees");
        client = hub.Open("Atc", this);
        objects = new SimObjects(client, client.IdBase + (uint)Ids.Objects);
        traffic = new AtcTraffic(objects, random);
        timer = new System.Threading.Timer(_ => Refresh(), null, 1000, 1000);
    }

    /// <summary>Sends one of the actions on offer; the answer follows in the transcript.</summary>
    public Task<AtcSubmitOutcome> SubmitAsync(AtcAction action)
    {
        lock (gate)
        {
            if (!open) return Task.FromResult(AtcSubmitOutcome.NotRunning);
            if (busy) return Task.FromResult(AtcSubmitOutcome.Busy);
            var station = Tuned();
            if (station == null) return Task.FromResult(AtcSubmitOutcome.NoStation);
            if (!Menu(station.Value.Freq.Kind).Contains(action.Id)) return Task.FromResult(AtcSubmitOutcome.MenuChanged);
            if (action.Id == "readback") ReadBack();
            else Request(action.Id, station.Value);
        }
        Publish(force: true);
        return Task.FromResult(AtcSubmitOutcome.Accepted);
    }

    /// <summary>The pilot's request, said now; the controller answers after <see cref="ReplyDelay"/>.</summary>
    private void Request(string id, (NavAirport Airport, NavFrequency Freq) station)
    {
        var args = Args(station);
        Say(AtcLineKind.Pilot, Phrase("atc.say." + id + ".pilot", args), station, own: true);
        busy = true;
        _ = Task.Delay(ReplyDelay).ContinueWith(_ =>
        {
            lock (gate)
            {
                busy = false;
                if (!open) return;
                Apply(id);
                args = Args(station);
                var answer = id == "vfr" ? "atc.say.vfr.atc." + Region() : "atc.say." + id + ".atc";
                Instruct(id, answer, station, args, Next(id, station));
            }
            Publish(force: true);
        }, TaskScheduler.Default);
    }

    /// <summary>The station a readback hands the aircraft on to: ground after a clearance from delivery, tower after the taxi.</summary>
    private static (NavAirport Airport, NavFrequency Freq)? Next(string id, (NavAirport Airport, NavFrequency Freq) station) => (id, station.Freq.Kind) switch
    {
        ("clearance" or "vfr", "DEL") => Find(station.Airport, "GND"),
        ("taxi", "GND") => Find(station.Airport, "TWR"),
        _ => null,
    };

    /// <summary>The airport's first station of the kinds, in the order given.</summary>
    internal static (NavAirport Airport, NavFrequency Freq)? Find(NavAirport? airport, params string[] kinds)
        => airport?.Frequencies.Where(f => kinds.Contains(f.Kind)).OrderBy(f => Array.IndexOf(kinds, f.Kind)).FirstOrDefault() is { } f
            ? (airport, f) : null;

    /// <summary>The controller says an instruction; it waits for the readback, which auto-respond says by itself.</summary>
    private void Instruct(string id, string key, (NavAirport Airport, NavFrequency Freq) station, (string name, object? value)[] args,
        (NavAirport Airport, NavFrequency Freq)? next)
    {
        Say(AtcLineKind.Controller, Phrase(key, args), station, own: false);
        if (id == "checkin") return;
        var wanted = readback = new Readback(id, station, args, next);
        if (!settings.Current.NatcAutoRespond) return;
        _ = Task.Delay(ReplyDelay).ContinueWith(_ =>
        {
            lock (gate)
                if (open && readback == wanted) ReadBack();
            Publish(force: true);
        }, TaskScheduler.Default);
    }

    /// <summary>The pilot reads the instruction back; a handoff follows where one is due, and auto-tune takes the new frequency.</summary>
    private void ReadBack()
    {
        if (readback is not { } r) return;
        readback = null;
        Say(AtcLineKind.Pilot, Phrase("atc.say." + r.Id + ".readback", r.Args), r.Station, own: true);
        if (r.Id != "handoff" && r.Next is { } next) Handoff(r.Station, next);
        else if (r.Id == "handoff" && r.Next is { } to && settings.Current.NatcAutoTune) Tune(to.Freq.Frequency, com2: false);
    }

    private void Handoff((NavAirport Airport, NavFrequency Freq) from, (NavAirport Airport, NavFrequency Freq) to)
        => Instruct("handoff", "atc.say.handoff.atc", from, [.. Args(from), ("next", to.Freq.Name), ("nextFrequency", to.Freq.Frequency)], to);

    /// <summary>The ATC language: the program's own on Automatic.</summary>
    private AppLanguage Language => settings.Current.AtcLanguage switch
    {
        AtcLanguage.Chinese => AppLanguage.ChineseSimplified,
        AtcLanguage.Japanese => AppLanguage.Japanese,
        AtcLanguage.English => AppLanguage.English,
        _ => Tr.Language,
    };

    /// <summary>The ATC phrases in the ATC language.</summary>
    private string Phrase(string key, (string name, object? value)[] args) => Tr.F(Language, key, args);

    /// <summary>Tunes COM1 (or COM2) to a frequency in MHz ("121.700"); false without a simulator.</summary>
    public Task<bool> TuneAsync(string frequency, bool com2 = false)
    {
        bool sent;
        lock (gate) sent = Tune(frequency, com2);
        Publish(force: true);
        return Task.FromResult(sent);
    }

    /// <summary>Sets the cockpit radio and, for COM1, the program's own radio.</summary>
    private bool Tune(string frequency, bool com2)
    {
        if (!client.Connected || !decimal.TryParse(frequency, NumberStyles.Float, Inv, out var mhz)) return false;
        if (!com2) radio = (double)mhz;
        var hz = (uint)Math.Round(mhz * 1_000_000m);
        client.Post(sc => sc.TransmitClientEvent(0, (Ids)(client.IdBase + (uint)(com2 ? Ids.Com2 : Ids.Com1)), hz, (Ids)client.IdBase,
            SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY));
        return true;
    }

    /// <summary>Sets the transponder to the assigned squawk (its four octal digits as BCD).</summary>
    private void SetTransponder()
    {
        var code = Convert.ToUInt32(squawk, 16);
        client.Post(sc => sc.TransmitClientEvent(0, (Ids)(client.IdBase + (uint)Ids.Transponder), code, (Ids)client.IdBase,
            SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY));
    }

    /// <summary>Opens GSX's menu (on arrival it offers the gates) and, when given, picks an item of it.</summary>
    private void AskGsx(int? choice)
    {
        void Set(Ids id, double value) => client.Post(sc => sc.SetDataOnSimObject((Ids)(client.IdBase + (uint)id),
            SimConnect.SIMCONNECT_OBJECT_ID_USER, SIMCONNECT_DATA_SET_FLAG.DEFAULT, new GsxValue { Value = value }));
        Set(Ids.GsxMenu, 1);
        if (choice is { } item) Set(Ids.GsxChoice, item);
    }

    [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Pack = 1)]
    private struct GsxValue
    {
        public double Value;
    }

    /// <summary>A CPDLC request or answer.</summary>
    public Task<AtcCpdlcOutcome> CpdlcAsync(AtcCpdlcCommand command, string argument)
    {
        AtcCpdlcOutcome outcome;
        lock (gate) outcome = Cpdlc(command, (argument ?? "").Trim().ToUpperInvariant());
        Publish(force: true);
        return Task.FromResult(outcome);
    }

    private AtcCpdlcOutcome Cpdlc(AtcCpdlcCommand command, string argument)
    {
        if (!open) return AtcCpdlcOutcome.NotRunning;
        var ground = OnGround;
        var logon = LogonStation();
        var callsign = Callsign();
        switch (command)
        {
            case AtcCpdlcCommand.LogonRequest:
                if (logon.Length == 0) return AtcCpdlcOutcome.NoStation;
                Down("LOGON " + logon, logon);
                loggedOn = true;
                Up("LOGON ACCEPTED", logon, null, "");
                return AtcCpdlcOutcome.Accepted;
            case AtcCpdlcCommand.Logoff:
                if (!loggedOn) return AtcCpdlcOutcome.NotLoggedOn;
                Down("LOGOFF", logon);
                loggedOn = false;
                pending = null;
                return AtcCpdlcOutcome.Accepted;
            case AtcCpdlcCommand.PdcRequest:
                if (!ground || cleared) return AtcCpdlcOutcome.NotAvailable;
                Down("REQUEST PREDEPARTURE CLEARANCE", logon);
                EnsureSquawk();
                Up($"{callsign} CLEARED TO {Arrival()} VIA FLIGHT PLANNED ROUTE DEP RWY {Runway()} CLIMB {Initial()} SQUAWK {squawk}",
                    logon, [AtcCpdlcCommand.Wilco, AtcCpdlcCommand.Unable, AtcCpdlcCommand.Standby], "clearance");
                return AtcCpdlcOutcome.Accepted;
            case AtcCpdlcCommand.RequestDirect:
            case AtcCpdlcCommand.ClimbTo:
            case AtcCpdlcCommand.DescentTo:
                if (!loggedOn) return AtcCpdlcOutcome.NotLoggedOn;
                if (ground) return AtcCpdlcOutcome.NotAvailable;
                if (command == AtcCpdlcCommand.RequestDirect)
                {
                    if (argument.Length == 0) return AtcCpdlcOutcome.InvalidArgument;
                    Down("REQUEST DIRECT TO " + argument, logon);
                    Up("PROCEED DIRECT TO " + argument, logon, [AtcCpdlcCommand.Wilco, AtcCpdlcCommand.Unable, AtcCpdlcCommand.Standby], "");
                    return AtcCpdlcOutcome.Accepted;
                }
                if (Level(argument) is not { } level) return AtcCpdlcOutcome.InvalidArgument;
                var verb = command == AtcCpdlcCommand.ClimbTo ? "CLIMB" : "DESCENT";
                Down($"REQUEST {verb} TO {level}", logon);
                Up($"{(command == AtcCpdlcCommand.ClimbTo ? "CLIMB" : "DESCEND")} TO AND MAINTAIN {level}", logon,
                    [AtcCpdlcCommand.Wilco, AtcCpdlcCommand.Unable, AtcCpdlcCommand.Standby], "");
                return AtcCpdlcOutcome.Accepted;
            case AtcCpdlcCommand.RequestPushback:
            case AtcCpdlcCommand.RequestTaxi:
                if (!ground) return AtcCpdlcOutcome.NotAvailable;
                var push = command == AtcCpdlcCommand.RequestPushback;
                Down(push ? "REQUEST PUSHBACK" : "REQUEST TAXI", logon);
                Up(push ? "PUSHBACK APPROVED" : $"TAXI TO HOLDING POINT RUNWAY {Runway()}", logon,
                    [AtcCpdlcCommand.Wilco, AtcCpdlcCommand.Unable, AtcCpdlcCommand.Standby], push ? "pushback" : "taxi");
                return AtcCpdlcOutcome.Accepted;
            default:
                if (pending is not { } p || !p.Pending.Responses.Contains(command)) return AtcCpdlcOutcome.NothingPending;
                Down(command == AtcCpdlcCommand.Standby ? "STANDBY" : command.ToString().ToUpperInvariant(), logon);
                if (command == AtcCpdlcCommand.Standby) return AtcCpdlcOutcome.Accepted;
                pending = null;
                if (command is AtcCpdlcCommand.Wilco or AtcCpdlcCommand.Roger or AtcCpdlcCommand.Affirm && p.Effect.Length > 0) Apply(p.Effect);
                return AtcCpdlcOutcome.Accepted;
        }
    }

    /// <summary>"350", "FL350" or "35000" as "FL350"; null when it does not read.</summary>
    internal static string? Level(string text)
    {
        var feet = Plan.PlanFunctions.Feet(text);
        if (feet <= 0) return null;
        return feet >= 18000 ? "FL" + (feet / 100).ToString("000", Inv) : feet.ToString(Inv) + " FT";
    }

    private void Down(string text, string station)
    {
        cpdlcMessages.Add(new AtcCpdlcMessage(DateTime.UtcNow, AtcCpdlcDirection.Downlink, Callsign(), station, text));
        AddLine(new AtcLine { Kind = AtcLineKind.Cpdlc, Text = text, Own = true, Byline = Callsign(), Station = station });
    }

    private void Up(string text, string station, IReadOnlyList<AtcCpdlcCommand>? responses, string effect)
    {
        cpdlcMessages.Add(new AtcCpdlcMessage(DateTime.UtcNow, AtcCpdlcDirection.Uplink, station, Callsign(), text));
        AddLine(new AtcLine { Kind = AtcLineKind.Cpdlc, Text = text, Station = station });
        if (responses != null) pending = (new AtcCpdlcPending(text, responses), effect);
    }

    /// <summary>What an answered request changes.</summary>
    private void Apply(string id)
    {
        switch (id)
        {
            case "clearance":
            case "vfr":
                EnsureSquawk();
                cleared = true;
                if (settings.Current.NatcAutoTransponder) SetTransponder();
                break;
            case "pushback":
                pushApproved = true;
                if (settings.Current.NatcGsxDeparture) AskGsx(GsxPushbackChoice);
                break;
            case "taxi": taxiCleared = true; TaxiRoute(); break;
            case "takeoff": takeoffCleared = true; TaxiRoute(); break;
            case "checkin": checkedIn = true; break;
            case "landing": landingCleared = true; break;
        }
    }

    /// <summary>
    /// The taxi route while the taxi clearance holds (the aircraft at the airport to the runway), published for the
    /// map; with taxi arrows on, arrows stand along it in the simulator.
    /// </summary>
    private void TaxiRoute()
    {
        var runway = nav.Airport(Departure())?.Runways.FirstOrDefault(r => r.Id == Runway());
        taxiRoute = taxiCleared && !takeoffCleared && runway != null && latitude.HasValue && longitude.HasValue
            && ApronGeo.Meters(latitude.Value, longitude.Value, runway.Latitude, runway.Longitude) <= MaxTaxiMeters
            ? [(latitude.Value, longitude.Value), (runway.Latitude, runway.Longitude)] : null;
        objects.Remove("arrow");
        if (taxiRoute is [var from, var to] && settings.Current.NatcTaxiArrows)
        {
            var (east, north) = ApronGeo.Offset(from.Lat, from.Lon, to.Lat, to.Lon);
            var length = Math.Sqrt(east * east + north * north);
            var heading = (Math.Atan2(east, north) * 180 / Math.PI + 360) % 360;
            for (var d = ArrowSpacing; d < length; d += ArrowSpacing)
            {
                var (lat, lon) = ApronGeo.Move(from.Lat, from.Lon, east * d / length, north * d / length);
                objects.Add("arrow", TaxiArrowTitle, null, new SIMCONNECT_DATA_INITPOSITION { Latitude = lat, Longitude = lon, Heading = heading, OnGround = 1 });
            }
        }
        PublishMap();
    }

    private void PublishMap() => AtcMap.Publish(new AtcMapSnapshot { Traffic = [.. traffic.Aircraft], TaxiRoute = taxiRoute });

    /// <summary>Now and then a traffic aircraft on the tuned frequency calls, and the controller answers it.</summary>
    private void Chatter()
    {
        if (DateTime.UtcNow - chatterAt < TrafficChatter || busy || readback != null || Tuned() is not { } station
            || traffic.OnFrequency(station.Freq.Frequency) is not { } other) return;
        chatterAt = DateTime.UtcNow;
        var id = other.OnGround ? "taxi" : "landing";
        var runway = station.Airport.Runways.FirstOrDefault(r => r.MagneticHeading != null)?.Id ?? Runway();
        (string, object?)[] args = [("callsign", other.Callsign), ("station", station.Freq.Name), ("runway", runway)];
        AddLine(new AtcLine { Kind = AtcLineKind.Aircraft, Text = Phrase("atc.traffic." + id + ".pilot", args), Byline = other.Callsign,
            Station = station.Freq.Name, StationFrequency = station.Freq.Frequency });
        AddLine(new AtcLine { Kind = AtcLineKind.TrafficPilot, Text = Phrase("atc.traffic." + id + ".atc", args),
            Station = station.Freq.Name, StationFrequency = station.Freq.Frequency });
    }

    /// <summary>The requests a station takes now; while an instruction awaits its readback, only the readback.</summary>
    private List<string> Menu(string kind)
    {
        if (readback != null) return ["readback"];
        var ground = OnGround;
        var menu = new List<string>();
        var clearance = settings.Current.NatcFlightRules == NatcFlightRules.Vfr ? "vfr" : "clearance";
        switch (kind)
        {
            case "DEL":
                if (ground && !cleared) menu.Add(clearance);
                break;
            case "GND":
                if (ground && !cleared) menu.Add(clearance);
                if (ground && cleared && !pushApproved && !taxiCleared) menu.Add("pushback");
                if (ground && cleared && !taxiCleared) menu.Add("taxi");
                break;
            case "TWR":
                if (ground && taxiCleared && !takeoffCleared) menu.Add("takeoff");
                if (!ground && !landingCleared) menu.Add("landing");
                break;
            case "DEP":
            case "APP":
            case "CTR":
                if (!ground && !checkedIn) menu.Add("checkin");
                break;
        }
        return menu;
    }

    private bool OnGround => !onGround.HasValue || onGround.Value != 0;

    private (NavAirport Airport, NavFrequency Freq)? Tuned() => Station(Radio());

    /// <summary>
    /// The frequency ATC listens on: with the cockpit radios, the COM radio selected to transmit;
    /// otherwise the program's own radio. 0 while none is known.
    /// </summary>
    private double Radio()
    {
        if (settings.Current.NatcCockpitRadioControls)
        {
            var com = comTransmit2.HasValue && comTransmit2.Value != 0 ? com2 : com1;
            return com.HasValue ? com.Value : 0;
        }
        if (radio <= 0 && com1.HasValue) radio = com1.Value;
        return radio;
    }

    /// <summary>The ATC voice's volume in percent: COM1's own volume with the cockpit radios, the setting otherwise.</summary>
    public int VoiceVolume => settings.Current.NatcCockpitRadioControls
        ? (int)Math.Round(Math.Max(0, Math.Min(1, com1Volume.HasValue ? com1Volume.Value : 0)) * 100)
        : settings.Current.AtcVoiceVolume;

    private (NavAirport Airport, NavFrequency Freq)? Station(ISimVar com) => Station(com.HasValue ? com.Value : 0);

    private (NavAirport Airport, NavFrequency Freq)? Station(double frequency)
    {
        if (frequency <= 0) return null;
        var mhz = Mhz(frequency);
        foreach (var airport in PlanAirports())
            foreach (var f in airport.Frequencies)
                if (decimal.TryParse(f.Frequency, NumberStyles.Float, Inv, out var value) && value.ToString("0.000", Inv) == mhz)
                    return (airport, f);
        return null;
    }

    private static string Mhz(double value) => ((decimal)Math.Round(value, 3)).ToString("0.000", Inv);

    private IEnumerable<NavAirport> PlanAirports()
    {
        foreach (var code in new[] { Departure(), Arrival() }.Where(c => c.Length > 0).Distinct())
            if (nav.Airport(code) is { } airport) yield return airport;
    }

    private static string Departure() => FlightPlan.IcaoOf(SimBrief.Current?.Origin);
    private static string Arrival() => FlightPlan.IcaoOf(SimBrief.Current?.Arrival);

    private string Callsign()
    {
        var plan = SimBrief.Current;
        if (plan?.Callsign is { Length: > 0 } c) return c;
        if (plan != null && plan.Airline.Length > 0) return plan.Airline + plan.FlightNumber;
        return host.AtcModel.Length > 0 ? host.AtcModel : "N/A";
    }

    private string Runway()
    {
        var plan = SimBrief.Current;
        if (plan?.OriginRunway is { Length: > 0 } r) return r;
        return nav.Airport(Departure())?.Runways.FirstOrDefault()?.Id ?? "";
    }

    private static string Initial()
        => SimBrief.Current?.InitialAltitude is { Length: > 0 } a ? Level(a) ?? a : "5000 FT";

    /// <summary>The VFR phraseology: the setting, or on Automatic the departure's country by its ICAO prefix (US elsewhere).</summary>
    private string Region() => settings.Current.NatcVfrRegion switch
    {
        NatcVfrRegion.Uk => "uk",
        NatcVfrRegion.Au => "au",
        NatcVfrRegion.Us => "us",
        _ => Departure() switch
        {
            var d when d.StartsWith("EG", StringComparison.Ordinal) => "uk",
            var d when d.StartsWith("Y", StringComparison.Ordinal) => "au",
            _ => "us",
        },
    };

    /// <summary>
    /// The VFR route's waypoints, from the source the settings name: the SimBrief plan, the plan
    /// the simulator last activated, or a .pln / .lnmpln file (read again when it changes).
    /// </summary>
    private List<RoutePoint> VfrRoute()
    {
        var s = settings.Current;
        switch (s.NatcVfrPlanSource)
        {
            case NatcVfrPlanSource.Msfs: return simPlan;
            case NatcVfrPlanSource.File:
                var time = File.Exists(s.NatcVfrPlanFile) ? File.GetLastWriteTimeUtc(s.NatcVfrPlanFile) : default;
                if (planFile.Path != s.NatcVfrPlanFile || planFile.Time != time)
                    planFile = (s.NatcVfrPlanFile, time, time == default ? [] : AtcVfrPlan.Read(s.NatcVfrPlanFile));
                return planFile.Points;
            default: return SimBrief.Current?.RoutePoints ?? [];
        }
    }

    /// <summary>The route's waypoints between the airports, as said: "SEA1 ALDER".</summary>
    private string RouteText()
    {
        var ends = new[] { Departure(), Arrival() };
        var names = VfrRoute().Select(p => p.Ident).Where(i => i.Length > 0 && !ends.Contains(i, StringComparer.OrdinalIgnoreCase));
        return string.Join(" ", names);
    }

    private void EnsureSquawk()
    {
        if (squawk.Length == 0) squawk = string.Concat(Enumerable.Range(0, 4).Select(_ => random.Next(0, 8).ToString(Inv)));
    }

    private string LogonStation()
    {
        var airport = OnGround ? nav.Airport(Departure()) : nav.Airport(Arrival());
        return airport?.Frequencies.FirstOrDefault(f => f.CpdlcLogonCode.Length > 0)?.CpdlcLogonCode ?? "";
    }

    private (string name, object? value)[] Args((NavAirport Airport, NavFrequency Freq) station)
    {
        EnsureSquawk();
        return
        [
            ("callsign", Callsign()), ("station", station.Freq.Name), ("departure", Departure()), ("arrival", Arrival()),
            ("runway", Runway()), ("initial", Initial()), ("squawk", squawk), ("frequency", station.Freq.Frequency),
            ("route", RouteText()),
        ];
    }

    private void Say(AtcLineKind kind, string text, (NavAirport Airport, NavFrequency Freq) station, bool own)
    {
        AddLine(new AtcLine
        {
            Kind = kind,
            Text = text,
            Own = own,
            Byline = own ? Callsign() : "",
            Station = station.Freq.Name,
            StationFrequency = station.Freq.Frequency,
        });
        // The pilot's own lines are the user's; the others are heard in the ATC voice at its speed.
        var s = settings.Current;
        if (!own)
            _ = voice.SpeakAsync(s.AtcVoiceSource, new SpeechRequest
            {
                Language = AppLanguages.VoiceOf(Language), Text = text, SpeedPercent = s.AtcTtsSpeed, Volume = VoiceVolume,
            });
    }

    private void AddLine(AtcLine line)
    {
        lines.Add(line with { Seq = ++seq, Time = DateTime.UtcNow });
        if (lines.Count > MaxLines) lines.RemoveAt(0);
    }

    /// <summary>Opens or closes the session as ATC and the simulator come and go, and publishes what changed.</summary>
    internal void Refresh()
    {
        lock (gate)
        {
            var want = settings.Current.EnableNatc && host.State == SimConnectionState.Connected;
            if (want && !open)
            {
                open = true;
                epoch++;
                seq = 0;
                lines.Clear();
                cpdlcMessages.Clear();
                busy = cleared = pushApproved = taxiCleared = takeoffCleared = landingCleared = checkedIn = loggedOn = false;
                airborneHandoff = landedHandoff = false;
                pending = null;
                readback = null;
                squawk = "";
                served.Clear();
                radio = 0;
            }
            else if (!want && open)
            {
                open = false;
                taxiCleared = false;
                TaxiRoute();
            }
            var own = latitude.HasValue && longitude.HasValue ? (latitude.Value, longitude.Value) : ((double, double)?)null;
            if (traffic.Update(open && settings.Current.NatcSimTraffic, settings.Current, [.. PlanAirports()], host.AircraftTitle, own)) PublishMap();
            if (open)
            {
                Progress();
                Chatter();
            }
        }
        if (open) LoadAirports();
        Publish(force: false);
    }

    /// <summary>
    /// Puts the airports ATC serves (the plan's departure and arrival, and the one the aircraft
    /// stands at) into <see cref="AtcAirports"/> with their parking positions and paths, each once a session.
    /// </summary>
    private void LoadAirports()
    {
        var airports = PlanAirports().ToList();
        if (OnGround && latitude.HasValue && Landing.LandingAnalyzer.Nearest(nav, latitude.Value, longitude.Value) is { } here)
            airports.Add(here);
        List<NavAirport> fresh;
        lock (gate) fresh = airports.Where(a => served.Add(a.Icao)).ToList();
        foreach (var a in fresh)
            AtcAirports.Put(new AtcAirport { Icao = a.Icao, Latitude = a.Latitude, Longitude = a.Longitude, Parking = a.Parking, Paths = a.Paths });
    }

    /// <summary>
    /// What follows from the aircraft's own progress: the handoff to departure once airborne after
    /// the take-off clearance, to ground (and, with GSX on arrival, GSX's gate menu) once landed,
    /// and the taxi request once the parking brake is off with auto-request taxi on.
    /// </summary>
    private void Progress()
    {
        var tuned = Tuned();
        if (takeoffCleared && !OnGround && !airborneHandoff && readback == null && tuned is { } tower)
        {
            airborneHandoff = true;
            if (Find(nav.Airport(Departure()), "DEP", "APP", "CTR") is { } departure) Handoff(tower, departure);
        }
        if (landingCleared && OnGround && !landedHandoff && readback == null && tuned is { } arrival)
        {
            landedHandoff = true;
            if (settings.Current.NatcGsxArrival) AskGsx(null);
            if (Find(nav.Airport(Arrival()), "GND") is { } ground) Handoff(arrival, ground);
        }
        if (settings.Current.NatcAutoRequestTaxi && !busy && tuned is { } station && Menu(station.Freq.Kind).Contains("taxi")
            && parkingBrake.HasValue && parkingBrake.Value == 0)
            Request("taxi", station);
    }

    /// <summary>
    /// Publishes the session (unless forced, only when it changed). One lock holds from the snapshot to
    /// its publishing, so an older snapshot from another thread is not published after a newer one.
    /// </summary>
    private void Publish(bool force)
    {
        lock (gate)
        {
            var snapshot = Snapshot();
            var sign = string.Join("|", snapshot.SessionOpen, snapshot.Epoch, seq, snapshot.Radio, snapshot.Busy, snapshot.PlanLoaded, snapshot.DataMissing,
                string.Join(",", snapshot.Actions.Select(a => a.Id)), snapshot.EmptyReason, snapshot.Cpdlc?.LoggedOn, snapshot.Cpdlc?.Pending?.Text,
                snapshot.Cpdlc?.OnGround, snapshot.Cpdlc?.LogonStation, string.Join(",", snapshot.Chips), snapshot.IsVfr,
                snapshot.Radio.AutoTune, snapshot.TrafficEnabled, snapshot.TrafficActive, snapshot.TrafficParked);
            if (!force && sign == signature) return;
            signature = sign;
            AtcComms.Set(snapshot);
        }
    }

    private AtcCommsSnapshot Snapshot()
    {
        var station = open ? Tuned() : null;
        var frequency = Radio();
        var com1Text = frequency > 0 ? Mhz(frequency) : "";
        var second = open ? Station(com2) : null;
        var reason = frequency <= 0 ? AtcMenuEmptyReason.RadioOff
            : station == null ? AtcMenuEmptyReason.NoStation
            : station.Value.Freq.Kind == "ATIS" ? AtcMenuEmptyReason.MonitorOnly : AtcMenuEmptyReason.None;
        var actions = station == null ? [] : Menu(station.Value.Freq.Kind).Select(id => new AtcAction(id, Tr.T("atc.action." + id))).ToList();
        var rules = settings.Current.NatcFlightRules;
        var route = rules == NatcFlightRules.Vfr ? RouteText() : "";
        var chips = new List<AtcChip>();
        if (cleared)
        {
            chips.Add(new AtcChip("Cleared To", Arrival()));
            chips.Add(new AtcChip("Runway", Runway()));
            chips.Add(new AtcChip("Initial Climb", Initial()));
            chips.Add(new AtcChip("Squawk", squawk));
        }
        if (route.Length > 0) chips.Add(new AtcChip("Route", route));
        var airports = PlanAirports().Select(a => new AtcRadioAirport(a.Icao, a.Name,
            [.. a.Frequencies.GroupBy(f => f.Kind).Select(g => new AtcRadioGroup(g.Key, "",
                [.. g.Select(f => new AtcRadioEntry(f.Frequency, f.Runways, f.CpdlcLogonCode))]))])).ToList();
        var logon = open ? LogonStation() : "";
        return new AtcCommsSnapshot
        {
            SessionOpen = open,
            Epoch = epoch,
            DataMissing = open && !nav.IsAvailable,
            PlanLoaded = SimBrief.HasPlan,
            IsVfr = rules == NatcFlightRules.Vfr,
            FlightRulesForced = rules != NatcFlightRules.Plan,
            Transmitting = busy,
            TrafficEnabled = open && settings.Current.NatcSimTraffic,
            TrafficActive = traffic.Moving,
            TrafficParked = traffic.Parked,
            Busy = busy,
            Radio = new AtcRadio
            {
                Tuned = station != null,
                Station = station?.Freq.Name ?? "",
                StationTitle = station?.Freq.Name ?? "",
                Frequency = station?.Freq.Frequency ?? "",
                Com1 = com1Text,
                Squawk = squawk,
                AirportIcao = station?.Airport.Icao ?? "",
                Com2Station = second?.Freq.Name ?? "",
                Com2Frequency = second?.Freq.Frequency ?? "",
                AutoTune = settings.Current.NatcAutoTune,
            },
            Lines = [.. lines],
            MenuKind = readback != null ? AtcMenuKind.Response : AtcMenuKind.Request,
            Actions = actions,
            EmptyReason = reason,
            Chips = chips,
            RadioAirports = airports,
            Cpdlc = new AtcCpdlcState
            {
                Ready = open,
                LoggedOn = loggedOn,
                LogonStation = logon,
                OnGround = OnGround,
                HasIfrClearance = cleared,
                Pending = pending?.Pending,
                Messages = [.. cpdlcMessages],
            },
        };
    }

    void ISimClientSink.OnConnected(SIMCONNECT_RECV_OPEN open)
    {
        client.Post(sc => sc.MapClientEventToSimEvent((Ids)(client.IdBase + (uint)Ids.Com1), "COM_RADIO_SET_HZ"));
        client.Post(sc => sc.MapClientEventToSimEvent((Ids)(client.IdBase + (uint)Ids.Com2), "COM2_RADIO_SET_HZ"));
        client.Post(sc => sc.MapClientEventToSimEvent((Ids)(client.IdBase + (uint)Ids.Transponder), "XPNDR_SET"));
        foreach (var (id, name) in new[] { (Ids.GsxMenu, "L:FSDT_GSX_MENU_OPEN"), (Ids.GsxChoice, "L:FSDT_GSX_MENU_CHOICE") })
        {
            var def = (Ids)(client.IdBase + (uint)id);
            client.Post(sc =>
            {
                sc.AddToDataDefinition(def, name, "number", SIMCONNECT_DATATYPE.FLOAT64, 0, SimConnect.SIMCONNECT_UNUSED);
                sc.RegisterDataDefineStruct<GsxValue>(def);
            });
        }
        client.Post(sc => sc.SubscribeToSystemEvent((Ids)(client.IdBase + (uint)Ids.PlanActivated), "FlightPlanActivated"));
    }

    void ISimClientSink.OnDisconnected()
    {
        lock (gate)
        {
            objects.Forget();
            traffic.Forget();
        }
    }

    void ISimClientSink.OnMessage(SIMCONNECT_RECV data)
    {
        switch (data)
        {
            case SIMCONNECT_RECV_EVENT_FILENAME f when f.uEventID == client.IdBase + (uint)Ids.PlanActivated:
                var points = AtcVfrPlan.Read(f.szFileName);
                lock (gate) simPlan = points;
                Publish(force: true);
                break;
            case SIMCONNECT_RECV_ASSIGNED_OBJECT_ID a:
                lock (gate)
                {
                    if (!objects.Assigned(a.dwRequestID, a.dwObjectID)) return;
                    PublishMap();
                }
                Publish(force: true);
                break;
        }
    }

    public void Dispose() => timer.Dispose();
}
