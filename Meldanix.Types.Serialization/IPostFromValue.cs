namespace Meldanix.Types.Serialization
{
    /// <summary>
    /// Follows FromValue: the property can still be given a custom deserializer.
    /// </summary>
    public interface IPostFromValue<T> : ISetProperty<T>, ISetFromValue<T>, IUseCustomDeserializer<T>, ICreateDeserializer<T>
    {
    }
}
