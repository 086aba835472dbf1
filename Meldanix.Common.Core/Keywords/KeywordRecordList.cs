/*
 * Collection of keyword records with lookups by group, storage type and name, deep cloning, and
 * in-place removal of blank, duplicate or reference-matched records. It derives from a data-object
 * list base but refuses row loading, and it exposes itself as ICoreObjectList<IKeywordRecord>.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Data.Legacy;
using Meldanix.Keywords;

namespace Meldanix.Common.Core.Keywords
{
    /// <summary>
    /// A list of <see cref="KeywordRecord"/> objects, such as the keywords of one document.
    /// </summary>
    public class KeywordRecordList : DataObjectListBase<KeywordRecord>, ICoreObjectList<IKeywordRecord>
    {
        public KeywordRecordList()
        {
        }

        public KeywordRecordList(System.Collections.Generic.IEnumerable<KeywordRecord> records)
            : base(records ?? Enumerable.Empty<KeywordRecord>())
        {
        }

        /// <summary>
        /// Keyword records are made by their record type, not loaded row by row into a list.
        /// </summary>
        protected override KeywordRecord createObject(object tag)
        {
            // Any row-based load fails here, so records must be added directly or through the
            // constructor.
            throw new NotSupportedException("A KeywordRecordList is not loaded from data rows.");
        }

        /// <summary>
        /// All keywords of all records, in record order.
        /// </summary>
        public KeywordList Keywords
        {
            // Built fresh on each read, so adding to or removing from the result changes no
            // record.
            get { return new KeywordList(this.SelectMany<KeywordRecord, Keyword>(record => record.Keywords)); }
        }

        public new KeywordRecordList Clone()
        {
            // Each record is cloned along with its keywords, so the copy can be edited without
            // affecting this list.
            return new KeywordRecordList(this.Select<KeywordRecord, KeywordRecord>(record => record.Clone()));
        }

        /// <summary>
        /// Copies of the records without the keywords whose types the container hides from the
        /// session; a group record left with no keywords is dropped.
        /// </summary>
        public KeywordRecordList GetRecordListForSession(ISession session, IKeywordTypeContainer keywordTypeContainer)
        {
            // IDs of the keyword types the container hides from the session; copies drop any
            // keyword with one of these IDs.
            System.Collections.Generic.HashSet<long> hidden = new System.Collections.Generic.HashSet<long>(
                keywordTypeContainer.GetHiddenKeywordTypes(session).Select<IKeywordType, long>(keywordType => keywordType.ID));
            KeywordRecordList visible = new KeywordRecordList();
            foreach (KeywordRecord record in this)
            {
                KeywordRecord copy = record.Clone();
                foreach (Keyword keyword in copy.Keywords.Where<Keyword>(keyword => hidden.Contains(keyword.KeywordType.ID)).ToList())
                {
                    copy.Keywords.RemoveExact(keyword);
                }
                // Kept: copies that still hold keywords, records that were empty to begin with,
                // and the stand-alone record even when all its keywords were hidden. A group
                // record whose only keywords are all hidden is dropped.
                if (copy.Keywords.Count > 0 || record.Keywords.Count == 0 || copy.Type == KeywordStorageType.StandAlone)
                {
                    visible.Add(copy);
                }
            }
            return visible;
        }

        public bool HasItems()
        {
            return Count > 0;
        }

        public KeywordRecordList GetRecordsForGroup(long keywordRecordTypeID)
        {
            return new KeywordRecordList(this.Where<KeywordRecord>(record => record.KeywordRecordType.ID == keywordRecordTypeID));
        }

        public KeywordRecordList GetRecordsForGroup(KeywordRecordType keywordRecordType)
        {
            return GetRecordsForGroup(keywordRecordType.ID);
        }

        public KeywordRecordList GetRecordsOfType(KeywordStorageType type)
        {
            return new KeywordRecordList(this.Where<KeywordRecord>(record => record.Type == type));
        }

        public KeywordRecord GetStandAloneRecord()
        {
            // Returns null when the list has no stand-alone record.
            return this.FirstOrDefault<KeywordRecord>(record => record.Type == KeywordStorageType.StandAlone);
        }

        public void RemoveExact(KeywordRecord record)
        {
            // Matches by reference rather than equality, so exactly one of two equal records can
            // be removed; only the first occurrence goes.
            for (int i = 0; i < Count; i++)
            {
                if (ReferenceEquals(this[i], record))
                {
                    RemoveAt(i);
                    return;
                }
            }
        }

        public void RemoveBlanks()
        {
            for (int i = 0; i < Count; i++)
            {
                if (this[i].IsBlank)
                {
                    // Stepping i back means the record that shifts into slot i is checked as well.
                    RemoveAt(i--);
                }
            }
        }

        /// <summary>
        /// Removes each record whose record type and keywords equal those of an earlier record.
        /// </summary>
        public void RemoveDuplicates()
        {
            for (int i = 0; i < Count; i++)
            {
                for (int j = 0; j < i; j++)
                {
                    // Keywords must match in the same order, so records holding the same keywords
                    // in a different order are both kept.
                    if (this[j].KeywordRecordType.ID == this[i].KeywordRecordType.ID
                        && this[j].Keywords.SequenceEqual<Keyword>(this[i].Keywords))
                    {
                        RemoveAt(i--);
                        break;
                    }
                }
            }
        }

        IKeywordRecord ICoreObjectList<IKeywordRecord>.this[int index]
        {
            get { return this[index]; }
        }

        IKeywordRecord ICoreObjectList<IKeywordRecord>.Find(long id)
        {
            // Searches by record ID across all groups, and the first match wins when two groups
            // share an ID.
            return this.FirstOrDefault<KeywordRecord>(record => record.ID == id);
        }

        /// <summary>
        /// The first record of the keyword record type with this name.
        /// </summary>
        IKeywordRecord ICoreObjectList<IKeywordRecord>.Find(string name)
        {
            return this.FirstOrDefault<KeywordRecord>(record => record.KeywordRecordType.Name == name);
        }

        int ICoreObjectList<IKeywordRecord>.IndexOf(IKeywordRecord item)
        {
            // The item is cast with as, so an IKeywordRecord that is not a KeywordRecord is looked
            // up as null.
            return IndexOf(item as KeywordRecord);
        }

        IEnumerator<IKeywordRecord> IEnumerable<IKeywordRecord>.GetEnumerator()
        {
            return this.Cast<IKeywordRecord>().GetEnumerator();
        }
    }
}
