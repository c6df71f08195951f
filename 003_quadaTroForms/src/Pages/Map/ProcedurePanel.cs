/*
 * Builds eight cascading dropdowns for departure and arrival procedures and turns the current
 * choices into two procedure routes. LoadPlan sets the airports, refills every list and preselects
 * the plan's choices. A runway change refills that side's procedures, and a procedure change
 * refills its transitions; every change then calls Recalculate. Each select is paired with an
 * index-aligned list of raw values, because the shown labels can differ from them. The shared
 * syncing flag stops change handlers from cascading while lists are refilled in code, and the
 * generation counter discards stale route results.
 */
using quadaTro.Controls;
using quadaTro.Core.Plan;
using quadaTro.Functions.FlightPath;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace quadaTro.Forms.Pages.Map
{
    /// <summary>Selection lists for the departure and arrival runway, SID and SID transition, approach
    /// and its VIA transitions, STAR and STAR transition, resolved into a departure and an arrival
    /// procedure route.</summary>
    public sealed class ProcedurePanel : Flex
    {
        /// <summary>
        /// Sentinel values kept in the value lists for "no procedure" and "runway only"; Opt turns
        /// both into an empty string before they reach the service.
        /// </summary>
        private const string None = "__NONE__", RunwayOnly = "__RUNWAY__";
        private readonly ProcedureRouteService service;
        private readonly SkSelect depRunway, sid, sidTrans, arrRunway, approach, via, star, starTrans;
        private readonly SkLabel depTitle, arrTitle;
        /// <summary>
        /// True while options are being set in code, so SelectedChanged handlers neither cascade
        /// nor recalculate.
        /// </summary>
        private bool syncing;
        /// <summary>
        /// Bumped by every Recalculate; a result is published only if its captured token still
        /// equals this value.
        /// </summary>
        private int generation;
        /// <summary>
        /// Each list is index-aligned with the options of the select of the same name, so Value can
        /// map a selected index back to its raw value.
        /// </summary>
        private List<string> depRunwayValues = [], sidValues = [], sidTransValues = [],
                             arrRunwayValues = [], approachValues = [], viaValues = [], starValues = [], starTransValues = [];
        private IReadOnlyList<ProcedureChoice> sids = [], stars = [], approaches = [];
        private string departure = "", arrival = "";

        public event Action<ProcedureRoute, ProcedureRoute>? RoutesChanged;

        public ProcedurePanel(ProcedureRouteService service)
        {
            this.service = service;
            Gap = 5;
            depTitle = Section("DEPARTURE");
            // Order matters: FillSidTrans reads the sids list and SID selection that FillSids has
            // just rebuilt for the new runway.
            depRunway = Select(() => { FillSids(null); FillSidTrans(null); Recalculate(); });
            sid = Select(() => { FillSidTrans(null); Recalculate(); });
            sidTrans = Select(Recalculate);
            arrTitle = Section("ARRIVAL");
            // Approaches and STARs depend on the arrival runway, so both are refilled before their
            // VIA and transition lists.
            arrRunway = Select(() => { FillApproaches(null); FillVias(null); FillStars(null); FillStarTrans(null); Recalculate(); });
            approach = Select(() => { FillVias(null); Recalculate(); });
            via = Select(Recalculate);
            star = Select(() => { FillStarTrans(null); Recalculate(); });
            starTrans = Select(Recalculate);
            Add(depTitle, FlexSize.Px(16));
            Row("RWY", depRunway); Row("SID", sid); Row("TRANS", sidTrans);
            Add(new Flex(), FlexSize.Px(6));
            Add(arrTitle, FlexSize.Px(16));
            Row("RWY", arrRunway); Row("APPR", approach); Row("VIA", via); Row("STAR", star); Row("TRANS", starTrans);
            Add(new Flex(), FlexSize.Fill());
        }

        private static SkLabel Section(string text) => new() { Text = UiText.Raw(text), FontPx = 10, Dim = false };

        private SkSelect Select(Action changed)
        {
            var select = new SkSelect();
            select.SelectedChanged += (_, _) => { if (!syncing) changed(); };
            return select;
        }

        private void Row(string label, SkSelect select)
        {
            var row = new Flex { Horizontal = true, Gap = 6 };
            row.Add(new SkLabel { Text = UiText.Raw(label), FontPx = 9 }, FlexSize.Px(44), 16).Add(select, FlexSize.Fill(), 26);
            Add(row, FlexSize.Px(26));
        }

        /// <summary>
        /// Returns "" when nothing is selected or the index is outside the list, so callers can
        /// test Length instead of null.
        /// </summary>
        private static string Value(SkSelect s, List<string> values) => s.SelectedIndex >= 0 && s.SelectedIndex < values.Count ? values[s.SelectedIndex] : "";
        private static void SetOptions(SkSelect s, List<string> values, IEnumerable<string> labels, string? preferred)
        {
            // Case-insensitive match; with no match the first entry is chosen if there is one,
            // else nothing. Example: values [__RUNWAY__, ABC1] with "abc1" selects 1, with "XYZ"
            // selects 0.
            int selected = preferred == null ? -1 : values.FindIndex(v => string.Equals(v, preferred, StringComparison.OrdinalIgnoreCase));
            s.SetOptions(labels.Select(UiText.Raw), selected >= 0 ? selected : values.Count > 0 ? 0 : -1);
        }

        /// <summary>Fills every list from the loaded plan, preselecting its departure and arrival
        /// runways and procedures when they match the offered choices.</summary>
        public void LoadPlan(FlightPlan? plan)
        {
            departure = FlightPlan.IcaoOf(plan?.Origin);
            arrival = FlightPlan.IcaoOf(plan?.Arrival);
            FlightProcedures? p = plan?.Procedures;
            depTitle.Text = UiText.Raw("DEPARTURE  " + departure);
            arrTitle.Text = UiText.Raw("ARRIVAL  " + arrival);
            // Held for the whole load so none of the nested fills recalculates; finally clears it
            // even if a fill throws, and Recalculate then runs once.
            syncing = true;
            try
            {
                depRunwayValues = [.. service.Runways(departure)];
                SetOptions(depRunway, depRunwayValues, depRunwayValues, ProcedureLegs.RunwayId(p?.DepartureRunway ?? plan?.OriginRunway));
                // A plan with no SID preselects the runway-only entry.
                FillSids(string.IsNullOrEmpty(p?.Sid) ? RunwayOnly : p!.Sid);
                FillSidTrans(p?.SidTransition);
                arrRunwayValues = [.. service.Runways(arrival)];
                SetOptions(arrRunway, arrRunwayValues, arrRunwayValues, ProcedureLegs.RunwayId(p?.ArrivalRunway ?? plan?.ArrivalRunway));
                // A null preference makes FillApproaches fall back to the first approach in the
                // list.
                FillApproaches(string.IsNullOrEmpty(p?.Approach) ? null : p!.Approach);
                FillVias(p?.Via);
                FillStars(string.IsNullOrEmpty(p?.Star) ? None : p!.Star);
                FillStarTrans(p?.StarTransition);
            }
            finally { syncing = false; }
            Recalculate();
        }

        private void FillSids(string? preferred)
        {
            // Restores the previous value instead of clearing it, so a fill called inside LoadPlan
            // leaves syncing true for the fills that follow.
            bool v = syncing;
            syncing = true;
            sids = service.Departures(departure, Value(depRunway, depRunwayValues));
            // Runway-only comes first, so the default selection means no SID.
            sidValues = [RunwayOnly, .. sids.Select(s => s.Ident)];
            SetOptions(sid, sidValues, ["RWY", .. sids.Select(s => s.Label)], preferred ?? RunwayOnly);
            syncing = v;
        }

        private void FillSidTrans(string? preferred)
        {
            bool v = syncing;
            syncing = true;
            // Needs sids and the SID selection to be current, so it runs after FillSids.
            ProcedureChoice? sel = sids.FirstOrDefault(s => s.Ident == Value(sid, sidValues));
            sidTransValues = [None, .. sel?.Transitions ?? []];
            SetOptions(sidTrans, sidTransValues, ["NONE", .. sel?.Transitions ?? []], preferred ?? None);
            syncing = v;
        }

        private void FillApproaches(string? preferred)
        {
            bool v = syncing;
            syncing = true;
            approaches = service.Approaches(arrival, Value(arrRunway, arrRunwayValues));
            // Runway-only comes last here, so the default is the first real approach when one
            // exists, and runway-only when the list holds only that entry.
            approachValues = [.. approaches.Select(a => a.Ident), RunwayOnly];
            // A plan value matches by ident or by label with spaces ignored; for example "ILS27L"
            // matches the label "ILS 27L".
            ProcedureChoice? match = preferred == null ? null
                : approaches.FirstOrDefault(a => string.Equals(a.Ident, preferred, StringComparison.OrdinalIgnoreCase)
                    || string.Equals(a.Label.Replace(" ", ""), preferred.Replace(" ", ""), StringComparison.OrdinalIgnoreCase));
            SetOptions(approach, approachValues, [.. approaches.Select(a => a.Label), "RWY"], match?.Ident ?? approachValues.FirstOrDefault());
            syncing = v;
        }

        private void FillVias(string? preferred)
        {
            bool v = syncing;
            syncing = true;
            ProcedureChoice? selected = approaches.FirstOrDefault(a => a.Ident == Value(approach, approachValues));
            viaValues = [None, .. selected?.Transitions ?? []];
            SetOptions(via, viaValues, ["NONE", .. selected?.Transitions ?? []], preferred ?? None);
            syncing = v;
        }

        private void FillStars(string? preferred)
        {
            bool v = syncing;
            syncing = true;
            stars = service.Arrivals(arrival, Value(arrRunway, arrRunwayValues));
            // NONE comes first, so with no preference no STAR is selected.
            starValues = [None, .. stars.Select(s => s.Ident)];
            SetOptions(star, starValues, ["NONE", .. stars.Select(s => s.Label)], preferred ?? None);
            syncing = v;
        }

        private void FillStarTrans(string? preferred)
        {
            bool v = syncing;
            syncing = true;
            // Reads the STAR selection that FillStars set, so it runs after that call.
            ProcedureChoice? selected = stars.FirstOrDefault(s => s.Ident == Value(star, starValues));
            starTransValues = [None, .. selected?.Transitions ?? []];
            SetOptions(starTrans, starTransValues, ["NONE", .. selected?.Transitions ?? []], preferred ?? None);
            syncing = v;
        }

        private static string Opt(string v) => v == None || v == RunwayOnly ? "" : v;

        private async void Recalculate()
        {
            // Taken before the await; a later call raises generation, and this call's result is
            // then dropped.
            int token = ++generation;
            // All selections are read on the calling thread before the background task starts, so
            // the task never touches the controls.
            string depRwy = Value(depRunway, depRunwayValues);
            string sidId = Opt(Value(sid, sidValues));
            string sidT = Opt(Value(sidTrans, sidTransValues));
            string arrRwy = Value(arrRunway, arrRunwayValues);
            string appr = Opt(Value(approach, approachValues));
            string viaT = Opt(Value(via, viaValues));
            string starId = Opt(Value(star, starValues));
            string starT = Opt(Value(starTrans, starTransValues));
            // Entry point for the departure: the first point of the current SimBrief route that is
            // not the departure airport itself, or null when there is none.
            RoutePoint? first = SimBrief.Current?.RoutePoints?
                .FirstOrDefault(p => !string.Equals(p.Ident, departure, StringComparison.OrdinalIgnoreCase));
            (string, double, double)? entry = first == null ? null : (first.Ident, first.Lat, first.Lon);
            string dep = departure, arr = arrival;
            (ProcedureRoute, ProcedureRoute) routes = await Task.Run(() =>
            {
                // A departure route is built only for a four-character airport code with a runway
                // chosen; otherwise it is Empty.
                ProcedureRoute depR = dep.Length == 4 && depRwy.Length > 0
                    ? service.Departure(dep, depRwy, sidId, sidT, entry) : ProcedureRoute.Empty;
                // An arrival route needs a STAR or an approach; the arrival runway may be empty
                // here.
                ProcedureRoute arrR = arr.Length == 4 && (starId.Length > 0 || appr.Length > 0)
                    ? service.Arrival(arr, arrRwy, starId, starT, appr, viaT) : ProcedureRoute.Empty;
                return (depR, arrR);
            });
            // Only the newest request raises RoutesChanged, so a slow earlier computation cannot
            // overwrite newer choices.
            if (token == generation) RoutesChanged?.Invoke(routes.Item1, routes.Item2);
        }
    }
}
