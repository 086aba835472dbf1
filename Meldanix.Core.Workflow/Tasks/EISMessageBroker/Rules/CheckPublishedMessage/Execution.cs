/*
 * Checks the status of a broker message whose number is stored on a work item and, when the
 * message is in the status the rule is set to expect, processes its response. Execute reads the
 * message number from a configured property, loads the message instance and its type, and collects
 * message-item settings into a MessageItemCreationParams value. For responses and faults,
 * ProcessResponse runs three steps in order: XML mappings onto properties, document keywords or
 * WorkView fields; optional message-item creation; and an optional response-handler script. When a
 * new message item enters a life cycle that suspends, the rule returns a suspended task, which
 * Resume later continues.
 */
using Meldanix.Common;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Workflow;
using Meldanix.Core.Workflow.Tasks.Configuration.EISMessageBroker.Rules.CheckPublishedMessage;
using static Meldanix.Core.Workflow.Tasks.Configuration.EISMessageBroker.Enums;
using Meldanix.Integrations;
using Meldanix.Integrations.EISWorkflowMessaging;
using Meldanix.Integrations.EISWorkflowMessaging.Workflow;
using Meldanix.Integrations.MessageBroker;
using Meldanix.Integrations.MessageBroker.MessageBrokerScriptHandler;
using Meldanix.Common.Core.Integrations;
using Meldanix.Workflow;
using Meldanix.Workflow.PropertyBags;
using Meldanix.Workflow.Providers;
using Meldanix.Workflow.Services;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.SuspendedTasks;
using System;
using System.Linq;
using System.Xml;
using Meldanix.Core.Workflow.Tasks.WorkView;
using Meldanix.WorkView.Providers;
using Meldanix.Workflow.Internal;
using ServiceProvider = Meldanix.Common.Core.ServiceProvider;

#nullable enable

namespace Meldanix.Core.Workflow.Tasks.EISMessageBroker.Rules.CheckPublishedMessage
{
	using Configuration = Meldanix.Core.Workflow.Tasks.Configuration.EISMessageBroker.Rules.CheckPublishedMessage.Configuration;
	using MessagingUtilities = Meldanix.Integrations.MessagingUtilities;

	/// <summary>
	/// This is a work item rule that will verify the message status
	/// of a response or failed message.  Additionally, this will grab
	/// the response message for the document and create a new 
	/// Message Item.
	/// </summary>
	class Execution : ExecutionBase<Configuration, IWorkItem>
	{
		/// <summary>
		/// Task configuration key whose value is the name of the property-bag property holding the
		/// message number. Execute throws a configuration exception when this name is missing or
		/// blank.
		/// </summary>
		private const string MessageIDHolderPropName = "eismsgnum_holder";
		private const string MessageStatusPropName = "MessageStatus";

		private const string ResultSuccess = "Success";
		private const string ResultSystemError = "SystemError";
		private const string ResultDataError = "DataError";

		/// <summary>
		/// Configured item whose DatabaseID becomes msgmapnum. It stays 0 when the key is absent,
		/// and ProcessResponse then skips all mapping.
		/// </summary>
		private const string MessageTypeMappingConfigPropName = "eismbmsgtypmapnum";
		/// <summary>
		/// Configured script item whose DatabaseID becomes scriptid. The script runs only when that
		/// ID is greater than zero.
		/// </summary>
		private const string EISMBUnityScriptPropName = "unityscriptnum";

		private const string MessageTypeConfigPropName = "eismsgtypenum";

		private readonly ITaskExecutionUtils _taskExecutionUtils;
		private readonly ILifeCycleProvider _lifeCycleProvider;
		private readonly ILegacyWorkflow _legacyWorkflow;
		private readonly IWorkflowService _workflowService;
		private readonly IPropertyBagService _propertyBagService;
		private readonly IObjectProvider _objectProvider;

