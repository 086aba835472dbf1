using System.Collections.Generic;
using System.Linq;
using Meldanix.Workflow.Configuration;
using Meldanix.Workflow.Shared;

namespace Meldanix.Workflow.Tasks.Actions.CompareAndCopyKeywordRecordForThisAndRel 
{
	/// <summary>
	/// Provides access to Compare and Copy Key Record Values task configuration elements and contents.
	/// </summary>
	[ImplementationClass(type = typeof(ITaskConfiguration))]
	public class TaskConfiguration : KeywordRecordTaskConfigurationBase
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="TaskConfiguration"/> class.
		/// </summary>
		public TaskConfiguration()
		{
		}

		private KeyRecordCopyMode _copyMode;
		private long _sourceKeyRecordID = -1;
		private long _destinationKeyRecordID = -1;
		private long _copyModificationKeyRecordID = -1;
		private IEnumerable<KeywordMapping> _keywordMappings = Enumerable.Empty<KeywordMapping>();
		private IEnumerable<KeywordMapping> _modificationKeywordMappings = Enumerable.Empty<KeywordMapping>();

		/// <summary>
		/// Gets or sets the type of the keyword record copy.
		/// </summary>
		/// <value>
		/// The type of the copy.
		/// </value>
		public KeyRecordCopyMode CopyMode
		{
			get { return _copyMode; }
			set { SetField(ref _copyMode, value); }
		}

		/// <summary>
		/// Gets or sets the source key record ID.
		/// </summary>
		/// <value>
		/// The source key record ID.
		/// </value>
		public long SourceKeyRecordID
		{
			get { return _sourceKeyRecordID; }
			set { SetField(ref _sourceKeyRecordID, value); }
		}

		/// <summary>
		/// Gets or sets the destination key record ID.
		/// </summary>
		/// <value>
		/// The destination key record ID.
		/// </value>
		public long DestinationKeyRecordID
		{
			get { return _destinationKeyRecordID; }
			set { SetField(ref _destinationKeyRecordID, value); }
		}

		/// <summary>
		/// Gets or sets the copy modification key record ID.
		/// </summary>
		/// <value>
		/// The copy modification key record ID.
		/// </value>
		public long CopyModificationKeyRecordID
		{
			get { return _copyModificationKeyRecordID; }
			set { SetField(ref _copyModificationKeyRecordID, value); }
		}

		/// <summary>
		/// Gets or sets the keyword mappings.
		/// </summary>
		/// <value>
		/// The keyword mappings.
		/// </value>
		public IEnumerable<KeywordMapping> KeywordMappings
		{
			get { return _keywordMappings; }
			set { SetField(ref _keywordMappings, value); }
		}

		/// <summary>
		/// Gets or sets the modification keyword mappings.
		/// </summary>
		/// <value>
		/// The modification keyword mappings.
		/// </value>
		public IEnumerable<KeywordMapping> ModificationKeywordMappings
		{
			get { return _modificationKeywordMappings; }
			set { SetField(ref _modificationKeywordMappings, value); }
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
			
			long mode;
			// Each value is applied only if it is present, so missing entries keep the defaults:
			// -1 for the record IDs and the zero value of KeyRecordCopyMode.
			if (reader.TryGetValue("CopyMode", out mode))
			{
				// The stored number is cast straight to the enum without a range check.
				CopyMode = (KeyRecordCopyMode)mode;
			}

			IItemID sourceKeyRecordID;
			if (reader.TryGetValue("SourceKeyRecordID", out sourceKeyRecordID))
			{
				SourceKeyRecordID = sourceKeyRecordID.ID;
			}

			IItemID destinationKeyRecordID;
			if (reader.TryGetValue("DestinationKeyRecordID", out destinationKeyRecordID))
			{
				DestinationKeyRecordID = destinationKeyRecordID.ID;
			}

			IItemID copyModificationKeyRecordID;
			if (reader.TryGetValue("CopyModificationKeyRecordID", out copyModificationKeyRecordID))
			{
				CopyModificationKeyRecordID = copyModificationKeyRecordID.ID;
			}

			KeywordMappings = DatabaseReadKeywordValueMappings(reader);
			ModificationKeywordMappings = DatabaseReadModificationKeywordMappings(reader);
		}

		/// <summary>
		/// Writes the task using the supplied context and writer into a format suitable for 
		/// the database or for the code to run the task instead of the database.
		/// </summary>
		/// <param name="ctx">The task configuration serialization context.</param>
		/// <param name="writer">The task type configuration writer.</param>
		protected override void WriteOverride(
			ITaskConfigurationSerializationContext ctx,
			ITaskTypeConfigurationWriter writer)
		{
			Guard.VerifyArgumentNotNull(writer, nameof(writer));
			
			writer.Set("CopyMode", (long)CopyMode);

			// IDs of 0 or less, including the default -1, are not written, so reading them back
			// keeps the default.
			if (SourceKeyRecordID > 0)
			{
				writer.Set("SourceKeyRecordID", IDType.KeywordRecordType, SourceKeyRecordID);
			}

			if (DestinationKeyRecordID > 0)
			{
				writer.Set("DestinationKeyRecordID", IDType.KeywordRecordType, DestinationKeyRecordID);
			}

			if (CopyModificationKeyRecordID > 0)
			{
				writer.Set("CopyModificationKeyRecordID", IDType.KeywordRecordType, CopyModificationKeyRecordID);
			}

			// Both mapping lists are written after the record IDs, just as they are read last in
			// ReadOverride.
			DatabaseWriteKeywordValueMappings(writer, KeywordMappings);
			DatabaseWriteModificationKeywordMappings(writer, ModificationKeywordMappings);
		}
	}
}
