namespace Meldanix.Types.Serialization
{
    /// <summary>
    /// Follows SetFromValue.
    /// </summary>
    public interface IPostSetFromValue<T> : ISetProperty<T>, ISetFromValue<T>, ICreateDeserializer<T>
    {
    }
}
