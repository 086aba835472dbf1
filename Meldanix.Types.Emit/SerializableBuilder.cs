/*
 * Adapts types implementing IElementSerializable or IElementDeserializable to IElementBuilder by
 * handing the element to the item's own Serialize or Deserialize method. The factory sets the
 * direction from which of the two interfaces the type implements, and each call checks it before
 * touching the item.
 */
using System;

namespace Meldanix.Types.Emit
{
    internal class SerializableBuilder : IElementBuilder
    {
        private ElementSerialization _direction;

        internal SerializableBuilder(ElementSerialization direction)
        {
            _direction = direction;
        }
        
        public void CreateElement(Element element, object item)
        {
            if (_direction == ElementSerialization.DeserializeOnly)
            {
                throw new InvalidOperationException("Invalid Element Serialization: " + _direction.ToString());
            }

            //This way we get to call Native IElementSerializable interface methods.
            IElementSerializable elSer = item as IElementSerializable;

            // A null item, or one without the interface, throws here rather than failing with a
            // null reference below.
            if (!(item is IElementSerializable))
                throw new InvalidOperationException();

            elSer.Serialize(element);
        }

        public void CreateFromElement(Element element, object item)
        {
            if (_direction == ElementSerialization.SerializeOnly)
            {
                throw new InvalidOperationException("Invalid Element Serialization: " + _direction.ToString());
            }

            //This way we get to call native IElementDeserializable interface methods.
            IElementDeserializable elDeser = item as IElementDeserializable;

            if (!(item is IElementDeserializable))
                throw new InvalidOperationException();

            elDeser.Deserialize(element);
        }

        public object CreateFromElement(Element element)
        {
            // These builders only fill existing items, so ElementBuilder's one-argument
            // CreateFromElement always fails for such types.
            throw new NotSupportedException();
        }

        public ElementSerialization ElementSerialization
        {
            get { return _direction; }
        }
    }
}
