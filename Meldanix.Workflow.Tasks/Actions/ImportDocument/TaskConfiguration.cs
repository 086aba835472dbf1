/*
 * Holds the settings of the import-document workflow action and moves them between two stored
 * forms. ReadOverride and WriteOverride pack most boolean settings into one long of ActionFlags
 * bits, put the document type, keyword type and keyword value in table columns, and keep the
 * remaining IDs, strings and booleans as named values. ConvertFromStudioTaskConfigurationOverride
 * and ConvertToStudioTaskConfigurationOverride do the same work against an ITaskConfiguration,
 * wrapping each ID as an IItemID built through the context. All four methods go through the same
 * properties, whose setters all call the base SetField. Many reads assign a property only when its
 * key is found, so the result of a read can depend on what the instance held before.
 */
using System.Collections.Generic;
using FenteLor;
using Meldanix.Workflow.DatabaseFlags;
using Meldanix.Workflow.Configuration;
using Meldanix.Workflow.Tasks;
using static Meldanix.Workflow.Shared.Guard;
using static Meldanix.Workflow.Shared.FlagUtility;
using FlagUtility = Meldanix.Workflow.Shared.FlagUtility;

namespace Meldanix.Workflow.Tasks.Actions.ImportDocument
{
	/// <summary>
	/// Configures the Import Document workflow action.
	/// </summary>
	public class TaskConfiguration : TaskConfigurationBase
	{
		#region Constant Field Declarations
		/// <summary>
		/// Key names that match property names; nameof makes each value equal to its constant's
		/// name, so Flags holds the string "Flags".
		/// </summary>
		internal static class TaskConfigurationConstants
		{
			public const string Flags = nameof(Flags);
			public const string InheritSelectedKeywordTypes = nameof(InheritSelectedKeywordTypes);
			public const string DefaultDocumentTypeID = nameof(DefaultDocumentTypeID);
			public const string NewKeywordTypeID = nameof(NewKeywordTypeID);
			public const string NewKeywordValue = nameof(NewKeywordValue);
			public const string SaveDocHandleToPropertyName = nameof(SaveDocHandleToPropertyName);
		}

		/// <summary>
		/// The configuration keys the studio side reads and writes.
		/// </summary>
		public const string FlagsKey = TaskConfigurationConstants.Flags;
		public const string InheritSelectedKeywordTypesKey = TaskConfigurationConstants.InheritSelectedKeywordTypes;
		public const string DefaultDocumentTypeIDKey = TaskConfigurationConstants.DefaultDocumentTypeID;
		public const string NewKeywordTypeIDKey = TaskConfigurationConstants.NewKeywordTypeID;
		public const string NewKeywordValueKey = TaskConfigurationConstants.NewKeywordValue;
		public const string SaveDocHandleToPropertyNameKey = TaskConfigurationConstants.SaveDocHandleToPropertyName;
		/// <summary>
		/// The remaining keys are literal strings. The read, write and convert methods below spell
		/// these same strings inline instead of using the constants, so a change to a key here must
		/// be repeated in each of them.
		/// </summary>
		public const string SaveDocHandleToPropertyKey = "SaveDocHandleToProperty";
		public const string WVApplicationIDKey = "ApplicationID";
		public const string WVClassIDKey = "ClassID";
		public const string WVDocTypeAssociationIDKey = "DocTypeAssociationID";
		public const string WVAttributeKeyTypeMapIDKey = "AttributeKeyTypeMapID";
		public const string MappingTypeKey = "MappingType";
		public const string AttachDocumentToDocAttributeKey = "AttachDocumentToDocAttribute";
		public const string DocumentAttributeAddressKey = "DocumentAttributeAddress";
		#endregion

		#region Private Instance Fields
		/// <summary>
		/// Backing fields for the properties below; the methods in this class change them only
		/// through the property setters.
		/// </summary>
		private bool _inheritKeywords;
		private bool _inheritSelectedKeywords;
		private IEnumerable<long> _inheritSelectedKeywordTypes;
		private long _defaultDocumentTypeID;
		private bool _enableDocFileTypeComboBoxInUI;
		private bool _allowModifyKeywords;
		private bool _allowInitiateWorkflow;
		private bool _fillDocumentHandle;
		/// <summary>
		/// A new instance holds On here, because On is the zero member of InitWFState, until a read
		/// or convert assigns a state.
		/// </summary>
		private InitWFState _defaultOnInitWorkflow;
		private long _newKeywordTypeID;
		private string _newKeywordValue;
		private bool _displayDocument;
		private bool _displaySeparate;
		private bool _useTopLevelWindow;
		private bool _usePrimaryPane;
		private string _saveDocHandleToPropertyName;

		/// <summary>
		/// Zero in these four IDs means not set: both write paths skip a zero ID, and the reads
		/// assign only when the key is found.
		/// </summary>
		private long _applicationID;
		private long _classID;
		private long _docTypeAssociationID;
		private long _attributeKeyTypeMapID;

