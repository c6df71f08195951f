/*
 * Builds the rendering card with a switch for AtmosGradeEnabled and a two-choice segmented control
 * that stores an entry of AtmosGradePresets.All into AtmosGradePreset; each row gets a hint key as
 * its tooltip.
 */
using System;
using quadaTro.Controls;
using quadaTro.Core.I18n;
using quadaTro.Core.Settings;
using quadaTro.Core.Sim;

namespace quadaTro.Forms.Pages.Settings.Sections;

/// <summary>渲染分区：宣告调色盘。</summary>
[Section("rendering", "settings.cat.rendering", "ColorFilterOutline", 8, SubscriptionLock = "rendering.settings.subscribe")]
internal sealed class RenderingSection : SettingsSection
{
    protected override string[] ResetKeys => new[] { nameof(RenderSettings.AtmosGradeEnabled), nameof(RenderSettings.AtmosGradePreset) };

    protected override void Build()
    {
        var grade = AddCard("rendering.settings.grade");
        Hint(grade.AddSwitchGrid().Add("rendering.settings.enable", Settings.AtmosGradeEnabled, v => Settings.AtmosGradeEnabled = v),
            "rendering.settings.enableHint");
        // IndexOf gives -1 when the stored preset is not in All, and Math.Max turns that into 0,
        // so the first segment is selected instead of an invalid index.
        var index = Math.Max(0, Array.IndexOf(AtmosGradePresets.All, Settings.AtmosGradePreset));
        Hint(grade.AddSegmented("rendering.settings.preset",
                Options("rendering.settings.presetPlan1", "rendering.settings.presetPlan2"), index,
                i => Settings.AtmosGradePreset = AtmosGradePresets.All[i]),
            "rendering.settings.presetHint");
    }

    private static void Hint(FormRow row, string key) => row.Root.ToolTip = key;
}
