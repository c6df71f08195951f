using System.Globalization;
using quadaTro.Core.Cabin.Passengers;
using quadaTro.Core.Flight;
using quadaTro.Core.I18n;
using quadaTro.Core.Sim;
using quadaTro.Core.State;
using quadaTro.Functions.Pa;

namespace quadaTro.Functions.Cabin.Sim;

/// <summary>
/// The cabin simulation: once a second, while a cabin session runs with a manifest, it boards and
/// deboards the passengers, lets their needs grow, runs the services, sets the cabin the way the
/// crew would, hears what passengers say, and at the end draws up the flight's cabin report.
/// </summary>
public sealed class CabinSimModule : IDisposable
{
    /// <summary>The orders the captain can give the cabin crew, in menu order.</summary>
    public static readonly string[] ServiceOrders = ["startService", "holdService", "cancelService", "quiet", "priorityService", "priorityBalanced", "priorityCare", "secureCabin"];

    /// <summary>
    /// The order matches the array in TopNeed, whose index picks the entry here and in Listen.
    /// </summary>
    private static readonly string[] Needs = ["thirst", "hunger", "toilet", "boredom", "anxiety", "tired"];
    private readonly FlightRuntimeStore runtime;
    private readonly ISimHost sim;
    private readonly SettingsStore store;
    private readonly PaFunctions pa;
    private readonly System.Threading.Timer timer;
    private readonly object gate = new();
    private double boardingClock, opinionClock, curveClock;
    private bool boardingStarted, reported;
    /// <summary>
    /// startAverage is -1 until boarding completes.
    /// </summary>
    private int startAverage = -1, callsAnswered, callsSlow, boardingSeconds;
    private double boardingSpeed = 1;
    private readonly Dictionary<string, double> categories = [];
    private readonly List<int> curve = [];

    public CabinSimModule(FlightRuntimeStore runtime, ISimHost sim, SettingsStore store, PaFunctions pa)
    {
        this.runtime = runtime;
        this.sim = sim;
        this.store = store;
        this.pa = pa;
        // Both handlers are removed in Dispose.
        PaFunctions.BoardingStep += OnBoardingStep;
        CabinManifest.Changed += Restart;
        // One second per tick, and only while a session runs, the simulation is enabled and a
        // manifest is loaded.
        timer = new System.Threading.Timer(_ => { if (CabinSim.SessionActive && CabinSimSettings.Current.Enabled && CabinManifest.Loaded) Tick(1); }, null, 1000, 1000);
    }

    private void OnBoardingStep(int step)
    {
        // Step 0 of the boarding announcement starts boarding.
        if (step == 0) boardingStarted = true;
    }

    public void Dispose()
    {
        timer.Dispose();
        PaFunctions.BoardingStep -= OnBoardingStep;
        CabinManifest.Changed -= Restart;
    }

    /// <summary>A new manifest starts the cabin afresh.</summary>
    private void Restart()
    {
        lock (gate)
        {
            // Every counter returns to its initial value, so the next report covers only the new
            // manifest.
            CabinSim.Current = new CabinSimState();
            boardingClock = opinionClock = curveClock = 0;
            boardingStarted = reported = false;
            startAverage = -1;
            callsAnswered = callsSlow = boardingSeconds = 0;
            boardingSpeed = 1;
            categories.Clear();
            curve.Clear();
        }
    }

    /// <summary>
    /// The result is hours and minutes within a day: 135 gives "02:15" and 1500 gives "01:00".
    /// </summary>
    private static string Clock(double minutes) => TimeSpan.FromMinutes(minutes).ToString(@"hh\:mm", CultureInfo.InvariantCulture);

    /// <summary>Moves the cabin on by <paramref name="seconds"/>.</summary>
    public void Tick(double seconds)
    {
        // The UI event is raised outside the gate.
        lock (gate) Step(seconds);
        CabinSim.RaiseUiChanged();
    }

