using System.Collections.Generic;
using Meldanix.Common.Core;
using Meldanix.Common.Core.Adapters;
using Meldanix.Common.Core.Keywords;

namespace Meldanix.Disconnected.Core.Adapters
{
    /// <summary>
    /// Fills keyword records from the locally stored keyset data. Expand walks the current record
    /// list: for each record it gathers the keyset rows whose primary value matches one of the
    /// record's primary keywords, then hands each row's values to fillKeysetValue. The derived
    /// strategy decides, through the pre and post hooks, where the values land.
    /// </summary>
    internal abstract class KeysetExpansionStrategy
    {
        /// <summary>Called before the expansion starts.</summary>
        protected abstract void preExpansion();

        /// <summary>Called after every record has been expanded.</summary>
        protected abstract void postExpansion();

        /// <summary>Called for each record before its keyset rows are gathered.</summary>
        protected abstract void preKeywordRecordExpansion();

        /// <summary>Called for each record once its keyset rows are in FilledKeysetValues.</summary>
        protected abstract void postKeywordRecordExpansion();

        /// <summary>Called for each record before its gathered rows are filled.</summary>
        protected abstract void preKeywordRecordFilled();

        /// <summary>Called for each record after all its gathered rows are filled.</summary>
        protected abstract void postKeywordRecordFilled();

        /// <summary>Called before the values of one gathered row are filled.</summary>
        protected abstract void preKeysetExpansion();

        /// <summary>Called after the values of one gathered row are filled.</summary>
        protected abstract void postKeysetExpansion();

        /// <summary>Called for each value of a gathered row.</summary>
        protected abstract void fillKeysetValue( KeysetValueSkeleton keysetValue );

        protected readonly Meldanix.ISession _session;
        private readonly KeysetExpansionContext _context;

        internal KeysetExpansionStrategy( Meldanix.ISession session, KeysetExpansionContext context )
        {
            _session = session;
            _context = context;
        }

        /// <summary>
        /// The records to expand; Expand returns this list as the derived strategy leaves it.
        /// </summary>
        protected KeywordRecordList CurrentRecordList { get; set; }

        /// <summary>The record being expanded.</summary>
        protected KeywordRecord CurrentRecord { get; private set; }

        /// <summary>The current record's keywords of the keyset's primary keyword type.</summary>
        protected KeywordList CurrentPrimaryKeywords { get; private set; } = new KeywordList();

        /// <summary>
        /// Keyword types the derived strategy has already filled for the current record; cleared
        /// before each record's rows are filled.
        /// </summary>
        protected HashSet<KeywordType> CurrentFilteredKeywordTypes { get; } = new HashSet<KeywordType>();

        /// <summary>The gathered keyset rows of the current record, one list of values per row.</summary>
        protected List<KeysetValueSkeletonList> FilledKeysetValues { get; } = new List<KeysetValueSkeletonList>();

        /// <summary>The keyset to expand from; 0 expands nothing.</summary>
        internal long KeysetID { get; set; }

        /// <summary>A specific keyword record instance, 0 for all.</summary>
        internal long KeywordRecordInstanceID { get; set; }

        /// <summary>A specific keyset data instance; 0 or less searches by the primary value.</summary>
        internal long KeysetDataInstanceID { get; set; }

        internal KeysetExpansionOptions KeysetExpansionOptions { get; set; } = KeysetExpansionOptions.AllowMultiKeywordExpansion;

        /// <summary>
        /// Runs the expansion and returns the record list the derived strategy leaves.
        /// </summary>
        public KeywordRecordList Expand()
        {
            preExpansion();

            // A copy is walked, so records the hooks add to the list are not expanded themselves.
            var records = new List<KeywordRecord>();
            if ( CurrentRecordList != null )
            {
                foreach ( KeywordRecord record in CurrentRecordList )
                {
                    records.Add( record );
                }
            }

            foreach ( KeywordRecord record in records )
            {
                CurrentRecord = record;
                FilledKeysetValues.Clear();
                preKeywordRecordExpansion();

                gatherKeysetValues();

                postKeywordRecordExpansion();
                preKeywordRecordFilled();
                CurrentFilteredKeywordTypes.Clear();
                foreach ( KeysetValueSkeletonList keysetValues in FilledKeysetValues )
                {
                    preKeysetExpansion();
                    foreach ( KeysetValueSkeleton keysetValue in keysetValues )
                    {
                        fillKeysetValue( keysetValue );
                    }
                    postKeysetExpansion();
                }
                postKeywordRecordFilled();
            }

            postExpansion();
            return CurrentRecordList;
        }

        /// <summary>
        /// Puts one list of values in FilledKeysetValues for every keyset row found for each of
        /// the current record's primary keywords. A second row for one primary keyword under
        /// DisallowMultiKeywordExpansion drops the record's rows.
        /// </summary>
        private void gatherKeysetValues()
        {
            CurrentPrimaryKeywords = new KeywordList();
            if ( KeysetID <= 0 )
            {
                return;
            }

            IKeysetAdapter keyset = _context.GetKeyset( KeysetID );
            KeywordType primaryKeywordType = keyset.PrimaryKeywordType;
            if ( primaryKeywordType == null )
            {
                return;
            }

            CurrentPrimaryKeywords = CurrentRecord.Keywords.GetKeywordsOfType( primaryKeywordType.ID );
            foreach ( Keyword primaryKeyword in CurrentPrimaryKeywords )
            {
                IKeysetDataResultsAdapter results = KeysetDataInstanceID > 0
                    ? keyset.FindDataForKeysetDataInstanceID( primaryKeyword.NormalizedString, KeysetDataInstanceID )
                    : keyset.FindData( primaryKeyword.NormalizedString );

                long rowNumber = 0;
                foreach ( IKeysetDataAdapter keysetData in results )
                {
                    if ( rowNumber > 0 && ( KeysetExpansionOptions & KeysetExpansionOptions.DisallowMultiKeywordExpansion ) != 0 )
                    {
                        FilledKeysetValues.Clear();
                        return;
                    }

                    FilledKeysetValues.Add( keysetData.KeysetValues );
                    rowNumber++;
                }
            }
        }
    }
}
