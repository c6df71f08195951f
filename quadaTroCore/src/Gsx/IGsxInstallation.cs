namespace quadaTro.Core.Gsx;

/// <summary>The GSX installation's settings files. Only the type the settings page takes is here so far.</summary>
public interface IGsxInstallation
{
}
