using System.Text.Json.Serialization;

namespace quadaTro.Core.Career;

/// <summary>One leg of a schedule: proposed, then accepted, in progress, completed or skipped.</summary>
public sealed class CareerLeg
{
    public string FlightNo { get; set; } = "";
    public string Dep { get; set; } = "";
    public string Arr { get; set; } = "";
    /// <summary>The type rating the leg is flown with.</summary>
    public string Aircraft { get; set; } = "";
    /// <summary>ICAO type of the timetable flight.</summary>
    public string AircraftType { get; set; } = "";
    public int DistanceNm { get; set; }
    public int BlockMinutes { get; set; }
    /// <summary>Scheduled off-block time, Unix ms; 0 while only proposed.</summary>
    public long DepartureUnixMs { get; set; }
    /// <summary>"", "accepted", "inProgress", "completed" or "skipped".</summary>
    public string Status { get; set; } = "";
    public bool? Qualified { get; set; }
    public bool? Positioning { get; set; }
    /// <summary>The mission this leg flies, if any.</summary>
    public string? MissionId { get; set; }

    [JsonIgnore] public string Route => Dep + " -> " + Arr;

    [JsonIgnore] public string Block => BlockMinutes <= 0 ? "" : $"{BlockMinutes / 60}:{BlockMinutes % 60:00}";

    /// <summary>Report time, 45 minutes before the scheduled off-block time (UTC).</summary>
    [JsonIgnore] public string Report => DepartureUnixMs <= 0 ? ""
        : DateTimeOffset.FromUnixTimeMilliseconds(DepartureUnixMs).AddMinutes(-45).UtcDateTime.ToString("MM-dd HH:mm'Z'", System.Globalization.CultureInfo.InvariantCulture);

    [JsonIgnore] public bool IsPending => Status is "accepted" or "inProgress";
}
