using System.Globalization;
using Microsoft.FlightSimulator.SimConnect;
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
/// CPDLC gives the same clearances in writing. The session is published as <see cref="AtcComms.Current"/>.
/// </summary>
public sealed class AtcFunctions : ISimClientSink, IDisposable
{
    /// <summary>How long the controller takes to answer.</summary>
    internal static TimeSpan ReplyDelay = TimeSpan.FromSeconds(2);
    private static readonly CultureInfo Inv = CultureInfo.InvariantCulture;
    private const int MaxLines = 500;

    private enum Ids : uint { Group = 0, Com1 = 1, Com2 = 2 }

    private readonly SettingsStore settings;
    private readonly ISimHost host;
    private readonly INavData nav;
    private readonly CrewVoice voice;
    private readonly SimClient client;
    private readonly ISimVar com1, com2, onGround, latitude, longitude;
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

    public AtcFunctions(SettingsStore settings, ISimHost host, SimClientHub hub, INavData nav, CrewVoice voice)
    {
        this.settings = settings;
        this.host = host;
        this.nav = nav;
        this.voice = voice;
        com1 = host.Var("S:COM ACTIVE FREQUENCY:1|MHz");
        com2 = host.Var("S:COM ACTIVE FREQUENCY:2|MHz");
        onGround = host.Var("S:SIM ON GROUND|Bool");
        latitude = host.Var("S:PLANE LATITUDE|degrees");
        longitude = host.Var("S:PLANE LONGITUDE|degrees");
        client = hub.Open("Atc", this);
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
            var args = Args(station.Value);
            Say(AtcLineKind.Pilot, Tr.F("atc.say." + action.Id + ".pilot", args), station.Value, own: true);
            busy = true;
            _ = Task.Delay(ReplyDelay).ContinueWith(_ =>
            {
                lock (gate)
                {
                    busy = false;
                    if (!open) return;
                    Apply(action.Id);
                    Say(AtcLineKind.Controller, Tr.F("atc.say." + action.Id + ".atc", args), station.Value, own: false);
                }
                Publish(force: true);
            }, TaskScheduler.Default);
        }
        Publish(force: true);
        return Task.FromResult(AtcSubmitOutcome.Accepted);
    }

    /// <summary>Tunes COM1 (or COM2) to a frequency in MHz ("121.700"); false without a simulator.</summary>
    public Task<bool> TuneAsync(string frequency, bool com2 = false)
    {
        if (!client.Connected || !decimal.TryParse(frequency, NumberStyles.Float, Inv, out var mhz)) return Task.FromResult(false);
        var hz = (uint)Math.Round(mhz * 1_000_000m);
        client.Post(sc => sc.TransmitClientEvent(0, (Ids)(client.IdBase + (uint)(com2 ? Ids.Com2 : Ids.Com1)), hz, (Ids)client.IdBase,
            SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY));
        return Task.FromResult(true);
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
            case "clearance": EnsureSquawk(); cleared = true; break;
            case "pushback": pushApproved = true; break;
            case "taxi": taxiCleared = true; break;
            case "takeoff": takeoffCleared = true; break;
            case "checkin": checkedIn = true; break;
            case "landing": landingCleared = true; break;
        }
    }

    /// <summary>The requests a station takes now.</summary>
    private List<string> Menu(string kind)
    {
        var ground = OnGround;
        var menu = new List<string>();
        switch (kind)
        {
            case "DEL":
                if (ground && !cleared) menu.Add("clearance");
                break;
            case "GND":
                if (ground && !cleared) menu.Add("clearance");
                if (ground && cleared && !pushApproved) menu.Add("pushback");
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

    private (NavAirport Airport, NavFrequency Freq)? Tuned() => Station(com1);

    private (NavAirport Airport, NavFrequency Freq)? Station(ISimVar com)
    {
        if (!com.HasValue || com.Value <= 0) return null;
        var mhz = Mhz(com.Value);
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
                Language = AppLanguages.VoiceOf(Tr.Language), Text = text, SpeedPercent = s.AtcTtsSpeed, Volume = s.AtcVoiceVolume,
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
                pending = null;
                squawk = "";
                served.Clear();
            }
            else if (!want && open) open = false;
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

    private void Publish(bool force)
    {
        AtcCommsSnapshot snapshot;
        lock (gate) snapshot = Snapshot();
        var sign = string.Join("|", snapshot.SessionOpen, snapshot.Epoch, seq, snapshot.Radio, snapshot.Busy, snapshot.PlanLoaded, snapshot.DataMissing,
            string.Join(",", snapshot.Actions.Select(a => a.Id)), snapshot.EmptyReason, snapshot.Cpdlc?.LoggedOn, snapshot.Cpdlc?.Pending?.Text,
            snapshot.Cpdlc?.OnGround, snapshot.Cpdlc?.LogonStation, snapshot.Chips.Count, snapshot.IsVfr);
        lock (gate)
        {
            if (!force && sign == signature) return;
            signature = sign;
        }
        AtcComms.Set(snapshot);
    }

    private AtcCommsSnapshot Snapshot()
    {
        var station = open ? Tuned() : null;
        var com1Text = com1.HasValue && com1.Value > 0 ? Mhz(com1.Value) : "";
        var second = open ? Station(com2) : null;
        var reason = !com1.HasValue || com1.Value <= 0 ? AtcMenuEmptyReason.RadioOff
            : station == null ? AtcMenuEmptyReason.NoStation
            : station.Value.Freq.Kind == "ATIS" ? AtcMenuEmptyReason.MonitorOnly : AtcMenuEmptyReason.None;
        var actions = station == null ? [] : Menu(station.Value.Freq.Kind).Select(id => new AtcAction(id, Tr.T("atc.action." + id))).ToList();
        var rules = settings.Current.NatcFlightRules;
        var chips = new List<AtcChip>();
        if (cleared)
        {
            chips.Add(new AtcChip("Cleared To", Arrival()));
            chips.Add(new AtcChip("Runway", Runway()));
            chips.Add(new AtcChip("Initial Climb", Initial()));
            chips.Add(new AtcChip("Squawk", squawk));
        }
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
            },
            Lines = [.. lines],
            MenuKind = AtcMenuKind.Request,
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
    }

    void ISimClientSink.OnDisconnected() { }

    void ISimClientSink.OnMessage(SIMCONNECT_RECV data) { }

    public void Dispose() => timer.Dispose();
}
