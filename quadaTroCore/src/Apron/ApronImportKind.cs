namespace quadaTro.Core.Apron;

/// <summary>What an imported file was: an aircraft or airport profile, or a failed import (not a profile, or one that
/// could not be stored), which the two profile windows name Error and Invalid.</summary>
public enum ApronImportKind { Invalid, Error = Invalid, Aircraft, Airport }
