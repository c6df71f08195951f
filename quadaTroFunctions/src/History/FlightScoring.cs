using System.ComponentModel;
using System.Globalization;
using quadaTro.Core.Cabin.Passengers;
using quadaTro.Core.Sim;
using quadaTro.Core.State;
using quadaTro.Functions.Phase;

namespace quadaTro.Functions.History;

/// <summary>
/// Follows the flight from the simulator's readouts: keeps its altitude and speed profile, the
/// time airborne and what the score is made of, and publishes the score on the
/// <see cref="FlightScoreStore"/>. A flight begins when the aircraft first moves and ends with the
/// next departure after a landing, or when the phase is set back to ready.
/// </summary>
public sealed class FlightScoring
{
    private static readonly TimeSpan ProfileStep = TimeSpan.FromSeconds(15), PublishStep = TimeSpan.FromSeconds(5);
    private static readonly CultureInfo Inv = CultureInfo.InvariantCulture;

    private readonly FlightRuntimeStore runtime;
    private readonly FlightScoreStore store;
    private readonly LandingStore landings;
    private readonly ISimVar onGround, overspeed, stall;
    private readonly List<FlightProfilePoint> profile = [];
    private FlightStats stats = new();
    private DateTime? start;
    private DateTime last, profiled, published;
    private double airSeconds;
    private int phase;

    public FlightScoring(FlightRuntimeStore runtime, ISimHost sim, FlightScoreStore store, LandingStore landings)
    {
        this.runtime = runtime;
        this.store = store;
        this.landings = landings;
        onGround = sim.Var("S:SIM ON GROUND|Bool");
        overspeed = sim.Var("S:OVERSPEED WARNING|Bool");
        stall = sim.Var("S:STALL WARNING|Bool");
        runtime.PropertyChanged += OnRuntimeChanged;
        landings.PropertyChanged += (_, e) => { if (e.PropertyName == nameof(LandingStore.Analysis) && start != null) Publish(Clock()); };
    }

    /// <summary>The time the flight is measured in; tests set their own.</summary>
    internal Func<DateTime> Clock { get; set; } = () => DateTime.UtcNow;

    private void OnRuntimeChanged(object? sender, PropertyChangedEventArgs e)
    {
        if (e.PropertyName == nameof(FlightRuntimeStore.CurrentPhase)) OnPhase(runtime.CurrentPhase);
        else if (e.PropertyName == nameof(FlightRuntimeStore.Readouts) && runtime.Readouts.Connected) Sample(runtime.Readouts);
    }

    private void OnPhase(int next)
    {
        // Back to ready, or a new departure after a landing, starts the next flight.
        if (start != null && next != phase && (next == FlightPhaseFunctions.Ready || next <= FlightPhaseFunctions.TaxiOut && stats.Landed))
            Reset();
        phase = next;
    }

    private void Reset()
    {
        start = null;
        stats = new FlightStats();
        profile.Clear();
        airSeconds = 0;
        store.Profile = [];
        store.Score = null;
    }

    private void Sample(FlightReadouts r)
    {
        var now = Clock();
        var ground = onGround.HasValue ? onGround.Value != 0 : (r.Agl ?? 0) < 5;
        if (start == null)
        {
            if (ground && runtime.CurrentPhase < FlightPhaseFunctions.TaxiOut) return;
            start = last = now;
            profiled = now - ProfileStep;
        }
        var seconds = Math.Min(5, (now - last).TotalSeconds);
        last = now;
        if (!ground) airSeconds += seconds;
        stats.Add(new ScoreSample(ground, runtime.CurrentPhase, r.GroundSpeed ?? 0, r.IndicatedAirspeed ?? 0, r.Altitude ?? 0,
            r.Agl ?? 0, r.VerticalSpeed ?? 0, r.Pitch ?? 0, r.Bank ?? 0, r.GForce ?? 1,
            overspeed.HasValue && overspeed.Value > 0.5, stall.HasValue && stall.Value > 0.5));
        if (now - profiled >= ProfileStep)
        {
            profiled = now;
            var altitude = r.Altitude ?? 0;
            profile.Add(new FlightProfilePoint((now - start.Value).TotalMinutes, altitude, altitude - (r.Agl ?? 0),
                r.GroundSpeed ?? 0, r.IndicatedAirspeed ?? 0, r.TrueAirspeed ?? 0));
            store.Profile = profile.ToList();
        }
        if (now - published >= PublishStep || stats.Changed) Publish(now);
    }

