namespace quadaTro.Core.Settings;

/// <summary>Where an item of the flight info bar sits.</summary>
public enum FlightInfoBarSide { Left, Right, Hidden }
