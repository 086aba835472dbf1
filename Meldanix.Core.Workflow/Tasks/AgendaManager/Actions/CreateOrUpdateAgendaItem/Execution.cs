using System;
using Meldanix.Common.Core.Keywords;
using System.Collections.Generic;
using System.Linq;

using Meldanix.SMS.SDK;
using Meldanix.Common;
using Meldanix.Core.Applications.AgendaMinutes.Data;
using Meldanix.Core.Applications.AgendaMinutes.Services;
using Meldanix.Common.Core.AgendaMinutes.UnityForms;
using Meldanix.Core.Applications.AgendaMinutes.UnityForms;
using Meldanix.Core.Forms;
using Meldanix.Common.Forms;
using Meldanix.Common.Forms.Services;
using Meldanix.Core.Workflow.Tasks.Configuration.AgendaManager.Actions.CreateOrUpdateAgendaItem;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Workflow;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Keywords;
using Meldanix.Localization;
using Meldanix.Logging;
using FenteLor;
using Meldanix.Types;
using Meldanix.Workflow;
using Meldanix.Workflow.Core.Data;
using Meldanix.Workflow.Core.Trace;
using Meldanix.Workflow.WorkItemQuery.Results;
using Meldanix.Workflow.PropertyBags;
using Meldanix.Workflow.Core;
using Keyword = Meldanix.Common.Core.Keywords.Keyword;
using CreateOrUpdateAgendaItemConfiguration = Meldanix.Core.Workflow.Tasks.Configuration.AgendaManager.Actions.CreateOrUpdateAgendaItem.Configuration;
using Meldanix.Workflow.Services;
using Meldanix.Workflow.SuspendedTasks;
using Meldanix.Workflow.Tasks;
using Guard = Meldanix.Common.Guard;
using FormField = Meldanix.Common.Forms.FormField;

namespace Meldanix.Core.Workflow.Tasks.AgendaManager.Actions.CreateOrUpdateAgendaItem
{
    using Module = Meldanix.Core.Applications.AgendaMinutes.Services.Module;
	/// <summary>
	/// Task plug-in that creates or updates an Agenda Item and its supporting documents
	/// </summary>
	internal class Execution : ExecutionBase<CreateOrUpdateAgendaItemConfiguration, IWorkItem>
	{
		private readonly ITaskExecutionUtils _taskExecutionUtils;
		private readonly IPropertyBagService _propertyBagService;
		private readonly IHTMLBuilderService _htmlBuilder;

		/// <summary>
		/// Constructor
		/// </summary>
		public Execution(ITaskExecutionUtils taskExecutionUtils, IPropertyBagService propertyBagService, IHTMLBuilderService htmlBuilder)
		{
			Guard.VerifyArgumentNotNull(taskExecutionUtils, nameof(taskExecutionUtils), null);
			Guard.VerifyArgumentNotNull(propertyBagService, nameof(propertyBagService), null);
			Guard.VerifyArgumentNotNull(htmlBuilder, nameof(htmlBuilder), null);

			_taskExecutionUtils = taskExecutionUtils;
			_propertyBagService = propertyBagService;
			_htmlBuilder = htmlBuilder;
		}

		#region ExecutionBase Members

		/// <summary>
		/// Forward method and entry point for the execution of CreateOrUpdateAgendaItem task.
		/// </summary>
		public override ExecutionResult Execute(ISession sessionIn, IWorkItem item, IQueue queue, CreateOrUpdateAgendaItemConfiguration executeConfiguration, ITaskExecutionArgs args)
		{
			var result = ExecutionResult.None;

			// Check the parameters
			Guard.VerifyArgumentNotNull(sessionIn, nameof(sessionIn), null);
			Guard.VerifyArgumentNotNull(item, nameof(item), null);
			Guard.VerifyArgumentNotNull(executeConfiguration, nameof(executeConfiguration), null);
			Guard.VerifyArgumentNotNull(args, nameof(args), null);

			var session = (Session)sessionIn;
			var document = (Document)_taskExecutionUtils.WorkItems.GetWorkItemAs<IDocument>(item);
			
			var createdConfig = new Configuration(session, executeConfiguration.TaskConfiguration, args.WorkflowTrace, _taskExecutionUtils, _propertyBagService);

			// initialize LastExecutionStatus to failure
			args.LastExecutionStatus = LastExecutionStatus.Failure;

			// Execute the unity processing.
			if (createdConfig.FormTypeForAgendaItem == AMFormTypeEnum.UnityForm)
			{
				result = ExecuteUnityFormHandling(
					session,
					item, 
					executeConfiguration, 
					createdConfig, 
					args, 
					document);
			}
			// Execute the legacy processing.
			else
			{
				result = ExecuteLegacyFormHandling(
					session, 
					item, 
					executeConfiguration, 
					createdConfig, 
					args, 
					document);
			}				

			return result;
		}

		/// <summary>
		///	Create or update the agenda item using the legacy form.
		/// </summary>
		/// <param name="session"> The current <see cref="Session"/>. </param>
		/// <param name="item"> The current <see cref="IWorkItem"/>. </param>
		/// <param name="executeConfiguration"> The current task configuration. </param>
		/// <param name="createdConfig"> The created configuration <see cref="Configuration"/>. </param>
		/// <param name="args"> <see cref="ITaskExecutionArgs"/> to store data for the duration of this run of the task. </param>
		/// <param name="document"> The originating <see cref="Document"/>. </param>
		/// <returns> The <see cref="ExecutionResult"/> for the handling of this function. </returns>
		private ExecutionResult ExecuteLegacyFormHandling(
			Session session,
			IWorkItem item,
			CreateOrUpdateAgendaItemConfiguration executeConfiguration,
			Configuration createdConfig,
			ITaskExecutionArgs args,
			Document document)
		{
			var result = ExecutionResult.None;

			// Check that the required properties are configured
			if (!createdConfig.Mappings.ContainsKey(((long)enumAgendaItemCol.ItemID).ToString()) ||
				!createdConfig.Mappings.ContainsKey(((long)enumAgendaItemCol.ItemType).ToString()) ||
				!createdConfig.Mappings.ContainsKey(((long)enumAgendaItemCol.ItemTitle).ToString()) ||
				!createdConfig.Mappings.ContainsKey(((long)enumAgendaItemCol.MeetingType).ToString()))
			{
				throw new TaskTypeConfigurationException("Some required properties are not configured");
			}

			var propBag = _taskExecutionUtils.PropertyBags.GetPropertyBag(args.Session, executeConfiguration.PropertyBagType, item, args);
			var dataAccess = new WFDataAccess(session.DataSourceName);

			var agendaItemId = createdConfig.GetIDFromMappingItem(propBag, document, createdConfig.Mappings[((long)enumAgendaItemCol.ItemID).ToString()], "Agenda Item Primary Key", false);
			// A negative id means the value did not parse. 0 means a new item, and a positive id
			// means update that item.
			if (agendaItemId < 0)
			{
				throw new TaskTypeConfigurationException("Invalid Agenda Item Primary Key");
			}

			var agendaItemTypeId = createdConfig.GetAgendaItemTypeID(propBag, dataAccess, document, createdConfig.Mappings[((long)enumAgendaItemCol.ItemType).ToString()]);
			if (agendaItemTypeId < 0)
			{
				throw new TaskTypeConfigurationException("Invalid Agenda Item Type");
			}

			var meetingTypeId = createdConfig.GetMeetingTypeID(propBag, dataAccess, document, createdConfig.Mappings[((long)enumAgendaItemCol.MeetingType).ToString()]);
			if (meetingTypeId < 0)
			{
				throw new TaskTypeConfigurationException("Invalid Meeting Type");
			}

			// Validate the Agenda Item Type to the Meeting Type.
			if (!createdConfig.AgendaItemTypeAssignedToMeetingType(dataAccess, agendaItemTypeId, meetingTypeId))
			{
				throw new TaskTypeConfigurationException("Agenda Type not assigned to the Meeting Type");
			}

			var title = createdConfig.GetStringValueFromMappingItem(propBag, document, createdConfig.Mappings[((long)enumAgendaItemCol.ItemTitle).ToString()]);

			// If a primary key was given but no such agenda item exists, ask whether to create it.
			var askToCreate = false;
			amagendaitem agItem = null;
			// A positive id that matches no row leads to a prompt rather than an insert, unless
			// the client cannot show the prompt.
			if (agendaItemId > 0)
			{
				agItem = dataAccess.GetAgendaItem(agendaItemId);
				if (agItem == null)
				{
					askToCreate = true;
				}
			}

			// Only a new item gets the default owner group. An existing item keeps its own.
			if (agItem == null)
			{
				agItem = new amagendaitem();
				agItem.usergroupnum = createdConfig.GetOwnerGroupID(session, meetingTypeId);
			}

			agItem.agendaitemnum = agendaItemId;
			agItem.agendaitemtypenum = agendaItemTypeId;
			agItem.agendatitle = title;
			agItem.ammeetingtypenum = meetingTypeId;

			if (createdConfig.Mappings.ContainsKey(((long)enumAgendaItemCol.Status).ToString()))
			{
				agItem.status = createdConfig.GetIDFromMappingItem(propBag, document, createdConfig.Mappings[((long)enumAgendaItemCol.Status).ToString()], "Status", true);
			}

			if (createdConfig.Mappings.ContainsKey(((long)enumAgendaItemCol.Submitter).ToString()))
			{
				agItem.submitter = createdConfig.GetIDFromMappingItem(propBag, document, createdConfig.Mappings[((long)enumAgendaItemCol.Submitter).ToString()], "Submitter", true);
			}

			if (createdConfig.Mappings.ContainsKey(((long)enumAgendaItemCol.TargetMeeting).ToString()))
			{
				agItem.tgttmeetingnum = createdConfig.GetIDFromMappingItem(propBag, document, createdConfig.Mappings[((long)enumAgendaItemCol.TargetMeeting).ToString()], "Target Meeting", true);
			}

			if (createdConfig.Mappings.ContainsKey(((long)enumAgendaItemCol.AMNumber).ToString()))
			{
				agItem.amnumber = createdConfig.GetStringValueFromMappingItem(propBag, document, createdConfig.Mappings[((long)enumAgendaItemCol.AMNumber).ToString()]);
			}

			if (createdConfig.Mappings.ContainsKey(((long)enumAgendaItemCol.ClosedSession).ToString()))
			{
				agItem.closedsession = createdConfig.GetIDFromMappingItem(propBag, document, createdConfig.Mappings[((long)enumAgendaItemCol.ClosedSession).ToString()], "Closed Session", true);
			}

			if (createdConfig.Mappings.ContainsKey(((long)enumAgendaItemCol.Minutes).ToString()))
			{
				agItem.amminutes = createdConfig.GetStringValueFromMappingItem(propBag, document, createdConfig.Mappings[((long)enumAgendaItemCol.Minutes).ToString()]);
			}

			// closed session flag of the agenda item
			if (createdConfig.Mappings.ContainsKey(((long)enumAgendaItemCol.AgItemClosedSessionFlag).ToString()))
			{
				var closedSession = false;
				if (createdConfig.GetFlagValueFromMapItem(propBag, document, createdConfig.Mappings[((long)enumAgendaItemCol.AgItemClosedSessionFlag).ToString()], out closedSession))
				{
					agItem.flags = FlagUtility.SetFlag(agItem.flags, AMAgendaItemFlags.AM_AgendaItemClosedSession, closedSession);
				}
			}

			agItem.eformnum = document.ID;

			// The form field order and the ad hoc mappings must be loaded before
			// UpdateAgendaItemTexts, which reads both.
			createdConfig.GetFormFieldsOrder(dataAccess, agendaItemTypeId);
			createdConfig.LoadAdHocFields(agendaItemTypeId);

			if (askToCreate)
			{
				if (args.IsSuspendedTaskTypeSupportedByClient(SuspendedTaskType.CreateAgendaItem))
				{
					var message = Strings.GetString("STR_RC_WF_AGENDAITEM_DOESNOTEXIST_QUESTION", agItem.agendaitemnum);
					var html = _htmlBuilder.CreateAgendaItemPromptForm(session, message);

					// The gathered values travel in the suspended task, because Resume rebuilds
					// the item from them rather than from mappings again.
					result = new ExecutionResult(new CreateAgendaItemSuspendedTask(document)
					{
						HTML = html,
						Message = message,
						AgendaItemID = agItem.agendaitemnum,
						AgendaItemTypeID = agItem.agendaitemtypenum,
						MeetingTypeID = agItem.ammeetingtypenum,
						AgendaTitle = agItem.agendatitle,
						ClosedSession = agItem.closedsession,
						Status = agItem.status,
						Submitter = agItem.submitter,
						TargetMeeting = agItem.tgttmeetingnum,
						AMNumber = agItem.amnumber,
						Minutes = agItem.amminutes
					});
				}
				else
				{
					// If the client cannot prompt, the task ends with a Failure status and nothing
					// is written.
					result = ExecutionResult.None;
				}

				return result;
			}

			// Only id 0 inserts. The insert must come before linking the Unity Form, which needs
			// the new agenda item number.
			var isNewItem = agendaItemId == 0;
			if (isNewItem)
			{
				dataAccess.InsertAgendaItem(agItem);
				Configuration.LinkAgendaItemToUnityForm(dataAccess, agItem);
			}
			else
			{
				dataAccess.UpdateAgendaItem(agItem);
			}

			// Texts, attachments and the stored property all need the final agenda item number, so
			// they run after the insert or update.
			createdConfig.UpdateAgendaItemTexts(propBag, dataAccess, document, agItem.agendaitemnum);

			createdConfig.AttachRelatedDocuments(propBag, dataAccess, document, agItem.agendaitemnum, executeConfiguration, args);

			createdConfig.SetAgendaItemProperty(propBag, agItem.agendaitemnum);

			raiseEntityEvent(session, agItem.agendaitemnum, isNewItem ? EventManager.EntityEventType.Create : EventManager.EntityEventType.Update);

			// update LastExecutionStatus to success
			args.LastExecutionStatus = LastExecutionStatus.Success;
			return result;
		}

