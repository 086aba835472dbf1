namespace Meldanix.Scanning.Pipeline
{
    /// <summary>
    /// A filter whose outputs are of its input's type.
    /// </summary>
    public interface IFilter<T> : IFilter<T, T>
    {
    }
}
