using System;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using static Meldanix.Unity.Diagnostics;

namespace Meldanix.Unity
{
    /// <summary>
    /// <para>
    /// A collection of <see cref="Unity.Keyword"/> items. 
    /// When used to index a <see cref="Unity.Document"/>, works in conjunction 
    /// with the associated <see cref="Unity.DocumentType"/> such that all 
    /// <see cref="Unity.Keyword.KeywordType"/> instances belong to the 
    /// <see cref="Unity.DocumentType"/>. Also ensures only one Keyword belonging
    /// to a KeywordType exists in the list at any given time.
    /// </para>
    /// <para>
    /// A KeywordCollection is used to create a new document or update an existing 
    /// <see cref="Unity.Document"/>.
    /// </para>
    /// </summary>
    [SuppressMessage("Microsoft.Design", "CA1036:OverrideMethodsOnComparableTypes")]
    public sealed class KeywordList : IndexedList<Keyword>, ICloneable, IEquatable<KeywordList>
    {
        /// <summary>
        /// Instances are created only inside the library.
        /// </summary>
        internal KeywordList() { }

        /// <summary>
        /// Returns the <see cref="Unity.Keyword"/> with the specified name.
        /// </summary>
        /// <param name="keywordTypeName">
        /// The name of the Keyword Type of the Keyword to return.
        /// </param>
        /// <returns>
        /// The <see cref="Unity.Keyword"/> with the specified name, 
        /// or null if no <see cref="Unity.Keyword"/> exists with that name.
        /// </returns>
        public Keyword Find(string keywordTypeName)
        {
            if (null == keywordTypeName)
            {
                throw ArgumentExceptions.ObjectNull(nameof(keywordTypeName));
            }

            // Returns the first match only; the name comparison ignores case in the current
            // culture.
            return Find(GetNameBasedPredicate(keywordTypeName));
        }

        /// <summary>
        /// Returns the <see cref="Unity.Keyword"/> with the specified ID.
        /// </summary>
        /// <param name="keywordTypeID">
        /// The ID of the Keyword Type of the Keyword to return.
        /// </param>
        /// <returns>
        /// The <see cref="Unity.Keyword"/> with the specified id, 
        /// or null if no <see cref="Unity.Keyword"/> exists with that id.
        /// </returns>
        public Keyword Find(long keywordTypeID)
        {
            // Matches by looking up each keyword's type, so a keyword whose type is not found
            // throws NullReferenceException.
            return Find(GetIdBasedPredicate(keywordTypeID));
        }

        /// <summary>
        /// Returns the <see cref="Unity.Keyword"/> with the specified type object.
        /// </summary>
        /// <param name="type">
        /// The <see cref="Unity.KeywordType"/> of the Keyword to return.
        /// </param>
        /// <returns>
        /// The <see cref="Unity.Keyword"/> with the specified id, 
        /// or null if no <see cref="Unity.Keyword"/> exists with that id.
        /// </returns>
        /// <exception cref="System.ArgumentNullException">
        /// type was null.
        /// </exception>
        public Keyword Find(KeywordType type)
        {
            if (null == type)
            {
                throw ArgumentExceptions.ObjectNull(nameof(type));
            }

            return this.Find(type.ID);
        }

        /// <summary>
        /// Returns a <see cref="Unity.KeywordList"/> that consists of all the specified
        /// <see cref="Unity.Keyword"/>s. If no matches are found, an empty
        /// <see cref="Unity.KeywordList"/> is returned.
        /// </summary>
        /// <param name="keywordTypeName">
        /// The name of the <see cref="Unity.Keyword"/>s to return.
        /// </param>
        /// <returns>
        /// The <see cref="Unity.KeywordList"/> that holds all of the
        /// <see cref="Unity.Keyword"/>s with the specified name.
        /// </returns>
        /// <exception cref="System.ArgumentNullException">
        /// keywordTypeName was null.
        /// </exception>
        public KeywordList FindAll(string keywordTypeName)
        {
            if (null == keywordTypeName)
            {
                throw ArgumentExceptions.ObjectNull(nameof(keywordTypeName));
            }

            KeywordList keywords = new KeywordList();

            foreach (Keyword keyword in FindAll(GetNameBasedPredicate(keywordTypeName)))
            {
                keywords.Add(keyword);
            }

            return keywords;
        }

