/*
 * Rule that asks the user a yes/no/cancel question and turns the answer into a rule result. When
 * the client supports question suspended tasks, Execute works out the captions, preferring
 * localized ones, expands the question text with a formatter, and returns a suspended task holding
 * the HTML form and the plain fields. Resume receives the answered task. When the client lacks
 * that support, Execute treats the question as answered Yes. Both the unsupported path and Resume
 * end in InternalResumeRule, which maps the answer to True, False or a break result. For Yes or No
 * it may also write the answer into a keyword on the document and then store the document.
 */
namespace Meldanix.Workflow.Core.Tasks.Rules.PromptUserWithQuestionBox
{
	using Meldanix.Core;
	using Meldanix.Keywords;
	using Meldanix.Workflow.Providers;
	using Meldanix.Workflow.Services;
	using Meldanix.Workflow.Shared;
	using Meldanix.Workflow.SuspendedTasks;
	using Meldanix.Workflow.Tasks;
	using Meldanix.Workflow.Tasks.Rules.PromptUserWithQuestionBox;
	using System;

	internal class Execution : ExecutionBase<TaskConfiguration, IWorkItem>
	{
		private readonly ITaskExecutionUtils _taskExecutionUtils;
		private readonly ITextFormatterProvider _textFormatterProvider;
		private readonly IHTMLBuilderService _htmlBuilder;

		public Execution(
				ITaskExecutionUtils taskExecutionUtils,
				ITextFormatterProvider textFormatterProvider,
				IHTMLBuilderService htmlBuilder)
		{
			Guard.VerifyArgumentNotNull(taskExecutionUtils, "taskExecutionUtils");
			Guard.VerifyArgumentNotNull(textFormatterProvider, "textFormatterProvider");
			Guard.VerifyArgumentNotNull(htmlBuilder, "htmlBuilder");

			_taskExecutionUtils = taskExecutionUtils;
			_textFormatterProvider = textFormatterProvider;
			_htmlBuilder = htmlBuilder;
		}

		public override ExecutionResult Execute(
				Meldanix.ISession session,
				IWorkItem item,
				IQueue queue,
				TaskConfiguration configuration,
				ITaskExecutionArgs args)
		{
			Guard.VerifyArgumentNotNull(session, "session");
			Guard.VerifyArgumentNotNull(item, "item");
			Guard.DoNotVerify(queue);
			Guard.VerifyArgumentNotNull(configuration, "configuration");
			Guard.VerifyArgumentNotNull(args, "args");

			ExecutionResult result = ExecutionResult.None;
			// Status starts as Unsuccessful, stays so while the question is pending, and is only
			// set to Success by InternalResumeRule on a Yes.
			args.LastExecutionStatus = LastExecutionStatus.Unsuccessful;

			// Without client support for question tasks the rule cannot wait for an answer, so it
			// proceeds as if Yes had been chosen.
			if (WorkflowUtils.DoesClientSupportSuspendedTask(SuspendedTaskType.Question, args))
			{
				// Each text prefers a localized value stored for this task ID and falls back to
				// the configured text: instructions hold the question, extra info the Yes caption,
				// default text the No caption, and extra info 2 the Cancel caption.
				ILocalizedConfigItem localizedItem = LocalizedConfigItem.GetLocalizedInstructions(
						session.DataSourceName,
						ConfigurationItemType.Task,
						args.TaskID);
				String sQuestionText = (localizedItem == null) ? configuration.QuestionText : localizedItem.TranslatedValue;

				localizedItem = LocalizedConfigItem.GetLocalizedExtraInfo(session.DataSourceName, ConfigurationItemType.Task, args.TaskID);
				String sYesButtonCaption = (localizedItem == null) ? configuration.YesButtonCaption : localizedItem.TranslatedValue;

				localizedItem = LocalizedConfigItem.GetLocalizedDefaultText(session.DataSourceName, ConfigurationItemType.Task, args.TaskID);
				String sNoButtonCaption = (localizedItem == null) ? configuration.NoButtonCaption : localizedItem.TranslatedValue;

				localizedItem = LocalizedConfigItem.GetLocalizedExtraInfo2(session.DataSourceName, ConfigurationItemType.Task, args.TaskID);
				String sCancelButtonCaption = (localizedItem == null) ? configuration.CancelButtonCaption : localizedItem.TranslatedValue;

				Meldanix.Workflow.PropertyBags.IPropertyBag pb = _taskExecutionUtils.PropertyBags.GetPropertyBag(session, configuration.PropertyBagType, item, args);
				// Only the question text goes through the formatter; the button captions are
				// passed to the form unchanged.
				ITextFormatter formatter = _textFormatterProvider.Create(session, item, args.LifeCycle, queue, pb, true);
				String sProcessedQuestionText = formatter.ExpandText(sQuestionText);

				String sHTML = _htmlBuilder.CreateQuestionBoxForm(
						session,
						sProcessedQuestionText,
						!configuration.HideCancelButton,
						sYesButtonCaption,
						sNoButtonCaption,
						sCancelButtonCaption);

				// The suspended task keeps the rendered HTML together with the expanded message,
				// the captions and the cancel flag.
				var suspTask = new QuestionSuspendedTask(item)
				{
					HTML = sHTML,
					Message = sProcessedQuestionText,
					YesButtonCaption = sYesButtonCaption,
					NoButtonCaption = sNoButtonCaption,
					CancelButtonCaption = sCancelButtonCaption,
					IncludeCancelButton = !configuration.HideCancelButton
				};

				result = new ExecutionResult(suspTask);
			}
			else
			{
				result = InternalResumeRule(args, configuration, session, item, SuspendedTaskResult.Yes);
			}

			return result;
		}

