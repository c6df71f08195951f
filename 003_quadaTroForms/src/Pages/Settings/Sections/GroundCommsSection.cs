/*
 * Builds the ground comms settings page out of cards for the main switch, per-aircraft overrides,
 * voice, GSX, flow, alerts and subtitles, and most controls write straight back to Settings. Build
 * runs the card builders in a fixed order, then subscribes to module and GSX events and runs a
 * first GSX check. The GSX check compares a short list of recommended GSX INI values with the
 * installation and shows any mismatches in an alert, and the fix button applies them one by one.
 * The aircraft card reads the module's profile and stores overrides under the current OverrideKey,
 * rebuilding its controls whenever the profile or overrides change.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;
using System.Threading.Tasks;
using quadaTro.Controls;
using quadaTro.Core.Gsx;
using quadaTro.Core.I18n;
using quadaTro.Core.Settings;
using quadaTro.Core.Threading;
using quadaTro.Functions.GroundComms;
using quadaTro.Functions.GroundComms.Aircraft;
using CommunityToolkit.Mvvm.ComponentModel;

namespace quadaTro.Forms.Pages.Settings.Sections;

[Section("groundcomms", "settings.cat.groundcomms", "ChatbubbleEllipsesOutline", 6, SubscriptionLock = "c2g.settings.subscribe")]
internal sealed class GroundCommsSection: SettingsSection
{
    // GSX
    private SkAlert? checkAlert;
    /// <summary>
    /// Whenever checkAlert is set, this is set too, because BuildGsxTools assigns both; RefreshGsx
    /// relies on that when it dereferences it with !.
    /// </summary>
    private SkKey? fixButton;
    private SkKey? bounceButton;
    /// <summary>
    /// True while FixAsync is applying settings; it blocks a second concurrent run and keeps the
    /// fix button disabled when RefreshGsx runs mid-fix.
    /// </summary>
    private bool fixing;

    // Aircraft
    private SkLabel? aircraftName;
    /// <summary>
    /// The override controls below are enabled only while the module reports an OverrideKey;
    /// UpdateAircraft sets their state.
    /// </summary>
    private SkSelect? engineOrder;
    private SkToggle? singleEngineDefault;
    private SkToggle? engineClear;
    private SkToggle? hydraulics;
    private SkKey? resetOverrides;
    private Flex? features;
    /// <summary>
    /// The JSON value behind each engine-order select index: 0 is null (profile default, clears the
    /// override), 1 is "all", and the rest come from OrdersFor. UpdateAircraft rebuilds it together
    /// with the option labels, and OnEngineOrder reads it by the same index, so the two lists must
    /// stay in the same order.
    /// </summary>
    private List<JsonNode?> orderOptions = new();

    /// <summary>
    /// Names of the settings this section resets; nameof keeps each entry tied to the real property
    /// name.
    /// </summary>
    protected override string[] ResetKeys => new[]
    {
        nameof(Core.Settings.quadaTroSettings.C2gAirlineCockpitAccent),
        nameof(Core.Settings.quadaTroSettings.C2gAirportNamePhrases),
        nameof(Core.Settings.quadaTroSettings.C2gAlertMuteThreshold),
        nameof(Core.Settings.quadaTroSettings.C2gAlertVolume),
        nameof(Core.Settings.quadaTroSettings.C2gAmbienceVolume),
        nameof(Core.Settings.quadaTroSettings.C2gAutoArrivalGroundServices),
        nameof(Core.Settings.quadaTroSettings.C2gAutoDisconnectGpu),
        nameof(Core.Settings.quadaTroSettings.C2gCockpitFilter),
        nameof(Core.Settings.quadaTroSettings.C2gCockpitFilterCustom),
        nameof(Core.Settings.quadaTroSettings.C2gCockpitVoiceEnabled),
        nameof(Core.Settings.quadaTroSettings.C2gDelayEngineStartWhenSlippery),
        nameof(Core.Settings.quadaTroSettings.C2gEnabled),
        nameof(Core.Settings.quadaTroSettings.C2gGroundCallAlerts),
        nameof(Core.Settings.quadaTroSettings.C2gGroundFilter),
        nameof(Core.Settings.quadaTroSettings.C2gGroundFilterCustom),
        nameof(Core.Settings.quadaTroSettings.C2gGroundVoiceGender),
        nameof(Core.Settings.quadaTroSettings.C2gGsxRemoteControlHold),
        nameof(Core.Settings.quadaTroSettings.C2gGsxTriggerSource),
        nameof(Core.Settings.quadaTroSettings.C2gHeadsetConnected),
        nameof(Core.Settings.quadaTroSettings.C2gLanguage),
        nameof(Core.Settings.quadaTroSettings.C2gNoiseVolume),
        nameof(Core.Settings.quadaTroSettings.C2gPrimaryLanguage),
        nameof(Core.Settings.quadaTroSettings.C2gRealisticAudioControl),
        nameof(Core.Settings.quadaTroSettings.C2gSeat),
        nameof(Core.Settings.quadaTroSettings.C2gSpeakLocalTime),
        nameof(Core.Settings.quadaTroSettings.C2gSubtitleBottom),
        nameof(Core.Settings.quadaTroSettings.C2gSubtitleEnabled),
        nameof(Core.Settings.quadaTroSettings.C2gSubtitleOpacity),
        nameof(Core.Settings.quadaTroSettings.C2gSubtitleScale),
        nameof(Core.Settings.quadaTroSettings.C2gSuppressGsxMessages),
        nameof(Core.Settings.quadaTroSettings.C2gUseGeneratedRadioNoise),
        nameof(Core.Settings.quadaTroSettings.C2gUseSystemClockTime),
        nameof(Core.Settings.quadaTroSettings.C2gVoiceSource),
        nameof(Core.Settings.quadaTroSettings.C2gVoiceVolume),
        nameof(Core.Settings.quadaTroSettings.C2gWaitForEngineStartAfterPushback),
    };

    /// <summary>
    /// BuildGsx must run before RefreshGsx, because RefreshGsx does nothing until BuildGsxTools has
    /// created checkAlert; the final RefreshGsx replaces the alert's placeholder success state with
    /// the real check result.
    /// </summary>
    protected override void Build()
    {
        BuildOverview();
        BuildAircraft();
        BuildVoice();
        BuildGsx();
        BuildFlow();
        BuildAlerts();
        BuildSubtitle();
        HookUpdates();
        RefreshGsx();
    }

    private void BuildOverview()
    {
        var card = AddCard("c2g.settings.title");
        card.AddSwitch("c2g.settings.enable", Settings.C2gEnabled, v => Settings.C2gEnabled = v);
    }

    /// <summary>
    /// Yields the GSX settings the check expects, read lazily on each enumeration, so every Wrong
    /// call sees the current value of C2gWaitForEngineStartAfterPushback.
    /// </summary>
    private static IEnumerable<GsxRecommendedSetting> Recommended()
    {
        yield return GsxRecommendedSetting.UiVerbosity;
        // The engine-start entry follows the wait-after-pushback setting: with it on,
        // GoodEngineStartOn is expected; with it off, GoodEngineStartOff.
        yield return Settings.C2gWaitForEngineStartAfterPushback ? GsxRecommendedSetting.GoodEngineStartOn : GsxRecommendedSetting.GoodEngineStartOff;
        yield return GsxRecommendedSetting.PushbackOnBoardingOff;
        yield return GsxRecommendedSetting.CommsVolumeOff;
    }

    /// <summary>
    /// Lists the recommended settings whose INI value does not match. Without a GSX installation
    /// the list is empty, so RefreshGsx then shows the all-OK state.
    /// </summary>
    private List<GsxRecommendedSetting> Wrong()
    {
        var install = GsxInstallation;
        if (install is null)
        {
            return new List<GsxRecommendedSetting>();
        }
        // Each entry is checked against its own INI section, key and expected value; ToList fixes
        // the result so callers can count and iterate it.
        return Recommended().Where(r => !install.IsSettingCorrect(r.IniSection, r.IniKey, r.IniExpected)).ToList();
    }

    /// <summary>
    /// Each handler posts RefreshGsx to the UI thread rather than running it in the raiser's
    /// context. The GSX link hook is added even when the module is missing, and the three module
    /// hooks are added only when it exists.
    /// </summary>
    private void HookUpdates()
    {
        if (Gsx is not null)
        {
            Gsx.LinkChanged += (_, _) => UiThread.Post(RefreshGsx);
        }
        var module = GroundComms;
        if (module is null)
        {
            return;
        }
        module.Suppressor.StatusChanged += () => UiThread.Post(RefreshGsx);
        module.FilePatch.StatusChanged += () => UiThread.Post(RefreshGsx);
        module.StatusChanged += () => UiThread.Post(RefreshGsx);
    }

    private void RefreshGsx()
    {
        // Nothing to update until the GSX tools have been built.
        if (checkAlert is null)
        {
            return;
        }
        var wrong = Wrong();
        if (wrong.Count == 0)
        {
            checkAlert.Kind = Kind.Success;
            checkAlert.Title = "c2g.settings.checkAllOk";
            // Clearing Text leaves only the all-OK title when nothing is wrong.
            checkAlert.Text = default;
        }
        else
        {
            checkAlert.Kind = Kind.Warning;
            checkAlert.Title = "c2g.settings.checkBad";
            // One line per wrong setting, written as its WsKey, an arrow, then its IniText.
            checkAlert.Text = UiText.Raw(string.Join(System.Environment.NewLine, wrong.Select(w => w.WsKey + " → " + w.IniText)));
        }
        // The fix button is usable only when there is something to fix and no fix is already
        // running.
        fixButton!.Enabled = wrong.Count > 0 && !fixing;
    }

    /// <summary>
    /// Marks the fix as running, applies each currently wrong setting one at a time, then clears
    /// the running state and re-checks, so the button and alert show what is still wrong. A single
    /// dialog then reports the overall outcome.
    /// </summary>
    private async Task FixAsync()
    {
        var install = GsxInstallation;
        // Without an installation there is nothing to write, and a second click during a run is
        // ignored.
        if (install is null || fixing)
        {
            return;
        }
        fixing = true;
        fixButton!.Busy = true;
        fixButton.Enabled = false;
        var ok = true;
        // Wrong() is evaluated once here, so the loop works on the mismatches as they stood when
        // the fix started.
        foreach (var setting in Wrong())
        {
            var result = await install.ApplyRecommendedAsync(setting);
            // Applied and NoChange both count as success. One failure makes ok false, but the
            // remaining settings are still applied.
            ok &= result is GsxSettingApplyResult.Applied or GsxSettingApplyResult.NoChange;
        }
        fixing = false;
        fixButton.Busy = false;
        RefreshGsx();
        if (ok)
        {
            Dialogs.Success(Tr.T("c2g.settings.fix"), Tr.T("c2g.settings.fixDone"), FindForm());
        }
        else
        {
            Dialogs.Warn(Tr.T("c2g.settings.fix"), Tr.T("c2g.settings.fixFailed"), FindForm());
        }
    }

    /// <summary>
    /// Runs the module's bounce while its button is busy and disabled, then picks the dialog from
    /// the result: a Success outcome gives a success dialog, a problem gives an error, and anything
    /// else gives a warning, each showing result.Detail.
    /// </summary>
    private async Task BounceAsync()
    {
        var module = GroundComms;
        if (module is null)
        {
            return;
        }
        bounceButton!.Busy = true;
        bounceButton.Enabled = false;
        var result = await module.Bounce.BounceAsync();
        bounceButton.Busy = false;
        bounceButton.Enabled = true;
        if (result.Outcome == Functions.GroundComms.Gsx.GsxVerbosityBounceOutcome.Success)
        {
            Dialogs.Success(Tr.T("c2g.settings.bounce"), result.Detail, FindForm());
        }
        else if (result.IsProblem)
        {
            Dialogs.Error(Tr.T("c2g.settings.bounce"), result.Detail, FindForm());
        }
        else
        {
            Dialogs.Warn(Tr.T("c2g.settings.bounce"), result.Detail, FindForm());
        }
    }

    /// <summary>
    /// Creates the check alert and the three GSX action buttons. The alert starts as all-OK only as
    /// a placeholder until the first RefreshGsx.
    /// </summary>
    private void BuildGsxTools(FormPanel form)
    {
        checkAlert = Ui.Alert(Kind.Success, "c2g.settings.checkAllOk");
        form.AddFull(checkAlert);
        fixButton = Ui.Primary("c2g.settings.fix", "BuildOutline");
        fixButton.Click += async (_, _) => await FixAsync();
        bounceButton = Ui.Button("c2g.settings.bounce", "VolumeMuteOutline");
        bounceButton.Click += async (_, _) => await BounceAsync();
        var removeGuard = Ui.Button("c2g.settings.removeGuard", "TrashOutline");
        removeGuard.Click += (_, _) =>
        {
            // Reports 0 removals when the module is missing; otherwise the count returned by
            // RemoveGuard goes into the done message.
            var removed = GroundComms?.FilePatch.RemoveGuard() ?? 0;
            Dialogs.Success(Tr.T("c2g.settings.removeGuard"), Tr.F("c2g.settings.removeGuardDone", ("count", removed)), FindForm());
        };
        form.AddButtons(fixButton, bounceButton, removeGuard);
    }

    private void BuildAircraft()
    {
        var card = AddCard("c2g.overrides.title");
        aircraftName = Ui.Muted("c2g.overrides.noAircraft");
        card.AddFull(aircraftName);

        // Starts with only the "all" label; UpdateAircraft replaces the options once the aircraft
        // is known.
        card.AddSelect("c2g.overrides.engineOrder", new List<UiText> { "c2g.overrides.orderAll" }, 0, OnEngineOrder, out engineOrder);
        card.AddSwitchGrid().Add("c2g.overrides.singleEngineDefault", false, on => SetOverride("single_engine_taxi_default", on), out singleEngineDefault);
        // The switch is worded positively, so on means the clear call is not suppressed and the
        // stored suppress_engine_clear_call value is the inverse.
        card.AddSwitchGrid().Add("c2g.overrides.engineClear", true, on => SetOverride("suppress_engine_clear_call", !on), out engineClear);
        card.AddSwitchGrid().Add("c2g.overrides.hydraulics", false, on => SetOverride("pressurize_hydraulics_call", on), out hydraulics);

        resetOverrides = Ui.Button("c2g.overrides.reset", "RefreshOutline");
        resetOverrides.Click += (_, _) =>
        {
            // Without an override key there is no aircraft entry, so reset does nothing.
            var key = GroundComms?.OverrideKey;
            if (key is not null)
            {
                // Removes every override stored for this aircraft at once, not just the ones shown
                // here.
                GroundComms!.AircraftOverrides.RemoveKey(key);
            }
        };
        card.AddButtons(resetOverrides);

        // Feature support for the current aircraft.
        card.AddSection("c2g.feature.title");
        // Holds one alert per feature row; UpdateFeatures clears and refills it.
        features = new Flex { Gap = 4, ChildSize = FlexSize.Content };
        card.AddFull(features);

        // Profile and override changes rebuild the whole aircraft card on the UI thread.
        if (GroundComms is { } module)
        {
            module.ProfileChanged += _ => UiThread.Post(UpdateAircraft);
            module.AircraftOverrides.OverrideChanged += _ => UiThread.Post(UpdateAircraft);
        }
        Settings.PropertyChanged += (_, e) =>
        {
            // Only these five settings trigger a feature refresh; UpdateFeatures passes Settings
            // into the feature description, and other setting changes leave the list as it is.
            if (e.PropertyName is nameof(Core.Settings.quadaTroSettings.C2gRealisticAudioControl)
                or nameof(Core.Settings.quadaTroSettings.C2gSeat) or nameof(Core.Settings.quadaTroSettings.C2gAutoDisconnectGpu)
                or nameof(Core.Settings.quadaTroSettings.C2gAutoArrivalGroundServices) or nameof(Core.Settings.quadaTroSettings.C2gGroundCallAlerts))
            {
                UiThread.Post(UpdateFeatures);
            }
        };
        // Fills the card once from the current profile, because the subscriptions above only react
        // to later changes.
        UpdateAircraft();
    }

    /// <summary>
    /// Refreshes the override controls from the module. When there is no OverrideKey, it shows the
    /// no-aircraft label and disables every override control. It then rebuilds the engine-order
    /// choices for the base profile's engine count, selects the current override, sets the switches
    /// from the profile and refreshes the feature list.
    /// </summary>
    private void UpdateAircraft()
    {
        var module = GroundComms;
        if (module is null || aircraftName is null)
        {
            return;
        }
        var profile = module.Profile;
        var key = module.OverrideKey;
        var isAircraft = key is not null;
        aircraftName.Visible = !isAircraft;
        foreach (var control in new SkElement[] { engineOrder!, singleEngineDefault!, engineClear!, hydraulics!, resetOverrides! })
        {
            control.Enabled = isAircraft;
        }

        var baseOrder = module.BaseProfile?.Property("engine_start_order");
        // The engine count comes from the base profile's order, not the overridden one, so the
        // offered choices do not change when an override is picked.
        var engines = EngineCount(baseOrder);
        orderOptions = new List<JsonNode?> { null, JsonValue.Create("all") };
        orderOptions.AddRange(OrdersFor(engines));
        var options = new List<UiText>
        {
            UiText.From(() => Tr.F("c2g.overrides.orderDefault", ("order", DescribeOrder(baseOrder)))),
            "c2g.overrides.orderAll",
        };
        // Skip(2) drops the null and "all" entries, whose labels were already added, leaving one
        // raw description per order from OrdersFor.
        options.AddRange(orderOptions.Skip(2).Select(o => UiText.Raw(DescribeOrder(o))));
        var current = isAircraft ? module.AircraftOverrides.Get(key!, "engine_start_order") : null;
        // Matches the stored override by deep JSON equality; the null check skips the default
        // entry. An override not found in the list, such as an order for a different engine count,
        // gives -1, which falls back to index 0 on the next line.
        var index = current is null ? 0 : orderOptions.FindIndex(o => o is not null && JsonNode.DeepEquals(o, current));
        engineOrder!.SetOptions(options, index < 0 ? 0 : index);

        singleEngineDefault!.Checked = ProfileFlag.Read(profile?.Property("single_engine_taxi_default"), true);
        // Shows the inverse of suppress_engine_clear_call, matching the inversion in the switch
        // handler.
        engineClear!.Checked = !ProfileFlag.Read(profile?.Property("suppress_engine_clear_call"), false);
        hydraulics!.Checked = ProfileFlag.Read(profile?.Property("pressurize_hydraulics_call"), false);
        UpdateFeatures();
    }

    /// <summary>
    /// Returns the highest engine number in an order made of nested arrays, capped at 4, or 2 when
    /// there is no positive number. For example, [[1,2],[3,4]] gives 4, [[1],[2],[3]] gives 3, a
    /// value of 6 is capped to 4, and null, "all" or an empty array give 2. Non-integer values
    /// count as 0.
    /// </summary>
    private static int EngineCount(JsonNode? order)
    {
        if (order is JsonArray a)
        {
            var max = a.OfType<JsonArray>().SelectMany(x => x.OfType<JsonValue>()).Select(v => v.TryGetValue<int>(out var n) ? n : 0).DefaultIfEmpty(0).Max();
            if (max > 0)
            {
                return System.Math.Min(max, 4);
            }
        }
        return 2;
    }

    /// <summary>The engine start orders offered for the given engine count.</summary>
    private static IEnumerable<JsonNode> OrdersFor(int engines)
    {
        // Any count other than 1, 3 or 4 gets the two-engine list, which is also the choice for 2.
        // Each order is parsed afresh on every call, so each list gets its own nodes.
        string[] json = engines switch
        {
            1 => new[] { "[[1]]" },
            3 => new[] { "[[1],[2],[3]]", "[[3],[1],[2]]", "[[2],[1],[3]]" },
            4 => new[] { "[[1,2],[3,4]]", "[[3,4],[1,2]]", "[[1],[2],[3],[4]]", "[[4],[3],[2],[1]]" },
            _ => new[] { "[[1],[2]]", "[[2],[1]]", "[[1,2]]" },
        };
        return json.Select(x => JsonNode.Parse(x)!);
    }

    /// <summary>
    /// Null, a non-array such as "all", and an empty array all get the all-engines text; real
    /// orders are described by AircraftFeatureSupport.
    /// </summary>
    private static string DescribeOrder(JsonNode? order)
    {
        if (order is not JsonArray a || a.Count <= 0)
        {
            return Tr.T("c2g.status.engineOrderAll");
        }
        return AircraftFeatureSupport.Describe(a);
    }

    /// <summary>
    /// Applies the chosen engine order. Index 0 removes the override so the profile default applies
    /// again, and any other index stores the matching orderOptions value. The profile name, or the
    /// aircraft folder when there is no profile, goes along as the last argument. Indices outside
    /// the current options and a missing override key are ignored.
    /// </summary>
    private void OnEngineOrder(int i)
    {
        var module = GroundComms;
        var key = module?.OverrideKey;
        if (key is null || i < 0 || i >= orderOptions.Count)
        {
            return;
        }
        if (i == 0)
        {
            module!.AircraftOverrides.RemoveProperty(key, "engine_start_order");
        }
        else
        {
            module!.AircraftOverrides.SetProperty(key, "engine_start_order", orderOptions[i], module.Profile?.Name ?? module.AircraftFolder);
        }
    }

    /// <summary>
    /// Stores a boolean override for the current aircraft, passing the same name argument as
    /// OnEngineOrder; without an OverrideKey nothing is written.
    /// </summary>
    private void SetOverride(string property, bool value)
    {
        var module = GroundComms;
        var key = module?.OverrideKey;
        if (key is null)
        {
            return;
        }
        module!.AircraftOverrides.SetProperty(key, property, JsonValue.Create(value), module.Profile?.Name ?? module.AircraftFolder);
    }

    /// <summary>
    /// Rebuilds the feature alerts from the current profile and the settings. A row with an off
    /// hint is always Info; otherwise Supported maps to Success, Partial to Warning and anything
    /// else to Danger. Title and text are lazy UiText values, so they follow language changes
    /// without a rebuild.
    /// </summary>
    private void UpdateFeatures()
    {
        if (features is null || GroundComms is null)
        {
            return;
        }
        features.Clear();
        foreach (var row in AircraftFeatureSupport.Describe(GroundComms.Profile, Settings))
        {
            // The off-switch hint reads as what IT changes, not as a support level.
            var kind = row.OffHintKey is not null ? Kind.Info
                : row.Level == FeatureLevel.Supported ? Kind.Success
                : row.Level == FeatureLevel.Partial ? Kind.Warning : Kind.Danger;
            var level = row.Level == FeatureLevel.Supported ? "c2g.feature.supported"
                : row.Level == FeatureLevel.Partial ? "c2g.feature.partial" : "c2g.feature.notSupportedTag";
            var alert = new SkAlert
            {
                Kind = kind,
                Title = UiText.From(() => Tr.T("c2g.feature." + row.Id) + " · " + Tr.T(level)),
                Text = UiText.From(() => FeatureText(row)),
            };
            features.Add(alert, FlexSize.Content);
        }
        // Children were replaced in bulk, so the container must re-measure to lay out the new
        // alerts.
        features.InvalidateMeasure();
    }

    /// <summary>
    /// Formats a row's detail text. An argument value starting with "key:" is translated using the
    /// rest as a text key, so "key:c2g.x" becomes Tr.T("c2g.x"), and other values pass through
    /// unchanged. The off hint, if any, is appended after a space.
    /// </summary>
    private static string FeatureText(FeatureRow row)
    {
        var args = row.Args.Select(a => ((string, object?))(a.Key,
            a.Value.StartsWith("key:", System.StringComparison.Ordinal) ? Tr.T(a.Value.Substring(4)) : a.Value)).ToArray();
        var text = Tr.F(row.DetailKey, args);
        return row.OffHintKey is null ? text : text + " " + Tr.T(row.OffHintKey);
    }

    /// <summary>
    /// The engine-order labels after the first two are plain strings built at update time, so a
    /// language change has to rebuild them; UpdateAircraft also refreshes the features.
    /// </summary>
    protected override void ApplyTexts()
    {
        UpdateAircraft();
    }

    /// <summary>One entry per language, with its variants folded together.</summary>
    private static List<(string Code, UiText Label)> TwoLetterLanguages()
    {
        // Keeps the first code for each two-letter prefix and names the entry from that code, so
        // "en-US" followed by "en-GB" yields one "en" entry labelled from "en-US".
        var result = new List<(string Code, UiText Label)>();
        foreach (var code in VoiceLanguages.Codes)
        {
            var two = code.Substring(0, 2);
            if (result.Any(x => x.Code == two))
            {
                continue;
            }
            var first = code;
            result.Add((two, UiText.From(() => Strip(VoiceLanguages.DisplayName(first)))));
        }
        return result;
    }

    /// <summary>
    /// Cuts a display name at the first of the two listed parenthesis characters, so "English
    /// (United States)" becomes "English". A name starting with a parenthesis, or with none, is
    /// returned whole.
    /// </summary>
    private static string Strip(string name)
    {
        var paren = name.IndexOfAny(new[] { '(', '(' });
        return paren > 0 ? name.Substring(0, paren).Trim() : name;
    }

    /// <summary>
    /// True for null, blank or "auto" in any case with surrounding spaces, so " Auto " gives true
    /// and "de-DE" gives false. BuildVoice enables the primary-language row only in that case.
    /// </summary>
    internal static bool VoicePacksAvailable(string? code)
    {
        return string.IsNullOrWhiteSpace(code) || code.Trim().Equals("auto", System.StringComparison.OrdinalIgnoreCase);
    }

    private void BuildVoice()
    {
        var card = AddCard("c2g.settings.groupVoice");
        // The select's index maps into this list, with "auto" at 0 followed by every voice
        // language code, so its order must match the options from VoiceLanguageOptions.
        var codes = new List<string> { "auto" };
        codes.AddRange(VoiceLanguages.Codes);
        // Declared before the language select so that select's handler can toggle it; it is
        // assigned below, before any user change can run the handler.
        FormRow? primaryRow = null;
        card.AddSelect("c2g.settings.language", VoiceLanguageOptions(true, "c2g.settings.languageAuto"),
            IndexOf(codes, Settings.C2gLanguage), i =>
            {
                Settings.C2gLanguage = codes[i];
                primaryRow!.Enabled = VoicePacksAvailable(codes[i]);
            });

        var langs = TwoLetterLanguages();
        // A missing primary language counts as "en"; the stored code is trimmed and lower-cased
        // before matching, and no match selects the first entry.
        var current = langs.FindIndex(l => l.Code == (Settings.C2gPrimaryLanguage ?? "en").Trim().ToLowerInvariant());
        primaryRow = card.AddSelect("c2g.settings.primaryLanguage", langs.Select(l => l.Label).ToList(),
            current < 0 ? 0 : current,
            i => Settings.C2gPrimaryLanguage = langs[i].Code);
        primaryRow.Enabled = VoicePacksAvailable(Settings.C2gLanguage);
        card.AddSwitchGrid().Add("c2g.settings.cockpitVoice", Settings.C2gCockpitVoiceEnabled, v => Settings.C2gCockpitVoiceEnabled = v);
        card.AddSwitchGrid().Add("c2g.settings.airlineCockpitAccent", Settings.C2gAirlineCockpitAccent, v => Settings.C2gAirlineCockpitAccent = v);
        // The segment index is cast straight to and from the enum, so the option order must follow
        // the enum's values.
        card.AddSegmented("c2g.settings.groundVoiceGender", Options("c2g.settings.genderAuto", "c2g.settings.genderMale", "c2g.settings.genderFemale"),
            (int)Settings.C2gGroundVoiceGender, i => Settings.C2gGroundVoiceGender = (C2gGroundVoiceGender)i);
        card.AddSegmented("c2g.settings.voiceSource", Options("c2g.settings.voiceSourcePack", "c2g.settings.voiceSourceTts"),
            (int)Settings.C2gVoiceSource, i => Settings.C2gVoiceSource = (C2gVoiceSource)i, out var source);
        source.Uniform = true;
        card.AddFull(Ui.Muted("c2g.settings.voiceSourceHint", 10f, true));
        // Declared early because the filter select handlers toggle these rows, which are created
        // just after each select.
        FormRow? groundCustom = null;
        FormRow? cockpitCustom = null;
        card.AddSelect("c2g.settings.groundFilter", Options("c2g.settings.filterStandard", "c2g.settings.filterBad", "c2g.settings.filterStudio", "c2g.settings.filterCustom"),
            (int)Settings.C2gGroundFilter, i =>
            {
                Settings.C2gGroundFilter = (C2gGroundFilter)i;
                groundCustom!.Visible = Settings.C2gGroundFilter == C2gGroundFilter.Custom;
            });
        groundCustom = card.AddInput("c2g.settings.groundFilterCustom", Settings.C2gGroundFilterCustom, v => Settings.C2gGroundFilterCustom = v);
        card.AddSelect("c2g.settings.cockpitFilter", Options("c2g.settings.filterStandard", "c2g.settings.filterWorn", "c2g.settings.filterStudio", "c2g.settings.filterCustom"),
            (int)Settings.C2gCockpitFilter, i =>
            {
                Settings.C2gCockpitFilter = (C2gCockpitFilter)i;
                cockpitCustom!.Visible = Settings.C2gCockpitFilter == C2gCockpitFilter.Custom;
            });
        cockpitCustom = card.AddInput("c2g.settings.cockpitFilterCustom", Settings.C2gCockpitFilterCustom, v => Settings.C2gCockpitFilterCustom = v);
        // Sets the initial visibility of both custom-filter inputs; after that, only the select
        // handlers change it.
        groundCustom.Visible = Settings.C2gGroundFilter == C2gGroundFilter.Custom;
        cockpitCustom.Visible = Settings.C2gCockpitFilter == C2gCockpitFilter.Custom;
        card.AddSwitchGrid().Add("c2g.settings.useGeneratedRadioNoise", Settings.C2gUseGeneratedRadioNoise, v => Settings.C2gUseGeneratedRadioNoise = v);
        card.AddSwitchGrid().Add("c2g.settings.airportNamePhrases", Settings.C2gAirportNamePhrases, v => Settings.C2gAirportNamePhrases = v);
        card.AddSwitchGrid().Add("c2g.settings.useSystemClockTime", Settings.C2gUseSystemClockTime, v => Settings.C2gUseSystemClockTime = v);
        card.AddSwitchGrid().Add("c2g.settings.speakLocalTime", Settings.C2gSpeakLocalTime, v => Settings.C2gSpeakLocalTime = v);
        card.AddSlider("c2g.settings.voiceVolume", Settings.C2gVoiceVolume, 0, 100, v => Settings.C2gVoiceVolume = v);
    }

    /// <summary>
    /// The GSX tools go first in this card; they create the alert and buttons that RefreshGsx
    /// updates.
    /// </summary>
    private void BuildGsx()
    {
        var card = AddCard("c2g.settings.groupGsx");
        BuildGsxTools(card);
        card.AddSwitchGrid().Add("c2g.settings.suppressGsxMessages", Settings.C2gSuppressGsxMessages, v => Settings.C2gSuppressGsxMessages = v);
        card.AddSwitchGrid().Add("c2g.settings.gsxRemoteControlHold", Settings.C2gGsxRemoteControlHold, v => Settings.C2gGsxRemoteControlHold = v);
        card.AddSwitchGrid().Add("c2g.settings.gsxCoherentPatch", Settings.C2gGsxCoherentPatch, v => Settings.C2gGsxCoherentPatch = v);
        card.AddSwitchGrid().Add("c2g.settings.gsxFilePatch", Settings.C2gGsxFilePatch, v => Settings.C2gGsxFilePatch = v);
        card.AddSegmented("c2g.settings.gsxTriggerSource", Options("c2g.settings.triggerWebsocket", "c2g.settings.triggerTooltip"),
            (int)Settings.C2gGsxTriggerSource, i => Settings.C2gGsxTriggerSource = (C2gGsxTriggerSource)i);
    }

    private void BuildFlow()
    {
        var card = AddCard("c2g.settings.groupFlow");
        card.AddSwitchGrid().Add("c2g.settings.headsetConnected", Settings.C2gHeadsetConnected, v => Settings.C2gHeadsetConnected = v);
        card.AddSwitchGrid().Add("c2g.settings.autoDisconnectGpu", Settings.C2gAutoDisconnectGpu, v => Settings.C2gAutoDisconnectGpu = v);
        card.AddSwitchGrid().Add("c2g.settings.autoArrivalGroundServices", Settings.C2gAutoArrivalGroundServices, v => Settings.C2gAutoArrivalGroundServices = v);
        card.AddSwitchGrid().Add("c2g.settings.delayEngineStartWhenSlippery", Settings.C2gDelayEngineStartWhenSlippery, v => Settings.C2gDelayEngineStartWhenSlippery = v);
        // Changing this setting also changes which engine-start value Recommended expects, so the
        // matching GSX value is applied at once and the check refreshed; without an installation,
        // only the check is refreshed.
        card.AddSwitchGrid().Add("c2g.settings.waitForEngineStartAfterPushback", Settings.C2gWaitForEngineStartAfterPushback, async v =>
        {
            Settings.C2gWaitForEngineStartAfterPushback = v;
            if (GsxInstallation is not null)
            {
                await GsxInstallation.ApplyRecommendedAsync(v ? GsxRecommendedSetting.GoodEngineStartOn : GsxRecommendedSetting.GoodEngineStartOff);
            }
            RefreshGsx();
        });
    }

    private void BuildAlerts()
    {
        var card = AddCard("c2g.settings.groupAlert");
        card.AddSwitchGrid().Add("c2g.settings.groundCallAlerts", Settings.C2gGroundCallAlerts, v => Settings.C2gGroundCallAlerts = v);
        card.AddSwitchGrid().Add("c2g.settings.realisticAudioControl", Settings.C2gRealisticAudioControl, v => Settings.C2gRealisticAudioControl = v);
        card.AddSegmented("c2g.settings.seat", Options("c2g.settings.seatCaptain", "c2g.settings.seatFirstOfficer"),
            (int)Settings.C2gSeat, i => Settings.C2gSeat = (C2gCockpitSeat)i);
        // The mute threshold runs from 0 to 50 and is shown with a percent sign.
        card.AddSlider("c2g.settings.alertMuteThreshold", Settings.C2gAlertMuteThreshold, 0, 50, v => Settings.C2gAlertMuteThreshold = v, v => v + "%");
        card.AddSlider("c2g.settings.alertVolume", Settings.C2gAlertVolume, 0, 100, v => Settings.C2gAlertVolume = v);
        var test = Ui.Button("c2g.settings.testAlert", "NotificationsOutline");
        // Plays the alert through the module's gate with no cancellation; without a module the
        // button does nothing.
        test.Click += async (_, _) => { if (GroundComms is not null) await GroundComms.AlertGate.StartAlertAsync(System.Threading.CancellationToken.None); };
        card.AddButtons(test);
        card.AddSlider("c2g.settings.noiseVolume", Settings.C2gNoiseVolume, 0, 100, v => Settings.C2gNoiseVolume = v);
        card.AddSlider("c2g.settings.ambienceVolume", Settings.C2gAmbienceVolume, 0, 100, v => Settings.C2gAmbienceVolume = v);
    }

    /// <summary>
    /// The subtitle sliders and the preview button are collected in rows so the enable switch can
    /// toggle them together, and they start in the state of the stored setting.
    /// </summary>
    private void BuildSubtitle()
    {
        var card = AddCard("c2g.settings.groupSubtitle");
        var rows = new List<FormRow>();
        card.AddSwitch("c2g.settings.subtitleEnabled", Settings.C2gSubtitleEnabled, v =>
        {
            Settings.C2gSubtitleEnabled = v;
            foreach (var r in rows)
            {
                r.Enabled = v;
            }
        });
        // Scale runs from 60 to 150 percent, opacity from 30 to 100, and the bottom offset from 0
        // to 40.
        rows.Add(card.AddSlider("c2g.settings.subtitleScale", Settings.C2gSubtitleScale, 60, 150, v => Settings.C2gSubtitleScale = v, v => v + "%"));
        rows.Add(card.AddSlider("c2g.settings.subtitleOpacity", Settings.C2gSubtitleOpacity, 30, 100, v => Settings.C2gSubtitleOpacity = v, v => v + "%"));
        rows.Add(card.AddSlider("c2g.settings.subtitleBottom", Settings.C2gSubtitleBottom, 0, 40, v => Settings.C2gSubtitleBottom = v, v => v + "%"));
        var preview = Ui.Button("settings.subtitlePreview", "EyeOutline");
        // Does nothing when there is no subtitle component.
        preview.Click += (_, _) => Subtitle?.Preview();
        rows.Add(card.AddButtons(preview));
        foreach (var r in rows)
        {
            r.Enabled = Settings.C2gSubtitleEnabled;
        }
    }
}
