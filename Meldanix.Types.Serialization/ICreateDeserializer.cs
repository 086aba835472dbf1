/*
 * Fluent step that builds an ElementDeserializer for T.
 */
namespace Meldanix.Types.Serialization
{
    public interface ICreateDeserializer<T>
    {
        ElementDeserializer<T> CreateDeserializer();
    }
}
