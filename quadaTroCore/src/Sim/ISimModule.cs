namespace quadaTro.Core.Sim;

/// <summary>A part that runs beside the simulator connection; the host lists it in <see cref="ISimHost.Modules"/>.</summary>
public interface ISimModule
{
}
