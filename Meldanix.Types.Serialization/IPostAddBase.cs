namespace Meldanix.Types.Serialization
{
    /// <summary>
    /// What follows any added member: another property or value, or the finished serializer.
    /// </summary>
    public interface IPostAddBase<T> : IAddPropertyOrValue<T>, ICreateSerializer<T>
    {
    }
}
