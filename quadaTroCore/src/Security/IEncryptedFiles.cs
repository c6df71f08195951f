namespace quadaTro.Core.Security;

/// <summary>
/// The encrypted data files shipped beside the program (the cabin seat-layout library), handed to
/// <c>LayoutLibrary.Use</c>. The files and their key are not part of this tree.
/// </summary>
public interface IEncryptedFiles
{
}
