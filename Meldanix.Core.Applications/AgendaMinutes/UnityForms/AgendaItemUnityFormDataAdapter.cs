/*
 * Makes an agenda item record the store for a Unity Form's external-source fields: title, meeting
 * type, agenda item type, target meeting, ownership group and description. On construction,
 * Initialize looks up any agenda item linked to the document, locks the form or single fields by
 * the user's rights, and writes the item's names into the form XML so the form can show them.
 * Commit reads those values back, resolves names to ids with access checks, and swaps the XML
 * copies for a marker. It then updates the existing item before the base commit, or creates a new
 * one after it. Attachment store and remove calls are mirrored as supporting-document links on the
 * agenda item.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Applications.AgendaMinutes.Common;
using Meldanix.Common.Core;
using Meldanix.Common.Core.AgendaMinutes.UnityForms;
using Meldanix.Common.Core.Keywords;
using Meldanix.Common.Core.UnityForms.Attachments;
using Meldanix.Common.Forms;
using Meldanix.Common.Forms.Services;
using Meldanix.Core.Applications.AgendaMinutes.Data;
using Meldanix.Core.Applications.AgendaMinutes.Services;
using Meldanix.Core.Forms;
using Meldanix.Localization;

namespace Meldanix.Core.Applications.AgendaMinutes.UnityForms
{
	/// <summary>
	/// This data adapter is used for Agenda Items created as Unity Forms.
	/// </summary>
	public class AgendaItemUnityFormDataAdapter : UnityFormDocumentDataAdapter
	{
		/// <summary>
		/// Marker that DehydrateXmlOfFieldValues writes in place of the five table-backed XML
		/// values. GetAgendaFieldValues turns it back into an empty string, so the marker is never
		/// resolved as a name.
		/// </summary>
		private const string FIELD_STORED_IN_AGENDA_ITEM_TABLE = "***Field value stored in agenda item table***";

		private Session _session;
		private UnityForm _form;
		/// <summary>
		/// -1 means no document exists yet. Initialize derives _submittingNewAgendaItem from it,
		/// and Commit replaces it with the real document id after the base commit.
		/// </summary>
		private long _documentId = -1;
		/// <summary>
		/// Decides in Commit whether the agenda item is updated before the base commit or created
		/// after it.
		/// </summary>
		private bool _submittingNewAgendaItem;
		/// <summary>
		/// Null for a new submission or when no agenda item references the document. The attachment
		/// methods read its ID, so they need it to be set.
		/// </summary>
		private AgendaItem _existingAgendaItem;
		/// <summary>
		/// Limit in bytes, not characters, passed to SubstringOfByteSize for the short title.
		/// </summary>
		private const int AGENDA_ITEM_TITLE_LENGTH = 255;
		/// <summary>
		/// When false, TryGetAttachments skips the base lookup and reports an empty collection.
		/// </summary>
		public bool RetrieveAttachmentsDuringInitialization { get; set; } = true;
		/// <summary>
		/// Cache behind AgendaBoundControls, filled on first access.
		/// </summary>
		private IEnumerable<BoundControl> _boundControls;

		/// <summary>
		/// Constructors given a document id look up the existing agenda item. The ones given
		/// keyword records or nothing pass -1 and start a new submission.
		/// </summary>
		public AgendaItemUnityFormDataAdapter(Session session, UnityForm unityForm, long documentID, bool overrideModifyRights)
			: base(session, unityForm, documentID, -1, -1, overrideModifyRights)
		{
			// Runs only after the base constructor, so the base state that hydration writes into
			// has been set up.
			Initialize(session, unityForm, documentID);
		}

		public AgendaItemUnityFormDataAdapter(Session session, UnityForm unityForm, Document document, long documentRevID, long documentRendID, bool overrideModifyRights)
			: base(session, unityForm, document, documentRevID, documentRendID, overrideModifyRights)
		{
			Initialize(session, unityForm, document.ID);
		}

		/// <summary>
		/// Loads the Document by id before the base constructor runs.
		/// </summary>
		public AgendaItemUnityFormDataAdapter(Session session, UnityForm unityForm, long documentID, long documentRevID, long documentRendID, bool overrideModifyRights)
			: base(session, unityForm, Document.FromID(session, documentID), documentRevID, documentRendID, overrideModifyRights)
		{
			Initialize(session, unityForm, documentID);
		}

		public AgendaItemUnityFormDataAdapter(Session session, UnityForm unityForm, bool overrideModifyRights)
			: base(session, unityForm, overrideModifyRights)
		{
			Initialize(session, unityForm, -1);
		}

		public AgendaItemUnityFormDataAdapter(Session session, UnityForm unityForm, KeywordRecordList keywordRecords, bool overrideModifyRights)
			: base(session, unityForm, keywordRecords, null, overrideModifyRights)
		{
			Initialize(session, unityForm, -1);
		}

		public AgendaItemUnityFormDataAdapter(Session session, UnityForm unityForm, KeywordRecordList keywordRecords, DocumentStorageProperties optionalStorageProperties, bool overrideModifyRights)
			: base(session, unityForm, keywordRecords, optionalStorageProperties, overrideModifyRights)
		{
			Initialize(session, unityForm, -1);
		}

		public override void Commit(string instanceID, bool initiateWorkflow)
		{
			// Same commit with no form instance.
			Commit(instanceID, initiateWorkflow, null);
		}

		public override void Commit(string instanceID, bool initiateWorkflow, FormInstance formInstance)
		{
			// Must be read before DehydrateXmlOfFieldValues, which overwrites these XML entries
			// with the marker.
			Dictionary<AgendaItemFormFieldType, string> valuesFromForm = GetAgendaFieldValues();

			// Throws when the chosen agenda item type is new or changed and is not offered for the
			// resolved meeting type. Nothing has been written at that point.
			ValidateSubmittedValues(valuesFromForm);

			// Resolves every name to an id, throwing on a name the user cannot access, again
			// before any write.
			AgendaItem agendaItem = GetAgendaItemFromFormFields(valuesFromForm);
			string longTitle = GetLongTitle(valuesFromForm);

			// Must run before base.Commit so the stored XML holds the marker instead of a second
			// copy of table data.
			DehydrateXmlOfFieldValues();

			if (!_submittingNewAgendaItem)
			{
				// An existing agenda item is being updated.  The UnityForms solution will update the Document keywords, but we need to update
				// the keywords in the agenda item table.
				UpdateAgendaItem(agendaItem, longTitle);
			}

			base.Commit(instanceID, initiateWorkflow, formInstance);

			// A new item can only be created after base.Commit, because Document.ID is read here
			// to link the record through UnityFormDocumentId.
			if (_submittingNewAgendaItem)
			{
				_documentId = Document.ID;
				_existingAgendaItem = PersistNewAgendaItem(agendaItem, longTitle);
			}
		}

		/// <summary>
		/// Checks the attachments against the form instance through Utility instead of the base
		/// check.
		/// </summary>
		public override StorageError ValidateAttachmentsExistOnServer(string instanceID, Dictionary<AttachmentFormField, IList<AttachedFile>> attachedFilesByField)
		{
			return Utility.VerifyAttachmentsAreOnFormInstance(_session, instanceID, attachedFilesByField);
		}

		public override List<string> StoreAttachments(FormInstance instance, string instanceID, Dictionary<AttachmentFormField, IList<AttachedFile>> attachedFilesByField)
		{
			List<string> conversionErrors = base.StoreAttachments(instance, instanceID, attachedFilesByField);

			// base.StoreAttachments moved the attachments appropriately on the UnityForm instance.  Now we need to add the attachments as supporting documents to the Agenda Item.
			AgendaUnityFormsModule module = new AgendaUnityFormsModule(_session);
			// Reads the attachments, grouped by field, that the base call left on this document.
			var formAttachmentsFoundAndAssociated = module.GetFormAttachmentsByField(_form, Document.ID);
			if (formAttachmentsFoundAndAssociated != null && formAttachmentsFoundAndAssociated.Count > 0)
			{
				// With one attachment field, each attachment keeps its own sequence number.
				// Otherwise numbers are reassigned in a run across all fields.
				if (attachedFilesByField.Count == 1)
				{
					AddOrUpdateAttachmentReferences(formAttachmentsFoundAndAssociated.First().Value);
				}
				else
				{
					AddOrUpdateAttachmentReferencesForMultipleAttachmentControls(formAttachmentsFoundAndAssociated);
				}
			}

			return conversionErrors;
		}

		public override List<string> RemoveAttachments(FormInstance instance, Dictionary<AttachmentFormField, IList<AttachedFile>> attachedFilesByField)
		{
			List<string> conversionErrors = base.RemoveAttachments(instance, attachedFilesByField);

			// A new instance has no agenda item yet, so there are no supporting-document links to
			// remove.
			if (!instance.IsNew)
			{
				AgendaUnityFormsModule module = new AgendaUnityFormsModule(_session);
				foreach (var entry in attachedFilesByField)
				{
					foreach (var attachedFile in entry.Value.Where(attachedFile => attachedFile.IsBeingDeleted))
					{
						// The attachment ID is the document id. long.Parse throws if it is not
						// numeric.
						long documentID = long.Parse(attachedFile.ID);
						if (module.IsDocumentAccessible(ref documentID) == DocumentAccessibilityResult.InWorkflow)
						{
							// To signal to SupportingDocument.DeleteDocument that the document is in workflow and needs to be deleted before
							// calling workflow actions.
							documentID = -documentID;
						}
						// For example, document 42 found in workflow is passed as -42.
						SupportingDocument.DeleteDocument(_session, _existingAgendaItem.ID, documentID);
					}
				}
			}

			return conversionErrors;
		}

		public override bool TryGetValue(FormField field, out FieldValue value)
		{
			// External-source fields skip the base store and are read straight from the XML
			// processor.
			if (field.FieldSource == (long)FieldSource.ExternalSource)
			{
				return TryGetValueInternal(field, out value);
			}
			else
			{
				return base.TryGetValue(field, out value);
			}
		}

		public override bool TrySetValue(FormField field, FieldValue value)
		{
			if (field.FieldSource == (long)FieldSource.ExternalSource)
			{
				return TrySetValueInternal(field, value);
			}
			else
			{
				return base.TrySetValue(field, value);
			}
		}

		/// <summary>
		/// Lets callers build the form without loading attachments, for example when they are
		/// fetched separately.
		/// </summary>
		public override bool TryGetAttachments(AttachmentFormField attachmentField, out AttachmentCollection value)
		{
			bool base_getAttachmentsReturnValue;
			if (this.RetrieveAttachmentsDuringInitialization)
			{
				base_getAttachmentsReturnValue = base.TryGetAttachments(attachmentField, out value);
			}
			else
			{
				base_getAttachmentsReturnValue = false;
				value = new AttachmentCollection();
			}

			return base_getAttachmentsReturnValue;
		}


		private bool TryGetValueInternal(FormField field, out FieldValue value)
		{
			return _xmlProcessor.TryGetValue(field, out value);
		}

		/// <summary>
		/// Writes an external-source value to the XML and raises the before/after field events
		/// around the write.
		/// </summary>
		private bool TrySetValueInternal(FormField field, FieldValue value)
		{
			bool fieldWasSet = false;

			// Also true after LockFormIfInsufficientRights found the user lacks edit rights.
			if (_isreadonly)
			{
				throw new InvalidOperationException("The Document is readonly, cannot change value");
			}

			FieldChangeInfo fieldChangeInfo;
			fieldChangeInfo = new FieldChangeInfo();
			fieldChangeInfo.Field = field;
			// The new value is normalized to the storage format so it compares like-for-like with
			// OldValueRaw.
			fieldChangeInfo.NewValueRaw = value.GetNormalizedString(ValueFormat.UnityFormStorageFormat);
						
			bool cancelSet;
			// A cancel only skips capturing the old value. The write below happens either way, and
			// the result is true.
			OnBeforeSetField(out cancelSet);
			if (cancelSet == false)
			{
				FieldValue oldValue = null;
				// Goes back through TryGetValue, which reads the current XML value for
				// external-source fields before it is overwritten.
				TryGetValue(field, out oldValue);
				if (oldValue != null)
				{
					fieldChangeInfo.OldValueRaw = oldValue.GetNormalizedString(ValueFormat.UnityFormStorageFormat);
				}
			}

			_xmlProcessor.WriteValue(field, value);

			fieldWasSet = true;

			OnAfterSetField(fieldWasSet, fieldChangeInfo);

			return fieldWasSet;
		}

		#region Private Methods

		/// <summary>
		/// Session and form are set first because the lookup and hydration use them. Hydration
		/// comes after the lookup since it needs the agenda item.
		/// </summary>
		private void Initialize(Session session, UnityForm unityForm, long documentId)
		{
			_session = session;
			_form = unityForm;
			_documentId = documentId;
			_submittingNewAgendaItem = (_documentId == -1);
			GetExistingAgendaItem();
			HydrateXmlWithFieldValues();
		}

		/// <summary>
		/// Finds the agenda item by its Unity Form document id. Rights locking and field locking
		/// run only when one is found.
		/// </summary>
		private void GetExistingAgendaItem()
		{
			if (!_submittingNewAgendaItem)
			{
				_existingAgendaItem = AgendaItem.GetItemByUnityFormDocumentId(_session, _documentId);

				if (_existingAgendaItem != null)
				{
					LockFormIfInsufficientRights();
					SetFieldsToBeReadOnly();
				}
			}
		}

		/// <summary>
		/// An existing item whose type name is unchanged (case-insensitive) is not re-checked, even
		/// if the meeting type changed.
		/// </summary>
		private void ValidateSubmittedValues(Dictionary<AgendaItemFormFieldType, string> fieldValues)
		{
			// The indexer throws KeyNotFoundException if the form has no agenda item type field.
			string agendaItemType = fieldValues[AgendaItemFormFieldType.AgendaItemType];
			if (_existingAgendaItem == null 
				|| DidFieldChange(agendaItemType, _existingAgendaItem.AgendaItemTypeName))		// Admin users can change Agenda item type of an existing agenda item
			{
				long meetingTypeId = GetMeetingTypeId(fieldValues);
				var itemType = AgendaItemDatasetValueProvider.GetAgendaItemTypesForUser(_session, meetingTypeId).FirstOrDefault(
					t => t.AgendaItemTypeName.EqualsIgnoreCultureIgnoreCase(agendaItemType));

				if (itemType == null)
				{
					string meetingTypeName = fieldValues[AgendaItemFormFieldType.MeetingType];
					// The meeting type changed, and the selected Agenda Item Type is no longer available.
					throw new Exception("There was an error saving the form. Agenda Item Type " + agendaItemType + " is not available for meeting type " + meetingTypeName);
				}
			}
		}

		/// <summary>
		/// Can only make the form read-only, never unlock it. It is skipped entirely when modify
		/// rights are overridden.
		/// </summary>
		private void LockFormIfInsufficientRights()
		{
			if (!IsReadOnly && !_overrideModifyRights)
			{
				_isreadonly = !CanUserEditAgendaItem();
			}
		}

		/// <summary>
		/// Builds a fresh item from the form. The meeting type is resolved first because the item
		/// type, target meeting and group lookups are all scoped by it. For a new submission
		/// UnityFormDocumentId starts at -1 and is overwritten in PersistNewAgendaItem.
		/// </summary>
		private AgendaItem GetAgendaItemFromFormFields(Dictionary<AgendaItemFormFieldType, string> fieldValues)
		{
			long meetingTypeId = GetMeetingTypeId(fieldValues);
			return new AgendaItem
			{
				AgendaItemTypeID = GetItemTypeId(fieldValues, meetingTypeId),
				ClosedSession = 0,
				EFormID = 0,
				EventTime = BelviZaEmptyTime.Value,
				Flags = 0,
				ID = 0,
				IsSection = false,
				MeetingTypeID = meetingTypeId,
				Number = string.Empty,
				Status = GetDefaultAgendaItemStatusTypeId(),
				Submitter = _session.User.ID,
				TargetMeetingId = GetTargetMeetingId(fieldValues, meetingTypeId),
				Title = GetShortTitle(fieldValues),
				UserGroupID = GetOwnershipGroupId(fieldValues, meetingTypeId),
				SourceAgendaID = 0,
				UnityFormDocumentId = _documentId,
				IsNew = true
			};
		}
		
		/// <summary>
		/// AgendaItem.Add returns the new id, which keys the long title stored through AgendaText.
		/// </summary>
		private AgendaItem PersistNewAgendaItem(AgendaItem agendaItem, string longTitle)
		{
			agendaItem.UnityFormDocumentId = _documentId;
			agendaItem.ID = AgendaItem.Add(_session, agendaItem);
			AgendaText.AddOrUpdateUnityFormLongTitle(_session, agendaItem.ID, longTitle);

			return agendaItem;
		}

		private long GetDefaultAgendaItemStatusTypeId()
		{
			return AgendaItemStatusTypeList.GetDefaultItemStatusType(_session).ID;
		}

		/// <summary>
		/// Copies only meeting type, target meeting, group and title from the form-built item onto
		/// the loaded one, then saves. The long title is saved separately by item id.
		/// </summary>
		private void UpdateAgendaItem(AgendaItem agendaItem, string longTitle)
		{
			_existingAgendaItem.MeetingTypeID = agendaItem.MeetingTypeID;
			_existingAgendaItem.TargetMeetingId = agendaItem.TargetMeetingId;
			_existingAgendaItem.UserGroupID = agendaItem.UserGroupID;
			_existingAgendaItem.Title = agendaItem.Title;
			_existingAgendaItem.UnityFormDocumentId = _documentId;
			AgendaItem.UpdateFromUnityForm(_session, _existingAgendaItem);
			AgendaText.AddOrUpdateUnityFormLongTitle(_session, _existingAgendaItem.ID, longTitle);
		}

		/// <summary>
		/// Links each attachment to the agenda item. An existing link gets only its sequence
		/// updated; a missing one is added with the attachment's own sequence number.
		/// </summary>
		private void AddOrUpdateAttachmentReferences(AttachmentCollection attachments)
		{
			foreach (AttachmentFieldValue attachment in attachments)
			{
				if (AgendaItem.SupportingDocumentExistsForAgendaItem(_session, _existingAgendaItem.ID, attachment.DocumentID))
				{
					// Just update changed items, keyword values do not apply
					SupportingDocument.UpdateAttachedDocumentSequence(_session, _existingAgendaItem.ID, attachment.DocumentID, attachment.SequenceNumber);
				}
				else
				{
					SupportingDocument supportingDoc = new SupportingDocument();
					supportingDoc.AgendaItemId = _existingAgendaItem.ID;
					supportingDoc.DocumentId = attachment.DocumentID;
					supportingDoc.SequenceNumber = attachment.SequenceNumber;
					SupportingDocument.Add(_session, supportingDoc);
				}
			}
		}

		/// <summary>
		/// Numbers continue from the item's next sequence number across fields in dictionary order.
		/// For example, starting at 5, field A with two attachments and field B with one get 5, 6
		/// and 7. Updated and new links both use up a number.
		/// </summary>
		private void AddOrUpdateAttachmentReferencesForMultipleAttachmentControls(Dictionary<string, AttachmentCollection> attachmentsByFieldId)
		{
			long sequenceNumber = AgendaItem.GetNextSupportingDocumentSequenceNumber(_session, _existingAgendaItem.ID);

			// In the case of multiple attachment controls on a single Unity Form, the sequence number will reflect the order the attachment controls were placed on the form.
			foreach (var kvp in attachmentsByFieldId)
			{
				AttachmentCollection attachments = kvp.Value;
				foreach (AttachmentFieldValue attachment in attachments)
				{
					if (AgendaItem.SupportingDocumentExistsForAgendaItem(_session, _existingAgendaItem.ID, attachment.DocumentID))
					{
						// Just update changed items, keyword values do not apply
						SupportingDocument.UpdateAttachedDocumentSequence(_session, _existingAgendaItem.ID, attachment.DocumentID, sequenceNumber++);
					}
					else
					{
						SupportingDocument supportingDoc = new SupportingDocument();
						supportingDoc.AgendaItemId = _existingAgendaItem.ID;
						supportingDoc.DocumentId = attachment.DocumentID;
						supportingDoc.SequenceNumber = sequenceNumber++;
						SupportingDocument.Add(_session, supportingDoc);
					}
				}
			}
		}
		#region Data Validation and storage

		/// <summary>
		/// Administrators can always edit. Others need a non-read-only status or the edit-read-only
		/// right, plus ownership or the edit-others right, and then the outline check below
		/// decides.
		/// </summary>
		private bool CanUserEditAgendaItem()
		{
			bool editItem = false;
			var meetingTypeSecurity = AgendaSecurityList.GetMeetingTypeRightsForUser(_session, _existingAgendaItem.MeetingTypeID);

			if (meetingTypeSecurity.HasAdministratorAccess())
			{
				editItem = true;				
			}
			else if (!AgendaItemStatusTypeList.GetById(_session, _existingAgendaItem.Status).IsReadOnly || meetingTypeSecurity.HasEditReadOnlyAgendaItemsAccess())
			{
				// Don't allow users without this access to edit agenda items with read only status types
				if (AgendaSecurityList.DoesCurrentUserOwnItem(_session, _existingAgendaItem) || meetingTypeSecurity.HasEditOthersAgendaItemsAccess())
				{
					// No outline means editable. An agenda outline is editable. A minutes outline
					// is editable only while the meeting has no minutes outline.
					var outline = AgendaOutline.GetByItemId(_session, _existingAgendaItem.ID);
					if (outline != null)
					{
						if (outline.OutlineType == OutlineType.AgendaOutline)
						{
							// Agenda item has an agenda outline. They can edit.
							editItem = true;
						}
						else
						{
							// Agenda item has a minutes outline.  Verify that a minutes outline does not already exist for the meeting
							// because Agenda item outlines update the minutes outline when synchronizing agendas with minutes.
							editItem = !Meeting.DoesMinutesOutlineExist(_session, _existingAgendaItem.MeetingID);
						}
					}
					else
					{
						// User can always edit agenda items without outlines
						editItem = true;
					}
				}
			}

			return editItem;
		}
		#endregion
		#endregion

		#region Dehydration/Hydration
		/// <summary>
		/// Writes display names rather than ids so the form's choice fields show text. The
		/// GetXIdFromValue methods later compare against these names to detect unchanged fields.
		/// The description is not written here.
		/// </summary>
		private void HydrateXmlWithFieldValues()
		{
			if (_existingAgendaItem != null)
			{
				WriteFieldValueToXml(GetFieldFromFieldType(AgendaItemFormFieldType.AgendaItemTitle),_existingAgendaItem.Title);
				WriteFieldValueToXml(GetFieldFromFieldType(AgendaItemFormFieldType.MeetingType), GetExistingMeetingTypeName());
				WriteFieldValueToXml(GetFieldFromFieldType(AgendaItemFormFieldType.AgendaItemType), _existingAgendaItem.AgendaItemTypeName);
				WriteFieldValueToXml(GetFieldFromFieldType(AgendaItemFormFieldType.TargetMeeting), GetExistingTargetMeetingName());
				WriteFieldValueToXml(GetFieldFromFieldType(AgendaItemFormFieldType.OwnershipGroup), GetExistingOwnershipGroupName());
			}
		}

		// On commit, clear out the Agenda item specific fields that are actually part of the Agenda_Item table, not the XML value store,
		// so that the xml does not end up with duplicate data.
		private void DehydrateXmlOfFieldValues()
		{
			WriteFieldValueToXml(GetFieldFromFieldType(AgendaItemFormFieldType.AgendaItemTitle), FIELD_STORED_IN_AGENDA_ITEM_TABLE);
			WriteFieldValueToXml(GetFieldFromFieldType(AgendaItemFormFieldType.MeetingType), FIELD_STORED_IN_AGENDA_ITEM_TABLE);
			WriteFieldValueToXml(GetFieldFromFieldType(AgendaItemFormFieldType.AgendaItemType), FIELD_STORED_IN_AGENDA_ITEM_TABLE);
			WriteFieldValueToXml(GetFieldFromFieldType(AgendaItemFormFieldType.TargetMeeting), FIELD_STORED_IN_AGENDA_ITEM_TABLE);
			WriteFieldValueToXml(GetFieldFromFieldType(AgendaItemFormFieldType.OwnershipGroup), FIELD_STORED_IN_AGENDA_ITEM_TABLE);
		}

		/// <summary>
		/// Throws rather than showing a blank meeting type for an unresolvable id.
		/// </summary>
		private string GetExistingMeetingTypeName()
		{
			MeetingType existingMeetingType = MeetingType.FromId(_session, _existingAgendaItem.MeetingTypeID);
			if (existingMeetingType != null)
			{
				return existingMeetingType.Name;
			}
			else
			{
				throw new Exception(string.Format("Meeting Type not found: {0} for document {1}", _existingAgendaItem.MeetingTypeID, _documentId));
			}
		}

		/// <summary>
		/// Null when there is no target meeting (id 0 or less). A missing meeting yields the
		/// localized not-found label, which GetTargetMeetingIdFromValue treats as unchanged.
		/// </summary>
		private string GetExistingTargetMeetingName()
		{
			string targetMeetingName = null;
			if (_existingAgendaItem.TargetMeetingId > 0)
			{
				Meeting existingTargetMeetingName = Meeting.FromId(_session, _existingAgendaItem.TargetMeetingId);
				if (existingTargetMeetingName != null)
				{
					targetMeetingName = existingTargetMeetingName.FutureMeetingName;
				}
				else
				{
					targetMeetingName = Strings.GetString("STR_AM_TARGET_MEETING_NOT_FOUND");
				}
			}

			return targetMeetingName;
		}

		/// <summary>
		/// Group id 0 is shown as the localized everyone label. A non-zero id with no matching
		/// group throws.
		/// </summary>
		private string GetExistingOwnershipGroupName()
		{
			string existingOwnershipGroupName = null;
			if (_existingAgendaItem.UserGroupID == 0)
			{
				existingOwnershipGroupName = Strings.GetString("STR_AM_AGENDA_ITEM_GROUP_EVERYONE");
			}
			else
			{
				UserGroup userGroup = UserGroup.FromID(_session.DataSourceName, _existingAgendaItem.UserGroupID);
				if (userGroup != null)
				{
					existingOwnershipGroupName = userGroup.Name;
				}
				else
				{
					throw new Exception(string.Format("User Group not found: {0} for document {1}", _existingAgendaItem.UserGroupID, _documentId));
				}
			}

			return existingOwnershipGroupName;
		}

		/// <summary>
		/// Same id-to-name mapping for any group id, without the document id in the error.
		/// </summary>
		public string GetOwnershipGroupNameById(long ownerGroupId)
		{
			string ownershipGroupName = null;
			if (ownerGroupId == 0)
			{
				ownershipGroupName = Strings.GetString("STR_AM_AGENDA_ITEM_GROUP_EVERYONE");
			}
			else
			{
				UserGroup userGroup = UserGroup.FromID(_session.DataSourceName, ownerGroupId);
				if (userGroup != null)
				{
					ownershipGroupName = userGroup.Name;
				}
				else
				{
					throw new Exception(string.Format("User Group not found: {0}", ownerGroupId));
				}
			}

			return ownershipGroupName;
		} 

		/// <summary>
		/// Fields missing from the form are skipped, so forms without the optional fields still
		/// hydrate and dehydrate.
		/// </summary>
		private void WriteFieldValueToXml(FormField field, string value)
		{
			if (field != null)
			{
				_xmlProcessor.WriteValue(field, new AlphanumericFieldValue() { Value = value });
			}
		}
		#endregion

		#region Misc Helper Methods
		/// <summary>
		/// Returns the string value of each recognized external-source field, keyed by field type.
		/// A non-string value becomes empty. Dictionary.Add throws if two fields map to the same
		/// type.
		/// </summary>
		private Dictionary<AgendaItemFormFieldType, string> GetAgendaFieldValues()
		{
			Dictionary<AgendaItemFormFieldType, string> agendaFieldValues = new Dictionary<AgendaItemFormFieldType, string>();
			foreach (FormField field in _form.Fields.Where(f => f.FieldSource == (long)FieldSource.ExternalSource))
			{
				AgendaItemFormFieldType fieldType = AgendaFormsUtility.GetAgendaItemFormFieldTypeFromFieldSourceParameter(field.FieldSourceParameter);
				if (fieldType != AgendaItemFormFieldType.Unknown)
				{
					FieldValue xmlStoredValue;
					if (_xmlProcessor.TryGetValue(field, out xmlStoredValue))
					{
						string settableValue = xmlStoredValue.Value as string ?? string.Empty;
						if (settableValue.EqualsCurrentCultureIgnoreCase(FIELD_STORED_IN_AGENDA_ITEM_TABLE))
						{
							settableValue = string.Empty;
						}

						agendaFieldValues.Add(fieldType,settableValue);
					}
				}
			}

			return agendaFieldValues;
		}

		/// <summary>
		/// The title is required. It is cut to at most 255 bytes of its encoded form, and a null
		/// result becomes empty.
		/// </summary>
		private string GetShortTitle(Dictionary<AgendaItemFormFieldType, string> fieldValues)
		{
			if (!fieldValues.ContainsKey(AgendaItemFormFieldType.AgendaItemTitle))
			{
				throw new Exception("Short Title field not found");
			}

			return fieldValues[AgendaItemFormFieldType.AgendaItemTitle].SubstringOfByteSize(AGENDA_ITEM_TITLE_LENGTH) ?? string.Empty;
		}

		/// <summary>
		/// The description is optional and comes back empty when the field is absent or null.
		/// </summary>
		private string GetLongTitle(Dictionary<AgendaItemFormFieldType, string> fieldValues)
		{
			string longTitle = string.Empty;
			if (fieldValues.ContainsKey(AgendaItemFormFieldType.AgendaItemDescription))
			{
				longTitle = fieldValues[AgendaItemFormFieldType.AgendaItemDescription] ?? string.Empty;
			}

			return longTitle;
		}

		/// <summary>
		/// Meeting type is required; a form without it throws.
		/// </summary>
		private long GetMeetingTypeId(Dictionary<AgendaItemFormFieldType, string> fieldValues)
		{
			if (!fieldValues.ContainsKey(AgendaItemFormFieldType.MeetingType))
			{
				throw new Exception("Meeting Type field not found");
			}

			return GetMeetingTypeIdFromValue(fieldValues[AgendaItemFormFieldType.MeetingType]);
		}

		private long GetItemTypeId(Dictionary<AgendaItemFormFieldType, string> fieldValues, long meetingTypeId)
		{
			if (!fieldValues.ContainsKey(AgendaItemFormFieldType.AgendaItemType))
			{
				throw new Exception("Agenda Item Type field not found");
			}

			return GetItemTypeIdFromValue(fieldValues[AgendaItemFormFieldType.AgendaItemType], meetingTypeId);
		}

		/// <summary>
		/// Optional; 0 when the form has no target meeting field.
		/// </summary>
		private long GetTargetMeetingId(Dictionary<AgendaItemFormFieldType, string> fieldValues, long meetingTypeId)
		{
			long targetMeetingId = 0;
			if (fieldValues.ContainsKey(AgendaItemFormFieldType.TargetMeeting))
			{
				targetMeetingId = GetTargetMeetingIdFromValue(fieldValues[AgendaItemFormFieldType.TargetMeeting], meetingTypeId);
			}

			return targetMeetingId;
		}

		/// <summary>
		/// Optional; 0, the everyone group, when the form has no ownership group field.
		/// </summary>
		private long GetOwnershipGroupId(Dictionary<AgendaItemFormFieldType, string> fieldValues, long meetingTypeId)
		{
			long userGroupId = 0;
			if (fieldValues.ContainsKey(AgendaItemFormFieldType.OwnershipGroup))
			{
				userGroupId = GetOwnershipGroupIdFromValue(fieldValues[AgendaItemFormFieldType.OwnershipGroup], meetingTypeId);
			}

			return userGroupId;
		}

		/// <summary>
		/// An existing item whose meeting type name is unchanged keeps its id without a new access
		/// check. Any other name must match, case-insensitively, a meeting type available to the
		/// user, or it throws. For example, "board" matches "Board".
		/// </summary>
		private long GetMeetingTypeIdFromValue(string value)
		{
			long meetingTypeId = 0;

			if (_existingAgendaItem != null && !DidFieldChange(value, MeetingType.FromId(_session, _existingAgendaItem.MeetingTypeID)?.Name))
			{
				meetingTypeId = _existingAgendaItem.MeetingTypeID;
			}
			else
			{
				var meetingType = AgendaItemDatasetValueProvider.GetMeetingTypesForUser(_session).FirstOrDefault(t => t.Name.EqualsIgnoreCultureIgnoreCase(value));
				if (meetingType != null)
				{
					meetingTypeId = meetingType.ID;
				}
				else
				{
					throw new Exception("User has no access to or Meeting Type does not exist: " + value);
				}
			}

			return meetingTypeId;
		}

		/// <summary>
		/// Same pattern as the meeting type: an unchanged name keeps the existing id, and a changed
		/// one must be offered for the meeting type.
		/// </summary>
		private long GetItemTypeIdFromValue(string value, long meetingTypeId)
		{
			long agendaItemTypeId = 0;

			if (_existingAgendaItem != null && !DidFieldChange(value, _existingAgendaItem.AgendaItemTypeName))
			{
				agendaItemTypeId = _existingAgendaItem.AgendaItemTypeID;
			}
			else
			{
				var agendaItemType = AgendaItemDatasetValueProvider.GetAgendaItemTypesForUser(_session, meetingTypeId).FirstOrDefault(t => t.AgendaItemTypeName.EqualsIgnoreCultureIgnoreCase(value));
				if (agendaItemType != null)
				{
					agendaItemTypeId = agendaItemType.ID;
				}
				else
				{
					throw new Exception("User has no access to or Agenda Item Type does not exist: " + value);
				}
			}

			return agendaItemTypeId;
		}

		/// <summary>
		/// The existing id is kept when the value is the not-found label or the meeting's current
		/// name. An empty value gives 0. Otherwise future meetings are searched, then past ones.
		/// </summary>
		private long GetTargetMeetingIdFromValue(string value, long meetingTypeId)
		{
			long targetMeetingId = 0;
			if (_existingAgendaItem != null && _existingAgendaItem.TargetMeetingId > 0
				&& (value.Equals(Strings.GetString("STR_AM_TARGET_MEETING_NOT_FOUND")) || !DidFieldChange(value, Meeting.FromId(_session, _existingAgendaItem.TargetMeetingId)?.FutureMeetingName)))
			{
				targetMeetingId = _existingAgendaItem.TargetMeetingId;
			}
			else if (StringUtils.IsNotNullOrEmpty(value))
			{
				var targetMeeting = AgendaItemDatasetValueProvider.GetTargetMeetingsForUser(_session, meetingTypeId).FirstOrDefault(kvp => kvp.Value.EqualsIgnoreCultureIgnoreCase(value));
				// FirstOrDefault on key/value pairs yields Key 0 when nothing matches, so only a
				// positive key counts as found.
				if (targetMeeting.Key > 0)
				{
					targetMeetingId = targetMeeting.Key;
				}
				else
				{
					// It's possible the agenda item is assigned to a meeting in the past.  This would have to be an Admin user changing the value on the form.
					targetMeeting = AgendaItemDatasetValueProvider.GetPastTargetMeetingsForUser(_session, meetingTypeId).FirstOrDefault(kvp => kvp.Value.EqualsIgnoreCultureIgnoreCase(value));
					if (targetMeeting.Key > 0)
					{
						targetMeetingId = targetMeeting.Key;
					}
					else
					{
						throw new Exception("User has no access to or Target Meeting does not exist: " + value);
					}
				}
			}

			return targetMeetingId;
		}

		/// <summary>
		/// Reverse lookup from id to name, searching future then past meetings for the meeting
		/// type. Throws when neither list has the id.
		/// </summary>
		public string GetTargetMeetingNameFromId(long targetMeetingId, long meetingTypeId)
		{
			string targetMeetingName = string.Empty;
			var targetMeeting = AgendaItemDatasetValueProvider.GetTargetMeetingsForUser(_session, meetingTypeId).FirstOrDefault(kvp => kvp.Key == targetMeetingId);
			if (targetMeeting.Key > 0)
			{
				targetMeetingName = targetMeeting.Value;
			}
			else
			{
				// It's possible the agenda item is assigned to a meeting in the past.  This would have to be an Admin user changing the value on the form.
				targetMeeting = AgendaItemDatasetValueProvider.GetPastTargetMeetingsForUser(_session, meetingTypeId).FirstOrDefault(kvp => kvp.Key == targetMeetingId);
				if (targetMeeting.Key > 0)
				{
					targetMeetingName = targetMeeting.Value;
				}
				else
				{
					throw new Exception(string.Format("User has no access to or Target Meeting does not exist: {0}", targetMeetingId));
				}
			}

			return targetMeetingName;
		}

		/// <summary>
		/// An existing non-zero group with an unchanged name is kept. The everyone label maps to 0,
		/// and an empty value also gives 0. Other names must be among the groups offered for the
		/// meeting type.
		/// </summary>
		private long GetOwnershipGroupIdFromValue(string value, long meetingTypeId)
		{
			long userGroupId = 0;

			if (_existingAgendaItem != null && _existingAgendaItem.UserGroupID > 0
				&& !DidFieldChange(value, UserGroup.FromID(_session.DataSourceName, _existingAgendaItem.UserGroupID)?.Name))
			{
				userGroupId = _existingAgendaItem.UserGroupID;
			}
			else if (StringUtils.IsNotNullOrEmpty(value))
			{
				if (value.EqualsIgnoreCultureIgnoreCase(Strings.GetString("STR_AM_AGENDA_ITEM_GROUP_EVERYONE")))
				{
					userGroupId = 0;
				}
				else
				{
					var userGroup = AgendaItemDatasetValueProvider.GetOwnershipGroupsForUser(_session, meetingTypeId).FirstOrDefault(g => g.Name.EqualsCurrentCultureIgnoreCase(value));
					if (userGroup != null)
					{
						userGroupId = userGroup.ID;
					}
					else
					{
						throw new Exception("User has no access to or User Group does not exist : " + value);
					}
				}
			}

			return userGroupId;
		}

		/// <summary>
		/// Compares with current-culture case-insensitivity, so "Board" against "board" is
		/// unchanged. Both null also counts as unchanged.
		/// </summary>
		private bool DidFieldChange(string currentValue, string originalValue)
		{
			bool didValueChange = true;

			if ((originalValue == null && currentValue == null) || currentValue.EqualsCurrentCultureIgnoreCase(originalValue))
			{
				didValueChange = false;
			}

			return didValueChange;
		}

		/// <summary>
		/// The agenda item type is locked for every existing item. Meeting type and target meeting
		/// are also locked once the item has a meeting (MeetingID above 0).
		/// </summary>
		private void SetFieldsToBeReadOnly()
		{
			SetFieldToBeReadOnly(AgendaItemFormFieldType.AgendaItemType);
			if (_existingAgendaItem.MeetingID > 0)
			{
				SetFieldToBeReadOnly(AgendaItemFormFieldType.MeetingType);
				SetFieldToBeReadOnly(AgendaItemFormFieldType.TargetMeeting);
			}
		}

		/// <summary>
		/// Marks only the first bound control whose field maps to the type.
		/// </summary>
		private void SetFieldToBeReadOnly(AgendaItemFormFieldType fieldType)
		{
			foreach (var control in AgendaBoundControls)
			{
				if (AgendaFormsUtility.GetAgendaItemFormFieldTypeFromFieldSourceParameter(control.BoundField.FieldSourceParameter) == fieldType)
				{
					control.ReadOnly = true;
					break;
				}
			}
		}

		/// <summary>
		/// Built lazily from the template's controls bound to external-source fields, then reused.
		/// </summary>
		private IEnumerable<BoundControl> AgendaBoundControls => _boundControls ?? (_boundControls = _form.Template.Controls.OfType<BoundControl>().Where(c => c.BoundField.FieldSource == (long)FieldSource.ExternalSource));

		/// <summary>
		/// Returns the first external-source field that maps to the type, or null if none does.
		/// </summary>
		public FormField GetFieldFromFieldType(AgendaItemFormFieldType fieldType)
		{
			FormField foundfield = null;

			var fields = _form.Fields.Where(f => f.FieldSource == (long)FieldSource.ExternalSource);
			foreach (var field in fields)
			{
				if (AgendaFormsUtility.GetAgendaItemFormFieldTypeFromFieldSourceParameter(field.FieldSourceParameter) == fieldType)
				{
					foundfield = field;
					break;
				}
			}

			return foundfield;
		}


		#endregion
	}
}
