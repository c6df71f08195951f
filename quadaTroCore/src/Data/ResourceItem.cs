namespace quadaTro.Core.Data;

/// <summary>One downloadable resource pack as the resource server lists it, with its state here.</summary>
public sealed class ResourceItem
{
    public string Id { get; init; } = "";
    /// <summary>Tr key of its name.</summary>
    public string TitleKey { get; init; } = "";
    public bool Optional { get; init; }
    public bool SubscriptionOnly { get; init; }
    public long Size { get; init; }
    public string Version { get; init; } = "";
    public string Url { get; init; } = "";
    public ResourceState State { get; set; }
    /// <summary>0–100 while downloading.</summary>
    public int Percent { get; set; }
    public string? Stage { get; set; }
}