    private void Step(double seconds)
    {
        var state = CabinSim.Current;
        var settings = CabinSimSettings.Current;
        var setup = CabinSetup.Current;
        // The phase is clamped to 0..9 before the cast.
        var phase = (FlightPhase)Math.Max(0, Math.Min(9, runtime.CurrentPhase));
        double minutes = seconds / 60;
        state.Running = true;
        state.Phase = (int)phase;
        state.Minutes += minutes;
        var list = CabinManifest.Passengers.Where(p => p.Name != null).ToList();
        // The crew list is filled once per state.
        if (state.Crew.Count == 0) state.Crew = CabinManifest.CurrentCrew(store.Current.ChiefPurserName);

        // What the aircraft reports: doors (exits 0 and 1) and the seat-belt sign.
        var left = sim.Var("S:EXIT OPEN:0|percent");
        var right = sim.Var("S:EXIT OPEN:1|percent");
        state.Systems.HasData = left.HasValue || right.HasValue;
        state.Systems.LeftDoorOpen = left.HasValue && left.Value > 5;
        state.Systems.RightDoorOpen = right.HasValue && right.Value > 5;
        // Without the aircraft's switch, the sign is on from the gate to the climb and from the approach to the gate.
        var belts = sim.Var("S:CABIN SEATBELTS ALERT SWITCH|bool");
        state.Systems.SeatbeltSign = belts.HasValue ? belts.Value > 0.5 : phase is not (FlightPhase.Climb or FlightPhase.Cruise or FlightPhase.Descent or FlightPhase.Parked);
        CrewSetsCabin(phase, state, settings, setup);

        Board(phase, state, settings, setup, list, seconds);
        // The need rate scales with NeedsRatePct and elapsed minutes.
        double rate = settings.NeedsRatePct / 100.0 * minutes;
        bool ife = setup.Ife > 0 && !state.IfeDown;
        foreach (var p in list.Where(p => p.Aboard && p.Status != "Deplaning"))
        {
            p.Thirst = Grow(p.Thirst, 1.0 * rate);
            p.Hunger = Grow(p.Hunger, 0.6 * rate);
            p.Toilet = Grow(p.Toilet, 0.5 * rate);
            p.Boredom = Grow(p.Boredom, (ife ? 0.3 : 0.8) * rate);
            p.Tired = Grow(p.Tired, 0.3 * rate);
            int target = (phase is FlightPhase.Takeoff or FlightPhase.Landing ? 50 : phase == FlightPhase.Approach ? 30 : 10) + (p.Ptc == "NERV" || p.FirstFlight ? 20 : 0);
            // Anxiety moves toward its target by at most 10 × rate per step. The target is 50 at
            // take-off and landing, 30 on approach and 10 otherwise, plus 20 for NERV or a first
            // flight.
            p.Anxiety = (int)Math.Round(p.Anxiety + Math.Max(-10 * rate, Math.Min(10 * rate, target - p.Anxiety)));
            Activity(p, phase, state, setup, minutes);
            Feel(p, minutes, setup);
            p.Thought = Thought(p);
        }
        Serve(phase, state, settings, setup, list, minutes);
        Calls(state, settings, list);
        Listen(state, list, minutes);
        // Satisfaction when boarding completes is kept once, as the report's starting average.
        if (startAverage < 0 && state.BoardingStage == "complete") startAverage = CabinManifest.AverageSatisfaction;
        curveClock += minutes;
        // One curve point per five simulated minutes. Subtracting keeps the remainder for the next
        // point.
        if (curveClock >= 5) { curveClock -= 5; curve.Add(CabinManifest.AverageSatisfaction); }
        // The report is drawn up once, when parked with everyone deplaned. Only Restart clears
        // reported.
        if (phase == FlightPhase.Parked && list.Count > 0 && list.All(p => p.Status == "Deplaned") && !reported)
        {
            reported = true;
            state.Report = Report(list);
            CabinHistory.Current.Record(state.Report, setup.LayoutKey, []);
        }
    }

    /// <summary>
    /// The result is clamped to 0..100 and rounded half away from zero: Grow(40, 2.5) is 43.
    /// </summary>
    private static int Grow(int value, double by) => (int)Math.Max(0, Math.Min(100, Math.Round(value + by, MidpointRounding.AwayFromZero)));

