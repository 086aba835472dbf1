using System;
using System.Collections.Generic;
using System.Linq;

namespace Meldanix.Unity
{
    /// <summary>
    /// An in-progress set of edits to a document's keywords.
    /// Intended for use in a workflow action to provide keyword updates
    /// including additions, removals, or edits.
    /// 
    /// Changes made to a KeywordUpdates object will not apply to
    /// the document until the KeywordUpdates object is sent to the function or workflow client SDK that requested it.
    /// 
    /// <acronym title="Multi-Instance Keyword Group">MIKG</acronym>
    /// </summary>
    public abstract class KeywordUpdates
    {
        /// <summary>
        /// The <see cref="Meldanix.Unity.DocumentType"/> of the document to update.
        /// </summary>
        private DocumentType _documentType;

        /// <summary>
        /// True if at least one keyword update has been made
        /// </summary>
        private bool _isModified = false;

        /// <summary>
        /// The complete set of <see cref="KeywordRecord"/>s to apply to the document.
        /// </summary>
        internal KeywordRecordList KeywordRecords { get; } = new KeywordRecordList();

        /// <summary>
        /// The <see cref="DocumentType" /> of the document to update.
        /// </summary>
        internal DocumentType DocumentType
        {
            // Reads never trigger a re-map; only assignment does.
            get => _documentType;
            set
            {
                // The field must be set before the re-map, because the re-map reads _documentType
                // to decide which keywords survive.
                _documentType = value;
                UpdateKeywordsForNewDocumentType();
                // Set even when the re-map drops every keyword, so a type change alone counts as a
                // modification.
                _isModified = true;
            }
        }

        /// <summary>
        /// True if at least one keyword update has been made
        /// </summary>
        internal virtual bool IsModified => _isModified;

        /// <summary>
        /// Each record is cloned, so later edits here never change the caller's list until this
        /// object is sent back.
        /// </summary>
        internal KeywordUpdates(DocumentType docType, KeywordRecordList keywordRecords)
        {
            _documentType = docType;
            foreach (KeywordRecord kwRecord in keywordRecords)
            {
                KeywordRecords.Add(kwRecord.Clone() as KeywordRecord);
            }
        }

        /// <summary>
        /// Adds a keyword to the Document.
        /// This keyword must be of a KeywordRecordType in the Document's DocumentType
        /// that has a RecordType of <see cref="Meldanix.Unity.RecordType.SingleInstance"/> or <see cref="Meldanix.Unity.RecordType.StandAlone"/>.
        /// </summary>
        /// <param name="keyword">The Keyword to add.</param>
        /// <exception cref="ArgumentNullException"><paramref name="keyword"/> is null.</exception>
        /// <exception cref="InvalidOperationException">DocumentType is not initialized.  A KeywordUpdates object must be inside an object which specifies the DocumentType.</exception>
        /// <exception cref="InvalidOperationException">Keyword's <see cref="Meldanix.Unity.KeywordType"/> is not available in the DocumentType's schema.</exception>
        public virtual void AddKeyword(Keyword keyword)
        {
            if (keyword == null)
            {
                throw ArgumentExceptions.ObjectNull("keyword");
            }

            // Also creates a blank SingleInstance record if the document has none of that type
            // yet.
            KeywordRecord matchingKeyRec = FindAndVerifyKeywordRecord(keyword.KeywordType);
            EditableKeywordRecord editableKeyRec = matchingKeyRec.CreateEditableKeywordRecord();
            // A SingleInstance record may hold one keyword per type. A blank placeholder may be
            // filled, but a non-blank value blocks a second one.
            if (editableKeyRec.KeywordRecordType.RecordType == RecordType.SingleInstance)
            {
                Keyword currentKeyword = editableKeyRec.Keywords.Find(keyword.KeywordType);
                if (currentKeyword != null && !currentKeyword.IsBlank)
                {
                    throw new InvalidOperationException("SingleInstance record already contains a keyword of type: \"" + keyword.KeywordType.Name + "\"");
                }
            }

            editableKeyRec.AddKeyword(keyword);
            // The edited copy replaces the original record at the same position in KeywordRecords.
            UpdateKeywordRecordList(editableKeyRec);
        }

