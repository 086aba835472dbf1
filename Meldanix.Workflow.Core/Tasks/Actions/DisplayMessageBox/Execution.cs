/*
 * Shows the user a message box by suspending the workflow with a MessageSuspendedTask, when the
 * client supports that task type. Execute takes the configured message and replaces it with a
 * localized task instruction if one exists. It then expands the text against the item, lifecycle,
 * queue and property bag, and wraps it in an HTML form. Resume only reports success, and on every
 * path the status ends as Success.
 */
using Meldanix.Keywords;
using Meldanix.Types;
using Meldanix.Workflow.Internal;
using Meldanix.Workflow.PropertyBags;
using Meldanix.Workflow.Shared;
using Guard = Meldanix.Workflow.Shared.Guard;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.Tasks.Actions.DisplayMessageBox;
using Meldanix.Providers;
using Meldanix.Workflow.Providers;
using Meldanix.Workflow.Services;
using Meldanix.Workflow.SuspendedTasks;
using Microsoft.Extensions.DependencyInjection;
using Meldanix.Unity;

namespace Meldanix.Workflow.Core.Tasks.Actions.DisplayMessageBox
{
	internal class Execution : ExecutionBase<TaskConfiguration, IWorkItem>
	{
		private readonly ITaskExecutionUtils _taskExecutionUtils;
		private readonly ILocalizedConfigItemProvider _localizedConfigItemProvider;
		private readonly IHTMLBuilderService _htmlBuilder;
		private readonly ITextFormatterProvider _textFormatterProvider;

		/// <summary>
		/// Creates a new instances of <see cref="Execution"/>.
		/// </summary>
		public Execution(ITaskExecutionUtils taskExecutionUtils, ILocalizedConfigItemProvider localizedConfigItemProvider,
			IHTMLBuilderService htmlBuilder, ITextFormatterProvider textFormatterProvider)
		{
			Guard.VerifyArgumentNotNull(taskExecutionUtils, nameof(taskExecutionUtils));
			Guard.VerifyArgumentNotNull(localizedConfigItemProvider, nameof(localizedConfigItemProvider));
			Guard.VerifyArgumentNotNull(htmlBuilder, nameof(htmlBuilder));
			Guard.VerifyArgumentNotNull(textFormatterProvider, nameof(textFormatterProvider));

			_taskExecutionUtils = taskExecutionUtils;
			_localizedConfigItemProvider = localizedConfigItemProvider;
			_htmlBuilder = htmlBuilder;
			_textFormatterProvider = textFormatterProvider;
		}

		public override ExecutionResult Execute(
				Meldanix.ISession session,
				IWorkItem item,
				IQueue queue,
				TaskConfiguration configuration,
				ITaskExecutionArgs args)
		{
			Guard.VerifyArgumentNotNull(session, nameof(session));
			Guard.VerifyArgumentNotNull(item, nameof(item));
			Guard.DoNotVerify(queue);
			Guard.VerifyArgumentNotNull(configuration, nameof(configuration));
			Guard.VerifyArgumentNotNull(args, nameof(args));

			ILifeCycle workflowInstanceLifeCycle = args.LifeCycle;
			ExecutionResult resultState;
			// When the client cannot show message boxes, no text is built and the task completes
			// with None, still marked Success.
			if (args.IsSuspendedTaskTypeSupportedByClient(SuspendedTaskType.MessageBox))
			{
				string text = configuration.MessageText;
				ILocalizedConfigItem localizedInstructions =
					_localizedConfigItemProvider.GetLocalizedInstructions(session.DataSourceName, ConfigurationItemType.TaskInstruction, args.TaskID);
				if (localizedInstructions != null) {
					text = localizedInstructions.TranslatedValue;
				}


				IPropertyBag propertyBag = _taskExecutionUtils.PropertyBags.GetPropertyBag(session, configuration.PropertyBagType, item, args);
				// Expansion runs after localization, so placeholders in the translated text are
				// resolved too, using the property bag the configuration selects.
				text = this._textFormatterProvider.Create(session, item, workflowInstanceLifeCycle, queue, propertyBag, true).ExpandText(text);

				// The suspended task carries both the HTML form and the plain expanded text.
				string htmlString = this._htmlBuilder.CreateMessageBoxForm(session, text);
				resultState = new ExecutionResult(new MessageSuspendedTask(item)
					 {
						 HTML = htmlString,
						 Message = text
					 });
			}
			else
			{
				resultState = ExecutionResult.None;
			}

			// Success is set on both branches; no outcome of this method counts as failure.
			args.LastExecutionStatus = LastExecutionStatus.Success;
			return resultState;
		}

		public override ExecutionResult Resume(
			 Meldanix.ISession session,
			 IWorkItem item,
			 IQueue queue,
			 TaskConfiguration configuration,
			 ITaskExecutionArgs args,
			 ISuspendedTask resumedTask)
		{
			Guard.VerifyArgumentNotNull(session, nameof(session));
			Guard.VerifyArgumentNotNull(item, nameof(item));
			Guard.DoNotVerify(queue);
			Guard.VerifyArgumentNotNull(configuration, nameof(configuration));
			Guard.VerifyArgumentNotNull(args, nameof(args));
			Guard.VerifyArgumentNotNull(resumedTask, nameof(resumedTask));

			// Resuming only marks Success and returns None. The reply in resumedTask is checked
			// for null but not read.
			args.LastExecutionStatus = LastExecutionStatus.Success;
			return ExecutionResult.None;
		}

	}
}
