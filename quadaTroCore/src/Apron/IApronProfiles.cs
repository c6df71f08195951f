namespace quadaTro.Core.Apron;

/// <summary>The apron's aircraft and airport profiles, its stand maps, and the live preview of an aircraft profile.</summary>
public interface IApronProfiles
{
    /// <summary>Raised with the type after an aircraft profile was saved, imported or reset.</summary>
    event Action<string?>? AircraftChanged;
    /// <summary>Raised with the code after an airport profile or stand map changed.</summary>
    event Action<string>? AirportChanged;
    event Action? LiveChanged;

    /// <summary>The UserSettings names an airport profile may override.</summary>
    IReadOnlyList<string> AirportSettingKeys { get; }
    /// <summary>False while the simulator's vehicle models are not known yet.</summary>
    bool AircraftReady { get; }

    List<ApronAircraftType> AircraftTypes();
    /// <summary>The user's profile of the type; null when there is none.</summary>
    ApronAircraftProfile? GetAircraft(string type);
    bool HasUserAircraft(string type);
    ApronAircraftDefaults AircraftDefaults(string type);
    /// <summary>The body frame of the type; null while the apron has not seen it.</summary>
    ApronAircraftFrame? Frame(string type);
    /// <summary>The points the apron places for the type with the profile; empty when it cannot place them.</summary>
    IReadOnlyList<ApronServicePointInfo> ServicePoints(string type, ApronAircraftProfile? profile);
    IReadOnlyList<string> VehicleChoices(string service);
    void SaveAircraft(ApronAircraftProfile profile);
    void ResetAircraft(string type);
    string ExportAircraft(string type);

    IReadOnlyList<ApronAirportEntry> Airports();
    ApronAirportProfile? GetAirport(string icao);
    bool HasAirportProfile(string icao);
    ApronStandMap? StandMap(string icao);
    void SaveAirport(ApronAirportProfile profile);
    void ResetAirport(string icao);
    string ExportAirport(string icao);
    /// <summary>The jetway model at the stand; null when there is none to adjust.</summary>
    string? BridgeModel(string icao, int stand);
    ApronRotunda? GetRotunda(string icao, int stand, bool model);
    /// <summary>Stores the correction for the stand, or for its jetway model; null removes it.</summary>
    void SetRotunda(string icao, int stand, bool model, ApronRotunda? rotunda);

    /// <summary>Reads an exported aircraft or airport profile and saves it.</summary>
    ApronImportResult Import(string json);

    ApronLiveState? Live { get; }
    /// <summary>Places the type's vehicles around the user aircraft; false when the simulator cannot take them.</summary>
    bool LiveStart(string type);
    void LiveStop();
    /// <summary>Marks the service point picked in the window.</summary>
    void LiveSelect(string id);
}