		/// <summary>
		/// Each dependency is null-checked before it is stored, so a missing dependency fails here
		/// rather than partway through Execute.
		/// </summary>
		public Execution(
			ITaskExecutionUtils taskExecutionUtils,
			ILifeCycleProvider lifeCycleProvider,
			ILegacyWorkflow legacyWorkflow,
			IWorkflowService workflowService,
			IPropertyBagService propertyBagService,
			IObjectProvider objectProvider)
		{
			Guard.VerifyArgumentNotNull(taskExecutionUtils, nameof(taskExecutionUtils));
			Guard.VerifyArgumentNotNull(lifeCycleProvider, nameof(lifeCycleProvider));
			Guard.VerifyArgumentNotNull(legacyWorkflow, nameof(legacyWorkflow));
			Guard.VerifyArgumentNotNull(workflowService, nameof(workflowService));
			Guard.VerifyArgumentNotNull(propertyBagService, nameof(propertyBagService));
			Guard.VerifyArgumentNotNull(objectProvider, nameof(objectProvider));

			_taskExecutionUtils = taskExecutionUtils;
			_lifeCycleProvider = lifeCycleProvider;
			_legacyWorkflow = legacyWorkflow;
			_workflowService = workflowService;
			_propertyBagService = propertyBagService;
			_objectProvider = objectProvider;
		}


