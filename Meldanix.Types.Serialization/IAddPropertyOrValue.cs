namespace Meldanix.Types.Serialization
{
    /// <summary>
    /// A step of the serializer chain where a property or a computed value can be added next.
    /// </summary>
    public interface IAddPropertyOrValue<T> : IAddProperty<T>, IAddValue<T>
    {
    }
}
