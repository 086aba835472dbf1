using System.Collections.Generic;
using System.Linq;
using Meldanix.Data;
using FenteLor;
using Meldanix.Workflow.Configuration;
using Meldanix.Workflow.DatabaseFlags;
using Meldanix.Workflow.Shared;
using Guard = Meldanix.Workflow.Shared.Guard;

namespace Meldanix.Workflow.Tasks.Actions.CreateEFormChildWorkItems
{
	/// <summary>
	/// The configuration object for an Create Child EFORM Work Item task.
	/// </summary>
	public class TaskConfiguration : TaskConfigurationBase, IChildWorkItemConfiguration
	{
		private long _eFormDocumentTypeID;
		private bool _fillDocumentHandleKeywords;
		private bool _inheritKeywords;
		private InheritKeywordsTypeEnum _inheritKeywordsType;
		private IEnumerable<long> _inheritSelectedKeywordTypes = Enumerable.Empty<long>();
		private long _keywordTypeID;
		private long _keywordRecordTypeID;
		private string _keywordValueNormalizedText = string.Empty;
		private long _transitionParentToQueueID;
		private long _childLifeCycleID;
		private long _childQueueID;
		private bool _deleteExistingChildWorkItems;
		private bool _copyPersistPropBagToChildWorkItems;

		/// <summary>
		/// The type of eForm Document.
		/// </summary>
		public long EFormDocumentTypeID
		{
			get { return _eFormDocumentTypeID; }
			set { SetField(ref _eFormDocumentTypeID, value); }
		}

		/// <summary>
		/// True if the child should be populated with key data from the process that succeeds the task.
		/// </summary>
		public bool FillDocumentHandleKeywords
		{
			get { return _fillDocumentHandleKeywords; }
			set { SetField(ref _fillDocumentHandleKeywords, value); }
		}

		/// <summary>
		/// True if the parent's keywords should be inherited by the child.
		/// </summary>
		public bool InheritKeywords
		{
			get { return _inheritKeywords; }
			set { SetField(ref _inheritKeywords, value); }
		}

		/// <summary>
		/// The type of the keywords to be inherited by the child.
		/// </summary>
		public InheritKeywordsTypeEnum InheritKeywordsType
		{
			get { return _inheritKeywordsType; }
			set { SetField(ref _inheritKeywordsType, value); }
		}

		/// <summary>
		/// The selected keyword types to be inherited, if any.
		/// </summary>
		public IEnumerable<long> InheritSelectedKeywordTypes
		{
			get { return _inheritSelectedKeywordTypes; }
			set { SetField(ref _inheritSelectedKeywordTypes, value); }
		}

		/// <summary>
		/// ID of the keyword Type to populate on successful process.
		/// </summary>
		public long KeywordTypeID
		{
			get { return _keywordTypeID; }
			set { SetField(ref _keywordTypeID, value); }
		}

		/// <summary>
		/// ID of the keyword record type to link with populating on successful process.
		/// </summary>
		public long KeywordRecordTypeID
		{
			get { return _keywordRecordTypeID; }
			set { SetField(ref _keywordRecordTypeID, value); }
		}

		/// <summary>
		/// value of the keyword.
		/// </summary>
		public string KeywordValueNormalizedText
		{
			get { return _keywordValueNormalizedText; }
			set { SetField(ref _keywordValueNormalizedText, value); }
		}

		/// <summary>
		/// ID of the queue to transition the parent work item to, or 0 for no transition.
		/// </summary>
		public long TransitionParentToQueueID
		{
			get { return _transitionParentToQueueID; }
			set { SetField(ref _transitionParentToQueueID, value); }
		}

		/// <summary>
		/// ID of the life cycle for the child work item.
		/// </summary>
		public long ChildLifeCycleID
		{
			get { return _childLifeCycleID; }
			set { SetField(ref _childLifeCycleID, value); }
		}

		/// <summary>
		/// ID of the queue for the child work item, or 0 if no default.
		/// </summary>
		public long ChildQueueID
		{
			get { return _childQueueID; }
			set { SetField(ref _childQueueID, value); }
		}

