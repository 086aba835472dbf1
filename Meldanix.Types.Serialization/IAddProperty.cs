/*
 * Fluent step that names a property to add and returns the next step.
 */
using System;

namespace Meldanix.Types.Serialization
{
    public interface IAddProperty<T>
    {
        IPostAddProperty<T> AddProperty( String property );
    }
}
