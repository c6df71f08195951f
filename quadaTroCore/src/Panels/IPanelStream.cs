namespace quadaTro.Core.Panels;

/// <summary>The captured cockpit panels. Only the type the settings page takes is here so far.</summary>
public interface IPanelStream
{
}
