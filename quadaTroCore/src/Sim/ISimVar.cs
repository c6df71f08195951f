namespace quadaTro.Core.Sim;

/// <summary>A simulation variable kept up to date while the simulator is connected.</summary>
public interface ISimVar
{
    /// <summary>False until the simulator has sent a value on this connection.</summary>
    bool HasValue { get; }
    double Value { get; }
}