		private IDType _mappingType;
		private string _documentAttributeAddress;
		private bool _autoAttachDocumentToObject;
		private bool _suppressKeywordValueUpdatesOnDocTypeChange;
		private bool _attachDocumentToDocAttribute;
		#endregion

		#region Properties

		/// <summary>
		/// <see langword="true"/> to inherit all keywords from the document from which the document is being imported; otherwise, <see langword="false"/>.
		/// </summary>
		public bool InheritKeywords
		{
			get { return _inheritKeywords; }
			set
			{
				SetField(ref _inheritKeywords, value);
			}
		}

		/// <summary>
		/// <see langword="true"/> to inherit specific keywords from the document from which the document is being imported; otherwise, <see langword="false"/>.
		/// </summary>
		public bool InheritSelectedKeywords
		{
			get { return _inheritSelectedKeywords; }
			set
			{
				SetField(ref _inheritSelectedKeywords, value);
			}
		}

		/// <summary>
		/// Types of keywords to inherit if <see cref="InheritSelectedKeywords"/> is <see langword="true"/>.
		/// </summary>
		public IEnumerable<long> InheritSelectedKeywordTypes
		{
			// Null on a new instance. ReadOverride sets it only when both inherit bits are found.
			// ConvertFromStudioTaskConfigurationOverride always replaces it with a list, which is
			// empty unless selected keyword types were configured.
			get { return _inheritSelectedKeywordTypes; }
			set
			{
				SetField(ref _inheritSelectedKeywordTypes, value);
			}
		}

		/// <summary>
		/// ID of the default document type of the imported document.
		/// </summary>
		public long DefaultDocumentTypeID
		{
			// Zero means no default type: WriteOverride writes the column only for positive
			// values, and the studio form stores ItemID.None instead.
			get { return _defaultDocumentTypeID; }
			set
			{
				SetField(ref _defaultDocumentTypeID, value);
			}
		}

		/// <summary>
		/// <see langword="true"/> to enabled changes to the document type in the UI; otherwise, <see langword="false"/>.
		/// </summary>
		public bool EnableDocFileTypeComboBoxInUI
		{
			// Stored as the ResolveDocumentType bit, not as a bit with its own name.
			get { return _enableDocFileTypeComboBoxInUI; }
			set
			{
				SetField(ref _enableDocFileTypeComboBoxInUI, value);
			}
		}

		/// <summary>
		/// <see langword="true"/> to allow modifications to keyword values in the UI; otherwise, <see langword="false"/>.
		/// </summary>
		public bool AllowModifyKeywords
		{
			get { return _allowModifyKeywords; }
			set
			{
				SetField(ref _allowModifyKeywords, value);
			}
		}

		/// <summary>
		/// true to allow the initiation of a workflow when the document is imported; otherwise, false.
		/// </summary>
		public bool AllowInitiateWorkflow
		{
			get { return _allowInitiateWorkflow; }
			set
			{
				SetField(ref _allowInitiateWorkflow, value);
			}
		}

		/// <summary>
		/// Default setting for whether to initiate a workflow when the document is imported.
		/// </summary>
		public InitWFState DefaultOnInitWorkflow
		{
			// Packed into two bits on write: On sets InitiateWorkflowDefaultOn, Off sets
			// InitiateWorkflowDefaultOff, and None sets neither.
			get { return _defaultOnInitWorkflow; }
			set
			{
				SetField(ref _defaultOnInitWorkflow, value);
			}
		}

		/// <summary>
		/// <see langword="true"/> to fill the document UNC handle after import; otherwise, <see langword="false"/>.
		/// </summary>
		public bool FillDocumentHandle
		{
			get { return _fillDocumentHandle; }
			set
			{
				SetField(ref _fillDocumentHandle, value);
			}
		}

		/// <summary>
		/// The ID of the keyword type for a new keyword.
		/// </summary>
		public long NewKeywordTypeID
		{
			// Zero means no keyword type; the studio form then stores ItemID.None and leaves
			// NewKeywordValue out.
			get { return _newKeywordTypeID; }
			set
			{
				SetField(ref _newKeywordTypeID, value);
			}
		}

		/// <summary>
		/// The value of the keyword for a new keyword.
		/// </summary>
		public string NewKeywordValue
		{
			// Empty rather than null after ReadOverride or
			// ConvertFromStudioTaskConfigurationOverride, since both substitute string.Empty.
			get { return _newKeywordValue; }
			set
			{
				SetField(ref _newKeywordValue, value);
			}
		}

		/// <summary>
		/// <see langword="true"/> to display the document for editing in the UI; otherwise, <see langword="false"/>.
		/// </summary>
		public bool DisplayDocument
		{
			// Stored as the DisplayForInput bit.
			get { return _displayDocument; }
			set
			{
				SetField(ref _displayDocument, value);
			}
		}

