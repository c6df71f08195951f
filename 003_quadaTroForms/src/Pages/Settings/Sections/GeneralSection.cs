/*
 * Builds the general settings section as two cards: appearance and behaviour options, then the
 * flight info bar. Each control starts from the current value in Settings, and its callback writes
 * Settings back and, where needed, pushes the value to the live subsystem (ThemeManager, Tr,
 * SkDpi, SkWindow). Handlers on Settings.PropertyChanged, Tr.LanguageChanged and License.Changed
 * keep the controls in line with changes made elsewhere.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Drawing.Text;
using System.Linq;
using quadaTro.Controls;
using quadaTro.Core.I18n;
using quadaTro.Core.Settings;
using quadaTro.Core.State;
using quadaTro.Core.Threading;

namespace quadaTro.Forms.Pages.Settings.Sections;

/// <summary>常规设置。</summary>
[Section("general", "settings.cat.general", "ColorPaletteOutline", 0, Free = true)]
internal sealed class GeneralSection : SettingsSection
{
    protected override void Build()
    {
        // Cards appear in the order they are added, so general options come before the flight info
        // bar card.
        BuildGeneral();
        BuildFlightInfoBar();
    }

    /// <summary>通用设置（主题/语言/字体等）。</summary>
    private void BuildGeneral()
    {
        var theme = AddCard("appearance");
        theme.AddSegmented("theme", Options("settings.theme.dark", "settings.theme.light"),
                Settings.IsDarkTheme ? 0 : 1, i =>
                {
                    // The index follows the order of the Options call: 0 is dark and 1 is light.
                    Settings.Theme = i == 1 ? AppThemeName.Light : AppThemeName.Dark;
                    ThemeManager.Apply(Settings.IsDarkTheme);
                }, out var themeTabs);
        // Keeps the tabs in step when the theme is changed from outside this page.
        Settings.PropertyChanged += (_, e) =>
        {
            if (e.PropertyName == nameof(AppSettings.Theme)) themeTabs.SelectedIndex = Settings.IsDarkTheme ? 0 : 1;
        };
        // The list index is cast straight to AppLanguage, so AppLanguages.All must list languages
        // in enum order. Tr receives the effective language, which may differ from the stored
        // choice.
        theme.AddSelect("language",
            AppLanguages.All.Select(l => UiText.Raw(l.NativeName)).ToList(),
            (int)Settings.Language, i => { Settings.Language = (AppLanguage)i; Tr.Language = SettingsStore.EffectiveLanguage((AppLanguage)i); },
            out var languageChoice);
        // Reselects the stored choice whenever the active language changes.
        Tr.LanguageChanged += (_, _) => languageChoice.SelectedIndex = (int)Settings.Language;
        // 语言锁定时只允许第 0 项；许可变更后重新布局。
        languageChoice.Locked = i => SettingsStore.LanguageLocked && i != 0;
        // Re-measuring redraws the Locked state after a licence change; the call is marshalled
        // onto the UI thread with UiThread.Post.
        quadaTro.Core.Auth.License.Changed += _ => UiThread.Post(languageChoice.InvalidateMeasure);
        var fonts = FontChoices();
        theme.AddSelect("font",
            new[] { UiText.From(() => Tr.T("systemDefault") + " · " + SkFonts.DefaultFamily(Tr.Language)) }
                .Concat(fonts.Select(UiText.Raw)).ToList(),
            // 「系统默认」为 system-ui 哨兵；其余按已安装字体名选中（reconcile：候选字体若已卸载，回退系统默认）。
            Settings.FontFamily is { } ff && fonts.Contains(ff) ? fonts.IndexOf(ff) + 1 : 0,
            i =>
            {
                // Index 0 is the leading system-default entry, so fonts are offset by one; for
                // example, item 1 maps to fonts[0], "Segoe UI".
                Settings.FontFamily = i == 0 ? "system-ui" : fonts[i - 1];
                ThemeManager.FontFamily = Settings.FontFamily;
            });
        // Only scales that fit a 640×480 area on the first open form are offered; a null form is
        // passed if none is open.
        var scales = SkDpi.FittingScales(System.Windows.Forms.Application.OpenForms.Count > 0
            ? System.Windows.Forms.Application.OpenForms[0] : null, 640, 480).Select(v => (double)v).ToList();
        // A saved scale that does not fit is still appended, unsorted, so the selection can show
        // it; for example, 1.33 is rounded to 1.3 before comparison.
        if (!scales.Contains(Math.Round(Settings.UiScale, 1))) scales.Add(Math.Round(Settings.UiScale, 1));
        // For example, 1.25 is formatted by "P0" as "125 %" and shown as "125%".
        theme.AddSelect("uiScale",
            scales.Select(v => UiText.Raw(v.ToString("P0", CultureInfo.InvariantCulture).Replace(" ", ""))).ToList(),
            Math.Max(0, scales.IndexOf(Math.Round(Settings.UiScale, 1))), i =>
            {
                Settings.UiScale = scales[i];
                SkDpi.UiScale = (float)scales[i];
            });
        // The slider stores whole percentages from 50 to 100, and the window gets a fraction, so
        // 80 becomes 0.8.
        theme.AddSlider("settings.windowOpacity", Settings.WindowOpacity, 50, 100,
            v =>
            {
                Settings.WindowOpacity = v;
                SkWindow.WindowOpacity = v / 100d;
            }, v => v + "%");
        theme.AddSlider("settings.compactOpacity", Settings.CompactOpacity, 50, 100,
            v =>
            {
                Settings.CompactOpacity = v;
                SkWindow.CompactOpacity = v / 100d;
            }, v => v + "%");
        theme.AddSwitch("clickThrough", Settings.ClickThrough, v =>
        {
            Settings.ClickThrough = v;
            SkWindow.ClickThrough = v;
        });
        // Only persisted here; nothing live is updated.
        theme.AddSwitch("autoStartWithSim", Settings.AutoStartWithSim, v => Settings.AutoStartWithSim = v);
        // The segment index is cast to NavSource, so option order must match the enum.
        theme.AddSegmented("settings.navSource", Options("settings.navSource.default", "settings.navSource.myBrief"),
            (int)Settings.NavSource, i => Settings.NavSource = (NavSource)i);
    }

    /// <summary>系统已安装字体（去重 + 常用优先；设置页编辑 <see cref="AppSettings.FontFamily"/>）。</summary>
    private static List<string> FontChoices()
    {
        var list = new List<string>();
        // These five names lead the list whether or not they are installed.
        list.AddRange(new[] { "Segoe UI", "Microsoft YaHei UI", "Yu Gothic UI", "Meiryo UI", "Arial" });
        using var fonts = new InstalledFontCollection();
        // Skips family names that start with "@" and any name already present, ignoring case.
        foreach (var f in fonts.Families)
            if (!f.Name.StartsWith("@") && !list.Any(x => string.Equals(x, f.Name, StringComparison.OrdinalIgnoreCase)))
                list.Add(f.Name);
        return list;
    }

    /// <summary>飞行信息栏设置。</summary>
    private void BuildFlightInfoBar()
    {
        var form = new FormPanel(190);
        var locked = Layouts.Locked("flightInfoBarSubscribeTitle", "flightInfoBarSubscribeDesc");
        var body = Layouts.Column(4);
        body.Add(locked).Add(form);
        // Exactly one of the locked notice and the form is visible: the form shows only while the
        // subscription is active.
        void SyncLocked() { locked.Visible = !SubscriptionStatus.IsActive(); form.Visible = !locked.Visible; }
        SyncLocked();
        quadaTro.Core.Auth.License.Changed += _ => UiThread.Post(SyncLocked);
        AddCustomCard("flightInfoBar", body);
        form.AddSwitch("flightInfoBarEnable", Settings.FlightInfoBarEnabled, v =>
        {
            Settings.FlightInfoBarEnabled = v;
        });
        void Slider(UiText title, int min, int max, int value, Action<int> set)
            => form.AddSlider(title, value / 5, min / 5, max / 5, v => set(v * 5), v => (v * 5) + "%");
        Slider("flightInfoBarWidth", 40, 100, Settings.FlightInfoBarWidth, v => Settings.FlightInfoBarWidth = v);
        Slider("flightInfoBarScale", 60, 150, Settings.FlightInfoBarScale, v => Settings.FlightInfoBarScale = v);
        Slider("flightInfoBarOpacity", 30, 100, Settings.FlightInfoBarOpacity, v => Settings.FlightInfoBarOpacity = v);

        form.AddSection("flightInfoBarLayout");
        // Edits in the editor are serialised straight back into Settings through Changed.
        var editor = new FlightInfoBarLayoutEditor(FlightInfoBarLayout.Parse(Settings.FlightInfoBarLayout));
        editor.Changed += (_, _) => Settings.FlightInfoBarLayout = editor.Layout.ToString();
        form.AddFull(editor);
        var reset = Ui.Button("flightInfoBarResetLayout", "RefreshOutline");
        reset.Click += (_, _) =>
        {
            // The editor's Left and Right lists are refilled in place rather than replacing
            // Layout, then saved and redrawn with Refresh.
            var def = FlightInfoBarLayout.Parse("gs,vs,hdg,alt|com1,phase,eta");
            editor.Layout.Left.Clear(); editor.Layout.Left.AddRange(def.Left);
            editor.Layout.Right.Clear(); editor.Layout.Right.AddRange(def.Right);
            Settings.FlightInfoBarLayout = editor.Layout.ToString();
            editor.Refresh();
        };
        form.AddButtons(reset);
    }
}
