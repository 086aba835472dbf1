/*
 * Fluent step that registers a named delegate to apply a value to the item. The value comes as a
 * nullable struct, a string, an Element or an ElementList, and each form has an overload that also
 * takes an Object.
 */
using System;

namespace Meldanix.Types.Serialization
{
    public interface ISetFromValue<T>
    {
        /// <summary>
        /// Tvalue? is Nullable&lt;Tvalue&gt;, so the delegate can receive null.
        /// </summary>
        IPostSetFromValue<T> SetFromValue<Tvalue>( String name, Action<T, Tvalue?> del ) where Tvalue : struct;
        IPostSetFromValue<T> SetFromValue<Tvalue>( String name, Action<T, Tvalue?, Object> del ) where Tvalue : struct;
        IPostSetFromValue<T> SetFromValue( String name, Action<T, String> del );
        IPostSetFromValue<T> SetFromValue( String name, Action<T, String, Object> del );
        IPostSetFromValue<T> SetFromValue( String name, Action<T, Element> del );
        IPostSetFromValue<T> SetFromValue( String name, Action<T, Element, Object> del );
        IPostSetFromValue<T> SetFromValue( String name, Action<T, ElementList> del );
        IPostSetFromValue<T> SetFromValue( String name, Action<T, ElementList, Object> del );
    }
}