		/// <summary>
		/// Checks that every required unity form field is mapped and extracts the meeting type and agenda item type.
		/// </summary>
		private void CheckUnityFormRequiredFieldsFilled(
			Configuration taskConfig,
			IPropertyBag propBag,
			WFDataAccess dataAccess,
			Document originatingDocument,
			out long meetingTypeId,
			out long agendaItemTypeId)
		{
			// -1 stays when the form has no required field of that kind. The assignment check that
			// follows then fails.
			meetingTypeId = -1;
			agendaItemTypeId = -1;

			foreach (FormField formField in taskConfig.UnityForm.Fields)
			{
				if (formField.Required)
				{
					if (!taskConfig.Mappings.ContainsKey(formField.ID))
					{
						throw new TaskTypeConfigurationException("Missing required Unity field: " + formField.ID);
					}

					var type = AgendaFormsUtility.GetAgendaItemFormFieldTypeFromFieldSourceParameter(formField.FieldSourceParameter);
					if (type == AgendaItemFormFieldType.MeetingType)
					{
						var mapItem = taskConfig.Mappings[formField.ID];
						meetingTypeId = taskConfig.GetMeetingTypeID(propBag, dataAccess, originatingDocument, mapItem);

						// Here 0 is rejected too. The legacy path only rejects negatives.
						if (meetingTypeId < 1)
						{
							throw new TaskTypeConfigurationException("Unable to extract the Meeting Type id from Unity field: " + formField.ID);
						}
					}
					else if (type == AgendaItemFormFieldType.AgendaItemType)
					{
						var mapItem = taskConfig.Mappings[formField.ID];
						agendaItemTypeId = taskConfig.GetAgendaItemTypeID(propBag, dataAccess, originatingDocument, mapItem);

						if (agendaItemTypeId < 1)
						{
							throw new TaskTypeConfigurationException("Unable to extract the Agenda Item Type id from Unity field " + formField.ID);
						}
					}
				}
			}
		}

		/// <summary>
		///	Create the agenda item using unity forms.
		/// </summary>
		/// <param name="session"> The current <see cref="Session"/>. </param>
		/// <param name="item"> The current <see cref="IWorkItem"/>. </param>
		/// <param name="executeConfiguration"> The current task configuration. </param>
		/// <param name="createdConfig"> The created configuration <see cref="Configuration"/>. </param>
		/// <param name="args"> <see cref="ITaskExecutionArgs"/> to store data for the duration of this run of the task. </param>
		/// <param name="document"> The originating <see cref="Document"/>. </param>
		/// <returns> The <see cref="ExecutionResult"/> for the handling of this function. </returns>
		private ExecutionResult ExecuteUnityFormHandling(
			Session session, 
			IWorkItem item, 
			CreateOrUpdateAgendaItemConfiguration executeConfiguration, 
			Configuration createdConfig, 
			ITaskExecutionArgs args, 
			Document document)
		{
			var result = ExecutionResult.None;
			var propBag = _taskExecutionUtils.PropertyBags.GetPropertyBag(args.Session, executeConfiguration.PropertyBagType, item, args);
			var dataAccess = new WFDataAccess(session.DataSourceName);

			// Check the configuration
			CheckUnityFormRequiredFieldsFilled(createdConfig, propBag, dataAccess, document, out long meetingTypeId, out long agendaItemTypeId);

			// Validate the Agenda Item Type to the Meeting Type.
			if (!createdConfig.AgendaItemTypeAssignedToMeetingType(dataAccess, agendaItemTypeId, meetingTypeId))
			{
				throw new TaskTypeConfigurationException("Agenda Type not assigned to the Meeting Type");
			}

			// Create the form to save on this agenda item.
			var formId = CreateUnityFormWithAttachments(
				session, 
				meetingTypeId, 
				agendaItemTypeId, 
				createdConfig, 
				executeConfiguration, 
				document, 
				propBag, 
				args);

			// The form id is the stored document id. Zero or less means nothing was stored.
			if (formId <= 0)
			{
				throw new InvalidOperationException("Failed to create Agenda Item or attachments");
			}

			var module = new AgendaUnityFormsModule(session);

			// Load the agenda item and assign properties.
			var agendaItem = module.GetAgendaItemByUnityFormDocumentId(formId);

			// Status and closed session are not form fields, so they are written onto the agenda
			// item after the form has created it.
			SetAgendaItemProperties(createdConfig, document, propBag, agendaItem);

			module.UpdateAgendaItem(agendaItem);
			createdConfig.SetAgendaItemProperty(propBag, agendaItem.ID);

			// Alert anyone listening to entity created event.
			raiseEntityEvent(session, agendaItem.ID, EventManager.EntityEventType.Create);
			// update LastExecutionStatus to success
			args.LastExecutionStatus = LastExecutionStatus.Success;
			result = ExecutionResult.True;

			return result;
		}

		private void SetAgendaItemProperties(
			Configuration taskConfig,
			Document document,
			IPropertyBag propBag,
			Meldanix.Core.Applications.AgendaMinutes.Data.AgendaItem agendaItem)
		{
			if (taskConfig.Mappings.ContainsKey(((long)enumAgendaItemCol.Status).ToString()))
			{
				agendaItem.Status = taskConfig.GetIDFromMappingItem(propBag, document, taskConfig.Mappings[((long)enumAgendaItemCol.Status).ToString()], "Status", true);
			}

			if (taskConfig.Mappings.ContainsKey(((long)enumAgendaItemCol.ClosedSession).ToString()))
			{
				agendaItem.ClosedSession = taskConfig.GetIDFromMappingItem(propBag, document, taskConfig.Mappings[((long)enumAgendaItemCol.ClosedSession).ToString()], "Closed Session", true);
			}
		}

		/// <summary>
		/// Resumes this task after the user answered whether to create the missing agenda item
		/// </summary>
		/// <param name="sessionIn">ISession</param>
		/// <param name="content">Document</param>
		/// <param name="queue">Queue</param>
		/// <param name="configuration">Configuration</param>
		/// <param name="args">ITaskExecutionArgs</param>
		/// <param name="resumedTaskIn">ISuspendedTask</param>
		/// <returns>ExecutionResult</returns>
		public override ExecutionResult Resume(ISession sessionIn, IWorkItem content, IQueue queue, CreateOrUpdateAgendaItemConfiguration configuration, ITaskExecutionArgs args, ISuspendedTask resumedTaskIn)
		{
			// Check the parameters
			Guard.VerifyArgumentNotNull(sessionIn, nameof(sessionIn), null);
			Guard.VerifyArgumentNotNull(content, nameof(content), null);
			Guard.VerifyArgumentNotNull(configuration, nameof(configuration), null);
			Guard.VerifyArgumentNotNull(args, nameof(args), null);
			Guard.VerifyArgumentNotNull(resumedTaskIn, nameof(resumedTaskIn), null);

			var session = (Session)sessionIn;
			var document = (Document)_taskExecutionUtils.WorkItems.GetWorkItemAs<IDocument>(content);
			var resumedTask = (CreateAgendaItemSuspendedTask)resumedTaskIn;

			var createdConfig = new Configuration(session, configuration.TaskConfiguration, args.WorkflowTrace, _taskExecutionUtils, _propertyBagService);
			var result = ExecutionResult.None;
			var propBag = _taskExecutionUtils.PropertyBags.GetPropertyBag(args.Session, configuration.PropertyBagType, content, args);

			// if response was yes (create the new one), create the new Agenda Item.
			if (resumedTask.Result == SuspendedTaskResult.Yes)
			{
				var agItem = new amagendaitem
				{
					agendaitemnum = 0,
					agendaitemtypenum = resumedTask.AgendaItemTypeID,
					ammeetingtypenum = resumedTask.MeetingTypeID,
					usergroupnum = createdConfig.GetOwnerGroupID(session, resumedTask.MeetingTypeID),
					agendatitle = resumedTask.AgendaTitle,
					closedsession = resumedTask.ClosedSession,
					status = resumedTask.Status,
					submitter = resumedTask.Submitter,
					tgttmeetingnum = resumedTask.TargetMeeting,
					amnumber = resumedTask.AMNumber,
					amminutes = resumedTask.Minutes
				};

				// closed session flag from attachment
				if (createdConfig.Mappings.ContainsKey(((long)enumAgendaItemCol.AgItemClosedSessionFlag).ToString()))
				{
					var closedSession = false;
					if (createdConfig.GetFlagValueFromMapItem(propBag, document, createdConfig.Mappings[((long)enumAgendaItemCol.AgItemClosedSessionFlag).ToString()], out closedSession))
					{
						agItem.flags = FlagUtility.SetFlag(agItem.flags, AMAgendaItemFlags.AM_AgendaItemClosedSession, closedSession);
					}
				}

				agItem.eformnum = document.ID;

				var wfda = new WFDataAccess(session.DataSourceName);
				wfda.InsertAgendaItem(agItem);
				Configuration.LinkAgendaItemToUnityForm(wfda, agItem);

				createdConfig.GetFormFieldsOrder(wfda, agItem.agendaitemtypenum);
				createdConfig.LoadAdHocFields(agItem.agendaitemtypenum);

				createdConfig.UpdateAgendaItemTexts(propBag, wfda, document, agItem.agendaitemnum);

				createdConfig.AttachRelatedDocuments(propBag, wfda, document, agItem.agendaitemnum, configuration, args);

				createdConfig.SetAgendaItemProperty(propBag, agItem.agendaitemnum);

				raiseEntityEvent(session, agItem.agendaitemnum, EventManager.EntityEventType.Create);

				// update LastExecutionStatus to success
				args.LastExecutionStatus = LastExecutionStatus.Success;
				return result;

			}
			// Set closed fail status 
			args.LastExecutionStatus = LastExecutionStatus.Failure;

			createdConfig.SetAgendaItemProperty(propBag, -1);

			return result;
		}

