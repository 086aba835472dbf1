namespace Meldanix.Disconnected.Core
{
    /// <summary>
    /// Marks a disconnected object whose rows <see cref="DataContexts.OnBaseDataContext.GetCollection{T}"/>
    /// may load once and keep in the data context's shared cache.
    /// </summary>
    public interface ICacheable
    {
    }
}
