namespace quadaTro.Core.Airport;

/// <summary>One chart of an airport.</summary>
public sealed class AirportChart
{
    /// <summary>Unique within the airport's list.</summary>
    public string Id { get; init; } = "";
    public string Title { get; init; } = "";
    /// <summary>The chart's number in its publication ("10-9"); may be empty.</summary>
    public string IndexNumber { get; init; } = "";
    /// <summary>ARR, APP, APT, TAXI, GND, DEP or REF.</summary>
    public string Category { get; init; } = "";
    /// <summary>The runways an approach chart serves ("09L").</summary>
    public IReadOnlyList<string> Runways { get; init; } = [];
    /// <summary>What <c>ChartImageAsync</c> takes for the day and night pictures; empty when there is none.</summary>
    public string ImageDay { get; init; } = "";
    public string ImageNight { get; init; } = "";
    /// <summary>The native picture size in pixels; 0 when not known.</summary>
    public int Width { get; init; }
    public int Height { get; init; }
    /// <summary>Where the chart is drawn to scale, for the aircraft marker; null when it is not.</summary>
    public ChartPlanview? Planview { get; init; }
}

/// <summary>
/// The part of a chart drawn to scale: a latitude/longitude box and the pixel box it fills on
/// the native picture, mapped linearly.
/// </summary>
public sealed class ChartPlanview
{
    public double North { get; init; }
    public double South { get; init; }
    public double West { get; init; }
    public double East { get; init; }
    public double Left { get; init; }
    public double Top { get; init; }
    public double Right { get; init; }
    public double Bottom { get; init; }

    /// <summary>The pixel of a position; false when it lies outside the drawn box.</summary>
    public bool TryProject(double latitude, double longitude, out double px, out double py)
    {
        px = py = 0;
        if (North <= South || East <= West) return false;
        if (latitude > North || latitude < South || longitude < West || longitude > East) return false;
        px = Left + (longitude - West) / (East - West) * (Right - Left);
        py = Top + (North - latitude) / (North - South) * (Bottom - Top);
        return true;
    }
}
