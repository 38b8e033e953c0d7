/*
 * Node kinds; None is value zero, the default for unset fields.
 */
namespace Syrivel.plugins{
    public enum NodeType
    {
        None,
        Grass,
        Snow,
        Desert
    }
}
