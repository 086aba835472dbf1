using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Keywords;

namespace Meldanix.Common.Core.Keywords
{
    /// <summary>
    /// The keywords of one instance of a <see cref="KeywordRecordType"/>.
    /// </summary>
    public class KeywordRecord : ICloneable, IKeywordRecord
    {
        private KeywordList _keywords = new KeywordList();

        public KeywordRecord()
            : this(KeywordRecordType.StandaloneKeywordRecordType)
        {
        }

        public KeywordRecord(KeywordRecordType keywordRecordType)
        {
            KeywordRecordType = keywordRecordType;
            IsNew = true;
        }

        /// <summary>
        /// A record of the type for the session; the type is checked by verifyKeywordRecordType.
        /// </summary>
        public KeywordRecord(ISession session, KeywordRecordType keywordRecordType)
        {
            verifyKeywordRecordType(keywordRecordType);
            KeywordRecordType = keywordRecordType;
            IsNew = true;
        }

        public KeywordRecord(KeywordRecordType keywordRecordType, KeywordList keywords)
            : this(keywordRecordType)
        {
            if (keywords != null)
            {
                foreach (Keyword keyword in keywords)
                {
                    AddKeyword(keyword);
                }
            }
        }

        public KeywordRecordType KeywordRecordType { get; private set; }

        public long KeywordRecordTypeID
        {
            get { return KeywordRecordType.ID; }
        }

        public long ID { get; set; }

        public virtual Guid? InstanceID { get; set; }

        public bool IsNew { get; set; }

        public virtual KeywordStorageType Type
        {
            get { return KeywordRecordType.Type; }
        }

        public virtual KeywordList Keywords
        {
            get { return _keywords; }
        }

        public bool IsBlank
        {
            get { return _keywords.All<Keyword>(keyword => keyword.IsBlank); }
        }

        public virtual bool AddKeyword(Keyword keyword)
        {
            if (keyword == null)
            {
                return false;
            }
            _keywords.Add(keyword);
            return true;
        }

        /// <summary>
        /// Puts the keyword in place of the first keyword of its type, or adds it.
        /// </summary>
        public virtual bool SetKeyword(Keyword keyword)
        {
            if (keyword == null)
            {
                return false;
            }
            for (int i = 0; i < _keywords.Count; i++)
            {
                if (_keywords[i].KeywordType.ID == keyword.KeywordType.ID)
                {
                    _keywords[i] = keyword;
                    return true;
                }
            }
            _keywords.Add(keyword);
            return true;
        }

        /// <summary>
        /// Adds a keyword of the type holding the value given in the user's culture.
        /// </summary>
        public bool AddKeywordLocalized(KeywordType keywordType, string value)
        {
            Keyword keyword = Keyword.CreateNewKeyword(null, keywordType);
            keyword.SetLocalizedString(value);
            return AddKeyword(keyword);
        }

        /// <summary>
        /// Puts a keyword of the type holding the value given in the user's culture in place of the
        /// first keyword of that type, or adds it.
        /// </summary>
        public bool SetKeywordLocalized(KeywordType keywordType, string value)
        {
            Keyword keyword = Keyword.CreateNewKeyword(null, keywordType);
            keyword.SetLocalizedString(value);
            return SetKeyword(keyword);
        }

        /// <summary>
        /// As above; a currency keyword takes the given currency format (when there is one) before
        /// the value is read in it.
        /// </summary>
        public bool SetKeywordLocalized(KeywordType keywordType, string value, ICurrencyFormat currencyFormat)
        {
            Keyword keyword = Keyword.CreateNewKeyword(null, keywordType);
            if (keywordType.DataType == KeywordDataType.Currency && currencyFormat != null)
            {
                keyword.TrySetCurrencyFormat(currencyFormat);
            }
            keyword.SetLocalizedString(value);
            return SetKeyword(keyword);
        }

        /// <summary>
        /// True when the other record holds the same keywords (type and value, in any order);
        /// unless only the keywords are compared, it must also be the same record (type and ID).
        /// </summary>
        public bool Equals(KeywordRecord other, bool compareOnlyKeywords)
        {
            if (other == null || (!compareOnlyKeywords && (other.KeywordRecordTypeID != KeywordRecordTypeID || other.ID != ID)))
            {
                return false;
            }
            List<Keyword> unmatched = other._keywords.ToList<Keyword>();
            foreach (Keyword keyword in _keywords)
            {
                int index = unmatched.FindIndex(o => keyword.Equals(o));
                if (index < 0)
                {
                    return false;
                }
                unmatched.RemoveAt(index);
            }
            return unmatched.Count == 0;
        }

        public virtual bool RemoveKeyword(Keyword keyword)
        {
            return _keywords.Remove(keyword);
        }

        public bool IsKeywordOfTypePresent(KeywordType keywordType)
        {
            return keywordType != null && _keywords.Any<Keyword>(keyword => keyword.KeywordType.ID == keywordType.ID);
        }

        public virtual bool IsKeywordOfTypePresent(IKeywordType keywordType)
        {
            return keywordType != null && _keywords.Any<Keyword>(keyword => keyword.KeywordType.ID == keywordType.ID);
        }

        /// <summary>
        /// Drops the blank keywords of the record.
        /// </summary>
        public virtual void RemoveBlanks()
        {
            foreach (Keyword keyword in _keywords.Where<Keyword>(k => k.IsBlank).ToList())
            {
                _keywords.Remove(keyword);
            }
        }