		private static void raiseEntityEvent(Session session, long agendaItemID, EventManager.EntityEventType eventType)
		{
			var item = Meldanix.Entity.TypeRepository.GetRepository(session.DataSourceName)
								   .GetItem(session, "amagendaitem", agendaItemID);

			var properties = new EventManager.EntityEventProperties { EntityItem = item };
			EventManager.OnEntityEvent(session, eventType, properties);
		}

		private void SetUnityFormFields(
			Session session, 
			Configuration taskConfig, 
			IPropertyBag propBag, 
			Document document,
			FormInstance instance,
			AgendaItemUnityFormDataAdapter dataAdapter, 
			long meetingTypeId,
			long agendaItemTypeId)
		{
			var module = new Module(session);

			foreach (var formField in instance.Form.Fields)
			{
				// Source 6 marks fields bound to agenda item columns. Other mapped fields are
				// filled from their own mapping.
				if (formField.FieldSource == 6)
				{
					// Retrieve the form field description from its name
					if (taskConfig.Mappings.ContainsKey(formField.ID))
					{
						var type = AgendaFormsUtility.GetAgendaItemFormFieldTypeFromFieldSourceParameter(formField.FieldSourceParameter);
						if (type == AgendaItemFormFieldType.ShortName)
						{
							// Set short title
							SetUnityFieldShortTitle(taskConfig, propBag, document, instance, formField);
						}

						// This is "if" rather than "else if", so a short-name field is set and
						// then still checked against the types below.
						if (type == AgendaItemFormFieldType.LongName)
						{
							// Set long title
							SetUnityFieldLongTitle(taskConfig, propBag, document, instance, formField);
						}
						else if (type == AgendaItemFormFieldType.MeetingType)
						{
							// Set the meeting type field (from the above get)
							SetUnityFieldMeetingType(instance, meetingTypeId, module, formField);
						}
						else if (type == AgendaItemFormFieldType.AgendaItemType)
						{
							// Set the agenda item type field (from the above get)
							SetUnityFieldAgendaItemType(instance, agendaItemTypeId, module, formField);
						}
						else if (type == AgendaItemFormFieldType.OwnerGroup)
						{
							// Set the owner group field (from the above get)
							SetUnityFieldOwnerGroup(taskConfig, propBag, document, instance, dataAdapter, meetingTypeId, module, formField);
						}
						else if (type == AgendaItemFormFieldType.TargetMeeting)
						{
							SetUnityFieldTargetMeeting(session, taskConfig, propBag, document, instance, dataAdapter, formField);
						}
					}
				}
				else if (taskConfig.Mappings.ContainsKey(formField.ID))
				{
					// Retrieve agenda item descriptions from their ad hoc field
					SetUnityFieldNonAgendaField(taskConfig, propBag, document, instance, formField);
				}
			}
		}

		private void SetUnityFieldNonAgendaField(
			Configuration taskConfig, 
			IPropertyBag propBag, 
			Document document, 
			FormInstance instance, 
			FormField formField)
		{
			var value = taskConfig.GetStringValueFromMappingItem(propBag, document, taskConfig.Mappings[formField.ID]);
			var fieldValue = formField.CreateValue();

			if(fieldValue.TrySetNormalizedValue(value, ValueFormat.UnityFormStorageFormat) == SetValueResult.Success)
			{
				instance.SetFieldValue(formField, fieldValue);
			}
			else
			{
				throw new InvalidOperationException("Failed to set form field " + formField.ID);
			}
		}

		private void SetUnityFieldTargetMeeting(
			Session session, 
			Configuration taskConfig, 
			IPropertyBag propBag, 
			Document document,
			FormInstance instance, 
			AgendaItemUnityFormDataAdapter dataAdapter, 
			FormField fld)
		{
			var targetMeetingId = taskConfig.GetIDFromMappingItem(propBag, document, taskConfig.Mappings[fld.ID], "Target Meeting", false);
			// The target meeting's name is looked up through its meeting type. An empty name
			// throws instead of leaving the field blank.
			var targetMeetingTypeId = Meeting.GetMeetingTypeId(session, targetMeetingId);
			var targetMeeting = dataAdapter.GetTargetMeetingNameFromId(targetMeetingId, targetMeetingTypeId);

			if (StringUtils.IsNotNullOrEmpty(targetMeeting))
			{
				var fieldValue = fld.CreateValue();

				if (fieldValue.TrySetNormalizedValue(targetMeeting, ValueFormat.UnityFormStorageFormat) == SetValueResult.Success)
				{
					instance.SetFieldValue(fld, fieldValue);
				}
				else
				{
					throw new InvalidOperationException("Failed to set form field " + fld.ID);
				}
			}
			else
			{
				throw new InvalidOperationException("Failed to set form field " + fld.ID + ". Could not find Target Meeting.");
			}
		}

		private void SetUnityFieldOwnerGroup(
			Configuration taskConfig, 
			IPropertyBag propBag, 
			Document document, 
			FormInstance instance, 
			AgendaItemUnityFormDataAdapter dataAdapter,
			long meetingTypeId, 
			Module module, 
			FormField fld)
		{
			// Get the owner group id and userOwnerGroups for this meeting type from the map.
			var ownerGroupId = taskConfig.GetIDFromMappingItem(propBag, document, taskConfig.Mappings[fld.ID], "Owner Group Key", false);

			if (ownerGroupId < 0)
			{
				throw new InvalidOperationException("Owner group was set to an invalid value for field " + fld.ID);
			}

			// Find the next available user group from the meeting based on the owner group id.
			var ownermeettype = string.Empty;

			// An owner group that is not offered for the meeting type falls back to the default
			// group 0.
			var userOwnerGroups = module.GetUserOwnerGroupsForMeetingType(meetingTypeId, 0)
															.Where(x => x.ID == ownerGroupId);

			if (userOwnerGroups.Any())
			{
				var userOwnerGroup = userOwnerGroups.First();
				ownermeettype = dataAdapter.GetOwnershipGroupNameById(userOwnerGroup.ID);
			}

			// If we haven't found a user owner group for the meeting then use the default owner group (0).
			if (ownermeettype.IsNullOrEmpty())
			{
				ownermeettype = dataAdapter.GetOwnershipGroupNameById(0);
			}

			var fieldValue = fld.CreateValue();

			if (fieldValue.TrySetNormalizedValue(ownermeettype, ValueFormat.UnityFormStorageFormat) == SetValueResult.Success)
			{
				instance.SetFieldValue(fld, fieldValue);
			}
			else
			{
				throw new InvalidOperationException("Failed to set form field " + fld.ID);
			}
		}
		
		private void SetUnityFieldAgendaItemType(FormInstance instance, long agendaItemTypeId, Module module, FormField formField)
		{
			var agendaItemType = module.ObData.GetAgendaItemType(agendaItemTypeId);
			var fieldValue = formField.CreateValue();

			if(fieldValue.TrySetNormalizedValue(agendaItemType.AgendaItemTypeName, ValueFormat.UnityFormStorageFormat) == SetValueResult.Success)
			{
				instance.SetFieldValue(formField, fieldValue);
			}
			else
			{
				throw new InvalidOperationException("Failed to set form field " + formField.ID);
			}
		}

		private void SetUnityFieldMeetingType(FormInstance instance, long meetingTypeId, Module module, FormField formField)
		{
			var meetingType = module.ObData.GetMeetingType(meetingTypeId);
			var fieldValue = formField.CreateValue();

			if (fieldValue.TrySetNormalizedValue(meetingType.Name, ValueFormat.UnityFormStorageFormat) == SetValueResult.Success)
			{
				instance.SetFieldValue(formField, fieldValue);
			}
			else
			{
				throw new InvalidOperationException("Failed to set form field " + formField.ID);
			}
		}

		private void SetUnityFieldLongTitle(Configuration taskConfig, IPropertyBag propBag, Document document, FormInstance instance, FormField formField)
		{
			var value = taskConfig.GetStringValueFromMappingItem(propBag, document, taskConfig.Mappings[formField.ID]);
			var fieldValue = formField.CreateValue();

			if (fieldValue.TrySetNormalizedValue(value, ValueFormat.UnityFormStorageFormat) == SetValueResult.Success)
			{
				instance.SetFieldValue(formField, fieldValue);
			}
			else
			{
				throw new InvalidOperationException("Failed to set form field " + formField.ID);
			}
		}

		private void SetUnityFieldShortTitle(Configuration taskConfig, IPropertyBag propBag, Document document, FormInstance instance, FormField formField)
		{
			var value = taskConfig.GetStringValueFromMappingItem(propBag, document, taskConfig.Mappings[formField.ID]);
			var fieldValue = formField.CreateValue();

			if (fieldValue.TrySetNormalizedValue(value, ValueFormat.UnityFormStorageFormat) == SetValueResult.Success)
			{
				instance.SetFieldValue(formField, fieldValue);
			}
			else
			{
				throw new InvalidOperationException("Failed to set form field " + formField.ID);
			}
		}

		public KeywordType GetKeywordForSorting(Session session, CreateOrUpdateAgendaItemConfiguration configuration)
		{
			KeywordType keywordType = null;
			ItemID keywordTypeItemId;
			long keywordTypeId = 0;
			if (configuration.TaskConfiguration.TryGetValue("ItemOrderKeyType", out keywordTypeItemId))
			{
				keywordTypeId = keywordTypeItemId.DatabaseID;
			}

			if (keywordTypeId != 0)
			{
				keywordType = KeywordType.FromID(session.DataSourceName, keywordTypeId);
			}
			return keywordType;
		}

		public long? GetSequenceKeywordValue(KeywordType keywordType, Document document)
		{
			long? keywordValue = null;
			if (keywordType != null && (keywordType.DataType == KeywordDataType.NumericWhole ||
										keywordType.DataType == KeywordDataType.Currency)) 
			{
				Meldanix.Common.Core.Keywords.Keyword retrievedKeyword;
				if (document.TryGetFirstKeyword(keywordType, out retrievedKeyword))
				{
					// The keyword text is parsed as a whole number. Text that does not parse
					// throws.
					keywordValue = Convert.ToInt64(((Keyword)retrievedKeyword).GetLocalizedString());
				}
			}
			return keywordValue;
		}

