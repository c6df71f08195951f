namespace quadaTro.Functions.Apron.Engine;

/// <summary>A vehicle model found in the simulator, and the services it can do.</summary>
public sealed class DetectedVehicle
{
    public string Title { get; set; } = "";
    public List<string> Services { get; set; } = [];
}
