namespace quadaTro.Functions.Raas.Config;

/// <summary>How the RAAS voice is coloured, as a cockpit speaker would.</summary>
public enum SpeakerFilter { High, Standard, Worn }