    private void Publish(DateTime now)
    {
        published = now;
        stats.Changed = false;
        var cabin = CabinSim.SessionActive && CabinSim.Current.Report is { } c ? c.Average : -1;
        store.Score = Report(stats, landings.Analysis, (int)airSeconds, cabin);
    }

    /// <summary>Points of each check; the sections add up to 100.</summary>
    private const int CheckPoints = 10, LandingPoints = 30, BonusPoints = 5;

    /// <summary>Points each penalty takes off, every time it happens.</summary>
    internal static readonly Dictionary<string, int> PenaltyPoints = new()
    {
        ["overspeed"] = 5, ["stall"] = 10, ["overG"] = 5, ["steepBank"] = 5,
    };

    /// <summary>
    /// The score of a flight: taxi, take-off, flight and approach checks, the landing's combined
    /// score scaled to its 30 points, a bonus for a soft landing and for a flight without penalty,
    /// less the penalties. A check whose part of the flight was not flown scores nothing.
    /// </summary>
    internal static FlightScoreReport Report(FlightStats s, LandingAnalysis? landing, int airSeconds, int cabinScore)
    {
        var rows = new List<ScoreRow>();
        int positive = 0;
        void Section(string key, params (string Key, bool Seen, bool Ok, string Failed)[] checks)
        {
            var head = new ScoreRow { Key = key, Kind = ScoreRowKind.Section, Total = checks.Length * CheckPoints };
            rows.Add(head);
            foreach (var (k, seen, ok, failed) in checks)
            {
                if (seen && ok) head.Score += CheckPoints;
                rows.Add(new ScoreRow { Key = k, Kind = ScoreRowKind.Check, Status = !seen ? "notRecorded" : ok ? "ok" : failed });
            }
            positive += head.Score;
        }
        static string Kt(double v) => v.ToString("0", Inv) + " kt";
        static string Deg(double v) => v.ToString("0", Inv) + "°";
        Section("taxi", ("taxiSpeed", s.TaxiSeen, s.TaxiMaxGs <= 30, Kt(s.TaxiMaxGs)));
        Section("takeoff", ("takeoffPitch", s.TakeoffSeen, s.TakeoffMaxPitch <= 20, Deg(s.TakeoffMaxPitch)),
            ("takeoffBank", s.TakeoffSeen, s.TakeoffMaxBank <= 25, Deg(s.TakeoffMaxBank)));
        Section("flight", ("speedLimit", s.Below10kSeen, s.Below10kMaxIas <= 260, Kt(s.Below10kMaxIas)),
            ("bankLimit", s.AirborneSeen, s.MaxBank <= 35, Deg(s.MaxBank)));
        Section("approach", ("approachSink", s.ApproachSeen, s.ApproachMinVs >= -1000, s.ApproachMinVs.ToString("0", Inv) + " fpm"),
            ("approachBank", s.ShortFinalSeen, s.ShortFinalMaxBank <= 15, Deg(s.ShortFinalMaxBank)));

        var td = landing?.Touchdowns.FirstOrDefault();
        var landed = new ScoreRow
        {
            Key = "landing", Kind = ScoreRowKind.Section, Total = LandingPoints,
            Score = landing == null ? 0 : (int)Math.Round(landing.CombinedScore * LandingPoints / 100.0),
        };
        positive += landed.Score;
        rows.Add(landed);
        rows.Add(new ScoreRow { Key = "landingRate", Kind = ScoreRowKind.Check,
            Status = td == null ? "notRecorded" : td.VerticalSpeedFpm >= -300 ? "ok" : td.VerticalSpeedFpm.ToString("0", Inv) + " fpm" });
        rows.Add(new ScoreRow { Key = "landingG", Kind = ScoreRowKind.Check,
            Status = td == null ? "notRecorded" : td.GForce <= 1.5 ? "ok" : td.GForce.ToString("0.00", Inv) + " G" });

        var penalty = s.Penalties.Sum(p => p.Value * PenaltyPoints[p.Key]);
        var bonus = new ScoreRow { Key = "bonus", Kind = ScoreRowKind.Section, Total = 2 * BonusPoints };
        rows.Add(bonus);
        var soft = td != null && td.VerticalSpeedFpm >= -120;
        bonus.Score = (soft ? BonusPoints : 0) + (landing != null && penalty == 0 ? BonusPoints : 0);
        rows.Add(new ScoreRow { Key = "softLanding", Kind = ScoreRowKind.Check, Status = td == null ? "notRecorded" : soft ? "ok" : "--" });
        rows.Add(new ScoreRow { Key = "noPenalty", Kind = ScoreRowKind.Check, Status = landing == null ? "notRecorded" : penalty == 0 ? "ok" : "--" });

        rows.Add(new ScoreRow { Key = "penalties", Kind = ScoreRowKind.PenaltySection, Score = penalty });
        foreach (var p in s.Penalties.Where(p => p.Value > 0))
            rows.Add(new ScoreRow { Key = p.Key, Kind = ScoreRowKind.Penalty, Score = p.Value * PenaltyPoints[p.Key], Total = p.Value });

        return new FlightScoreReport
        {
            Positive = positive, Bonus = bonus.Score, Penalty = penalty,
            Total = Math.Max(0, Math.Min(100, positive + bonus.Score - penalty)),
            AirTimeSeconds = airSeconds, CabinScore = cabinScore, Rows = rows,
        };
    }
}

