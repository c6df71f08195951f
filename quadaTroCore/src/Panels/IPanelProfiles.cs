namespace quadaTro.Core.Panels;

/// <summary>Saved panel profiles, fragments, templates and layouts. Only the type the settings page takes is here so far.</summary>
public interface IPanelProfiles
{
}
