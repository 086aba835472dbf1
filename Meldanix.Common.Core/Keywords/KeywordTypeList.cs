using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Data.Legacy;
using Meldanix.Keywords;

namespace Meldanix.Common.Core.Keywords
{
    /// <summary>
    /// A list of <see cref="KeywordType"/> objects, found by ID or by name.
    /// </summary>
    public class KeywordTypeList : DataObjectList<KeywordType>, ICoreObjectList<IKeywordType>
    {
        public KeywordTypeList()
        {
        }

        /// <summary>
        /// An empty list; with readOnly set, nothing can be added to it.
        /// </summary>
        public KeywordTypeList(bool readOnly)
        {
            if (readOnly)
            {
                MakeReadOnly();
            }
        }

        /// <summary>An empty list with room for the given number of keyword types.</summary>
        public KeywordTypeList(int capacity)
            : base(capacity)
        {
        }

        public KeywordTypeList(System.Collections.Generic.IEnumerable<KeywordType> items)
            : base(items)
        {
        }

        public new KeywordTypeList Clone()
        {
            return (KeywordTypeList)base.Clone();
        }

        IKeywordType ICoreObjectList<IKeywordType>.this[int index]
        {
            get { return this[index]; }
        }

        IKeywordType ICoreObjectList<IKeywordType>.Find(long id)
        {
            return Find(id);
        }

        IKeywordType ICoreObjectList<IKeywordType>.Find(string name)
        {
            return Find(name);
        }

        int ICoreObjectList<IKeywordType>.IndexOf(IKeywordType item)
        {
            return IndexOf(item as KeywordType);
        }

        IEnumerator<IKeywordType> System.Collections.Generic.IEnumerable<IKeywordType>.GetEnumerator()
        {
            return this.Cast<IKeywordType>().GetEnumerator();
        }
    }
}
