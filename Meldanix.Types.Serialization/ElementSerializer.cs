/*
 * Converts instances of T into Element values, and sequences of them into an ElementList, by
 * passing every item to the one IElementBuilder given at construction. CreateElement overloads
 * either allocate a new Element or fill one the caller supplies, then let the builder populate it
 * with the item and optional state. Equality, hashing and TypeCode follow the builder.
 */
using System;
using System.Collections.Generic;
using Meldanix.Public;

namespace Meldanix.Types.Serialization
{
    public class ElementSerializer<T> : IElementSerializer, IEquatable<ElementSerializer<T>>
    {
        internal ElementSerializer(IElementBuilder builder)
        {
            ElementBuilder = builder;
        }

        public IElementBuilder ElementBuilder { get; private set; }

        /// <summary>
        /// Forwards the array with null state and no filter.
        /// </summary>
        public ElementList CreateElementList(params T[] list)
        {
            return CreateElementList(list, null);
        }

        public ElementList CreateElementList(IEnumerable<T> list)
        {
            return CreateElementList(list, null, null);
        }

        public ElementList CreateElementList(IEnumerable<T> list, object state)
        {
            return CreateElementList(list, state, null);
        }

        /// <summary>
        /// A null predicate accepts every item; rejected items are skipped. The list is created
        /// from the Name of the first accepted element: for items a, b, c with a rejected, the name
        /// comes from b's element. If nothing is accepted, including empty input, an unnamed
        /// ElementList is returned rather than null.
        /// </summary>
        public ElementList CreateElementList(IEnumerable<T> list, object state, Predicate<T> predicate)
        {
            ElementList elementList = null;
            foreach (var item in list)
            {
                if ((predicate == null) || (predicate(item)))
                {
                    var element = CreateElement(item, state);
                    if (elementList == null)
                    {
                        elementList = new ElementList(element.Name);
                    }
                    elementList.Add(element);
                }
            }
            if (elementList == null)
            {
                elementList = new ElementList();
            }
            return elementList;
        }

        public Element CreateElement(T item)
        {
            // The builder fills this fresh element with null state before it is returned.
            Element element = new Element();
            CreateElement(element, item, null);
            return element;

        }

        public Element CreateElement(T item, object state)
        {
            Element element = new Element();
            CreateElement(element, item, state);
            return element;
        }

        public void CreateElement(Element element, T item)
        {
            // Same as the overload below with null state.
            ElementBuilder.CreateElement(element, item, null);
        }

        public void CreateElement(Element element, T item, object state)
        {
            ElementBuilder.CreateElement(element, item, state);
        }

        public override bool Equals(object obj)
        {
            ElementSerializer<T> other = obj as ElementSerializer<T>;
            // Equal builders make equal serializers; GetHashCode uses the same builder to stay
            // consistent.
            return (object)other != null && ElementBuilder.Equals(other.ElementBuilder);
        }

        public override int GetHashCode()
        {
            return ElementBuilder.GetHashCode();
        }

        public static bool operator ==(ElementSerializer<T> a, ElementSerializer<T> b)
        {
            // Casting one side to object makes this a reference comparison, so this operator does
            // not call itself; two nulls compare equal.
            if (a == (object)b)
            {
                return true;
            }
            // Only one side can be null here, so they differ.
            if (a == (object)null || b == (object)null)
            {
                return false;
            }
            return a.Equals(b);
        }

        public static bool operator !=(ElementSerializer<T> a, ElementSerializer<T> b)
        {
            return !(a == b);
        }

        public bool Equals(ElementSerializer<T> other)
        {
            return (object)other != null && ElementBuilder.Equals(other.ElementBuilder);
        }

        public SerializerKey TypeCode
        {
            // Each read builds a new key from the builder's HashCode.
            get { return new SerializerKey(ElementBuilder.HashCode); }
        }
    }
}