		/// <summary>
		/// Returns True only when the message is in the configured expected status and its
		/// processing completes. It returns a suspended result when a created message item's life
		/// cycle suspends. Otherwise it returns False, or throws if the message is already
		/// finalized.
		/// </summary>
		public override ExecutionResult Execute(
			Meldanix.ISession sessionIn, IWorkItem item, IQueue queue,
			Configuration configuration, ITaskExecutionArgs args)
		{
			Guard.VerifyArgumentNotNull(sessionIn, nameof(sessionIn));
			Guard.VerifyArgumentNotNull(item, nameof(item));
			Guard.VerifyArgumentNotNull(configuration, nameof(configuration));
			Guard.VerifyArgumentNotNull(args, nameof(args));

			// The cast requires the concrete Session type, because the message broker, script and
			// mapping calls below all take Session rather than ISession.
			var session = (Session)sessionIn;
			string msIDHolder = null;
			if (!configuration.TaskConfiguration.TryGetValue(MessageIDHolderPropName, out msIDHolder)
				|| String.IsNullOrWhiteSpace(msIDHolder))
			{
				throw new TaskTypeConfigurationException(Localization.Strings.GetString("STR_OS_MSGID_PROP_NOT_CONFIGURED"));
			}

			long msgStatusOpt = 0;
			// Only the presence of the key is checked. The value is cast to WfMessageStatus, and a
			// value matching no switch case leaves the result False.
			if (!configuration.TaskConfiguration.TryGetValue(MessageStatusPropName, out msgStatusOpt))
			{
				throw new TaskTypeConfigurationException(Localization.Strings.GetString("STR_OS_MSGSTATUS_NOT_CONFIGURED"));
			}

			// This one bag, chosen by the configured PropertyBagType, both supplies the message
			// number and receives any fault text written by storeErrorMessageInProperty.
			IPropertyBag propertyBag = _taskExecutionUtils.PropertyBags.GetPropertyBag(args.Session, configuration.PropertyBagType, item, args);

			var expectedStatus = (WfMessageStatus)msgStatusOpt;
			long eismsgnum = 0;
			long msgmapnum = 0;

			// A stored value of 0 is treated the same as a missing property, so the rule never
			// looks up message number 0.
			if (!propertyBag.TryGetValue(msIDHolder, out eismsgnum) || eismsgnum == 0)
			{
				throw new TaskTypeConfigurationException(Localization.Strings.GetString("STR_OS_MSGID_NOT_FOUND_IN_PROP"));
			}

			ItemID msgtypnum = ItemID.None;
			if (configuration.TaskConfiguration.TryGetValue(MessageTypeConfigPropName, out msgtypnum))
			{
				var msgtypenum = msgtypnum.DatabaseID;
			}

			var mapidVal = ItemID.None;
			if (configuration.TaskConfiguration.TryGetValue(MessageTypeMappingConfigPropName, out mapidVal))
			{
				msgmapnum = mapidVal.DatabaseID;
			}

			var msgItemParams = new MessageItemCreationParams();

			var lifeCycleIDVal = ItemID.None;
			if (configuration.TaskConfiguration.TryGetValue("lifecycleid", out lifeCycleIDVal))
			{
				msgItemParams.LifeCycleID = lifeCycleIDVal.DatabaseID;
			}

			var messageBroker = MessageBroker.GetMessageBroker(session);
			var messageInstance = messageBroker.GetMessageInstance(eismsgnum);
			// Fails when no message instance exists for the number read from the property bag.
			MessageBrokerUtility.VerifyArgumentNotNull(messageInstance, nameof(MessageInstance), eismsgnum);

			var msgTypeObj = messageBroker.MessageTypeFromID(messageInstance.MessageTypeID);
			MessageBrokerUtility.VerifyArgumentNotNull(msgTypeObj, "EISMessageType", messageInstance.MessageTypeID);

			// The type of message item to create comes from the message's own broker type, not
			// from the rule configuration.
			msgItemParams.ResponseMsgItemTypeID = msgTypeObj.ResponseMessageItemTypeID;
			msgItemParams.ContainerItemName = string.Empty;
			msgItemParams.SetAsActiveItem = false;

			// A missing or zero LifeCycleType falls back to DoNotCreate, which makes
			// ProcessResponse skip message-item creation entirely.
			if (!configuration.TaskConfiguration.TryGetValue("LifeCycleType", out msgItemParams.LifeCycleType) || msgItemParams.LifeCycleType == 0)
			{
				msgItemParams.LifeCycleType = (long)EISMessageItemType.MessageItemLifeCycleType.DoNotCreate;
			}

			// These two settings are read only by the UseCurrent branch of
			// ProcessResponseAsMessageItem.
			configuration.TaskConfiguration.TryGetValue("containerItemName_holder", out msgItemParams.ContainerItemName);
			configuration.TaskConfiguration.TryGetValue("setAsActiveItem", out msgItemParams.SetAsActiveItem);

			var scriptid = 0L;
			var scriptidVal = ItemID.None;
			if (configuration.TaskConfiguration.TryGetValue(EISMBUnityScriptPropName, out scriptidVal))
			{
				scriptid = scriptidVal.DatabaseID;
			}
			// Stays False when the message is not yet in the expected status, for example a
			// response still pending.
			var execResult = ExecutionResult.False;
			switch (expectedStatus)
			{
				// Sent needs no processing. It succeeds when the status category is Success.
				case WfMessageStatus.Sent:
					if (messageInstance.StatusCategory == MessageInstance.MessageStatusCategory.Success)
					{
						execResult = ExecutionResult.True;
					}
					break;
				// A full or a partial response is processed. Only a full response marks the
				// message complete, so a partially answered message is left open.
				case WfMessageStatus.ResponsedReceived:
					if (messageInstance.Status == MessageInstance.MessageStatus.ResponseReceived ||
						messageInstance.Status == MessageInstance.MessageStatus.PartialResponseReceived)
					{	
						execResult = ProcessResponse(session, _taskExecutionUtils, item, queue,
													 eismsgnum, msgmapnum, scriptid, msgItemParams, propertyBag, configuration, args);
						if ((messageInstance.Status == MessageInstance.MessageStatus.ResponseReceived))
						{ 
							messageInstance.SetMessageComplete(session.DataSourceName);
						}
					}
					break;
				// For a fault, the response is processed first, and then the first fault text is
				// copied into the configured property.
				case WfMessageStatus.MessageFault:
					if (messageInstance.Status == MessageInstance.MessageStatus.Fault)
					{
						execResult = ProcessResponse(session, _taskExecutionUtils, item, queue,
													 eismsgnum, msgmapnum, scriptid, msgItemParams, propertyBag, configuration, args);
						storeErrorMessageInProperty(session, configuration, eismsgnum, propertyBag, args);
					}
					break;
				// This case waits for Finished. It runs no mappings and creates no message item;
				// only the script, if one is configured, and the fault-text copy run.
				case WfMessageStatus.PartialResponse: //message fully complete and the script code handles the partial responses
					if (messageInstance.Status == MessageInstance.MessageStatus.Finished)
					{
						if (scriptid > 0)
						{
							ApplyResponseHandlerUnityScript(session, eismsgnum, scriptid,
															item, queue, args);
						}
						storeErrorMessageInProperty(session, configuration, eismsgnum, propertyBag, args);
						execResult = ExecutionResult.True;
					}
					break;
			}
			// Example: the rule expects Sent, but the message's category is Finalized. Instead of
			// returning False, the rule raises an error naming the message ID.
			if (ExecutionResult.False == execResult &&
				messageInstance.StatusCategory == MessageInstance.MessageStatusCategory.Finalized)
			{
				throw new Exception($"The message with ID '{messageInstance.ID}' is already finalized and cannot be processed.");
			}

			return execResult;
		}

