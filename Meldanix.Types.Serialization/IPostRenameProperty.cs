namespace Meldanix.Types.Serialization
{
    /// <summary>
    /// Follows RenameTo: the renamed property can still be given a custom serializer.
    /// </summary>
    public interface IPostRenameProperty<T> : IPostAddBase<T>, IUseCustomSerializer<T>
    {
    }
}
