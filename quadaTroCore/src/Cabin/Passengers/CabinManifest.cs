using quadaTro.Core.I18n;

namespace quadaTro.Core.Cabin.Passengers;

/// <summary>The passengers of this flight, the service plan, what passengers said, and the sales catalogue.</summary>
public static class CabinManifest
{
    private static List<CabinPassenger> passengers = [];

    /// <summary>Raised after a new manifest was set.</summary>
    public static event Action? Changed;

    public static List<CabinPassenger> Passengers => passengers;

    /// <summary>A manifest has been built or restored for this flight.</summary>
    public static bool Loaded { get; private set; }

    public static List<CabinService> Services { get; private set; } = [];

    public static List<CabinOpinion> Opinions { get; } = [];

    /// <summary>What the crew sells on board; kept with the cabin preferences.</summary>
    public static List<CabinProduct> Catalog { get; } =
    [
        new() { Category = "food", Name = "Sandwich", Price = 8, Stock = 30 },
        new() { Category = "food", Name = "Instant noodles", Price = 5, Stock = 30 },
        new() { Category = "drink", Name = "Cola", Price = 3, Stock = 60 },
        new() { Category = "drink", Name = "Coffee", Price = 3, Stock = 60 },
        new() { Category = "chocolate", Name = "Chocolate bar", Price = 4, Stock = 40 },
        new() { Category = "perfume", Name = "Eau de parfum 50 ml", Price = 65, Stock = 10 },
        new() { Category = "souvenir", Name = "Model aircraft", Price = 25, Stock = 10 },
    ];

    /// <summary>Takes a new passenger list and plans the services for <see cref="CabinSetup.Current"/>.</summary>
    public static void Set(List<CabinPassenger> list)
    {
        passengers = list ?? [];
        Services = PlanServices(CabinSetup.Current);
        Opinions.Clear();
        Loaded = true;
        Changed?.Invoke();
    }

    /// <summary>Passengers on the manifest with a seat of their own (lap infants not counted).</summary>
    public static int Manifested => passengers.Count(p => p.Name != null);

    public static int Boarded => passengers.Count(p => p.Name != null && p.Aboard);

    public static int AverageSatisfaction => Average(p => p.Satisfaction);

    /// <summary>The rounded mean of a value over the named passengers; 0 without any.</summary>
    public static int Average(Func<CabinPassenger, int> value)
    {
        var named = passengers.Where(p => p.Name != null).ToList();
        return named.Count == 0 ? 0 : (int)Math.Round(named.Average(value));
    }

    /// <summary>Share of named passengers, percent, for whom a need is pressing (70 or more).</summary>
    public static int PressingPercent(Func<CabinPassenger, int> need)
    {
        var named = passengers.Where(p => p.Name != null).ToList();
        return named.Count == 0 ? 0 : (int)Math.Round(100.0 * named.Count(p => need(p) >= 70) / named.Count);
    }

    /// <summary>
    /// The services a flight of this length gets: drinks always, a meal from 90 minutes, a sales
    /// round when there is something to sell, water rounds from three hours when wanted.
    /// </summary>
    public static List<CabinService> PlanServices(CabinSetup setup)
    {
        double minutes = setup.Block.TotalMinutes;
        var list = new List<CabinService> { new() { Name = "drinks", When = "afterTakeoff" } };
        if (minutes >= 90) list.Add(new CabinService { Name = "meal", When = "cruise", HasSummary = true, MealPa = "meal" });
        if (Catalog.Count > 0) list.Add(new CabinService { Name = "sales", When = "cruise", HasSummary = true, MealPa = "sales" });
        if (setup.WaterRounds && minutes >= 180) list.Add(new CabinService { Name = "water", When = "cruise" });
        return list;
    }

    /// <summary>When a service starts, in the UI language.</summary>
    public static string WhenText(CabinService service) => Tr.T("pax.when." + service.When);

    /// <summary>What a service offers in the premium cabins or in economy.</summary>
    public static string MenuText(CabinService service, bool premium)
    {
        var menu = CabinSetup.Current.Menus.TryGetValue(premium ? "business" : "economy", out var m) ? m : new CabinSetup.CabinMenu();
        string[] drinks = ["pax.drink.soft", "pax.drink.softPaidBar", "pax.drink.bar", "pax.drink.premiumBar"];
        return service.Name switch
        {
            "drinks" => Tr.T(drinks[Math.Max(0, Math.Min(3, menu.Drinks))]),
            "meal" => premium ? Tr.T(new[] { "pax.meal.premium.same", "pax.meal.premium.up", "pax.meal.premium.full" }[Math.Max(0, Math.Min(2, menu.Meal))]) : Tr.T("pax.menu.economyMeal"),
            "sales" => premium ? "--" : Tr.T("pax.menu.sales"),
            "water" => Tr.T("pax.menu.water"),
            _ => "--",
        };
    }

    private static readonly string[] CrewFirst = ["Anna", "Mei", "Sofia", "Yuki", "Laura", "Emma", "Lin", "Chloe", "Daniel", "Lucas", "Kenji", "Wei"];
    private static readonly string[] CrewLast = ["Chen", "Smith", "Tanaka", "Müller", "Martin", "Garcia", "Wang", "Kim", "Rossi", "Brown"];

    /// <summary>
    /// The cabin crew: the running simulation's, else one per 50 seats (at least two) or one per
    /// crew seat when the layout has more; the first is the purser, named after the settings.
    /// </summary>
    public static List<CabinCrewMember> CurrentCrew(string? chiefPurserName)
    {
        var sim = CabinSim.Current;
        if (sim.Running && sim.Crew.Count > 0) return sim.Crew;
        var layout = LayoutLibrary.Parse(CabinSetup.Current);
        int count = Math.Max(2, Math.Max((layout.Seats() + 49) / 50, Math.Min(layout.CrewSeats, (Manifested + 49) / 50 + 1)));
        var crew = new List<CabinCrewMember>();
        for (int i = 0; i < count; i++)
        {
            int h = (int)(ManifestBuilder.Hash(CabinSetup.Current.Flight + "#" + i) % 997);
            crew.Add(new CabinCrewMember
            {
                Name = i == 0 && !string.IsNullOrWhiteSpace(chiefPurserName) ? chiefPurserName!.Trim() : CrewFirst[(h + i) % CrewFirst.Length] + " " + CrewLast[h % CrewLast.Length],
                Role = i == 0 ? "purser" : "attendant",
                Position = "seated",
                Task = "standby",
                Male = CrewMale(i),
            });
        }
        return crew;
    }

    /// <summary>Whether crew member <paramref name="index"/> is drawn as a man: every third one is.</summary>
    public static bool CrewMale(int index) => index >= 0 && index % 3 == 2;
}
