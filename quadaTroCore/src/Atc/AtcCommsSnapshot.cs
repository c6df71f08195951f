namespace quadaTro.Core.Atc;

/// <summary>The ATC session as the comms page shows it; a new snapshot replaces the old on each change.</summary>
public sealed record AtcCommsSnapshot
{
    public static readonly AtcCommsSnapshot Empty = new();

    public bool SessionOpen { get; init; }
    /// <summary>Counts the sessions; line numbers start over with each.</summary>
    public int Epoch { get; init; }
    public bool Loading { get; init; }
    /// <summary>No navigation data is installed, so there are no stations.</summary>
    public bool DataMissing { get; init; }
    public bool PlanLoaded { get; init; }
    public bool PlanImporting { get; init; }
    public bool IsVfr { get; init; }
    public bool PlanFiledVfr { get; init; }
    public bool FlightRulesForced { get; init; }
    public bool FlightRulesPending { get; init; }
    /// <summary>The controller is speaking or a request awaits its answer.</summary>
    public bool Transmitting { get; init; }
    public bool Busy { get; init; }
    public bool Queued { get; init; }
    public string QueuedAction { get; init; } = "";
    public bool TrafficEnabled { get; init; }
    public int TrafficActive { get; init; }
    public int TrafficParked { get; init; }
    public AtcRadio Radio { get; init; } = new();
    public IReadOnlyList<AtcLine> Lines { get; init; } = [];
    public IReadOnlyList<AtcMessage> Messages { get; init; } = [];
    public AtcMenuKind MenuKind { get; init; }
    public IReadOnlyList<AtcAction> Actions { get; init; } = [];
    public AtcMenuEmptyReason EmptyReason { get; init; }
    /// <summary>The clearance so far, item by item.</summary>
    public IReadOnlyList<AtcChip> Chips { get; init; } = [];
    public IReadOnlyList<AtcRadioAirport> RadioAirports { get; init; } = [];
    public AtcCpdlcState? Cpdlc { get; init; }
}

/// <summary>What COM1 and COM2 are on.</summary>
public sealed record AtcRadio
{
    /// <summary>COM1 is on a station's frequency.</summary>
    public bool Tuned { get; init; }
    /// <summary>"RJTT_GND".</summary>
    public string Station { get; init; } = "";
    /// <summary>"Tokyo Ground".</summary>
    public string StationTitle { get; init; } = "";
    public string Frequency { get; init; } = "";
    /// <summary>COM1's frequency as "121.700"; empty while not known.</summary>
    public string Com1 { get; init; } = "";
    public string Squawk { get; init; } = "";
    public string AtisLetter { get; init; } = "";
    public string AtisIcao { get; init; } = "";
    public string Com2Station { get; init; } = "";
    public string Com2Frequency { get; init; } = "";
    public bool AutoTune { get; init; }
    /// <summary>The airport of the tuned station.</summary>
    public string AirportIcao { get; init; } = "";
}

/// <summary>One request or answer on offer.</summary>
public sealed record AtcAction(string Id, string Label, bool IsSubMenu = false);

/// <summary>One transcript line.</summary>
public sealed record AtcLine
{
    public int Seq { get; init; }
    public AtcLineKind Kind { get; init; }
    public DateTime Time { get; init; }
    public string Text { get; init; } = "";
    /// <summary>Who spoke, where the kind does not say it (the own callsign).</summary>
    public string Byline { get; init; } = "";
    public string Station { get; init; } = "";
    public string StationFrequency { get; init; } = "";
    public bool Own { get; init; }
    public bool Com2 { get; init; }
}

/// <summary>A notice of the ATC engine; a non-warning is a failure.</summary>
public sealed record AtcMessage(DateTime Time, string Key, string Text, bool Warning, bool Fatal = false);

public sealed record AtcChip(string Title, string Info);

/// <summary>An airport's frequencies, grouped by service.</summary>
public sealed record AtcRadioAirport(string Icao, string Name, IReadOnlyList<AtcRadioGroup> Groups);

public sealed record AtcRadioGroup(string Title, string Text, IReadOnlyList<AtcRadioEntry> Entries);

public sealed record AtcRadioEntry(string Frequency, IReadOnlyList<string> Runways, string CpdlcLogonCode);

public sealed record AtcCpdlcState
{
    public bool Ready { get; init; }
    public bool LoggedOn { get; init; }
    /// <summary>The station a logon goes to; empty when none is in reach.</summary>
    public string LogonStation { get; init; } = "";
    /// <summary>The centre to tune for a logon, where the airport has none.</summary>
    public string CenterLogonCode { get; init; } = "";
    public bool OnGround { get; init; }
    public bool HasIfrClearance { get; init; }
    public AtcCpdlcPending? Pending { get; init; }
    public IReadOnlyList<AtcCpdlcMessage> Messages { get; init; } = [];
}

/// <summary>An uplink awaiting the pilot's answer, and the answers it takes.</summary>
public sealed record AtcCpdlcPending(string Text, IReadOnlyList<AtcCpdlcCommand> Responses);

public sealed record AtcCpdlcMessage(DateTime Time, AtcCpdlcDirection Direction, string From, string To, string Text);
