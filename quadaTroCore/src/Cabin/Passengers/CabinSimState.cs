namespace quadaTro.Core.Cabin.Passengers;

/// <summary>The cabin simulation as it stands, read by the Pax page on every tick.</summary>
public sealed class CabinSimState
{
    public bool Running { get; set; }
    /// <summary>The flight phase the cabin is in, as the index of the ten phases.</summary>
    public int Phase { get; set; }
    /// <summary>The crew reported the cabin secure for landing.</summary>
    public bool SecuredForLanding { get; set; }
    /// <summary>"" when not boarding, else started, boarding, complete.</summary>
    public string BoardingStage { get; set; } = "";
    public bool Deboarding { get; set; }
    public bool IfeDown { get; set; }
    /// <summary>0 off, 1 poor, 2 slow, 3 full.</summary>
    public int WifiQuality { get; set; }
    public int PendingCalls { get; set; }
    /// <summary>Minutes since the simulation started.</summary>
    public double Minutes { get; set; }
    public CabinSystems Systems { get; set; } = new();
    public List<CabinEvent> Events { get; set; } = [];
    public List<CabinMarker> Markers { get; set; } = [];
    public List<CabinMarker> Hazards { get; set; } = [];
    public List<CabinMarker> BusyLavatories { get; set; } = [];
    public List<CabinCrewMember> Crew { get; set; } = [];
    /// <summary>The report of the last finished flight, null before one.</summary>
    public CabinFlightReport? Report { get; set; }
}