    /// <summary>What the crew does by itself where the settings let it: doors, lights, temperature, toilets, Wi-Fi.</summary>
    private static void CrewSetsCabin(FlightPhase phase, CabinSimState state, CabinSimSettings s, CabinSetup setup)
    {
        // This relies on the enum order from TaxiOut to Landing.
        bool moving = phase is >= FlightPhase.TaxiOut and <= FlightPhase.Landing;
        // Doors are armed while moving and disarmed otherwise. Only L is checked, but both sides
        // are set.
        if (s.AutoDoors && CabinSim.IsArmed("L") != moving) { CabinSim.SetArmed("L", moving); CabinSim.SetArmed("R", moving); }
        if (s.AutoLights)
        {
            int level = phase is FlightPhase.Takeoff or FlightPhase.Approach or FlightPhase.Landing ? 1 : 2;
            // Notify runs only when the level changes.
            if (CabinControls.LightFront != level || CabinControls.LightAft != level)
            {
                CabinControls.LightFront = CabinControls.LightAft = level;
                CabinControls.Notify();
            }
        }
        if (s.AutoTemperature) CabinControls.TempFront = CabinControls.TempAft = 23;
        // Toilets lock while moving, except in climb, cruise and descent.
        if (s.AutoToilets) CabinControls.ToiletFrontLocked = CabinControls.ToiletAftLeftLocked = CabinControls.ToiletAftRightLocked = moving && phase != FlightPhase.Climb && phase != FlightPhase.Descent && phase != FlightPhase.Cruise;
        if (s.AutoWifi) CabinControls.WifiOn = setup.Wifi > 0 && phase is >= FlightPhase.Climb and <= FlightPhase.Descent;
        // Wi-Fi quality is 0 when off or not fitted, otherwise the setup value capped at 3.
        state.WifiQuality = !CabinControls.WifiOn || setup.Wifi == 0 ? 0 : Math.Min(3, setup.Wifi);
    }

    /// <summary>
    /// Boarding runs once started (the boarding announcement, the captain, or an open door at the
    /// gate): one passenger per interval in queue order. At the gate after the flight, they leave.
    /// </summary>
    private void Board(FlightPhase phase, CabinSimState state, CabinSimSettings s, CabinSetup setup, List<CabinPassenger> list, double seconds)
    {
        // Boarding needs the Ready phase, a start (announcement step 0, the captain's
        // readyToBoard, or the left door open), and someone still Waiting.
        if (phase == FlightPhase.Ready && (boardingStarted || state.Systems.LeftDoorOpen) && list.Any(p => p.Status == "Waiting"))
        {
            state.BoardingStage = list.Any(p => p.Aboard) ? "boarding" : "started";
            boardingSeconds += (int)seconds;
            // With 30 boarding minutes and 180 passengers, one boards every 10 s.
            double interval = setup.FixedInterval ? setup.IntervalSeconds : setup.BoardingMinutes * 60.0 / Math.Max(1, list.Count);
            // boardingSpeed is 2 after expediteBoarding; only Restart sets it back.
            boardingClock += seconds * s.BoardingSpeedPct / 100.0 * boardingSpeed;
            // Those marked Boarding on the last tick sit down now, so each spends exactly one tick
            // boarding.
            foreach (var p in list.Where(p => p.Status == "Boarding")) { p.Status = "Seated"; p.Belted = true; }
            // A large clock lets several passengers start boarding in one tick.
            while (boardingClock >= interval && list.Any(p => p.Status == "Waiting"))
            {
                boardingClock -= interval;
                foreach (var p in list.Where(p => p.Status == "Waiting").OrderBy(p => p.BoardingOrder).Take(1)) p.Status = "Boarding";
            }
        }
        else if (phase == FlightPhase.Ready && list.Count > 0 && list.All(p => p.Aboard) && state.BoardingStage != "")
        {
            foreach (var p in list.Where(p => p.Status == "Boarding")) p.Status = "Seated";
            state.BoardingStage = "complete";
        }
        if (phase != FlightPhase.Parked) return;
        // Parked clears the boarding stage and starts deboarding.
        state.BoardingStage = "";
        state.Deboarding = true;
        boardingClock += seconds * s.DeboardingSpeedPct / 100.0;
        foreach (var p in list.Where(p => p.Status == "Deplaning")) p.Status = "Deplaned";
        // Deboarding goes front to back, a passenger every three seconds at normal speed.
        while (boardingClock >= 3 && list.Where(p => p.Aboard && p.Status != "Deplaning").OrderBy(p => Row(p.Seat)).FirstOrDefault() is { } leaving)
        {
            boardingClock -= 3;
            leaving.Status = "Deplaning";
        }
    }

