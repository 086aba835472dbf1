/*
 * Rule that tests whether the document behind a work item carries a note of a configured type, or,
 * in NotExists mode, that it carries none. Execute gets the note type ID from
 * GetNoteTypeIDFromTaskConfiguration. That method reads the ID either straight from the
 * configuration or from a property bag value, which may be given as a note type name or as a
 * numeric ID. An ID of zero means no note type was resolved, and Execute then throws a
 * configuration exception before any notes are read.
 */
namespace Meldanix.Workflow.Core.Tasks.Rules.NoteExists
{
	using Meldanix.Providers;
	using Meldanix.Workflow.PropertyBags;
	using Meldanix.Workflow.Services;
	using Meldanix.Workflow.Shared;
	using Meldanix.Workflow.Tasks;
	using Meldanix.Workflow.Tasks.Rules.NoteExists;
	using System;
	using System.Collections.Generic;
	using System.Linq;

	internal class Execution : ExecutionBase<TaskConfiguration, IWorkItem>
	{
		private readonly ITaskExecutionUtils _taskExecutionUtils;
		private readonly IPropertyBagService _propertyBagService;
		private readonly INoteTypeProvider _noteTypeProvider;
		private readonly INoteProvider _noteProvider;

		public Execution(
			ITaskExecutionUtils taskExecutionUtils,
			IPropertyBagService propertyBagService,
			INoteTypeProvider noteTypeProvider,
			INoteProvider noteProvider)
		{
			Guard.VerifyArgumentNotNull(taskExecutionUtils, "taskExecutionUtils");
			Guard.VerifyArgumentNotNull(propertyBagService, "propertyBagService");
			Guard.VerifyArgumentNotNull(noteTypeProvider, "noteTypeProvider");
			Guard.VerifyArgumentNotNull(noteProvider, "noteProvider");

			_taskExecutionUtils = taskExecutionUtils;
			_propertyBagService = propertyBagService;
			_noteTypeProvider = noteTypeProvider;
			_noteProvider = noteProvider;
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

			// Starts as False, so a document with no matching note answers False before any
			// inversion is applied.
			ExecutionResult result = ExecutionResult.False;

			IDocument doc = _taskExecutionUtils.WorkItems.GetWorkItemAs<IDocument>(item);
			long noteTypeID = GetNoteTypeIDFromTaskConfiguration(session, configuration, args, item);

			if (noteTypeID == 0L)
			{
				throw new TaskTypeConfigurationException("Note type has not been configured");
			}

			// The loop only needs to know whether at least one note has the wanted type ID, so it
			// stops at the first match.
			IEnumerable<INote> notes = _noteProvider.GetNotes(doc, false);
			foreach (INote note in notes.Where(o => o.NoteType.ID == noteTypeID))
			{
				result = ExecutionResult.True;
				break;
			}

			// NotExists flips the outcome: a matching note gives False, and no matching note gives
			// True.
			if (configuration.RuleBehavior == TaskConfiguration.Behavior.NotExists)
			{
				result = (result == ExecutionResult.True) ? ExecutionResult.False : ExecutionResult.True;
			}

			return result;
		}

		private long GetNoteTypeIDFromTaskConfiguration(Meldanix.ISession session, TaskConfiguration configuration, ITaskExecutionArgs args, IWorkItem workItem)
		{
			Guard.VerifyArgumentNotNull(session, "session");
			Guard.VerifyArgumentNotNull(configuration, "configuration");
			Guard.VerifyArgumentNotNull(args, "args");
			Guard.VerifyArgumentNotNull(workItem, "workItem");

			// Zero stands for "unresolved"; Execute checks for it and rejects it.
			long noteTypeID = 0L;
			if (configuration.IsNoteTypeIDFromProperty == false)
			{
				noteTypeID = configuration.NoteTypeID;
			}
			else
			{
				Meldanix.Workflow.PropertyBags.IPropertyBag propertyBag = _taskExecutionUtils.PropertyBags.GetPropertyBag(
					session,
					configuration.PropertyBagType,
					workItem,
					args);

				String noteTypeIDFromProperty;
				if (_propertyBagService.TryGetProperty<String>(propertyBag, args.WorkflowTrace, configuration.NoteTypeIDPropertyName, out noteTypeIDFromProperty))
				{
					var noteTypes = _noteTypeProvider.GetNoteTypes(session.DataSourceName);

					// The property value is first looked up as text; only if that finds nothing is
					// it parsed as a number, so "42" finds type 42 when no type matches the text
					// "42".
					var noteType = noteTypes.Find(noteTypeIDFromProperty);
					if (noteType == null)
					{
						Int64 noteTypeIDTemp;
						if (Int64.TryParse(noteTypeIDFromProperty, out noteTypeIDTemp))
						{
							noteType = noteTypes.Find(noteTypeIDTemp);
						}
					}

					if (noteType != null)
					{
						noteTypeID = noteType.ID;
					}
				}
				// Reached both when the property is absent and when its value matches no note
				// type; the error is logged and traced, and zero is returned for Execute to
				// reject.
				if (noteTypeID == 0L)
				{
					var msg = "The value '" + noteTypeIDFromProperty + "' of property " +
						configuration.NoteTypeIDPropertyName +
						" does not contain a valid note type name/id";

					Meldanix.Logging.ErrorViewerWriter.Write(0, msg, Microsoft.Extensions.Logging.LogLevel.Error);
					args.WorkflowTrace.Write(msg);
				}
			}

			return noteTypeID;
		}
	}
}
