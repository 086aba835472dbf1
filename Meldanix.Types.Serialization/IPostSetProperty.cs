namespace Meldanix.Types.Serialization
{
    /// <summary>
    /// Follows SetProperty: the property can still be read from another name or with a custom deserializer.
    /// </summary>
    public interface IPostSetProperty<T> : ISetProperty<T>, ISetFromValue<T>, IFromValue<T>, IUseCustomDeserializer<T>, ICreateDeserializer<T>
    {
    }
}