    /// <summary>
    /// "12C" gives 12. A seat with no leading digits gives row 0, which deboards and is served
    /// first.
    /// </summary>
    private static int Row(string seat) => int.TryParse(new string(seat.TakeWhile(char.IsDigit).ToArray()), out var r) ? r : 0;

    /// <summary>What a seated passenger does now, and what it does to their needs.</summary>
    private static void Activity(CabinPassenger p, FlightPhase phase, CabinSimState state, CabinSetup setup, double minutes)
    {
        // Passengers moving, eating or drinking keep their status.
        if (p.Status is "Boarding" or "Deplaning" or "Deplaned" or "Waiting" or "Eating_Food" or "Drinking") return;
        bool seatbelt = state.Systems.SeatbeltSign;
        // Belts are fastened whenever the sign is on, and always outside cruise.
        p.Belted = seatbelt || phase != FlightPhase.Cruise;
        // The toilet is usable while at least one of the three is unlocked.
        bool toiletOpen = !(CabinControls.ToiletFrontLocked && CabinControls.ToiletAftLeftLocked && CabinControls.ToiletAftRightLocked);
        // A toilet visit lasts one tick and empties the need.
        if (p.Status == "Using_Toilet") { p.Toilet = 0; p.Status = "Seated"; return; }
        // The order of this chain is the priority: toilet, worry, sleep, entertainment.
        if (p.Toilet >= 80 && !seatbelt && toiletOpen) p.Status = "Using_Toilet";
        else if (p.Anxiety >= 60) p.Status = "Worried";
        else if (p.Tired >= 70 && (CabinControls.LightFront < 2 || phase == FlightPhase.Cruise)) { p.Status = "Sleeping"; p.Tired = Grow(p.Tired, -4 * minutes); }
        else if (phase == FlightPhase.Cruise && p.Boredom >= 40)
        {
            p.Status = setup.Ife >= 2 && !state.IfeDown ? "Watching_Movie" : state.WifiQuality > 0 ? "Using_Wifi" : setup.Magazines ? "Reading_Magazine" : "Relaxing";
            if (p.Status != "Relaxing") p.Boredom = Grow(p.Boredom, -3 * minutes);
        }
        else p.Status = phase == FlightPhase.Cruise ? "Relaxing" : "Seated";
    }

    /// <summary>Satisfaction falls a point a minute for each pressing need (70+), and with a cabin too cold or too warm.</summary>
    private void Feel(CabinPassenger p, double minutes, CabinSetup setup)
    {
        if (p.Thirst >= 70) Rate(p, "service", -minutes);
        if (p.Hunger >= 70) Rate(p, "service", -minutes);
        if (p.Toilet >= 70) Rate(p, "comfort", -minutes);
        if (p.Boredom >= 70) Rate(p, "entertainment", -minutes);
        if (p.Anxiety >= 70) Rate(p, "safety", -minutes);
        if (p.Tired >= 85) Rate(p, "comfort", -minutes / 2);
        int temp = Front(p) ? CabinControls.TempFront : CabinControls.TempAft;
        if (temp < 21 || temp > 25) Rate(p, "comfort", -minutes / 2);
    }

    /// <summary>Moves a passenger's satisfaction, and counts the change to the category the report lists it under.</summary>
    private void Rate(CabinPassenger p, string category, double by)
    {
        p.Satisfaction = Grow(p.Satisfaction, by);
        // Category totals are signed and include service rewards.
        categories[category] = (categories.TryGetValue(category, out var v) ? v : 0) + by;
    }

    /// <summary>
    /// Every cabin except "economy" uses the front temperature.
    /// </summary>
    private static bool Front(CabinPassenger p) => p.Cabin != "economy";

    private static string Thought(CabinPassenger p)
    {
        var top = TopNeed(p);
        // A need of 50 or more becomes the thought. On equal levels the earlier need wins, because
        // OrderByDescending is stable.
        return top.v >= 50 ? Needs[top.i] : p.Satisfaction >= 80 ? "happy" : p.Status == "Waiting" ? "waiting" : "fine";
    }

    /// <summary>The passenger's most pressing need: its level and its index in <see cref="Needs"/>.</summary>
    private static (int v, int i) TopNeed(CabinPassenger p)
        => new[] { p.Thirst, p.Hunger, p.Toilet, p.Boredom, p.Anxiety, p.Tired }.Select((v, i) => (v, i)).OrderByDescending(x => x.v).First();

