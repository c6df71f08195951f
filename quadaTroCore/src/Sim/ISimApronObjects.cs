namespace quadaTro.Core.Sim;

/// <summary>The simulator objects the apron created, so that other views leave them out of the traffic.</summary>
public interface ISimApronObjects
{
    IEnumerable<uint> OwnObjectIds();
}
