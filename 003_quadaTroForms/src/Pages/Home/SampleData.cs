/*
 * Fixed placeholder values for designing the home page, shown as an airport pair, preformatted
 * HH:mm time strings, a progress fraction, altitudes in feet, and a list of four-letter airport
 * codes.
 */
namespace quadaTro.Forms.Pages.Home;

/// <summary>界面设计用的占位数据。</summary>
internal static class SampleData
{
    public const string AirlineName = "China Eastern";
    public const string FlightNumber = "MU523";
    public const string Departure = "ZSPD";
    public const string Arrival = "RJTT";
    /// <summary>
    /// A fraction of the route between 0 and 1, the same scale as the progress track's value.
    /// </summary>
    public const float Progress = 0.42f;

    public const string LocalTime = "14:26";
    public const string UtcTime = "06:26";
    public const string FlightTime = "01:32";
    public const string Remaining = "02:05";

    public const int CruiseAltitude = 35000;
    public const int TransitionAltitude = 9850;
    public const int TransitionLevel = 11800;

    public static readonly string[] Airports =
    {
        "ZSPD", "ZSSS", "ZBAA", "ZBAD", "ZGGG", "ZGSZ", "ZUUU", "ZSHC",
        "RJTT", "RJAA", "RJBB", "RJCC", "RKSI", "VHHH", "RCTP", "WSSS",
        "KLAX", "EGLL",
    };
}
