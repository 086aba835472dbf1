namespace Meldanix.ServiceModel
{
    /// <summary>
    /// Writes and reads a stream of <typeparamref name="T"/> objects.
    /// </summary>
    public interface ICodec<T> : IEncoder<T>, IDecoder<T>
    {
    }
}
