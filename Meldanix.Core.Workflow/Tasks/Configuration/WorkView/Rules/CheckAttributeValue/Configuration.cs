using System.Linq;
using Meldanix.Common;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.WorkView;
using Meldanix.Workflow.Tasks;
using Meldanix.WorkView.Enumerations;

namespace Meldanix.Core.Workflow.Tasks.Configuration.WorkView.Rules.CheckAttributeValue
{
	/// <summary>
	/// Configuration data object for WorkView rule "CheckAttributeValue".
	/// </summary>
	public class Configuration : Meldanix.Workflow.Tasks.TaskConfigurationBase
	{
		#region members
		/// <summary>
		/// ApplicationID and ClassID are written only when they are nonzero, so zero means not set.
		/// </summary>
		private long _applicationID;
		private long _classID;
		/// <summary>
		/// Source types are stored as longs and cast back on reading; values that are not defined
		/// in the enum are kept without any check.
		/// </summary>
		private SourceType _sourceType;
		private string _constantValue;
		/// <summary>
		/// The current and previous comparisons each keep their own source type, constant, operator
		/// and property name.
		/// </summary>
		private bool _comparePreviousValue;
		private SourceType _prevSourceType;
		private string _prevConstantValue;
		private string _saveDifferenceToPropertyName;
		private string _dataAddress;
		private Meldanix.WorkView.wvOperator _prevComparisonOperator;
		private Meldanix.WorkView.wvOperator _comparisonOperator;
		private bool _compareCurrentValue;
		/// <summary>
		/// Holds a property name that is used when the source type is 103.
		/// </summary>
		private string _propertyValue;
		private string _prevPropertyValue;
		#endregion

		#region properties
		/// <summary>
		/// Gets or sets the application ID.
		/// </summary>
		/// <value>The application ID.</value>
		public long ApplicationID {
			get {
				return _applicationID;
			}
			set {
				SetField(ref _applicationID, value);
			}
		}

		/// <summary>
		/// Gets or sets the class ID.
		/// </summary>
		/// <value>The class ID.</value>
		public long ClassID {
			get {
				return _classID;
			}
			set {
				SetField(ref _classID, value);
			}
		}

		/// <summary>
		/// Gets or sets the source type.
		/// </summary>
		/// <value>The source type.</value>
		public SourceType SourceType
		{
			get
			{
				return _sourceType;
			}
			set
			{
				SetField(ref _sourceType, value);
			}
		}


