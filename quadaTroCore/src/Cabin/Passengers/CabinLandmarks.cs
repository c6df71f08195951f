namespace quadaTro.Core.Cabin.Passengers;

/// <summary>Sights passengers look out for on the way, with their names by language.</summary>
public static class CabinLandmarks
{
    public sealed class Landmark
    {
        public Landmark(string key, string en, string zh)
        {
            Key = key;
            names = new Dictionary<string, string> { ["en"] = en, ["zh-CN"] = zh, ["zh-TW"] = zh };
        }

        private readonly Dictionary<string, string> names;
        public string Key { get; }

        /// <summary>The name in a UI language code; English when that language has none.</summary>
        public string Name(string code) => names.TryGetValue(code, out var n) ? n : names["en"];
    }

    public static readonly IReadOnlyList<Landmark> All =
    [
        new("everest", "Mount Everest", "珠穆朗玛峰"),
        new("fuji", "Mount Fuji", "富士山"),
        new("grandCanyon", "the Grand Canyon", "科罗拉多大峡谷"),
        new("alps", "Mont Blanc", "勃朗峰"),
        new("greatWall", "the Great Wall", "长城"),
        new("kilimanjaro", "Mount Kilimanjaro", "乞力马扎罗山"),
        new("uluru", "Uluru", "乌鲁鲁"),
        new("greenland", "the Greenland ice sheet", "格陵兰冰盖"),
        new("niagara", "Niagara Falls", "尼亚加拉瀑布"),
        new("sahara", "the Sahara", "撒哈拉沙漠"),
    ];

    public static Landmark? Find(string? key) => All.FirstOrDefault(l => l.Key == key);
}
