namespace Meldanix
{
    /// <summary>
    /// A list of core objects handed to the client as a read-only enumeration.
    /// </summary>
    public interface IEnumerableAsReadOnlyCoreObject<T> : System.Collections.Generic.IEnumerable<T>
    {
    }
}
