// The quadaTro.Resources namespace that SkInfoCards imports; nothing in it is used yet.
namespace quadaTro.Resources
{
}
