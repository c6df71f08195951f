namespace quadaTro.Core.Cabin.Passengers;

/// <summary>The cabin's switches as the crew or the user set them: lights, temperature, toilets, Wi-Fi, service priority.</summary>
public static class CabinControls
{
    /// <summary>0 off, 1 dim, 2 full.</summary>
    public static int LightFront { get; set; } = 2;
    public static int LightAft { get; set; } = 2;
    /// <summary>°C.</summary>
    public static int TempFront { get; set; } = 23;
    public static int TempAft { get; set; } = 23;
    public static bool ToiletFrontLocked { get; set; }
    public static bool ToiletAftLeftLocked { get; set; }
    public static bool ToiletAftRightLocked { get; set; }
    public static bool WifiOn { get; set; }
    /// <summary>The crew keeps the cabin quiet (no PA extras, dimmed galley).</summary>
    public static bool QuietCabin { get; set; }
    /// <summary>0 service first, 1 balanced, 2 care first.</summary>
    public static int CrewPriority { get; set; } = 1;

    /// <summary>Raised by <see cref="Notify"/> after the lights were set, so the aircraft follows.</summary>
    public static event Action? Changed;

    public static void Notify() => Changed?.Invoke();
}
