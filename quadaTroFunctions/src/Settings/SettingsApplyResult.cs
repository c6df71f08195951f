namespace quadaTro.Functions.Settings;

/// <summary>
/// What <see cref="SettingsFunctions.ApplyAsync"/> came to. <see cref="Reason"/> names the step
/// that failed: "save", "pa", "autostart", or "busy" while another apply is running.
/// </summary>
public sealed record SettingsApplyResult(bool Success, string Reason = "");
