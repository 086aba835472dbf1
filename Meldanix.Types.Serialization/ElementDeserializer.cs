/*
 * Turns Element values back into instances of T by passing every conversion to the one
 * IElementBuilder given at construction. The list methods create a fresh list, convert each
 * element in order and append it, so output order matches input order. Equality, hashing and
 * TypeCode all follow the builder.
 */
using System;
using System.Collections.Generic;
using Meldanix.Types.Serialization;
using Meldanix.Public;
using Meldanix.Public.Generic;

namespace Meldanix.Types.Serialization
{
    public class ElementDeserializer<T> : IElementSerializer, IEquatable<ElementDeserializer<T>>
    {
        /// <summary>
        /// Internal, so only code in this assembly can create one; the builder is stored as given
        /// and used by every conversion below.
        /// </summary>
        internal ElementDeserializer(IElementBuilder builder)
        {
            ElementBuilder = builder;
        }

        public IElementBuilder ElementBuilder { get; private set; }

        public List<T> CreateFromElementList(params Element[] elementList)
        {
            return CreateFromElementList<List<T>>(elementList);
        }

        public List<T> CreateFromElementList(ElementList elementList)
        {
            return CreateFromElementList(elementList, null);
        }

        public List<T> CreateFromElementList(ElementList elementList, object state)
        {
            return CreateFromElementList<List<T>>(elementList, state);
        }

        /// <summary>
        /// Elements are converted without state; each result is appended in array order.
        /// </summary>
        public TList CreateFromElementList<TList>(params Element[] elementList) where TList : IList<T>, new()
        {
            TList list = new TList();
            foreach (var element in elementList)
            {
                T item = CreateFromElement(element);
                list.Add(item);
            }
            return list;
        }

        public TList CreateFromElementList<TList>(ElementList elementList) where TList : IList<T>, new()
        {
            return CreateFromElementList<TList>(elementList, null);
        }

        /// <summary>
        /// Checks the list before creating anything, so a null list fails before any conversion;
        /// every element receives the same state object.
        /// </summary>
        public TList CreateFromElementList<TList>(ElementList elementList, object state) where TList : IList<T>, new()
        {
            Guard.VerifyArgumentNotNull(elementList, "ElementList");
            TList list = new TList();
            foreach (var element in (ServiceObjectList<Element>)elementList)
            {
                T item = CreateFromElement(element, state);
                list.Add(item);
            }
            return list;
        }

        public T CreateFromElement(Element element)
        {
            // Checked here as well as in the overload it forwards to, so a null element is
            // reported before forwarding.
            Guard.VerifyArgumentNotNull(element, "Element");
            return CreateFromElement(element, null);
        }

        public T CreateFromElement(Element element, object state)
        {
            Guard.VerifyArgumentNotNull(element, "Element");
            // The builder returns an object, which is cast to T here.
            return (T)ElementBuilder.CreateFromElement(element, state);
        }

        public void CreateFromElement(Element element, T item)
        {
            Guard.VerifyArgumentNotNull(element, "Element");
            // Fills the caller's existing item instead of creating one, always with null state;
            // the builder's return value is discarded.
            ElementBuilder.CreateFromElement(element, item, null);
        }

        public override bool Equals(object obj)
        {
            ElementDeserializer<T> other = obj as ElementDeserializer<T>;
            // Two deserializers are equal when their builders are equal; GetHashCode uses the same
            // builder, so equal instances hash alike.
            return (object)other != null && ElementBuilder.Equals(other.ElementBuilder);
        }

        public override int GetHashCode()
        {
            return ElementBuilder.GetHashCode();
        }

        public static bool operator ==(ElementDeserializer<T> a, ElementDeserializer<T> b)
        {
            // Comparing against an object operand selects reference equality rather than this
            // operator, which would otherwise call itself; the same reference, including two
            // nulls, is equal.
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

        public static bool operator !=(ElementDeserializer<T> a, ElementDeserializer<T> b)
        {
            return !(a == b);
        }

        public bool Equals(ElementDeserializer<T> other)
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