		/// <summary>
		/// <see langword="true"/> to display document in standalone windows in Viewer; otherwise, <see langword="false"/>.
		/// </summary>
		public bool DisplaySeparate
		{
			get { return _displaySeparate; }
			set
			{
				SetField(ref _displaySeparate, value);
			}
		}

		/// <summary>
		/// <see langword="true"/> to display the document for editing in Viewer's top level window if available; otherwise, <see langword="false"/>.
		/// </summary>
		public bool UseTopLevelWindow
		{
			get { return _useTopLevelWindow; }
			set
			{
				SetField(ref _useTopLevelWindow, value);
			}
		}

		/// <summary>
		/// <see langword="true"/> to display the document for editing in Viewer's primary pane; otherwise, <see langword="false"/>.
		/// </summary>
		public bool UsePrimaryPane
		{
			// Stored as the AutoIndex bit, so renaming either side must keep this pairing in all
			// four methods.
			get { return _usePrimaryPane; }
			set
			{
				SetField(ref _usePrimaryPane, value);
			}
		}

		/// <summary>
		/// Gets or sets the property name where the file path of the imported document should be saved.
		/// </summary>
		public string SaveDocHandleToPropertyName
		{
			// A name that is not blank is written together with a SaveDocHandleToProperty value of
			// true; a blank or whitespace-only name is not written by WriteOverride.
			get { return _saveDocHandleToPropertyName; }
			set
			{
				SetField(ref _saveDocHandleToPropertyName, value);
			}
		}

		/// <summary>
		/// Zero means not set; it is stored as an IItemID of type WVApplication, and only that
		/// item's ID is read back.
		/// </summary>
		public long ApplicationID
		{
			get { return _applicationID; }
			set
			{
				SetField(ref _applicationID, value);
			}
		}

		/// <summary>
		/// Zero means not set; it is stored as an IItemID of type WVClass.
		/// </summary>
		public long ClassID
		{
			get { return _classID; }
			set
			{
				SetField(ref _classID, value);
			}
		}

		/// <summary>
		/// Zero means not set; it is stored as an IItemID of type WVDocTypeAssociation.
		/// </summary>
		public long DocTypeAssociationID
		{
			get { return _docTypeAssociationID; }
			set
			{
				SetField(ref _docTypeAssociationID, value);
			}
		}

		/// <summary>
		/// Zero means not set; it is stored as an IItemID of type WVAttributeKeyTypeMap.
		/// </summary>
		public long AttributeKeyTypeMapID
		{
			get { return _attributeKeyTypeMapID; }
			set
			{
				SetField(ref _attributeKeyTypeMapID, value);
			}
		}

		/// <summary>
		/// Specifies how to determine the metadata
		/// </summary>
		public IDType MappingType
		{
			// Stored as the enum's long value. Both write paths always store it, and both reads
			// cast any stored long straight back to IDType.
			get { return _mappingType; }
			set
			{
				SetField(ref _mappingType, value);
			}
		}

		/// <summary>
		/// Path to the document attribute location
		/// </summary>
		public string DocumentAttributeAddress
		{
			// A blank or whitespace-only address is neither written nor read back, so it behaves
			// the same as having no address.
			get { return _documentAttributeAddress; }
			set
			{
				SetField(ref _documentAttributeAddress, value);
			}
		}

		/// <summary>
		/// Specifies whether the document should be attached to an object
		/// </summary>
		public bool AutoAttachDocumentToObject
		{
			// WriteOverride writes this only when it is true; the studio form always writes it.
			get { return _autoAttachDocumentToObject; }
			set
			{
				SetField(ref _autoAttachDocumentToObject, value);
			}
		}

		/// <summary>
		/// Specifies whether keyword options are ignored when document type is changed
		/// </summary>
		public bool SuppressKeywordValueUpdatesOnDocTypeChange{
			// Stored under the key SuppressKeywSpecificDateordValueUpdates in both forms, not
			// under the property's name; WriteOverride writes it only when true.
			get { return _suppressKeywordValueUpdatesOnDocTypeChange; }
			set
			{
				SetField(ref _suppressKeywordValueUpdatesOnDocTypeChange, value);
			}
		}

		/// <summary>
		/// Specifies whether the document is attached to a document attribute
		/// </summary>
		public bool AttachDocumentToDocAttribute
		{
			// WriteOverride writes this only when it is true; the studio form always writes it.
			get { return _attachDocumentToDocAttribute; }
			set
			{
				SetField(ref _attachDocumentToDocAttribute, value);
			}
		}
		#endregion

		#region TaskConfigurationBase Overrides

