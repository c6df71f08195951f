namespace quadaTro.Core.Cabin.Passengers;

/// <summary>
/// Builds the passenger list of a flight from the setup and its seat layout: how many fly in each
/// cabin, who travels together, who they are, where they sit and in which order they board. The
/// same flight, route and setup always give the same manifest.
/// </summary>
public static class ManifestBuilder
{
    /// <summary>The language an airline's passengers mostly speak ("zh", "en" …), from its ICAO code; null when unknown.</summary>
    public static Func<string, string?>? AirlineLanguage { get; set; }

    /// <summary>The boarding protocols in the order the setup stores them.</summary>
    public static readonly string[] Protocols =
        ["random", "frontToBack", "backToFront", "splitFromCentre", "rightRowsFirst", "leftRowsFirst", "higherClassesFirst", "surnameAZ", "surnameZA"];

    private static readonly string[] Cabins = ["first", "business", "premium", "economy"];

    private static readonly Dictionary<string, (string[] Male, string[] Female, string[] Family)> Names = new()
    {
        ["en"] = (["James", "John", "Robert", "Michael", "David", "William", "Thomas", "Daniel", "Matthew", "Andrew"],
                  ["Mary", "Emma", "Olivia", "Sarah", "Emily", "Jessica", "Laura", "Sophie", "Grace", "Hannah"],
                  ["Smith", "Johnson", "Williams", "Brown", "Jones", "Miller", "Davis", "Wilson", "Taylor", "Clark", "Walker", "Hall"]),
        ["zh"] = (["伟", "强", "磊", "军", "洋", "勇", "杰", "涛", "明", "超"],
                  ["芳", "娜", "敏", "静", "丽", "婷", "雪", "琳", "颖", "佳"],
                  ["王", "李", "张", "刘", "陈", "杨", "黄", "赵", "吴", "周", "徐", "孙"]),
        ["ja"] = (["Hiroshi", "Takeshi", "Kenji", "Daiki", "Yuto", "Haruto"], ["Yui", "Aoi", "Sakura", "Hina", "Yuna", "Mio"],
                  ["Sato", "Suzuki", "Takahashi", "Tanaka", "Watanabe", "Ito", "Yamamoto", "Nakamura"]),
        ["ko"] = (["Minjun", "Seojun", "Jiho", "Dohyun"], ["Seoyeon", "Jiwoo", "Haeun", "Minseo"], ["Kim", "Lee", "Park", "Choi", "Jung", "Kang"]),
        ["de"] = (["Lukas", "Felix", "Jonas", "Paul", "Max"], ["Anna", "Lena", "Marie", "Lea", "Julia"], ["Müller", "Schmidt", "Schneider", "Fischer", "Weber", "Wagner"]),
        ["fr"] = (["Louis", "Hugo", "Jules", "Arthur", "Lucas"], ["Camille", "Léa", "Chloé", "Manon", "Inès"], ["Martin", "Bernard", "Dubois", "Thomas", "Robert", "Petit"]),
        ["es"] = (["Hugo", "Mateo", "Pablo", "Álvaro", "Diego"], ["Lucía", "Sofía", "Martina", "María", "Julia"], ["García", "Fernández", "González", "López", "Martínez", "Sánchez"]),
    };

    /// <summary>Chinese names run family name first with no space; the others given name first.</summary>
    private static string Surnamed(string lang, string given, string family) => lang == "zh" ? family + given : given + " " + family;

    private static readonly string[] Professions = ["doctor", "nurse", "teacher", "engineer", "pilot", "chef"];

    /// <summary>FNV-1a over the text: a seed that stays the same from run to run.</summary>
    internal static uint Hash(string? text)
    {
        uint h = 2166136261;
        foreach (char c in text ?? "") { h ^= c; h *= 16777619; }
        return h;
    }

