namespace quadaTro.Functions.Apron.Jetways;

/// <summary>The jetway helper that moves the jetways inside the simulator (part of the jetway pack).</summary>
public enum JetwayHelperState { Running, NotRunning, NotInstalled }