		/// <summary>
		/// Writes nothing unless errorMessage_holder names a property and the broker holds at least
		/// one fault. Only the first fault's text is stored. The trace copy is cut when the text
		/// exceeds 100 characters: a 250-character text is logged as its first 100 bytes followed
		/// by "...".
		/// </summary>
		private void storeErrorMessageInProperty(Session session, Configuration configuration,
											   long eismsgnum, IPropertyBag propertyBag,
											   ITaskExecutionArgs args)
		{
			var errPropName = string.Empty;
			configuration.TaskConfiguration.TryGetValue("errorMessage_holder", out errPropName);

			if (!String.IsNullOrEmpty(errPropName))
			{
				var faultMessages = MessageBroker.GetMessageBroker(session).GetMessageFaultsByMessageID(eismsgnum);
				if (faultMessages.Count > 0)
				{
					var faultMsgTexts = faultMessages.Select(ft => ft.ErrorMessage).ToArray();

					propertyBag.Set(errPropName, faultMsgTexts[0]);
					var logValue = faultMsgTexts[0].ToString();
					if (logValue.Length > 100)
					{
						logValue = logValue.SubstringOfByteSize(100) + "...";
					}
					args.WorkflowTrace.Write("Setting property " + errPropName + " to '" + logValue + "'.");
				}
			}
		}

		/// <summary>
		/// Looks up the parsed mapper cached per data source and task ID, using a double check. The
		/// second lookup inside the lock stops concurrent executions from loading and parsing the
		/// same mapping twice. When the mapping content is empty, the null mapper is stored as
		/// well, and the caller skips mapping.
		/// </summary>
		private XmlToOnBaseMapper GetMapperConfiguration(Session session,
														   ITaskConfiguration configuration,
														   long msgmapnum, ITaskExecutionArgs args)
		{
			var mapper = (XmlToOnBaseMapper)null;
			object syncObject = null;

			var cache = ServiceProvider.GetRequiredService<IDataSourceCache>();
			if (!cache.TryGetCachedRuleConfiguration(session.DataSourceName, args.TaskID, out mapper, out syncObject))
			{
				lock (syncObject)
				{
					if (!cache.TryGetCachedRuleConfiguration(session.DataSourceName, args.TaskID, out mapper, out syncObject))
					{
						var xmlmapperContent = MessageBroker.GetMessageBroker(session).GetMappingConfigurationData(session, msgmapnum);
						if (!String.IsNullOrEmpty(xmlmapperContent))
						{
							var xmlDoc = new XmlDocument();
							// Clearing the resolver stops the parser from fetching external
							// entities or DTDs named in the mapping XML.
							xmlDoc.XmlResolver = null;
							xmlDoc.SecureLoadXml(xmlmapperContent);
							mapper = new XmlToOnBaseMapper(session.DataSourceName, xmlDoc);
						}

						cache.SetCachedRuleConfiguration(session.DataSourceName, args.TaskID, mapper);
					}
				}
			}

			return mapper;
		}

