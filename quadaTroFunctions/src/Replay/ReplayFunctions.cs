namespace quadaTro.Functions.Replay;

/// <summary>The replay functions the pages call (through the replay service). Only the type the settings page takes is here so far.</summary>
public sealed class ReplayFunctions
{
}