    /// <summary>
    /// Services run one at a time once their moment has come (after take-off from the climb, the
    /// rest in cruise), row by row; what is not done by the descent is cancelled.
    /// </summary>
    private void Serve(FlightPhase phase, CabinSimState state, CabinSimSettings s, CabinSetup setup, List<CabinPassenger> list, double minutes)
    {
        var services = CabinManifest.Services;
        foreach (var svc in services.Where(x => x.Status is "Scheduled" or "Awaiting" or "InProgress" or "Suspended"))
            if (phase >= FlightPhase.Descent) svc.Status = "Cancelled";
        // A running service continues before another starts. afterTakeoff services may start in
        // climb or cruise, the rest only in cruise.
        var current = services.FirstOrDefault(x => x.Status == "InProgress")
            ?? services.FirstOrDefault(x => x.Status is "Scheduled" or "Awaiting" && (x.When == "afterTakeoff" ? phase is FlightPhase.Climb or FlightPhase.Cruise : phase == FlightPhase.Cruise));
        if (current == null) return;
        if (current.Status != "InProgress")
        {
            // With the sign on, a due service waits as Awaiting and starts on a later tick with
            // the sign off.
            if (state.Systems.SeatbeltSign) { current.Status = "Awaiting"; return; }
            current.Status = "InProgress";
            // Starting a round clears Served for every passenger.
            foreach (var p in list) p.Served = false;
        }
        if (state.Systems.SeatbeltSign) return;
        // The numeric row comes first, so 3A, 3B, then 10A.
        var aboard = list.Where(p => p.Aboard).OrderBy(p => Row(p.Seat)).ThenBy(p => p.Seat, StringComparer.Ordinal).ToList();
        // A round takes a quarter minute per passenger at normal speed, with two carts.
        double perMinute = 4.0 * s.ServiceSpeedPct / 100;
        // At 100 % speed, 4 passengers a minute: 120 aboard take 30 minutes. An empty cabin
        // completes at once.
        current.Progress = aboard.Count == 0 ? 1 : Math.Min(1, current.Progress + (float)(perMinute * minutes / aboard.Count));
        // reach is the number of passengers the carts have passed. Those already served are
        // skipped.
        int reach = (int)Math.Floor(current.Progress * aboard.Count);
        var stock = CabinManifest.Catalog;
        for (int i = 0; i < reach; i++)
        {
            var p = aboard[i];
            if (p.Served) continue;
            p.Served = true;
            current.Detail = Row(p.Seat).ToString(CultureInfo.InvariantCulture);
            switch (current.Name)
            {
                case "drinks": p.Thirst = Grow(p.Thirst, -60); Reward(p, 2); break;
                case "water": p.Thirst = Grow(p.Thirst, -40); Reward(p, 1); break;
                case "meal":
                    // A sleeping passenger, or one with hunger below 20, declines the meal.
                    if (p.Status == "Sleeping" || p.Hunger < 20) { current.Declined++; break; }
                    // Meal stock is counted against this service's Served.
                    if (setup.LimitStock && current.Served >= setup.MealStock) { current.OutOfStock++; Reward(p, -5); break; }
                    current.Served++;
                    p.Hunger = Grow(p.Hunger, -70);
                    Reward(p, 3);
                    break;
                case "sales":
                    // Only the hungry (50+) or bored (60+) buy. The hungry take food or drink, the
                    // bored anything else.
                    if (p.Hunger < 50 && p.Boredom < 60) break;
                    var product = stock.FirstOrDefault(x => x.Stock > 0 && (p.Hunger >= 50 ? x.Category is "food" or "drink" : x.Category is not ("food" or "drink")));
                    if (product == null) { current.OutOfStock++; break; }
                    product.Stock--;
                    current.Sold++;
                    current.Revenue += product.Price;
                    if (product.Category == "food") p.Hunger = Grow(p.Hunger, -50);
                    break;
            }
        }
        if (current.Progress >= 1) { current.Status = "Completed"; current.Detail = ""; }

        void Reward(CabinPassenger p, int by) => Rate(p, "service", by);
    }