		/// <summary>
		/// Runs mapping, then message-item creation, then the script, each gated by its own
		/// setting. The result is True unless creation returns a suspended result. The script still
		/// runs after a suspending creation.
		/// </summary>
		private ExecutionResult ProcessResponse(Session session,
			ITaskExecutionUtils taskExecutionUtils,
			IWorkItem content,
			IQueue queue,
			long eismsgnum,
			long msgmapnum,
			long scriptid,
			MessageItemCreationParams msgItemParams,
			IPropertyBag props,
			Configuration configuration, ITaskExecutionArgs args)
		{
			ExecutionResult retVal = ExecutionResult.True;

			if (msgmapnum > 0)
			{
				ProcessResponseMapping(session, taskExecutionUtils, content, eismsgnum, msgmapnum, configuration, args);
			}

			if (msgItemParams.LifeCycleType != (long)EISMessageItemType.MessageItemLifeCycleType.DoNotCreate)
			{
				retVal = ProcessResponseAsMessageItem(session, content, eismsgnum, msgItemParams, props, args);
			}

			if (scriptid > 0)
			{
				ApplyResponseHandlerUnityScript(session, eismsgnum, scriptid,
					content, queue, args);
			}

			return retVal;
		}

		/// <summary>
		/// CreateNew requires a configured life cycle ID. It builds a new message-item work item
		/// and adds it to that life cycle. UseCurrent requires a container item name and content
		/// that is a MessageItemWorkItem; it adds the new item to that work item's container. Both
		/// paths throw a configuration exception when their requirement is missing.
		/// </summary>
		private ExecutionResult ProcessResponseAsMessageItem(Session session,
			IWorkItem content, long eismsgnum,
			MessageItemCreationParams msgItemParams,
			IPropertyBag props,
			ITaskExecutionArgs args)
		{
			var msgTypeObj = EISMessageItemType.FromID(session.DataSourceName, msgItemParams.ResponseMsgItemTypeID);
			MessageBrokerUtility.VerifyArgumentNotNull(msgTypeObj, "EISMessageItemType", msgItemParams.ResponseMsgItemTypeID);

			if (msgItemParams.LifeCycleType == (long)EISMessageItemType.MessageItemLifeCycleType.CreateNew)
			{
				if (msgItemParams.LifeCycleID > 0)
				{
					var msgItem = CreateMsgItemFromResponse(session, eismsgnum, msgItemParams, msgTypeObj, args);
					MessageBrokerUtility.VerifyArgumentNotNull(msgItem, nameof(EISMessageItem));
					var workItem = MessageItemWorkItem.CreateNewMessageItemWorkItem(session, msgItem, ContainerItemSource.QueueRuleMessageItem);
					MessageBrokerUtility.VerifyArgumentNotNull(workItem, nameof(MessageItemWorkItem));

					//container must be stored prior to adding WI else the inserted message item becomes the 
					//WI content and the activity container gets chewed up
					workItem.Container.StoreContainer(session);

					// A non-null suspended task is wrapped so the engine can later call Resume on
					// this rule. A null result falls through to True.
					var suspendedTask = _workflowService.AddWorkItemToLifeCycle(session, workItem,
						_lifeCycleProvider.GetLifeCycle(session, msgItemParams.LifeCycleID), args.AllowedSuspendedTaskTypes);

					if (suspendedTask != null)
					{
						return new ExecutionResult(new SuspendedTaskContainer(suspendedTask));
					}
				}
				else
				{
					throw new TaskTypeConfigurationException(Localization.Strings.GetString("STR_LIFECYCLE_WAS_NOT_CONFIGURED"));
				}
			}
			else if (msgItemParams.LifeCycleType == (long)EISMessageItemType.MessageItemLifeCycleType.UseCurrent)
			{
				if (!string.IsNullOrWhiteSpace(msgItemParams.ContainerItemName))
				{
					MessageItemWorkItem iWorkItem = content as MessageItemWorkItem;
					MessagingUtilities.VerifyArgumentNotNull(iWorkItem, nameof(MessageItemWorkItem));
					MessagingUtilities.VerifyArgumentNotNull(iWorkItem.MessageItem, nameof(EISMessageItem));

					var msgItem = CreateMsgItemFromResponse(session, eismsgnum, msgItemParams, msgTypeObj, args);
					MessageBrokerUtility.VerifyArgumentNotNull(msgItem, nameof(EISMessageItem));

					// The new message item is added to the current work item's container under the
					// configured name. It becomes the active item only when setAsActiveItem is
					// true, and the container is stored afterwards so the addition persists.
					iWorkItem.Container.AddWorkItemMsgItem(session, msgItem,
						msgItemParams.ContainerItemName, WorkItemType.MessageItem, ContainerItemSource.QueueRuleMessageItem);

					if (msgItemParams.SetAsActiveItem)
					{
						iWorkItem.Container.SetMessageItemByID(session, msgItem.ID);
					}
					iWorkItem.Container.StoreContainer(session);
				}
				else
				{
					throw new TaskTypeConfigurationException(Localization.Strings.GetString("STR_RC_NO_CONTAINER_ITEMNAME"));
				}
			}

			return ExecutionResult.True;
		}

