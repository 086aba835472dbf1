using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Meldanix.Unity
{
	/// <summary>
	/// A list of editable keyword records.
    /// </summary>
    public sealed class EditableKeywordRecordList : IList<EditableKeywordRecord>
    {
        /// <summary>
        /// Gets the number of keyword records contained in the <see cref="EditableKeywordRecordList"/>.
        /// </summary>
        public int Count
        {
            get { return _list.Count; }
        }

        /// <summary>
        /// Gets a value indicating whether the <see cref="EditableKeywordRecordList"/> is readonly.
        /// </summary>
        public bool IsReadOnly
        {
            get { return false; }
        }

        /// <summary>
        /// Gets or sets the element at the specified index.
        /// </summary>
        /// <remarks>
        /// The single instance keyword record cannot be overwritten in this collection. Use
        /// <see cref="EditableKeywordModifier.UpdateKeyword(Keyword, Keyword)"/> instead.
        /// </remarks>
        public EditableKeywordRecord this[int index]
        {
            get { return _list[index]; }
            set
            {
                // Assigning a value equal to the stand-alone record is silently ignored.
                // Overwriting the stand-alone slot itself with another record is also ignored.
                if (!object.Equals(_standAloneRecord, value) && !object.Equals(_standAloneRecord, _list[index]))
                {
                    _list[index] = value;
                }
            }
        }

        internal EditableKeywordRecord StandaloneKeywordRecord
        {
            // Searches the list instead of returning the field. With the parameterless constructor
            // there is no stand-alone field, and a stand-alone record may have been added some
            // other way.
            get { return this.FirstOrDefault(kr => kr.KeywordRecord.KeywordRecordType.RecordType == RecordType.StandAlone); }
        }

        private readonly List<EditableKeywordRecord> _list = new List<EditableKeywordRecord>();
        private readonly EditableKeywordRecord _standAloneRecord;

        /// <summary>
        /// Record type ID 0 is looked up as the stand-alone record type. It is always placed first
        /// in the list.
        /// </summary>
        internal EditableKeywordRecordList( DocumentType documentType )
        {
            _standAloneRecord = documentType.KeywordRecordTypes.Find(0).CreateEditableKeywordRecord();
            _list.Add(_standAloneRecord);
        }

        /// <summary>
        /// _standAloneRecord stays null for lists made this way. Add then keeps a stand-alone item
        /// as an ordinary entry.
        /// </summary>
        internal EditableKeywordRecordList()
        {
        }

        /// <summary>
        /// Adds specified item to the collection.
        /// </summary>
        /// <remarks>
        /// <para>
        /// If the added item is a Stand Alone keyword record, its keywords are added to the existing
        /// Stand Alone keyword record. To override all the keywords, remove the Stand Alone keyword
        /// record and add a new keyword record with the Stand Alone keyword record type ID. 
        /// </para>
        /// </remarks>
        public void Add( EditableKeywordRecord item )
        {
            if (item == null)
            {
                throw ArgumentExceptions.ObjectNull("item");
            }

            // Adding the stand-alone record itself is a no-op, so it never appears twice.
            if (object.Equals(_standAloneRecord, item))
            {
                return;
            }

            // Stand-alone keywords are merged into the single existing stand-alone record instead
            // of adding a second record.
            if (item.KeywordRecordType.RecordType == RecordType.StandAlone && _standAloneRecord != null)
            {
                foreach (Keyword keyword in item.Keywords)
                {
                    _standAloneRecord.Keywords.Add(keyword);
                }
            }
            else
            {
                _list.Add(item);
            }
        }

        /// <summary>
        /// Removes all keyword records but standalone record from the collection.
        /// </summary>
        /// <remarks>
        /// Single instance keyword record removal has no effect.
        /// </remarks>
        public void Clear()
        {
            _list.Clear();
            // The stand-alone record is put back after clearing. In a list built without a
            // document type, there is none to put back.
            if (_standAloneRecord != null)
            {
                _list.Add(_standAloneRecord);
            }
        }

        /// <summary>
        /// Determines whether the collection contains a specific value.
        /// </summary>
        /// <param name="item">The object to locate in the collection.</param>
        public bool Contains( EditableKeywordRecord item )
        {
            return _list.Contains(item);
        }

        /// <summary>
        /// Copies the elements of the collection to an <see cref="Array" />, starting at a particular <see cref="Array" /> index.  The single instance keyword record is also copied.
        /// </summary>
        /// <param name="array">The destination array.</param>
        /// <param name="arrayIndex">The array index where coping is to start.</param>
        public void CopyTo( EditableKeywordRecord[] array, int arrayIndex )
        {
            _list.CopyTo(array, arrayIndex);
        }

        /// <summary>
        /// Removes the first occurrence of a specific keyword record from the collection.
        /// </summary>
        /// <param name="item">The keyword record to remove from the collection.</param>
        /// <remarks>
        /// Single instance keyword record removal will return false.
        /// </remarks>
        public bool Remove( EditableKeywordRecord item )
        {
            // The stand-alone check comes first, so that record is never removed.
            return !object.Equals(_standAloneRecord, item) && _list.Remove(item);
        }

        #region Non Public Interface Members

        IEnumerator IEnumerable.GetEnumerator()
        {
            // Only the non-generic enumerator throws. Any caller that enumerates through
            // IEnumerable fails.
            throw new NotSupportedException();
        }

        #region Public Interface Members

        /// <summary>
        /// Returns an enumerator that iterates through the collection.
        /// </summary>
        public IEnumerator<EditableKeywordRecord> GetEnumerator()
        {
            return _list.GetEnumerator();
        }

        /// <summary>
        /// Determines the index of a specific item in the <see cref="EditableKeywordRecordList" />.
        /// </summary>
        /// <param name="item">The object to locate in the collection.</param>
        public int IndexOf( EditableKeywordRecord item )
        {
            return _list.IndexOf(item);
        }

        /// <summary>
        /// Inserts an item to the collection at the specified index.
        /// </summary>
        /// <param name="index">The zero-based index at which item should be inserted.</param>
        /// <param name="item">The object to insert into the collection.</param>
        public void Insert( int index, EditableKeywordRecord item )
        {
            // Inserting a record equal to the stand-alone record is silently ignored.
            if (!object.Equals(item, _standAloneRecord))
            {
                _list.Insert(index, item);
            }
        }

        /// <summary>
        /// Removes the collection item at the specified index.
        /// </summary>
        /// <param name="index">The zero-based index of the item to remove.</param>
        public void RemoveAt( int index )
        {
            // An out-of-range index throws from the indexer before anything is removed.
            if (!object.Equals(this[index], _standAloneRecord))
            {
                _list.RemoveAt(index);
            }
        }
        #endregion
        #endregion
    }
}