    public static List<CabinPassenger> Build(CabinSetup setup, string? origin, string? arrival)
    {
        var rng = new Random((int)(Hash(setup.Flight + "|" + origin + "|" + arrival + "|" + setup.LayoutKey + "|" + setup.Passengers) & 0x7FFFFFFF));
        var seats = LayoutLibrary.Parse(setup).SeatCells().ToList();
        int total = Math.Max(0, Math.Min(setup.Passengers, seats.Count));
        string home = (AirlineLanguage?.Invoke(setup.Airline) ?? "en").Split('-', '_')[0].ToLowerInvariant();
        if (!Names.ContainsKey(home)) home = "en";
        int bagsKg = setup.Baggage;

        var list = new List<CabinPassenger>();
        int party = 0;
        foreach (var cabin in Cabins)
        {
            var cabinSeats = seats.Where(s => s.Cabin == cabin).ToList();
            if (cabinSeats.Count == 0) continue;
            // Each cabin fills in proportion to its seats; economy takes what rounding leaves.
            int want = cabin == "economy" ? total - list.Count : (int)Math.Round((double)total * cabinSeats.Count / seats.Count);
            want = Math.Max(0, Math.Min(want, Math.Min(cabinSeats.Count, total - list.Count)));
            var chosen = Spread(cabinSeats, want);
            int i = 0;
            while (i < chosen.Count)
            {
                var (kind, size) = PartyShape(rng, cabin, chosen.Count - i);
                party++;
                string lang = setup.International && rng.NextDouble() < 0.4 ? Names.Keys.ElementAt(rng.Next(Names.Count)) : home;
                var family = Names[lang].Family[rng.Next(Names[lang].Family.Length)];
                for (int k = 0; k < size; k++, i++)
                    list.Add(Person(rng, chosen[i].Label, cabin, kind, party, k, size, lang, family, setup));
            }
        }
        // Checked bags: the plan's baggage spread over the passengers who check a bag.
        var checkers = list.Where(p => p.Checked > 0).ToList();
        foreach (var p in checkers) p.CheckedKg = bagsKg > 0 ? Math.Max(1, bagsKg / checkers.Count) : 18 * p.Checked;
        Order(list, setup.Protocol, rng);
        return list;
    }

    /// <summary>Picks <paramref name="count"/> of the seats, the empty ones spread evenly through the cabin.</summary>
    internal static List<CabinLayoutText.Cell> Spread(List<CabinLayoutText.Cell> seats, int count)
    {
        if (count >= seats.Count) return seats.ToList();
        var picked = new List<CabinLayoutText.Cell>();
        for (int i = 0; i < count; i++) picked.Add(seats[(int)((long)i * seats.Count / count)]);
        return picked;
    }

    private static (string Kind, int Size) PartyShape(Random rng, string cabin, int left)
    {
        double r = rng.NextDouble();
        (string, int) shape = cabin != "economy"
            ? r < 0.6 ? ("solo", 1) : ("couple", 2)
            : r < 0.45 ? ("solo", 1) : r < 0.65 ? ("couple", 2) : r < 0.85 ? ("family", 3 + rng.Next(2)) : ("friends", 2 + rng.Next(2));
        return shape.Item2 <= left ? shape : ("solo", 1);
    }

    private static CabinPassenger Person(Random rng, string seat, string cabin, string kind, int party, int member, int size, string lang, string family, CabinSetup setup)
    {
        var names = Names[lang];
        bool child = kind == "family" && member >= 2;
        int age = child ? 2 + rng.Next(15) : 18 + rng.Next(cabin == "economy" ? 60 : 50);
        bool male = kind == "couple" || kind == "family" ? member % 2 == 0 : rng.Next(2) == 0;
        string given = (male ? names.Male : names.Female)[rng.Next(male ? names.Male.Length : names.Female.Length)];
        var p = new CabinPassenger
        {
            Name = Surnamed(lang, given, kind is "family" or "couple" ? family : names.Family[rng.Next(names.Family.Length)]),
            Seat = seat,
            Cabin = cabin,
            Age = age,
            Male = male,
            Language = lang,
            PartyKind = kind,
            Party = party,
            Ptc = child ? "CHD" : "ADT",
            Satisfaction = 65 + setup.Tier * 5 + rng.Next(11),
            Thirst = rng.Next(30), Hunger = rng.Next(30), Toilet = rng.Next(20), Boredom = rng.Next(20), Anxiety = rng.Next(25), Tired = rng.Next(40),
            FrequentFlyer = cabin == "economy" ? (rng.NextDouble() < 0.15 ? 1 + rng.Next(2) : 0) : 1 + rng.Next(3),
            CarryOn = child ? 0 : 1 + rng.Next(2),
            Checked = child ? 0 : rng.NextDouble() < 0.6 ? 1 : 0,
            Connecting = rng.NextDouble() < (setup.International ? 0.3 : 0.1),
            SpecialMeal = rng.Next(100) < setup.SpecialMeals,
        };
        double r = rng.NextDouble();
        // A few special passengers: nervous first-timers, wheelchair users, minors travelling alone.
        if (!child && age >= 65 && r < 0.2) p.Ptc = "WCHR";
        else if (!child && r < 0.04) { p.Ptc = "NERV"; p.Anxiety += 30; }
        if (kind == "solo" && age < 30 && rng.NextDouble() < 0.05) { p.Age = 8 + rng.Next(7); p.Ptc = "UNMIN"; }
        if (kind == "family" && member == 1 && rng.NextDouble() < 0.3) p.LapInfant = true;
        p.FirstFlight = rng.NextDouble() < 0.03;
        p.Military = !child && rng.NextDouble() < 0.01;
        p.Celebrity = !child && cabin != "economy" && rng.NextDouble() < 0.02;
        p.NutAllergy = rng.NextDouble() < 0.02;
        p.Pregnant = !male && age is >= 20 and <= 40 && rng.NextDouble() < 0.03;
        p.Smoking = !child && rng.NextDouble() < 0.1;
        p.Profession = !child && rng.NextDouble() < 0.05 ? Professions[rng.Next(Professions.Length)] : null;
        p.Anxiety = Math.Min(100, p.Anxiety + (p.FirstFlight ? 25 : 0));
        return p;
    }

