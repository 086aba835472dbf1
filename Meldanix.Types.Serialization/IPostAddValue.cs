namespace Meldanix.Types.Serialization
{
    /// <summary>
    /// Follows AddValue.
    /// </summary>
    public interface IPostAddValue<T> : IPostAddBase<T>
    {
    }
}
