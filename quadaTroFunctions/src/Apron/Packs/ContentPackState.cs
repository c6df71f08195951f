namespace quadaTro.Functions.Apron.Packs;

/// <summary>
/// Ready comes from the pack's manifest on disk or from an install finished this run.
/// </summary>
public enum ContentPackState { NeverDownloaded, NeedsSubscription, Downloading, Failed, UpdateAvailable, Ready }
