/*
 * Turns an IElementList into deserialized objects; the list must be an ElementList, or the cast
 * throws InvalidCastException.
 */
using System.Collections.Generic;
using Meldanix.Types.Serialization;
using Meldanix.Public;

namespace Meldanix.Types
{
    public static class UtilityExtensionMethods
    {
        public static IEnumerable<T> DeserializeWith<T>( this IElementList elementList, ElementDeserializer<T> deserializer )
        {
            var eler = (ElementList)elementList;
            return deserializer.CreateFromElementList( eler );
        }
    }
}
