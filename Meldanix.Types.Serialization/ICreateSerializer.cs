/*
 * Fluent step that builds an ElementSerializer for T.
 */
namespace Meldanix.Types.Serialization
{
    public interface ICreateSerializer<T>
    {
        ElementSerializer<T> CreateSerializer();
    }
}
