namespace quadaTro.Core.Settings;

/// <summary>The announcement colour palettes the rendering section offers, in its option order.</summary>
public static class AtmosGradePresets
{
    public static readonly string[] All = { "plan1", "plan2" };
}