        /// <summary>
        /// Adds a new Multi-Instance Keyword Record (<acronym title="Multi-Instance Keyword Group">MIKG</acronym>) to the document.
        /// This MIKG must be a <see cref="Meldanix.Unity.RecordType.MultiInstance"/> record type within the Document's DocumentType.
        /// The keyword record must have each of its keyword types specified.
        /// </summary>
        /// <param name="keywordRecord">A new MIKG Keyword Record to add to the document</param>
        /// <exception cref="ArgumentNullException"><paramref name="keywordRecord"/> is null.</exception>
        /// <exception cref="InvalidOperationException"><paramref name="keywordRecord"/> is not a MultiInstance type.</exception>
        public virtual void AddKeywordRecord(EditableKeywordRecord keywordRecord)
        {
            if (keywordRecord == null)
            {
                throw ArgumentExceptions.ObjectNull("keywordRecord");
            }

            // Only MultiInstance records are added whole. Standalone and SingleInstance values go
            // through AddKeyword instead.
            if (!IsMIKG(keywordRecord.KeywordRecord))
            {
                throw new InvalidOperationException("Cannot add a KeywordRecord which is not a MultiInstance type.");
            }

            // Blanks are stripped before validation, so extra blank keywords of one type do not
            // fail the duplicate check.
            RemoveBlankDuplicates(keywordRecord);
            ValidateEditableRecord(keywordRecord);
            KeywordRecords.Add(keywordRecord.KeywordRecord);
            _isModified = true;
        }

        /// <summary>
        /// Removes a keyword from the document.
        /// This keyword must be of a KeywordRecordType in the Document's DocumentType
        /// that has a RecordType of <see cref="Meldanix.Unity.RecordType.SingleInstance"/> or <see cref="Meldanix.Unity.RecordType.StandAlone"/>.
        /// </summary>
        /// <param name="keyword">The Keyword to remove.</param>
        /// <exception cref="ArgumentNullException"><paramref name="keyword"/> is null.</exception>
        /// <exception cref="InvalidOperationException">Keyword's <see cref="Meldanix.Unity.KeywordType"/> is not available in the Document's DocumentType schema.</exception>
        public virtual void RemoveKeyword(Keyword keyword)
        {
            if (keyword == null)
            {
                throw ArgumentExceptions.ObjectNull("keyword");
            }

            KeywordRecord matchingKeyRec = FindAndVerifyKeywordRecord(keyword);
            EditableKeywordRecord editableKeyRec = matchingKeyRec.CreateEditableKeywordRecord();
            editableKeyRec.RemoveKeyword(keyword);
            UpdateKeywordRecordList(editableKeyRec);
        }

        /// <summary>
        /// Removes a MIKG Keyword Record from the document.
        /// </summary>
        /// <param name="keywordRecord">The MIKG Keyword Record to remove from the document</param>
        /// <exception cref="ArgumentNullException"><paramref name="keywordRecord"/> is null.</exception>
        /// <exception cref="InvalidOperationException"><paramref name="keywordRecord"/> is not a MultiInstance type</exception>
        /// <exception cref="InvalidOperationException">Could not find the Keyword Record in the list</exception>
        public virtual void RemoveKeywordRecord(KeywordRecord keywordRecord)
        {
            if (keywordRecord == null)
            {
                throw ArgumentExceptions.ObjectNull("keywordRecord");
            }

            if (!IsMIKG(keywordRecord))
            {
                throw new InvalidOperationException("Cannot remove a KeywordRecord which is not a MultiInstance type.");
            }

            // Membership uses the list's own equality, so the record passed in must match one
            // already held here.
            if (KeywordRecords.Contains(keywordRecord))
            {
                KeywordRecords.Remove(keywordRecord);
                _isModified = true;
            }
            else
            {
                throw new InvalidOperationException(string.Format("Could not find KeywordRecord {0} in KeywordRecordList.", keywordRecord.ID));
            }
        }

