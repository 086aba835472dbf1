/*
 * Every conversion method also takes a caller-supplied state object. Builders also expose their
 * direction and an integer hash code.
 */
using System;

namespace Meldanix.Types.Serialization
{
    public interface IElementBuilder
    {
        void CreateElement( Element element, Object item, Object state );

        void CreateFromElement( Element element, Object item, Object state );

        Object CreateFromElement( Element element, Object state );

        ElementSerialization ElementSerialization { get; }

        int HashCode { get; }
    }
}
