// Stand-in for the native code that hands update.exe its extra update sources, which is not in
// the tree: there are none, so UpdateCheck passes no --sources argument.
namespace quadaTro.Engine.Security;

public static class NativeUpdateSources
{
    /// <summary>The extra update sources as one token for update.exe; empty when there are none.</summary>
    public static string GetToken() => "";
}
