/*
 * Fluent step that supplies an IElementSerializer as the custom serializer.
 */
namespace Meldanix.Types.Serialization
{
    public interface IUseCustomSerializer<T>
    {
        IPostUseCustomSerializer<T> WithCustomSerializer( IElementSerializer serializer );
    }
}
