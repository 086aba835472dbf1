namespace Meldanix.Types.Serialization
{
    /// <summary>
    /// Follows AddProperty: the property can still be renamed or given a custom serializer.
    /// </summary>
    public interface IPostAddProperty<T> : IPostAddBase<T>, IRenameProperty<T>, IUseCustomSerializer<T>
    {
    }
}
