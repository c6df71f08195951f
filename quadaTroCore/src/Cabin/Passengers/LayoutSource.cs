namespace quadaTro.Core.Cabin.Passengers;

/// <summary>Where a seat layout comes from: the user's own files, the layout library, or built by the program.</summary>
public enum LayoutSource
{
    Builtin,
    Library,
    Custom,
}