		/// <summary>
		/// True if we should delete existing child work items before creating a new one.
		/// </summary>
		public bool DeleteExistingChildWorkItems
		{
			get { return _deleteExistingChildWorkItems; }
			set { SetField(ref _deleteExistingChildWorkItems, value); }
		}

		/// <summary>
		/// True if we should copy the work item's persist property bag items to child work items.
		/// </summary>
		public bool CopyPersistPropBagToChildWorkItems
		{
			get { return _copyPersistPropBagToChildWorkItems; }
			set { SetField( ref _copyPersistPropBagToChildWorkItems, value ); }
		}

		/// <inheritdoc/>
		protected override void ReadOverride( ITaskConfigurationSerializationContext ctx, ITaskTypeConfigurationReader reader )
		{
			Guard.VerifyArgumentNotNull( reader, nameof( reader ) );

			// IDs are stored as item references, and only the numeric ID is kept; a missing key
			// leaves the property unchanged.
			if( reader.TryGetValue( TaskConfigurationConstants.EFormDocumentTypeID, out IItemID eFormDocumentTypeID ) )
			{
				EFormDocumentTypeID = eFormDocumentTypeID.ID;
			}

			if( reader.TryGetValue( TaskConfigurationConstants.FillDocumentHandleKeywords, out bool fillDocumentHandleKeywords ) )
			{
				FillDocumentHandleKeywords = fillDocumentHandleKeywords;
			}

			if( reader.TryGetValue( TaskConfigurationConstants.InheritKeywords, out bool inheritKeywords ) )
			{
				InheritKeywords = inheritKeywords;
			}

			if( reader.TryGetValue( TaskConfigurationConstants.InheritKeywordsType, out long inheritKeywordsType ) )
			{
				InheritKeywordsType = (InheritKeywordsTypeEnum)inheritKeywordsType;
			}

			if( reader.TryGetValue( TaskConfigurationConstants.InheritSelectedKeywordTypes, out IItemID[] inheritSelectedKeywordTypes ) )
			{
				// Select is deferred, so the projection over the read array runs each time the
				// sequence is enumerated.
				InheritSelectedKeywordTypes = inheritSelectedKeywordTypes.Select( i => i.ID );
			}

			if( reader.TryGetValue( TaskConfigurationConstants.KeywordTypeID, out IItemID keywordTypeID ) )
			{
				// None, Any and All references carry no concrete keyword type, so KeywordTypeID
				// keeps its prior value, normally 0, for them.
				if( !keywordTypeID.IsNone && !keywordTypeID.IsAny && !keywordTypeID.IsAll )
				{
					KeywordTypeID = keywordTypeID.ID;
				}
			}

			if( reader.TryGetValue( TaskConfigurationConstants.KeywordRecordTypeID, out IItemID keywordRecordTypeID ) )
			{
				KeywordRecordTypeID = keywordRecordTypeID.ID;
			}

			if( reader.TryGetValue( TaskConfigurationConstants.KeywordValueNormalizedText, out string keywordValueNormalizedText ) )
			{
				KeywordValueNormalizedText = keywordValueNormalizedText;
			}

			if( reader.TryGetValue( TaskConfigurationConstants.TransitionParentToQueueID, out IItemID transitionParentToQueueID ) )
			{
				TransitionParentToQueueID = transitionParentToQueueID.ID;
			}

			if( reader.TryGetValue( TaskConfigurationConstants.ChildLifeCycleID, out IItemID childLifeCycleID ) )
			{
				ChildLifeCycleID = childLifeCycleID.ID;
			}

			if( reader.TryGetValue( TaskConfigurationConstants.ChildQueueID, out IItemID childQueueID ) )
			{
				ChildQueueID = childQueueID.ID;
			}

			if( reader.TryGetValue( TaskConfigurationConstants.DeleteExistingChildWorkItems, out bool deleteExistingChildWorkItems ) )
			{
				DeleteExistingChildWorkItems = deleteExistingChildWorkItems;
			}

			if( reader.TryGetValue( TaskConfigurationConstants.CopyPersistPropBagToChildWorkItems, out bool copyPersistPropBagToChildWorkItems ) )
			{
				CopyPersistPropBagToChildWorkItems = copyPersistPropBagToChildWorkItems;
			}
		}

