/*
 * Stages edits to the keywords and keyword records of a document, an unindexed document or a
 * folder into the inherited Package. Each constructor seeds Package.ExistingRecords with clones of
 * the target's multi-instance records. Record removals go into Package.RemovedRecords and record
 * updates into Package.SetKeywords. VerifyRecordWasNotChangedBefore allows at most one staged
 * change per record. Every public method here first calls VerifyNotApplied and VerifyDocumentType
 * before touching the package.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Meldanix.Unity
{
    /// <summary>
    /// Represents record-type-aware keyword modifier that allows editing existing records.
    /// Use the the methods provided by this class to add, update, and remove keywords or keyword records.
    /// </summary>
    public abstract class EditableKeywordModifier : AddOnlyKeywordModifier
    {
        /// <summary>
        /// Set only by the document constructor; it stays null for folder and unindexed-document
        /// modifiers.
        /// </summary>
        internal Document Document { get; }

        /// <summary>
        /// Set only by the folder constructor. UpdateKeywordRecord reads its FolderType name when
        /// the target is not a document.
        /// </summary>
        internal Folder Folder { get; }

        internal EditableKeywordModifier( Application application, Document document, DocumentType documentType )
            : base(application, documentType, false)
        {
            Document = document;

            // Only multi-instance records are seeded, and as clones. RemoveKeywordRecord and
            // UpdateKeywordRecord reject any record that ExistingRecords does not contain.
            foreach (KeywordRecord krec in document.KeywordRecords)
            {
                if (krec.KeywordRecordType.RecordType == RecordType.MultiInstance)
                {
                    Package.ExistingRecords.Add(krec.Clone() as KeywordRecord);
                }
            }
        }

        internal EditableKeywordModifier( Application application,
                                          UnindexedDocument unindexedDocument, DocumentType documentType )
            : base(application, documentType, true)
        {
            // An unindexed document may have no keyword records yet, and then nothing is seeded
            // here.
            if (unindexedDocument.KeywordRecords != null)
            {
                foreach (KeywordRecord krec in unindexedDocument.KeywordRecords)
                {
                    if (krec.KeywordRecordType.RecordType == RecordType.MultiInstance)
                    {
                        Package.ExistingRecords.Add(krec.Clone() as KeywordRecord);
                    }
                }
            }
        }

        internal EditableKeywordModifier( Application application, Folder folder, FolderType folderType )
            : base(application, folderType)
        {
            Folder = folder;

            foreach (KeywordRecord krec in folder.KeywordRecords)
            {
                if (krec.KeywordRecordType.RecordType == RecordType.MultiInstance)
                {
                    Package.ExistingRecords.Add(krec.Clone() as KeywordRecord);
                }
            }
        }

        /// <summary>
        /// Removes a keyword from the <see cref="EditableKeywordModifier"/>.
        /// </summary>
        public virtual void RemoveKeyword(Keyword keyword)
        {
            VerifyNotApplied();
            VerifyDocumentType();
            DoKeywordAction(keyword, null, KeywordModificationPackage.KeywordActionType.Remove);
        }

        /// <summary>
        /// Removes a keyword record from the <see cref="EditableKeywordModifier"/>.
        /// </summary>
        /// <param name="keywordRecord">The keyword record to remove.</param>
        /// <remarks>Single instance keyword records cannot be removed by a keyword modifier.</remarks>
        public virtual void RemoveKeywordRecord(KeywordRecord keywordRecord)
        {
            VerifyNotApplied();
            VerifyDocumentType();

            if (keywordRecord == null)
            {
                throw ArgumentExceptions.ObjectNull("keywordRecord");
            }
            // The record must match one seeded by a constructor; otherwise nothing is staged and
            // the call throws.
            if (!Package.ExistingRecords.Contains(keywordRecord))
            {
                throw new InvalidOperationException(string.Format("KeywordRecord does not exist on {0}", TargetType));
            }
            switch (keywordRecord.KeywordRecordType.RecordType)
            {
                case RecordType.MultiInstance:
                    RemoveMIKG(keywordRecord);
                    break;
                default:
                    throw new InvalidOperationException(string.Format("Cannot Remove KeywordRecord of type {0} with ID {1}",
                                                                      keywordRecord.KeywordRecordType.RecordType,
                                                                      keywordRecord.ID));
            }
        }

        /// <summary>
        /// Updates a keyword in the <see cref="EditableKeywordModifier"/>.
        /// </summary>
        /// <remarks>If the value of <paramref name="newKeyword"/> is the same as the value of <paramref name="oldKeyword"/>,
        /// only the <b>data</b> of the keyword is updated; the position of keyword remains the same.
        /// Otherwise, the keyword is removed from its old position and added to the end of the keyword group/keyword
        /// group list, that is, the position (relevancy) is updated as well.</remarks>
        public virtual void UpdateKeyword(Keyword oldKeyword, Keyword newKeyword)
        {
            VerifyNotApplied();
            VerifyDocumentType();

            // A null oldKeyword turns the update into a plain add of newKeyword.
            if (oldKeyword == null)
            {
                DoKeywordAction(newKeyword, null, KeywordModificationPackage.KeywordActionType.Add);
                return;
            }
            if (oldKeyword.KeywordType != newKeyword.KeywordType)
            {
                throw ArgumentExceptions.Custom(nameof(newKeyword), "Cannot update Keywords of different Keyword Types.");
            }

            DoKeywordAction(newKeyword, oldKeyword, KeywordModificationPackage.KeywordActionType.Update);
        }

        /// <summary>
        /// Updates a keyword record in the <see cref="EditableKeywordModifier"/>.
        /// </summary>
        /// <param name="keywordRecord">The keyword record to update.</param>
        /// <remarks>Single instance keyword records cannot be updated by a keyword modifier.</remarks>
        public virtual void UpdateKeywordRecord(EditableKeywordRecord keywordRecord)
        {
            VerifyNotApplied();
            VerifyDocumentType();

            if (keywordRecord == null)
            {
                throw ArgumentExceptions.ObjectNull("keywordRecord");
            }

            // The editable record carries both the record it was created from and its edited copy.
            // The original must be in ExistingRecords, and the copy supplies the new keyword
            // values.
            var oldRecord = keywordRecord.OriginalKeywordRecord;
            var newRecord = keywordRecord.KeywordRecord;
            if (!Package.ExistingRecords.Contains(oldRecord))
            {
                throw new InvalidOperationException(string.Format("The specified keyword record was not created from a record that exists in this {0}", TargetType));
            }
            switch (oldRecord.KeywordRecordType.RecordType)
            {
                case RecordType.MultiInstance:
                    ValidateEditableRecord(keywordRecord);
                    UpdateSingleOrMultiInstanceKeywordGroup(oldRecord, newRecord);
                    break;
                default:
                    string type = TargetType == KeywordModifierTargetType.Document ? "DocumentType" : "FolderType";
                    string name = TargetType == KeywordModifierTargetType.Document
                                      ? DocumentType.Name
                                      : Folder.FolderType.Name;
                    throw new InvalidOperationException(string.Format("RecordType ({0}) is not valid for this {1} ({2})",
                                                                      oldRecord.KeywordRecordType.RecordType, type, name));
            }
        }

        /// <summary>
        /// Stages removal keyed by instance ID and record type ID. The flag value false is stored
        /// with the key.
        /// </summary>
        private void RemoveMIKG( KeywordRecord keywordRecord )
        {
            VerifyRecordWasNotChangedBefore(keywordRecord);
            var pair = new KeywordModificationPackage.KeywordRecordInfo
            {
                InstanceID = keywordRecord.ID,
                Type = keywordRecord.KeywordRecordType.ID
            };

            if (!Package.RemovedRecords.ContainsKey(pair))
            {
                Package.RemovedRecords.Add(pair, false);
            }
        }

        /// <summary>
        /// Stages only the differences between the two records. Updated keywords whose type is new,
        /// or whose value differs from the original, are added. Original keyword types missing from
        /// the update are added as empty keywords carrying only the type ID. For example, original
        /// {A=1, B=2} and updated {A=1, C=3} give info.Keywords = [C=3, B(empty)], because A is
        /// unchanged.
        /// </summary>
        private void UpdateSingleOrMultiInstanceKeywordGroup( KeywordRecord originalKeywordRecord,
                                                              KeywordRecord updatedKeywordRecord )
        {
            VerifyRecordWasNotChangedBefore(originalKeywordRecord);
            KeywordModificationPackage.KeywordRecordInfo info;
            info.InstanceID = originalKeywordRecord.ID;
            info.Type = originalKeywordRecord.KeywordRecordType.ID;
            info.Keywords = new KeywordList();

            // ToDictionary throws ArgumentException if the original record holds two keywords of
            // the same type.
            Dictionary<long, Keyword> keywordsToRemove =
                originalKeywordRecord.Keywords.ToDictionary(origkeyword => origkeyword.KeywordTypeID);
            foreach (Keyword updatedRecordKeyword in updatedKeywordRecord.Keywords)
            {
                Keyword origKeyword;
                if (!keywordsToRemove.TryGetValue(updatedRecordKeyword.KeywordTypeID, out origKeyword) ||
                    !updatedRecordKeyword.Equals(origKeyword))
                {
                    info.Keywords.Add(updatedRecordKeyword);
                }
                // Because matches are removed by type, a second updated keyword of the same type
                // finds no match and is always staged.
                keywordsToRemove.Remove(updatedRecordKeyword.KeywordTypeID);
            }
            foreach (Keyword keyword in keywordsToRemove.Values)
            {
                var nllKeyword = new Keyword(this.Application) { KeywordTypeID = keyword.KeywordTypeID };
                info.Keywords.Add(nllKeyword);
            }

            // SetKeywords is keyed by the original record ID. A repeat update of the same record
            // is reported by the check at the top before this Add could throw on a duplicate key.
            Package.SetKeywords.Add(originalKeywordRecord.ID, info);
        }

        /// <summary>
        /// A record counts as already changed if any staged removal has its instance ID or
        /// SetKeywords holds its ID. Removal is reported first when both apply.
        /// </summary>
        private void VerifyRecordWasNotChangedBefore( KeywordRecord keywordRecord )
        {
            bool alreadyBeingRemoved =
                Package.RemovedRecords.Keys.Any(info => info.InstanceID == keywordRecord.ID);
            bool alreadyBeingUpdated = Package.SetKeywords.ContainsKey(keywordRecord.ID);
            if (alreadyBeingRemoved || alreadyBeingUpdated)
            {
                // IDs of zero or below are described as the single instance record; for example,
                // ID 0 gives "Already updating single instance keyword record".
                var recordDescription = keywordRecord.ID > 0
                                            ? string.Format("KeywordRecord with ID: {0}", keywordRecord.ID)
                                            : "single instance keyword record";

                throw new InvalidOperationException("Already " +
                                                    (alreadyBeingRemoved ? "removing" : "updating") + " " +
                                                    recordDescription);
            }
        }
    }
}
