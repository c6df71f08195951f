namespace quadaTro.Functions.Apron.Jetways;

/// <summary>quadaTro's own jetways: ready, installed but not loaded by the running simulator, a new style waiting for a restart, or not installed.</summary>
public enum OwnBridgeState { Ready, RestartRequired, StyleRestart, NotInstalled }
