using System.Text.Json.Serialization;
using quadaTro.Core.Cabin.Passengers;

namespace quadaTro.Core.State;

/// <summary>
/// One flight of the logbook. A flight is known by its time and callsign; the texts read "--"
/// where nothing was known.
/// </summary>
public sealed class FlightLogRecord
{
    /// <summary>When the flight was logged, seconds since 1970 (UTC).</summary>
    public long TimestampUnix { get; set; }
    public string Callsign { get; set; } = "";
    /// <summary>Flown for the career; such flights stay in the logbook.</summary>
    public bool Career { get; set; }
    public string Departure { get; set; } = "--";
    public string Arrival { get; set; } = "--";
    public double? DepartureLatitude { get; set; }
    public double? DepartureLongitude { get; set; }
    public double? ArrivalLatitude { get; set; }
    public double? ArrivalLongitude { get; set; }
    public string Aircraft { get; set; } = "--";
    /// <summary>Time airborne, "1:25".</summary>
    public string Duration { get; set; } = "--";
    /// <summary>Great-circle distance, "412 nm".</summary>
    public string Distance { get; set; } = "--";
    public int OverallScore { get; set; }
    public FlightScoreReport Score { get; set; } = new();
    public LandingAnalysis? Landing { get; set; }
    /// <summary>The cabin's report on a flight with passengers.</summary>
    public CabinFlightReport? Cabin { get; set; }

    [JsonIgnore]
    public string Route => Departure + " → " + Arrival;

    [JsonIgnore]
    public DateTime LocalTime => DateTimeOffset.FromUnixTimeSeconds(TimestampUnix).LocalDateTime;

    /// <summary>What tells flights apart in the logbook and its cloud copy.</summary>
    [JsonIgnore]
    public string Id => TimestampUnix.ToString(System.Globalization.CultureInfo.InvariantCulture) + Callsign;
}
