using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using Meldanix.Common;
using Meldanix.Logging;
using Meldanix.Common.Core.Integrations;
using Meldanix.Core.Workflow.Tasks.Configuration.EISWorkflowMessaging.Actions.SplitMessageItemintoChildWorkItems;
using Meldanix.Data.Legacy;
using Meldanix.Integrations.EISWorkflowMessaging;
using Meldanix.Integrations.EISWorkflowMessaging.Workflow;
using Meldanix.Integrations.Messaging.Core;
using Meldanix.Workflow;
using Meldanix.Workflow.Providers;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.EISWorkflowMessaging.Actions.SplitMessageItemintoChildWorkItems
{
	using Configuration = Meldanix.Core.Workflow.Tasks.Configuration.EISWorkflowMessaging.Actions.SplitMessageItemintoChildWorkItems.Configuration;
	using MessagingUtilities = Meldanix.Integrations.MessagingUtilities;

	internal class Execution : ExecutionBase<Configuration, IWorkItem>
	{
		private const string XMLNS_ATTRIBUTE = "xmlns";

		private readonly ILifeCycleProvider _lifeCycleProvider;

		public Execution(ILifeCycleProvider lifeCycleProvider)
		{
			_lifeCycleProvider = lifeCycleProvider;
		}

		public override ExecutionResult Execute(ISession sessionIn, IWorkItem item, IQueue queue,
			Configuration configuration, ITaskExecutionArgs args)
		{
			Guard.VerifyArgumentNotNull(sessionIn, nameof(sessionIn));
			Guard.VerifyArgumentNotNull(item, nameof(item));
			Guard.VerifyArgumentNotNull(configuration, nameof(configuration));
			Guard.VerifyArgumentNotNull(args, nameof(args));

			// Status stays Failed unless at least one child record produces a work item; the early
			// return for an unassociated type and the empty-result path both leave it Failed.
			args.LastExecutionStatus = LastExecutionStatus.Failed;

			var session = (Session)sessionIn;
			ExecutionResult result = ExecutionResult.None;

			// Get the message item from the input item
			MessagingUtilities.VerifyArgumentNotNull(item as MessageItemWorkItem, "MessageItemWorkItem");
			EISMessageItem msgItem = (item as MessageItemWorkItem).MessageItem;
			MessagingUtilities.VerifyArgumentNotNull(msgItem, "EISMessageItem");
			EISMessageItemType msgItemType = EISMessageItemType.FromID(session.DataSourceName,
				configuration.MessageItemTypeNum);
			MessagingUtilities.VerifyArgumentNotNull(msgItemType, "EISMessageItemType", configuration.MessageItemTypeNum);
			EISMessageItemXPath msgItemXPath = msgItemType.GetXPath(configuration.MessageItemXPathNum);
			MessagingUtilities.VerifyArgumentNotNull(msgItemXPath, "EISMessageItemXPath", configuration.MessageItemXPathNum);

			// The association check runs only when a child life cycle is configured; with zero or
			// below, children are created without it.
			if (configuration.ChildLifeCycleID > 0)
			{
				ILifeCycle lifeCycle = _lifeCycleProvider.GetLifeCycle(session.DataSourceName, configuration.ChildLifeCycleID);
				MessagingUtilities.VerifyArgumentNotNull(lifeCycle, "LifeCycle", configuration.ChildLifeCycleID);
				bool isMessageItemTypeAssociated = lifeCycle.AssociatedItemTypeIDs.Select(o => o.ItemTypeID).Contains(msgItem.MessageItemTypeId);
				if (!isMessageItemTypeAssociated)
				{
					args.WorkflowTrace.Write(WorkflowTraceLevel.Error, "MessageItemType '" + msgItem.MessageItemType.NameLocalized + "' is not associated with destination LifeCycle");
					return result;
				}
			}

			try
			{
				// Create the new message item from the child record from the parent record
				EISMessageItemList msgItemList = CreateChildMessageItems(session, msgItemType, msgItem, msgItemXPath);

				// No matching records is not an error: it is traced and returns None with status
				// still Failed.
				if (msgItemList == null || msgItemList.Count == 0)
				{
					args.WorkflowTrace.Write("The item " + item.IdentificationStringShort + " does not contain any XML child records");
					result = ExecutionResult.None;
				}
				else
				{
					// Create child work items from the new message item records
					var workItemList = new List<IWorkItem>();
					foreach (EISMessageItem msgItemItem in msgItemList)
					{
						// Each child container is stored before it is handed back, so the returned
						// work items refer to persisted containers.
						MessageItemWorkItem childWorkItem = MessageItemWorkItem.CreateNewMessageItemWorkItem(session, msgItemItem, ContainerItemSource.SplitContainerItemTask);
						childWorkItem.Container.StoreContainer(session);
						workItemList.Add(childWorkItem);
					}

					// Add the WI's to the child collection of the parent collection
					result = ExecutionResult.CreateForChildWorkItems(workItemList);
					args.LastExecutionStatus = LastExecutionStatus.Success;
				}
			}
			catch (Exception e)
			{
				// The error is logged and traced here, then rethrown so the caller still sees the
				// failure.
				ErrorViewerWriter.Write(e, null, Microsoft.Extensions.Logging.LogLevel.Error);
				args.WorkflowTrace.Write(WorkflowTraceLevel.Error, e.Message);
				throw;
			}

			return result;
		}

		/// <summary>
		///     Looks up data in the blob based on the xpath.  For each child record a new XmlDocument is created.
		///     Each child Xml document consists of the root node as parent node and the repeated child node as the child.
		/// </summary>
		private EISMessageItemList CreateChildMessageItems(Session session, EISMessageItemType msgItemType, EISMessageItem parentMessageItem, EISMessageItemXPath msgItemXPath)
		{
			var msgItemList = new EISMessageItemList();
			EISMessageItemHandler handler = EISMessageItemHandler.GetMessageItemHandler(session.DataSourceName);

			// get xml from the existing EIS Message Item
			Stream messageBlob = parentMessageItem.GetMessageBlob(session);
			MessagingUtilities.VerifyArgumentNotNull(messageBlob, "EISMessageItem.DataBlobNum", parentMessageItem.DataBlobNum);
			string xmlString = MessagingUtilities.GenerateStringFromStream(messageBlob);
			XmlDocument sourceXmlDoc = MessagingUtilities.LoadXmlDocumentFromString(xmlString, msgItemXPath.IgnoreNamespaces);
			MessagingUtilities.VerifyArgumentNotNull(sourceXmlDoc, "EISMessageItem.DataBlobNum.XmlDocument");

			// get new xml from the xpath supplied, create a new message item for each result
			XmlNodeList selectedNodes = sourceXmlDoc.SelectNodes(msgItemXPath.XPath);
			// All matches must share one parent because the split removes and re-adds them under
			// that single parent node.
			XmlNode parentNode = null;
			if (selectedNodes != null)
			{
				foreach (XmlNode xNode in selectedNodes)
				{
					if (parentNode == null)
					{
						parentNode = xNode.ParentNode;
					}
					else
					{
						// The comparison is by node reference, so matches under two distinct but
						// identical parents also throw.
						if (parentNode != xNode.ParentNode)
						{
							throw new Exception($"XPath ERROR:  matched multiple non-leaf nodes.  Please refine the XPath. MsgItem {parentMessageItem.ID}, XPath {msgItemXPath.ID}");
						}
					}
				}
			}

			// If the XML doc has an xml namespace, add this attribute since we removed it.
			if (msgItemXPath.IgnoreNamespaces)
			{
				XmlDocument tempDoc = MessagingUtilities.LoadXmlDocumentFromString(xmlString, false);
				sourceXmlDoc.DocumentElement.SetAttribute(XMLNS_ATTRIBUTE, tempDoc.DocumentElement.NamespaceURI);
			}

			// Null when the XPath matched nothing, so an empty list is returned and no message
			// items are created.
			if (parentNode != null)
			{
				// since we'll be editing the xml document, we need to prepare our nodes and create our
				// persistent doc by removing all matched nodes before creating our EISMessageItems
				foreach (XmlNode xNode in selectedNodes)
				{
					parentNode.RemoveChild(xNode);
				}

				// now we create our Message Items for each matched node
				foreach (XmlNode xNode in selectedNodes)
				{
					// add back the node we're working with
					parentNode.AppendChild(xNode);

					// The whole document is serialized while only the current record is attached,
					// and the new item is linked to the parent message by its ID.
					var msgArgs = new CreateMessageItemArgs(msgItemType,
						MessagingUtilities.GenerateStreamFromString(sourceXmlDoc.OuterXml, false, false), parentMessageItem.ID);
					EISMessageItem newMsgItem = handler.CreateMessageItem(session, msgArgs);
					msgItemList.Add(newMsgItem);

					// remove the node to preserve our persistent document
					parentNode.RemoveChild(xNode);

					// log the creation of the message item
					var logContext = new CreateMessageItemLoggingContext(CreateMessageItemLoggingContext.Source.SplitContainerItemTask, parentMessageItem.ID);
					logContext.LogCreateMessageItem(session, newMsgItem.ID, msgItemType.ID);
				}
			}

			return msgItemList;
		}
	}
}
