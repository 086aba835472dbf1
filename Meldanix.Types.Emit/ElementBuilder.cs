using Meldanix.Public;
using Meldanix.Public.Generic;
using System;
using System.Collections.Generic;

namespace Meldanix.Types.Emit
{
    /// <summary>
    /// Typed wrapper over a shared IElementBuilder. Every conversion first checks the builder's
    /// direction and throws ArgumentException if that direction is not allowed.
    /// </summary>
    public class ElementBuilder<T>: IEquatable<ElementBuilder<T>>
    {
        private IElementBuilder _builder;

        internal ElementBuilder(IElementBuilder builder)
        {
            _builder = builder;
        }

        /// <summary>
        /// Copies a set of elements and exports it into an <see cref="ElementList"/>.
        /// </summary>
        /// <param name="list">The items to convert into an ElementList.</param>
        /// <returns>An ElementList with all of the items converted.</returns>
        public ElementList CreateElementList(params T[] list)
        {
            // The cast selects the IList<T> overload instead of calling this one again.
            return CreateElementList((IList<T>)list);
        }

        /// <summary>
        /// Copies a set of elements and exports it into an <see cref="ElementList"/>.
        /// </summary>
        /// <param name="list">The items to convert into an ElementList.</param>
        /// <returns>An ElementList with all of the items converted.</returns>
        public ElementList CreateElementList(IList<T> list)
        {
            // Checked before the loop so that an empty list still throws for a deserialize-only
            // builder.
            verifySerializable();

            ElementList elList = new ElementList();

            foreach (T item in list)
            {
                Element i = CreateElement(item);
                // The list takes its CollectionType from the first converted element with a
                // non-empty name. Later names are not compared with it.
                if (string.IsNullOrEmpty(elList.CollectionType))
                { elList.CollectionType = i.Name; }

                elList.AddFast(i);
            }

            return elList;
        }

        /// <summary>
        /// Converts a series of elements into a list of T.
        /// </summary>
        /// <param name="elementList">A series of Elements to convert into a list.</param>
        /// <returns>A list of type T that was deserialized from the incoming element list.</returns>
        public List<T> CreateFromElementList(params Element[] elementList)
        {
            return CreateFromElementList<List<T>>(elementList);
        }

        /// <summary>
        /// Converts a series of elements into a list of T.
        /// </summary>
        /// <param name="elementList">A series of Elements to convert into a list.</param>
        /// <returns>A list of type T that was deserialized from the incoming element list.</returns>
        public List<T> CreateFromElementList(ElementList elementList)
        {
            return CreateFromElementList<List<T>>(elementList);
        }

        /// <summary>
        /// Converts a series of elements into a list of T.
        /// </summary>
        /// <typeparam name="TList">The type of list to return.</typeparam>
        /// <param name="elementList">A series of Elements to convert into a list.</param>
        /// <returns>A list of type T that was deserialized from the incoming element list.</returns>
        public TList CreateFromElementList<TList>(params Element[] elementList) where TList : IList<T>, new()
        {
            // Checked before the loop so that empty input still throws for a serialize-only
            // builder.
            verifyDeserializable();

            TList list = new TList();

            foreach (Element item in elementList)
            {
                T t = CreateFromElement(item);
                list.Add(t);
            }

            return list;
        }

        /// <summary>
        /// Converts a series of elements into a list of T.
        /// </summary>
        /// <typeparam name="TList">The type of list to return.</typeparam>
        /// <param name="elementList">A series of Elements to convert into a list.</param>
        /// <returns>A list of type T that was deserialized from the incoming element list.</returns>
        public TList CreateFromElementList<TList>(ElementList elementList) where TList : IList<T>, new()
        {
            verifyDeserializable();

            TList list = new TList();

            foreach (Element item in elementList)
            {
                T t = CreateFromElement(item);
                list.Add(t);
            }

            return list;
        }

        public Element CreateElement(T item)
        {
            Element elem = new Element();
            CreateElement(elem, item);
            return elem;
        }

        public void CreateElement(Element element, T item)
        {
            verifySerializable();
            _builder.CreateElement(element, item);
        }

        /// <summary>
        /// For types that implement the element interfaces the builder throws NotSupportedException
        /// here. Such builders can only fill an existing item through the overload below.
        /// </summary>
        public T CreateFromElement(Element element)
        {
            verifyDeserializable();
            return (T)_builder.CreateFromElement(element);
        }
        public void CreateFromElement(Element element, T item)
        {
            verifyDeserializable();
            _builder.CreateFromElement(element, item);
        }

        private void verifySerializable()
        {
            // Both and SerializeOnly pass; only DeserializeOnly is rejected.
            if (_builder.ElementSerialization == ElementSerialization.DeserializeOnly)
            {
                throw new ArgumentException("ElementBuilder for type " + typeof(T).ToString() + " does not Serialize.");
            }
        }

        private void verifyDeserializable()
        {
            // Both and DeserializeOnly pass; only SerializeOnly is rejected.
            if (_builder.ElementSerialization == ElementSerialization.SerializeOnly)
            {
                throw new ArgumentException("ElementBuilder for type " + typeof(T).ToString() + " does not Deserialize.");
            }
        }

        /// <summary>
        /// Equality depends only on the wrapped builder. Wrappers returned by separate factory
        /// calls around the same cached builder therefore compare equal.
        /// </summary>
        public override bool Equals(object obj)
        {
            ElementBuilder<T> other = obj as ElementBuilder<T>;
            if ((object)other == null)
                return false;
            return this._builder.Equals(other._builder);
        }

        public override int GetHashCode()
        {
            return _builder.GetHashCode();
        }

        public static bool operator ==(ElementBuilder<T> a, ElementBuilder<T> b)
        {
            // Casting to object compares references and keeps these checks from calling this
            // operator again.
            if ((object)a == (object)b)
                return true;

            if ((object)a == null || (object)b == null)
                return false;

            return a.Equals(b);
        }

        public static bool operator !=(ElementBuilder<T> a, ElementBuilder<T> b)
        {
            return !(a == b);
        }

        public bool Equals(ElementBuilder<T> other)
        {
            if ((object)other == null)
                return false;
            return _builder.Equals(other._builder);
        }
    }
}
