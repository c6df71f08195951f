/*
 * Lets a window receive an untyped argument object through ApplyArgs.
 */
namespace quadaTro.Forms;

public interface IWindowArgs
{
    void ApplyArgs(object args);
}
