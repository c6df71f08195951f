namespace quadaTro.Core.Airport;

/// <summary>The library of top-down aircraft shapes: an index and one image per type.</summary>
public interface IAircraftShapes
{
    /// <summary>The index (<c>res</c>, <c>types</c> with each type's origin, <c>alias</c>); null when the library is missing.</summary>
    string? IndexJson { get; }
    /// <summary>The type's image (WebP); null when the library has none.</summary>
    byte[]? Image(string type);
}
