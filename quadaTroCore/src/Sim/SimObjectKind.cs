namespace quadaTro.Core.Sim;

/// <summary>The kind of simulation object a scan looks for.</summary>
public enum SimObjectKind
{
    Aircraft,
}
