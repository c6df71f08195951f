namespace quadaTro.Core.Update;

/// <summary>The release feed update.exe applies from (Settings → System).</summary>
public enum UpdateSource
{
    Cloudflare,
    Nas,
}
