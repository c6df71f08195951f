namespace quadaTro.Core.Apron;

/// <summary>Distances and local offsets on the earth's surface, good for an airport's extent.</summary>
public static class ApronGeo
{
    private const double MetersPerDegree = 111320.0;

    /// <summary>Metres east and north of the reference point.</summary>
    public static (double East, double North) Offset(double refLat, double refLon, double lat, double lon) =>
        ((lon - refLon) * MetersPerDegree * Math.Cos(refLat * Math.PI / 180.0), (lat - refLat) * MetersPerDegree);

    /// <summary>The point the offset leads to from the reference point.</summary>
    public static (double Latitude, double Longitude) Move(double refLat, double refLon, double east, double north) =>
        (refLat + north / MetersPerDegree, refLon + east / (MetersPerDegree * Math.Cos(refLat * Math.PI / 180.0)));

    public static double Meters(double lat1, double lon1, double lat2, double lon2)
    {
        var (e, n) = Offset(lat1, lon1, lat2, lon2);
        return Math.Sqrt(e * e + n * n);
    }
}
