/*
 * Presents a workflow work item, either a document or a task, as the data source behind a Unity
 * Form. Field values are read from the item's keywords, its document properties or its property
 * bag. Values written back are held in memory rather than saved, because Commit does nothing: they
 * go to the inherited keyword record list or to the property processor's change set. The
 * constructor resolves the form's document type and, when PopulateFields is set, copies the item's
 * keywords into records of that type. GetKeywordRecordsForWorkItem later merges the edited records
 * with item keywords the form does not cover. Attachment, nested table and signature members throw
 * NotSupportedException.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Meldanix.Common.Core.Keywords;
using Meldanix.Common.Forms;
using Meldanix.Core.Forms;
using Meldanix.Workflow;
using Meldanix.Workflow.PropertyBags;
using Meldanix.Data.Legacy;
using Meldanix.Core.Workflow.Tasks.Configuration.UnityForms.Actions.DisplayHTMLFormUnityForm;
using DataSourceIdentifier = Meldanix.Common.Forms.DataSourceIdentifier;
using KeywordStorageType = Meldanix.Keywords.KeywordStorageType;
using IKeywordTypeContainer = Meldanix.Keywords.IKeywordTypeContainer;
using IKeywordContainer = Meldanix.Keywords.IKeywordContainer;

namespace Meldanix.Core.Workflow.Tasks.UnityForms
{
	/// <summary>
	/// Process's the Unity Form configuration of a 23.2 Managed Workflow Work Item (Document or Task).
	/// </summary>
	internal class DisplayHTMLFormDataAdapter : KeywordDataAdapterBase
	{
		#region Constructors

		/// <summary>
		/// Initializes an instance of <see cref="DisplayHTMLFormDataAdapter"/>.
		/// </summary>
		/// <param name="session">The session.</param>
		/// <param name="unityForm">The Unity Form to process.</param>
		/// <param name="workitem">The work request.</param>
		/// <param name="config">The Display HTML Form Configuration.</param>
		/// <param name="properties">The property bag.</param>
		public DisplayHTMLFormDataAdapter( Session session, UnityForm unityForm, IWorkItem workitem, Configuration.UnityForms.Actions.DisplayHTMLFormUnityForm.Configuration config, IPropertyBag properties )
		{
			_session = session;
			_workItem = workitem;
			_unityForm = unityForm;
			_config = config;
			_propertyProcessor = new FieldValuePropertyProcessor(properties, session);

			// Setup the Document, if there is one.  If workitem is a task pass through null as the document.
			if( _workItem.WorkItemType == WorkItemType.Document )
			{
				// The cast is valid only because the type check passed. For tasks, _document stays
				// null, and later uses must allow for that.
				_document = (Document) _workItem;
			}

			// For tasks the core-document flag falls back to false through the null-conditional.
			_sourceIdentifier = new WorkItemDataSourceIdentifier( workitem.WorkItemType, workitem.ID, workitem.ClassID, _document?.IsCoreDocument ?? false, ( workitem.UniqueWorkItemIDRequiresClassID ) );

			// The "Datatype" here is a misnomer. It is the Document Type for Tasks or Documents
			_formDocumentType = DocumentType.FromID( session.DataSourceName, unityForm.ObjectTypeID );
			// DocumentType.FromID is not trusted to find a type. A missing type fails construction
			// immediately, with the parameter named unityForm.
			if( _formDocumentType == null )
			{
				throw new ArgumentException(
					String.Format( "Could not find Document Type for Unity Form template ({0})", unityForm.ID ),
					"unityForm" );
			}
			_keywordRecordTypes = (KeywordRecordTypeList) ( (IKeywordTypeContainer) _formDocumentType ).KeywordRecordTypes;

			bool requiresUpdate;
			bool recordRemoved;

			// Keywords are copied only when the item carries keywords and the configuration asks
			// for populated fields. Otherwise an empty list is used, so every keyword read finds
			// nothing. The requiresUpdate and recordRemoved outputs are not used.
			_keywordRecordList = workitem is IWorkItemWithKeywords && _config.PopulateFields ? KeywordRecordUtility.TransferKeywordRecords( session, _formDocumentType, (IKeywordContainer) workitem, out requiresUpdate, out recordRemoved ) : new KeywordRecordList();
		}

		#endregion Constructors

		#region Properties

		protected override ISession Session
		{
			get
			{
				return _session;
			}
		}

		protected override KeywordRecordTypeList KeywordRecordTypes
		{
			get
			{
				return _keywordRecordTypes;
			}
		}

		protected override KeywordTypeList KeywordTypes
		{
			get
			{
				return (KeywordTypeList) ( (IKeywordTypeContainer) _formDocumentType ).KeywordTypes;
			}
		}

		#endregion Properties

		#region Methods

		/// <summary>
		/// A source that the IndexedRecord provider does not support is replaced by that provider's
		/// default conversion source. As a result, writes through TrySetValue follow the same
		/// source rules as an indexed-record document type.
		/// </summary>
		protected override FieldSource CalculateEffectiveFieldSource( FormField field )
		{
			FieldSource effectiveFieldSource = base.CalculateEffectiveFieldSource( field );
			var provider = DataSourceTypeTraits.GetFieldSourceProvider( DataSourceType.IndexedRecord );

			if( !provider.IsFieldSourceSupported( effectiveFieldSource ) )
			{
				effectiveFieldSource = provider.DefaultConversionFieldSource;
			}

			return effectiveFieldSource;
		}

		/// <summary>
		/// Applies the same IndexedRecord substitution as CalculateEffectiveFieldSource, for
		/// repeaters; TrySetRepeaterValue relies on it.
		/// </summary>
		protected override FieldSource CalculateEffectiveRepeaterFieldSource( RepeaterFormField repeater )
		{
			FieldSource effectiveFieldSource = base.CalculateEffectiveRepeaterFieldSource( repeater );
			var provider = DataSourceTypeTraits.GetFieldSourceProvider( DataSourceType.IndexedRecord );

			if( !provider.IsFieldSourceSupported( effectiveFieldSource ) )
			{
				effectiveFieldSource = provider.DefaultConversionFieldSource;
			}

			return effectiveFieldSource;
		}

		#endregion Methods

		#region DataSourceAdapterBase

		public override DataSourceIdentifier DataSourceID
		{
			get
			{
				return this._sourceIdentifier;
			}
		}

		public override bool IsReadOnly
		{
			get
			{
				return false;
			}
		}

		public override bool PromptAfterCreate
		{
			get
			{
				return false;
			}
		}

		/// <summary>
		/// Nothing is persisted here. Edits stay in the keyword record list and the property
		/// processor, and are exposed through GetKeywordRecordsForWorkItem and PropertyBagChanges.
		/// </summary>
		public override void Commit( string instanceID, bool initiateWorkflow )
		{
			// No Op
		}

		#region Attachment Controls

		public override Meldanix.Common.Forms.Services.StorageError ValidateAttachmentsExistOnServer( string instanceID, Dictionary<AttachmentFormField, IList<Meldanix.Common.Core.UnityForms.Attachments.AttachedFile>> attachedFilesByField )
		{
			throw new NotSupportedException( "Attachment controls are not supported on forms that target Workflow." );
		}

		public override List<string> StoreAttachments( FormInstance instance, string instanceID, Dictionary<AttachmentFormField, IList<Meldanix.Common.Core.UnityForms.Attachments.AttachedFile>> attachedFilesByField )
		{
			throw new NotSupportedException( "Attachment controls are not supported on forms that target Workflow." );
		}

		public override List<string> RemoveAttachments( FormInstance instance, Dictionary<AttachmentFormField, IList<Meldanix.Common.Core.UnityForms.Attachments.AttachedFile>> attachedFilesByField )
		{
			throw new NotSupportedException( "Attachment controls are not supported on forms that target Workflow." );
		}

		public override bool TryGetAttachments( AttachmentFormField attachmentField, out Meldanix.Common.Core.UnityForms.Attachments.AttachmentCollection value )
		{
			throw new NotSupportedException( "Attachment controls are not supported on forms that target Workflow." );
		}

		public override void TryFetchMissingAttachments( Meldanix.Common.Core.UnityForms.Attachments.AttachmentCollection collection )
		{
			throw new NotSupportedException( "Attachment controls are not supported on forms that target Workflow." );
		}

		#endregion Attachment Controls

		#region Repeater Controls

		/// <summary>
		/// Builds one RepeaterItem for each keyword record in the repeater's keyword group. The
		/// method always returns true. The list is empty when PopulateFields is off, when the raw
		/// FieldSource is not Keywords, or when the parameter is blank. Unlike the setters, this
		/// reads the raw FieldSource, not the effective one.
		/// </summary>
		public override bool TryGetRepeaterItems( RepeaterFormField repeater, out long repeaterItemKey, out IEnumerable<RepeaterItem> repeaterItems )
		{
			var items = new List<RepeaterItem>();
			repeaterItems = items;
			repeaterItemKey = 0;

			if( _config.PopulateFields && repeater.FieldSource == (long)FieldSource.Keywords && !String.IsNullOrWhiteSpace( repeater.FieldSourceParameter ) )
			{
				// Convert.ToInt64 throws on a non-numeric parameter; only a blank one is screened
				// out first.
				long keywordTypeID = Convert.ToInt64( repeater.FieldSourceParameter );
				var records = _keywordRecordList.GetRecordsForGroup( keywordTypeID );
				foreach( var record in records )
				{
					var fields = new List<RepeaterFieldValue>();
					foreach( var field in repeater.Fields )
					{
						RepeaterFieldValue fieldValue = new RepeaterFieldValue();
						fieldValue.Field = field;

						if( field.FieldSource == (long)FieldSource.Keywords )
						{
							// Find the keyword based on the fields parameter.
							long keywordTypeID2 = Convert.ToInt64( field.FieldSourceParameter );
							// Takes the first non-blank keyword of the column's type within this
							// record. If there is none, the value is left as constructed and the
							// column shows empty.
							Keyword keyword = record.Keywords.Cast<Keyword>().FirstOrDefault( k => k.KeywordType.ID == keywordTypeID2 && !k.IsBlank );
							if( keyword != null )
							{
								fieldValue.Value = field.CreateValue();
								fieldValue.Value.SetValue( KeywordUtility.GetUnmaskedKeywordRawValue( keyword ) );
							}
						}

						// If FieldSource is External, default Value is blank.
						fields.Add( fieldValue );
					}

					// The record ID, as a string, becomes the item's identity, paired with a fixed
					// -1.
					RepeaterItem item = new RepeaterItem( repeater, -1, record.ID.ToString(), fields );
					items.Add( item );
				}
			}

			return true;
		}

		#endregion Repeater Controls

		#region Nested Table Controls

		public override bool TryGetNestedTableInstance( NestedTableFormField tableField, out NestedTableInstance instance )
		{
			throw new NotSupportedException( "Nested Tables are not supported on forms that target Workflow." );
		}

		#endregion Nested Table Controls

		#region FormField Controls

		/// <summary>
		/// Precedence is as follows. First, a keyword or property-bag value, read only when
		/// PopulateFields is set. Next, a DocumentProperty field always overwrites that result.
		/// Last, if nothing succeeded, a non-blank default is applied. For example, with
		/// PopulateFields off, a keyword field with default "A" returns true with "A" wrapped as a
		/// workflow default.
		/// </summary>
		public override bool TryGetValue( FormField field, out FieldValue value )
		{
			bool success = false;

			value = field.CreateValue();

			if( _config.PopulateFields )
			{
				switch( (FieldSource) field.FieldSource )
				{
					case FieldSource.Keywords:
						if( !String.IsNullOrWhiteSpace( field.FieldSourceParameter ) )
						{
							var keywordTypeID = Convert.ToInt64( field.FieldSourceParameter );
							var keywords = _keywordRecordList.Keywords.GetKeywordsOfType( keywordTypeID );
							// Only the first non-blank keyword of the type is used; later keywords
							// of the same type are ignored.
							foreach( var keyword in keywords )
							{
								if( !keyword.IsBlank )
								{
									success = true;
									value.SetValue( KeywordUtility.GetUnmaskedKeywordRawValue( keyword ) );
									break;
								}
							}
						}
						break;
					case FieldSource.WorkItemPropertyBag:
						// The processor replaces the out value. It sets null when the property is
						// absent, so without a default this method returns false with a null
						// value.
						success = _propertyProcessor.TryGetValue(field, out value);
						break;
				}
			}

			//If it is a Document property, default will be ignored.
			//Need to overwrite the value
			if( field.FieldSource == (long)FieldSource.DocumentProperty )
			{
				// Runs regardless of PopulateFields. Success depends only on whether the property
				// text parses in UnityFormStorageFormat.
				DocumentProperty prop = (DocumentProperty) Convert.ToInt64( field.FieldSourceParameter );
				string propValue = GetDocumentPropertyValue( prop );
				value = field.CreateValue();
				success = value.TrySetLocalizedValue( propValue, ValueFormat.UnityFormStorageFormat ) == SetValueResult.Success;
			}

			// The wrapper marks the value as coming from the field default rather than from the
			// work item.
			if( !success && field.DefaultValue != null && !field.DefaultValue.IsBlank )
			{
				value = field.CreateValue();
				value.SetValue( field.DefaultValue.Value );
				value = new WorkflowDefaultValueWrapper( value );
				success = true;
			}

			return success;
		}

		public override bool TrySetKeywordValue( KeywordValue keywordValue )
		{
			// Form-input keyword values arrive as localized strings. They therefore use
			// TryApplyLocalizedStringToKeyword, while TrySetValue applies raw field values.
			return base.TrySetKeywordValue( keywordValue.KeywordType.ID, keywordValue.Value, null, TryApplyLocalizedStringToKeyword, out Keyword _ );
		}

		/// <summary>
		/// Keyword repeaters are written through the base multi-instance helper. External repeaters
		/// report success without storing anything. Any other effective source returns false.
		/// </summary>
		public override bool TrySetRepeaterValue( RepeaterFormField repeater, long repeaterItemKey, IEnumerable<RepeaterItem> repeaterItems )
		{
			bool success = false;
			FieldSource source = this.CalculateEffectiveRepeaterFieldSource( repeater );

			switch( source )
			{
				case FieldSource.Keywords:
					if( !String.IsNullOrWhiteSpace( repeater.FieldSourceParameter ) )
					{
						long keywordTypeID = Convert.ToInt64( repeater.FieldSourceParameter );
						// No change tracker is passed, so only the keyword record list receives
						// the rows.
						success = TrySetMultiInstanceRepeaterValue( keywordTypeID, repeaterItems, changeTracker: null );
					}
					break;
				case FieldSource.External:
					success = true;
					break;
			}

			return success;
		}

		public override bool TrySetNestedTableInstance( NestedTableFormField nestedTable, NestedTableInstance instance )
		{
			throw new NotSupportedException( "Nested Tables are not supported on forms that target Workflow." );
		}

		/// <summary>
		/// Keyword fields update the keyword record list. Document properties are accepted but
		/// never written. Property-bag fields go to the processor's change set. External fields are
		/// accepted without storage. Any other effective source returns false.
		/// </summary>
		public override bool TrySetValue( FormField field, FieldValue value )
		{
			bool success = false;

			FieldSource source = CalculateEffectiveFieldSource( field );

			switch ( source )
			{
				case FieldSource.Keywords:
					if ( !String.IsNullOrWhiteSpace( field.FieldSourceParameter ) )
					{
						long keywordTypeID = Convert.ToInt64( field.FieldSourceParameter );
						success = TrySetKeywordValue( keywordTypeID, value.Value, null, TryApplyRawValueToKeyword, out Keyword _ );
					}
					break;
				case FieldSource.DocumentProperty:
					//If it is a Document property, do not write back, value is never changing
					success = true;
					break;
				case FieldSource.WorkItemPropertyBag:
					_propertyProcessor.WriteValue( field, value );
					success = true;
					break;
				case FieldSource.External:
					success = true;
					break;
			}

			return success;
		}

		#endregion FormField Controls

		#region Signature Controls

		public override bool TrySetSignatureValue( SignatureFormField field, SignatureFieldValue signature )
		{
			throw new NotSupportedException( "Signature controls are not supported on forms that target Workflow." );
		}

		public override bool TryGetSignatureValue( SignatureFormField field, out SignatureFieldValue value )
		{
			throw new NotSupportedException( "Signature controls are not supported on forms that target Workflow." );
		}

		#endregion Signature Controls

		#region Workflow Support

		public override void AddDocumentToWorkflow()
		{
			// No Op
		}

		public override void ExecuteWorkflowEvent( WorkflowEventSource eventsource, long eventcategory, Meldanix.Common.Core.Workflow.TryGetWorkflowEventProperties callback )
		{
			// No Op
		}

		#endregion Workflow Support

		#endregion DataSourceAdapterBase

		/// <summary>
		/// Retrieves the populated keyword record list for the Work Item.
		/// </summary>
		internal KeywordRecordList GetKeywordRecordsForWorkItem()
		{
			// The method returns null for work items without keywords, so callers must check.
			KeywordRecordList kwrList = null;

			if ( _workItem is IWorkItemWithKeywords )
			{
				// Moves the edited records into the work item's own keyword type container,
				// producing a new list.
				kwrList = KeywordRecordUtility.TransferKeywordRecords( _session, ( (IWorkItemWithKeywords) _workItem ).KeywordTypeContainer, _keywordRecordList );

				if ( _config.PopulateFields )
				{
					//Prepare temporary keyword record for any keywords that aren't mapped to form fields
					//Ignore this if there is a system kwr mapped to a form field
					var tempStandaloneKwr = kwrList.Cast<KeywordRecord>().FirstOrDefault( kr => kr.Type == KeywordStorageType.IndexedRecord );

					if ( tempStandaloneKwr == null )
					{
						tempStandaloneKwr = KeywordRecordType.StandaloneKeywordRecordType.CreateKeywordRecord( _session );
						kwrList.Add( tempStandaloneKwr );
					}

					//Map any existing keywords not mapped to form fields to the temp record
					var keywordTypesMappedToFormFields = ( (KeywordRecordTypeList) ( (IKeywordTypeContainer) _formDocumentType ).KeywordRecordTypes ).Cast<KeywordRecordType>().Where( krt => krt.Type == KeywordStorageType.IndexedRecord || krt.Type == KeywordStorageType.Standalone ).SelectMany( krt => krt.KeywordTypes.Cast<KeywordType>() ).ToHashSet();

					// Walks the item's original records so that keywords the form did not cover
					// are not lost.
					foreach ( KeywordRecord excludedKwr in ( (IWorkItemWithKeywords) _workItem ).KeywordRecords )
					{
						switch ( excludedKwr.Type )
						{
							case KeywordStorageType.Standalone:
								{
									// Standalone record types the form type already holds came
									// from the form, so they are skipped.
									if ( ( (IKeywordTypeContainer) _formDocumentType ).KeywordRecordTypes.Contains( excludedKwr.KeywordRecordType ) )
									{
										continue;
									}

									// Unmapped keywords are merged into the first record of the
									// same group when one exists. Otherwise the whole original
									// record is added.
									var existingKwr = kwrList.GetRecordsForGroup( excludedKwr.KeywordRecordType ).Cast<KeywordRecord>().FirstOrDefault();

									if ( existingKwr != null )
									{
										foreach ( Keyword excludedKwEntry in excludedKwr.Keywords )
										{
											if ( !keywordTypesMappedToFormFields.Contains( excludedKwEntry.KeywordType ) )
											{
												existingKwr.SetKeyword( excludedKwEntry );
											}
										}
									}
									else
									{
										kwrList.Add( excludedKwr );
									}
								}
								break;

							case KeywordStorageType.System:
								// A system record is carried over only when the form's document
								// type does not contain its record type.
								if ( !( (IKeywordTypeContainer) _formDocumentType ).KeywordRecordTypes.Contains( excludedKwr.KeywordRecordType ) )
								{
									kwrList.Add( excludedKwr );
								}
								break;

							case KeywordStorageType.IndexedRecord:
								{
									// Unmapped keywords from indexed records are added to the
									// holder record chosen above, not to a record of their own
									// type.
									foreach ( Keyword excludedKwEntry in excludedKwr.Keywords )
									{
										if ( !keywordTypesMappedToFormFields.Contains( excludedKwEntry.KeywordType ) )
										{
											tempStandaloneKwr.AddKeyword( excludedKwEntry );
										}
									}
								}
								break;
						}
					}
				}
			}

			return kwrList;
		}

		/// <summary>
		/// The changes this adapter has made to the work item's property bag.
		/// </summary>
		internal IReadOnlyDictionary<string, object> PropertyBagChanges => _propertyProcessor.PropertyBagChanges;

		#region Privates setup from constructor which are then read only

		private Session _session;
		/// <summary>
		/// This is null when the work item is a task.
		/// </summary>
		private Document _document;
		private IWorkItem _workItem;
		private UnityForm _unityForm;
		private Configuration.UnityForms.Actions.DisplayHTMLFormUnityForm.Configuration _config;

		/// <summary>
		/// Used in place of File IDs
		/// </summary>
		private readonly WorkItemDataSourceIdentifier _sourceIdentifier;
		private KeywordRecordTypeList _keywordRecordTypes;
		private DocumentType _formDocumentType;

		private readonly FieldValuePropertyProcessor _propertyProcessor;

		#endregion Privates setup from constructor which are then read only

		/// <summary>
		/// Delegates to the shared forms utility, passing the work item, and passing _document,
		/// which is null for tasks.
		/// </summary>
		private string GetDocumentPropertyValue( DocumentProperty prop )
		{
			return Meldanix.Core.Forms.Utility.GetDocumentProperty(prop, _session, _document, _unityForm, _workItem );
		}
	}
}