		/// <summary>
		/// Throws when the response is empty or whitespace. Otherwise it streams the response text
		/// into the handler that creates the item of the given type, and logs the creation against
		/// the message number with the rule as its source.
		/// </summary>
		private EISMessageItem CreateMsgItemFromResponse(Session session,
			long eismsgnum,
			MessageItemCreationParams msgItemParams,
			EISMessageItemType messageItemType,
			ITaskExecutionArgs args)
		{
			var responseData = MessageBroker.GetMessageBroker(session).GetResponseData(session, eismsgnum, false, null);
			if (String.IsNullOrWhiteSpace(responseData))
			{
				throw new Exception($"Cannot process the response for the message with ID '{eismsgnum}' because a response was not received.");
			}

			var handler = EISMessageItemHandler.GetMessageItemHandler(session.DataSourceName);
			var msgArgs = new CreateMessageItemArgs(messageItemType, responseData.GenerateStreamFromString(), 0);
			var msgItem = handler.CreateMessageItem(session, msgArgs);
			var logCtx = new CreateMessageItemLoggingContext(CreateMessageItemLoggingContext.Source.Rule, eismsgnum);
			logCtx.LogCreateMessageItem(session, msgItem.ID, messageItemType.ID);
			return msgItem;
		}

		/// <summary>
		/// Returns without doing anything when no mapper is configured or cached. Property mappings
		/// always run. Keyword mappings run only for documents whose keywords are not read-only,
		/// and WorkView field mappings run only when the WorkView object can be loaded. All three
		/// share one parsed response document.
		/// </summary>
		private void ProcessResponseMapping(Session session,
			ITaskExecutionUtils taskExecutionUtils,
			IWorkItem content, long eismsgnum, long msgmapnum,
			Configuration configuration,
			ITaskExecutionArgs args)
		{
			var mapper = GetMapperConfiguration(session, configuration.TaskConfiguration, msgmapnum, args);
			if (mapper == null)
			{
				return;
			}

			var responseData = MessageBroker.GetMessageBroker(session).GetResponseData(session, eismsgnum, false, null);
			if (String.IsNullOrWhiteSpace(responseData))
			{
				throw new Exception($"Cannot process the response for the message with ID '{eismsgnum}' because a response was not received.");
			}

			var docResponse = new XmlDocument();
			docResponse.XmlResolver = null;
			docResponse.SecureLoadXml(responseData);

			//  Map properties
			var propHandler = new MessageBrokerPropertyExecutionHandler(
				session, _taskExecutionUtils, _propertyBagService, content, args, configuration.PropertyBagType);
			mapper.ProcessMappings(taskExecutionUtils, propHandler, docResponse);

			// Map Keywords
			if (content.WorkItemType == WorkItemType.Document)
			{
				var needDocStore = false;

				if (!args.IsKeywordsReadOnly)
				{
					var docHandler = new MessageBrokerDocumentExecutionHandler(
							session, _taskExecutionUtils, content, args);
					// The document handler's result reports whether keywords changed. The document
					// is stored only in that case, which avoids a store when nothing was mapped.
					needDocStore = mapper.ProcessMappings(taskExecutionUtils, docHandler, docResponse);
				}
				else
				{
					args.WorkflowTrace.Write(WorkflowTraceLevel.Creation,
						"Document keywords were not added/changed on document [{1}] {2} as it is locked by records management or has external clinical document lock",
						content.ID, content.Name);
				}

				if (needDocStore)
				{
					WorkflowServerUtils.StoreDocument(session, content);
				}
			}

			// Map WorkView object fields
			if (content.WorkItemType == WorkItemType.Workview)
			{
				var wvObject = WorkViewExecutionServiceBaseUtils.GetWorkviewObject(session, _objectProvider, content);
				if (wvObject != null)
				{
					var msgBrokerTaskHandler = new MessageBrokerWorkViewExecutionHandler(
						session, content, args, wvObject, mapper);
					mapper.ProcessMappings(taskExecutionUtils, msgBrokerTaskHandler, docResponse);
				}
				else
				{
					args.WorkflowTrace.Write(WorkflowTraceLevel.Creation,
						"The WorkView object could not be retrieved from the database [{1}] {2}",
						content.ID, content.Name);
				}
			}
		}

