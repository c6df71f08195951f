namespace quadaTro.Core.Panels;

/// <summary>What a template item shows: a whole panel or a fragment of one.</summary>
public enum PanelTemplateItemType { Panel, Fragment }
