/*
 * Fluent step that names a property to set and returns the next step.
 */
namespace Meldanix.Types.Serialization
{
    public interface ISetProperty<T>
    {
        IPostSetProperty<T> SetProperty( string property );
    }
}
