namespace quadaTro.Core.Data;

/// <summary>The resource packs the program downloads into <see cref="DataDirectory"/>.</summary>
public interface IResourceDownloads
{
    /// <summary>Raised when the list or an item's state changes, possibly off the UI thread.</summary>
    event Action? Changed;
    IReadOnlyList<ResourceItem> Items { get; }
    string DataDirectory { get; }
    /// <summary>Reads the server's list again; throws when it cannot be read.</summary>
    Task RefreshAsync();
    Task DownloadAsync(string id);
    Task RedownloadAsync(string id);
    /// <summary>Downloads every item that is missing, failed or out of date and allowed to this licence.</summary>
    Task DownloadAllAsync();
}
