/*
 * Fluent step that takes a new name and returns the next step.
 */
namespace Meldanix.Types.Serialization
{
    public interface IFromValue<T>
    {
        IPostFromValue<T> FromValue( string newName );
    }
}
