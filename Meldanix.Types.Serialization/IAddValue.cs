/*
 * Fluent step that adds a named value computed by a delegate from the item.
 */
using System;

namespace Meldanix.Types.Serialization
{
    public interface IAddValue<T>
    {
        IPostAddValue<T> AddValue<TreturnValue>( String name, Func<T,TreturnValue> del );
        /// <summary>
        /// This overload's delegate also receives an extra Object.
        /// </summary>
        IPostAddValue<T> AddValue<TreturnValue>( String name, Func<T,Object,TreturnValue> del );
    }
}