		private IOrderedEnumerable<amagendaitemxid> SortAttachments(Session session, KeywordType keywordType, List<amagendaitemxid> attachments, bool reserveFirstSlot)
		{
			// Attachments with no sequence keyword get placeholder values starting at
			// long.MinValue and rising by one, so they keep their list order among themselves.
			// Example: three such attachments get MinValue, MinValue+1 and MinValue+2.
			var docMissingKeyword = long.MinValue;

			// For any documents not having keyword value, assign them negative numbers
			// during initial loop, largest possible negative are assigned first and increase toward zero
			foreach (var attachment in attachments)
			{
				var attachmentDoc = Document.FromID(session, attachment.itemnum);
				var keywordValue = GetSequenceKeywordValue(keywordType, attachmentDoc);
				
				if (keywordValue != null)
				{
					attachment.seqnum = keywordValue.Value;
				}
				else
				{
					attachment.seqnum = docMissingKeyword;
					docMissingKeyword++;
				}
			}

			// find max value
			var maxKnownValue = attachments.Max(x => x.seqnum);

			// for negative numbers add max value and sort them
			foreach (var item in attachments.Where(x => x.seqnum < 0).OrderBy(x => x.seqnum))
			{
				maxKnownValue++;
				item.seqnum = maxKnownValue;
			}

			// OrderBy is deferred, so each enumeration re-sorts on the seqnum values current at
			// that moment. The loop below changes seqnum while it walks this sequence.
			var sortedAttahcments = attachments.OrderBy(x => x.seqnum);

			// if there are multiple attachemnt in agenda (non unity style) and 
			// attachments 0 slot is taken, modify other items to start with 1
			if(reserveFirstSlot && sortedAttahcments.First().seqnum == 0)
			{
				// The original document sits at seqnum 0 and sorts first, because a stable sort
				// keeps list order and it was added first. Bumping it would also bump the item
				// after it.
				long lastSequence = 0;
				foreach (var item in sortedAttahcments)
				{
					if (item.seqnum != lastSequence)
					{
						break;
					}
					item.seqnum++;
					lastSequence = item.seqnum;
				}
			}
			return sortedAttahcments;
		}

		#region Processing Closed Session Flag
		private bool MarkAttachmentClosedSession(IPropertyBag propBag, Configuration taskConfig, Document document)
		{
			bool rtnValue = false;

			// evaluate concern for empty mappings for closed session.
			if (taskConfig.Mappings.ContainsKey(((long)enumAgendaItemCol.AttachmentClosedSessionFlag).ToString()))
			{
				var mapItem = taskConfig.Mappings[((long)enumAgendaItemCol.AttachmentClosedSessionFlag).ToString()];
				if (mapItem.MapToWhat == enumMapTo.DocumentType)
				{
					var documentTypeId = taskConfig.GetDocumentTypeID(propBag, document, mapItem);

					if (documentTypeId > 0)
					{
						rtnValue = document.DocumentType.ID == documentTypeId;
					}
				}
				else
				{
					taskConfig.GetFlagValueFromMapItem(propBag, document, taskConfig.Mappings[((long)enumAgendaItemCol.AttachmentClosedSessionFlag).ToString()], out rtnValue);
				}
			}

			return rtnValue;
		}
		#endregion

		private void SetUnityFormAttachments(
			IPropertyBag propBag, 
			Configuration taskConfig, 
			CreateOrUpdateAgendaItemConfiguration configuration,
			Document workItemDoc, 
			long agendaItemNum, 
			Session session, 
			IEnumerable<amagendaitemxid> relatedDocuments,
			IWorkflowTrace workflowTrace)
		{
			// If we are attaching the original or if we have attachments then we need to sort the attachments so they are attached in the correct order.
			if (taskConfig.AttachOriginal || taskConfig.ShouldAttachRelatedDocuments(configuration))
			{
				var keywordType = GetKeywordForSorting(session, configuration);

				var sortedAttachmentList = GetUnityAttachmentList(
					propBag, taskConfig, workItemDoc, agendaItemNum, session, relatedDocuments, keywordType);

				if (sortedAttachmentList != null)
				{
					var module = new Module(session, workflowTrace);

					foreach (var attachment in sortedAttachmentList)
					{
						var attachDoc = Document.FromID(session, attachment.itemnum);
						module.AttachSupportingDocumentForCreateOrUpdateUnityAgendaItem(agendaItemNum, attachDoc, false);

						module.SetSupportingDocumentFlags(attachment.agendaitemnum, attachment.itemnum, attachment.flags);
					}
				}
			}
		}

		private IOrderedEnumerable<amagendaitemxid> GetUnityAttachmentList(
			IPropertyBag propBag, 
			Configuration taskConfig, 
			Document workItemDoc, 
			long agendaItemNum, 
			Session session, 
			IEnumerable<amagendaitemxid> relatedDocuments, 
			KeywordType keywordType)
		{
			var attachments = new List<amagendaitemxid>();
			var originalDocMissingSeqKeyword = false;
			amagendaitemxid amXid = null;
			var seqNum = GetSequenceKeywordValue(keywordType, workItemDoc);

			// If we have decided to attach the original document, add it to the list of documents to attach.
			if (taskConfig.AttachOriginal)
			{
				amXid = new amagendaitemxid();
				amXid.agendaitemnum = agendaItemNum;
				amXid.aidoctypeenum = 0;
				amXid.itemnum = workItemDoc.ID;
				amXid.seqnum = 0;
				// the document itself has higher priority and should be attached first if there is no key value or keyword is 0
				// if keyword is present and has value above 0, it should be first in the list
				if (seqNum == null)
				{
					originalDocMissingSeqKeyword = true;
					attachments.Add(amXid);
				}
				else
					attachments.Add(amXid);
			}

			// If we found related documents, add them to the list.
			if (relatedDocuments != null)
			{
				attachments.AddRange(relatedDocuments);
			}

			if (attachments.Any())
			{
				// Set addition attachment settings.
				SetAttachmentFlags(propBag, taskConfig, session, attachments);

				// Sort the attachments on sequence keyword value.
				return SortAttachments(session, keywordType, attachments, originalDocMissingSeqKeyword);
			}

			return null;
		}

		private void SetAttachmentFlags(IPropertyBag propBag, Configuration taskConfig, Session session, List<amagendaitemxid> attachments)
		{
			foreach (var attachment in attachments)
			{
				var attachmentDoc = Document.FromID(session, attachment.itemnum);
				var closedSesFlag = MarkAttachmentClosedSession(propBag, taskConfig, attachmentDoc);
				attachment.flags = FlagUtility.SetFlag(attachment.flags, AMAgendaItemFlags.AM_AgendaItemClosedSession, closedSesFlag);

				// Marking the attachment as being confidential.
				var confidential = MarkAttachmentConfidential(propBag, taskConfig, attachmentDoc);
				attachment.flags = FlagUtility.SetFlag(attachment.flags, AMAgendaItemFlags.AM_AttachmentConfidential, confidential);
			}
		}

		private bool MarkAttachmentConfidential(IPropertyBag propBag, Configuration taskConfig, Document attachDoc)
		{
			bool isAttachmentConfidential = false;

			// evaluate concern for empty mappings for confidential attachment.
			if (taskConfig.Mappings.ContainsKey(((long)enumAgendaItemCol.ConfidentialAttachment).ToString()))
			{
				var mapItem = taskConfig.Mappings[((long)enumAgendaItemCol.ConfidentialAttachment).ToString()];
				if (mapItem.MapToWhat == enumMapTo.DocumentType)
				{
					var documentTypeId = taskConfig.GetDocumentTypeID(propBag, attachDoc, mapItem);

					if (documentTypeId > 0)
					{
						isAttachmentConfidential = attachDoc.DocumentType.ID == documentTypeId;
					}
				}
				else
				{
					taskConfig.GetFlagValueFromMapItem(propBag, attachDoc,
						taskConfig.Mappings[((long)enumAgendaItemCol.ConfidentialAttachment).ToString()], out isAttachmentConfidential);
				}
			}

			return isAttachmentConfidential;
		}

		/// <summary>
		/// Creates a Unity Form to store the passed in attributes and 
		/// attaches all supporting documents for the agenda item contained in the configuration.
		/// </summary>
		/// <returns>The document ID of the stored form.</returns>
		private long CreateUnityFormWithAttachments(
			Session session,
			long meetingTypeId,
			long agendaItemTypeId,
			Configuration taskConfig, 
			CreateOrUpdateAgendaItemConfiguration configuration,
			Document originatingDocument,
			IPropertyBag propBag,
			ITaskExecutionArgs args)
		{
			// Get the unity form adapter
			var dataAdapter = new AgendaItemUnityFormDataAdapter(
				session,
				taskConfig.UnityForm,
				originatingDocument.KeywordRecords,
				new DocumentStorageProperties(), 
				false);

			StoreFormResult storeFormResult;

			// Create and populate the form instance
			using (var instance = FormInstance.CreateInstance(taskConfig.UnityForm, dataAdapter))
			{
				SetUnityFormFields(session, taskConfig, propBag, originatingDocument, instance, dataAdapter, meetingTypeId, agendaItemTypeId);

				// Save the form and get the document ID (form ID)
				storeFormResult = instance.Save(
					false,
					dataAdapter,
					taskConfig.FormTemplateRepository, null);

				if (storeFormResult.Success)
				{
					var module = new AgendaUnityFormsModule(session);

					// Retrieve the agenda item by doc ID of the form
					var agendaItem = module.GetAgendaItemByUnityFormDocumentId(storeFormResult.NewDocumentID);

					// Now that we have the agenda item ID, get the related documents from Task Config
					var relatedDocuments = taskConfig.GetRelatedDocumentsForUnity(originatingDocument, agendaItem.ID, configuration, args);

					// Attach the related documents
					SetUnityFormAttachments(propBag, taskConfig, configuration, originatingDocument, agendaItem.ID, session, relatedDocuments, args.WorkflowTrace);
				}
				else
				{
					throw new InvalidOperationException("Failed to save form instance");
				}
			}

			return storeFormResult.NewDocumentID;
		}
		#endregion ExecutionBase Members

		/// <summary>
		/// Helper class
		/// </summary>
		private class Configuration
		{
			private readonly Session _session;

			private readonly ITaskConfiguration _config;
			private readonly IWorkflowTrace _trace;
			private readonly ITaskExecutionUtils _taskExecutionUtils;
			private readonly IPropertyBagService _propertyBagService;
			private Dictionary<string, MappingItem> _mappings;
			private Dictionary<long, MappingItem> _adHocFields;

			private KeywordType _keyTypeToStoreAgItemID;
			private DataObjectList<amagendatexttype> _allTextTypes;
			private Dictionary<long, long> _formFieldsOrder;

			private FormTemplateRepository _formTemplateRepository;
			private UnityForm _unityForm;

			public Configuration(Session session, ITaskConfiguration config, IWorkflowTrace trace, ITaskExecutionUtils taskExecutionUtils, IPropertyBagService propertyBagService)
			{
				_session = session;
				_config = config;
				_trace = trace;
				_taskExecutionUtils = taskExecutionUtils;
				_propertyBagService = propertyBagService;
			}
			#region Properties

			public Dictionary<string, MappingItem> Mappings
			{
				get
				{
					if (_mappings == null)
					{
						LoadMappings(_session);
					}
					return _mappings;
				}
			}

			public Dictionary<long, MappingItem> AdHocFields => _adHocFields;

			public KeywordType KeyTypeToStoreAgendaItemID
			{
				get
				{
					if (_keyTypeToStoreAgItemID == null)
					{
						long keyTypeID = 0;

						if (_config.TryGetValue("StoreAgendaItemKeyType", out ItemID taskKeyTypeId))
						{
							keyTypeID = taskKeyTypeId.DatabaseID;
						}

						if (keyTypeID != 0)
						{
							_keyTypeToStoreAgItemID = KeywordType.FromID(_session.DataSourceName, keyTypeID);

							// Only whole-number or currency keyword types can hold the numeric
							// agenda item id. Any other type is dropped, and the property stays
							// null, so it is looked up again on the next read.
							if (_keyTypeToStoreAgItemID.DataType != KeywordDataType.NumericWhole &&
								 _keyTypeToStoreAgItemID.DataType != KeywordDataType.Currency)
							{
								_keyTypeToStoreAgItemID = null;
							}
						}
					}

					return _keyTypeToStoreAgItemID;
				}
			}

