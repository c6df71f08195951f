namespace quadaTro.Core.Security;

/// <summary>
/// The encrypted data files shipped beside the program (the cabin seat-layout library), handed to
/// <c>LayoutLibrary.Use</c>. The files and their key are not part of this tree.
/// </summary>
public interface IEncryptedFiles
{
    /// <summary>Names of the files in one set, e.g. "layouts" gives "A320/Standard.txt".</summary>
    IReadOnlyList<string> List(string set);

    /// <summary>The plain text of one file of a set, or null when it cannot be read.</summary>
    string? ReadText(string set, string name);
}
