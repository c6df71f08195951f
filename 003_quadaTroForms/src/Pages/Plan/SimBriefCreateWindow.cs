/*
 * Collects an airline, flight number, airports and cruise level, then either opens a SimBrief
 * dispatch link or sends the same values to MyBrief and runs a follow-up action. ApplyArgs must
 * run before the window is shown: it decides which buttons appear and prefills the fields from
 * SimBrief.Current and the store. SplitFlight separates an airline code typed in front of a flight
 * number, and NormalizeFlight moves that code into the airline box before either submit path
 * builds its request. StartFlightDialogs asks for the start mode and plan source as indexes that
 * map to StartChoice values, and its simple form writes validated values to the store and plan.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using quadaTro.Controls;
using quadaTro.Core.Auth;
using quadaTro.Core.Backend;
using quadaTro.Core.Data;
using quadaTro.Core.I18n;
using quadaTro.Core.Plan;
using quadaTro.Core.State;
using quadaTro.Functions.Airport;
using quadaTro.Functions.Plan;

namespace quadaTro.Forms.Pages.Plan {
    /// <summary>Create a flight in SimBrief: pick airline / flight number / origin / destination /
    /// cruise, then open the dispatch form pre-filled with those values, or push the same
    /// values to MyBrief.</summary>
    [Window("simbrief-create")]
    public sealed class SimBriefCreateWindow : ToolWindow, IWindowArgs {
        const float ControlWidth = 180f;
        readonly AirportFunctions airports;
        readonly IAirlineDirectory airlines;
        readonly FlightPlanStore store;
        readonly PlanFunctions plan;
        readonly SkTextBox airline, flightNumber, origin, arrival, cruise;
        readonly SkLabel flightPrefix;
        readonly SkKey startKey, openKey, myBriefKey;
        readonly SkLabel startHint;
        /// <summary>
        /// Cleared whenever it is used or the push succeeds, so the follow-up action runs at most
        /// once per ApplyArgs call.
        /// </summary>
        Action start;
        Action startMyBrief;
        /// <summary>
        /// Token source for the MyBrief push in progress; it is cancelled by a new push or by
        /// closing the window.
        /// </summary>
        CancellationTokenSource pushing;

        /// <summary>Arguments: the actions to run once the flight has been created.</summary>
        public sealed class StartRequest {
            public StartRequest(Action start, Action startMyBrief = null, bool myBrief = false) {
                Start = start;
                StartMyBrief = startMyBrief;
                MyBrief = myBrief;
            }
            public Action Start { get; }
            /// <summary>Run after the flight has been pushed to MyBrief.</summary>
            public Action StartMyBrief { get; }
            /// <summary>When set, the window shows the MyBrief push instead of the SimBrief form.</summary>
            public bool MyBrief { get; }
        }

        public SimBriefCreateWindow(AirportFunctions airports, IAirlineDirectory airlines,
                                    FlightPlanStore store, PlanFunctions plan) {
            this.airports = airports;
            this.airlines = airlines;
            this.store = store;
            this.plan = plan;
            LockedTitle = "quadaTro SimBrief";
            TitleKey = "plan.create.title";
            TitleBarStyle = TitleBarStyle.Fixed;
            SetDesignSize(440, 450);

            var form = new FormPanel(ControlWidth);

            airline = PlanInputs.Airline(form, "plan.create.airline", airlines);
            airline.TextChanged += delegate { UpdatePrefix(); };
            flightPrefix = new SkLabel {
                FontPx = 12f,
                Bold = true,
                Dim = false,
                Align = ContentAlignment.MiddleCenter
            };
            // Uppercase alphanumeric, at most 7 characters; it is normalized on blur and submit so
            // a typed carrier prefix moves into the airline box.
            flightNumber = new SkTextBox {
                Mono = true,
                FontPx = 12f,
                MaxLength = 7,
                UpperCase = true,
                AlphaNumeric = true
            };
            flightNumber.Blurred += delegate { NormalizeFlight(); };
            flightNumber.Submitted += delegate { NormalizeFlight(); };
            var flightRow = new Flex { Horizontal = true, Gap = 4f };
            // The prefix label has a fixed 34 px width, and the number box takes the rest of the
            // row.
            flightRow.Add(flightPrefix, FlexSize.Px(34f));
            flightRow.Add(flightNumber, FlexSize.Fill());
            form.AddRow("plan.create.flightNumber", flightRow);
            origin = PlanInputs.Airport(form, "departureAirport", airports);
            arrival = PlanInputs.Airport(form, "arrivalAirport", airports);
            cruise = PlanInputs.Code(form, "plan.create.cruise", 5, "AUTO");
            form.AddFull(new SkLabel {
                Text = (UiText)"plan.create.cruiseNote",
                FontPx = 10f,
                Bold = false,
                Dim = true,
                Wrap = true
            });
            form.AddAlert(Kind.Plan, (UiText)"plan.create.hint");

            var open = openKey = Ui.Button("plan.create.open", "OpenOutline");
            open.Click += delegate { OpenDispatch(); };
            myBriefKey = Ui.Button("plan.create.mybrief", "DocumentTextOutline");
            myBriefKey.Visible = false;
            myBriefKey.Click += async delegate { await PushToMyBrief(); };
            // Cancelling on close makes PushToMyBrief return after its await without touching the
            // controls of the closed window.
            FormClosed += delegate { pushing?.Cancel(); };
            var start = startKey = Ui.Primary("plan.create.start", "PlayOutline");
            // The action is copied and the field cleared before Close, so a repeated click finds
            // null; the action runs only after the window has closed.
            start.Click += delegate {
                var action = this.start;
                this.start = null;            // one launch per request
                Close();
                action?.Invoke();
            };
            startHint = new SkLabel {
                Text = (UiText)"plan.create.startHint",
                FontPx = 10f,
                Bold = false,
                Dim = true,
                Wrap = true
            };
            form.AddFull(startHint);
            var actions = new WrapPanel {
                Uniform = true,
                Stretch = false,
                Gap = 8f,
                AlignRight = true
            };
            actions.Add(myBriefKey, open, start);
            var row = new Flex { Horizontal = true };
            row.Add(new Flex(), FlexSize.Fill());
            row.Add(actions, FlexSize.Content);
            var content = new Flex { Gap = 4f };
            content.Add(form, FlexSize.Fill());
            content.Add(row, FlexSize.Px(27f));
            Body.Add(new SkPanel { Content = content }, FlexSize.Fill());
        }

        /// <summary>Called before Show: chooses the SimBrief link or the MyBrief BRIEF.</summary>
        public async void ApplyArgs(object args) {
            // Any other argument type leaves request null, so myBrief is false, start is null, and
            // the start button and its hint are hidden.
            var request = args as StartRequest;
            bool myBrief = request?.MyBrief ?? false;
            // In MyBrief mode only startMyBrief can run, after a successful push.
            start = myBrief ? null : request?.Start;
            startMyBrief = request?.StartMyBrief;
            startKey.Visible = startHint.Visible = start != null;
            startHint.Text = (UiText)"plan.create.startHint";
            TitleKey = myBrief ? "start.mode.createMyBrief" : "plan.create.title";
            openKey.Visible = !myBrief;
            myBriefKey.Visible = myBrief;
            myBriefKey.Enabled = true;
            // In SimBrief mode the MyBrief button appears only if the probe returns true; because
            // of this await, the prefill below runs after the probe finishes.
            if (!myBrief)
                myBriefKey.Visible = await plan.MyBrief.ProbeAsync();
            // Prefill from the current plan, else the last airline / automatic cruise.
            var current = SimBrief.Current;
            airline.Text = First(current?.Airline, store.AirlineCode);
            flightNumber.Text = (current?.FlightNumber ?? "").Trim();
            UpdatePrefix();
            origin.Text = FlightPlan.IcaoOf(current?.Origin);
            arrival.Text = FlightPlan.IcaoOf(current?.Arrival);
            // Cruise is cleared on every call instead of being restored.
            cruise.Text = "";
        }

        /// <summary>
        /// Returns the first non-blank string, trimmed; First("  ", " dlh ") gives "dlh", and two
        /// nulls give "".
        /// </summary>
        static string First(string a, string b) =>
            !string.IsNullOrWhiteSpace(a) ? a.Trim() : (b ?? "").Trim();

        /// <summary>
        /// Uses the IATA code when it has exactly two characters, otherwise the ICAO code; a null
        /// record gives "".
        /// </summary>
        static string Prefix(AirlineRecord record) =>
            record == null ? "" : record.Iata.Length == 2 ? record.Iata : record.Icao;

        (AirlineRecord Airline, string Number) SplitFlight(string text) {
            string value = (text ?? "").Trim().ToUpperInvariant();
            // Requires more than 3 characters, so a bare three-letter code such as "DLH" never
            // matches this branch.
            if (value.Length > 3 && value.Take(3).All(char.IsLetter)) {
                var found = airlines.Find(value.Substring(0, 3));
                if (found != null) return (found, value.Substring(3));
            }
            // Skipped when the first two characters are both digits, so plain numbers such as
            // "123" pass through unchanged.
            if (value.Length > 2 && !value.Take(2).All(char.IsDigit)) {
                string code = value.Substring(0, 2);
                var selected = airlines.Find(airline.Text);
                var found = selected != null && selected.Iata == code ? selected
                    : airlines.All.Where(a => a.Iata == code)
                        .OrderByDescending(a => a.Callsign.Length > 0).FirstOrDefault();
                if (found != null) return (found, value.Substring(2));
            }
            return (null, value);
        }

        /// <summary>
        /// Only a three-character entry is looked up. A known one shows its short prefix, while
        /// anything else, such as "LH", is shown as typed.
        /// </summary>
        void UpdatePrefix() {
            string code = (airline.Text ?? "").Trim();
            var record = code.Length == 3 ? airlines.Find(code) : null;
            flightPrefix.Text = UiText.Raw(record != null ? Prefix(record) : code);
        }

        /// <summary>
        /// Acts only when a carrier was found and a number remains: "LH400" sets the airline to
        /// that record's ICAO and leaves "400" in the number box.
        /// </summary>
        void NormalizeFlight() {
            var (record, number) = SplitFlight(flightNumber.Text);
            if (record == null || number.Length == 0)
                return;
            airline.Text = record.Icao;
            // Leaves the box untouched when nothing was stripped.
            if (flightNumber.Text != number)
                flightNumber.Text = number;
        }

        /// <summary>
        /// Requires four-character airports, normalizes the flight, builds the request, disables
        /// the buttons while waiting, then either reports the failure or closes and runs
        /// startMyBrief.
        /// </summary>
        async Task PushToMyBrief() {
            string dep = (origin.Text ?? "").Trim().ToUpperInvariant();
            string arr = (arrival.Text ?? "").Trim().ToUpperInvariant();
            if (dep.Length != 4 || arr.Length != 4) {
                Dialogs.Warn(Tr.T("start.mode.createMyBrief"),
                    Tr.T("plan.create.needAirports"), this);
                return;
            }
            NormalizeFlight();
            // After NormalizeFlight the box usually holds only the number, so this split often
            // returns (null, number) and the carrier comes from the airline box. Example: "DLH400"
            // becomes airline "DLH" and number "400", so the callsign is "DLH400".
            var (record, number) = SplitFlight(flightNumber.Text);
            string carrier = (record?.Icao ?? airline.Text ?? "").Trim().ToUpperInvariant();
            int cruiseFt = PlanInputs.CruiseFeet(cruise.Text);
            var request = new MyBriefLink.Request {
                Airline = carrier,
                FlightNumber = number,
                Callsign = carrier + number,
                Origin = dep,
                Destination = arr,
                CruiseFeet = cruiseFt > 0 ? cruiseFt : 0
            };
            // Replaces any earlier push so only the latest request can finish.
            pushing?.Cancel();
            pushing = new CancellationTokenSource();
            var token = pushing.Token;
            openKey.Enabled = startKey.Enabled = myBriefKey.Enabled = false;
            startHint.Text = (UiText)"plan.create.mybriefWaiting";
            startHint.Visible = true;
            var result = await plan.CreateWithMyBriefAsync(request, token);
            // A cancelled or disposed window returns here without re-enabling buttons or running
            // actions.
            if (token.IsCancellationRequested || IsDisposed) return;
            openKey.Enabled = startKey.Enabled = myBriefKey.Enabled = true;
            // On failure the hint is restored and the buttons stay usable. A reason of
            // "mybrief_offline" shows the localized offline text; any other reason shows the raw
            // message.
            if (!result.Success) {
                startHint.Text = (UiText)"plan.create.startHint";
                startHint.Visible = start != null;
                Dialogs.Error(Tr.T("plan.create.mybriefFailed"),
                    result.Reason == "mybrief_offline"
                        ? Tr.T("plan.source.offline") : result.Message, this);
                return;
            }
            var act = startMyBrief;
            // Both actions are cleared before Close so neither can run again from this request.
            start = startMyBrief = null;
            Close();
            act?.Invoke();
        }

        /// <summary>
        /// Checks only that both airports are four characters long, without upper-casing them, then
        /// builds the dispatch URL from the normalized airline and number.
        /// </summary>
        void OpenDispatch() {
            string dep = (origin.Text ?? "").Trim();
            string arr = (arrival.Text ?? "").Trim();
            if (dep.Length != 4 || arr.Length != 4) {
                Dialogs.Warn(Tr.T("plan.create.title"), Tr.T("plan.create.needAirports"), this);
                return;
            }
            NormalizeFlight();
            var (record, number) = SplitFlight(flightNumber.Text);
            string url = PlanFunctions.SimBriefDispatchUrl(record?.Icao ?? airline.Text,
                number, dep, arr, PlanInputs.CruiseFeet(cruise.Text));
            // Any exception from starting the URL is turned into the openFailed error dialog
            // instead of escaping the click handler.
            try {
                Process.Start(url);
            } catch (Exception) {
                Dialogs.Error(Tr.T("plan.create.title"), Tr.T("plan.create.openFailed"), this);
            }
        }
    }

    /// <summary>Start-group flight dialogs: the initial choice (simulation mode plus an optional
    /// source block) and the simple-mode entry form.</summary>
    public static class StartFlightDialogs {
        /// <summary>Asks how to begin. The cabin option is offered only with the PAX pack.
        /// myBrief adds the player's BRIEF as a source; preferMyBrief preselects it.</summary>
        public static StartChoice ChooseMode(Form owner, out bool cabin, bool myBrief = false,
                                             string myBriefPlan = null, bool preferMyBrief = false) {
            // The mode list is traditional, then pax if that DLC is owned, then simple last, so
            // simpleIndex is 1 or 2. A Manual current plan preselects simple, and a negative pick
            // means the dialog was cancelled.
            cabin = false;
            var current = SimBrief.Current;
            var modes = new System.Collections.Generic.List<(UiText Title, UiText Hint, string Icon)> {
                ((UiText)"start.mode.traditional", default, "AirplaneOutline")
            };
            if (Dlc.Owns("pax"))
                modes.Add(((UiText)"pax.start.mode", default, "PeopleOutline"));
            modes.Add(((UiText)"start.mode.simple", default, "PaperPlaneOutline"));
            int simpleIndex = modes.Count - 1;

            int preselect = current != null && current.Manual ? simpleIndex : 0;
            int picked = Dialogs.Choose(Tr.T("start.mode.title"), modes, preselect, owner);
            if (picked < 0) return StartChoice.Cancel;
            if (picked == simpleIndex) return StartChoice.Simple;
            // Index 1 is the pax mode only when three modes exist; otherwise index 1 is simple,
            // which has already returned.
            cabin = picked == 1 && simpleIndex == 2;

            // Flight-plan source options.
            var options = new System.Collections.Generic.List<(UiText Title, UiText Hint, string Icon)> {
                ((UiText)"start.mode.simbrief", default, "CloudDownloadOutline")
            };
            // The options are built in the same order as choices below. With myBrief: SimBrief,
            // MyBrief, CreateSimBrief, CreateMyBrief. Without it: SimBrief, CreateSimBrief. Each
            // picked index maps directly to its choice.
            if (myBrief) options.Insert(1, MyBriefOption(myBriefPlan));
            options.Add(((UiText)"start.mode.create", default, "CreateOutline"));
            if (myBrief) options.Add(((UiText)"start.mode.createMyBrief", default, "CreateOutline"));
            var choices = myBrief
                ? new[] { StartChoice.SimBrief, StartChoice.MyBrief,
                          StartChoice.CreateSimBrief, StartChoice.CreateMyBrief }
                : new[] { StartChoice.SimBrief, StartChoice.CreateSimBrief };
            // Index 1 is the MyBrief entry only in the four-option list, so preferMyBrief has no
            // effect without myBrief.
            int sourcePreselect = myBrief && preferMyBrief ? 1 : 0;
            int source = Dialogs.Choose(Tr.T("start.mode.source"), options,
                sourcePreselect, owner);
            return source < 0 ? StartChoice.Cancel : choices[source];
        }

        /// <summary>The MyBrief choice; shows the plan it will fetch when one is known.</summary>
        public static (UiText Title, UiText Hint, string Icon) MyBriefOption(string plan) =>
            (string.IsNullOrEmpty(plan) ? (UiText)"start.mode.mybrief"
                : UiText.From(() => Tr.T("start.mode.mybrief") + "  ·  " + plan),
             default, "DocumentTextOutline");

        /// <summary>
        /// The simple mode needs the airline, the cruise altitude and the two airports - the
        /// working data of a flight. The required inputs are validated on confirm.
        /// </summary>
        public static bool EditSimple(Form owner, PlanFunctions plan, FlightPlanStore store,
                                       AirportFunctions airports, IAirlineDirectory airlines,
                                       string presetAirline = null, string presetDep = null, string presetArr = null) {
            // Returns false on cancel without writing anything. On OK it stores the airline and
            // cruise and sets both airports through the plan.
            var form = new FormPanel(170f);
            var airline = PlanInputs.Airline(form, "plan.create.airline", airlines);
            var cruise = PlanInputs.Code(form, "plan.create.cruise", 5);
            form.AddFull(new SkLabel { Text = (UiText)"start.simple.cruiseNote",
                FontPx = 10f, Bold = false, Dim = true, Wrap = true });
            var dep = PlanInputs.Airport(form, "departureAirport", airports);
            var arr = PlanInputs.Airport(form, "arrivalAirport", airports);

            var current = SimBrief.Current;
            // Preset values win over the fields currently loaded.
            airline.Text = string.IsNullOrWhiteSpace(presetAirline) ? store.AirlineCode ?? ""
                : presetAirline.Trim().ToUpperInvariant();
            cruise.Text = PlanInputs.CruiseText(store.CruiseAltitude);
            // A non-blank preset airport takes precedence over the current plan's airport.
            dep.Text = !string.IsNullOrWhiteSpace(presetDep) ? FlightPlan.IcaoOf(presetDep) : FlightPlan.IcaoOf(current?.Origin);
            arr.Text = !string.IsNullOrWhiteSpace(presetArr) ? FlightPlan.IcaoOf(presetArr) : FlightPlan.IcaoOf(current?.Arrival);

            // Valid input is exactly three letters for the airline, a cruise of at least 1000 ft,
            // and four-character airports. The warning is shown from inside this validate
            // callback.
            bool valid() {
                bool ok = ami(airline).Length == 3
                    && ami(airline).All(char.IsLetter)
                    && PlanInputs.CruiseFeet(cruise.Text) >= 1000
                    && ami(dep).Length == 4 && ami(arr).Length == 4;
                if (!ok) Dialogs.Warn(Tr.T("start.mode.simple"), Tr.T("start.simple.incomplete"), owner);
                return ok;
            }
            if (Dialogs.ShowContent(Tr.T("start.mode.simple"), form, Tr.T("start"), null,
                                    owner: owner, validate: valid) != DialogResult.OK) return false;

            store.AirlineCode = ami(airline);
            store.CruiseAltitude = PlanInputs.CruiseFeet(cruise.Text);
            // The first argument selects the end: true for departure and false for arrival,
            // matching the dep and arr boxes.
            plan.SetAirport(true, ami(dep));
            plan.SetAirport(false, ami(arr));
            return true;
        }

        /// <summary>
        /// Returns the box text trimmed and upper-cased, with null text treated as ""; " dlh "
        /// becomes "DLH".
        /// </summary>
        internal static string ami(SkTextBox box) => (box.Text ?? "").Trim().ToUpperInvariant();
    }
}
