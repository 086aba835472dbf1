/*
 * Copies values found in a message item's properties into a work item's property bag, one bag
 * entry per configured property. Execute gets the message item from the work item and opens the
 * property bag of the configured type. It then passes each configured entry to
 * GetNewPropertyValue, which searches the message properties and sets, replaces with an array, or
 * removes the bag property depending on how many matches come back. The task is reported as
 * succeeded once at least one entry has been processed.
 */
using System;
using System.Linq;
using Meldanix.Common;
using Meldanix.Common.Core.Integrations;
using Meldanix.Core.Workflow.Tasks.Configuration.EISWorkflowMessaging.Actions.SetMultiplePropFromMsgItem;
using Meldanix.Integrations.EISWorkflowMessaging;
using Meldanix.Integrations.EISWorkflowMessaging.Workflow;
using Meldanix.Workflow;
using Meldanix.Workflow.PropertyBags;
using Meldanix.Workflow.Services;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.EISWorkflowMessaging.Actions.SetMultiplePropFromMsgItem
{
	using Configuration = Meldanix.Core.Workflow.Tasks.Configuration.EISWorkflowMessaging.Actions.SetMultiplePropFromMsgItem.Configuration;
	using MessagingUtilities = Meldanix.Integrations.MessagingUtilities;

	internal class Execution : ExecutionBase<Configuration, IWorkItem>
	{
		private readonly ITaskExecutionUtils _taskExecutionUtils;
		private readonly IPropertyBagService _propertyBagService;

		public Execution(ITaskExecutionUtils taskExecutionUtils, IPropertyBagService propertyBagService)
		{
			Guard.VerifyArgumentNotNull(taskExecutionUtils, nameof(taskExecutionUtils));
			Guard.VerifyArgumentNotNull(propertyBagService, nameof(propertyBagService));
			_taskExecutionUtils = taskExecutionUtils;
			_propertyBagService = propertyBagService;
		}

		public override ExecutionResult Execute(ISession sessionIn, IWorkItem item, IQueue queue,
			Configuration configuration, ITaskExecutionArgs args)
		{
			Guard.VerifyArgumentNotNull(sessionIn, nameof(sessionIn));
			Guard.VerifyArgumentNotNull(item, nameof(item));
			Guard.VerifyArgumentNotNull(configuration, nameof(configuration));
			Guard.VerifyArgumentNotNull(args, nameof(args));

			// Status starts as Failed, so a failed check below leaves the task marked failed, and
			// so does a configuration in which every entry is skipped.
			args.LastExecutionStatus = LastExecutionStatus.Failed;

			Session session = (Session)sessionIn;

			// The work item must be a MessageItemWorkItem: the as-cast yields null for any other
			// type, and this check rejects that before MessageItem is read.
			MessagingUtilities.VerifyArgumentNotNull(item as MessageItemWorkItem, "workitem");
			EISMessageItem messageItem = (item as MessageItemWorkItem).MessageItem;
			MessagingUtilities.VerifyArgumentNotNull(messageItem, "messageItem");

			PropertyInfoCollection properties = configuration.PropertyInfoCollection;

			args.LastExecutionStatus = LastExecutionStatus.Failed;

			IPropertyBag itemProps = _taskExecutionUtils.PropertyBags.GetPropertyBag(args.Session, configuration.PropertyBagType, item, args);
			foreach (PropertyInfo prop in properties.Properties)
			{
				// Success is set when any entry is processed, even one whose search found nothing
				// and whose property was removed. Only entries with a blank name don't count, so
				// three entries with one blank name still give Success.
				if (GetNewPropertyValue(prop, itemProps, args, messageItem))
				{
					args.LastExecutionStatus = LastExecutionStatus.Success;
				}
			}

			return ExecutionResult.None;
		}

		/// <summary>
		/// Returns false only when the entry has no property name; every named entry returns true,
		/// whether its value was set or removed.
		/// </summary>
		private bool GetNewPropertyValue(PropertyInfo config, IPropertyBag props, ITaskExecutionArgs args, EISMessageItem messageItem)
		{
			bool setResult;

			if (String.IsNullOrWhiteSpace(config.PropertyName))
			{
				args.WorkflowTrace.Write($"Property name was not configured for Action [{args.TaskID}] {args.TaskName}");
				setResult = false;
			}
			else
			{
				string property = config.PropertyValue;

				// This is no longer a blob search; we're only searching message properties!
				string[] resultSet = messageItem.FindValueInMessageProperties(EisMessageItemProperty.MessageItemPropertyUsage.All, (Meldanix.Integrations.SetPropFromMsgItemSourceType)config.SourceType, property);

				// The match count picks the stored shape: none removes the property, one stores
				// the single string, and two or more store the whole string array.
				int count = resultSet.Count();
				if (count == 0)
				{
					props.Remove(config.PropertyName);
					args.WorkflowTrace.Write("Deleting property {0}", config.PropertyName);
				}
				else if (count == 1)
				{
					_propertyBagService.SetProperty(props, args.WorkflowTrace, config.PropertyName, resultSet[0]);
					args.WorkflowTrace.Write("Setting property " + config.PropertyName + " to " + resultSet[0]);
				}
				else
				{
					_propertyBagService.SetProperty(props, args.WorkflowTrace, config.PropertyName, resultSet);
					args.WorkflowTrace.Write($"Setting property {config.PropertyName} to {resultSet}");
				}

				setResult = true;
			}

			return setResult;
		}
	}
}