		/// <inheritdoc/>
		protected override void ReadOverride(ITaskConfigurationSerializationContext ctx, ITaskTypeConfigurationReader reader)
		{
			// Only reader is checked; ctx is not used here.
			VerifyArgumentNotNull(reader, nameof(reader));

			// Columns and keyword types are read through the internal reader interface, while the
			// named values further down go through the plain reader.
			var _reader = GetReaderAs<ITaskTypeConfigurationInternalReader>(reader);

			DefaultDocumentTypeID = _reader.ReadColumn<long>(action.Columns.ITEMTYPENUM);
			NewKeywordTypeID = _reader.ReadColumn<long>(action.Columns.KEYTYPENUM);
			// A null column becomes empty, so NewKeywordValue is never null after a read.
			NewKeywordValue = _reader.ReadColumn<string>(action.Columns.KEYVALUECHAR) ?? string.Empty;

			// This single long carries twelve ActionFlags bits, and each IsFlagSet call below
			// picks one of them out.
			var flags = _reader.ReadColumn<long>(action.Columns.FLAGS);

			InheritKeywords = FlagUtility.IsFlagSet(flags, ActionFlags.InheritKeywords);
			// FromWorkItemProperty is read only when InheritKeywords is set, and the keyword type
			// list only when both bits are set; otherwise InheritSelectedKeywords and its list
			// keep their previous values.
			if (InheritKeywords)
			{
				InheritSelectedKeywords = FlagUtility.IsFlagSet(flags, ActionFlags.FromWorkItemProperty);
				if (InheritSelectedKeywords)
				{
					InheritSelectedKeywordTypes = _reader.GetTaskxKeywordTypes(true);
				}
			}

			EnableDocFileTypeComboBoxInUI = FlagUtility.IsFlagSet(flags, ActionFlags.ResolveDocumentType);
			AllowModifyKeywords = FlagUtility.IsFlagSet(flags, ActionFlags.AllowModifyKeywords);

			AllowInitiateWorkflow = FlagUtility.IsFlagSet(flags, ActionFlags.AllowInitiateWorkflow);
			FillDocumentHandle = FlagUtility.IsFlagSet(flags, ActionFlags.FillDocumentHandle);
			// None is the fallback. If both default bits are set, the On check runs first and
			// wins. Example: flags with only InitiateWorkflowDefaultOff set give Off.
			DefaultOnInitWorkflow = InitWFState.None;

			if (FlagUtility.IsFlagSet(flags, ActionFlags.InitiateWorkflowDefaultOn))
			{
				DefaultOnInitWorkflow = InitWFState.On;
			}
			else if (FlagUtility.IsFlagSet(flags, ActionFlags.InitiateWorkflowDefaultOff))
			{
				DefaultOnInitWorkflow = InitWFState.Off;
			}

			DisplayDocument = FlagUtility.IsFlagSet(flags, ActionFlags.DisplayForInput);
			DisplaySeparate = FlagUtility.IsFlagSet(flags, ActionFlags.DisplaySeparate);
			UseTopLevelWindow = FlagUtility.IsFlagSet(flags, ActionFlags.UseTopLevelWindow);
			UsePrimaryPane = FlagUtility.IsFlagSet(flags, ActionFlags.AutoIndex);

			// These IDs come back as IItemID values. Only the numeric ID is kept, and a missing
			// key leaves the property unchanged.
			IItemID attributeKeyTypeID;
			if (reader.TryGetValue<IItemID>("AttributeKeyTypeMapID", out attributeKeyTypeID))
			{
				AttributeKeyTypeMapID = attributeKeyTypeID.ID;
			}

			IItemID docTypeAssociationID;
			if (reader.TryGetValue<IItemID>("DocTypeAssociationID", out docTypeAssociationID))
			{
				DocTypeAssociationID = docTypeAssociationID.ID;
			}

			IItemID appID;
			if (reader.TryGetValue<IItemID>("ApplicationID", out appID))
			{
				ApplicationID = appID.ID;
			}

			IItemID classID;
			if (reader.TryGetValue<IItemID>("ClassID", out classID))
			{
				ClassID = classID.ID;
			}

			string saveDocHandleToPropertyName;
			if (reader.TryGetValue<string>("SaveDocHandleToPropertyName", out saveDocHandleToPropertyName))
			{
				// A value that is found but null is stored as empty instead.
				SaveDocHandleToPropertyName = saveDocHandleToPropertyName ?? string.Empty;
			}

			bool suppressKeywordValueUpdatesOnDocTypeChange;
			if (reader.TryGetValue<bool>("SuppressKeywSpecificDateordValueUpdates", out suppressKeywordValueUpdatesOnDocTypeChange))
			{
				SuppressKeywordValueUpdatesOnDocTypeChange = suppressKeywordValueUpdatesOnDocTypeChange;
			}

			bool autoAttachDocumentToObject;
			if (reader.TryGetValue<bool>("AutoAttachDocumentToObject", out autoAttachDocumentToObject))
			{
				AutoAttachDocumentToObject = autoAttachDocumentToObject;
			}

			bool attachDocumentToDocAttribute;
			if (reader.TryGetValue<bool>("AttachDocumentToDocAttribute", out attachDocumentToDocAttribute))
			{
				AttachDocumentToDocAttribute = attachDocumentToDocAttribute;
			}

			long mappingTypeID;
			if (reader.TryGetValue<long>("MappingType", out mappingTypeID))
			{
				// Any stored long is cast straight to IDType.
				MappingType = (IDType)mappingTypeID;
			}

			string docHandle;
			// A blank address is skipped, which leaves the previous value in place.
			if (reader.TryGetValue<string>("DocumentAttributeAddress", out docHandle) && !string.IsNullOrWhiteSpace(docHandle))
			{
				DocumentAttributeAddress = docHandle;
			}
		}