        /// <summary>
        /// Replaces the old <see cref="Meldanix.Unity.Keyword"/> with a new Keyword, effectively updating the value to be the new Keyword value.
        /// </summary>
        /// <param name="oldKeyword">The <see cref="Meldanix.Unity.Keyword"/> to be replaced.</param>
        /// <param name="newKeyword">The new keyword.</param>
        public virtual void UpdateKeyword(Keyword oldKeyword, Keyword newKeyword)
        {
            // A null old keyword means there was no value to replace. newKeyword is then added,
            // with AddKeyword's checks and exceptions.
            if (oldKeyword == null)
            {
                // no keyword type exists, so add it
                AddKeyword(newKeyword);
                return;
            }

            KeywordRecord matchingKeyRec = FindAndVerifyKeywordRecord(oldKeyword);
            EditableKeywordRecord editableKeyRec = matchingKeyRec.CreateEditableKeywordRecord();
            editableKeyRec.UpdateKeyword(oldKeyword, newKeyword);
            UpdateKeywordRecordList(editableKeyRec);
        }

        /// <summary>
        /// Updates an MIKG Keyword Record which exists in the document.
        /// </summary>
        /// <param name="keywordRecord">An MIKG Keyword Record to update in the document</param>
        /// <exception cref="ArgumentNullException"><paramref name="keywordRecord"/> is null.</exception>
        /// <exception cref="InvalidOperationException"><paramref name="keywordRecord"/> is not a MultiInstance type</exception>
        /// <exception cref="InvalidOperationException">Could not find the KeywordRecord in the list.</exception>
        /// <exception cref="InvalidOperationException">Found multiple keywords of the same KeywordType in the record.</exception>
        /// <exception cref="InvalidOperationException">Unable to find the KeywordType in the record's KeywordRecordType.</exception>
        public virtual void UpdateKeywordRecord(EditableKeywordRecord keywordRecord)
        {
            if (keywordRecord == null)
            {
                throw ArgumentExceptions.ObjectNull("keywordRecord");
            }

            if (!IsMIKG(keywordRecord.KeywordRecord))
            {
                throw new InvalidOperationException("Cannot update a KeywordRecord which is not a MultiInstance type.");
            }

            // Same order as AddKeywordRecord: strip blanks, validate, then replace the matching
            // original record.
            RemoveBlankDuplicates(keywordRecord);
            ValidateEditableRecord(keywordRecord);
            UpdateKeywordRecordList(keywordRecord);
        }

        private static bool IsMIKG(KeywordRecord keyRec)
        {
            return keyRec.KeywordRecordType.RecordType == RecordType.MultiInstance;
        }

        private static bool IsStandaloneOrSIKG(KeywordRecord keyRec)
        {
            RecordType rt = keyRec.KeywordRecordType.RecordType;
            return rt == RecordType.StandAlone || rt == RecordType.SingleInstance;
        }

        // finds the keyrecord in the list which contains the specific keyword instance
        private KeywordRecord FindAndVerifyKeywordRecord(Keyword keyword)
        {
            // Finds the record holding this exact keyword, so a keyword not taken from this
            // object's records is not found.
            KeywordRecord record = KeywordRecords.Find(keyword);
            if (record == null)
            {
                throw new InvalidOperationException(string.Format("Could not find a KeywordRecord which contains Keyword {0} - {1}", keyword.KeywordType.Name, keyword.Value));
            }

            if (!IsStandaloneOrSIKG(record))
            {
                throw new InvalidOperationException("KeywordRecord " + record.KeywordRecordType.Name + " is not a Standalone or SingleInstance record type.");
            }

            return record;
        }

