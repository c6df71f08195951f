namespace quadaTro.Core.Ads;

/// <summary>One ad: web pages for the start splash and the corner widget, a picture for when no page can show, and its link.</summary>
public sealed class AdCreative
{
    /// <summary>A local picture file; empty leaves the blank placeholder.</summary>
    public string ImagePath { get; init; } = "";
    public string ClickUrl { get; init; } = "";
    public IReadOnlyList<AdPage> Pages { get; init; } = [];
    public IReadOnlyList<AdPage> CornerPages { get; init; } = [];
}

/// <summary>A web page that shows a banner, with the link a click on it opens.</summary>
public sealed class AdPage
{
    public string Url { get; init; } = "";
    public string ClickUrl { get; init; } = "";
}

/// <summary>Where the start splash and the corner widget get their ad.</summary>
public interface IAdService
{
    /// <summary>The ad to show now, or null when none is due (a purchased licence, or no answer).</summary>
    Task<AdCreative?> NextAsync();

    /// <summary>Opens the ad's link in the browser; false when there is none or it cannot open.</summary>
    bool OpenLink(AdCreative ad);
}
