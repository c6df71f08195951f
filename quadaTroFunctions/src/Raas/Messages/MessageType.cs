namespace quadaTro.Functions.Raas.Messages;

/// <summary>A RAAS message's severity; a display shows messages at or above its level.</summary>
public enum MessageType { Normal, Callout, Advisory, Caution, Warning }