		/// <inheritdoc/>
		protected override void WriteOverride(ITaskConfigurationSerializationContext ctx, ITaskTypeConfigurationWriter writer)
		{
			// Only writer is checked; ctx is not used here.
			VerifyArgumentNotNull(writer, nameof(writer));

			var _writer = GetWriterAs<ITaskTypeConfigurationInternalWriter>(writer);

			// Only positive IDs are written to their columns; for zero or a negative value the
			// column is not written.
			if (DefaultDocumentTypeID > 0)
			{
				_writer.WriteColumn<long>(action.Columns.ITEMTYPENUM, DefaultDocumentTypeID);
			}

			if (NewKeywordTypeID > 0)
			{
				_writer.WriteColumn<long>(action.Columns.KEYTYPENUM, NewKeywordTypeID);
			}

			// The keyword value column is always written, with null stored as empty.
			_writer.WriteColumn<string>(action.Columns.KEYVALUECHAR, NewKeywordValue ?? string.Empty);

			// The flags value is rebuilt from zero, so no bit from an earlier value survives. Each
			// SetFlag call sets or clears one bit according to its property.
			long flags = 0;

			flags = FlagUtility.SetFlag(flags, ActionFlags.InheritKeywords, InheritKeywords);
			// FromWorkItemProperty is set only together with InheritKeywords, which matches
			// ReadOverride, where that bit is read only when InheritKeywords is set.
			if (InheritKeywords)
			{
				flags = FlagUtility.SetFlag(flags, ActionFlags.FromWorkItemProperty, InheritSelectedKeywords);
			}

			flags = FlagUtility.SetFlag(flags, ActionFlags.ResolveDocumentType, EnableDocFileTypeComboBoxInUI);
			flags = FlagUtility.SetFlag(flags, ActionFlags.AllowModifyKeywords, AllowModifyKeywords);

			flags = FlagUtility.SetFlag(flags, ActionFlags.AllowInitiateWorkflow, AllowInitiateWorkflow);
			flags = FlagUtility.SetFlag(flags, ActionFlags.FillDocumentHandle, FillDocumentHandle);

			// At most one of these two bits is set, since DefaultOnInitWorkflow holds only one
			// state at a time; None leaves both clear.
			flags = FlagUtility.SetFlag(flags, ActionFlags.InitiateWorkflowDefaultOn, DefaultOnInitWorkflow == InitWFState.On);
			flags = FlagUtility.SetFlag(flags, ActionFlags.InitiateWorkflowDefaultOff, DefaultOnInitWorkflow == InitWFState.Off);

			flags = FlagUtility.SetFlag(flags, ActionFlags.DisplayForInput, DisplayDocument);
			flags = FlagUtility.SetFlag(flags, ActionFlags.DisplaySeparate, DisplaySeparate);
			flags = FlagUtility.SetFlag(flags, ActionFlags.UseTopLevelWindow, UseTopLevelWindow);
			flags = FlagUtility.SetFlag(flags, ActionFlags.AutoIndex, UsePrimaryPane);

			// All twelve bits are written in this one column.
			_writer.WriteColumn<long>(action.Columns.FLAGS, flags);

			// The keyword types are written whenever InheritSelectedKeywords is true, using the
			// same true argument that ReadOverride passes when it reads them.
			if (InheritSelectedKeywords)
			{
				_writer.SetTaskxKeywordTypes(InheritSelectedKeywordTypes, true);
			}

			// Each ID is written as a typed item with its IDType and is skipped when zero.
			if (AttributeKeyTypeMapID != 0L)
			{
				writer.Set("AttributeKeyTypeMapID", IDType.WVAttributeKeyTypeMap, AttributeKeyTypeMapID);
			}

			if (DocTypeAssociationID != 0L)
			{
				writer.Set("DocTypeAssociationID", IDType.WVDocTypeAssociation, DocTypeAssociationID);
			}

			if (ApplicationID != 0L)
			{
				writer.Set("ApplicationID", IDType.WVApplication, ApplicationID);
			}

			if (ClassID != 0L)
			{
				writer.Set("ClassID", IDType.WVClass, ClassID);
			}

			// The SaveDocHandleToProperty marker is written as true together with the name; a
			// blank name writes neither value.
			if (!string.IsNullOrWhiteSpace(SaveDocHandleToPropertyName))
			{
				writer.Set("SaveDocHandleToProperty", true);
				writer.Set("SaveDocHandleToPropertyName", SaveDocHandleToPropertyName ?? string.Empty);
			}

			// These three booleans are written only when true, and on read an absent key leaves
			// the property unchanged.
			if (SuppressKeywordValueUpdatesOnDocTypeChange)
			{
				writer.Set("SuppressKeywSpecificDateordValueUpdates", SuppressKeywordValueUpdatesOnDocTypeChange);
			}

			if (AutoAttachDocumentToObject)
			{
				writer.Set("AutoAttachDocumentToObject", AutoAttachDocumentToObject);
			}

			if (AttachDocumentToDocAttribute)
			{
				writer.Set("AttachDocumentToDocAttribute", AttachDocumentToDocAttribute);
			}

			// MappingType is always written as its long value.
			writer.Set("MappingType", (long)MappingType);
			
			if (!string.IsNullOrWhiteSpace(DocumentAttributeAddress))
			{
				writer.Set("DocumentAttributeAddress", DocumentAttributeAddress);
			}
		}

