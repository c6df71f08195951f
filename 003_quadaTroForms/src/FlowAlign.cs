/*
 * Two horizontal alignment choices, left and right, valued zero and one.
 */
namespace quadaTro.Forms;

public enum FlowAlign
{
    Left = 0,
    Right = 1,
}
