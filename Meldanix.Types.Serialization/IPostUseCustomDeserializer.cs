namespace Meldanix.Types.Serialization
{
    /// <summary>
    /// Follows WithCustomDeserializer.
    /// </summary>
    public interface IPostUseCustomDeserializer<T> : ISetProperty<T>, ISetFromValue<T>, ICreateDeserializer<T>
    {
    }
}
