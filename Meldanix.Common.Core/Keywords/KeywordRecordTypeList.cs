/*
 * Holds keyword record types and exposes them as ICoreObjectList<IKeywordRecordType>, whose
 * explicit members forward to the base list's indexer, Find by ID or name, IndexOf and
 * enumeration.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Data.Legacy;
using Meldanix.Keywords;

namespace Meldanix.Common.Core.Keywords
{
    /// <summary>
    /// A list of <see cref="KeywordRecordType"/> objects, found by ID or by name.
    /// </summary>
    public class KeywordRecordTypeList : DataObjectList<KeywordRecordType>, ICoreObjectList<IKeywordRecordType>
    {
        public KeywordRecordTypeList()
        {
        }

        public KeywordRecordTypeList(System.Collections.Generic.IEnumerable<KeywordRecordType> items)
            : base(items)
        {
        }

        public new KeywordRecordTypeList Clone()
        {
            // The cast relies on base.Clone returning this list type.
            return (KeywordRecordTypeList)base.Clone();
        }

        IKeywordRecordType ICoreObjectList<IKeywordRecordType>.this[int index]
        {
            get { return this[index]; }
        }

        IKeywordRecordType ICoreObjectList<IKeywordRecordType>.Find(long id)
        {
            return Find(id);
        }

        IKeywordRecordType ICoreObjectList<IKeywordRecordType>.Find(string name)
        {
            return Find(name);
        }

        int ICoreObjectList<IKeywordRecordType>.IndexOf(IKeywordRecordType item)
        {
            // An item of another IKeywordRecordType implementation becomes null before the base
            // IndexOf runs.
            return IndexOf(item as KeywordRecordType);
        }

        IEnumerator<IKeywordRecordType> System.Collections.Generic.IEnumerable<IKeywordRecordType>.GetEnumerator()
        {
            // Cast yields each stored item as the interface type.
            return this.Cast<IKeywordRecordType>().GetEnumerator();
        }
    }
}
