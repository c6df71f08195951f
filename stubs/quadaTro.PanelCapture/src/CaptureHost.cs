// Stand-in for the native panel capture: the DLL that is staged, injected into the simulator's
// process, finds the cockpit panel textures on the GPU and hands JPEG frames and the page agent's
// messages over shared memory. That DLL is not in the tree, so attaching always fails with
// "DllMissing" and the host stays detached; nothing is ever captured.
namespace quadaTro.PanelCapture;

public sealed class CaptureHost
{
    /// <summary>Raised with each message of the page agent (JSON) while attached.</summary>
    public event Action<string>? AgentMessage;

    /// <summary>Stages and injects the capture DLL and opens its shared memory; false with the reason when a step fails.</summary>
    public bool Attach(int processId, int method, bool textureFilter, bool coexist, out string issue)
    {
        issue = "DllMissing";
        return false;
    }

    public void Detach()
    {
    }

    /// <summary>The pages the agent reports.</summary>
    public IReadOnlyList<CapturePage> Scan() => throw NotAttached();

    /// <summary>Starts frames of a page: (JPEG, capture time in Unix ms, frame number). Returns the tap's handle.</summary>
    public int Tap(string pageId, int fps, int quality, Action<byte[], long, long> onFrame) => throw NotAttached();

    public void Retune(int tap, int fps, int quality) => throw NotAttached();

    public void Untap(int tap) => throw NotAttached();

    /// <summary>Passes an input message (JSON) to a page.</summary>
    public void Input(string pageId, string message) => throw NotAttached();

    private static InvalidOperationException NotAttached() => new("The panel capture is not attached.");
}
