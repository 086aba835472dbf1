using System.Linq;
using Meldanix.Common;
using Meldanix.Common.Core.Configuration;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.WorkView.Rules.CheckObjectClass
{
	/// <summary>
	/// Configuration data object for WorkView rule "CheckObjectClass".
	/// </summary>
	public class Configuration : Meldanix.Workflow.Tasks.TaskConfigurationBase
	{
		#region members
		/// <summary>
		/// Zero means no application is set; WriteOverride leaves out a zero ID.
		/// </summary>
		private long _applicationID;
		private long _classID;
		/// <summary>
		/// All three flags default to false, and WriteOverride always writes them, even when false.
		/// </summary>
		private bool _classNameFromProperty = false;
		private bool _matchExtensions = false;
		private bool _matchSiblings = false;
		private string _propertyName;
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
		/// Gets or sets a value indicating whether the class name is matched using a property value.
		/// </summary>
		/// <value><c>true</c> if class name is matched using a property value; otherwise, <c>false</c>.</value>
		public bool ClassNameFromProperty {
			get {
				return _classNameFromProperty;
			}
			set {
				SetField(ref _classNameFromProperty, value);
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether object extensions are matched as well.
		/// </summary>
		/// <value>
		/// 	<c>true</c> if object extension should be matched as well; otherwise, <c>false</c>.
		/// </value>
		public bool MatchExtensions {
			get {
				return _matchExtensions;
			}
			set {
				SetField(ref _matchExtensions, value);
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether object siblings are matched as well.
		/// </summary>
		/// <value><c>true</c> if object siblings are matched as well; otherwise, <c>false</c>.</value>
		public bool MatchSiblings {
			get {
				return _matchSiblings;
			}
			set {
				SetField(ref _matchSiblings, value);
			}
		}

		/// <summary>
		/// The name of the property.
		/// </summary>
		public string PropertyName {
			get {
				return _propertyName;
			}
			set {
				SetField(ref _propertyName, value);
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
			// Keys that are absent leave their fields at the current values, so reading over an
			// existing instance only changes the keys that are present.
			Meldanix.Common.Guard.VerifyArgumentNotNull(reader, "reader", null);
			//Handle Task Attributes - ApplicationID
			Meldanix.Workflow.Tasks.IItemID applicationID;
			if (reader.TryGetValue(nameof(ApplicationID), out applicationID)) {
				// The ID is stored as a typed item reference, and only its numeric part is kept.
				ApplicationID = applicationID.ID;
			}

			//Handle Task Attributes - ClassID
			Meldanix.Workflow.Tasks.IItemID classID;
			if (reader.TryGetValue(nameof(ClassID), out classID)) {
				ClassID = classID.ID;
			}

			//Handle Task Attributes - ClassNameFromProperty
			bool classNameFromProperty;
			if (reader.TryGetValue(nameof(ClassNameFromProperty), out classNameFromProperty)) {
				ClassNameFromProperty = classNameFromProperty;
			}

			//Handle Task Attributes - MatchExtensions
			bool matchExtensions;
			if (reader.TryGetValue(nameof(MatchExtensions), out matchExtensions)) {
				MatchExtensions = matchExtensions;
			}

			//Handle Task Attributes - MatchSiblings
			bool matchSiblings;
			if (reader.TryGetValue(nameof(MatchSiblings), out matchSiblings)) {
				MatchSiblings = matchSiblings;
			}

			//Handle Task Attributes - PropertyName
			string propertyName;
			if (reader.TryGetValue(nameof(PropertyName), out propertyName)) {
				PropertyName = propertyName;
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
				// A zero ID is not written, so reading it back leaves the field at its default of
				// zero.
				writer.Set(nameof(ApplicationID), Meldanix.Workflow.IDType.Application, ApplicationID);
			}

			//Handle Task Attributes - ClassID
			if (ClassID != 0) {
				// The class ID is written with the object class type so it is tracked as a class
				// reference and not as a plain number.
				writer.Set(nameof(ClassID), Meldanix.Workflow.IDType.ObjectClass, ClassID);
			}

			//Handle Task Attributes - ClassNameFromProperty
			writer.Set(nameof(ClassNameFromProperty), ClassNameFromProperty);

			//Handle Task Attributes - MatchExtensions
			writer.Set(nameof(MatchExtensions), MatchExtensions);

			//Handle Task Attributes - MatchSiblings
			writer.Set(nameof(MatchSiblings), MatchSiblings);

			//Handle Task Attributes - PropertyName
			WVUtility.SetIfNotNullOrWhiteSpace(writer, nameof(PropertyName), PropertyName);
		}
		#endregion
	}
}
