namespace quadaTro.Core.Gsx;

/// <summary>What the GSX add-on reports through the simulator. Only the type the settings page takes is here so far.</summary>
public interface IGsxState
{
}