			public string PropToStoreAgendaItemID
			{
				get
				{
					var ret = string.Empty;

					_config.TryGetValue("StoreAgendaItemProp", out ret);

					return ret;
				}
			}

			public AMFormTypeEnum FormTypeForAgendaItem
			{
				get
				{
					var ret = AMFormTypeEnum.LegacyForm;

					var temp = string.Empty;

					if (_config.TryGetValue("AgendaFormType", out temp))
					{
						// An unparsable value leaves the LegacyForm default, so any setting other
						// than a valid UnityForm runs the legacy path.
						if (Enum<AMFormTypeEnum>.TryParse(temp, out var parsed)) ret = parsed;
					}

					return ret;
				}
			}

			public long FormId
			{
				get
				{
					long ret = 0;
					string temp;
					// The form id may be stored as an item id or as a numeric string. The item id
					// is tried first, and 0 means not configured.
					if (_config.TryGetValue("AgendaFormId", out IItemID itemId))
					{
						ret = itemId.ID;
					}
					else if (_config.TryGetValue("AgendaFormId", out temp))
					{
						long.TryParse(temp, out ret);
					}
					return ret;
				}
			}

			public bool AttachOriginal
			{
				get
				{
					var ret = false;

					var temp = string.Empty;

					if (_config.TryGetValue("AttachOriginalDocument", out temp))
					{
						bool.TryParse(temp, out ret);
					}

					return ret;
				}
			}

			public FormTemplateRepository FormTemplateRepository
			{
				get
				{
					if (_formTemplateRepository == null)
					{
						_formTemplateRepository = new FormTemplateRepository(_session);
					}

					return _formTemplateRepository;
				}
			}

			public UnityForm UnityForm
			{
				get
				{
					if (_unityForm == null)
					{
						_unityForm = FormTemplateRepository.GetFormTemplateByID(FormId);
					}

					return _unityForm;
				}
			}

			#endregion Properties

			#region Implementation

			public long GetIDFromMappingItem(
				IPropertyBag propBag,
				IWorkItem doc, 
				MappingItem mItem,
				string type,
				bool nullIsOK)
			{
				// if we didn't find the mapping item, throw an exception
				if (mItem == null)
				{
					if (nullIsOK)
					{
						return 0;
					}

					throw new TaskTypeConfigurationException("{0} is not set", type);
				}

					var str = GetStringValueFromMappingItem(propBag, doc, mItem);

					long id = -1;
					// Returns -1 for any value that is not an integer, including an empty string.
					// Callers treat a negative result as invalid.
					if (long.TryParse(str, out id))
					{
						return id;
					}

					return -1;
			}

			public long GetAgendaItemTypeID(
				IPropertyBag propBag, 
				WFDataAccess dataAccess, 
				IWorkItem doc, 
				MappingItem mItem)
			{
				if (mItem == null)
				{
					throw new TaskTypeConfigurationException("Agenda Item Type is not set");
				}

				long retval = -1;
				var str = GetStringValueFromMappingItem(propBag, doc, mItem);

				// since it might be the primary key, check that first
				if (long.TryParse(str, out retval))
				{
					if (dataAccess.GetAgendaItemTypeByID(retval) == null)
					{
						return -1;
					}

					return retval;
				}

				// no, we have it by name, so find it
				var amagendaitemtype = dataAccess.GetAgendaItemTypeByName(str);
				if (amagendaitemtype != null)
				{
					retval = amagendaitemtype.agendaitemtypenum;
				}
				else
				{
					retval = -1;
				}

				return retval;
			}

			public long GetMeetingTypeID(
				IPropertyBag propBag, 
				WFDataAccess dataAccess, 
				IWorkItem doc, 
				MappingItem mItem)
			{
				if (mItem == null)
				{
					throw new TaskTypeConfigurationException("Meeting Type is not set");
				}

				long retval = -1;
				var str = GetStringValueFromMappingItem(propBag, doc, mItem);

				// since it might be the primary key, check that first
				if (long.TryParse(str, out retval))
				{
					if (dataAccess.GetMeetingTypeByID(retval) == null)
					{
						// doesn't exist, fail
						return -1;
					}
				}
				else
				{
					// no, we have it by name, so find it
					var ammeetingtype = dataAccess.GetMeetingTypeByName(str);
					if (ammeetingtype != null)
					{
						retval = ammeetingtype.ammeetingtypenum;
					}
					else
					{
						retval = -1;
					}
				}

				return retval;
			}

			public long GetDocumentTypeID(IPropertyBag propBag, IWorkItem doc, MappingItem mItem)
			{
				if (mItem == null)
				{
					throw new TaskTypeConfigurationException("Document Type is not set");
				}

				long docTypeId = -1;
				var serverValue = GetStringValueFromMappingItem(propBag, doc, mItem);

				if (long.TryParse(serverValue, out docTypeId))
				{
					if (DocumentType.GetDocumentTypes(_session).Where(d => d.ID == docTypeId).Any())
					{
						return docTypeId;
					}
					return -1;
				}
				
				// A non-numeric value yields -1. Callers only compare the type when the result is
				// greater than zero.
				return docTypeId;
			}

			public bool AgendaItemTypeAssignedToMeetingType(WFDataAccess dataAccess, long agendaIType,
				long meetingType)
			{
				return dataAccess.GetAMMeetTypexIt(agendaIType, meetingType) != null;
			}

			public string GetStringValueFromMappingItem(
				IPropertyBag propBag, 
				IWorkItem content, 
				MappingItem mItem)
			{
				var retval = string.Empty;
				if (mItem == null)
				{
					return retval;
				}

				switch (mItem.MapToWhat)
				{
					case enumMapTo.KeywordType:
						var keywordType = KeywordType.FromID(_session.DataSourceName, mItem.Num);
						// The keyword type must be assigned to the work item. A keyword type with
						// no value gives an empty string, and more than one value throws.
						if (keywordType == null || !((IWorkItemWithKeywords)content).KeywordTypes.Contains(keywordType))
						{
							throw new TaskTypeConfigurationException("Keyword type # {0} is invalid or is not assigned to the document", mItem.Num);
						}

						var ct = 0;
						foreach (Keyword keyword in ((IWorkItemWithKeywords)content).GetKeywordsOfType(keywordType))
						{
							ct++;
							if (ct > 1)
							{
								throw new TaskTypeConfigurationException("There are more than one keywords of type '{0}' ", keywordType.Name);
							}
							retval = keyword.GetLocalizedString();
						}
						break;

					case enumMapTo.Const:
					case enumMapTo.DocumentType:
						// For a constant or a document type mapping, the configured value itself
						// is the result.
						retval = mItem.Name;
						break;

					case enumMapTo.Property:
						if (propBag.TryGetValue(mItem.Name, out object propValue))
						{
							retval = propValue.ToString();
						}
						else
						{
							throw new TaskTypeConfigurationException("Property '{0}' was not set", mItem.Name);
						}
						break;

					case enumMapTo.Field:
						// First, ensure the doc is an e-form
						var doc = content as Document;
						if (doc == null)
						{
							throw new InvalidOperationException(
								$"Work Item {content.IdentificationStringShort} is not a document");
						}

						// check that the field name was specified
						if (mItem.Name.Length == 0)
						{
							throw new TaskTypeConfigurationException(
								"E-Form field name was not configured");
						}

						// Second, load the appropriate e-form field and return its value

						// if the document is not an eform, the page's DisplayTypeID won't be eform.
						var isEform = false;
						using (_session.Security.OverrideDocumentTypePrivilegeChecks(new List<DocumentPrivilege> {DocumentPrivilege.Read, DocumentPrivilege.ViewFormVersions}))
						{
							// The document counts as an e-form only if its first page of the
							// latest default rendition displays as a Unity Form. Reads run with
							// overridden read privileges so the task can inspect it whatever the
							// user's rights.
							if (doc.DefaultRenditionOfLatestRevision.Pages.Count > 0 &&
								doc.DefaultRenditionOfLatestRevision.Pages[0].DisplayTypeID == DisplayType.UnityForm)
							{
								isEform = true;
							}
						}

						if (!isEform)
						{
							_trace.Write("Document is not an e-form");
							throw new TaskTypeConfigurationException("Document is not an e-form");
						}

						var retrieval = Meldanix.Core.PlatterManagement.Factory.GetRetrieval(_session);

						string eformStr;

						using (_session.Security.OverrideDocumentTypePrivilegeChecks(new List<DocumentPrivilege>() { DocumentPrivilege.Read, DocumentPrivilege.ViewFormVersions }))
						{
							using (var eform = retrieval.GetStream(doc.DefaultRenditionOfLatestRevision.Pages[0]))
							using (var sr = new System.IO.StreamReader(eform))
							{
								eformStr = sr.ReadToEnd();
							}
						}

						// The e-form stream is parsed as a URL-encoded query string, and the first
						// value of the named field is used.
						var nameValues = System.Web.HttpUtility.ParseQueryString(eformStr);
						var eformFieldValues = nameValues.GetValues(mItem.Name);

						if (eformFieldValues == null || eformFieldValues.Length == 0)
						{
							throw new TaskTypeConfigurationException("Document does not have the specified field '{0}'", mItem.Name);
						}

						retval = eformFieldValues[0];
						break;
				}

				return retval;
			}

			public bool GetFlagValueFromMapItem(IPropertyBag propBag, IWorkItem doc, MappingItem item, out bool flag)
			{
				flag = false;
				var success = true;
				var localizedBooleanTrue = Strings.GetString("STR_RC_TRUE");
				var localizedBooleanFalse = Strings.GetString("STR_RC_FALSE");

				var strVal = GetStringValueFromMappingItem(propBag, doc, item);
				// Localized true and false strings are compared case-insensitively. After that,
				// only the numbers 1 and 0 are accepted and anything else throws. An empty value
				// returns false, and flag is left false.
				if (string.Compare(strVal, localizedBooleanTrue, true, System.Globalization.CultureInfo.InvariantCulture) == 0)
				{
					flag = true;
				}
				else if (string.Compare(strVal, localizedBooleanFalse, true, System.Globalization.CultureInfo.InvariantCulture) == 0)
				{
					flag = false;
				}
				else if (strVal.IsNullOrEmpty())
				{
					success = false;
				}
				else
				{
					// Ok maybe it's numeric (?)
					long id = -1;
					if (long.TryParse(strVal, out id))
					{
						if (id == 1)
						{
							flag = true;
						}
						else if (id == 0)
						{
							flag = false;
						}
						else
						{
							throw new TaskTypeConfigurationException("The value of Agenda Item Closed Session flag is invalid ({0})",
								strVal);
						}
					}
					else
					{
						throw new TaskTypeConfigurationException("The value of Agenda Item Closed Session flag is invalid ({0})",
							strVal);
					}
				}

				return success;
			}

