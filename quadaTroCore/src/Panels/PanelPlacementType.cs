namespace quadaTro.Core.Panels;

/// <summary>What a layout window shows.</summary>
public enum PanelPlacementType { Panel, Fragment, Template }