		/// <summary>
		/// The response data is passed on without an emptiness check. The global property bag is
		/// bound only when the task belongs to a life cycle, that is, when LifeCycleID is greater
		/// than zero; otherwise null is passed.
		/// </summary>
		private void ApplyResponseHandlerUnityScript(Session session,
			long eismsgnum, long scriptid,
			IWorkItem content, IQueue queue,
			ITaskExecutionArgs args)
		{
			var responseData = MessageBroker.GetMessageBroker(session).GetResponseData(session, eismsgnum, false, null);
			var boundObjs = args.ScopedPropertyBag;
			MessageBrokerScriptHandler.ExecuteResponseHandlerUnityScript(session, content, queue,
				responseData, boundObjs,
				args.Task.LifeCycleID > 0 ? _taskExecutionUtils.PropertyBags.GetPropertyBag(session, PropertyBagType.Global, content, args) : null,
				scriptid, false);
		}

		///<summary>
		/// Resumes the suspended task of the lifecycle the message item was added to.
		///</summary>
		public override ExecutionResult Resume(
			Meldanix.ISession session, IWorkItem item, IQueue queue,
			Configuration configuration,
			ITaskExecutionArgs args,
			ISuspendedTask resumedTask)
		{
			Guard.VerifyArgumentNotNull(session, nameof(session));
			Guard.VerifyArgumentNotNull(item, nameof(item));
			Guard.VerifyArgumentNotNull(configuration, nameof(configuration));
			Guard.VerifyArgumentNotNull(args, nameof(args));
			Guard.VerifyArgumentNotNull(resumedTask, nameof(resumedTask));

			var execResult = ExecutionResult.False;

			// The cast assumes the suspended task is the SuspendedTaskContainer returned from
			// ProcessResponseAsMessageItem. If resuming suspends again, the new task is wrapped
			// and returned; otherwise the rule finishes with True.
			var suspendedTaskResume = ((SuspendedTaskContainer)resumedTask).Resume(_legacyWorkflow);
			if (suspendedTaskResume != null)
			{
				execResult = new ExecutionResult(new SuspendedTaskContainer(suspendedTaskResume));
			}
			else
			{
				execResult = ExecutionResult.True;
			}
			return execResult;
		}

		/// <summary>
		/// A mutable struct that Execute fills before the switch and then passes by value.
		/// ProcessResponse and its callees receive copies, so changes they make do not reach
		/// Execute.
		/// </summary>
		private struct MessageItemCreationParams
		{
			public long LifeCycleID;
			public long LifeCycleType;
			public string ContainerItemName;
			public bool SetAsActiveItem;
			public long ResponseMsgItemTypeID;
		}
	}
}
