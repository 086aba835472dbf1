/*
 * Fluent step that supplies an IElementSerializer as the custom deserializer.
 */
namespace Meldanix.Types.Serialization
{
    public interface IUseCustomDeserializer<T>
    {
        IPostUseCustomDeserializer<T> WithCustomDeserializer( IElementSerializer serializer );
    }
}
