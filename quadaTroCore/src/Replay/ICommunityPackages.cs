namespace quadaTro.Core.Replay;

/// <summary>The program's own packages in the simulator's Community folder.</summary>
public interface ICommunityPackages
{
    /// <summary>Installs the package when it is missing; blocks until done.</summary>
    CommunityPackageSync Sync(string package);
}
