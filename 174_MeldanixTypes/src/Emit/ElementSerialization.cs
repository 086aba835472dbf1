namespace Meldanix.Types.Emit
{
    /// <summary>
    /// Declares which directions a builder supports; Both allows serializing and deserializing.
    /// </summary>
    public enum ElementSerialization
    {
        Both,
        SerializeOnly,
        DeserializeOnly
    }
}