/// <summary>What the scoring reads of one readout: on the ground, phase, knots, feet, fpm, degrees, G, warnings.</summary>
internal readonly record struct ScoreSample(bool OnGround, int Phase, double GroundSpeed, double Ias, double Altitude, double Agl,
    double VerticalSpeed, double Pitch, double Bank, double GForce, bool Overspeed, bool Stall);

/// <summary>What the score of a flight is made of, gathered readout by readout.</summary>
internal sealed class FlightStats
{
    public bool TaxiSeen, TakeoffSeen, Below10kSeen, AirborneSeen, ApproachSeen, ShortFinalSeen, Landed;
    public double TaxiMaxGs, TakeoffMaxPitch, TakeoffMaxBank, Below10kMaxIas, MaxBank, ApproachMinVs, ShortFinalMaxBank;
    /// <summary>How often each penalty happened.</summary>
    public readonly Dictionary<string, int> Penalties = FlightScoring.PenaltyPoints.Keys.ToDictionary(k => k, _ => 0);
    /// <summary>A penalty happened since the score was last published.</summary>
    public bool Changed;
    private readonly HashSet<string> active = [];
    private bool wasAirborne, climbingOut;

    public void Add(ScoreSample s)
    {
        var bank = Math.Abs(s.Bank);
        if (s.OnGround)
        {
            if (wasAirborne) Landed = true;
            wasAirborne = climbingOut = false;
            // From 40 kt on, the aircraft is rolling for take-off, as the phase logic counts it.
            if (s.Phase is FlightPhaseFunctions.TaxiOut or FlightPhaseFunctions.TaxiIn && s.GroundSpeed < 40)
            {
                TaxiSeen = true;
                TaxiMaxGs = Math.Max(TaxiMaxGs, s.GroundSpeed);
            }
        }
        else
        {
            // The climb-out runs from leaving the ground to 1,500 ft above it.
            if (!wasAirborne && s.Phase <= FlightPhaseFunctions.Climb) climbingOut = true;
            if (s.Agl > 1500) climbingOut = false;
            wasAirborne = AirborneSeen = true;
            MaxBank = Math.Max(MaxBank, bank);
            if (climbingOut)
            {
                TakeoffSeen = true;
                TakeoffMaxPitch = Math.Max(TakeoffMaxPitch, s.Pitch);
                TakeoffMaxBank = Math.Max(TakeoffMaxBank, bank);
            }
            else if (s.Agl < 1000)
            {
                ApproachSeen = true;
                ApproachMinVs = Math.Min(ApproachMinVs, s.VerticalSpeed);
                if (s.Agl < 500)
                {
                    ShortFinalSeen = true;
                    ShortFinalMaxBank = Math.Max(ShortFinalMaxBank, bank);
                }
            }
            if (s.Altitude < 10000)
            {
                Below10kSeen = true;
                Below10kMaxIas = Math.Max(Below10kMaxIas, s.Ias);
            }
        }
        Penalty("overspeed", s.Overspeed);
        Penalty("stall", s.Stall && !s.OnGround);
        Penalty("overG", s.GForce > 2.5 && !s.OnGround);
        Penalty("steepBank", bank > 60 && !s.OnGround);
    }

    /// <summary>Counts a penalty once each time its condition begins.</summary>
    private void Penalty(string key, bool on)
    {
        if (on && active.Add(key))
        {
            Penalties[key]++;
            Changed = true;
        }
        else if (!on) active.Remove(key);
    }
}