		/// <inheritdoc/>
		protected override void WriteOverride( ITaskConfigurationSerializationContext ctx, ITaskTypeConfigurationWriter writer )
		{
			Guard.VerifyArgumentNotNull( writer, nameof( writer ) );

			writer.Set( TaskConfigurationConstants.EFormDocumentTypeID, IDType.DocumentType, EFormDocumentTypeID );
			writer.Set( TaskConfigurationConstants.FillDocumentHandleKeywords, FillDocumentHandleKeywords );
			writer.Set( TaskConfigurationConstants.InheritKeywords, InheritKeywords );
			writer.Set( TaskConfigurationConstants.InheritKeywordsType, (long)InheritKeywordsType );
			writer.Set( TaskConfigurationConstants.InheritSelectedKeywordTypes, IDType.KeywordType, InheritSelectedKeywordTypes );
			writer.Set( TaskConfigurationConstants.KeywordRecordTypeID, IDType.KeywordRecordType, KeywordRecordTypeID );

			// A zero KeywordTypeID is stored as an explicit None reference, and the keyword value
			// is then not written at all. On read, None is skipped, so the type remains 0.
			if( KeywordTypeID != 0 )
			{
				writer.Set( TaskConfigurationConstants.KeywordTypeID, IDType.KeywordType, KeywordTypeID );
				writer.Set( TaskConfigurationConstants.KeywordValueNormalizedText, KeywordValueNormalizedText );
			}
			else
			{
				writer.Set( TaskConfigurationConstants.KeywordTypeID, ctx.ItemID.None );
			}

			writer.Set( TaskConfigurationConstants.TransitionParentToQueueID, IDType.WFQueue, TransitionParentToQueueID );
			writer.Set( TaskConfigurationConstants.ChildLifeCycleID, IDType.WFLifeCycle, ChildLifeCycleID );

			// ChildQueueID 0 means no default queue, so the key is omitted and a later read leaves
			// the property at its default.
			if( ChildQueueID != 0 )
			{
				writer.Set( TaskConfigurationConstants.ChildQueueID, IDType.WFQueue, ChildQueueID );
			}

			writer.Set( TaskConfigurationConstants.DeleteExistingChildWorkItems, DeleteExistingChildWorkItems );
			writer.Set( TaskConfigurationConstants.CopyPersistPropBagToChildWorkItems, CopyPersistPropBagToChildWorkItems );
		}

		#region Private constants
		private static class TaskConfigurationConstants
		{
			public const string EFormDocumentTypeID = "EFormDocumentTypeID";
			/// <summary>
			/// Several stored keys are abbreviated, e.g. "FillDocHandleKWs" and "KWTypeID"; these
			/// are the persisted names and must stay as they are for existing data to load.
			/// </summary>
			public const string FillDocumentHandleKeywords = "FillDocHandleKWs";
			public const string InheritKeywords = "InheritKeywords";
			public const string InheritKeywordsType = "InheritKeywordsType";
			public const string InheritSelectedKeywordTypes = "InheritSelectedKeywordTypes";
			public const string KeywordTypeID = "KWTypeID";
			public const string KeywordRecordTypeID = "KWRTypeID";
			public const string KeywordValueNormalizedText = "KWValue";
			public const string TransitionParentToQueueID = "TransitionParentToQueueID";
			public const string ChildLifeCycleID = "ChildLifeCycleID";
			public const string ChildQueueID = "ChildQueueID";
			public const string DeleteExistingChildWorkItems = "DeleteExistingChildWorkItems";
			public const string CopyPersistPropBagToChildWorkItems = "CopyPersistPropBagToChildWorkItems";
		}
		#endregion

		/// <summary>
		/// The option for how the child work item should inherit keywords.
		/// </summary>
		public enum InheritKeywordsTypeEnum : long
		{
			/// <summary>
			/// Copy all keywords from the parent to the child.
			/// </summary>
			All = 0,

			/// <summary>
			/// Copy the selected keywords from the parent to the child.
			/// </summary>
			Selected = 1,
			Everything = All,
			Select = Selected,
			SelectorKeywordTypes = Selected,
			AllKeywordRecords = All,
			SelectedKeywordTypes = Selected
		}
	}
}