		/// <inheritdoc />
		protected override void ConvertFromStudioTaskConfigurationOverride(ITaskConfigurationSerializationContext ctx, ITaskConfiguration configuration)
		{
			// Rebuilds the properties from the studio form. Some values are reset before they are
			// read, so an absent key gives a known default, while the others keep their prior
			// values.
			VerifyArgumentNotNull(configuration, nameof(configuration));

			long flags = 0;
			// Every flag-based property below is taken from this single value.
			configuration.TryGetValue("Flags", out flags);

			// A fresh list is always assigned, so the property ends as an empty list, not null,
			// when no selected types are configured or the array is null.
			var inheritKeywordKeyTypes = new List<long>();

			InheritKeywords = FlagUtility.IsFlagSet(flags, ActionFlags.InheritKeywords);
			if (InheritKeywords)
			{
				InheritSelectedKeywords = FlagUtility.IsFlagSet(flags, ActionFlags.FromWorkItemProperty);
				IItemID[] inheritSelectedKeywordTypes;
				if (InheritSelectedKeywords && configuration.TryGetValue("InheritSelectedKeywordTypes", out inheritSelectedKeywordTypes) && inheritSelectedKeywordTypes != null)
				{
					// Only each item's numeric ID is kept. Example: items with IDs 4 and 9 give
					// the list [4, 9].
					foreach (IItemID inheritKeywordKeyType in inheritSelectedKeywordTypes)
					{
						inheritKeywordKeyTypes.Add(inheritKeywordKeyType.ID);
					}
				}
			}
			InheritSelectedKeywordTypes = inheritKeywordKeyTypes;

			IItemID idtypenum;
			// A None item is skipped, so DefaultDocumentTypeID keeps its prior value rather than
			// taking the None item's ID.
			if (configuration.TryGetValue("DefaultDocumentTypeID", out idtypenum) && idtypenum != null && !idtypenum.IsNone)
			{
				DefaultDocumentTypeID = idtypenum.ID;
			}

			EnableDocFileTypeComboBoxInUI = FlagUtility.IsFlagSet(flags, ActionFlags.ResolveDocumentType);
			AllowModifyKeywords = FlagUtility.IsFlagSet(flags, ActionFlags.AllowModifyKeywords);

			AllowInitiateWorkflow = FlagUtility.IsFlagSet(flags, ActionFlags.AllowInitiateWorkflow);
			FillDocumentHandle = FlagUtility.IsFlagSet(flags, ActionFlags.FillDocumentHandle);
			// Same precedence as ReadOverride: On wins if both bits are set, and the result is
			// None when neither is set.
			if (FlagUtility.IsFlagSet(flags, ActionFlags.InitiateWorkflowDefaultOn))
			{
				DefaultOnInitWorkflow = InitWFState.On;
			}
			else if (FlagUtility.IsFlagSet(flags, ActionFlags.InitiateWorkflowDefaultOff))
			{
				DefaultOnInitWorkflow = InitWFState.Off;
			}
			else
			{
				DefaultOnInitWorkflow = InitWFState.None;
			}

			DisplayDocument = FlagUtility.IsFlagSet(flags, ActionFlags.DisplayForInput);
			DisplaySeparate = FlagUtility.IsFlagSet(flags, ActionFlags.DisplaySeparate);
			UseTopLevelWindow = FlagUtility.IsFlagSet(flags, ActionFlags.UseTopLevelWindow);
			UsePrimaryPane = FlagUtility.IsFlagSet(flags, ActionFlags.AutoIndex);

			// keyword configuration settings
			NewKeywordValue = string.Empty;

			// The keyword value is taken only when a keyword type that is not None is present;
			// otherwise NewKeywordValue stays empty and NewKeywordTypeID keeps its previous value.
			IItemID keytypenum;
			if (configuration.TryGetValue("NewKeywordTypeID", out keytypenum) && keytypenum != null && !keytypenum.IsNone)
			{
				NewKeywordTypeID = keytypenum.ID;
				string keywordValue = null;
				if (configuration.TryGetValue("NewKeywordValue", out keywordValue) && !string.IsNullOrWhiteSpace(keywordValue))
				{
					NewKeywordValue = keywordValue;
				}
			}

			// Reset to empty first, so a missing or blank name clears any earlier one.
			SaveDocHandleToPropertyName = string.Empty;
			string docHandleProp = null;
			if (configuration.TryGetValue("SaveDocHandleToPropertyName", out docHandleProp) && !string.IsNullOrWhiteSpace(docHandleProp))
			{
				SaveDocHandleToPropertyName = docHandleProp;
			}
			
			IItemID appId;
			// Unlike the document and keyword type IDs, these four are taken from any non-null
			// item, with no IsNone check.
			if (configuration.TryGetValue("ApplicationID", out appId) && appId != null)
			{
				ApplicationID = appId.ID;
			}

			IItemID classId;
			if (configuration.TryGetValue("ClassID", out classId) && classId != null)
			{
				ClassID = classId.ID;
			}

			IItemID docTypeAssociationId;
			if (configuration.TryGetValue("DocTypeAssociationID", out docTypeAssociationId) && docTypeAssociationId != null)
			{
				DocTypeAssociationID = docTypeAssociationId.ID;
			}

			IItemID attributeKeyTypeMapID;
			if (configuration.TryGetValue("AttributeKeyTypeMapID", out attributeKeyTypeMapID) && attributeKeyTypeMapID != null)
			{
				AttributeKeyTypeMapID = attributeKeyTypeMapID.ID;
			}

			// Undefined is the result when the key is absent.
			MappingType = IDType.Undefined;
			long mappingypeID;
			if (configuration.TryGetValue("MappingType", out mappingypeID))
			{
				MappingType = (IDType)mappingypeID;
			}

			// Reset before reading, so a missing or blank address ends as empty.
			DocumentAttributeAddress = string.Empty;
			string docHandle = null;
			if (configuration.TryGetValue("DocumentAttributeAddress", out docHandle) && !string.IsNullOrWhiteSpace(docHandle))
			{
				DocumentAttributeAddress = docHandle;
			}

			// These booleans keep their prior values when the key is absent.
			bool autoAttachDocumentToObject;
			if (configuration.TryGetValue("AutoAttachDocumentToObject", out autoAttachDocumentToObject))
			{
				AutoAttachDocumentToObject = autoAttachDocumentToObject;
			}

			bool suppressKeywordValueUpdatesOnDocTypeChange;
			if (configuration.TryGetValue("SuppressKeywSpecificDateordValueUpdates", out suppressKeywordValueUpdatesOnDocTypeChange))
			{
				SuppressKeywordValueUpdatesOnDocTypeChange = suppressKeywordValueUpdatesOnDocTypeChange;
			}

			bool attachDocumentToDocAttribute;
			if (configuration.TryGetValue("AttachDocumentToDocAttribute", out attachDocumentToDocAttribute))
			{
				AttachDocumentToDocAttribute = attachDocumentToDocAttribute;
			}
		}