			public void LoadAdHocFields(long agItemTypeID)
			{
				var wfda = new WFDataAccess(_session.DataSourceName);

				var amagendatextTypes = wfda.GetTextTypesForAgItemType(agItemTypeID);

				if (_adHocFields == null)
				{
					_adHocFields = new Dictionary<long, MappingItem>();
				}
				else
				{
					_adHocFields.Clear();
				}

				foreach (var amagendatextType in amagendatextTypes)
				{
					// Get the property name based on the description text type number.
					var propertyKey = $"GetAdHocFieldFrom{amagendatextType.texttypenum}";

					// Get the value for the property name.
					long propType = 0;
					var propValue = string.Empty;
					long keyTypeId = 0;

					_config.TryGetValue(propertyKey, out propType);
					if (propType != 0)
					{
						ItemID temp;
						var mapType = (enumMapTo)propType;

						var keyTypeProp = $"AdHocFieldKeyTypeID{amagendatextType.texttypenum}";
						if (_config.TryGetValue(keyTypeProp, out temp))
						{
							keyTypeId = temp.DatabaseID;
						}

						var keyTypeValue = $"AdHocFieldValue{amagendatextType.texttypenum}";
						_config.TryGetValue(keyTypeValue, out propValue);

						// No value? invalid configuration
						if (mapType == enumMapTo.Invalid || (int)mapType > 4)
						{
							throw new TaskTypeConfigurationException("{0} is not configured", amagendatextType.agendatextdesc);
						}

						var item = new MappingItem(amagendatextType.texttypenum, mapType, keyTypeId, propValue);

						_adHocFields[amagendatextType.texttypenum] = item;
					}
					else if (amagendatextType.texttypenum == (long)AgendaTextType.Action ||
							 amagendatextType.texttypenum == (long)AgendaTextType.Description)
					{
						propertyKey = amagendatextType.texttypenum == (long)AgendaTextType.Description ? "GetDescriptionFrom" : "GetRecActionFrom";
						_config.TryGetValue(propertyKey, out propType);
						if (propType != 0)
						{
							var mapType = (enumMapTo)propType;
							var keyTypeProp = amagendatextType.texttypenum ==
											  (long)AgendaTextType.Description
									? "DescriptionKeyTypeID"
									: "RecActionKeyTypeID";
							if (_config.TryGetValue(keyTypeProp, out ItemID temp))
							{
								keyTypeId = temp.DatabaseID;
							}

							var valueProp = amagendatextType.texttypenum == (long)AgendaTextType.Description
								? "DescriptionValue"
								: "RecActionValue";

							_config.TryGetValue(valueProp, out propValue);

							// No value? invalid configuration
							if (mapType == enumMapTo.Invalid || (int)mapType > 4 ||
								(keyTypeId == 0 && propValue.IsNullOrEmpty()))
							{
								throw new TaskTypeConfigurationException("{0} is not configured", amagendatextType.agendatextdesc);
							}

							var item = new MappingItem(amagendatextType.texttypenum, mapType, keyTypeId, propValue);

							_adHocFields[amagendatextType.texttypenum] = item;
						}
					}
				}
			}

			private void LoadMappings(Session session)
			{
				if (_mappings == null)
				{
					_mappings = new Dictionary<string, MappingItem>();
				}
				else
				{
					_mappings.Clear();
				}

				if (FormTypeForAgendaItem == AMFormTypeEnum.UnityForm)
				{
					if (FormId > 0)
					{
						var formTemplateRepo = new FormTemplateRepository(session);

						var formTemplate = formTemplateRepo.GetFormTemplateByID(FormId);

						if (formTemplate == null)
						{
							throw new InvalidOperationException($"Failed to find form template with ID {FormId}");
						}

						foreach (var formField in formTemplate.Fields)
						{
							GetUnityProperties(
								AgendaFormsUtility.GetAgendaItemFormFieldTypeFromFieldSourceParameter(formField.FieldSourceParameter),
								formField.ID, 
								out string propGetFrom, 
								out string propKT, 
								out string propValue);

							if (formField.Required)
							{
								LoadRequiredUnityProperty(formField, propGetFrom, propKT, propValue, formField.ID);
							}
							else
							{
								LoadOptionalUnityProperty(formField, propGetFrom, propKT, propValue, formField.ID);
							}
						}

						// now the optional properties
						LoadOptionalPropertyForUnity(enumAgendaItemCol.Status, "GetStatusFrom", "StatusKeyTypeID", "StatusValue", "Status");

						LoadOptionalPropertyForUnity(enumAgendaItemCol.AttachmentClosedSessionFlag, "GetAttachmentClosedSessionFlagFrom",
							 "AttachmentClosedSessionFlagKeyTypeID", "AttachmentClosedSessionFlagValue", "Attachment Closed Session Flag");

						LoadOptionalPropertyForUnity(enumAgendaItemCol.ClosedSession, "GetClosedSessionFrom",
							 "ClosedSessionKeyTypeID", "ClosedSessionValue", "Closed Session");

						LoadOptionalPropertyForUnity(enumAgendaItemCol.ConfidentialAttachment, "GetConfidentialAttachmentFrom",
							 "AMConfidentialAttachmentKeyTypeID", "AMConfidentialAttachmentValue", "Confidential Attachment");
					}
				}
				else
				{
					// load the required properties
					LoadRequiredProperty(enumAgendaItemCol.ItemType, "GetAgendaItemTypeFrom",
										  "AgendaItemTypeKeyTypeID", "AgendaItemTypeValue", "Agenda Item Type");

					LoadRequiredProperty(enumAgendaItemCol.ItemID, "GetAgendaItemNumFrom",
										  "AgendaItemNumKeyTypeID", "AgendaItemNumValue", "Agenda Item Primary Key");

					LoadRequiredProperty(enumAgendaItemCol.MeetingType, "GetMeetingTypeFrom",
										  "MeetingTypeKeyTypeID", "MeetingTypeValue", "Meeting Type");

					LoadRequiredProperty(enumAgendaItemCol.ItemTitle, "GetItemTitleFrom",
										  "ItemTitleKeyTypeID", "ItemTitleValue", "Agenda Item Title");

					// now the optional properties
					LoadOptionalProperty(enumAgendaItemCol.ClosedSession, "GetClosedSessionFrom",
										  "ClosedSessionKeyTypeID", "ClosedSessionValue", "Closed Session");

					LoadOptionalProperty(enumAgendaItemCol.Minutes, "GetMinutesFrom",
										  "MinutesKeyTypeID", "MinutesValue", "Minutes");

					LoadOptionalProperty(enumAgendaItemCol.Status, "GetStatusFrom",
										  "StatusKeyTypeID", "StatusValue", "Status");

					LoadOptionalProperty(enumAgendaItemCol.Submitter, "GetSubmitterFrom",
										  "SubmitterKeyTypeID", "SubmitterValue", "Requestor");

					LoadOptionalProperty(enumAgendaItemCol.TargetMeeting, "GetTargetMeetingFrom",
										  "TargetMeetingKeyTypeID", "TargetMeetingValue", "Target Meeting");

					LoadOptionalProperty(enumAgendaItemCol.AMNumber, "GetAMNumberFrom",
										  "AMNumberKeyTypeID", "AMNumberValue", "AM Number");

					LoadOptionalProperty(enumAgendaItemCol.AgItemClosedSessionFlag, "GetAIClosedSessionFlagFrom",
										  "AIClosedSessionFlagKeyTypeID", "AIClosedSessionFlagValue", "Agenda Item Closed Session Flag");

					LoadOptionalProperty(enumAgendaItemCol.AttachmentClosedSessionFlag, "GetAttachmentClosedSessionFlagFrom",
										  "AttachmentClosedSessionFlagKeyTypeID", "AttachmentClosedSessionFlagValue", "Attachment Closed Session Flag");
				}
			}

			/// <summary>
			/// Gets the specific unity form fields based on the field source parameter enum.
			/// </summary>
			/// <param name="fieldSourceParam">The <see cref="AgendaItemFormFieldType"/> value stored in the field source parameter of the form field.</param>
			/// <param name="fieldKey">They key to use for the form template field.</param>
			/// <param name="propGetFrom">Outputs the string key for the property that indicates the task where to get the value from.</param>
			/// <param name="propKT">Outputs the string key for the property that gets the key type.</param>
			/// <param name="propValue">Outputs the string key for the property that gets the value. May be KT value, topic value, or template ID depending on source param.</param>
			public static void GetUnityProperties(AgendaItemFormFieldType fieldSourceParam, string fieldKey, out string propGetFrom, out string propKT, out string propValue)
			{
				if (fieldSourceParam == AgendaItemFormFieldType.AgendaItemType)
				{
					propGetFrom = "GetUnityAgendaItemTypeFrom";
					propKT = "UnityAgendaItemTypeKeyTypeID";
					propValue = "UnityAgendaItemTypeValue";
				}
				else if (fieldSourceParam == AgendaItemFormFieldType.MeetingType)
				{
					propGetFrom = "GetUnityMeetingTypeFrom";
					propKT = "UnityMeetingTypeKeyTypeID";
					propValue = "UnityMeetingTypeValue";
				}
				else if (fieldSourceParam == AgendaItemFormFieldType.OwnerGroup)
				{
					propGetFrom = "GetOwnerGroupFrom";
					propKT = "OwnerGroupKeyTypeID";
					propValue = "OwnerGroupValue";
				}
				else
				{
					propGetFrom = "GetUnityFieldFrom" + fieldKey;
					propKT = "UnityFieldKeyTypeID" + fieldKey;
					propValue = "UnityFieldValue" + fieldKey;
				}
			}

			private void LoadRequiredUnityProperty(FormField formField, string propGetFrom, string propKT, string propValue, string errorMsg)
			{
				// Try to get the getFrom - if not found, we fail as not configured.
				long propType = 0;

				_config.TryGetValue(propGetFrom, out propType);

				var mapType = (enumMapTo)propType;

				// Try to get the key type - if not found, account for empty value cases first.
				long keyTypeId = 0;

				if (_config.TryGetValue(propKT, out ItemID temp))
				{
					keyTypeId = temp.DatabaseID;
				}

				// Try to get the other value - if not found, we fail as not configured.
				var propertyValue = string.Empty;

				var type = AgendaFormsUtility.GetAgendaItemFormFieldTypeFromFieldSourceParameter(formField.FieldSourceParameter);
				if ((type == AgendaItemFormFieldType.AgendaItemType || type == AgendaItemFormFieldType.MeetingType
					|| type == AgendaItemFormFieldType.OwnerGroup) && mapType == enumMapTo.Const)
				{
					// For types we are passing in the database value - not the id - so convert to a string
					if (_config.TryGetValue(propValue, out temp))
					{
						propertyValue = temp.DatabaseID.ToString();
					}
				}
				else
				{
					_config.TryGetValue(propValue, out propertyValue);
				}

				// If the value wasn't found, or the type isn't one of the found types then fail due to mis-configuration.
				if (mapType == enumMapTo.Invalid || (int) mapType > 5 || (keyTypeId == 0 && propertyValue.IsNullOrEmpty()))
				{
					throw new TaskTypeConfigurationException("{0} is not configured", errorMsg);
				}

				var item = new MappingItem(formField, mapType, keyTypeId, propertyValue);
				_mappings[formField.ID] = item;
			}

			private void LoadOptionalUnityProperty(FormField formField,
				string propGetFrom, string propKT, string propValue, string errorMsg)
			{
				// Try to get the getFrom - if not found, we fail as not configured.
				_config.TryGetValue(propGetFrom, out long propType);

				// We don't do anything if no value is set
				if ((propType == 0) || (propType >= 5))
				{
					return;
				}

				// Try to get the key type - if not found, account for empty value cases first.
				long keyTypeId = 0;
				if (_config.TryGetValue(propKT, out ItemID temp))
				{
					keyTypeId = temp.DatabaseID;
				}

				// Try to get the other value - if not found, we fail as not configured.
				var propertyValue = string.Empty;

				var type = AgendaFormsUtility.GetAgendaItemFormFieldTypeFromFieldSourceParameter(formField.FieldSourceParameter);
				if ((type == AgendaItemFormFieldType.AgendaItemType || type == AgendaItemFormFieldType.MeetingType
					|| type == AgendaItemFormFieldType.OwnerGroup) && propType == 1)
				{
					// For types we are passing in the database value - not the id - so convert to a string
					if (_config.TryGetValue(propValue, out temp))
					{
						propertyValue = temp.DatabaseID.ToString();
					}
				}
				else
				{
					_config.TryGetValue(propValue, out propertyValue);
				}
				var item = new MappingItem(formField, (enumMapTo)propType, keyTypeId, propertyValue);
				_mappings[formField.ID] = item;
			}

