namespace quadaTro.Core.Panels;

/// <summary>A pointer step sent to a panel.</summary>
public enum PanelPointerKind { Down, Move, Up, Cancel }
