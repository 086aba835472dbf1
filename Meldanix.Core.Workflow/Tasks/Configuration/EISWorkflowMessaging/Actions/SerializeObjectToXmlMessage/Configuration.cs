/*
 * Holds the settings of the action that serializes workflow objects into an XML message: a message
 * item type, an optional lifecycle state, and flags that choose whether workflow properties and
 * the current and related documents are included, with their Docpop and byte content. Every
 * property setter goes through SetField from the base class. ReadOverride and WriteOverride copy
 * the values to and from the stored configuration under the keys defined in Common.
 */
using Meldanix.Common;
using Meldanix.Configuration;
using Meldanix.Workflow;
using Meldanix.Workflow.Configuration;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.EISWorkflowMessaging.Actions.SerializeObjectToXmlMessage
{
	public class Configuration : TaskConfigurationBase
	{
		#region Constructors
		public Configuration()
		{ }
		#endregion

		#region Backing Fields
		/// <summary>
		/// Zero means no lifecycle state is chosen, and WriteOverride leaves the key out in that
		/// case.
		/// </summary>
		private long _messageItemTypeID;
		private long _lifecycleID;
		private bool _includeWFProperties;
		private bool _includeCurrentDocPop;
		private bool _includeCurrentBase64;
		private bool _includeRelatedDocuments;
		private bool _includeRelatedDocpop;
		private bool _includeRelatedBase64;
		#endregion

		#region Public Properties
		public long MessageItemTypeID
		{
			get => _messageItemTypeID;
			set => SetField(ref _messageItemTypeID, value);
		}

		public long LifeCycleID
		{
			get => _lifecycleID;
			set => SetField(ref _lifecycleID, value);
		}

		public bool IncludeWFProperties
		{
			get => _includeWFProperties;
			set => SetField(ref _includeWFProperties, value);
		}

		public bool IncludeCurrentDocpop
		{
			get => _includeCurrentDocPop;
			set => SetField(ref _includeCurrentDocPop, value);
		}

		public bool IncludeCurrentDocBytes
		{
			get => _includeCurrentBase64;
			set => SetField(ref _includeCurrentBase64, value);
		}

		public bool IncludeRelatedDocuments
		{
			get => _includeRelatedDocuments;
			set => SetField(ref _includeRelatedDocuments, value);
		}

		public bool IncludeRelatedDocpop
		{
			get => _includeRelatedDocpop;
			set => SetField(ref _includeRelatedDocpop, value);
		}

		public bool IncludeRelatedDocBytes
		{
			get => _includeRelatedBase64;
			set => SetField(ref _includeRelatedBase64, value);
		}
		#endregion

		#region Overridden Methods
		/// <summary>
		/// A key is applied only if it is present and has the expected type, so a missing key
		/// leaves the property at its current value, which is false or 0 on a new instance.
		/// </summary>
		protected override void ReadOverride(ITaskConfigurationSerializationContext ctx, ITaskTypeConfigurationReader reader)
		{
			Guard.VerifyArgumentNotNull(reader, "reader");

			// The lifecycle is stored as an item ID rather than a raw long, so only its numeric ID
			// is kept here.
			if(reader.TryGetValue(Common.LifeCycleID, out IItemID lifeCycleID))
			{
				this.LifeCycleID = lifeCycleID.ID;
			}
			if (reader.TryGetValue(Common.MessageItemTypeNum, out long messageItemTypeNum))
			{
				this.MessageItemTypeID = messageItemTypeNum;
			}
			if (reader.TryGetValue(Common.IncludeCurrentDocPop, out bool includeCurrentDocPop))
			{
				this.IncludeCurrentDocpop = includeCurrentDocPop;
			}
			if (reader.TryGetValue(Common.IncludeCurrentDocBytes, out bool includeCurrentBase64))
			{
				this.IncludeCurrentDocBytes = includeCurrentBase64;
			}
			if (reader.TryGetValue(Common.IncludeRelatedDocuments, out bool includeRelatedDocuments))
			{
				this.IncludeRelatedDocuments = includeRelatedDocuments;
			}
			if (reader.TryGetValue(Common.IncludeRelatedDocPop, out bool includeRelatedDocPop))
			{
				this.IncludeRelatedDocpop = includeRelatedDocPop;
			}
			if (reader.TryGetValue(Common.IncludeRelatedDocBytes, out bool includeRelatedBase64))
			{
				this.IncludeRelatedDocBytes = includeRelatedBase64;
			}
			if (reader.TryGetValue(Common.IncludeWorkflowProperties, out bool includeWFProperties))
			{
				this.IncludeWFProperties = includeWFProperties;
			}
		}

		/// <summary>
		/// Every key except the lifecycle is always written, so reading the result back with
		/// ReadOverride restores all flags, including those that are false.
		/// </summary>
		protected override void WriteOverride(ITaskConfigurationSerializationContext ctx, ITaskTypeConfigurationWriter writer)
		{
			Guard.VerifyArgumentNotNull(writer, "writer");

			// A lifecycle of 0 is not written, and reading such a configuration leaves LifeCycleID
			// at 0, so the value still survives a round trip. It is written with
			// IDType.LifeCycleState so that it comes back in the IItemID form that ReadOverride
			// expects.
			if(this.LifeCycleID != 0)
				writer.Set(Common.LifeCycleID, IDType.LifeCycleState, this.LifeCycleID);
			writer.Set(Common.MessageItemTypeNum, MessageItemTypeID);
			writer.Set(Common.IncludeRelatedDocPop, IncludeRelatedDocpop);
			writer.Set(Common.IncludeRelatedDocBytes, IncludeRelatedDocBytes);
			writer.Set(Common.IncludeCurrentDocPop, IncludeCurrentDocpop);
			writer.Set(Common.IncludeCurrentDocBytes, IncludeCurrentDocBytes);
			writer.Set(Common.IncludeRelatedDocuments, IncludeRelatedDocuments);
			writer.Set(Common.IncludeWorkflowProperties, IncludeWFProperties);
		}
		#endregion
	}
}
