/*
 * Writes an item into an Element, fills an existing item from one, or creates a new item, and
 * reports its direction.
 */
using System;

namespace Meldanix.Types.Emit
{
    internal interface IElementBuilder
    {
        void CreateElement( Element element, Object item );

        void CreateFromElement( Element element, Object item );

        Object CreateFromElement( Element element );

        ElementSerialization ElementSerialization { get; }
    }
}
