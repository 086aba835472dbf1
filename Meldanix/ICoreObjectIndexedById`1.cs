namespace Meldanix
{
    /// <summary>
    /// A core object indexed by an ID of type T (the platter objects use long).
    /// </summary>
    public interface ICoreObjectIndexedById<T>
    {
        T ID { get; }
    }
}
