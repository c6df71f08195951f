namespace quadaTro.Core.Cabin.Passengers;

/// <summary>One passenger on the manifest: who, where, and how they feel (needs 0..100, higher is worse).</summary>
public sealed class CabinPassenger
{
    public string? Name { get; set; }
    public string Seat { get; set; } = "";
    /// <summary>"first", "business", "premium" or "economy".</summary>
    public string Cabin { get; set; } = "economy";
    /// <summary>Passenger type code: ADT, CHD, INS, UNMIN, WCHR, NERV.</summary>
    public string Ptc { get; set; } = "ADT";
    public int Age { get; set; }
    public bool Male { get; set; }
    /// <summary>Travels with an infant on the lap.</summary>
    public bool LapInfant { get; set; }
    /// <summary>"solo", "couple", "family" or "friends".</summary>
    public string? PartyKind { get; set; }
    /// <summary>Number of the party, shared by everyone travelling together.</summary>
    public int Party { get; set; }
    /// <summary>The language the passenger speaks ("en", "zh" …).</summary>
    public string Language { get; set; } = "en";
    /// <summary>Place in the boarding queue, from 0.</summary>
    public int BoardingOrder { get; set; }

    /// <summary>Waiting, Boarding, Seated, Relaxing, Sleeping, Drinking, Eating_Food, Reading_Magazine, Watching_Movie, Using_Wifi, Using_Toilet, Worried, Deplaning, Deplaned ….</summary>
    public string Status { get; set; } = "Waiting";
    public int Satisfaction { get; set; } = 75;
    public int Thirst { get; set; }
    public int Hunger { get; set; }
    public int Toilet { get; set; }
    public int Boredom { get; set; }
    public int Anxiety { get; set; }
    public int Tired { get; set; }
    public bool Belted { get; set; }
    public bool Calling { get; set; }
    /// <summary>The thought shown on the passenger card, a key under pax.thought.</summary>
    public string Thought { get; set; } = "waiting";

    public int FrequentFlyer { get; set; }
    public bool FirstFlight { get; set; }
    public bool Military { get; set; }
    public bool Celebrity { get; set; }
    public string? Profession { get; set; }
    public int Intoxication { get; set; }
    public bool Ill { get; set; }
    public bool Rash { get; set; }
    public bool Airsick { get; set; }
    public bool Angry { get; set; }
    public bool Wet { get; set; }
    public bool Crying { get; set; }
    public bool Earplugs { get; set; }
    public bool Celebrate { get; set; }
    public bool Love { get; set; }
    public bool Injured { get; set; }
    public bool Connecting { get; set; }
    public bool NutAllergy { get; set; }
    public bool Pregnant { get; set; }
    public bool Smoking { get; set; }
    public bool SpecialMeal { get; set; }
    public int CarryOn { get; set; }
    public int Checked { get; set; }
    public int CheckedKg { get; set; }

    /// <summary>Served in the current service already.</summary>
    public bool Served { get; set; }

    /// <summary>Aboard: boarded and not yet off.</summary>
    public bool Aboard => Status != "Waiting" && Status != "Deplaned";
}
