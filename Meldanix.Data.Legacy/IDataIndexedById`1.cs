namespace Meldanix.Data.Legacy
{
    /// <summary>
    /// A data object indexed by an ID of type T (the platter objects use long).
    /// </summary>
    public interface IDataIndexedById<T>
    {
        T ID { get; }
    }
}
