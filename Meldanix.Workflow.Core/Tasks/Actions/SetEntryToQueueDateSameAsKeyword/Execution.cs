/*
 * Sets the date a work item entered its queue in the current life cycle from a date/time keyword
 * value. GetKeywordTypeID takes the keyword type either straight from configuration or from a
 * property bag value, which may be the name or number of a standard keyword type or the number of
 * a system keyword type. A result of zero means nothing was found, and Execute throws. Negative
 * IDs are read as system keyword values of the item and must be DateTime. Positive IDs take the
 * item's first keyword of that type. The date is written through the life cycle found by
 * args.LifeCycleID.
 */
using System;
using Meldanix.Common.Core;
using Meldanix.Common.Core.Keywords;
using Meldanix.Core;
using Meldanix.Keywords;
using Meldanix.Logging;
using Meldanix.Workflow.Providers;
using Meldanix.Workflow.Services;
using Meldanix.Workflow.Shared;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.Tasks.Actions.SetEntryToQueueDateSameAsKeyword;
using Microsoft.Extensions.Logging;
using KeywordType = Meldanix.Common.Core.Keywords.KeywordType;

namespace Meldanix.Workflow.Core.Tasks.Actions.SetEntryToQueueDateSameAsKeyword
{
	/// <summary>
	/// This is the execute task that will be executed during the life cycle process.
	/// </summary>
	class Execution : ExecutionBase<TaskConfiguration, IWorkItemWithKeywords>
	{
		/// <summary>
		/// Lifecycle provider
		/// </summary>
        private readonly ILifeCycleProvider _lifeCycleProvider;

		/// <summary>
		/// The property bag reader provider
		/// </summary>
		private readonly ITaskExecutionUtils _taskExecutionUtils;
        private readonly IPropertyBagService _propertyBagService;

        /// <summary>
        /// Ctor
        /// </summary>
        public Execution(ILifeCycleProvider lifeCycleProvider,
                         ITaskExecutionUtils taskExecutionUtils,
                         IPropertyBagService propertyBagService)
        {
            Guard.VerifyArgumentNotNull(lifeCycleProvider, nameof(lifeCycleProvider));
            Guard.VerifyArgumentNotNull(taskExecutionUtils, nameof(taskExecutionUtils));
            Guard.VerifyArgumentNotNull(propertyBagService, nameof(propertyBagService));

            _lifeCycleProvider = lifeCycleProvider;
            _taskExecutionUtils = taskExecutionUtils;
            _propertyBagService = propertyBagService;
        }

        /// <summary>
        /// Execute Task
        /// </summary>
        /// <param name="session"></param>
        /// <param name="item"></param>
        /// <param name="queue"></param>
        /// <param name="configuration"></param>
        /// <param name="args"></param>
        /// <returns></returns>
        public override ExecutionResult Execute(ISession session, IWorkItemWithKeywords item, IQueue queue,
			TaskConfiguration configuration, ITaskExecutionArgs args)
		{
			Guard.VerifyArgumentNotNull(session, nameof(session));
			Guard.VerifyArgumentNotNull(item, nameof(item));
			Guard.DoNotVerify(queue);
			Guard.VerifyArgumentNotNull(configuration, nameof(configuration));
			Guard.VerifyArgumentNotNull(args, nameof(args));

			var result = ExecutionResult.None;

			var keywordTypeID = GetKeywordTypeID(session, item, args, configuration);

			// Zero is the "not found" value of GetKeywordTypeID, and also what an unset configured
			// ID holds.
			if (keywordTypeID == 0)
			{
				throw new TaskTypeConfigurationException("Keyword type has not been configured");
			}

			var workflowInstanceID = args.LifeCycleID;
			DateTime? value = null;

			// if system keyword
			if (keywordTypeID < 0)
			{
				// Negative IDs are read as system keywords, whose values come from the work item
				// in the context of this life cycle instance.
				var systemKeywordValue = _taskExecutionUtils.WorkItems.GetSystemKeywordValue(session, item, keywordTypeID,
					false, workflowInstanceID, true);

				// The runtime type must be exactly DateTime. A boxed DateTime passes, while a
				// value of any other type, such as a string, throws.
				if (systemKeywordValue.GetType() != typeof(DateTime))
				{
					throw new InvalidOperationException(string.Format("System keyword is not a date/time keyword: {0}",
						keywordTypeID));
				}

				args.WorkflowTrace.Write(string.Format(
					"Setting entry to queue based on system keyword type id {0} with value {1}", keywordTypeID,
					systemKeywordValue));

				value = (DateTime)systemKeywordValue;
			}
			else
			{
				// standard keyword
				var keywordType = KeywordType.FromID(session.DataSourceName, keywordTypeID);
				// The ID was positive but is not defined in this data source, which is treated as
				// a configuration error.
				if (keywordType == null)
				{
					throw new TaskTypeConfigurationException(string.Format("Unable to find keyword type with ID {0}",
						keywordTypeID));
				}

				// Only the first keyword of the type is used. If the item has none, value stays
				// null and the task ends as NotExecuted without an error.
				if (item.TryGetFirstKeyword(keywordType, out IKeyword keyword))
				{
					args.WorkflowTrace.Write(string.Format("Setting entry to queue based on keyword of type [{0}] {1}",
						keyword.KeywordType.ID, keyword.KeywordType.NameLocalized));
					value = keyword.GetValue<DateTime>();
				}
			}

			// The status is set only after the lookups, so the exceptions thrown above leave it as
			// the caller had it.
			args.LastExecutionStatus = LastExecutionStatus.NotExecuted;

			if (value != null)
			{
				// The life cycle is looked up by the workflow instance ID. A missing life cycle,
				// or a write that returns false, leaves the status NotExecuted.
				var lifeCycle = _lifeCycleProvider.GetLifeCycle(session.DataSourceName, workflowInstanceID);
				if (lifeCycle != null && lifeCycle.SetEntryDateForWorkItem(session.DataSourceName, item, value.Value))
				{
					args.LastExecutionStatus = LastExecutionStatus.Executed;
				}
			}

			return result;
		}

