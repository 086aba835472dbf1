/*
 * Expands a keyset into keyword records for one document type through the base class's pre and
 * post hooks. preExpansion points the current record list at the context's skeletons and picks the
 * keyset. fillKeysetValue puts each value into the record being filled, into a record of another
 * record type, or into a new record. New records are staged for each keyset expansion and then
 * gathered across all of them. postExpansion merges them with the skeletons into the context's
 * KeywordRecords and makes that list current.
 */
using System.Linq;
using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.Common.Core.Keywords;
using Meldanix.Keywords;

namespace Meldanix.Disconnected.Core.Adapters
{
    internal class DocumentTypeExpansionStrategy : KeysetExpansionStrategy
    {
        internal DocumentTypeExpansionStrategy( DocumentTypeExpansionContext context )
            : base( DisconnectedSession.Current, context )
        {
            // Instance positions counted in postKeywordRecordExpansion start at 1, so a
            // KeywordRecordInstanceID of 1 selects the first column-stored record.
            RecordInstance = 1;
            ExpandSpecificInstance = false;
            Context = context;
        }

        private KeywordTypeList _currentRecordKeywordTypes;
        /// <summary>
        /// Records created during one keyset expansion; postKeysetExpansion moves them into
        /// _allNewKeywordRecords and then clears this list.
        /// </summary>
        private readonly KeywordRecordList _newKeywordRecords = new KeywordRecordList();
        /// <summary>
        /// Records gathered over every keyset expansion, merged into the context by postExpansion.
        /// </summary>
        private readonly KeywordRecordList _allNewKeywordRecords = new KeywordRecordList();
        private readonly DocumentTypeExpansionContext Context;

        private bool ExpandSpecificInstance { get; set; }

        private long RecordInstance { get; set; }

        protected KeywordRecordList KeywordRecordsCreatedDuringCurrentKeysetExpansion => _newKeywordRecords;

        /// <summary>
        /// Pending record for a column-stored keyset, set by fillKeysetValue or postKeysetExpansion
        /// and staged, then cleared, by postKeywordRecordFilled or postKeysetExpansion.
        /// </summary>
        protected KeywordRecord KeywordRecordCreatedDuringCurrentKeysetExpansion { get; set; }

        protected KeywordRecordList KeywordRecordsCreatedAcrossAllKeysetExpansions => _allNewKeywordRecords;

        protected override void preExpansion()
        {
            CurrentRecordList = Context.KeywordRecordSkeletons;

            // A keyset that is already set is kept; otherwise the context's KeysetID wins when
            // positive. Example: a context value of 0 and a document type value of 12 give 12.
            if ( KeysetID == 0 )
            {
                KeysetID = Context.KeysetID > 0 ? Context.KeysetID : Context.DocumentType.KeysetID;
            }
        }

        protected override void postExpansion()
        {
            // Multi-instance records are appended, and single-instance records replace the first
            // record of their group. Stand-alone records hand their keywords to the first record
            // of their group, and if there is none this loop does not add them. The lookups also
            // see records added earlier in this same loop.
            foreach( KeywordRecord skeleton in KeywordRecordsCreatedAcrossAllKeysetExpansions )
            {
                if( skeleton.KeywordRecordType.IsMultiInstance() )
                {
                    Context.AddKeywordRecord( skeleton );
                }
                else if( skeleton.KeywordRecordType.IsSingleInstance() )
                {
                    var keywordRecordList = Context.KeywordRecords.GetRecordsForGroup( skeleton.KeywordRecordType.ID );
                    if( keywordRecordList != null && keywordRecordList.Count > 0 )
                    {
                        Context.KeywordRecords.Remove( keywordRecordList[ 0 ] );
                    }

                    Context.AddKeywordRecord( skeleton );
                }
                else if( skeleton.KeywordRecordType.IsStandAlone() )
                {
                    var keywordRecordList = Context.KeywordRecords.GetRecordsForGroup( skeleton.KeywordRecordType.ID );
                    if( keywordRecordList != null && keywordRecordList.Count > 0 )
                    {
                        foreach( var skeletonKeyword in skeleton.Keywords )
                        {
                            keywordRecordList[ 0 ].AddKeyword( skeletonKeyword );
                        }
                    }
                }
            }

            // The current record list goes in after the new records, then duplicates are dropped
            // and the merged list becomes current.
            Context.KeywordRecords.AddRange( CurrentRecordList );
            Context.KeywordRecords.RemoveDuplicates();

            CurrentRecordList = Context.KeywordRecords;
        }

        protected override void preKeywordRecordExpansion()
        {
            ExpandSpecificInstance = false;

            if( KeywordStorageType.ColumnStoredKeywordRecordTable == CurrentRecord.Type && KeywordRecordInstanceID > 0 )
            {
                ExpandSpecificInstance = true;
            }
        }

