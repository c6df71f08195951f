namespace quadaTro.Core.Apron;

/// <summary>What an imported file was: an aircraft or airport profile, not a profile (Invalid), or one that could not be stored (Error).</summary>
public enum ApronImportKind { Invalid, Error, Aircraft, Airport }
