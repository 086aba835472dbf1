using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Workflow.Configuration;
using Meldanix.Workflow.DatabaseFlags;
using Meldanix.Workflow.Shared;
using Schema = FenteLor;

namespace Meldanix.Workflow.Tasks.Actions.CopyDocument
{
	/// <summary>
	/// Provides access to Copy Document action task configuration elements and contents
	/// </summary>
	[ImplementationClass(type = typeof(ITaskConfiguration))]
	public class TaskConfiguration : TaskConfigurationBase
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="TaskConfiguration"/> class.
		/// </summary>
		public TaskConfiguration()
		{
		}

		private bool _addToWorkflow;
		private bool _copyNotes;
		private bool _copyAllKeywords;
		private bool _fillDocumentHandle;
		private IEnumerable<long> _selectedKeywordTypeIDs;
		private bool _copyDocHandleToProperty;
		private string _docHandlePropertyName = string.Empty;

		/// <summary>
		/// Gets or sets a value indicating whether the copied document will be
		/// added to the same Workflow Queue the original document is in.
		/// </summary>
		/// <value>
		/// <c>true</c> if [add to workflow]; otherwise, <c>false</c>.
		/// </value>
		public bool AddToWorkflow
		{
			get { return _addToWorkflow; }
			set { SetField(ref _addToWorkflow, value); }
		}

		/// <summary>
		/// Gets or sets a value indicating whether all notes
		/// should be copied from the source document to the 
		/// new document.
		/// </summary>
		/// <value>
		/// <c>true</c> if [copy notes]; otherwise, <c>false</c>.
		/// </value>
		public bool CopyNotes
		{
			get { return _copyNotes; }
			set { SetField(ref _copyNotes, value); }
		}

		/// <summary>
		/// Gets or sets a value indicating whether all keywords
		/// should be copied, or just the selected keyword types
		/// should be copied.
		/// </summary>
		/// <value>
		/// <c>true</c> if [copy all keywords]; otherwise, <c>false</c>.
		/// </value>
		public bool CopyAllKeywords
		{
			get { return _copyAllKeywords; }
			set { SetField(ref _copyAllKeywords, value); }
		}

		/// <summary>
		/// Gets or sets a value indicating whether the document handle should be filled
		/// for the new document.
		/// </summary>
		/// <value>
		/// <c>true</c> if [fill document handle]; otherwise, <c>false</c>.
		/// </value>
		public bool FillDocumentHandle
		{
			get { return _fillDocumentHandle; }
			set { SetField(ref _fillDocumentHandle, value); }
		}

		/// <summary>
		/// Gets or sets the selected keyword type identifiers.
		/// </summary>
		/// <value>
		/// The selected keyword type identifiers.
		/// </value>
		public IEnumerable<long> SelectedKeywordTypeIDs
		{
			get { return _selectedKeywordTypeIDs; }
			set { SetField(ref _selectedKeywordTypeIDs, value); }
		}

		/// <summary>
		/// Copy the document handle to a document property.
		/// </summary>
		public bool CopyDocumentHandleToProperty
		{
			get { return _copyDocHandleToProperty; }
			set { SetField(ref _copyDocHandleToProperty, value); }
		}

		/// <summary>
		/// Gets or sets the name of the document handle property.
		/// </summary>
		/// <value>
		/// The name of the doc handle property.
		/// </value>
		public string DocumentHandlePropertyName
		{
			get { return _docHandlePropertyName; }
			set { SetField(ref _docHandlePropertyName, value); }
		}