        protected override void postKeywordRecordExpansion()
        {
            // Only the record whose position equals KeywordRecordInstanceID keeps its filled
            // values. Example: with an ID of 2, positions 1 and 3 are cleared and 2 is kept.
            // RecordInstance is set only here and in the constructor, so the count runs over every
            // column-stored record.
            if( ExpandSpecificInstance )
            {
                if( RecordInstance != KeywordRecordInstanceID )
                {
                    FilledKeysetValues.Clear();
                }

                RecordInstance++;
            }
        }

        protected override void preKeywordRecordFilled()
        {
            // Keyword-table records take their types from the keywords they hold, and other
            // storage types take every type defined on the record type.
            if( CurrentRecord.Type == KeywordStorageType.KeywordTable )
            {
                _currentRecordKeywordTypes = new KeywordTypeList();
                foreach( var keyword in CurrentRecord.Keywords )
                {
                    _currentRecordKeywordTypes.Add( keyword.KeywordType );
                }
            }
            else
            {
                _currentRecordKeywordTypes = new KeywordTypeList( CurrentRecord.KeywordRecordType.KeywordTypes );
            }
        }

        protected override void postKeywordRecordFilled()
        {
            var keywordList = CurrentRecord.Keywords;

            //We only want unique/non-blank keywords
            keywordList.RemoveBlanks();
            keywordList.RemoveDuplicates();

            // A record created by fillKeysetValue is staged and the slot cleared, so the next
            // record starts with nothing pending.
            if( KeywordRecordCreatedDuringCurrentKeysetExpansion != null )
            {
                KeywordRecordsCreatedDuringCurrentKeysetExpansion.Add( KeywordRecordCreatedDuringCurrentKeysetExpansion );
                KeywordRecordCreatedDuringCurrentKeysetExpansion = null;
            }
        }

        protected override void preKeysetExpansion()
        {
            //Do nothing.
        }

        protected override void postKeysetExpansion()
        {
            if( CurrentRecord.Type == KeywordStorageType.ColumnStoredKeywordRecordTable )
            {
                // Only a non-blank pending record is staged. A blank one stays pending, which also
                // keeps a virtual record from being created below.
                if( KeywordRecordCreatedDuringCurrentKeysetExpansion != null && !KeywordRecordCreatedDuringCurrentKeysetExpansion.IsBlank )
                {
                    KeywordRecordsCreatedDuringCurrentKeysetExpansion.Add( KeywordRecordCreatedDuringCurrentKeysetExpansion );
                    KeywordRecordCreatedDuringCurrentKeysetExpansion = null;
                }

                // With FillVirtualRecords set, an empty record of the current type becomes
                // pending, so the next fillKeysetValue adds to it instead of seeding one from the
                // primary keyword.
                if( KeywordRecordCreatedDuringCurrentKeysetExpansion == null &&
                    KeysetExpansionOptions.IsFlagSet( KeysetExpansionOptions.FillVirtualRecords ) )
                {
                    KeywordRecordCreatedDuringCurrentKeysetExpansion = CurrentRecord.KeywordRecordType.CreateKeywordRecord( _session );
                }
            }

            // This runs for every storage type, so records created in the other-record-type branch
            // are collected too.
            KeywordRecordsCreatedAcrossAllKeysetExpansions.AddRange( KeywordRecordsCreatedDuringCurrentKeysetExpansion );
            KeywordRecordsCreatedDuringCurrentKeysetExpansion.Clear();
        }

