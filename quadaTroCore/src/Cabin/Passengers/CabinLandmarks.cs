namespace quadaTro.Core.Cabin.Passengers;

/// <summary>Sights passengers look out for on the way, with their names by language.</summary>
public static class CabinLandmarks
{
    public sealed class Landmark
    {
        public Landmark(string key, double latitude, double longitude, string en, string zh)
        {
            Key = key;
            Latitude = latitude;
            Longitude = longitude;
            names = new Dictionary<string, string> { ["en"] = en, ["zh-CN"] = zh, ["zh-TW"] = zh };
        }

        private readonly Dictionary<string, string> names;
        public string Key { get; }
        public double Latitude { get; }
        public double Longitude { get; }

        /// <summary>The name in a UI language code; English when that language has none.</summary>
        public string Name(string code) => names.TryGetValue(code, out var n) ? n : names["en"];
    }

    public static readonly IReadOnlyList<Landmark> All =
    [
        new("everest", 27.988, 86.925, "Mount Everest", "珠穆朗玛峰"),
        new("fuji", 35.361, 138.727, "Mount Fuji", "富士山"),
        new("grandCanyon", 36.107, -112.113, "the Grand Canyon", "科罗拉多大峡谷"),
        new("alps", 45.833, 6.865, "Mont Blanc", "勃朗峰"),
        new("greatWall", 40.432, 116.570, "the Great Wall", "长城"),
        new("kilimanjaro", -3.068, 37.356, "Mount Kilimanjaro", "乞力马扎罗山"),
        new("uluru", -25.344, 131.036, "Uluru", "乌鲁鲁"),
        new("greenland", 72.0, -40.0, "the Greenland ice sheet", "格陵兰冰盖"),
        new("niagara", 43.083, -79.074, "Niagara Falls", "尼亚加拉瀑布"),
        new("sahara", 23.4, 12.0, "the Sahara", "撒哈拉沙漠"),
    ];

    public static Landmark? Find(string? key) => All.FirstOrDefault(l => l.Key == key);

    /// <summary>The landmark within <paramref name="radiusNm"/> nautical miles of a position, if any.</summary>
    public static Landmark? Near(double latitude, double longitude, double radiusNm)
        => All.FirstOrDefault(l => DistanceNm(latitude, longitude, l.Latitude, l.Longitude) <= radiusNm);

    internal static double DistanceNm(double lat1, double lon1, double lat2, double lon2)
    {
        const double R = 3440.065;
        double Rad(double d) => d * Math.PI / 180;
        double dLat = Rad(lat2 - lat1), dLon = Rad(lon2 - lon1);
        double a = Math.Sin(dLat / 2) * Math.Sin(dLat / 2) + Math.Cos(Rad(lat1)) * Math.Cos(Rad(lat2)) * Math.Sin(dLon / 2) * Math.Sin(dLon / 2);
        return 2 * R * Math.Asin(Math.Min(1, Math.Sqrt(a)));
    }
}
