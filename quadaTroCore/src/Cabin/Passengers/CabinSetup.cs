using System.Globalization;

namespace quadaTro.Core.Cabin.Passengers;

/// <summary>
/// Everything that shapes the cabin of this flight: what the plan gave (route, aircraft,
/// passengers, times) and the preferences of the cabin setup window (service level, menus,
/// facilities, boarding).
/// </summary>
public sealed class CabinSetup
{
    /// <summary>The setup of the current flight.</summary>
    public static CabinSetup Current { get; } = new();

    public CabinSetup() => ResetPreferences();

    // From the plan
    public string Flight { get; set; } = "";
    public string Airline { get; set; } = "";
    public string OriginIcao { get; set; } = "";
    public string ArrivalIcao { get; set; } = "";
    public string Route { get; set; } = "";
    public string AircraftCode { get; set; } = "";
    public string LayoutKey { get; set; } = "";
    public int Passengers { get; set; } = 150;
    /// <summary>Checked baggage in kg.</summary>
    public int Baggage { get; set; }
    public bool International { get; set; }
    /// <summary>Scheduled departure, time of day.</summary>
    public TimeSpan Std { get; set; } = new(12, 0, 0);
    public TimeSpan Block { get; set; } = new(2, 0, 0);

    // Preferences
    /// <summary>Service level: 0 low-cost, 1 standard, 2 luxury.</summary>
    public int Tier { get; set; }
    /// <summary>Menu per cabin ("business", "economy").</summary>
    public Dictionary<string, CabinMenu> Menus { get; set; } = [];
    public bool WaterRounds { get; set; }
    public bool CrewMeals { get; set; }
    /// <summary>Share of special meals, percent.</summary>
    public int SpecialMeals { get; set; }
    public bool LimitStock { get; set; }
    public int MealStock { get; set; }
    /// <summary>Index into USD, CNY, JPY, EUR, KRW.</summary>
    public int Currency { get; set; }
    public bool TrackRevenue { get; set; }
    /// <summary>0 none, 1 air-to-ground, 2 Ku band, 3 Ka band.</summary>
    public int Wifi { get; set; }
    public bool WifiPaid { get; set; }
    /// <summary>0 none, 1 overhead, 2 seat-back, 3 own device.</summary>
    public int Ife { get; set; }
    public bool Usb { get; set; }
    public bool SafetyCards { get; set; }
    public bool Magazines { get; set; }
    /// <summary>Index into the boarding protocols (random, front to back …).</summary>
    public int Protocol { get; set; }
    public bool CrewBoard { get; set; }
    public int IntervalSeconds { get; set; }
    public bool FixedInterval { get; set; }

    /// <summary>A cabin's menu: the meal grade (0 same as economy, 1 upgraded, 2 full) and the drinks tier.</summary>
    public sealed class CabinMenu
    {
        public int Meal { get; set; }
        /// <summary>0 soft drinks, 1 soft and paid bar, 2 bar, 3 premium bar.</summary>
        public int Drinks { get; set; }
    }

    /// <summary>Sets the service level and the menus and facilities that come with it.</summary>
    public void ApplyTier(int tier)
    {
        Tier = Math.Max(0, Math.Min(2, tier));
        (int meal, int premiumDrinks, int economyDrinks, int wifi, bool paid, int ife, bool extras, int special) = Tier switch
        {
            0 => (0, 1, 1, 0, true, 0, false, 0),
            2 => (2, 3, 2, 3, false, 2, true, 10),
            _ => (1, 2, 0, 2, true, 2, true, 5),
        };
        Menus = new Dictionary<string, CabinMenu>
        {
            ["business"] = new() { Meal = meal, Drinks = premiumDrinks },
            ["economy"] = new() { Meal = 0, Drinks = economyDrinks },
        };
        Wifi = wifi;
        WifiPaid = paid;
        Ife = ife;
        Usb = extras;
        Magazines = extras;
        WaterRounds = extras;
        SafetyCards = true;
        SpecialMeals = special;
        TrackRevenue = Tier == 0;
        LimitStock = Tier == 0;
        MealStock = Tier == 0 ? 60 : 200;
    }

    /// <summary>Back to the standard service level and the default boarding.</summary>
    public void ResetPreferences()
    {
        ApplyTier(1);
        CrewMeals = true;
        Currency = 0;
        Protocol = 0;
        CrewBoard = true;
        IntervalSeconds = 6;
        FixedInterval = false;
    }

    /// <summary>Minutes boarding takes: 15 plus one per eight passengers, 20 to 50.</summary>
    public int BoardingMinutes => Math.Max(20, Math.Min(50, 15 + Passengers / 8));

    /// <summary>The day of the flight as clock times: check-in, boarding, crew, departure, and the block time.</summary>
    public CabinTimeline Timeline()
    {
        static string At(TimeSpan t) => TimeSpan.FromMinutes(((t.TotalMinutes % 1440) + 1440) % 1440).ToString(@"hh\:mm", CultureInfo.InvariantCulture);
        var boardingEnd = Std - TimeSpan.FromMinutes(10);
        return new CabinTimeline(
            At(Std - TimeSpan.FromHours(International ? 3 : 2)),
            At(boardingEnd - TimeSpan.FromMinutes(BoardingMinutes)),
            At(boardingEnd),
            At(Std - TimeSpan.FromMinutes(60)),
            At(Std),
            (int)Block.TotalHours + ":" + Block.Minutes.ToString("00", CultureInfo.InvariantCulture));
    }
}

/// <summary>Clock times of the flight's day, "HH:mm", and the block time "h:mm".</summary>
public sealed record CabinTimeline(string CheckIn, string Boarding, string BoardingEnd, string Crew, string Departure, string Flight);
