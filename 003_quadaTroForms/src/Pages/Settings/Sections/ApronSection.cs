/*
 * Builds the apron settings page as cards spread over three inner tabs. Each card is tagged with
 * its tab by calling Tab right after the method that added it, so ShowTab can hide every card that
 * is not on the selected tab. Most controls write straight into the shared Settings object. The
 * two quick-action preset strips instead write groups of UserSettings properties by name through
 * reflection and then call RequestRebuild. Status, helper, bridge and profile labels are refreshed
 * from events posted onto the UI thread, and the chosen tab is kept in a static field so a rebuilt
 * section reopens on it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using quadaTro.Controls;
using quadaTro.Core.Apron;
using quadaTro.Core.I18n;
using quadaTro.Core.Settings;
using quadaTro.Core.Sim;
using quadaTro.Core.Threading;
using quadaTro.Functions.Apron;
using quadaTro.Functions.Apron.Engine;
using quadaTro.Functions.Apron.Jetways;
using quadaTro.Functions.Apron.Profiles;

namespace quadaTro.Forms.Pages.Settings.Sections
{
    [Section("apron", "settings.cat.apron", "CarOutline", 6,
             SubscriptionLock = "apron.settings.subscribe")]
    internal sealed class ApronSection : SettingsSection
    {
        /// <summary>
        /// Property names of UserSettings covered by this section, handed to the base class through
        /// this override; nameof turns a renamed or removed property into a compile error instead
        /// of a stale string.
        /// </summary>
        protected override string[] ResetKeys => new[] {
            nameof(UserSettings.ApronBarriers),
            nameof(UserSettings.ApronBubbleMode),
            nameof(UserSettings.ApronCarsRadius),
            nameof(UserSettings.ApronCones),
            nameof(UserSettings.ApronContainers),
            nameof(UserSettings.ApronCrew),
            nameof(UserSettings.ApronDefaultJetwayPath),
            nameof(UserSettings.ApronDeice),
            nameof(UserSettings.ApronEnabled),
            nameof(UserSettings.ApronFreeStandDuringSearch),
            nameof(UserSettings.ApronFrontBeltLoader),
            nameof(UserSettings.ApronGroundStaff),
            nameof(UserSettings.ApronGsxVehiclesOnly),
            nameof(UserSettings.ApronHelicopter),
            nameof(UserSettings.ApronHelicopterMaxAltFt),
            nameof(UserSettings.ApronHideSimVehicles),
            nameof(UserSettings.ApronJetwayFailStairs),
            nameof(UserSettings.ApronJetwayMaxDistance),
            nameof(UserSettings.ApronJetwayOwner),
            nameof(UserSettings.ApronBridgeStyle),
            nameof(UserSettings.ApronBridgeMax),
            nameof(UserSettings.ApronBridgeAdFolder),
            nameof(UserSettings.ApronJetways),
            nameof(UserSettings.ApronMarshallers),
            nameof(UserSettings.ApronMaxAircraft),
            nameof(UserSettings.ApronMaxGroundCrew),
            nameof(UserSettings.ApronMaxPassengersWalking),
            nameof(UserSettings.ApronMaxVehicles),
            nameof(UserSettings.ApronMultiJetways),
            nameof(UserSettings.ApronPeopleFullAnimMeters),
            nameof(UserSettings.ApronSyncToSimFrames),
            nameof(UserSettings.ApronKeepRunningAirborne),
            nameof(UserSettings.ApronNeighbourJetways),
            nameof(UserSettings.ApronOpsCars),
            nameof(UserSettings.ApronPassengerModels),
            nameof(UserSettings.ApronPassengersAtStairs),
            nameof(UserSettings.ApronPassengersInJetway),
            nameof(UserSettings.ApronPassengersPerFlight),
            nameof(UserSettings.ApronPatrolAuto),
            nameof(UserSettings.ApronPatrolCount),
            nameof(UserSettings.ApronPreload),
            nameof(UserSettings.ApronPushbackTug),
            nameof(UserSettings.ApronRemoteStands),
            nameof(UserSettings.ApronServiceRadius),
            nameof(UserSettings.ApronSimpleServiceBeyond),
            nameof(UserSettings.ApronSpawnDistance),
            nameof(UserSettings.ApronSvBaggage),
            nameof(UserSettings.ApronSvBus),
            nameof(UserSettings.ApronSvCatering),
            nameof(UserSettings.ApronSvFuel),
            nameof(UserSettings.ApronSvGpu),
            nameof(UserSettings.ApronSvLavatory),
            nameof(UserSettings.ApronSvStairs),
            nameof(UserSettings.ApronSvWater),
            nameof(UserSettings.ApronTimeOfDay),
            nameof(UserSettings.ApronTurnaroundPercent),
            nameof(UserSettings.ApronUseGsxModels),
            nameof(UserSettings.ApronUseGsxProfiles),
            nameof(UserSettings.ApronVehiclesAvoidAll),
            nameof(UserSettings.ApronVehiclesPerAircraft),
            nameof(UserSettings.ApronWaitAfterLanding),
        };


        /// <summary>
        /// Filled by RefreshStatus with the current apron state; empty until the first refresh at
        /// the end of Build.
        /// </summary>
        private SkLabel status;
        /// <summary>
        /// Filled by RefreshModels with the detected vehicle model count, or with the none message.
        /// </summary>
        private SkLabel models;

        // Aircraft & airport profiles
        private SkLabel profilesSummary;

        // "Helper installed" hint on Jetways
        private SkAlert helperAlert;

        // "Restart required" hint, shown only while the own-bridge owner is selected
        private ReservedAlert bridgesAlert;

        // Quick actions
        private WrapPanel quickActions;

        // Inner page navigation
        private const int TabGeneral = 0, TabJetways = 1, TabVehicles = 2;
        /// <summary>
        /// Static, so it is shared by every instance and outlives a rebuild: Build restores this
        /// tab, and ShowTab updates it on each switch.
        /// </summary>
        private static int lastTab;
        private SkTabStrip tabs;
        /// <summary>
        /// The two preset strips store no choice of their own; UpdatePresetMatch sets their
        /// SelectedIndex to the preset matching the current settings, or to -1 when none does.
        /// </summary>
        private SkTabStrip loadPreset;
        private SkTabStrip contentPreset;
        /// <summary>
        /// One entry per card built in Build, pairing it with the tab it belongs to; ShowTab walks
        /// this list to set visibility.
        /// </summary>
        private readonly List<(Card card, int tab)> tabCards = new();

        // Load presets, ordered Light < Medium < Full
        private static readonly (string key, object value)[][] LoadPresets =
        {
            new (string, object)[] { (nameof(UserSettings.ApronSpawnDistance), 200),
                (nameof(UserSettings.ApronMaxAircraft), 12), (nameof(UserSettings.ApronMaxVehicles), 60),
                (nameof(UserSettings.ApronVehiclesPerAircraft), 6),
                (nameof(UserSettings.ApronPatrolAuto), false), (nameof(UserSettings.ApronPatrolCount), 6),
                (nameof(UserSettings.ApronCarsRadius), 800), (nameof(UserSettings.ApronServiceRadius), 1500),
                (nameof(UserSettings.ApronGroundStaff), true), (nameof(UserSettings.ApronMaxGroundCrew), 20),
                (nameof(UserSettings.ApronMaxPassengersWalking), 12) },
            new (string, object)[] { (nameof(UserSettings.ApronMaxAircraft), 25),
                (nameof(UserSettings.ApronMaxVehicles), 110), (nameof(UserSettings.ApronVehiclesPerAircraft), 8),
                (nameof(UserSettings.ApronPatrolAuto), false), (nameof(UserSettings.ApronPatrolCount), 15),
                (nameof(UserSettings.ApronCarsRadius), 1000), (nameof(UserSettings.ApronServiceRadius), 2500),
                (nameof(UserSettings.ApronGroundStaff), true), (nameof(UserSettings.ApronMaxGroundCrew), 45),
                (nameof(UserSettings.ApronMaxPassengersWalking), 24) },
            new (string, object)[] { (nameof(UserSettings.ApronMaxAircraft), 0),
                (nameof(UserSettings.ApronMaxVehicles), 0), (nameof(UserSettings.ApronVehiclesPerAircraft), 9),
                (nameof(UserSettings.ApronPatrolAuto), true),
                (nameof(UserSettings.ApronCarsRadius), 1200), (nameof(UserSettings.ApronServiceRadius), 4000),
                (nameof(UserSettings.ApronGroundStaff), true), (nameof(UserSettings.ApronMaxGroundCrew), 80),
                (nameof(UserSettings.ApronMaxPassengersWalking), 32) },
        };

        /// <summary>
        /// The on/off content switches written by ContentPreset. Index 0 sets all of them true,
        /// index 1 sets only ApronJetways true and the rest false, and index 2 sets all true except
        /// the passenger, crew, ground staff and marshaller switches. Every load preset requires
        /// ApronGroundStaff to be true, so after content preset 1 or 2 no load preset matches until
        /// ground staff is switched back on.
        /// </summary>
        private static readonly string[] ContentKeys =
        {
            nameof(UserSettings.ApronJetways), nameof(UserSettings.ApronPassengersInJetway),
            nameof(UserSettings.ApronPassengersAtStairs), nameof(UserSettings.ApronCrew),
            nameof(UserSettings.ApronBarriers), nameof(UserSettings.ApronCones), nameof(UserSettings.ApronGroundStaff),
            nameof(UserSettings.ApronMarshallers), nameof(UserSettings.ApronPushbackTug),
            nameof(UserSettings.ApronOpsCars), nameof(UserSettings.ApronContainers),
            nameof(UserSettings.ApronDeice), nameof(UserSettings.ApronSvGpu), nameof(UserSettings.ApronSvFuel),
            nameof(UserSettings.ApronSvCatering), nameof(UserSettings.ApronSvLavatory),
            nameof(UserSettings.ApronSvWater), nameof(UserSettings.ApronSvBaggage),
            nameof(UserSettings.ApronSvStairs), nameof(UserSettings.ApronSvBus),
        };

        /// <summary>
        /// Tags the card added last with the given tab. It must run once, right after each Build
        /// method that adds a card. Called too early, it tags the previous card. While no card
        /// exists, nothing is tagged, and an untagged card is never hidden by ShowTab.
        /// </summary>
        private void Tab(int tab)
        {
            if (Cards.Count > 0) tabCards.Add((Cards[Cards.Count - 1], tab));
        }

        protected override void Build()
        {
            // Tab strip in the top-right corner; its item order follows the TabGeneral, TabJetways
            // and TabVehicles indices.
            tabs = new SkTabStrip
            {
                Style = SkStripStyle.LatticeFill,
                FontPx = 10, Pad = 2, Gap = 2,
            };
            tabs.SetItems(new UiText[] { "apron.settings.tabGeneral", "apron.settings.tabJetways", "apron.settings.tabVehicles" });
            // Switching tabs only changes card visibility; nothing is rebuilt.
            tabs.SelectedChanged += (s, i) => ShowTab(i);
            AddTopRight(tabs, 24);

            BuildOverview();
            Tab(TabGeneral);

            BuildProfiles();
            Tab(TabGeneral);

            BuildJetways();
            Tab(TabJetways);
            // Cards appear in build order, but their tab tags are independent of that order: the
            // performance card is built after the jetways card yet belongs to the General tab.
            BuildPerformance();
            Tab(TabGeneral);

            BuildServices();
            Tab(TabVehicles);
            BuildPeople();
            Tab(TabVehicles);
            BuildCars();
            Tab(TabVehicles);
            BuildOther();
            Tab(TabGeneral);
            BuildGsx();
            Tab(TabVehicles);

            // Restores the remembered tab. ShowTab is also called directly, so card visibility is
            // set whether or not assigning SelectedIndex raises SelectedChanged.
            tabs.SelectedIndex = lastTab;
            ShowTab(lastTab);
            // Status events post the refresh to the UI thread, so the labels are only touched
            // there, whichever thread raised the event.
            ApronStatus.Changed += (_, _) => UiThread.Post(RefreshStatus);
            JetwayHelperStatus.Changed += (_, _) => UiThread.Post(RefreshHelper);
            // Initial fill of the alert and labels; without it they stay empty until the first
            // event arrives.
            RefreshHelper(); RefreshStatus();
        }

        // General: enable + status + model detection
        private void BuildOverview()
        {
            // First card of the General tab; its status and models labels start empty and are set
            // by RefreshStatus.
            FormPanel card = AddCard("apron.settings.title");
            card.AddSwitch("apron.settings.enable", Settings.ApronEnabled, v => Settings.ApronEnabled = v);
            card.AddFull(Ui.Muted("apron.settings.enableHint"));
            card.AddValue("apron.settings.status", UiText.Raw(""), out status);
            card.AddValue("apron.settings.models", UiText.Raw(""), out models);

            // The redetect button is created here but placed by BuildQuickActions in the quick
            // actions panel, next to the redo button.
            SkKey redetect = Ui.Button("apron.settings.redetect", "RefreshOutline");
            redetect.Click += (_, _) =>
            {
                // Apron is null when no simulator host exists, and then the call is skipped.
                Apron?.RedetectModels();
                Dialogs.Success(Tr.T("apron.settings.redetect"), Tr.T("apron.settings.redetectHint"),
                                FindForm());
            };

            BuildQuickActions(card, redetect);
        }

        // Content presets: 0 = everything, 1 = jetways only, 2 = everything but people
        private static (string key, object value)[] ContentPreset(int i) =>
            ContentKeys.Select(k => (k, (object)(i == 0 || (i == 1 ? k == nameof(UserSettings.ApronJetways)
                                       : !new[] { nameof(UserSettings.ApronPassengersInJetway),
                                                  nameof(UserSettings.ApronPassengersAtStairs),
                                                  nameof(UserSettings.ApronCrew),
                                                  nameof(UserSettings.ApronGroundStaff),
                                                  nameof(UserSettings.ApronMarshallers) }.Contains(k))))).ToArray();

        /// <summary>
        /// Looks up a public property of UserSettings by name. An unknown name gives null, which
        /// ApplyPreset skips and Matches treats as a mismatch.
        /// </summary>
        private static PropertyInfo SettingProp(string key) => typeof(UserSettings).GetProperty(key);

        /// <summary>
        /// A preset matches only when every listed property holds the same value; Equals compares
        /// the boxed values, so an int property holding 12 equals the preset's 12. Keys a preset
        /// leaves out are ignored: Medium and Full say nothing about ApronSpawnDistance, so they
        /// match at any spawn distance.
        /// </summary>
        private static bool Matches((string key, object value)[] preset) =>
            preset.All(p => Equals(SettingProp(p.key)?.GetValue(Settings), p.value));

        /// <summary>
        /// Writes every pair of a preset into Settings, then calls RequestRebuild because the
        /// controls were created with the previous values.
        /// </summary>
        private void ApplyPreset((string key, object value)[] preset)
        {
            foreach (var (key, value) in preset)
            {
                // A failing write, such as a value of the wrong type, is swallowed so the
                // remaining keys are still applied; unknown keys are skipped by the null check.
                try { SettingProp(key)?.SetValue(Settings, value); } catch { }
            }
            RequestRebuild();
        }

        /// <summary>
        /// Highlights the preset that the current settings match, so a preset stays lit only while
        /// none of the values it sets has been changed by hand.
        /// </summary>
        private void UpdatePresetMatch()
        {
            // FindIndex returns the first matching load preset, or -1, which clears the highlight.
            // Example: with 25 aircraft, 110 vehicles, 8 per aircraft, patrol auto off, 15 patrol
            // cars, radii 1000 and 2500, ground staff on, 45 crew and 24 walking passengers, Light
            // fails and Medium matches, giving index 1.
            if (loadPreset is not null)
                loadPreset.SelectedIndex = Array.FindIndex(LoadPresets, Matches);
            if (contentPreset is not null)
            {
                // Content presets are tried in the order 0, 1, 2, and the loop stops at the first
                // match. With every content switch on, preset 0 matches; with only jetways on,
                // preset 0 fails and index 1 is highlighted.
                int hit = -1;
                for (int i = 0; i < 3 && hit < 0; i++)
                    if (Matches(ContentPreset(i))) hit = i;
                contentPreset.SelectedIndex = hit;
            }
        }

        private void BuildQuickActions(FormPanel form, SkKey redetect)
        {
            // Both preset strips start with no selection (-1), and their handlers ignore a
            // negative index, so a -1 that reaches a handler never applies a preset.
            form.AddSection("apron.settings.quickActions");
            // Density presets: only the matching option is highlighted
            form.AddSegmented("apron.settings.loadPreset",
                Options("apron.settings.presetLight", "apron.settings.presetMedium",
                        "apron.settings.presetFull"),
                -1, i => { if (i >= 0) ApplyPreset(LoadPresets[i]); }, out loadPreset, 260)
                .Root.ToolTip = "apron.settings.loadPresetHint";
            loadPreset.Uniform = true;
            form.AddSegmented("apron.settings.contentPreset",
                Options("apron.settings.contentAll", "apron.settings.contentBridges",
                        "apron.settings.contentNoPeople"),
                -1, i => { if (i >= 0) ApplyPreset(ContentPreset(i)); }, out contentPreset, 260)
                .Root.ToolTip = "apron.settings.contentPresetHint";
            contentPreset.Uniform = true;
            // Sets the initial highlight now; afterwards every settings change re-evaluates it.
            UpdatePresetMatch();
            // Any property change, including one made on another page, posts a re-check to the UI
            // thread.
            Settings.PropertyChanged += (_, _) => UiThread.Post(UpdatePresetMatch);

            form.AddSwitch("apron.settings.bubble", Settings.ApronBubbleMode, v =>
            {
                Settings.ApronBubbleMode = v;
                // Turning bubble mode on forces the jetway distance to 200 m. The rebuild runs
                // only when the value actually changed, so the distance slider shows the new
                // value. Turning bubble mode off leaves the distance as it is.
                if (v && Settings.ApronJetwayMaxDistance != 200) { Settings.ApronJetwayMaxDistance = 200; RequestRebuild(); }
            });
            form.AddFull(Ui.Muted("apron.settings.bubbleHint"));

            SkKey redo = Ui.Button("apron.settings.redoJetways", "RefreshOutline");
            redo.Click += (_, _) =>
            {
                // Skipped when no simulator host exists.
                Apron?.RedoJetways();
                Dialogs.Success(Tr.T("apron.settings.redoJetways"), Tr.T("apron.settings.redoJetwaysDone"), FindForm());
            };
            // Holds the redo button and the redetect button from BuildOverview side by side.
            quickActions = new WrapPanel { Uniform = true, Stretch = false, Gap = 8, LineGap = 6 };
            quickActions.Add(redo, redetect);
            form.AddFull(quickActions);
        }

        private void ShowTab(int tab)
        {
            // Stored in the static field so the next Build reopens this tab.
            lastTab = tab;
            // Only cards tagged through Tab are shown or hidden here.
            foreach (var (card, t) in tabCards) card.Visible = t == tab;
        }

        // Profiles — aircraft & airport
        private void BuildProfiles()
        {
            // Both buttons open separate windows by name; this card itself only shows the summary
            // of how many profiles exist.
            FormPanel card = AddCard("apron.profile.cardTitle");
            SkKey ap = Ui.Button("apron.profile.open", "AirplaneOutline");
            ap.Click += (_, _) => WindowManager.Show("apron-aircraft-profiles");
            card.AddAction("apron.profile.aircraftTitle", ap).Root.ToolTip = "apron.profile.aircraftHint";
            SkKey apt = Ui.Button("apron.profile.open", "MapOutline");
            apt.Click += (_, _) => WindowManager.Show("apron-airport-profiles");
            card.AddAction("apron.profile.airportTitle", apt).Root.ToolTip = "apron.profile.airportHint";
            card.AddValue("apron.profile.summaryTitle", UiText.Raw(""), out profilesSummary);
            // The change events come from the profile service for the Apron module found at this
            // moment; each event posts RefreshProfiles to the UI thread.
            IApronProfiles p = Profiles;
            p.AircraftChanged += _ => UiThread.Post(RefreshProfiles);
            p.AirportChanged += _ => UiThread.Post(RefreshProfiles);
            RefreshProfiles();
        }

        /// <summary>
        /// Evaluated on every access, so it follows the current Apron module, which may be null.
        /// </summary>
        private static IApronProfiles Profiles => ApronProfileService.For(Apron);

        // "Profiles: N aircraft, M airports"; a failed read shows zero
        private void RefreshProfiles()
        {
            // Guard for calls made before BuildProfiles created the label.
            if (profilesSummary is null) return;
            IApronProfiles profiles = Profiles;
            int aircraft, airports;
            // Counts only the aircraft types that have a user profile and the airports that have a
            // profile. An exception in either count sets both to zero, so a failed airport read
            // also turns an aircraft count of 3 into 0.
            try
            {
                aircraft = profiles.AircraftTypes().Count(t => t.UserProfile);
                airports = profiles.Airports().Count(a => a.HasProfile);
            }
            catch { aircraft = airports = 0; }
            // Formats the summary with the two counts passed as the named arguments types and
            // airports.
            profilesSummary.Text = UiText.Raw(Tr.F("apron.profile.summary",
                ("types", aircraft), ("airports", airports)));
        }

        // Jetways: owner, bridge style, distance limit, failure fallback and jetway switches
        private void BuildJetways()
        {
            FormPanel card = AddCard("apron.settings.groupJetways");
            card.AddSwitch("apron.settings.jetways", Settings.ApronJetways, v => Settings.ApronJetways = v);
            // The owner index is cast straight to ApronJetwayOwner, so the option order must
            // follow the enum values. RefreshBridges runs right away, so the restart alert appears
            // or disappears together with the choice.
            card.AddSegmented("apron.settings.jetwayOwner",
                Options("apron.settings.ownerApron", "apron.settings.ownerAtc", "apron.settings.ownerBridges"),
                (int)Settings.ApronJetwayOwner, i => { Settings.ApronJetwayOwner = (ApronJetwayOwner)i; RefreshBridges(); }, out var ownerSeg);
            ownerSeg.Uniform = true;  // three one-word options: equal width across the row
            card.AddFull(Ui.Muted("apron.settings.jetwayOwnerHint"));
            // Built with the three message ids that RefreshBridges chooses between.
            bridgesAlert = new ReservedAlert("apron.settings.bridgesRestart",
                                             "apron.settings.bridgesStyleRestart",
                                             "apron.settings.bridgesNotInstalled");
            card.AddFull(bridgesAlert);
            // Own bridge state changes update the alert on the UI thread; the direct call sets its
            // state before any event arrives.
            OwnBridgeStatus.Changed += (_, _) => UiThread.Post(RefreshBridges);
            RefreshBridges();
            // The selected index is cast to ApronBridgeStyle, so these five options must stay in
            // enum order.
            card.AddSelect("apron.settings.bridgeStyle",
                Options("apron.settings.bridgeLight", "apron.settings.bridgeDark",
                        "apron.settings.bridgeWeathered", "apron.settings.bridgeModernLight",
                        "apron.settings.bridgeModernDark"),
                (int)Settings.ApronBridgeStyle, i => Settings.ApronBridgeStyle = (ApronBridgeStyle)i);
            // Ranges from 0 to 200 bridges, with 0 shown as unlimited.
            card.AddSlider("apron.settings.bridgeMax", Settings.ApronBridgeMax, 0, 200, v => Settings.ApronBridgeMax = v,
                v => v == 0 ? Tr.T("apron.settings.unlimited") : v.ToString());
            // A null folder from the picker is stored as an empty string.
            card.AddFolder("apron.settings.bridgeAdFolder", Settings.ApronBridgeAdFolder, v => Settings.ApronBridgeAdFolder = v ?? "");
            card.AddFull(Ui.Muted("apron.settings.bridgeHint"));
            // RefreshHelper manages the visibility and text of this alert
            helperAlert = Ui.Alert(Kind.Warn, "apron.settings.helperRestart");
            card.AddFull(helperAlert);
            // 0 = unlimited
            card.AddSlider("apron.settings.jetwayDistance", Settings.ApronJetwayMaxDistance, 0, 1000,
                v => Settings.ApronJetwayMaxDistance = v,
                v => v == 0 ? Tr.T("apron.settings.unlimited") : v.ToString() + " m");
            // Jetway failure fallback: rear stairs, front stairs or none
            card.AddSegmented("apron.settings.jetwayFail", Options("apron.settings.failRear",
                "apron.settings.failFront", "apron.settings.failNone"),
                (int)Settings.ApronJetwayFailStairs,
                i => Settings.ApronJetwayFailStairs = (ApronJetwayFailStairs)i, out var failSeg);
            failSeg.Uniform = true;
            card.AddFull(Ui.Muted("apron.settings.jetwayFailHint"));

            // Each switch writes its own setting directly; none of them triggers a rebuild.
            SwitchGrid sw = card.AddSwitchGrid();
            sw.Add("apron.settings.passengersInJetway", Settings.ApronPassengersInJetway,
                   v => Settings.ApronPassengersInJetway = v);
            sw.Add("apron.settings.defaultJetwayPath", Settings.ApronDefaultJetwayPath, v => Settings.ApronDefaultJetwayPath = v);
            sw.Add("apron.settings.neighbourJetways", Settings.ApronNeighbourJetways, v => Settings.ApronNeighbourJetways = v);
            sw.Add("apron.settings.freeStand", Settings.ApronFreeStandDuringSearch,
                   v => Settings.ApronFreeStandDuringSearch = v);
            sw.Add("apron.settings.multiJetways", Settings.ApronMultiJetways, v => Settings.ApronMultiJetways = v);
        }

        // Performance limits
        private void BuildPerformance()
        {
            FormPanel card = AddCard("apron.settings.groupPerformance");
            // 0 is shown as unlimited; the Full load preset writes 0 here.
            card.AddSlider("apron.settings.maxAircraft", Settings.ApronMaxAircraft, 0, 200, v => Settings.ApronMaxAircraft = v,
                v => v == 0 ? Tr.T("apron.settings.unlimited") : v.ToString());
            // 0 is shown as auto and is also what the Full load preset writes; the slider stops at
            // 400.
            card.AddSlider("apron.settings.maxVehicles", Settings.ApronMaxVehicles, 0, 400, v => Settings.ApronMaxVehicles = v,
                v => v == 0 ? Tr.T("apron.settings.auto") : v.ToString());
            // Starts at 1, so this slider has no 0 special case; the load presets write 6, 8 and
            // 9.
            card.AddSlider("apron.settings.vehiclesPerAircraft", Settings.ApronVehiclesPerAircraft, 1, 30, v => Settings.ApronVehiclesPerAircraft = v,
                v => v.ToString());
            // 0 switches simplified servicing off; any other value is a distance in metres.
            card.AddSlider("apron.settings.simpleBeyond", Settings.ApronSimpleServiceBeyond, 0, 5000, v => Settings.ApronSimpleServiceBeyond = v,
                v => v == 0 ? Tr.T("apron.settings.off") : v.ToString() + " m");
            // Minimum 500 m; the load presets write 1500, 2500 and 4000.
            card.AddSlider("apron.settings.serviceRadius", Settings.ApronServiceRadius, 500, 15000, v => Settings.ApronServiceRadius = v,
                v => v.ToString() + " m");
            // Only the Light preset writes this value (200 m), which lies inside the 50 to 2000
            // range.
            card.AddSlider("apron.settings.spawnDistance", Settings.ApronSpawnDistance, 50, 2000, v => Settings.ApronSpawnDistance = v,
                v => v.ToString() + " m");
            // A percentage from 30 to 300.
            card.AddSlider("apron.settings.turnaroundTime", Settings.ApronTurnaroundPercent, 30, 300, v => Settings.ApronTurnaroundPercent = v,
                v => v.ToString() + "%");
            // Seconds, from 0 to 300.
            card.AddSlider("apron.settings.waitAfterLanding", Settings.ApronWaitAfterLanding, 0, 300, v => Settings.ApronWaitAfterLanding = v,
                v => v.ToString() + " s");
            SwitchGrid sw = card.AddSwitchGrid();
            sw.Add("apron.settings.preload", Settings.ApronPreload, v => Settings.ApronPreload = v);
            sw.Add("apron.settings.avoidAll", Settings.ApronVehiclesAvoidAll, v => Settings.ApronVehiclesAvoidAll = v);
            sw.Add("apron.settings.hideSimVehicles", Settings.ApronHideSimVehicles, v => Settings.ApronHideSimVehicles = v);
        }

        // Individual service switches
        private void BuildServices()
        {
            // The switches here are independent of each other; the content presets write most of
            // them as a group.
            SwitchGrid sw = AddCard("apron.settings.groupServices").AddSwitchGrid();
            sw.Add("apron.settings.svGpu", Settings.ApronSvGpu, v => Settings.ApronSvGpu = v);
            sw.Add("apron.settings.svFuel", Settings.ApronSvFuel, v => Settings.ApronSvFuel = v);
            sw.Add("apron.settings.svCatering", Settings.ApronSvCatering, v => Settings.ApronSvCatering = v);
            sw.Add("apron.settings.svLavatory", Settings.ApronSvLavatory, v => Settings.ApronSvLavatory = v);
            sw.Add("apron.settings.svWater", Settings.ApronSvWater, v => Settings.ApronSvWater = v);
            sw.Add("apron.settings.svBaggage", Settings.ApronSvBaggage, v => Settings.ApronSvBaggage = v);
            sw.Add("apron.settings.svStairs", Settings.ApronSvStairs, v => Settings.ApronSvStairs = v);
            sw.Add("apron.settings.svBus", Settings.ApronSvBus, v => Settings.ApronSvBus = v);
            sw.Add("apron.settings.containers", Settings.ApronContainers, v => Settings.ApronContainers = v);
            sw.Add("apron.settings.frontBeltLoader", Settings.ApronFrontBeltLoader, v => Settings.ApronFrontBeltLoader = v);
            sw.Add("apron.settings.deice", Settings.ApronDeice, v => Settings.ApronDeice = v);
            sw.Add("apron.settings.pushbackTug", Settings.ApronPushbackTug, v => Settings.ApronPushbackTug = v);
            sw.Add("apron.settings.cones", Settings.ApronCones, v => Settings.ApronCones = v);
        }

        // Passengers, crew and ground staff
        private void BuildPeople()
        {
            FormPanel card = AddCard("apron.settings.groupPeople");
            // The index is cast to ApronPassengerModels, so the option order must match that enum.
            card.AddSegmented("apron.settings.passengerModels",
                Options("apron.settings.paxOwn", "apron.settings.paxMixed", "apron.settings.paxGsx"),
                (int)Settings.ApronPassengerModels, i => Settings.ApronPassengerModels = (ApronPassengerModels)i, out var paxSeg);
            paxSeg.Uniform = true;
            card.AddFull(Ui.Muted("apron.settings.passengerModelsHint"));
            SwitchGrid sw = card.AddSwitchGrid();
            sw.Add("apron.settings.passengersAtStairs", Settings.ApronPassengersAtStairs, v => Settings.ApronPassengersAtStairs = v);
            sw.Add("apron.settings.crew", Settings.ApronCrew, v => Settings.ApronCrew = v);
            sw.Add("apron.settings.groundStaff", Settings.ApronGroundStaff, v => Settings.ApronGroundStaff = v);
            sw.Add("apron.settings.marshallers", Settings.ApronMarshallers, v => Settings.ApronMarshallers = v);
            sw.Add("apron.settings.barriers", Settings.ApronBarriers, v => Settings.ApronBarriers = v);
            // 0 is shown as none.
            card.AddSlider("apron.settings.maxPassengersWalking", Settings.ApronMaxPassengersWalking, 0, 500,
                v => Settings.ApronMaxPassengersWalking = v, v => v == 0 ? Tr.T("apron.settings.none") : v.ToString());
            // 0 is shown as auto.
            card.AddSlider("apron.settings.passengersPerFlight", Settings.ApronPassengersPerFlight, 0, 500,
                v => Settings.ApronPassengersPerFlight = v, v => v == 0 ? Tr.T("apron.settings.auto") : v.ToString());
            // The load presets write 20, 45 and 80.
            card.AddSlider("apron.settings.maxGroundCrew", Settings.ApronMaxGroundCrew, 0, 300,
                v => Settings.ApronMaxGroundCrew = v, v => v.ToString());
            // 0 is shown as unlimited; any other value is in metres.
            card.AddSlider("apron.settings.peopleFullAnim", Settings.ApronPeopleFullAnimMeters, 0, 2000,
                v => Settings.ApronPeopleFullAnimMeters = v, v => v == 0 ? Tr.T("apron.settings.unlimited") : v.ToString() + " m");
        }

        // Airfield operations cars; the patrol count is disabled while patrol auto is on
        private void BuildCars()
        {
            FormPanel card = AddCard("apron.settings.groupCars");
            // Declared before the switch so its callback can reach the slider, which is only
            // created afterwards; the null check covers a callback that fires before then.
            FormRow cars = null;
            card.AddSwitch("apron.settings.opsCars", Settings.ApronOpsCars, v => Settings.ApronOpsCars = v);
            card.AddSwitch("apron.settings.patrolAuto", Settings.ApronPatrolAuto, v =>
            {
                Settings.ApronPatrolAuto = v;
                if (cars is not null) cars.Enabled = !v;
            });
            // The Light and Medium load presets write 6 and 15; Full leaves this value alone and
            // turns patrol auto on instead.
            cars = card.AddSlider("apron.settings.patrolCount", Settings.ApronPatrolCount, 0, 60, v => Settings.ApronPatrolCount = v,
                v => v.ToString());
            // Disabled from the start when patrol auto is already on.
            cars.Enabled = !Settings.ApronPatrolAuto;
            // Range 100 to 10000 m; the load presets write 800, 1000 and 1200.
            card.AddSlider("apron.settings.carsRadius", Settings.ApronCarsRadius, 100, 10000, v => Settings.ApronCarsRadius = v,
                v => v.ToString() + " m");
        }

        // Remote stands, time of day, airborne behaviour, frame sync and helicopter
        private void BuildOther()
        {
            FormPanel card = AddCard("apron.settings.groupOther");
            // The index is cast to ApronRemoteStands; the first option reuses the generic auto
            // text.
            card.AddSegmented("apron.settings.remoteStands",
                Options("apron.settings.auto", "apron.settings.remoteAll", "apron.settings.remoteNone"),
                (int)Settings.ApronRemoteStands, i => Settings.ApronRemoteStands = (ApronRemoteStands)i, out var remoteSeg);
            remoteSeg.Uniform = true;
            SwitchGrid sw = card.AddSwitchGrid();
            sw.Add("apron.settings.timeOfDay", Settings.ApronTimeOfDay, v => Settings.ApronTimeOfDay = v);
            sw.Add("apron.settings.keepAirborne", Settings.ApronKeepRunningAirborne,
                   v => Settings.ApronKeepRunningAirborne = v);
            sw.Add("apron.settings.syncFrames", Settings.ApronSyncToSimFrames, v => Settings.ApronSyncToSimFrames = v);
            // Helicopter switch enables its altitude cap
            FormRow heliAlt = null;
            // Same pattern as the patrol slider: heliAlt is null until it is created below, so the
            // callback guards it, and its initial enabled state is set after creation.
            sw.Add("apron.settings.helicopter", Settings.ApronHelicopter, v =>
            {
                Settings.ApronHelicopter = v;
                if (heliAlt is not null) heliAlt.Enabled = v;
            });
            // Altitude cap in feet, from 0 to 3000.
            heliAlt = card.AddSlider("apron.settings.helicopterAlt", Settings.ApronHelicopterMaxAltFt, 0, 3000,
                v => Settings.ApronHelicopterMaxAltFt = v, v => v.ToString() + " ft");
            heliAlt.Enabled = Settings.ApronHelicopter;
        }

        // GSX cooperation: GSX models and GSX profiles
        private void BuildGsx()
        {
            FormPanel card = AddCard("apron.settings.groupGsx");
            SwitchGrid sw = card.AddSwitchGrid();
            sw.Add("apron.settings.useGsxModels", Settings.ApronUseGsxModels, v => Settings.ApronUseGsxModels = v);
            sw.Add("apron.settings.gsxVehiclesOnly", Settings.ApronGsxVehiclesOnly, v => Settings.ApronGsxVehiclesOnly = v);
            sw.Add("apron.settings.useGsxProfiles", Settings.ApronUseGsxProfiles, v => Settings.ApronUseGsxProfiles = v);
            // A null folder is stored as an empty string, as with the bridge folder.
            card.AddFolder("apron.settings.gsxProfileFolder", Settings.ApronGsxProfileFolder, v => Settings.ApronGsxProfileFolder = v ?? "");
            card.AddFull(Ui.Muted("apron.settings.gsxProfileFolderHint"));
        }

        // Null when no simulator host is available
        private static ApronModule Apron
        {
            // Returns null when Sim is null; otherwise it returns the first ApronModule among the
            // host's modules, or null when there is none.
            get { ISimHost host = Sim; return host?.Modules.OfType<ApronModule>().FirstOrDefault(); }
        }

        // Helper hint: shown while the helper is not running or not installed
        private void RefreshHelper()
        {
            // Guard for calls made before BuildJetways created the alert.
            if (helperAlert is null) return;
            JetwayHelperState helper = JetwayHelperStatus.State;
            // Shown only for NotRunning and NotInstalled. The title is set in every case: the
            // not-installed text for NotInstalled, and the restart text otherwise.
            helperAlert.Visible = helper == JetwayHelperState.NotRunning || helper == JetwayHelperState.NotInstalled;
            helperAlert.Title = helper == JetwayHelperState.NotInstalled
                ? "apron.settings.helperNotInstalled" : "apron.settings.helperRestart";
        }

        // Restart hint: visible only while the own bridges are selected
        private void RefreshBridges()
        {
            // Guard for calls made before BuildJetways created the alert.
            if (bridgesAlert is null) return;
            bool own = Settings.ApronJetwayOwner == ApronJetwayOwner.OwnBridges;
            // Visibility depends only on the owner choice, not on the bridge state.
            bridgesAlert.Visible = own;
            // States without a message map to null, which is passed to Show as it is.
            string id = OwnBridgeStatus.State switch
            {
                OwnBridgeState.RestartRequired => "apron.settings.bridgesRestart",
                OwnBridgeState.StyleRestart => "apron.settings.bridgesStyleRestart",
                OwnBridgeState.NotInstalled => "apron.settings.bridgesNotInstalled",
                _ => null,
            };
            bridgesAlert.Show(id);
        }

        private void RefreshModels()
        {
            if (models is null) return;
            // Load may return null; a null result and an empty Ok list both give the none text.
            DetectedVehicles detected = DetectedVehicles.Load();
            // The generation time is parsed and shown in local time as year-month-day
            // hours:minutes; when it does not parse, the raw string is shown instead.
            models.Text = UiText.Raw(detected is null || detected.Ok.Count == 0
                ? Tr.T("apron.settings.modelsNone")
                : Tr.F("apron.settings.modelsDetected", ("count", detected.Ok.Count),
                       ("date", DateTime.TryParse(detected.GeneratedAt, out DateTime d)
                           ? d.ToLocalTime().ToString("yyyy-MM-dd HH:mm")
                           : detected.GeneratedAt)));
        }

        private void RefreshStatus()
        {
            // Models are refreshed on every status change, before the status guard, so the models
            // label updates even when there is no status label.
            RefreshModels();
            if (status is null) return;

            // Each state picks its own message. Only Started passes the stand, road node and
            // aircraft counts, and it uses the taxiway variant when UsesTaxiways is set. Any state
            // not listed falls through to the off text.
            ApronSnapshot snapshot = ApronStatus.Current;
            string text = snapshot.State switch
            {
                ApronState.NeedsAtc   => Tr.T("apron.status.needAtc"),
                ApronState.Waiting    => Tr.T("apron.status.waiting"),
                ApronState.AtcWaiting => Tr.F("apron.status.waitingAtcAirport", ("icao", snapshot.AirportIcao)),
                ApronState.Loading    => Tr.F("apron.status.loading", ("icao", snapshot.AirportIcao)),
                ApronState.Started => Tr.F(snapshot.UsesTaxiways ? "apron.status.readyTaxi" : "apron.status.ready",
                    ("icao", snapshot.AirportIcao), ("stands", snapshot.Stands),
                    ("nodes", snapshot.RoadNodes), ("aircraft", snapshot.Aircraft)),
                ApronState.Failed => Tr.F("apron.status.failed", ("icao", snapshot.AirportIcao)),
                _                 => Tr.T("apron.status.off"),
            };
            status.Text = UiText.Raw(text);
        }

        /// <summary>
        /// Recomputes the labels whose text is formatted here with Tr, because those labels hold
        /// finished strings rather than text keys.
        /// </summary>
        protected override void ApplyTexts()
        {
            RefreshStatus();
            RefreshProfiles();
        }
    }
}
