using System;

namespace Meldanix.Unity
{
	/// <summary>
	/// An editable keyword record.
	/// </summary>
	/// <remarks>
	/// Provides methods for adding, modifying, and removing keywords.
	/// </remarks>
	public sealed class EditableKeywordRecord :
		UnityObject,
		IEquatable<EditableKeywordRecord>,
        ICloneable
	{
        /// <summary>
        /// The keyword record type associated with this keyword record.
        /// </summary>
        public KeywordRecordType KeywordRecordType
        {
            get { return KeywordRecord.KeywordRecordType; }
        }

        /// <summary>
        /// The list of keywords included in this keyword record.
        /// </summary>
        public KeywordList Keywords
        {
            get { return KeywordRecord.Keywords; }
        }

        /// <summary>
        /// This is the working copy that the Add, Remove and Update methods change. It is replaced
        /// only by Clone.
        /// </summary>
        internal KeywordRecord KeywordRecord { get; private set; }

        /// <summary>
        /// This is the untouched source record. EditableKeywordModifier uses it to find the
        /// matching existing record and to work out the diff.
        /// </summary>
        internal KeywordRecord OriginalKeywordRecord { get; }

	    internal EditableKeywordRecord( Application app, KeywordRecord record ) : base(app)
        {
            if (record == null)
            {
                throw ArgumentExceptions.ObjectNull("record");
            }

            OriginalKeywordRecord = record;
            // The edits go to a clone, so the source record keeps its original values until the
            // modifier is applied.
            KeywordRecord = (KeywordRecord)record.Clone();
        }

        /// <summary>
        /// Add keyword to keyword record.
        /// </summary>
        /// <param name="keyword">The keyword.</param>
        /// <returns>This <see cref="EditableKeywordRecord"/>.</returns>
        public EditableKeywordRecord AddKeyword( Keyword keyword )
        {
            if (keyword == null)
            {
                throw ArgumentExceptions.ObjectNull("keyword");
            }

            KeywordRecordType type = KeywordRecord.KeywordRecordType;
            // A null record type, or a record type other than single- or multi-instance, skips the
            // membership check, so any keyword is accepted.
            if (type != null)
            {
                switch (type.RecordType)
                {
                    case RecordType.MultiInstance:
                    case RecordType.SingleInstance:
                        // Rejects keywords whose type is not part of this record type. Duplicates
                        // of the same type are not rejected.
                        if (type.KeywordTypes.Find(keyword.KeywordType.ID) == null)
                        {
                            throw new InvalidOperationException("The specified keyword does not belong in this record.");
                        }
                        break;
                }
            }

            KeywordRecord.Keywords.Add(keyword);

            return this;
        }

        /// <summary>
        /// Add keyword to keyword record.  The underlying <see cref="Keyword"/> object will be created for you.
        /// </summary>
        /// <param name="keywordTypeID">The keyword type ID.</param>
        /// <param name="value">The value.</param>
        /// <returns>This <see cref="EditableKeywordRecord"/>.</returns>
        public EditableKeywordRecord AddKeyword( long keywordTypeID, string value )
        {
            // If the ID is not part of this record type, GetKeywordType throws an argument
            // exception before any keyword is created.
            return AddKeyword(GetKeywordType(keywordTypeID).CreateKeyword(value));
        }

        /// <summary>
        /// Add keyword to keyword record.  The underlying <see cref="Keyword"/> object will be created for you.
        /// </summary>
        /// <param name="keywordTypeID">The keyword type ID.</param>
        /// <param name="value">The value.</param>
        /// <returns>This <see cref="EditableKeywordRecord"/>.</returns>
        public EditableKeywordRecord AddKeyword( long keywordTypeID, decimal value )
        {
            return AddKeyword(GetKeywordType(keywordTypeID).CreateKeyword(value));
        }

        /// <summary>
        /// Add keyword to keyword record.  The underlying <see cref="Keyword"/> object will be created for you.
        /// </summary>
        /// <param name="keywordTypeID">The keyword type ID.</param>
        /// <param name="value">The value.</param>
        /// <returns>This <see cref="EditableKeywordRecord"/>.</returns>
        public EditableKeywordRecord AddKeyword( long keywordTypeID, double value )
        {
            return AddKeyword(GetKeywordType(keywordTypeID).CreateKeyword(value));
        }

        /// <summary>
        /// Add keyword to keyword record.  The underlying <see cref="Keyword"/> object will be created for you.
        /// </summary>
        /// <param name="keywordTypeID">The keyword type ID.</param>
        /// <param name="value">The value.</param>
        /// <returns>This <see cref="EditableKeywordRecord"/>.</returns>
        public EditableKeywordRecord AddKeyword( long keywordTypeID, DateTime value )
        {
            return AddKeyword(GetKeywordType(keywordTypeID).CreateKeyword(value));
        }

        /// <summary>
        /// Add keyword to keyword record.  The underlying <see cref="Keyword"/> object will be created for you.
        /// </summary>
        /// <param name="keywordTypeID">The keyword type ID.</param>
        /// <param name="value">The value.</param>
        /// <returns>This <see cref="EditableKeywordRecord"/>.</returns>
        public EditableKeywordRecord AddKeyword( long keywordTypeID, long value )
        {
            return AddKeyword(GetKeywordType(keywordTypeID).CreateKeyword(value));
        }

        /// <summary>
        /// Add keyword to keyword record.  The underlying <see cref="Keyword"/> object will be created for you.
        /// </summary>
        /// <param name="keywordTypeName">The keyword type name.</param>
        /// <param name="value">The value.</param>
        /// <returns>This <see cref="EditableKeywordRecord"/>.</returns>
        public EditableKeywordRecord AddKeyword( string keywordTypeName, string value )
        {
            // Name lookup goes through KeywordTypes.Find(string). A null name throws in
            // GetKeywordType.
            return AddKeyword(GetKeywordType(keywordTypeName).CreateKeyword(value));
        }

        /// <summary>
        /// Add keyword to keyword record.  The underlying <see cref="Keyword"/> object will be created for you.
        /// </summary>
        /// <param name="keywordTypeName">The keyword type name.</param>
        /// <param name="value">The value.</param>
        /// <returns>This <see cref="EditableKeywordRecord"/>.</returns>
        public EditableKeywordRecord AddKeyword( string keywordTypeName, decimal value )
        {
            return AddKeyword(GetKeywordType(keywordTypeName).CreateKeyword(value));
        }

        /// <summary>
        /// Add keyword to keyword record.  The underlying <see cref="Keyword"/> object will be created for you.
        /// </summary>
        /// <param name="keywordTypeName">The keyword type name.</param>
        /// <param name="value">The value.</param>
        /// <returns>This <see cref="EditableKeywordRecord"/>.</returns>
        public EditableKeywordRecord AddKeyword( string keywordTypeName, double value )
        {
            return AddKeyword(GetKeywordType(keywordTypeName).CreateKeyword(value));
        }

        /// <summary>
        /// Add keyword to keyword record.  The underlying <see cref="Keyword"/> object will be created for you.
        /// </summary>
        /// <param name="keywordTypeName">The keyword type name.</param>
        /// <param name="value">The value.</param>
        /// <returns>This <see cref="EditableKeywordRecord"/>.</returns>
        public EditableKeywordRecord AddKeyword( string keywordTypeName, DateTime value )
        {
            return AddKeyword(GetKeywordType(keywordTypeName).CreateKeyword(value));
        }

        /// <summary>
        /// Add keyword to keyword record.  The underlying <see cref="Keyword"/> object will be created for you.
        /// </summary>
        /// <param name="keywordTypeName">The keyword type name.</param>
        /// <param name="value">The value.</param>
        /// <returns>This <see cref="EditableKeywordRecord"/>.</returns>
        public EditableKeywordRecord AddKeyword( string keywordTypeName, long value )
        {
            return AddKeyword(GetKeywordType(keywordTypeName).CreateKeyword(value));
        }

        /// <summary>
        /// Remove keyword from keyword record.
        /// </summary>
        /// <param name="keyword">The keyword.</param>
        /// <returns>true if <paramref name="keyword"/> was removed.</returns>
        public bool RemoveKeyword( Keyword keyword )
        {
            if (keyword == null)
            {
                throw ArgumentExceptions.ObjectNull("keyword");
            }

            // Returns false if the keyword is not in the record. Matching depends on Keyword
            // equality.
            return KeywordRecord.Keywords.Remove(keyword);
        }

        /// <summary>
        /// Update keyword in keyword record.  Will add or remove keyword if <paramref name="oldKeyword"/> or
        /// <paramref name="newKeyword"/> is null respectively.
        /// </summary>
        /// <param name="oldKeyword">The old keyword.</param>
        /// <param name="newKeyword">The new keyword.</param>
        /// <returns>true if <paramref name="oldKeyword"/> is not null and succeded in removing itself.
        /// <paramref name="newKeyword"/> is added to this record and value is unimportant.</returns>
        public bool UpdateKeyword( Keyword oldKeyword, Keyword newKeyword )
        {
            if (newKeyword == null)
            {
                throw ArgumentExceptions.ObjectNull("newKeyword");
            }

            // Starts as true, so a pure add (null oldKeyword) reports success.
            bool removed = true;
            if (oldKeyword != null)
            {
                // The check compares type IDs, not keyword type objects.
                if (!oldKeyword.KeywordTypeID.Equals(newKeyword.KeywordTypeID))
                {
                    throw new InvalidOperationException("Unable to update Keyword. oldKeyword and newKeyword must have matching KeywordType");
                }
                // newKeyword is added even when the removal fails, so a missed oldKeyword can
                // leave both values in the record.
                removed = KeywordRecord.Keywords.Remove(oldKeyword);
            }
            // The add goes through AddKeyword, so a newKeyword that does not belong in this record
            // throws after oldKeyword has already been removed.
            AddKeyword(newKeyword);

            return removed;
        }

        /// <summary>
        /// Determines whether the specified object is equal to the current object.
        /// </summary>
        /// <returns>
        /// true if the specified object  is equal to the current object; otherwise, false.
        /// </returns>
        /// <param name="obj">The object to compare with the current object. </param>
        public override bool Equals( object obj )
        {
            return Equals<EditableKeywordRecord>(obj, this);
        }

        /// <summary>
        /// Returns the hashcode for this <see cref="EditableKeywordRecord"/>.
        /// </summary>
        public override int GetHashCode()
        {
            // The hash comes from the working copy, so it changes whenever keywords are edited. Do
            // not mutate an instance while it is used as a dictionary key.
            return KeywordRecord.GetHashCode();
        }

        /// <summary>
        /// Creates a copy of this <see cref="EditableKeywordRecord"/> with its own copy of the keyword record.
        /// </summary>
        public object Clone()
        {
            // MemberwiseClone shares OriginalKeywordRecord with the copy, and only the working
            // record is duplicated.
            var clone = (EditableKeywordRecord)MemberwiseClone();
            clone.KeywordRecord = KeywordRecord.Clone() as KeywordRecord;
            return clone;
        }

        /// <summary>
        /// Indicates whether the current object is equal to another object of the same type (<see cref="EditableKeywordRecord"/>).
        /// </summary>
        /// <param name="other">The <see cref="EditableKeywordRecord"/> to compare to.</param>
        /// <returns><c>true</c> if the current object is equal to the <paramref name="other"/> parameter; otherwise, false.</returns>
        public bool Equals( EditableKeywordRecord other )
        {
            // Equality compares only the working records. Two editors built from different
            // originals can still be equal.
            return other != null && KeywordRecord.Equals(other.KeywordRecord);
        }

        private KeywordType GetKeywordType( long keywordType )
        {
            var keyType = KeywordRecord.KeywordRecordType.KeywordTypes.Find(keywordType);
            if (keyType == null)
            {
                throw ArgumentExceptions.Custom("keywordType", string.Format("Unable to get keyword type due to an issue with {0} value: {1}", "keywordType", keywordType));
            }

            return keyType;
        }

        private KeywordType GetKeywordType( string keywordType )
        {
            if (keywordType == null)
            {
                throw ArgumentExceptions.ObjectNull("keywordType");
            }

            var keyType = KeywordRecord.KeywordRecordType.KeywordTypes.Find(keywordType);
            if (keyType == null)
            {
                throw ArgumentExceptions.Custom("keywordType", "Unable to get keyword type due to an issue with keywordType value: " + keywordType);
            }

            return keyType;
        }
	}
}