        protected override void fillKeysetValue( KeysetValueSkeleton keysetValue )
        {
            var keywordList = CurrentRecord.Keywords;
            var kt = keysetValue.KeywordType;
            KeywordRecordType krt;
            if (!Context.GetKeywordRecordTypeForKeywordType(Context.DocumentType, kt, out krt))
            {
                return;
            }

            var isFillKeywordsOptimized = KeysetExpansionOptions.IsFlagSet(KeysetExpansionOptions.FillKeywordsOptimized);
            // A value belongs to the record being filled only when both the record type kind and
            // the ID match.
            if (CurrentRecord.KeywordRecordType.Type == krt.Type && CurrentRecord.KeywordRecordType.ID == krt.ID)
            {
                switch (CurrentRecord.Type)
                {
                    case KeywordStorageType.KeywordTable:
                        // A type already in the filtered set is skipped, and with
                        // FillKeywordsOptimized the type is added so that later values of it are
                        // skipped.
                        if (CurrentFilteredKeywordTypes.Contains(kt))
                        {
                            return;
                        }

                        if (isFillKeywordsOptimized)
                        {
                            CurrentFilteredKeywordTypes.Add(kt);
                        }

                        var existingKeywords = keywordList.GetKeywordsOfType(kt.ID);
                        // When optimized, exactly one existing keyword of this type is overwritten
                        // in place, while zero or several lead to an add.
                        if (isFillKeywordsOptimized && 1 == existingKeywords.Count<Keyword>())
                        {
                            keysetValue.CopyValueToKeyword(existingKeywords.First<Keyword>());
                            return;
                        }

                        CurrentRecord.AddKeyword(keysetValue.CreateKeyword());

                        break;

                    case KeywordStorageType.KeywordRecordTable:
                        CurrentRecord.AddKeyword(keysetValue.CreateKeyword());
                        break;

                    case KeywordStorageType.ColumnStoredKeywordRecordTable:
                        //For this storage type, we're going to create cloned KeywordRecords for each instance of the record type found
                        var newKeywordRecord = KeywordRecordCreatedDuringCurrentKeysetExpansion;

                        // With nothing pending, an optimized fill where only one keyword shares
                        // the primary value fills the current record and leaves nothing pending.
                        // Otherwise a new record seeded with the primary keyword becomes pending.
                        if (newKeywordRecord == null)
                        {
                            var primaryKeyword = CurrentPrimaryKeywords.First<Keyword>();

                            if (isFillKeywordsOptimized && 1 == primaryKeywordsWithSameValue(primaryKeyword))
                            {
                                newKeywordRecord = CurrentRecord;
                            }
                            else
                            {
                                newKeywordRecord = CurrentRecord.KeywordRecordType.CreateKeywordRecord(_session);
                                newKeywordRecord.AddKeyword(primaryKeyword);

                                KeywordRecordCreatedDuringCurrentKeysetExpansion = newKeywordRecord;
                            }
                        }

                        newKeywordRecord.AddKeyword(keysetValue.CreateKeyword());
                        break;
                }
            }
            else
            {
                // A column-stored current record has no case here, so values for other record
                // types are not placed.
                switch (CurrentRecord.Type)
                {
                    case KeywordStorageType.KeywordTable:
                    case KeywordStorageType.KeywordRecordTable:
                        KeywordRecordList targetKrtList = null;

                        //If we 'know' the type is not multi-instance, then we can look in our existing set of records
                        if (!krt.IsMultiInstance())
                        {
                            targetKrtList = CurrentRecordList.GetRecordsForGroup(krt.ID);
                        }

                        //Did we not find anything, or not look and the list is null?
                        if (targetKrtList == null || targetKrtList.Count == 0)
                        {
                            //Look in our newly created records
                            targetKrtList = KeywordRecordsCreatedDuringCurrentKeysetExpansion.GetRecordsForGroup(krt.ID);
                        }

                        //Didn't find it in our new records
                        if (targetKrtList.Count == 0)
                        {
                            //So, create one and add it to our 'new' list
                            var newRecord = krt.CreateKeywordRecord(_session);
                            // Adding the new record to the per-expansion list lets later values of
                            // this record type in the same expansion reuse it.
                            targetKrtList.Add(newRecord);
                            KeywordRecordsCreatedDuringCurrentKeysetExpansion.Add(targetKrtList[0]);
                        }

                        // Stand-alone values are taken once per keyword type, and here the type is
                        // marked even when the optimized option is off. An existing single keyword
                        // is overwritten only when the option is on.
                        if (!krt.IsStandAlone())
                        {
                            targetKrtList[0].AddKeyword(keysetValue.CreateKeyword());
                        }
                        else if (!CurrentFilteredKeywordTypes.Contains(kt))
                        {
                            CurrentFilteredKeywordTypes.Add(kt);

                            var existingKeywords = targetKrtList[0].Keywords.GetKeywordsOfType(kt.ID);
                            if (isFillKeywordsOptimized && 1 == existingKeywords.Count<Keyword>())
                            {
                                keysetValue.CopyValueToKeyword(existingKeywords.First<Keyword>());
                                return;
                            }

                            targetKrtList[0].AddKeyword(keysetValue.CreateKeyword());
                        }

                        break;
                }
            }
        }

        private long primaryKeywordsWithSameValue( Keyword primaryKeyword )
        {
            long count = 0;
            // Counts keywords of the primary's type across the whole current record list that
            // compare equal to it; fillKeysetValue treats exactly 1 as unique.
            foreach( var kw in CurrentRecordList.Keywords.GetKeywordsOfType( primaryKeyword.KeywordType.ID ) )
            {
                if( primaryKeyword.CompareTo( kw ) == 0 )
                {
                    count = count + 1;
                }
            }

            return count;
        }
    }
}
