// Stand-in for SharpGen.Runtime: Direct2D is a renderer this machine lacks. Only the result, exception
// and COM base types the program touches; every device call reports the renderer as unsupported.
namespace SharpGen.Runtime;

/// <summary>An HRESULT.</summary>
public readonly struct Result(int code)
{
    /// <summary>DXGI_ERROR_UNSUPPORTED: what every call of this stand-in answers.</summary>
    public static readonly Result Unsupported = new(unchecked((int)0x887A0004));

    public int Code { get; } = code;
    public bool Success => Code >= 0;
    public bool Failure => Code < 0;
}

public class SharpGenException(Result result) : Exception($"HRESULT 0x{result.Code:X8}: no Direct2D renderer on this machine")
{
    public Result ResultCode { get; } = result;
}

/// <summary>Base of every renderer object; none can be made here, so every call fails.</summary>
public abstract class ComObject : IDisposable
{
    public static SharpGenException Unsupported() => new(Result.Unsupported);

    public T QueryInterface<T>() where T : ComObject => throw Unsupported();

    public void Dispose() { }
}