        // finds the keyrecord in the list which is for the given keywordtype
        private KeywordRecord FindAndVerifyKeywordRecord(KeywordType keywordType)
        {
            // Uses the backing field so a missing document type gives a clear message instead of
            // failing inside the lookup.
            if (_documentType == null)
            {
                throw new InvalidOperationException("Cannot update Keywords with null DocumentType.");
            }

            // The first record type containing the keyword type is used. A keyword type is
            // expected to belong to only one record type.
            KeywordRecordType krType = DocumentType.KeywordRecordTypes.Find(krt => krt.KeywordTypes.Contains(keywordType));
            if (krType == null)
            {
                throw new InvalidOperationException("Could not find a KeywordRecordType which contains KeywordType " + keywordType.Name);
            }

            RecordType rt = krType.RecordType;
            if (rt != RecordType.StandAlone && rt != RecordType.SingleInstance)
            {
                throw new InvalidOperationException(string.Format("KeywordType {0} ({1}) is not part of a Standalone or SingleInstance KeywordRecordType.", keywordType.Name, keywordType.ID));
            }

            // Standalone and SingleInstance types have at most one record each, so a lookup by
            // type is enough.
            KeywordRecord record = KeywordRecords.Find(krType);
            if (record == null)
            {
                // A missing SingleInstance record is created blank on demand. A missing standalone
                // record is an error, because the re-map always adds one.
                if (krType.RecordType == RecordType.SingleInstance)
                {
                    // create one with blank values
                    record = krType.CreateEditableKeywordRecord().OriginalKeywordRecord;
                    KeywordRecords.Add(record);
                }
                else
                {
                    throw new InvalidOperationException(string.Format("Could not find a KeywordRecord of type {0} ({1}) in the keyword record list.", krType.Name, krType.ID));
                }
            }

            return record;
        }

        // not allowed to have a record with more than one keyword of the same keyword type
        // blank records are allowed to have more than one keyword,
        // so just remove the blanks
        private void RemoveBlankDuplicates(EditableKeywordRecord editableKeyRec)
        {
            foreach (KeywordType kt in editableKeyRec.KeywordRecordType.KeywordTypes)
            {
                // kws is a separate result list, so removing from the record while looping over it
                // is allowed.
                KeywordList kws = editableKeyRec.Keywords.FindAll(kt);

                // A single keyword, blank or not, is left as is.
                if (kws.Count <= 1)
                {
                    continue;
                }

                int numRemoved = 0;
                foreach (Keyword kw in kws.Where(kw => kw.IsBlank))
                {
                    editableKeyRec.RemoveKeyword(kw);
                    numRemoved++;
                }

                // if all of the records were removed, add a single blank back in
                if (numRemoved != kws.Count)
                {
                    continue;
                }

                RecordType rt = editableKeyRec.KeywordRecordType.RecordType;
                if (rt == RecordType.SingleInstance || rt == RecordType.MultiInstance)
                {
                    editableKeyRec.AddKeyword(kt.CreateBlankKeyword());
                }
            }
        }

        /// <summary>
        /// Records are matched against the original the editable copy came from, not the edited
        /// state. This keeps the slot and the list order.
        /// </summary>
        private void UpdateKeywordRecordList(EditableKeywordRecord editableKeyRec)
        {
            bool foundRecord = false;
            for (int i = 0; i < KeywordRecords.Count; i++)
            {
                if (KeywordRecords[i].Equals(editableKeyRec.OriginalKeywordRecord))
                {
                    foundRecord = true;
                    // Cleans up blanks that the add or update just above may have left beside a
                    // real value.
                    RemoveBlankDuplicates(editableKeyRec);
                    KeywordRecords[i] = editableKeyRec.KeywordRecord;
                    _isModified = true;
                    break;
                }
            }

            if (!foundRecord)
            {
                throw new InvalidOperationException(string.Format("Could not find KeywordRecord {0} (ID: {1}) in KeywordRecordList", editableKeyRec.KeywordRecordType.Name, editableKeyRec.OriginalKeywordRecord.ID));
            }
        }

