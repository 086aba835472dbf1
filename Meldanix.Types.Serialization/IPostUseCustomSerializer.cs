namespace Meldanix.Types.Serialization
{
    /// <summary>
    /// Follows WithCustomSerializer.
    /// </summary>
    public interface IPostUseCustomSerializer<T> : IPostAddBase<T>
    {
    }
}
