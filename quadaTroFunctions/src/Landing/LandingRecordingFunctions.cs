namespace quadaTro.Functions.Landing;

/// <summary>The landing recorder's functions (recordings list, video export). Only the type the settings page takes is here so far.</summary>
public sealed class LandingRecordingFunctions
{
}