		/// <inheritdoc />
		protected override void ConvertToStudioTaskConfigurationOverride(ITaskConfigurationSerializationContext ctx, ITaskConfiguration configuration)
		{
			// ctx is required here because every ID is wrapped through ctx.ItemID.
			VerifyArgumentNotNull(ctx, nameof(ctx));
			VerifyArgumentNotNull(configuration, nameof(configuration));

			long flags = 0;

			flags = FlagUtility.SetFlag(flags, ActionFlags.InheritKeywords, InheritKeywords);
			if (InheritKeywords)
			{
				flags = FlagUtility.SetFlag(flags, ActionFlags.FromWorkItemProperty, InheritSelectedKeywords);
				if (InheritSelectedKeywords)
				{
					// The whole list is converted into keyword-type items, and it is written only
					// when both inherit settings are on.
					configuration.Set("InheritSelectedKeywordTypes", ctx.ItemID.Create(IDType.KeywordType, InheritSelectedKeywordTypes));
				}
			}

			// Zero is stored as ItemID.None, which ConvertFromStudioTaskConfigurationOverride then
			// skips.
			if (DefaultDocumentTypeID != 0L)
			{
				configuration.Set("DefaultDocumentTypeID", ctx.ItemID.Create(IDType.DocumentType, DefaultDocumentTypeID));
			}
			else
			{
				configuration.Set("DefaultDocumentTypeID", ctx.ItemID.None);
			}

			flags = FlagUtility.SetFlag(flags, ActionFlags.ResolveDocumentType, EnableDocFileTypeComboBoxInUI);
			flags = FlagUtility.SetFlag(flags, ActionFlags.AllowModifyKeywords, AllowModifyKeywords);

			flags = FlagUtility.SetFlag(flags, ActionFlags.AllowInitiateWorkflow, AllowInitiateWorkflow);
			flags = FlagUtility.SetFlag(flags, ActionFlags.FillDocumentHandle, FillDocumentHandle);
			// Only the bit for the current state is set on the freshly built value, so both bits
			// stay clear for None.
			if (DefaultOnInitWorkflow == InitWFState.On)
			{
				flags = FlagUtility.SetFlag(flags, ActionFlags.InitiateWorkflowDefaultOn, true);
			}
			else if (DefaultOnInitWorkflow == InitWFState.Off)
			{
				flags = FlagUtility.SetFlag(flags, ActionFlags.InitiateWorkflowDefaultOff, true);
			}

			flags = FlagUtility.SetFlag(flags, ActionFlags.DisplayForInput, DisplayDocument);
			flags = FlagUtility.SetFlag(flags, ActionFlags.DisplaySeparate, DisplaySeparate);
			flags = FlagUtility.SetFlag(flags, ActionFlags.UseTopLevelWindow, UseTopLevelWindow);
			flags = FlagUtility.SetFlag(flags, ActionFlags.AutoIndex, UsePrimaryPane);

			// A keyword value is stored only when a keyword type is, and a whitespace-only value
			// is dropped.
			if (NewKeywordTypeID != 0L)
			{
				configuration.Set("NewKeywordTypeID", ctx.ItemID.Create(IDType.KeywordType, NewKeywordTypeID));
				if (!string.IsNullOrWhiteSpace(NewKeywordValue))
				{
					configuration.Set("NewKeywordValue", NewKeywordValue);
				}
			}
			else
			{
				configuration.Set("NewKeywordTypeID", ctx.ItemID.None);
			}

			if (!string.IsNullOrWhiteSpace(SaveDocHandleToPropertyName))
			{
				configuration.Set("SaveDocHandleToProperty", true);
				configuration.Set("SaveDocHandleToPropertyName", SaveDocHandleToPropertyName);
			}
			else
			{
				// Unlike WriteOverride, the false marker is written explicitly when there is no
				// name.
				configuration.Set("SaveDocHandleToProperty", false);
			}

			// Zero IDs are left out rather than written as None.
			if (ApplicationID != 0L)
			{
				configuration.Set("ApplicationID", ctx.ItemID.Create(IDType.WVApplication, ApplicationID));
			}

			if (ClassID != 0L)
			{
				configuration.Set("ClassID", ctx.ItemID.Create(IDType.WVClass, ClassID));
			}

			if (DocTypeAssociationID != 0L)
			{
				configuration.Set("DocTypeAssociationID", ctx.ItemID.Create(IDType.WVDocTypeAssociation, DocTypeAssociationID));
			}

			if (AttributeKeyTypeMapID != 0L)
			{
				configuration.Set("AttributeKeyTypeMapID", ctx.ItemID.Create(IDType.WVAttributeKeyTypeMap, AttributeKeyTypeMapID));
			}

			configuration.Set("MappingType", (long)MappingType);
			if (!string.IsNullOrWhiteSpace(DocumentAttributeAddress))
			{
				configuration.Set("DocumentAttributeAddress", DocumentAttributeAddress);
			}

			// These three booleans are always written here, whether true or false.
			configuration.Set("AutoAttachDocumentToObject", AutoAttachDocumentToObject);
			configuration.Set("SuppressKeywSpecificDateordValueUpdates", SuppressKeywordValueUpdatesOnDocTypeChange);
			configuration.Set("AttachDocumentToDocAttribute", AttachDocumentToDocAttribute);

			// Flags are written last, after every bit has been gathered.
			configuration.Set("Flags", flags);
		}
		#endregion

		#region Public Enum

		/// <summary>
		/// Default setting for whether to initiate a workflow when the document is imported
		/// </summary>
		public enum InitWFState
		{
			/// <summary>
			/// initiate
			/// </summary>
			On,
			/// <summary>
			/// do not initiate
			/// </summary>
			Off,
			/// <summary>
			/// keep current
			/// </summary>
			None,
			// The import task's names for the check box the prompt shows set or clear.
			Checked = On,
			/// <summary>
			/// Unchecked shares Off's value, just as Checked shares On's, so a switch on
			/// InitWFState cannot list both names of a pair as separate cases.
			/// </summary>
			Unchecked = Off
		}
		#endregion
	}
}
