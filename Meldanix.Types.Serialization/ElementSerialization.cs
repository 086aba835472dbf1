/*
 * Direction a converter handles: both ways, writing only, or reading only.
 */
namespace Meldanix.Types.Serialization
{
    public enum ElementSerialization
    {
        Both,
        SerializeOnly,
        DeserializeOnly
    }
}