			private void LoadRequiredProperty(enumAgendaItemCol col, 
				string propGetFrom, string propKT, string propValue, string errorMsg)
			{
				// Try to get the getFrom - if not found, we fail as not configured.
				long propType = 0;

				_config.TryGetValue(propGetFrom, out propType);
				var mapType = (enumMapTo)propType;

				// Try to get the key type - if not found, account for empty value cases first.
				long keyTypeId = 0;

				if (_config.TryGetValue(propKT, out ItemID temp))
				{
					keyTypeId = temp.DatabaseID;
				}

				// Try to get the other value - if not found, we fail as not configured.
				var propertyValue = "";
				if ((string.Compare("AgendaItemTypeValue", propValue) == 0 ||
					string.Compare("MeetingTypeValue", propValue) == 0) && mapType == enumMapTo.Const)
				{
					// For the Agenda Item and Meeting Types we are passing in the database value - not the id - so convert to a string
					if (_config.TryGetValue(propValue, out temp))
					{
						propertyValue = temp.DatabaseID.ToString();
					}
				}
				else
				{
					_config.TryGetValue(propValue, out propertyValue);
				}
				// No value? invalid configuration
				if (mapType == enumMapTo.Invalid || (int)mapType > 4 ||
					(keyTypeId == 0 && propertyValue.IsNullOrEmpty()))
				{
					throw new TaskTypeConfigurationException("{0} is not configured", errorMsg);
				}

				var item = new MappingItem(col, mapType, keyTypeId, propertyValue);
				_mappings[((long)col).ToString()] = item;
			}

			private void LoadOptionalProperty(enumAgendaItemCol col,
				string propGetFrom, string propKT, string propValue, string errorMsg)
			{
				// Try to get the getFrom - if not found, we fail as not configured.
				_config.TryGetValue(propGetFrom, out long propType);

				// We don't do anything if we couldn't find the getFrom mapping type
				if ((propType != 0) && (propType < (long)enumMapTo.DocumentType))
				{
					// Try to get the key type - if not found, account for empty value cases first.
					long keyTypeId = 0;

					if (_config.TryGetValue(propKT, out ItemID temp))
					{
						keyTypeId = temp.DatabaseID;
					}

					// Try to get the other value - if not found, we fail as not configured.
					_config.TryGetValue(propValue, out string propertyValue);
					var item = new MappingItem(col, (enumMapTo)propType, keyTypeId, propertyValue);
					_mappings[((long)col).ToString()] = item;
				}
			}

			private void LoadOptionalPropertyForUnity(enumAgendaItemCol col,
				string propGetFrom, string propKT, string propValue, string errorMsg)
			{
				// Try to get the getFrom - if not found, we fail as not configured.
				_config.TryGetValue(propGetFrom, out long propType);

				// We don't do anything if we couldn't find the getFrom mapping type
				if ((propType != 0) && (propType <= (long)enumMapTo.DocumentType))
				{
					// Try to get the key type - if not found, account for empty value cases first.
					long keyTypeId = 0;

					if (_config.TryGetValue(propKT, out ItemID temp))
					{
						keyTypeId = temp.DatabaseID;
					}

					// Try to get the other value - if not found, we fail as not configured.
					string propertyValue = string.Empty;

					if ((String.Compare(propGetFrom, "GetAttachmentClosedSessionFlagFrom", StringComparison.InvariantCulture) == 0 || String.Compare(propGetFrom, "GetConfidentialAttachmentFrom", StringComparison.InvariantCulture) == 0)
						&& propType == (long)enumMapTo.DocumentType)
					{
						// For the AttachmentClosedSessionFlag we are passing in the database value - not the id - so convert to a string
						if (_config.TryGetValue(propValue, out ItemID tempId))
						{
							propertyValue = tempId.DatabaseID.ToString();
						}
					}
					else
					{
						_config.TryGetValue(propValue, out propertyValue);
					}

					var item = new MappingItem(col, (enumMapTo)propType, keyTypeId, propertyValue);
					_mappings[((long)col).ToString()] = item;
				}
			}

			public bool ShouldAttachRelatedDocuments(CreateOrUpdateAgendaItemConfiguration configuration)
			{
				var shouldAttach = false;

				if (configuration.RelatedConfiguration != null)
				{
					var relatedDocumentConfiguration = configuration.RelatedConfiguration as IRelatedDocumentTaskConfiguration;
					if (relatedDocumentConfiguration != null)
					{
						// A related configuration of the known type attaches only when a relation
						// type is set. Any other non-null configuration always attaches.
						shouldAttach = relatedDocumentConfiguration.RelatedType != default;
					}
					else
					{
						shouldAttach = true;
					}
				}

				return shouldAttach;
			}

			/// <summary>
			/// Attaches the documents related to the work item to the given agenda item
			/// </summary>
			/// <param name="document"></param>
			/// <param name="configuration"></param>
			/// <param name="args"></param>
			public void AttachRelatedDocuments(
				IPropertyBag propBag,
				WFDataAccess dataAccess,
				IWorkItem document,
				long agItemID,
				CreateOrUpdateAgendaItemConfiguration configuration,
				ITaskExecutionArgs args)
			{
				// first see if the action should be performed
				if (ShouldAttachRelatedDocuments(configuration))
				{
					// First remove any assignments that the agenda item might already have.
					dataAccess.DeleteAMAgendaItemxIdForAgendaItem(agItemID);

					KeywordType keywordType = null;
					ItemID keywordTypeItemId;
					long keywordTypeId = 0;
					long keywordValue = 0;
					if (_config.TryGetValue("ItemOrderKeyType", out keywordTypeItemId))
					{
						keywordTypeId = keywordTypeItemId.DatabaseID;
					}

					if (keywordTypeId != 0)
					{
						keywordType = KeywordType.FromID(_session.DataSourceName, keywordTypeId);
					}

					IRelatedWorkItemResults results = null;
					try
					{
						results = _taskExecutionUtils.WorkItems.GetRelatedItems(
							_session,
							document,
							true, // Get the first level only
							args,
							configuration.RelatedConfiguration);

						var itemSortOrder = 0L;

						while (results.MoveNext())
						{
							var item = results.Current;

							var amXid = new amagendaitemxid();
							amXid.agendaitemnum = agItemID;
							amXid.itemnum = item.ID;

							if (keywordType != null)
							{
								if (keywordType.DataType == KeywordDataType.NumericWhole ||
								keywordType.DataType == KeywordDataType.Currency)
								{
									// With a numeric order keyword, documents that lack it get
									// sequence 0. Documents of any other keyword type get 1, 2,
									// 3... in result order.
									keywordValue = 0;

									IKeyword retrievedKeyword;
									if (((IWorkItemWithKeywords)item).TryGetFirstKeyword(keywordType, out retrievedKeyword))
									{
										keywordValue = Convert.ToInt64(((Keyword)retrievedKeyword).GetLocalizedString());
									}
								}
								else
								{
									// For any data type other then int, order is based on increment
									itemSortOrder++;
									keywordValue = itemSortOrder;
								}
							}
							else
							{
								// Use default incrementing value
								itemSortOrder++;
								keywordValue = itemSortOrder;
							}

							amXid.seqnum = keywordValue;

							bool isDocClosedSession = false;

							if (Mappings.ContainsKey(((long)enumAgendaItemCol.AttachmentClosedSessionFlag).ToString()))
							{
								isDocClosedSession = false;
								if (GetFlagValueFromMapItem(propBag, item, Mappings[((long)enumAgendaItemCol.AttachmentClosedSessionFlag).ToString()],
									out isDocClosedSession))
								{
									amXid.flags = FlagUtility.SetFlag(amXid.flags, AMAgendaItemFlags.AM_AgendaItemClosedSession, isDocClosedSession);
								}
							}

							dataAccess.InsertAMAgendaItemxID(amXid);
						}
					}
					finally
					{
						if (results != null)
						{
							results.Dispose();
						}
					}
				}
			}

			/// <summary>
			/// Gets the list of amagendaitemxid that matches what is found for the task configuration if the task config is valid.
			/// Note: The list returned does not have the key type sort order maintained because as that happens in the workflow
			/// task calling the function this SSO matches against, but not here, we leave off sorting intentionally.
			/// </summary>
			/// <param name="document"><see cref="Document"/></param>
			/// <param name="agItemID">The agenda item number for this association.</param>
			/// <param name="configuration">The task configuration.</param>
			/// <param name="args"><see cref="ITaskExecutionArgs"/></param>
			/// <returns>IEnumerable of amagendaitemxid</returns>
			public IEnumerable<amagendaitemxid> GetRelatedDocumentsForUnity(
				IWorkItem document,
				long agItemID,
				CreateOrUpdateAgendaItemConfiguration configuration,
				ITaskExecutionArgs args)
			{
				List<amagendaitemxid> ret = null;

				// first see if the action should be performed
				if (ShouldAttachRelatedDocuments(configuration))
				{
					ret = new List<amagendaitemxid>();

					KeywordType keywordType = null;
					ItemID keywordTypeItemId;
					long keywordTypeId = 0;
					long keywordValue = 0;
					if (_config.TryGetValue("ItemOrderKeyType", out keywordTypeItemId))
					{
						keywordTypeId = keywordTypeItemId.DatabaseID;
					}

					if (keywordTypeId != 0)
					{
						keywordType = KeywordType.FromID(_session.DataSourceName, keywordTypeId);
					}

					IRelatedWorkItemResults results = null;
					try
					{
						results = _taskExecutionUtils.WorkItems.GetRelatedItems(
							_session,
							document,
							true, // Get the first level only
							args,
							configuration.RelatedConfiguration);

						long itemSortOrder = 0;

						while (results.MoveNext())
						{
							var item = results.Current;

							var amXid = new amagendaitemxid();
							amXid.agendaitemnum = agItemID;
							amXid.itemnum = item.ID;

							if (keywordType != null)
							{
								if (keywordType.DataType == KeywordDataType.NumericWhole ||
								keywordType.DataType == KeywordDataType.Currency)
								{
									// Same sequence rules as for the legacy attachments. The unity
									// path re-sorts these later in SortAttachments.
									keywordValue = 0;

									IKeyword retrievedKeyword;
									if (((IWorkItemWithKeywords)item).TryGetFirstKeyword(keywordType, out retrievedKeyword))
									{
										keywordValue = Convert.ToInt64(((Keyword)retrievedKeyword).GetLocalizedString());
									}
								}
								else
								{
									// For anything else (e.g. boolean) we use an incrementing order
									itemSortOrder++;
									keywordValue = itemSortOrder;
								}
							}
							else
							{
								// Use default incrementing value
								itemSortOrder++;
								keywordValue = itemSortOrder;
							}

							amXid.seqnum = keywordValue;
							ret.Add(amXid);
						}
					}
					finally
					{
						if (results != null)
						{
							results.Dispose();
						}
					}
				}

				return ret;
			}
			public void SetAgendaItemKeywordOnDoc(Document document, long agitemID)
			{
				if (KeyTypeToStoreAgendaItemID != null)
				{
					// The agenda item id is written as a keyword and the document's keywords are
					// stored, refreshing the document.
					var keyword = KeywordType.CreateKeyword(_session, KeyTypeToStoreAgendaItemID);
					keyword.SetLocalizedString(agitemID.ToString());

					_taskExecutionUtils.Keywords.TryAddKeywordToDocument(_session, _trace, document, keyword);

					WorkflowServerUtils.StoreDocument(
						_session,
						document,
						StorageType.Keywords,
						StorageOptions.RefreshDocument,
						true);
				}
			}