		/// <summary>
		/// Gets or sets the constant value.
		/// </summary>
		/// <value>The constant value.</value>
		public string ConstantValue {
			get {
				return _constantValue;
			}
			set {
				SetField(ref _constantValue, value);
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether to compare agains the old or new value.  True
		/// indicates to use the previous value.  The default is false.
		/// </summary>
		/// <value>
		/// <c>true</c> if to compare agains the old value; otherwise, <c>false</c>.
		/// </value>
		public bool ComparePreviousValue {
			get {
				return _comparePreviousValue;
			}
			set {
				SetField(ref _comparePreviousValue, value);
			}
		}

		/// <summary>
		/// Gets or sets the previous source type.
		/// </summary>
		/// <value>The previous source type.</value>
		public SourceType PrevSourceType {
			get {
				return _prevSourceType;
			}
			set {
				SetField(ref _prevSourceType, value);
			}
		}


		/// <summary>
		/// Gets or sets the prev constant value.
		/// </summary>
		/// <value>The prev constant value.</value>
		public string PrevConstantValue {
			get {
				return _prevConstantValue;
			}
			set {
				SetField(ref _prevConstantValue, value);
			}
		}

		/// <summary>
		/// Gets or sets the name of the save difference to property.
		/// </summary>
		/// <value>The name of the save difference to property.</value>
		public string SaveDifferenceToPropertyName {
			get {
				return _saveDifferenceToPropertyName;
			}
			set {
				SetField(ref _saveDifferenceToPropertyName, value);
			}
		}

		/// <summary>
		/// Gets or sets the comparison data address.
		/// </summary>
		/// <value>The data address.</value>
		public string DataAddress {
			get {
				return _dataAddress;
			}
			set {
				SetField(ref _dataAddress, value);
			}
		}

		/// <summary>
		/// Gets or sets the prev comparison operator.
		/// </summary>
		/// <value>The prev comparison operator.</value>
		public Meldanix.WorkView.wvOperator PrevComparisonOperator {
			get {
				return _prevComparisonOperator;
			}
			set {
				SetField(ref _prevComparisonOperator, value);
			}
		}


		/// <summary>
		/// Gets or sets the comparison operator.
		/// </summary>
		/// <value>The comparison operator.</value>
		public Meldanix.WorkView.wvOperator ComparisonOperator {
			get {
				return _comparisonOperator;
			}
			set {
				SetField(ref _comparisonOperator, value);
			}
		}


		/// <summary>
		/// Gets or sets a value indicating whether to compare agains the old or new value.  True
		/// indicates to use the new value.  The default is true.
		/// </summary>
		/// <value>
		/// <c>true</c> if to compare agains the new value; otherwise, <c>false</c>.
		/// </value>
		public bool CompareCurrentValue {
			get {
				return _compareCurrentValue;
			}
			set {
				SetField(ref _compareCurrentValue, value);
			}
		}

		
		/// <summary>
		/// The name of the property for SourceType 103.
		/// </summary>
		public string PropertyValue {
			get {
				return _propertyValue;
			}
			set {
				SetField(ref _propertyValue, value);
			}
		}


		/// <summary>
		/// The name of the previous property for SourceType 103.
		/// </summary>
		public string PrevPropertyValue {
			get {
				return _prevPropertyValue;
			}
			set {
				SetField(ref _prevPropertyValue, value);
			}
		}
		#endregion

		#region constructors/destructors

		/// <summary>
		/// Initializes a new instance of the <see cref="Configuration"/> class.
		/// </summary>
		public Configuration() : 
			base() {
		}

		#endregion
		#region serialization

		/// <summary>
		/// Read configuration from a task type configuration reader.
		/// </summary>
		/// <param name="ctx">The context of the configuration serialization operation</param>
		/// <param name="reader">The reader instance</param>
		protected override void ReadOverride(Meldanix.Workflow.Configuration.ITaskConfigurationSerializationContext ctx, Meldanix.Workflow.Tasks.ITaskTypeConfigurationReader reader) {
			Meldanix.Common.Guard.VerifyArgumentNotNull(reader, "reader", null);
			//Handle Task Attributes - ApplicationID
			Meldanix.Workflow.Tasks.IItemID applicationID;
			if (reader.TryGetValue(nameof(ApplicationID), out applicationID)) {
				ApplicationID = applicationID.ID;
			}

			//Handle Task Attributes - ClassID
			Meldanix.Workflow.Tasks.IItemID classID;
			if (reader.TryGetValue(nameof(ClassID), out classID)) {
				ClassID = classID.ID;
			}

			//Handle Task Attributes - SourceType
			long sourceType;
			if (reader.TryGetValue(nameof(SourceType), out sourceType)) {
				// The stored long is cast straight to the enum, with no range check.
				SourceType = (Meldanix.WorkView.Enumerations.SourceType)sourceType;
			}

			//Handle Task Attributes - ConstantValue
			string constantValue;
			if (reader.TryGetValue(nameof(ConstantValue), out constantValue)) {
				ConstantValue = constantValue;
			}

			//Handle Task Attributes - ComparePreviousValue
			bool comparePreviousValue;
			if (reader.TryGetValue(nameof(ComparePreviousValue), out comparePreviousValue)) {
				ComparePreviousValue = comparePreviousValue;
			}

			//Handle Task Attributes - PrevSourceType
			long prevSourceType;
			if (reader.TryGetValue(nameof(PrevSourceType), out prevSourceType)) {
				PrevSourceType = (Meldanix.WorkView.Enumerations.SourceType)prevSourceType;
			}

			//Handle Task Attributes - PrevConstantValue
			string prevConstantValue;
			if (reader.TryGetValue(nameof(PrevConstantValue), out prevConstantValue)) {
				PrevConstantValue = prevConstantValue;
			}

			//Handle Task Attributes - SaveDifferenceToPropertyName
			string saveDifferenceToPropertyName;
			if (reader.TryGetValue(nameof(SaveDifferenceToPropertyName), out saveDifferenceToPropertyName)) {
				SaveDifferenceToPropertyName = saveDifferenceToPropertyName;
			}

			//Handle Task Attributes - DataAddress
			string dataAddress;
			if (reader.TryGetValue(nameof(DataAddress), out dataAddress)) {
				DataAddress = dataAddress;
			}

			//Handle Task Attributes - PrevComparisonOperator
			long prevComparisonOperatorLong;
			// The operator may be stored as a number or as an operator string; the number is tried
			// first.
			if (reader.TryGetValue(nameof(PrevComparisonOperator), out prevComparisonOperatorLong)) {
				// The narrowing cast to int truncates any value outside the int range before the
				// enum conversion.
				PrevComparisonOperator = (Meldanix.WorkView.wvOperator)(int)prevComparisonOperatorLong;
			} else {
				string prevComparisonOperatorString;
				if (reader.TryGetValue(nameof(PrevComparisonOperator), out prevComparisonOperatorString)) {
					// The string form is read only when no numeric value is found under the same
					// key.
					PrevComparisonOperator = WorkViewUtilities.StringOperatorToWvOperator(prevComparisonOperatorString);
				}
			}

			//Handle Task Attributes - ComparisonOperator
			long comparisonOperatorLong;
			if (reader.TryGetValue(nameof(ComparisonOperator), out comparisonOperatorLong)) {
				ComparisonOperator = (Meldanix.WorkView.wvOperator)(int)comparisonOperatorLong;
			} else {
				string comparisonOperatorString;
				if (reader.TryGetValue(nameof(ComparisonOperator), out comparisonOperatorString)) {
					// The string form is read only when no numeric value is found under the same
					// key.
					ComparisonOperator = WorkViewUtilities.StringOperatorToWvOperator(comparisonOperatorString);
				}
			}

			//Handle Task Attributes - CompareCurrentValue
			bool compareCurrentValue;
			// An absent key leaves the field false, although the summary above gives a default of
			// true.
			if (reader.TryGetValue(nameof(CompareCurrentValue), out compareCurrentValue)) {
				CompareCurrentValue = compareCurrentValue;
			}

			//Handle Task Attributes - PropertyValue
			string propertyValue;
			if (reader.TryGetValue(nameof(PropertyValue), out propertyValue)) {
				PropertyValue = propertyValue;
			}

			//Handle Task Attributes - PrevPropertyValue
			string prevPropertyValue;
			if (reader.TryGetValue(nameof(PrevPropertyValue), out prevPropertyValue)) {
				PrevPropertyValue = prevPropertyValue;
			}
		}

		/// <summary>
		/// Write configuration to a task type configuration writer.
		/// </summary>
		/// <param name="ctx">The context of the configuration serialization operation</param>
		/// <param name="writer">The writer instance</param>
		protected override void WriteOverride(Meldanix.Workflow.Configuration.ITaskConfigurationSerializationContext ctx, Meldanix.Workflow.Tasks.ITaskTypeConfigurationWriter writer) {
			Meldanix.Common.Guard.VerifyArgumentNotNull(writer, "writer", null);
			//Handle Task Attributes - ApplicationID
			if (ApplicationID != 0) {
				writer.Set(nameof(ApplicationID), Meldanix.Workflow.IDType.Application, ApplicationID);
			}

			//Handle Task Attributes - ClassID
			if (ClassID != 0) {
				writer.Set(nameof(ClassID), Meldanix.Workflow.IDType.ObjectClass, ClassID);
			}

			//Handle Task Attributes - SourceType
			writer.Set(nameof(SourceType), (long)SourceType);

			//Handle Task Attributes - ConstantValue
			WVUtility.SetIfNotNullOrWhiteSpace(writer, nameof(ConstantValue), ConstantValue);

			//Handle Task Attributes - ComparePreviousValue
			writer.Set(nameof(ComparePreviousValue), ComparePreviousValue);

			//Handle Task Attributes - PrevSourceType
			writer.Set(nameof(PrevSourceType), (long)PrevSourceType);

			//Handle Task Attributes - PrevConstantValue
			WVUtility.SetIfNotNullOrWhiteSpace(writer, nameof(PrevConstantValue), PrevConstantValue);

			//Handle Task Attributes - SaveDifferenceToPropertyName
			WVUtility.SetIfNotNullOrWhiteSpace(writer, nameof(SaveDifferenceToPropertyName), SaveDifferenceToPropertyName);

			//Handle Task Attributes - DataAddress
			WVUtility.SetIfNotNullOrWhiteSpace(writer, nameof(DataAddress), DataAddress);

			//Handle Task Attributes - PrevComparisonOperator
			writer.Set(nameof(PrevComparisonOperator), (long)PrevComparisonOperator);

			//Handle Task Attributes - ComparisonOperator
			writer.Set(nameof(ComparisonOperator), (long)ComparisonOperator);

			//Handle Task Attributes - CompareCurrentValue
			writer.Set(nameof(CompareCurrentValue), CompareCurrentValue);

			//Handle Task Attributes - PropertyValue
			WVUtility.SetIfNotNullOrWhiteSpace(writer, nameof(PropertyValue), PropertyValue);
		
			//Handle Task Attributes - PrevPropertyValue
			WVUtility.SetIfNotNullOrWhiteSpace(writer, nameof(PrevPropertyValue), PrevPropertyValue);
		}
		#endregion
	}
}