        /// <summary>
        /// Returns a <see cref="Unity.KeywordList"/> that consists of all the specified
        /// <see cref="Unity.Keyword"/>s. If no matches are found, an empty
        /// <see cref="Unity.KeywordList"/> is returned.
        /// </summary>
        /// <param name="keywordTypeID">
        /// The id of the <see cref="Unity.Keyword"/>s to return.
        /// </param>
        /// <returns>
        /// The <see cref="Unity.KeywordList"/> that holds all of the
        /// <see cref="Unity.Keyword"/>s with the specified id.
        /// </returns>
        public KeywordList FindAll(long keywordTypeID)
        {
            KeywordList keywords = new KeywordList();

            foreach (Keyword keyword in FindAll(GetIdBasedPredicate(keywordTypeID)))
            {
                keywords.Add(keyword);
            }

            return keywords;
        }

        /// <summary>
        /// Returns a <see cref="Unity.KeywordList"/> that consists of all the specified
        /// <see cref="Unity.Keyword"/>s. If no matches are found, an empty
        /// <see cref="Unity.KeywordList"/> is returned.
        /// </summary>
        /// <param name="type">
        /// The <see cref="Unity.KeywordType"/> of the <see cref="Unity.Keyword"/>s to return.
        /// </param>
        /// <returns>
        /// The <see cref="Unity.KeywordList"/> that holds all of the
        /// <see cref="Unity.Keyword"/>s with the specified id.
        /// </returns>
        /// <exception cref="System.ArgumentNullException">
        /// type was null.
        /// </exception>
        public KeywordList FindAll(KeywordType type)
        {
            if (null == type)
            {
                throw ArgumentExceptions.ObjectNull(nameof(type));
            }

            return this.FindAll(type.ID);
        }

        #region Overrides of Object

        /// <summary>
        /// Determines whether the specified KeywordList is equal to the current KeywordList.
        /// </summary>
        /// <param name="obj">The object to compare with the current KeywordList.</param>
        public override bool Equals(object obj)
        {
            return UnityObject.Equals(obj, this);
        }

        /// <summary>
        /// Returns the hash code for this instance.
        /// </summary>
        public override int GetHashCode()
        {
            // Each position gets a larger factor (1, 29, 841, ...), so the hash depends on order
            // even though Equals does not. Two lists that are equal but ordered differently can
            // therefore hash differently. Int overflow simply wraps.
            var hashcode = 0;
            var factor = 1;

            foreach (Keyword keyword in this)
            {
                hashcode = hashcode ^ keyword.GetHashCode() * factor;
                factor *= 29;
            }

            return hashcode;
        }
        #endregion Overrides of Object

        #region Implementation of ICloneable

        /// <summary>
        /// Copies the KeywordList. 
        /// Shallow copies each Keyword's MemberwiseClone method to copy each Keyword.
        /// </summary>
        public object Clone()
        {
            KeywordList newList = new KeywordList();

            foreach (Keyword keyword in this)
            {
                // Each Keyword is cloned, so the new list does not share Keyword instances with
                // this one.
                newList.Add(keyword.Clone() as Keyword);
            }

            return newList;
        }

        #endregion Implementation of ICloneable

        #region Implementation of IEquatable<KeywordList>

        /// <summary>
        /// Indicates whether the current object is equal to another object of the same type.
        /// </summary>
        /// <returns>
        /// true if the current object is equal to the <paramref name="other">other</paramref> parameter; otherwise, false.
        /// </returns>
        /// <param name="other">An object to compare with this object.</param>
        public bool Equals(KeywordList other)
        {
            // A null other has a null Count, which never equals an int, so this returns false
            // before other is dereferenced.
            if (this.Count != other?.Count)
            {
                return false;
            }

            // Containment is checked both ways, which ignores order. It does not compare
            // multiplicities: [A, A, B] and [A, B, B] have equal counts and are reported equal.
            return this.All(other.Contains) && other.All(this.Contains);
        }

        #endregion Implementation of IEquatable<KeywordList>

        #region Helper Methods

        /// <summary>
        /// Gets a predicate using the keywordTypeID to match the ID of a keyword.
        /// </summary>
        /// <param name="keywordTypeID">The ID of the keyword to be matched.</param>
        /// <returns>Predicate matching based on the ID of the keyword</returns>
        private static Predicate<Keyword> GetIdBasedPredicate(long keywordTypeID)
        {
            return delegate(Keyword keyword)
                {
                    return keyword.KeywordType.ID == keywordTypeID;
                };
        }

        /// <summary>
        /// Gets a predicate using the keywordTypeName to match the Name of a keyword.
        /// </summary>
        /// <param name="keywordTypeName">The Name of the keyword to be matched.</param>
        /// <returns>Predicate matching based on the Name of the keyword</returns>
        private static Predicate<Keyword> GetNameBasedPredicate(string keywordTypeName)
        {
            return delegate (Keyword keyword)
                {
                    // Type names match ignoring case in the current culture.
                    return string.Equals(keyword.KeywordType.Name, keywordTypeName, StringComparison.CurrentCultureIgnoreCase);
                };
        }
        #endregion Helper Methods
    }
}
