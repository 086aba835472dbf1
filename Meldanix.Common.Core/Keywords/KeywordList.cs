using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Data.Legacy;
using Meldanix.Keywords;

namespace Meldanix.Common.Core.Keywords
{
    /// <summary>
    /// A list of <see cref="Keyword"/> objects.
    /// </summary>
    public class KeywordList : DataObjectListBase<Keyword>, ICoreObjectList<IKeyword>
    {
        public KeywordList()
        {
        }

        public KeywordList(System.Collections.Generic.IEnumerable<Keyword> keywords)
            : base(keywords ?? Enumerable.Empty<Keyword>())
        {
        }

        /// <summary>
        /// A list of the keywords given through their interface (each is a <see cref="Keyword"/>).
        /// </summary>
        public KeywordList(System.Collections.Generic.IEnumerable<IKeyword> keywords)
            : this(keywords == null ? null : keywords.Cast<Keyword>())
        {
        }

        /// <summary>
        /// Keywords are made by their keyword type, not loaded row by row into a list.
        /// </summary>
        protected override Keyword createObject(object tag)
        {
            throw new NotSupportedException("A KeywordList is not loaded from data rows.");
        }

        public new KeywordList Clone()
        {
            return new KeywordList(this);
        }

        public bool HasItems()
        {
            return Count > 0;
        }

        public KeywordList GetKeywordsOfType(KeywordType keywordType)
        {
            return new KeywordList(this.Where<Keyword>(keyword => keyword.KeywordType.ID == keywordType.ID));
        }

        public KeywordList GetKeywordsOfType(long keywordTypeID)
        {
            return new KeywordList(this.Where<Keyword>(keyword => keyword.KeywordType.ID == keywordTypeID));
        }

        public bool IsKeywordPresent(Keyword keyword)
        {
            return this.Any<Keyword>(candidate => candidate.Equals(keyword));
        }

        public void RemoveExact(Keyword keyword)
        {
            int index = IndexOfReference(keyword);
            if (index >= 0)
            {
                RemoveAt(index);
            }
        }

        /// <summary>
        /// Keeps the first of each set of equal keywords (same type, value and currency format).
        /// </summary>
        public void RemoveDuplicates()
        {
            var seen = new System.Collections.Generic.HashSet<Keyword>();
            for (int i = 0; i < Count; i++)
            {
                if (!seen.Add(this[i]))
                {
                    RemoveAt(i--);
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

        private int IndexOfReference(Keyword keyword)
        {
            for (int i = 0; i < Count; i++)
            {
                if (ReferenceEquals(this[i], keyword))
                {
                    return i;
                }
            }
            return -1;
        }

        IKeyword ICoreObjectList<IKeyword>.this[int index]
        {
            get { return this[index]; }
        }

        /// <summary>
        /// A keyword has no ID of its own: the first keyword of the keyword type with this ID.
        /// </summary>
        IKeyword ICoreObjectList<IKeyword>.Find(long id)
        {
            return this.FirstOrDefault<Keyword>(keyword => keyword.KeywordType.ID == id);
        }

        /// <summary>
        /// The first keyword of the keyword type with this name.
        /// </summary>
        IKeyword ICoreObjectList<IKeyword>.Find(string name)
        {
            return this.FirstOrDefault<Keyword>(keyword => keyword.KeywordType.Name == name);
        }

        int ICoreObjectList<IKeyword>.IndexOf(IKeyword item)
        {
            return IndexOf(item as Keyword);
        }

        IEnumerator<IKeyword> IEnumerable<IKeyword>.GetEnumerator()
        {
            return this.Cast<IKeyword>().GetEnumerator();
        }
    }
}
