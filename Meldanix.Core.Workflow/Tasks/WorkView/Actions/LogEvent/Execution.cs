using System;
using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.Core.Applications;
using Meldanix.Core.OnDemandDiagnostics;
using Meldanix.Workflow;
using Meldanix.Workflow.Core.Portfolios;
using Meldanix.Workflow.Tasks;
using Meldanix.WorkView;
using Meldanix.WorkView.Enumerations;
using Meldanix.WorkView.Providers;
using Meldanix.WorkView.Services;

namespace Meldanix.Core.Workflow.Tasks.WorkView.Actions.LogEvent
{
	using Configuration = Meldanix.Core.Workflow.Tasks.Configuration.WorkView.Actions.LogEvent.Configuration;

	internal class Execution : WorkViewExecutionServiceBase<Configuration, IWorkItem>
	{
		#region Constructor
		
		private readonly ITaskExecutionUtils _taskExecutionUtils;
		private readonly IReportProcessorFactory _reportProcessorFactory;
		private readonly IEventLogService _eventLogService;
		
		public Execution(ITaskExecutionUtils taskExecutionUtils, IObjectProvider objectProvider, IAttributeProvider attributeProvider, IReportProcessorFactory reportProcessorFactory, IEventLogService eventLogService) 
			: base(taskExecutionUtils, objectProvider, attributeProvider)
		{
			Guard.VerifyArgumentNotNull(taskExecutionUtils, nameof(taskExecutionUtils));
			Guard.VerifyArgumentNotNull(objectProvider, nameof(objectProvider));
			Guard.VerifyArgumentNotNull(attributeProvider, nameof(attributeProvider));
			Guard.VerifyArgumentNotNull(reportProcessorFactory, nameof(reportProcessorFactory));
			Guard.VerifyArgumentNotNull(eventLogService, nameof(eventLogService));

			_taskExecutionUtils = taskExecutionUtils;
			_reportProcessorFactory = reportProcessorFactory;
			_eventLogService = eventLogService;
		}
		#endregion Constructor
		#region ITaskExecutionService Members
		
		/// <summary>
		/// Executes a LogEvent task, logging a NewEvent to WorkView's event database table.
		/// </summary>
		/// <param name="sessionIn">The current open WorkView session.</param>
		/// <param name="itemIn">The Workflow Item being processed.</param>
		/// <param name="queue">The Queue that itemIn resides in.</param>
		/// <param name="configuration">The configuration of this LogEvent task.</param>
		/// <param name="args">The context in which this task is being executed.</param>
		/// <returns>
		/// 		<see cref="ExecutionResult.True"/> once the task completes execution
		/// 		and updates the argument list and/or target items if applicable.
		/// 	<see cref="ExecutionResult.Error"/> if an unhandled exception occurs.
		///   </returns>
		public override ExecutionResult Execute(ISession sessionIn, IWorkItem itemIn, IQueue queue, Configuration configuration, ITaskExecutionArgs args)
		{
			Guard.VerifyArgumentNotNull(sessionIn, nameof(sessionIn));
			Guard.VerifyArgumentNotNull(itemIn, nameof(itemIn));
			Guard.VerifyArgumentNotNull(configuration, nameof(configuration));
			Guard.VerifyArgumentNotNull(args, nameof(args));

			var session = (Session)sessionIn;
			SessionDiagnosticsHelper	diagnosticsHelper = GetLoggingHelper(session, "LogEvent");
			try
			{
				args.LastExecutionStatus = LastExecutionStatus.Success;

				// An undefined or missing type falls back to 0, so an out-of-range EventTypeID
				// never reaches the log as is.
				long eventType = 0;
				if (configuration.EventText.IsNullOrEmpty())
				{
					throw new TaskTypeConfigurationException("No text was provided for the event - cannot log an undescribed event.");
				}
				string eventText = configuration.EventText;

				// if a valid event type was configured, set it
				if (Enum.IsDefined(typeof(EventLogType), (EventLogType)(int)configuration.EventTypeID))
				{
					eventType = configuration.EventTypeID;
				}

				// figure out what we're working with
				long itemID = itemIn.ID;
				long itemClassID = itemIn.ClassID;
				// Called before any filtering so an item without a usable object context is caught
				// before the object is loaded.
				CheckObjectContextForNull(itemClassID, itemID);

				// regex scan to see if we should try to filter item attribute values into event text
				if (eventText.Contains("<<")) 
				{
					IObject target = GetWorkviewObject(session, itemIn);
					if (target != null) 
					{
						IReportProcessor reportProcessor = _reportProcessorFactory.CreateReportProcessor(session);
						reportProcessor.SourceWFPropertyBag = _taskExecutionUtils.PropertyBags.GetPropertyBag(
							args.Session, configuration.PropertyBagType, itemIn, args);

						eventText = reportProcessor.FilterString(eventText, target);
					}
				}

				// max length of event text is 255, silently trim any overages
				if (eventText.Length > 255)
				{
					eventText = eventText.Substring(0, 252) + "...";
				}

				_eventLogService.StoreEventLogEntry(session, (EventLogType)(int)eventType, itemID, itemClassID, eventText);

				return ExecutionResult.True;
			}
			catch (Exception ex)
			{
				return HandleExecutionException("LogEvent execution failed", queue, args, ex, diagnosticsHelper);
			}
		}
	
		#endregion 
	}
}
