namespace quadaTro.Core.Security;

/// <summary>The program's <see cref="IEncryptedFiles"/>: no encrypted library ships with this build, so it holds none.</summary>
public sealed class EncryptedFiles : IEncryptedFiles
{
    public IReadOnlyList<string> List(string set) => [];

    public string? ReadText(string set, string name) => null;
}
