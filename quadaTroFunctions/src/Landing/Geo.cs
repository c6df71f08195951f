namespace quadaTro.Functions.Landing;

/// <summary>Distances and bearings on the earth, and a point's place relative to a runway.</summary>
internal static class Geo
{
    private const double EarthMeters = 6371000;

    private static double Rad(double deg) => deg * Math.PI / 180;

    public static double Meters(double lat1, double lon1, double lat2, double lon2)
    {
        var dLat = Rad(lat2 - lat1);
        var dLon = Rad(lon2 - lon1);
        var h = Math.Sin(dLat / 2) * Math.Sin(dLat / 2) + Math.Cos(Rad(lat1)) * Math.Cos(Rad(lat2)) * Math.Sin(dLon / 2) * Math.Sin(dLon / 2);
        return 2 * EarthMeters * Math.Asin(Math.Min(1, Math.Sqrt(h)));
    }

    /// <summary>Degrees true from the first point to the second, 0–360.</summary>
    public static double Bearing(double lat1, double lon1, double lat2, double lon2)
    {
        var y = Math.Sin(Rad(lon2 - lon1)) * Math.Cos(Rad(lat2));
        var x = Math.Cos(Rad(lat1)) * Math.Sin(Rad(lat2)) - Math.Sin(Rad(lat1)) * Math.Cos(Rad(lat2)) * Math.Cos(Rad(lon2 - lon1));
        return (Math.Atan2(y, x) * 180 / Math.PI + 360) % 360;
    }

    /// <summary>The turn from one heading to another, −180..180 degrees.</summary>
    public static double Turn(double from, double to) => ((to - from) % 360 + 540) % 360 - 180;

    /// <summary>Metres along a course from an origin, and to the right of it.</summary>
    public static (double Along, double Cross) Offset(double lat0, double lon0, double courseDeg, double lat, double lon)
    {
        var east = Rad(lon - lon0) * Math.Cos(Rad(lat0)) * EarthMeters;
        var north = Rad(lat - lat0) * EarthMeters;
        var c = Rad(courseDeg);
        return (east * Math.Sin(c) + north * Math.Cos(c), east * Math.Cos(c) - north * Math.Sin(c));
    }
}