		/// <summary>
		/// Reads the task configuration using the supplied reader from the database.
		/// </summary>
		/// <param name="ctx">The <see cref="ITaskConfigurationSerializationContext"/> or <c>null</c>.</param>
		/// <param name="reader">The task type configuration reader.</param>
		protected override void ReadOverride(
			ITaskConfigurationSerializationContext ctx,
			ITaskTypeConfigurationReader reader)
		{
			Guard.VerifyArgumentNotNull(reader, nameof(reader));

			ITaskTypeConfigurationInternalReader internalReader = GetReaderAs<ITaskTypeConfigurationInternalReader>(reader);

			// The database stores each of these three settings as a numeric column where only 1
			// means true; any other value, including 0 or an unexpected 2, reads as false.
			AddToWorkflow =
				internalReader.ReadColumn<long>(Schema.action.Columns.LCNUM) == 1L;
			CopyNotes =
				internalReader.ReadColumn<long>(Schema.action.Columns.NOTETYPENUM) == 1L;
			CopyAllKeywords =
				internalReader.ReadColumn<long>(Schema.action.Columns.KEYTYPENUM) == 1L;
			// One FLAGS column value holds several bits; only the FillDocumentHandle bit is taken
			// from it here.
			long flag = internalReader.ReadColumn<long>(Schema.action.Columns.FLAGS);
			FillDocumentHandle = FlagUtility.IsFlagSet(flag, ActionFlags.FillDocumentHandle);
			// Selected keyword types are loaded only when not copying all keywords, so
			// SelectedKeywordTypeIDs stays null if CopyAllKeywords is true.
			if (!CopyAllKeywords)
			{
				SelectedKeywordTypeIDs = internalReader.GetTaskxKeywordTypes(true).ToArray();
			}
			long checkInFlags = 0;
			// This "Flags" value is a separate key-value entry from the FLAGS column above. It
			// starts at 0 so a missing entry leaves CopyDocumentHandleToProperty false.
			reader.TryGetValue("Flags", out checkInFlags);
			// The UsePageRangeForPrinting bit is reused here to carry
			// CopyDocumentHandleToProperty, so the read and the write must test the same bit.
			CopyDocumentHandleToProperty = FlagUtility.IsFlagSet(checkInFlags, ActionFlags.UsePageRangeForPrinting);
			string docHandlePropertyName;
			// The property name is read only when the flag is set. A blank stored name keeps the
			// current value, which starts as an empty string.
			if (CopyDocumentHandleToProperty && reader.TryGetValue("DocumentHandlePropertyName", out docHandlePropertyName))
			{
				if (!String.IsNullOrWhiteSpace(docHandlePropertyName))
				{
					DocumentHandlePropertyName = docHandlePropertyName;
				}
			}
		}

		/// <summary>
		/// Writes the task using the supplied context and writer into a format suitable for writing
		/// to the database.
		/// </summary>
		/// <param name="ctx">The <see cref="ITaskConfigurationSerializationContext"/> or <c>null</c>.</param>
		/// <param name="writer">The task type configuration writer.</param>
		protected override void WriteOverride(
			ITaskConfigurationSerializationContext ctx,
			ITaskTypeConfigurationWriter writer)
		{
			Guard.VerifyArgumentNotNull(writer, nameof(writer));

			ITaskTypeConfigurationInternalWriter internalWriter = GetWriterAs<ITaskTypeConfigurationInternalWriter>(writer);
			internalWriter.WriteColumn(Schema.action.Columns.LCNUM,
				AddToWorkflow ?
					1L :
					0L);
			internalWriter.WriteColumn(Schema.action.Columns.NOTETYPENUM,
				(CopyNotes ?
					1L :
					0L));
			internalWriter.WriteColumn(Schema.action.Columns.KEYTYPENUM,
				(CopyAllKeywords ?
					1L :
					0L));
			// Writing replaces the whole FLAGS column with only the FillDocumentHandle bit, so any
			// other bits read from the database are not written back.
			long flag = (FillDocumentHandle ? (long)ActionFlags.FillDocumentHandle : 0L);
			internalWriter.WriteColumn(Schema.action.Columns.FLAGS, flag);
			if (!CopyAllKeywords)
			{
				// A null selection is saved as an empty list, so the keyword type list is always
				// written when not copying all keywords.
				IEnumerable<long> keyTypeIDs = SelectedKeywordTypeIDs ?? Enumerable.Empty<long>();
				internalWriter.SetTaskxKeywordTypes(keyTypeIDs, true);
			}
			// The bit is set to match CopyDocumentHandleToProperty, for example true gives the
			// UsePageRangeForPrinting value and false gives 0.
			long checkInFlags = 0L;
			FlagUtility.SetFlag(ref checkInFlags, ActionFlags.UsePageRangeForPrinting, CopyDocumentHandleToProperty);
			if (CopyDocumentHandleToProperty)
			{
				// A blank name is not written, so a later read leaves the property name empty.
				if (!String.IsNullOrWhiteSpace(DocumentHandlePropertyName))
				{
					writer.Set("DocumentHandlePropertyName", DocumentHandlePropertyName);
				}
			}
			writer.Set("Flags", checkInFlags);
		}

