/*
 * Fluent step that renames a property and returns the next step.
 */
namespace Meldanix.Types.Serialization
{
    public interface IRenameProperty<T>
    {
        IPostRenameProperty<T> RenameTo( string newName );
    }
}