			public void SetAgendaItemProperty(IPropertyBag propBag, long agitemID)
			{
				// Without a configured property name, the id is only traced and not stored.
				if (PropToStoreAgendaItemID.IsNullOrEmpty())
				{
					_trace.Write("Property to store Agenda Item Primary Key is not configured");
					return;
				}

				var workflowTrace = WorkflowTrace.GetWorkflowTrace(_session);
				_propertyBagService.SetProperty(propBag, workflowTrace, PropToStoreAgendaItemID, agitemID);
			}

			public void GetFormFieldsOrder(WFDataAccess dataAccess, long agItemTypeID)
			{
				_formFieldsOrder = new Dictionary<long, long>();

				var agItemType = dataAccess.GetAgendaItemType(agItemTypeID);
				if (agItemType == null)
				{
					return;
				}

				var lastOrderIndex = 0;

				var uffields = dataAccess.GetUFFieldsForFormID(agItemType.templatenum);

				foreach (var uffield in uffields)
				{
					// Only fields whose source parameter reads ":amagendatext.texttypenum|N" take
					// part. N is the position in the form and defaultval holds the text type
					// number.
					if (uffield.fieldsourceparam.StartsWith(":amagendatext.texttypenum|"))
					{
						var orderIndex =
							uffield.fieldsourceparam.IndexOf('|');

						// A parameter that ends in '|' has no order number and is skipped rather
						// than parsed.
						if (orderIndex < uffield.fieldsourceparam.Length - 1)
						{
							var orderInUnityForm = OnBaseUtility.ConvertToInt32(uffield.fieldsourceparam.Substring(
								orderIndex + 1, uffield.fieldsourceparam.Length - 1 - orderIndex));

							var typeID = Convert.ToInt64(uffield.defaultval);
							_formFieldsOrder[orderInUnityForm] = typeID;

							// remember the highest order index found
							if (orderInUnityForm > lastOrderIndex)
							{
								lastOrderIndex = orderInUnityForm;
							}
						}
					}
				}

				var textTypes = dataAccess.GetTextTypesForAgItemType(agItemTypeID);
				// some implementation might not decided to have ordering correctly, we need to fix it
				// a simple fix is to look into remaining values in textTypes 
				if (textTypes.Count() > _formFieldsOrder.Count)
				{
					var key = lastOrderIndex;
					// for items that are not in ordering, we push them to the end and activate those out of the order list.
					foreach (var textType in textTypes)
					{
						if (!_formFieldsOrder.Values.Contains(textType.texttypenum))
						{
							_formFieldsOrder[++key] = textType.texttypenum;
						}
					}
				}
			}

			public void UpdateAgendaItemTexts(
				IPropertyBag propBag,
				WFDataAccess dataAccess,
				IWorkItem document,
				long ID)
			{
				if (_formFieldsOrder.Count() < 1)
				{
					return;
				}

				// This should start at 1 and go as far as needed until all key type to field values are assigned.
				// It is possible to have a failure if we configure "-1" as the start val.
				var i = 0;
				var itemOrderStart = 1;
				while (i < _formFieldsOrder.Count())
				{
					if (_formFieldsOrder.ContainsKey(itemOrderStart))
					{
						var fieldTextType = _formFieldsOrder[itemOrderStart];
						var text = dataAccess.GetAgendaText(ID, fieldTextType);
						if (text == null)
						{
							text = new amagendatext();
							text.texttypenum = fieldTextType;
						}

						text.agendaitemnum = ID;

						if (AdHocFields.ContainsKey(fieldTextType))
						{
							var value = GetStringValueFromMappingItem(propBag, document, AdHocFields[fieldTextType]);
							text.agendaitemtext = value;							
						}
						else if (string.IsNullOrEmpty(text.agendaitemtext))
						{
							text.agendaitemtext = string.Empty;
						}

						dataAccess.InsertOrUpdateAgendaText(text);
						i++;
					}
					
					// Bound on the key scan, so sparse or unreachable order keys cannot loop
					// forever. Example: 3 entries stop the scan once the key passes 103.
					if (itemOrderStart > _formFieldsOrder.Count() + 100)
					{
						break;
					}

					itemOrderStart++;
				}
			}

			private IEnumerable<amagendatexttype> GetTextTypes(Session session)
			{
				if (_allTextTypes == null)
				{
					var dataAccess = new WFDataAccess(session.DataSourceName);

					_allTextTypes = new DataObjectList<amagendatexttype>();
					_allTextTypes.AddRange(dataAccess.GetAgendaTextTypes());
				}
				return _allTextTypes;
			}

			public static void LinkAgendaItemToUnityForm(WFDataAccess dataAccess, amagendaitem agendaItem)
			{
				var intType = dataAccess.GetAgendaItemType(agendaItem.agendaitemtypenum);
				// A templatenum of 0 means the type has no Unity Form. Nothing is linked then.
				if (intType == null || intType.templatenum == 0)
				{
					// no agenda item type or no link to agenda item type found, return
					return;
				}

				var uf = dataAccess.GetUnityForm(intType.templatenum);

				if (uf == null)
				{
					// no unity form found that is linked to the agenda item type
					return;
				}

				// The instance is keyed on the agenda item number, so the item must already be
				// inserted.
				var ufxObj = new ufforminstance()
				{
					itemnum = 0,
					ufobjectnum = agendaItem.agendaitemnum,
					ufformnum = uf.ufformnum,
					formrevnum = uf.maxrevnum,
					ufinstancetype = 1, // BASE TYPE STANDARD
					ufitemtype = 25957, // CNTNT_DATA_ITEM_CODE
				};

				dataAccess.Insert(ufxObj);
			}

			// get default owner user group id.
			// called from legacy form.
			public long GetOwnerGroupID(Session session, long meetingTypeID)
			{
				var agm = new Module(session);
				return agm.GetUserOwnerGroupIDForAgendaItem(meetingTypeID);
			}
			#endregion
		}

		/// <summary>
		/// Implementation of ItemCollection type for Agenda Item Path mapping values.
		/// </summary>
		private class AgendaItem
		{
			internal AgendaItem(enumAgendaItemCol col, string name)
			{
				_column = (int)col;
				_name = name;
			}

			private AgendaItem(long col, string name)
			{
				_column = col;
				_name = name;
			}

			private long _column;
			public long Column
			{
				get
				{
					return _column;
				}
				set
				{
					_column = value;
				}
			}

			private string _name;
			public string Name
			{
				get
				{
					return _name;
				}
				set
				{
					_name = value;
				}
			}
		}

		/// <summary>
		/// Implementation of ItemCollection type for mapping values.
		/// </summary>
		private class MappingItem
		{
			//mapping constructor for old plugin
			internal MappingItem(enumAgendaItemCol col, enumMapTo mapTo, long num, string name)
			{
				_col = (int)col;
				_mapToWhat = mapTo;
				_name = name;
				_num = num;
				_formField = null;
			}

			//mapping constructor for old plugin
			internal MappingItem(long col, enumMapTo mapTo, long num, string name)
			{
				_col = col;
				_mapToWhat = mapTo;
				_name = name;
				_num = num;
				_formField = null;
			}
			//mapping constructor for unity plugin
			internal MappingItem(FormField formField, enumMapTo mapTo, long num, string name)
			{
				_col = -1;
				_mapToWhat = mapTo;
				_name = name;
				_num = num;
				_formField = formField;
			}

			private FormField _formField;

			private long _col;
			internal long AgendaColumn
			{
				get
				{
					return _col;
				}
				set
				{
					_col = value;
				}
			}

			private enumMapTo _mapToWhat;
			internal enumMapTo MapToWhat
			{
				get
				{
					return _mapToWhat;
				}
				set
				{
					_mapToWhat = value;
				}
			}

			private long _num;
			internal long Num
			{
				get
				{
					return _num;
				}
				set
				{
					_num = value;
				}
			}

			private string _name;
			internal string Name
			{
				get
				{
					return _name;
				}
				set
				{
					_name = value;
				}
			}
		}

		#region Helper Classes

		/// <summary>
		/// An enumerator indicates the possible flags from Agenda Item
		///	</summary>
		enum AMAgendaItemFlags : long
		{
			/// <summary> From amagendaitem.flags; an indication that the agenda item is part of a closed session.
			/// </summary>
			AM_AgendaItemClosedSession = 0x01,

			/// <summary> From amagendaitemxid.flags; an indication that the attachment is part of a closed session.
			/// </summary> 
			/// Same value as the agenda item closed session flag. These flags are not related.
			AM_AttachmentClosedSession = 0x01,

			/// <summary> From amagendaitemxid.flags; an indication that the attachment is confidential. 
			/// </summary>
			AM_AttachmentConfidential = 0x40
		}

		/// <summary>
		/// An enumerator indicates the types of a agenda form type.
		///	</summary>
		public enum AMFormTypeEnum
		{
			UnityForm,
			LegacyForm
		}

		/// <summary>
		/// An enumerator indicates the possible columns within an Agenda Item.
		///	</summary>
		enum enumAgendaItemCol
		{
			None = 0,
			ItemType = 1,
			ItemID = 2,
			MeetingType = 3,
			ItemTitle = 4,
			Description = 5,
			Action = 6,
			Status = 7,
			Submitter = 8,
			ClosedSession = 9,
			AgItemClosedSessionFlag = 10,
			AttachmentClosedSessionFlag = 11,
			Minutes = 12,
			TargetMeeting = 13,
			AMNumber = 14,
			NextEnumAvailable = 15,
			ConfidentialAttachment = 16
		}

		/// <summary>
		/// An enumerator indicates where to get the value of the field that was mapped to an agenda item field
		///	</summary>
		enum enumMapTo
		{
			Invalid = 0,
			Const = 1,
			KeywordType = 2,
			Property = 3,
			Field = 4,
			DocumentType = 5
		}
		#endregion Helper Classes

		public class ItemAttachmentLocation
		{
			public long AttachedDocTypeNum { get; }
			public string AttachedDocTypeName { get; }
			public long SequenceNumber { get; }
			public KeywordTypeToValueList KeywordTypeValueList { get; set; } = new KeywordTypeToValueList();


			public ItemAttachmentLocation(Meldanix.Common.Forms.AttachmentType attachmentType, long sequenceNumber)
			{
				AttachedDocTypeNum = attachmentType.AttachedDocTypeNum;
				AttachedDocTypeName = attachmentType.DisplayName;
				SequenceNumber = sequenceNumber;
			}
		}
		public class KeywordTypeToValueList : System.Collections.ObjectModel.KeyedCollection<long, KeywordTypeToValue>
		{
			protected override long GetKeyForItem(KeywordTypeToValue item)
			{
				return item.KeywordTypeId;
			}
		}

		public class KeywordTypeToValue
		{
			public long KeywordTypeId { get; private set; }
			public string FieldName { get; private set; }
			public Meldanix.Common.Forms.FieldValue FieldValue { get; private set; }

			public KeywordTypeToValue(long keywordTypeId, string fieldName, Meldanix.Common.Forms.FieldValue fieldValue)
			{
				KeywordTypeId = keywordTypeId;
				FieldName = fieldName;
				FieldValue = fieldValue;
			}
		}
	}
}
