namespace quadaTro.Core.Panels;

/// <summary>The saved panel profiles with their fragments, templates and layouts, and the pictures templates use.</summary>
public interface IPanelProfiles
{
    IReadOnlyList<PanelProfile> Profiles { get; }

    /// <summary>Raised after every save, import and delete.</summary>
    event EventHandler? Changed;

    PanelProfile? Find(string id);

    /// <summary>The first profile whose aircraft pattern matches <paramref name="aircraftTitle"/>; null for none or an empty title.</summary>
    PanelProfile? MatchForAircraft(string aircraftTitle);

    /// <summary>A fresh id starting with <paramref name="prefix"/>.</summary>
    string NewId(string prefix);

    PanelProfile Create(string name);

    /// <summary>A copy of the profile under a new id and name; null when <paramref name="id"/> is unknown.</summary>
    PanelProfile? Duplicate(string id, string name);

    void Delete(string id);

    /// <summary>Writes every profile (edits are made on the objects in <see cref="Profiles"/>).</summary>
    void Save();

    /// <summary>Adds a profile from its exported JSON; null when the text is not one.</summary>
    PanelProfile? Import(string json);

    string Export(string id);

    /// <summary>Stores a picture; its asset name, or null with a text key in <paramref name="error"/>.</summary>
    string? SaveAsset(byte[] data, out string error);

    /// <summary>The file of a stored picture; null for an unknown name.</summary>
    string? AssetPath(string name);
}
