/*
 * Two map layer kinds, street and satellite, valued zero and one.
 */
namespace quadaTro.Forms;

public enum MapLayer
{
    Street = 0,
    Satellite = 1,
}
