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
    public class KeywordRecordList : DataObjectListBase<KeywordRecord>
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
            throw new NotSupportedException("A KeywordRecordList is not loaded from data rows.");
        }

        /// <summary>
        /// All keywords of all records, in record order.
        /// </summary>
        public KeywordList Keywords
        {
            get { return new KeywordList(this.SelectMany(record => record.Keywords)); }
        }

        public new KeywordRecordList Clone()
        {
            return new KeywordRecordList(this.Select(record => record.Clone()));
        }

        public bool HasItems()
        {
            return Count > 0;
        }

        public KeywordRecordList GetRecordsForGroup(long keywordRecordTypeID)
        {
            return new KeywordRecordList(this.Where(record => record.KeywordRecordType.ID == keywordRecordTypeID));
        }

        public KeywordRecordList GetRecordsForGroup(KeywordRecordType keywordRecordType)
        {
            return GetRecordsForGroup(keywordRecordType.ID);
        }

        public KeywordRecordList GetRecordsOfType(KeywordStorageType type)
        {
            return new KeywordRecordList(this.Where(record => record.Type == type));
        }

        public KeywordRecord GetStandAloneRecord()
        {
            return this.FirstOrDefault(record => record.Type == KeywordStorageType.StandAlone);
        }

        public void RemoveExact(KeywordRecord record)
        {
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
                    if (this[j].KeywordRecordType.ID == this[i].KeywordRecordType.ID
                        && this[j].Keywords.SequenceEqual(this[i].Keywords))
                    {
                        RemoveAt(i--);
                        break;
                    }
                }
            }
        }
    }
}
