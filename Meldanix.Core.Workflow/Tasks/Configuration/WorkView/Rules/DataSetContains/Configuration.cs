/*
 * Holds the settings of the data-set-contains rule and moves them to and from the task
 * configuration store. Each property setter goes through SetField from TaskConfigurationBase, and
 * ReadOverride and WriteOverride map each property to a key of the same name. The three ID
 * settings travel as item IDs typed by IDType. SourceType is stored as its long value, and the
 * string settings are handed to WVUtility.SetIfNotNullOrWhiteSpace instead of being set directly.
 */
using Meldanix.Common;
using Meldanix.Workflow;
using Meldanix.Workflow.Configuration;
using Meldanix.Workflow.Tasks;
using Meldanix.WorkView.Enumerations;

namespace Meldanix.Core.Workflow.Tasks.Configuration.WorkView.Rules.DataSetContains
{
	public class Configuration : TaskConfigurationBase
	{
		#region Fields

		private long _applicationID;
		private long _classID;
		private long _dataSetID;
		/// <summary>
		/// Persisted as a long by WriteOverride and cast back by ReadOverride, so the enum's
		/// numeric values are what the store keeps.
		/// </summary>
		private SourceType _sourceType;
		private bool _previousAttributeValue;
		private string _propertyName;
		private string _constantValue;
		private string _attributeAddress;

		#endregion // Fields

		#region Constructors

		public Configuration()
		{
		}

		#endregion // Constructors

		#region Properties

		public long ApplicationID
		{
			get { return _applicationID; }
			set { SetField(ref _applicationID, value); }
		}

		public long ClassID
		{
			get { return _classID; }
			set { SetField(ref _classID, value); }
		}

		public long DataSetID
		{
			get { return _dataSetID; }
			set { SetField(ref _dataSetID, value); }
		}

		public SourceType SourceType
		{
			get { return _sourceType; }
			set { SetField(ref _sourceType, value); }
		}

		public bool PreviousAttributeValue
		{
			get { return _previousAttributeValue; }
			set { SetField(ref _previousAttributeValue, value); }
		}

		public string ConstantValue
		{
			get { return _constantValue; }
			set { SetField(ref _constantValue, value); }
		}

		public string PropertyName
		{
			get { return _propertyName; }
			set { SetField(ref _propertyName, value); }
		}

		public string AttributeAddress
		{
			get { return _attributeAddress; }
			set { SetField(ref _attributeAddress, value); }
		}

		#endregion // Properties

		#region Overridden Methods

		/// <summary>
		/// Each key is read only if present, so a missing key leaves its property at its current
		/// value instead of resetting it; on a fresh instance absent settings stay 0, false or
		/// null. ctx is not used.
		/// </summary>
		protected override void ReadOverride(
			ITaskConfigurationSerializationContext ctx,
			ITaskTypeConfigurationReader reader)
		{
			Guard.VerifyArgumentNotNull(reader, nameof(reader));

			IItemID appId;
			if (reader.TryGetValue("ApplicationID", out appId))
			{
				// Only the numeric ID of the item ID is kept; WriteOverride supplies its IDType
				// again when saving.
				ApplicationID = appId.ID;
			}

			IItemID clsId;
			if (reader.TryGetValue("ClassID", out clsId))
			{
				ClassID = clsId.ID;
			}

			IItemID	dataSetId;
			if (reader.TryGetValue("DataSetID", out dataSetId))
			{
				DataSetID = dataSetId.ID;
			}

			long sourceType;
			if (reader.TryGetValue("SourceType", out sourceType))
			{
				SourceType = (Meldanix.WorkView.Enumerations.SourceType) sourceType;
			}

			bool previousAttributeValue;
			if (reader.TryGetValue("PreviousAttributeValue", out previousAttributeValue))
			{
				PreviousAttributeValue = previousAttributeValue;
			}

			string constantValue;
			if (reader.TryGetValue("ConstantValue", out constantValue))
			{
				ConstantValue = constantValue;
			}

			string propertyName;
			if (reader.TryGetValue("PropertyName", out propertyName))
			{
				PropertyName = propertyName;
			}

			string attributeAddress;
			if (reader.TryGetValue("AttributeAddress", out attributeAddress))
			{
				AttributeAddress = attributeAddress;
			}
		}

		protected override void WriteOverride(
			ITaskConfigurationSerializationContext ctx,
			ITaskTypeConfigurationWriter writer)
		{
			Guard.VerifyArgumentNotNull(writer, nameof(writer));

			// ApplicationID and ClassID are written only when nonzero, so a zero ID produces no
			// key and reads back as the default 0. DataSetID, by contrast, is written even when it
			// is 0.
			if (ApplicationID != 0)
			{
				writer.Set("ApplicationID", IDType.WorkViewApplication, ApplicationID);
			}

			if (ClassID != 0)
			{
			writer.Set("ClassID", IDType.WorkViewClass, ClassID);
			}

			writer.Set("DataSetID", IDType.WorkViewDataSetSecondary, DataSetID);

			writer.Set("SourceType", (long) SourceType);

			writer.Set("PreviousAttributeValue", PreviousAttributeValue);

			WVUtility.SetIfNotNullOrWhiteSpace(writer, "ConstantValue", ConstantValue);

			WVUtility.SetIfNotNullOrWhiteSpace(writer, "PropertyName", PropertyName);

			WVUtility.SetIfNotNullOrWhiteSpace(writer, "AttributeAddress", AttributeAddress);
		}

		#endregion // Overridden Methods
	}
}