        /// <summary>
        /// Called from the DocumentType setter after the new type is stored. It rebuilds the
        /// records, keeping only values the new type still defines.
        /// </summary>
        private void UpdateKeywordsForNewDocumentType()
        {
            // Snapshot taken before Clear, because re-adding goes through AddKeyword and
            // AddKeywordRecord, which change KeywordRecords.
            KeywordRecordList originalRecords = new KeywordRecordList();
            foreach (KeywordRecord kwRecord in KeywordRecords)
            {
                originalRecords.Add(kwRecord);
            }

            KeywordRecords.Clear();

            if (_documentType != null)
            {
                // add the standalone record
                KeywordRecordType standaloneKeyRecType = _documentType.KeywordRecordTypes.Find(krt => krt.RecordType == RecordType.StandAlone);
                // The standalone record is added first, so standalone keywords re-added below have
                // a record to go into.
                KeywordRecords.Add(standaloneKeyRecType.CreateEditableKeywordRecord().KeywordRecord);

                foreach (KeywordRecord keyRec in originalRecords)
                {
                    switch (keyRec.KeywordRecordType.RecordType)
                    {
                        case RecordType.SingleInstance:
                        case RecordType.StandAlone:
                            foreach (Keyword kw in keyRec.Keywords)
                            {
                                // only include it if it still exists in our new doc type
                                if (_documentType.KeywordRecordTypes.FindKeywordType(kw.KeywordType.ID) != null)
                                {
                                    // Standalone blanks are dropped. A SingleInstance blank is
                                    // kept only if its record also has a real value, so empty
                                    // groups are not carried over.
                                    if (kw.IsBlank)
                                    {
                                        if (keyRec.KeywordRecordType.RecordType != RecordType.SingleInstance)
                                        {
                                            continue;
                                        }

                                        if (!keyRec.Keywords.Any(k => !k.IsBlank))
                                        {
                                            continue;
                                        }
                                    }

                                    // Uses the public path, so SingleInstance records are
                                    // recreated on demand and the usual checks apply.
                                    AddKeyword(kw);
                                }
                            }
                            break;
                        case RecordType.MultiInstance:
                            // only include it if it still exists in our new doc type and contains a non-blank keyword
                            if (keyRec.Keywords.Any(kw => !kw.IsBlank) && _documentType.KeywordRecordTypes.Find(keyRec.KeywordRecordType.ID) != null)
                            {
                                AddKeywordRecord(keyRec.CreateEditableKeywordRecord());
                            }
                            break;

                        default:
                            // Any other RecordType stops the re-map. At that point KeywordRecords
                            // holds only what was re-added so far.
                            throw new InvalidOperationException("Invalid RecordType for KeywordRecord " + keyRec.KeywordRecordType.Name + ".");
                    }
                }
            }
        }

        /// <summary>
        /// Each keyword must belong to the record's type, and each keyword type may appear at most
        /// once. Run it after RemoveBlankDuplicates.
        /// </summary>
        private void ValidateEditableRecord(EditableKeywordRecord keywordRecord)
        {
            KeywordRecordType keyRecordType = keywordRecord.KeywordRecordType;
            if (keyRecordType == null)
            {
                throw ArgumentExceptions.Custom(
                    "recType",
                    "Unable to validate keyword record without the record type defined.");
            }

            // Used only as a set of keyword type IDs already seen; the bool value is never read.
            Dictionary<long, bool> processedKeywordTypes = new Dictionary<long, bool>();

            foreach (Keyword kw in keywordRecord.Keywords)
            {
                long kwTypeId = kw.KeywordType.ID;
                if (keyRecordType.KeywordTypes.Find(kwTypeId) == null)
                {
                    throw new InvalidOperationException("Unable to find keyword type '"
                        + kw.KeywordType.Name + "' in keyword record type '"
                        + keyRecordType.Name + "'");
                }
                else if (processedKeywordTypes.ContainsKey(kwTypeId))
                {
                    throw new InvalidOperationException(
                        "Invalid keyword record two keywords of type '"
                        + kw.KeywordType.Name + "' were found.");
                }

                processedKeywordTypes.Add(kwTypeId, false);
            }
        }
    }
}