    /// <summary>Passengers in real need ring the crew; the crew answers one call a tick, slow when it rang long.</summary>
    private void Calls(CabinSimState state, CabinSimSettings s, List<CabinPassenger> list)
    {
        foreach (var p in list.Where(p => p.Aboard && !p.Calling))
            if (new[] { p.Thirst, p.Hunger, p.Anxiety }.Max() >= 100 - 10 * s.RequestsPct / 100) p.Calling = true;
        var caller = list.FirstOrDefault(p => p.Calling);
        // One call is answered per tick, and only with the sign off.
        if (caller != null && !state.Systems.SeatbeltSign)
        {
            caller.Calling = false;
            caller.Thirst = Grow(caller.Thirst, -50);
            caller.Anxiety = Grow(caller.Anxiety, -30);
            callsAnswered++;
            // An answer counts as slow when more than three others are still calling.
            if (list.Count(p => p.Calling) > 3) callsSlow++;
        }
        state.PendingCalls = list.Count(p => p.Calling);
    }

    /// <summary>Every five minutes one passenger speaks up: the one in most need, or the happiest.</summary>
    private void Listen(CabinSimState state, List<CabinPassenger> list, double minutes)
    {
        opinionClock += minutes;
        if (opinionClock < 5) return;
        opinionClock -= 5;
        var aboard = list.Where(p => p.Aboard).ToList();
        if (aboard.Count == 0) return;
        var worst = aboard.Select(p => (p, need: TopNeed(p))).OrderByDescending(x => x.need.v).First();
        CabinOpinion opinion;
        // Needs 0–1 go under service, 3 entertainment, 4 safety, and 2 and 5 comfort. Levels of
        // 90+ weigh -2.
        if (worst.need.v >= 70)
            opinion = new CabinOpinion { Seat = worst.p.Seat, Text = Needs[worst.need.i], Category = worst.need.i < 2 ? "service" : worst.need.i == 3 ? "entertainment" : worst.need.i == 4 ? "safety" : "comfort", Sign = worst.need.v >= 90 ? -2 : -1 };
        else
        {
            var happy = aboard.OrderByDescending(p => p.Satisfaction).First();
            if (happy.Satisfaction < 80) return;
            opinion = new CabinOpinion { Seat = happy.Seat, Text = "happy", Category = "service", Sign = 1 };
        }
        opinion.Time = Clock(state.Minutes);
        CabinManifest.Opinions.Insert(0, opinion);
        // The 50 newest opinions are kept.
        if (CabinManifest.Opinions.Count > 50) CabinManifest.Opinions.RemoveAt(50);
    }

    /// <summary>The cabin report of the flight.</summary>
    private CabinFlightReport Report(List<CabinPassenger> list)
    {
        int average = CabinManifest.AverageSatisfaction;
        var services = CabinManifest.Services;
        // With an average of 83, CareerAdjust is 2. With 58 it is -2, because integer division
        // truncates toward zero.
        var report = new CabinFlightReport
        {
            Passengers = list.Count,
            Average = average,
            StartAverage = startAverage < 0 ? average : startAverage,
            SatisfiedPercent = list.Count == 0 ? 0 : 100 * list.Count(p => p.Satisfaction >= 70) / list.Count,
            // The rating moves a point for every five points above or below 70, within ±10.
            CareerAdjust = Math.Max(-10, Math.Min(10, (average - 70) / 5)),
            Curve = curve.ToList(),
            Categories = new Dictionary<string, double>(categories),
            Served = services.Sum(s => s.Served),
            Declined = services.Sum(s => s.Declined),
            OutOfStock = services.Sum(s => s.OutOfStock),
            Sold = services.Sum(s => s.Sold),
            Revenue = services.Sum(s => s.Revenue),
            CallsAnswered = callsAnswered,
            CallsSlow = callsSlow,
            BoardingMinutes = boardingSeconds / 60,
            Injured = list.Count(p => p.Injured),
        };
        // Every service lands in Checks if completed, otherwise in Misses.
        foreach (var svc in services) (svc.Status == "Completed" ? report.Checks : report.Misses).Add("service." + svc.Name);
        // perfectService needs at least one service.
        if (report.Misses.Count == 0 && services.Count > 0) report.Achievements.Add("perfectService");
        if (average >= 90) report.Achievements.Add("calmSkies");
        // Up to three reviews: the two happiest and the least happy, with Distinct dropping a
        // repeat. Stars: 70 gives 4 and 20 gives 1.
        foreach (var p in list.OrderByDescending(p => p.Satisfaction).Take(2).Concat(list.OrderBy(p => p.Satisfaction).Take(1)).Distinct())
            report.Reviews.Add(new CabinReview { Stars = Math.Max(1, Math.Min(5, (p.Satisfaction + 10) / 20)), TextKey = "pax.review." + (p.Satisfaction >= 70 ? "good" : p.Satisfaction >= 45 ? "ok" : "bad"), Name = p.Name ?? "", Seat = p.Seat });
        return report;
    }