		/// <summary>
		/// Returns the correct keyword type ID
		/// </summary>
		private long GetKeywordTypeID(ISession session, IWorkItem item, ITaskExecutionArgs args,
			TaskConfiguration configuration)
		{
			Guard.VerifyArgumentNotNull(session, nameof(session));
			Guard.VerifyArgumentNotNull(item, nameof(item));
			Guard.VerifyArgumentNotNull(args, nameof(args));
			Guard.VerifyArgumentNotNull(configuration, nameof(configuration));

			// Stays 0 when the property is missing or matches nothing, which makes Execute throw.
			var keywordTypeID = 0L;
			if (configuration.FromProperty)
			{
				// if specified as a property, then it must be validated. Try to find the keyword type ID/Name first, then the system keyword value if not found
				var propertyBag = _taskExecutionUtils.PropertyBags.GetPropertyBag(session, configuration.PropertyBagType, item, args);

				if (_propertyBagService.TryGetProperty(propertyBag, args.WorkflowTrace, configuration.PropertyName, out string value))
				{
					// Standard keyword types are tried before system ones. For example, "Due Date"
					// can only match a standard type by name, while "-5" fails the standard lookup
					// and falls through to the system check.
					keywordTypeID = GetNonSystemKeywordTypeID(session.DataSourceName, value);
					if (keywordTypeID == 0)
					{
						keywordTypeID = GetSystemKeywordTypeID(value);
					}
				}

				// Logged to the error viewer and the workflow trace before Execute throws, so the
				// bad property value is on record.
				if (keywordTypeID == 0)
				{
					var logMessage = "The value '" + value + "' of property " + configuration.PropertyName +
									 " does not contain a valid keyword id/name";
					ErrorViewerWriter.Write(0, logMessage, LogLevel.Error);
					args.WorkflowTrace.Write(logMessage);
				}
			}
			else
			{
				// The configured ID is returned without validation. A negative value goes down the
				// system keyword path, and a positive one is checked by KeywordType.FromID.
				keywordTypeID = configuration.KeywordTypeID;
			}

			return keywordTypeID;
		}

		/// <summary>
		/// Returns ID given keyword type ID or name
		/// </summary>
		private long GetNonSystemKeywordTypeID(string dataSourceName, string keywordTypeIDorName)
		{
			Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));
			Guard.DoNotVerify(keywordTypeIDorName);

			var keywordTypeList = KeywordType.GetKeywordTypes(dataSourceName);
			var keywordType = keywordTypeList.Find(keywordTypeIDorName);
			
			// Lookup by name comes first, then lookup by parsed ID, so a type whose name is
			// numeric is chosen over the type with that ID.
			if ((keywordType == null) && (long.TryParse(keywordTypeIDorName, out long keywordTypeIDorNameValue)))
			{
				keywordType = keywordTypeList.Find(keywordTypeIDorNameValue);
			}

			if (keywordType != null)
			{
				return keywordType.ID;
			}

			return 0;
		}

		/// <summary>
		/// Returns ID given keyword type ID or name
		/// </summary>
		private long GetSystemKeywordTypeID(string keywordTypeIDorName)
		{
			Guard.DoNotVerify(keywordTypeIDorName);

			// A numeric string is returned as is only when DefaultKeywordTypes defines that
			// number. Names and undefined numbers both give 0.
			if (long.TryParse(keywordTypeIDorName, out var keywordTypeIDorNameValue))
			{
				if (Enum.IsDefined(typeof(DefaultKeywordTypes), keywordTypeIDorNameValue))
				{
					return keywordTypeIDorNameValue;
				}
			}
			return 0;
		}
	}
}
