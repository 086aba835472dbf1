namespace Meldanix.Types.Serialization
{
    /// <summary>
    /// The start of the serializer chain: the first property or value is added.
    /// </summary>
    public interface IStartSerialization<T> : IAddPropertyOrValue<T>
    {
    }
}