        /// <summary>
        /// Drops every keyword equal (type and value) to one before it.
        /// </summary>
        public virtual void RemoveDuplicates()
        {
            List<Keyword> kept = new List<Keyword>();
            foreach (Keyword keyword in _keywords.ToList<Keyword>())
            {
                if (kept.Any(k => k.Equals(keyword)))
                {
                    _keywords.Remove(keyword);
                }
                else
                {
                    kept.Add(keyword);
                }
            }
        }

        /// <summary>
        /// Adds the hidden keywords of the master record whose type this record does not hold yet
        /// (cloned unless NoClone); true when any were added.
        /// </summary>
        public virtual bool AddHiddenKeywordsToRecord(KeywordRecord masterKeys, IKeywordContainer doc, KeywordCopyOptions options)
        {
            bool added = false;
            if (masterKeys == null)
            {
                return false;
            }
            foreach (Keyword keyword in masterKeys.Keywords.Where<Keyword>(k => k.KeywordType.Invisible).ToList())
            {
                if (!IsKeywordOfTypePresent(keyword.KeywordType))
                {
                    added |= AddKeyword((options & KeywordCopyOptions.NoClone) != 0 ? keyword : keyword.Clone());
                }
            }
            return added;
        }

        /// <summary>
        /// Drops the keywords of the given types; true when any went.
        /// </summary>
        protected virtual bool removeKeywordsOfKeywordType(KeywordTypeList keyTypesToRemove)
        {
            List<Keyword> gone = _keywords.Where<Keyword>(k => keyTypesToRemove.Any<KeywordType>(t => t.ID == k.KeywordType.ID)).ToList();
            foreach (Keyword keyword in gone)
            {
                _keywords.Remove(keyword);
            }
            return gone.Count > 0;
        }

        /// <summary>
        /// A record needs a record type.
        /// </summary>
        protected virtual void verifyKeywordRecordType(KeywordRecordType keywordRecordType)
        {
            if (keywordRecordType == null)
            {
                throw new ArgumentNullException("keywordRecordType");
            }
        }

        public virtual KeywordRecord Clone()
        {
            KeywordRecord clone = (KeywordRecord)MemberwiseClone();
            clone._keywords = new KeywordList(_keywords.Select<Keyword, Keyword>(keyword => keyword.Clone()));
            return clone;
        }

        object ICloneable.Clone()
        {
            return Clone();
        }

        public static KeywordRecordList CreateRecordListFromKeywordListFillRecordsWithBlankKeywords(ISession session, IKeywordTypeContainer keywordTypeContainer, KeywordList keywords)
        {
            return CreateRecordList(session, keywordTypeContainer, keywords, true);
        }

        public static KeywordRecordList CreateRecordListFromKeywordListDoNotFillRecordsWithBlankKeywords(ISession session, IKeywordTypeContainer keywordTypeContainer, KeywordList keywords)
        {
            return CreateRecordList(session, keywordTypeContainer, keywords, false);
        }

        /// <summary>
        /// Sorts the keywords into records of their record types: one record for the standalone
        /// keywords and one for each single instance group; each keyword of a multiple instance
        /// group goes into the first record of that group that has no keyword of its type yet.
        /// </summary>
        private static KeywordRecordList CreateRecordList(ISession session, IKeywordTypeContainer keywordTypeContainer, KeywordList keywords, bool fillWithBlanks)
        {
            var records = new KeywordRecordList();
            var recordTypes = keywordTypeContainer.KeywordRecordTypes;
            foreach (Keyword keyword in keywords ?? new KeywordList())
            {
                IKeywordRecordType recordType;
                if (!KeywordRecordType.GetKeywordRecordTypeForKeywordType(recordTypes, keyword.KeywordType, out recordType))
                {
                    recordType = KeywordRecordType.StandaloneKeywordRecordType;
                }
                KeywordRecord record = records.FirstOrDefault<KeywordRecord>(r => r.KeywordRecordType.ID == recordType.ID
                    && (recordType.Type != KeywordStorageType.MultiInstance || !r.IsKeywordOfTypePresent(keyword.KeywordType)));
                if (record == null)
                {
                    record = ((KeywordRecordType)recordType).CreateKeywordRecord(session);
                    records.Add(record);
                }
                record.AddKeyword(keyword);
            }
            if (fillWithBlanks)
            {
                foreach (KeywordRecord record in records)
                {
                    foreach (KeywordType keywordType in record.KeywordRecordType.KeywordTypes)
                    {
                        if (!record.IsKeywordOfTypePresent(keywordType))
                        {
                            record.AddKeyword(Keyword.CreateNewKeyword(session, keywordType));
                        }
                    }
                }
            }
            return records;
        }

        IKeywordRecordType IKeywordRecord.KeywordRecordType
        {
            get { return KeywordRecordType; }
        }

        System.Collections.Generic.IEnumerable<IKeyword> IKeywordRecord.Keywords
        {
            get { return _keywords; }
        }

        System.Collections.Generic.IEnumerable<IKeyword> IKeywordRecord.KeywordsForComparison
        {
            get { return _keywords.Where<Keyword>(keyword => !keyword.IsBlank); }
        }

        long IKeywordRecord.ID
        {
            get { return ID; }
        }

        public bool AddKeyword(IKeyword key)
        {
            return AddKeyword((Keyword)key);
        }

        bool IKeywordRecord.SetKeyword(IKeyword key)
        {
            return SetKeyword((Keyword)key);
        }

        bool IKeywordRecord.RemoveKeyword(IKeyword key)
        {
            return RemoveKeyword((Keyword)key);
        }
    }
}