		/// <summary>
		/// Converts the XML that is usually stored in the Studio's database in the TaskConfiguration
		/// and converts the passed in XML to an instance of the <see cref="ITaskConfigurationBase"/>
		/// with the supplied context and configuration.
		/// </summary>
		/// <param name="ctx">The <see cref="ITaskConfigurationSerializationContext"/> or <c>null</c>.</param>
		/// <param name="configuration">The task configuration.</param>
		protected override void ConvertFromStudioTaskConfigurationOverride(
			ITaskConfigurationSerializationContext ctx,
			ITaskConfiguration configuration)
		{
			Guard.VerifyArgumentNotNull(configuration, nameof(configuration));

			bool addToWorkflow;
			if (configuration.TryGetValue("AddToWorkflow", out addToWorkflow))
			{
				AddToWorkflow = addToWorkflow;
			}

			bool copyNotes;
			if (configuration.TryGetValue("CopyNotes", out copyNotes))
			{
				CopyNotes = copyNotes;
			}

			bool copyAllKeywords;
			if (configuration.TryGetValue("CopyAllKeywords", out copyAllKeywords))
			{
				CopyAllKeywords = copyAllKeywords;
			}

			bool fillDocumentHandle;
			if (configuration.TryGetValue("FillDocumentHandle", out fillDocumentHandle))
			{
				FillDocumentHandle = fillDocumentHandle;
			}

			// Selected keyword types arrive as item IDs; only their numeric IDs are kept, in the
			// same order.
			IItemID[] keywordTypes;
			if (configuration.TryGetValue("SelectedKeywordTypes", out keywordTypes))
			{
				List<long> keyTypeIDs = new List<long>();
				foreach (IItemID id in keywordTypes)
				{
					keyTypeIDs.Add(id.ID);
				}

				SelectedKeywordTypeIDs = keyTypeIDs;
			}

			bool copyDocHandleToProperty;
			if (configuration.TryGetValue("CopyDocumentHandleToProperty", out copyDocHandleToProperty))
			{
				CopyDocumentHandleToProperty = copyDocHandleToProperty;
			}

			string docHandlePropertyName;
			if (configuration.TryGetValue("DocumentHandlePropertyName", out docHandlePropertyName))
			{
				DocumentHandlePropertyName = docHandlePropertyName;
			}
		}

		/// <summary>
		/// Called in order to serialize this instance to the Studio's desired xml format. <see cref="ITaskConfiguration"/>
		/// </summary>
		/// <param name="ctx">The <see cref="ITaskConfigurationSerializationContext"/> or <c>null</c>.</param>
		/// <param name="configuration">The task configuration.</param>
		protected override void ConvertToStudioTaskConfigurationOverride(
			ITaskConfigurationSerializationContext ctx,
			ITaskConfiguration configuration)
		{
			Guard.VerifyArgumentNotNull(ctx, nameof(ctx));
			Guard.VerifyArgumentNotNull(configuration, nameof(configuration));

			configuration.Set("AddToWorkflow", AddToWorkflow);

			configuration.Set("CopyNotes", CopyNotes);

			configuration.Set("CopyAllKeywords", CopyAllKeywords);

			configuration.Set("FillDocumentHandle", FillDocumentHandle);

			// The selected IDs are passed even when CopyAllKeywords is true and even when they are
			// null.
			configuration.Set("SelectedKeywordTypes", 
				ctx.ItemID.Create(IDType.KeywordType, SelectedKeywordTypeIDs));

			configuration.Set("CopyDocumentHandleToProperty", CopyDocumentHandleToProperty);
			// The name is sent as an empty string unless the flag is set, so a name stored while
			// the flag is off does not reach the design tool.
			configuration.Set("DocumentHandlePropertyName",
				(CopyDocumentHandleToProperty ? DocumentHandlePropertyName : String.Empty));
		}

#pragma warning disable S3218 // Inner class members should not shadow outer class "static" or type members
		// This name collision is intentional.
		private static class TaskConfigurationConstants
#pragma warning restore S3218 // Inner class members should not shadow outer class "static" or type members
		{
			public const string AddToWorkflow = "AddToWorkflow";
			public const string CopyNotes = "CopyNotes";
			public const string CopyAllKeywords = "CopyAllKeywords";
			public const string FillDocumentHandle = "FillDocumentHandle";
			public const string SelectedKeywordTypeIDs = "SelectedKeywordTypes";
			public const string CopyDocumentHandleToProperty = "CopyDocumentHandleToProperty";
			public const string DocumentHandlePropertyName = "DocumentHandlePropertyName";
			public const string Flags = "Flags";
		}
	}
}
