namespace Meldanix.Types.Serialization
{
    /// <summary>
    /// The start of the deserializer chain: the first property or value is set.
    /// </summary>
    public interface IStartDeserialization<T> : ISetProperty<T>, ISetFromValue<T>
    {
    }
}
