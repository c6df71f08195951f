namespace quadaTro.Core.Apron;

/// <summary>Where the apron stands: off, waiting for the simulator or for ATC's airport, loading it, running, or failed.</summary>
public enum ApronState { Off, Waiting, NeedsAtc, AtcWaiting, Loading, Started, Failed }
