namespace quadaTro.Core.Atc;

/// <summary>Who said a transcript line.</summary>
public enum AtcLineKind
{
    Pilot,
    Controller,
    /// <summary>Another aircraft on the frequency.</summary>
    Aircraft,
    /// <summary>Another pilot's readback.</summary>
    TrafficPilot,
    Cpdlc,
}

/// <summary>Whether the menu offers requests or answers to what the controller asked.</summary>
public enum AtcMenuKind
{
    Request,
    Response,
}

/// <summary>Why the menu is empty.</summary>
public enum AtcMenuEmptyReason
{
    None,
    RadioOff,
    /// <summary>The radio is on an information frequency (ATIS).</summary>
    MonitorOnly,
    OutOfRange,
    NoStation,
}

public enum AtcSubmitOutcome
{
    Accepted,
    /// <summary>The same request was already sent.</summary>
    Stale,
    Busy,
    PlanImporting,
    MenuChanged,
    NoStation,
    NotRunning,
}

public enum AtcCpdlcCommand
{
    LogonRequest,
    Logoff,
    PdcRequest,
    RequestDirect,
    ClimbTo,
    DescentTo,
    RequestPushback,
    RequestTaxi,
    Wilco,
    Roger,
    Affirm,
    Negative,
    Unable,
    Standby,
}

public enum AtcCpdlcDirection
{
    Uplink,
    Downlink,
}

public enum AtcCpdlcOutcome
{
    Accepted,
    NotRunning,
    NotLoggedOn,
    NoStation,
    NothingPending,
    InvalidArgument,
    NotAvailable,
}
