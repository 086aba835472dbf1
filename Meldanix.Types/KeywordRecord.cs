/*
 * Holds a record of keywords: an element carrying a group id, an id and a list whose collection
 * type is "Keyword". The same list object is returned by Keywords and stored under the "Keywords"
 * property, so each keyword added through any Add method shows up in both.
 */
using Meldanix.Public;
using System;

namespace Meldanix.Types
{
    [Serializable]
    public class KeywordRecord : Element, IKeywordRecord, IKeywordCollection
    {
        private ElementList _keywordCollection = new ElementList();

        public KeywordRecord()
        {
            // New records start with group 0 and id -1.
            GroupId = 0;
            Id = -1;
            _keywordCollection.CollectionType = "Keyword";
            // The list reference itself is stored, so later additions need no further write to
            // Properties.
            Properties["Keywords"] = _keywordCollection;
            Name = "KeywordRecord";
        }

	    public ElementList Keywords
        {
            get
            {
                return _keywordCollection;
            }
        }

        public long GroupId
        {
            get
            {
                return Convert.ToInt64(Properties["GroupId"]);
            }
            set
            {
                Properties["GroupId"] = value;
            }
        }

        public long Id
        {
            get
            {
                return Convert.ToInt64(Properties["Id"]);
            }
            set
            {
                Properties["Id"] = value;
            }
        }

        public void AddKeyword(IKeyword k)
        {
            _keywordCollection.Add(k);
        }

        /// <summary>
        /// Identifies the keyword type by id only; TypeName stays unset and reads as null.
        /// </summary>
        public void AddKeywordByID(long keywordTypeId, string keywordValue)
        {
            Keyword keyword = new Keyword();
            keyword.TypeId = keywordTypeId;
            keyword.Value = keywordValue;
            _keywordCollection.Add(keyword);
        }

        /// <summary>
        /// Same as the two-argument overload, which leaves CurrencyFormat unset so that it reads as
        /// 0.
        /// </summary>
        public void AddKeywordByID(long keywordTypeId, string keywordValue, long currencyFormat)
        {
            Keyword keyword = new Keyword();
            keyword.TypeId = keywordTypeId;
            keyword.Value = keywordValue;
            keyword.CurrencyFormat = currencyFormat;
            _keywordCollection.Add(keyword);
        }

        /// <summary>
        /// Identifies the keyword type by name only; TypeId stays unset and reads as 0.
        /// </summary>
        public void AddKeywordByName(string keywordTypeName, string keywordValue)
        {
            Keyword keyword = new Keyword();
            keyword.TypeName = keywordTypeName;
            keyword.Value = keywordValue;
            _keywordCollection.Add(keyword);
        }
    }
}