		public override ExecutionResult Resume(
				Meldanix.ISession session,
				IWorkItem item,
				IQueue queue,
				TaskConfiguration configuration,
				ITaskExecutionArgs args,
				ISuspendedTask genResumedTask)
		{
			Guard.VerifyArgumentNotNull(session, "session");
			Guard.VerifyArgumentNotNull(item, "item");
			Guard.DoNotVerify(queue);
			Guard.VerifyArgumentNotNull(configuration, "configuration");
			Guard.VerifyArgumentNotNull(args, "args");
			Guard.VerifyArgumentNotNull(genResumedTask, "genResumedTask");

			// The cast throws InvalidCastException if a suspended task of another type is passed
			// in.
			var resumedTask = (QuestionSuspendedTask)genResumedTask;
			SuspendedTaskResult iResult = resumedTask.Result;
			args.LastExecutionStatus = LastExecutionStatus.Unsuccessful;

			var result = InternalResumeRule(args, configuration, session, item, iResult);

			return result;
		}

		private ExecutionResult InternalResumeRule(ITaskExecutionArgs args, TaskConfiguration config, Meldanix.ISession session, IWorkItem item, SuspendedTaskResult suspResult)
		{
			Guard.VerifyArgumentNotNull(args, "args");
			Guard.VerifyArgumentNotNull(config, "config");
			Guard.VerifyArgumentNotNull(session, "session");
			Guard.VerifyArgumentNotNull(item, "item");

			ExecutionResult result;
			// Any answer other than Yes or No, such as Cancel, maps to a break result:
			// BreakCurrent when AbortTaskListOnly is set, BreakAll otherwise.
			switch (suspResult)
			{
				case SuspendedTaskResult.Yes:
					args.LastExecutionStatus = LastExecutionStatus.Success;
					result = ExecutionResult.True;
					break;
				case SuspendedTaskResult.No:
					args.LastExecutionStatus = LastExecutionStatus.Unsuccessful;
					result = ExecutionResult.False;
					break;
				default:
					if (config.AbortTaskListOnly) 
						result = ExecutionResult.BreakCurrent;
					else
						result = ExecutionResult.BreakAll;
					break;
			}

			// Only Yes or No answers are recorded; a cancelled question leaves every keyword
			// untouched.
			if (suspResult == SuspendedTaskResult.Yes || suspResult == SuspendedTaskResult.No)
			{
				if (config.AnswerKeywordTypeID > 0)
				{
					var kwType = _taskExecutionUtils.WorkItems.GetWorkItemAs<IWorkItemWithKeywords>(item).KeywordTypes.Find(config.AnswerKeywordTypeID);
					if (kwType != null)
					{
						bool result2 = false;
						// Text-like keyword types receive the configured Yes or No caption, not
						// the localized caption shown to the user.
						if (kwType.DataType == KeywordDataType.CharacterString
							|| kwType.DataType == KeywordDataType.MultiValuedKeyword
							|| kwType.DataType == KeywordDataType.SingleValuedKeyword
							|| kwType.DataType == KeywordDataType.SingleSelection)
						{
							if (suspResult == SuspendedTaskResult.Yes)
							{
								result2 = _taskExecutionUtils.Keywords.TryAddKeywordToDocument<String>(session, args.WorkflowTrace, _taskExecutionUtils.WorkItems.GetWorkItemAs<IWorkItemWithKeywords>(item), kwType.ID, config.YesButtonCaption);
							}
							else
							{
								result2 = _taskExecutionUtils.Keywords.TryAddKeywordToDocument<String>(session, args.WorkflowTrace, _taskExecutionUtils.WorkItems.GetWorkItemAs<IWorkItemWithKeywords>(item), kwType.ID, config.NoButtonCaption);
							}
						}
						else if (kwType.DataType == KeywordDataType.CurrencyValue
								 || kwType.DataType == KeywordDataType.Numeric)
						{
							// Numeric and currency keywords receive "1" for Yes and "0" for No
							// through the localized add; any other data type adds nothing and
							// leaves result2 false.
							if (suspResult == SuspendedTaskResult.Yes)
							{
								result2 = _taskExecutionUtils.Keywords.TryAddKeywordToDocumentLocalized(session, args.WorkflowTrace, _taskExecutionUtils.WorkItems.GetWorkItemAs<IWorkItemWithKeywords>(item), kwType.ID, "1");
							}
							else
							{
								result2 = _taskExecutionUtils.Keywords.TryAddKeywordToDocumentLocalized(session, args.WorkflowTrace, _taskExecutionUtils.WorkItems.GetWorkItemAs<IWorkItemWithKeywords>(item), kwType.ID, "0");
							}
						}
						// The document is stored only when a keyword value was actually added.
						if (result2)
						{
							WorkflowServerUtils.StoreDocument(session, item, StorageType.Password, StorageOptions.SaveTransaction | StorageOptions.ForceOverwrite, true);
						}
					}
				}
			}
			return result;
		}
	}
}