    /// <summary>
    /// Sets each passenger's place in the boarding queue. Those who need help and unaccompanied
    /// minors go first under every protocol; a party boards together, placed by its first member.
    /// </summary>
    public static void Order(List<CabinPassenger> list, int protocol, Random? rng = null)
    {
        rng ??= new Random(0);
        string name = Protocols[Math.Max(0, Math.Min(Protocols.Length - 1, protocol))];
        int rows = list.Count == 0 ? 0 : list.Max(p => Row(p.Seat));
        var lead = list.GroupBy(p => p.Party).ToDictionary(g => g.Key, g => g.First());
        var shuffle = lead.Keys.ToDictionary(k => k, _ => rng.Next());
        // The right side: seat letters past the middle of the letters in use.
        var letters = list.Select(p => Letter(p.Seat)).Distinct().OrderBy(c => c).ToList();
        char middle = letters.Count == 0 ? 'A' : letters[(letters.Count - 1) / 2];
        bool Right(string seat) => Letter(seat) > middle;
        double Key(CabinPassenger p)
        {
            var first = lead[p.Party];
            int row = Row(first.Seat);
            return name switch
            {
                "frontToBack" => row,
                "backToFront" => -row,
                "splitFromCentre" => Math.Abs(row - rows / 2.0),
                "rightRowsFirst" => (Right(first.Seat) ? 0 : 1000) - row,
                "leftRowsFirst" => (Right(first.Seat) ? 1000 : 0) - row,
                "higherClassesFirst" => Array.IndexOf(Cabins, first.Cabin) * 1000 - row,
                "surnameAZ" => Surname(first) * 1000,
                "surnameZA" => -Surname(first) * 1000,
                _ => shuffle[p.Party],
            };
        }
        var help = new HashSet<int>(list.Where(p => p.Ptc is "WCHR" or "UNMIN").Select(p => p.Party));
        var ordered = list
            .OrderBy(p => help.Contains(p.Party) ? 0 : 1)
            .ThenBy(Key).ThenBy(p => p.Party).ThenBy(p => p.Seat, StringComparer.Ordinal).ToList();
        for (int i = 0; i < ordered.Count; i++) ordered[i].BoardingOrder = i;
    }

    /// <summary>The row number of a seat label ("12A" → 12).</summary>
    internal static int Row(string seat) => int.TryParse(new string(seat.TakeWhile(char.IsDigit).ToArray()), out var r) ? r : 0;

    private static char Letter(string seat) => seat.SkipWhile(char.IsDigit).FirstOrDefault();

    private static int Surname(CabinPassenger p)
    {
        var name = p.Name ?? "";
        var last = name.Contains(' ') ? name.Substring(name.LastIndexOf(' ') + 1) : name;
        return last.Length == 0 ? 0 : char.ToUpperInvariant(last[0]);
    }
}
