namespace quadaTro.Core.State;

/// <summary>The checklist of the loaded aircraft as it stands in the flight.</summary>
public sealed class ChecklistState
{
    public static readonly ChecklistState Empty = new();

    /// <summary>Goes up each time another sheet is loaded or everything is reset.</summary>
    public int Revision { get; init; }
    /// <summary>The flight phase now.</summary>
    public int Phase { get; init; }
    /// <summary>The checklist file was read.</summary>
    public bool WorkbookLoaded { get; init; }
    /// <summary>The simulator has an aircraft loaded.</summary>
    public bool AircraftLoaded { get; init; }
    /// <summary>The loaded aircraft's type, "A20N".</summary>
    public string Aircraft { get; init; } = "";
    /// <summary>The sheet in use: the aircraft's own or GENERIC; empty when there is none.</summary>
    public string Sheet { get; init; } = "";
    public IReadOnlyList<ChecklistSectionState> Sections { get; init; } = [];
    public int Done { get; init; }
    public int Total { get; init; }

    /// <summary>There is a sheet with sections to show.</summary>
    public bool Loaded => WorkbookLoaded && AircraftLoaded && Sections.Count > 0;
}