    // ------------------------------------------------------------ the captain

    /// <summary>An order to the cabin crew (see <see cref="ServiceOrders"/>).</summary>
    public void CaptainOrder(string key)
    {
        lock (gate)
        {
            var services = CabinManifest.Services;
            // Orders act on the first unfinished service in list order.
            var open = services.FirstOrDefault(s => s.Status is "InProgress" or "Awaiting" or "Suspended" or "Scheduled");
            switch (key)
            {
                case "startService": if (open != null) open.Status = "InProgress"; break;
                case "holdService": if (open is { Status: "InProgress" }) open.Status = "Suspended"; break;
                case "cancelService": if (open != null) open.Status = "Cancelled"; break;
                case "quiet": CabinControls.QuietCabin = !CabinControls.QuietCabin; break;
                case "priorityService": CabinControls.CrewPriority = 0; break;
                case "priorityBalanced": CabinControls.CrewPriority = 1; break;
                case "priorityCare": CabinControls.CrewPriority = 2; break;
                case "secureCabin": CabinSim.Current.SecuredForLanding = true; break;
                // An unknown key records no event and raises nothing.
                default: return;
            }
            AddEvent("order." + key, 0);
        }
        CabinSim.RaiseUiChanged();
    }

    /// <summary>Something the captain tells the cabin: start or hurry boarding, a descent warning, a drink for the cockpit ….</summary>
    public void CaptainTopic(string key)
    {
        lock (gate)
        {
            switch (key)
            {
                case "readyToBoard": boardingStarted = true; break;
                case "expediteBoarding": boardingSpeed = 2; break;
                case "descend10":
                case "descend20":
                    // Descent warnings calm every manifested passenger, aboard or not.
                    foreach (var p in CabinManifest.Passengers) p.Anxiety = Grow(p.Anxiety, -10);
                    break;
            }
            AddEvent("captain." + key, 0);
        }
        CabinSim.RaiseUiChanged();
    }

    /// <summary>
    /// Callers hold the gate. The newest event goes first.
    /// </summary>
    private void AddEvent(string key, int sign)
        => CabinSim.Current.Events.Insert(0, new CabinEvent { Key = key, Time = Clock(CabinSim.Current.Minutes), Sign = sign });

    /// <summary>The captain's announcement in a voice language: the macro's opening, then one sentence per chosen option.</summary>
    public string ComposeCaptainPa(string macro, List<(string Segment, string Option)> choices, string language)
    {
        // A voice language not in the list falls back to English.
        var lang = AppLanguages.All.FirstOrDefault(a => string.Equals(a.Voice, language, StringComparison.OrdinalIgnoreCase))?.Language ?? AppLanguage.English;
        var sentences = new List<string>();
        void Say(string key)
        {
            var text = Tr.T(key, lang);
            // A key that comes back unchanged, or empty text, adds no sentence.
            if (text != key && text.Length > 0) sentences.Add(text);
        }
        Say("pax.cpa.say." + macro);
        foreach (var (segment, option) in choices) Say("pax.cpa.say." + segment + "." + option);
        return pa.Fill(string.Join(" ", sentences), language);
    }

    /// <summary>Speaks the captain's announcement through the cabin.</summary>
    public void PlayCaptainPa(string macro, List<(string Segment, string Option)> choices)
    {
        var language = AppLanguages.VoiceOf(Tr.Language);
        // Speech is not awaited. The event is recorded under the gate.
        _ = pa.SpeakAsync(Tr.T("pax.cpa." + macro), ComposeCaptainPa(macro, choices, language), language, true);
        lock (gate) AddEvent("captain.pa." + macro, 0);
        CabinSim.RaiseUiChanged();
    }
}
