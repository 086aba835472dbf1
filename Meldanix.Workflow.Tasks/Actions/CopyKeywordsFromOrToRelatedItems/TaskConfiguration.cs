/*
 * Maps the settings for copying keywords between a work item and its related items to and from two
 * stored forms: database columns, through an internal reader and writer, and Studio's keyed
 * configuration. Direction is not kept in its own field but in the task type itself, copy to
 * versus copy from a related document. The selected-keywords-only choice is one bit in the FLAGS
 * column, and the conciliation option is encoded as bits in the KEYTYPENUM column. ParseCopyFlags
 * and CalculateCopyFlags are shared by both paths, so the database and Studio forms use one bit
 * layout for the conciliation option, and keyword type IDs are read back only while the
 * selected-only bit is set.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

using Meldanix.Workflow.DatabaseFlags;
using Meldanix.Workflow.Shared;
using Guard = Meldanix.Workflow.Shared.Guard;
using Meldanix.Workflow.Configuration;

using FenteLor;
using Meldanix.Data;


namespace Meldanix.Workflow.Tasks.Actions.CopyKeywordsFromOrToRelatedItems
{
    /// <summary>
    /// The type specific action configuration settings
    /// </summary>
    [DataContract(Name= "CopyKeywordsFromOrToRelatedItemsTask", Namespace= "")]
    public class TaskConfiguration : TaskConfigurationBase
    {
        #region Inner classes

        /// <summary>
        /// Task configuration constants
        /// </summary>
        private static class TaskConfigurationConstants
        {
            /// <summary>
            /// Flags
            /// </summary>
            public const string Flags = "Flags";

            /// <summary>
            /// CopyFlags
            /// </summary>
            public const string CopyFlags = "CopyFlags";

            /// <summary>
            /// CopyToRelatedDoc
            /// </summary>
            public const string CopyToRelatedDoc = "CopyToRelatedDoc";

            /// <summary>
            /// SelectedKeywordTypes
            /// </summary>
            public const string SelectedKeywordTypes = "SelectedKeywordTypes";
        }

        #endregion
        #region Public properties

        /// <summary>
        /// Keywords from this work item will be copied to a related item or value will be copied from a related item.
        /// </summary>
        public bool AreKeywordsCopiedToRelatedItems
        {
            get { return _areKeywordsCopiedToRelatedItems; }

            set { SetField( ref _areKeywordsCopiedToRelatedItems, value ); }
        }
        
        /// <summary>
        /// Only selected keywords will be copied.
        /// </summary>
        public bool AreOnlySelectedKeywordsCopied
        {
            get { return _areOnlySelectedKeywordsCopied; }

            set { SetField( ref _areOnlySelectedKeywordsCopied, value ); }
        }

        /// <summary>
        /// IDs for selected keyword types
        /// </summary>
        public IEnumerable< long > SelectedKeywordTypeIDs
        {
            // Null until assigned, and both write paths skip it when null. ReadOverride assigns it
            // only when the selected-only bit is set, so otherwise it keeps whatever value it
            // already held.
            get { return _selectedKeywordTypeIDs; }

            set { SetField( ref _selectedKeywordTypeIDs, value ); }
        }

        /// <summary>
        /// Conciliation option for copying keywords
        /// </summary>
        public CopyKeywordsOptions ConciliationOption
        {
            // Decoded from stored bits by ParseCopyFlags and encoded by CalculateCopyFlags, so any
            // new option needs a case in both to survive a save and reload.
            get { return _conciliationOption; }

            set { SetField( ref _conciliationOption, value ); }
        }
        #endregion
        #region Base method overrides

        /// <summary>
        /// Rebuilds the settings from database columns: direction from the task type, the
        /// selected-only bit from FLAGS, the keyword type list from the second keyword-type set,
        /// and the conciliation option from KEYTYPENUM.
        /// </summary>
        protected override void ReadOverride( ITaskConfigurationSerializationContext ctx, ITaskTypeConfigurationReader reader )
        {
            Guard.VerifyArgumentNotNull( reader, "reader" );

            var internalReader = GetReaderAs<ITaskTypeConfigurationInternalReader>( reader );

            // Any task type other than copy-to-related-document reads as false, so an unexpected
            // type is treated as copy-from.
            AreKeywordsCopiedToRelatedItems = 
                internalReader.GetTaskType<ActionType>() == ActionType.Key_CopyKeywordsToRelatedDocument;

            long flags = internalReader.ReadColumn<long>( action.Columns.FLAGS );
            AreOnlySelectedKeywordsCopied = ( ( ActionFlags ) flags ).IsFlagSet( ActionFlags.FromWorkItemProperty );

            // The keyword type list is loaded only when the bit is set; with the bit clear the
            // property is not touched.
            if ( AreOnlySelectedKeywordsCopied )
            {
                SelectedKeywordTypeIDs = internalReader.GetTaskxKeywordTypes( secondSet: true );
            }

            // For this task KEYTYPENUM carries the conciliation bits that WriteOverride writes,
            // decoded by the same helper the Studio path uses.
            long copyFlags = internalReader.ReadColumn<long>( action.Columns.KEYTYPENUM );
            ConciliationOption = ParseCopyFlags( copyFlags );
        }

        /// <summary>
        /// Inverse of ReadOverride: the direction becomes the task type, the selected-only choice a
        /// FLAGS bit, the keyword types the second keyword-type set, and the conciliation option
        /// the KEYTYPENUM bits.
        /// </summary>
        protected override void WriteOverride( ITaskConfigurationSerializationContext ctx, ITaskTypeConfigurationWriter writer )
        {
            Guard.VerifyArgumentNotNull( writer, "writer" );

            var internalWriter = GetWriterAs<ITaskTypeConfigurationInternalWriter>( writer );

            // FLAGS starts at zero and only the FromWorkItemProperty bit is set below, so the
            // written FLAGS value holds no other bits.
            long flags = 0;
            long copyFlags = CalculateCopyFlags( ConciliationOption );

            if ( AreKeywordsCopiedToRelatedItems )
            {
                internalWriter.SetTaskType( ActionType.Key_CopyKeywordsToRelatedDocument );
            }
            else
            {
                internalWriter.SetTaskType( ActionType.Key_CopyKeywordsFromRelatedDocument );
            }

            flags = flags.SetFlag( ActionFlags.FromWorkItemProperty, AreOnlySelectedKeywordsCopied );

            // A null list is skipped rather than written as empty, so the selected-only bit can be
            // saved with no keyword types written.
            if ( AreOnlySelectedKeywordsCopied && SelectedKeywordTypeIDs != null )
            {
                internalWriter.SetTaskxKeywordTypes( SelectedKeywordTypeIDs, secondSet: true );
            }

            internalWriter.WriteColumn( action.Columns.FLAGS, flags );
            internalWriter.WriteColumn( action.Columns.KEYTYPENUM, copyFlags );
        }
        #endregion
        #region Studio Task Configuration methods

        /// <summary>
        /// Converts data from Studio to the Studio-agnostic representation.
        /// </summary>
        /// <param name="ctx"> Item ID serialization use object</param>
        /// <param name="configuration"> The configuration from Studio</param>
        protected override void ConvertFromStudioTaskConfigurationOverride( ITaskConfigurationSerializationContext ctx, ITaskConfiguration configuration )
        {
            Guard.VerifyArgumentNotNull( configuration, "configuration" );

            // The TryGetValue results are ignored, so a missing key leaves each local with
            // whatever the call assigns to its out argument, and decoding goes ahead regardless.
            long flags;
            configuration.TryGetValue( TaskConfigurationConstants.Flags, out flags );

            long copyFlags;
            configuration.TryGetValue( TaskConfigurationConstants.CopyFlags, out copyFlags );

            bool copyToRelatedDoc;
            configuration.TryGetValue( TaskConfigurationConstants.CopyToRelatedDoc, out copyToRelatedDoc );
            AreKeywordsCopiedToRelatedItems = copyToRelatedDoc;

            // Starts from an empty list, so when the bit is clear or no IDs are stored the
            // property ends up empty rather than null, unlike the database path, which leaves it
            // untouched.
            var selectedIDs = new List<long>();
            SelectedKeywordTypeIDs = selectedIDs;
            // Same bit test as ReadOverride, so Studio's Flags value and the FLAGS column share
            // the FromWorkItemProperty layout.
            AreOnlySelectedKeywordsCopied = ( ( ActionFlags ) flags ).IsFlagSet( ActionFlags.FromWorkItemProperty );

            if ( AreOnlySelectedKeywordsCopied )
            {
                IItemID[] idds;
                configuration.TryGetValue( TaskConfigurationConstants.SelectedKeywordTypes, out idds );
                // A missing or null array adds nothing and leaves the list empty.
                if ( idds != null )
                {
                    foreach ( var item in idds )
                    {
                        selectedIDs.Add( item.ID );
                    }
                }
            }

            // Same decoding as the database path, so Studio's CopyFlags and the KEYTYPENUM column
            // hold the same bits.
            ConciliationOption = ParseCopyFlags( copyFlags );
        }

        /// <summary>
        /// Converts the task configuration from our representation to Studio's representation.
        /// </summary>
        /// <param name="ctx"> Item ID serialization use object</param>
        /// <param name="configuration"> The resulting Studio configuration</param>
        protected override void ConvertToStudioTaskConfigurationOverride( ITaskConfigurationSerializationContext ctx, ITaskConfiguration configuration )
        {
            // ctx is checked here, unlike in the other overrides, because it creates the item IDs
            // for the selected keyword types.
            Guard.VerifyArgumentNotNull( ctx, "ctx" );
            Guard.VerifyArgumentNotNull( configuration, "configuration" );

            long flags = 0;
            long copyFlags = 0;
            configuration.Set( TaskConfigurationConstants.CopyToRelatedDoc, AreKeywordsCopiedToRelatedItems );
            flags = flags.SetFlag( ActionFlags.FromWorkItemProperty, AreOnlySelectedKeywordsCopied );
            // As in WriteOverride, a null list writes no SelectedKeywordTypes key while the bit
            // can still be saved.
            if ( AreOnlySelectedKeywordsCopied && SelectedKeywordTypeIDs != null )
            {
                configuration.Set( TaskConfigurationConstants.SelectedKeywordTypes, ctx.ItemID.Create( IDType.KeywordType, SelectedKeywordTypeIDs ) );
            }
            copyFlags = CalculateCopyFlags( ConciliationOption );
            configuration.Set( TaskConfigurationConstants.Flags, flags );
            configuration.Set( TaskConfigurationConstants.CopyFlags, copyFlags );
        }
        #endregion
        #region Serializaton helper functions

        /// <summary>
        /// Decodes copy flag bits into a single option by testing bits in a fixed priority, where
        /// the first set bit wins and a value with none of the five primary bits yields KeepAll.
        /// For example, KeepCommonKeywords and DeleteAllKeywords both set gives KeepCommonKeywords.
        /// </summary>
        private static CopyKeywordsOptions ParseCopyFlags( long copyFlags )
        {
            CopyKeywordsOptions conciliationOptions = CopyKeywordsOptions.KeepAll;

            if ( copyFlags.IsFlagSet( CopyKeywordsFlags.KeepCommonKeywords ) )
            {
                conciliationOptions = CopyKeywordsOptions.KeepCommonKeywords;
            }
            else if ( copyFlags.IsFlagSet( CopyKeywordsFlags.DeleteAllKeywords ) )
            {
                conciliationOptions = CopyKeywordsOptions.DeleteAllExistingValues;
            }
            else if ( copyFlags.IsFlagSet( CopyKeywordsFlags.KeepSelectedKeywords ) )
            {
                conciliationOptions = CopyKeywordsOptions.KeepSelectedKeywords;
            }
            else if ( copyFlags.IsFlagSet( CopyKeywordsFlags.DeleteCommonKeywords ) )
            {
                // DeleteIfNewValueNotBlank is only consulted alongside DeleteCommonKeywords or
                // DeleteSelectedKeywords; on its own it leaves KeepAll.
                if ( copyFlags.IsFlagSet( CopyKeywordsFlags.DeleteIfNewValueNotBlank ) )
                {
                    conciliationOptions = CopyKeywordsOptions.DeleteCommonKeywordsIfNewValueNotBlank;
                }
                else
                {
                    conciliationOptions = CopyKeywordsOptions.DeleteCommonKeywords;
                }
            }
            else if ( copyFlags.IsFlagSet( CopyKeywordsFlags.DeleteSelectedKeywords ) )
            {
                if ( copyFlags.IsFlagSet( CopyKeywordsFlags.DeleteIfNewValueNotBlank ) )
                {
                    conciliationOptions = CopyKeywordsOptions.DeleteSelectedKeywordsIfNewValueNotBlank;
                }
                else
                {
                    conciliationOptions = CopyKeywordsOptions.DeleteSelectedKeywords;
                }
            }

            return conciliationOptions;
        }

        /// <summary>
        /// Inverse of ParseCopyFlags: each case sets the primary bit that ParseCopyFlags tests for
        /// that option, plus DeleteIfNewValueNotBlank for the two IfNewValueNotBlank options. An
        /// option without a case, KeepAll included, produces 0.
        /// </summary>
        private static long CalculateCopyFlags( CopyKeywordsOptions options )
        {
            long copyFlags = 0;

            switch ( options )
            {
                case CopyKeywordsOptions.KeepCommonKeywords:
                    copyFlags = copyFlags.SetFlag( CopyKeywordsFlags.KeepCommonKeywords, true );
                    break;
                case CopyKeywordsOptions.KeepSelectedKeywords:
                    copyFlags = copyFlags.SetFlag( CopyKeywordsFlags.KeepSelectedKeywords, true );
                    break;
                case CopyKeywordsOptions.DeleteAllExistingValues:
                    copyFlags = copyFlags.SetFlag( CopyKeywordsFlags.DeleteAllKeywords, true );
                    break;
                case CopyKeywordsOptions.DeleteCommonKeywords:
                    copyFlags = copyFlags.SetFlag( CopyKeywordsFlags.DeleteCommonKeywords, true );
                    break;
                case CopyKeywordsOptions.DeleteCommonKeywordsIfNewValueNotBlank:
                    copyFlags = copyFlags.SetFlag( CopyKeywordsFlags.DeleteCommonKeywords, true );
                    copyFlags = copyFlags.SetFlag( CopyKeywordsFlags.DeleteIfNewValueNotBlank, true );
                    break;
                case CopyKeywordsOptions.DeleteSelectedKeywords:
                    copyFlags = copyFlags.SetFlag( CopyKeywordsFlags.DeleteSelectedKeywords, true );
                    break;
                case CopyKeywordsOptions.DeleteSelectedKeywordsIfNewValueNotBlank:
                    copyFlags = copyFlags.SetFlag( CopyKeywordsFlags.DeleteSelectedKeywords, true );
                    copyFlags = copyFlags.SetFlag( CopyKeywordsFlags.DeleteIfNewValueNotBlank, true );
                    break;
            }

            return copyFlags;
        }
        #endregion
        #region Private data members.

        private bool _areKeywordsCopiedToRelatedItems;
        private bool _areOnlySelectedKeywordsCopied;
        private IEnumerable<long> _selectedKeywordTypeIDs;
        private CopyKeywordsOptions _conciliationOption;

        #endregion
    }
}
