/*
 * Holds the flattened, non-empty list of simple values (strings or value types) used for a SQL IN
 * clause. Every constructor input passes through addToCollection, which rejects null and DBNull
 * and accepts simple values. It also flattens at most one nested InClauseList or enumerable, which
 * must be the last element. Lists above 512 items log a warning and lists above 1000 log an error,
 * but both are still built. Equality and hashing compare the items in order, so two lists are
 * equal only when they hold the same values in the same sequence.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using Meldanix.Data.Utils;

namespace Meldanix.Data
{
    public sealed class InClauseList : IEnumerable, IEnumerable<object>, IEquatable<InClauseList>
    {
        /// <summary>
        /// Above DEFAULT_COLLECTION_SIZE items the constructor logs a warning, and above
        /// MAX_COLLECTION_SIZE it logs an error that names the Oracle limit. Neither threshold
        /// throws.
        /// </summary>
        public const int DEFAULT_COLLECTION_SIZE = 512;

        const int MAX_COLLECTION_SIZE = 1000;

        /// <summary>
        /// This is built with the private constructor, so unlike lists from the public constructors
        /// it is empty.
        /// </summary>
        internal static readonly InClauseList ParameterPlaceHolder 
            = new InClauseList();

        private List<object> _collection;

        /// <summary>
        /// An InClauseList argument has its item list reused rather than copied, so both instances
        /// share one list. Any other argument goes through checkTypeAndCreate and so must be
        /// enumerable.
        /// </summary>
        [Obsolete("Use InClauseList(ICollection collection) or InClauseList(IEnumerable enumerable)")]
        public InClauseList(object listObj)
        {
            InClauseList inClauseList = listObj as InClauseList;
            if (inClauseList == null)
            {
                inClauseList = checkTypeAndCreate(listObj);
            }
            _collection = inClauseList._collection;
        }

        private InClauseList()
        {
            _collection = new List<object>();
        }

        public InClauseList(ICollection collection)
            : this((IEnumerable)collection)
        {
        }

        /// <summary>
        /// Example: 600 items log only the warning, while 1200 items log both the warning and the
        /// error, each with the current stack trace. Input with no items throws ArgumentException,
        /// but only after it has been enumerated.
        /// </summary>
        public InClauseList(IEnumerable enumerable)
        {
            Guard.VerifyArgumentNotNull(enumerable);
            this.addToCollection(enumerable);
            if (_collection.Count > 0)
            {
                if (_collection.Count > DEFAULT_COLLECTION_SIZE)
                {
                    StackTrace stackTrace = new StackTrace();
                    Logger.Instance.LogWarning(
                        StringFormatter.Invariant("InClause collection surpasses the recommended ({0}) number of items: {1}{2}",
                            new object[] { DEFAULT_COLLECTION_SIZE, Environment.NewLine, stackTrace.ToString() }));
                }
                if (_collection.Count > MAX_COLLECTION_SIZE)
                {
                    StackTrace stackTrace = new StackTrace();
                    string message = StringFormatter.Invariant(
                        "InClause collection surpasses the maximum ({0}) number of items in Oracle, an error may occur during SQL execution: {1}{2}",
                        new object[] { MAX_COLLECTION_SIZE, Environment.NewLine, stackTrace.ToString() });
                    Logger.Instance.LogError(message);
                }
            }
            else
            {
                throw new ArgumentException("IN clause must have at least one value");
            }
        }

        /// <summary>
        /// Yields the items in insertion order. The generic GetEnumerator below does the same.
        /// </summary>
        public IEnumerator GetEnumerator()
        {
            if (_collection != null)
            {
                foreach (object item in _collection)
                {
                    yield return item;
                }
            }
        }

        /// <summary>
        /// Builds _collection from the input in order. Strings count as simple values because
        /// ValidateSimpleType is checked before IEnumerable, so "abc" stays one item. Once a nested
        /// InClauseList or enumerable has been flattened, any further element throws: {1,
        /// new[]{2,3}} gives 1, 2, 3, but {new[]{2,3}, 1} throws.
        /// </summary>
        private void addToCollection(IEnumerable list)
        {
            bool parameterPlaceholderUsed = false;
            _collection = new List<object>();
            foreach (object o in list)
            {
                if (o == null || o is System.DBNull)
                {
                    throw new ArgumentException("A column value cannot be equal to null; see operator 'Is.Null' if this was the intention.");
                }
                else if (parameterPlaceholderUsed)
                {
                    throw new ArgumentException("The IN Clause supports arguments of Type InClauseList or a collection/enumerable of simple types");
                }
                else if (o is InClauseList)
                {
                    parameterPlaceholderUsed = true;
                    _collection.AddRange(((InClauseList)o)._collection);
                }
                else if (ValidateSimpleType(o))
                {
                    _collection.Add(o);
                }
                else if (o is IEnumerable)
                {
                    parameterPlaceholderUsed = true;
                    // Items of a nested enumerable must themselves be simple, so a further level
                    // of nesting throws.
                    foreach (object obj in (o as IEnumerable))
                    {
                        Type t = obj.GetType();
                        if (ValidateSimpleType(obj))
                        {
                            _collection.Add(obj);
                        }
                        else
                        {
                            throw new ArgumentException("The IN Clause supports arguments of Type InClauseList or a collection/enumerable of simple types");
                        }
                    }
                }
                else
                {
                    throw new ArgumentException("The IN Clause supports arguments of Type InClauseList or a collection/enumerable of simple types");
                }
            }
        }

        /// <summary>
        /// Validates the simple type.
        /// </summary>
        /// <param name="item">A string or value type.</param>
        internal static bool ValidateSimpleType(object item)
        {
            // The item must not be null, since GetType is called on it. Any value type passes,
            // including enums and structs such as DateTime or Guid; reference types other than
            // string fail.
            Type tItem = item.GetType();

            return tItem == typeof(string) || tItem.IsValueType;
        }

        /// <summary>
        /// A string argument is enumerable, so it would become a list of its characters.
        /// </summary>
        private static InClauseList checkTypeAndCreate(Object listObj)
        {
            IEnumerable list = listObj as IEnumerable;
            if (list != null)
            {
                return new InClauseList(list);
            }
            else
            {
                throw new FormatException("IN clause values are in the incorrect format");
            }
        }

        /// <summary>
        /// Try to create an <code>InClauseList</code> from a collection of Objects containing an element of type <code>InClauseList</code>
        /// or value types.
        /// 
        /// The dynamic that enters should have elements of type InClauseList OR of valuetypes, so the must be one or the other
        /// not a combination
        /// </summary>
        /// <param name="argumentValues">An IEnumerable collection.</param>
        /// <returns>An <code>InClauseList</code> object.</returns>
        internal static InClauseList TryCreateInClauseList(IEnumerable argumentValues)
        {
            // Only the first element is inspected. If it is an InClauseList, it is returned as-is
            // and the remaining elements are ignored. Otherwise the constructor enumerates the
            // whole collection again from the start, so argumentValues must support repeated
            // enumeration.
            Guard.VerifyArgumentNotNull(argumentValues, nameof(argumentValues));
            IEnumerator enumerator = argumentValues.GetEnumerator();
            if (enumerator.MoveNext())
            {
                InClauseList inClauseList = enumerator.Current as InClauseList;
                if (inClauseList != null)
                {
                    return inClauseList;
                }
                else
                {
                    return checkTypeAndCreate(argumentValues);
                }
            }
            else
            {
                throw new ArgumentException("IN Clause argument collection contains no elements.");
            }
        }

        #region IEnumerable<T> Interface
        IEnumerator<object> IEnumerable<object>.GetEnumerator()
        {
            if (_collection != null)
            {
                foreach (object item in _collection)
                {
                    yield return item;
                }
            }
        }
        #endregion IEnumerable<T> Interface

        #region IEquatable <T> Interface
        /// <param name="other"></param>
        public bool Equals(InClauseList other)
        {
            // Two lists are equal when they hold the same number of items and each pair at the
            // same position matches by object.Equals. The == below is a reference comparison,
            // since the class declares no operator. Boxed values of different types differ, e.g.
            // int 1 and long 1.
            if (other != null)
            {
                if (this == other)
                {
                    return true;
                }
                if (this._collection.Count == other._collection.Count)
                {
                    for (int i = 0; i < this._collection.Count; i++)
                    {
                        if (!object.Equals(this._collection[i], other._collection[i]))
                        {
                            return false;
                        }
                    }
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Determines whether the specified <see cref="object"/> is equal to the current <see cref="object"/>.
        /// </summary>
        /// <param name="obj">An <see cref="object"/> to compare with this instance.</param>
        /// <returns>True if specified object is equal to this instance; otherwise, False.</returns>
        public override bool Equals(object obj)
        {
            // An argument that is not an InClauseList becomes null through as, and the typed
            // Equals returns false for null.
            InClauseList inClauseListObj = obj as InClauseList;
            return obj != null && this.Equals(inClauseListObj);
        }

        /// <summary>
        /// Returns the hash code for this instance.
        /// </summary>
        /// <returns>A 32-bit signed integer that is the hash code for this instance.</returns>
        public override int GetHashCode()
        {
            // Folds each item's hash code in order, multiplying and then XOR-ing, so order matters
            // just as in Equals. An empty list hashes to the offset basis, and unchecked lets the
            // products wrap around. Items are never null here, because addToCollection rejects
            // null.
            const int hashCodeOffsetBasis = unchecked((int)2166136261);
            const int prime = 16777619;

            // FNV-1 style hash
            unchecked
            {
                int hashCode = hashCodeOffsetBasis;

                foreach (object item in _collection)
                {
                    // bitwise xor
                    hashCode = (hashCode * prime) ^ (item.GetHashCode());
                }

                return hashCode;
            }
        }
        #endregion
    }
}
