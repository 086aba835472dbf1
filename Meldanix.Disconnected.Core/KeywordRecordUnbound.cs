/*
 * Builds keyword records for a document that are held only in memory and are not bound to a stored
 * record instance. The three public factories pick the storage kind, the record number and whether
 * adding is allowed, and then share Create, which resolves the keyword record type from the
 * document's type. Most base-class mutators overridden here throw NotSupportedException. Within
 * this class, keywords enter the private list only through the DocumentKeyword overloads of
 * AddKeyword and SetKeyword, and both stamp each keyword with this record's number, record type
 * and document.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Meldanix.Keywords;

using OnBaseCore = Meldanix.Common.Core;

namespace Meldanix.Disconnected.Core
{
    public class KeywordRecordUnbound : Common.Core.Keywords.KeywordRecord, IKeywordRecord
    {
        /// <summary>
        /// Record type ID 0 sends Create to the standalone branch, and the record number is -1.
        /// This is the only factory that allows AddKeyword.
        /// </summary>
        public static KeywordRecordUnbound CreateStandAloneKeywordRecord(long documentID)
        {
            return Create(KeywordStorageType.StandAloneKeywordRecord, documentID, 0, -1, true);
        }

        /// <summary>
        /// Record number 0 with adding disallowed, so keywords can only come in through SetKeyword.
        /// </summary>
        public static KeywordRecordUnbound CreateSingleInstanceKeywordRecord(long documentID, long keywordRecordTypeID)
        {
            return Create(KeywordStorageType.SingleInstance, documentID, keywordRecordTypeID, 0, false);
        }

        public static KeywordRecordUnbound CreateMultiInstanceKeywordRecord(long documentID, long keywordRecordTypeID, long keywordRecordNum)
        {
            return Create(KeywordStorageType.MultiInstance, documentID, keywordRecordTypeID, keywordRecordNum, false);
        }

        private static KeywordRecordUnbound Create(KeywordStorageType type, long documentID, long keywordRecordTypeID, long keywordRecordNum, bool allowAddKeywords)
        {
            var doc = DataContexts.OnBaseDataContext.Current.FromID<Data.Obsolete.DocumentDataObject>(documentID);
            var documentTypeId = doc.DocumentTypeID;

            OnBaseCore.Keywords.KeywordRecordType keywordRecordType;

            // When the document has no type or the record type ID is 0, a fresh standalone record
            // type is used instead of a lookup.
            if (documentTypeId != 0 &&
                keywordRecordTypeID != 0)
            {
                // Single throws if no record type with this ID belongs to the document's type, or
                // if more than one does.
                var correctKeyRecordType =
                    DataContexts.OnBaseDataContext
                        .GetCollection<Meldanix.Disconnected.Core.Data.Obsolete.KeywordRecordTypeDataObject>()
                        .Where(krt => krt.LocalID == keywordRecordTypeID)
                        .Where(krt => krt.DocumentTypeID == documentTypeId).Single();

                keywordRecordType = new OnBaseCore.Keywords.KeywordRecordType(correctKeyRecordType.ID, correctKeyRecordType.Name, correctKeyRecordType.KeywordTypes);
                keywordRecordType.Type = correctKeyRecordType.RecordType;
            }
            else
            {
                keywordRecordType = OnBaseCore.Keywords.KeywordRecordType.CreateNewStandaloneKeywordRecordType(null);
            }
            return new KeywordRecordUnbound(type, keywordRecordType, documentID, keywordRecordNum, allowAddKeywords);
        }

        protected KeywordRecordUnbound(KeywordStorageType type, Common.Core.Keywords.KeywordRecordType keywordRecordType, long documentID, long keywordRecordNum, bool allowAddKeywords)
            : base(null, keywordRecordType)
        {
            // ID carries the record number from the factory, for example -1 for standalone
            // records.
            this.ID = keywordRecordNum;
            _allowAddKeywords = allowAddKeywords;
            this.DocumentID = documentID;
            _type = type;
        }

        public long DocumentID { get; set; }

        /// <summary>
        /// InstanceID always reads null, and assigning it throws.
        /// </summary>
        public override Guid? InstanceID
        {
            get { return null; }
            set { throw new NotSupportedException(); }
        }

        protected override bool removeKeywordsOfKeywordType(OnBaseCore.Keywords.KeywordTypeList keyTypesToRemove)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Any record type is accepted with no check.
        /// </summary>
        protected override void verifyKeywordRecordType(OnBaseCore.Keywords.KeywordRecordType keywordRecordType)
        {
        }

        public override bool SetKeyword(OnBaseCore.Keywords.Keyword key)
        {
            throw new NotSupportedException();
        }

        public override bool AddKeyword(OnBaseCore.Keywords.Keyword key)
        {
            throw new NotSupportedException();
        }

        public override bool RemoveKeyword(OnBaseCore.Keywords.Keyword key)
        {
            throw new NotSupportedException();
        }

        public override void RemoveBlanks()
        {
            throw new NotSupportedException();
        }

        public override void RemoveDuplicates()
        {
            throw new NotSupportedException();
        }

        public override bool IsKeywordOfTypePresent(IKeywordType type)
        {
            throw new NotSupportedException();
        }

        public override bool AddHiddenKeywordsToRecord(OnBaseCore.Keywords.KeywordRecord masterKeys, IKeywordContainer doc, KeywordCopyOptions options)
        {
            throw new NotSupportedException();
        }

        public override OnBaseCore.Keywords.KeywordRecord Clone()
        {
            // MemberwiseClone would leave the copy sharing _keywords with the original, so it gets
            // a new list of cloned keywords instead.
            KeywordRecordUnbound kru = (KeywordRecordUnbound)this.MemberwiseClone();

            kru._keywords = new Meldanix.Common.Core.Keywords.KeywordList();
            foreach (OnBaseCore.Keywords.Keyword kw in this._keywords)
            {
                kru._keywords.Add((kw.Clone() as OnBaseCore.Keywords.Keyword)); ;
            }
            return kru;
        }

        public override KeywordStorageType Type
        {
            get { return _type; }
        }

        /// <summary>
        /// Gets a collection of the keywords contained in this record.
        /// </summary>
        public override Meldanix.Common.Core.Keywords.KeywordList Keywords
        {
            get 
            { 
                // Hands out a new KeywordList built from _keywords rather than the field itself.
                return new Meldanix.Common.Core.Keywords.KeywordList(_keywords);
            }
        }

        public KeywordRecordUnbound AddKeyword(DocumentKeyword keyword)
        {
            // Only standalone records pass this check; single- and multi-instance records throw
            // here.
            if (!_allowAddKeywords)
            {
                throw new Exception("Cannot add keywords to this keyword record");
            }

            // A keyword with the same type ID that Equals the argument is treated as a duplicate
            // and skipped silently, and the record is returned unchanged.
            var ksr = _keywords.Find(
                k => (k.KeywordType.ID == keyword.KeywordTypeID
                    && k.Equals(keyword)));
            if (ksr == null)
            {
                // The caller's DocumentKeyword is itself modified before it is converted and
                // stored.
                keyword.KeywordRecordID = this.ID;
                keyword.KeywordRecordTypeID = this.KeywordRecordTypeID;
                keyword.DocumentID = this.DocumentID;
                _keywords.Add(DocumentKeyword.CreateKeyword(keyword));
            }

            return this;
        }

        public KeywordRecordUnbound SetKeyword(DocumentKeyword keyword)
        {
            // Keywords whose type is not part of the record type are ignored without error.
            if (this.KeywordRecordType.KeywordTypes.Find(keyword.KeywordTypeID) != null)
            {
                keyword.KeywordRecordID = this.ID;
                keyword.KeywordRecordTypeID = this.KeywordRecordTypeID;
                keyword.DocumentID = this.DocumentID;
                var kw = DocumentKeyword.CreateKeyword(keyword);
                // Remove followed by Add replaces whatever entry the list treats as equal to kw,
                // so repeated calls with an equal keyword leave one entry.
                _keywords.Remove(kw);
                _keywords.Add(kw);
            }

            return this;
        }

        #region IKeywordRecord Members

        long IKeywordRecord.KeywordRecordTypeID
        {
            get { return base.KeywordRecordTypeID; }
        }

        OnBaseCore.Keywords.KeywordRecordType IKeywordRecord.KeywordRecordType
        {
            get { return base.KeywordRecordType; }
        }

        #endregion

        private readonly KeywordStorageType _type;

        /// <summary>
        /// The initializer is always overwritten by the constructor.
        /// </summary>
        private readonly bool _allowAddKeywords = true;

        private Meldanix.Common.Core.Keywords.KeywordList _keywords = new Meldanix.Common.Core.Keywords.KeywordList();
    }
}
