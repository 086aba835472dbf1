/*
 * Removes every note of one note type from the current document, or from each related item's
 * document. Execute resolves the note type ID through GetNoteTypeFromConfig, which either takes it
 * straight from the configuration or looks up a property value first by name and then by numeric
 * ID; Execute throws when no ID resolves. InternalExecute then gathers the matching notes and
 * removes them with note-type privilege checks suspended. Execute returns ExecutionResult.None on
 * every path.
 */
using System.Collections.Generic;

using Meldanix.Common;
using Meldanix.Core;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.Tasks.Actions.DeleteNote;
using Meldanix.Workflow.WorkItemQuery.Results;
using Meldanix.Workflow.Shared;
using Guard = Meldanix.Workflow.Shared.Guard;
using Meldanix.Workflow.Internal;
using Meldanix.Providers;
using Meldanix.Workflow.PropertyBags;
using Meldanix.Workflow.Services;

using Microsoft.Extensions.Logging;

namespace Meldanix.Workflow.Core.Tasks.Actions.DeleteNote
{
	internal class Execution : ExecutionBase<TaskConfiguration, IWorkItem>
	{
		private readonly ITaskExecutionUtils _taskExecutionUtils;
		private readonly IPropertyBagService _propertyBagService;
		private readonly ILegacyWorkflow _legacyWorkflow;
		private readonly INoteProvider _noteProvider;
		private readonly INoteTypeProvider _noteTypeProvider;

		public Execution(ITaskExecutionUtils taskExecutionUtils, IPropertyBagService propertyBagService, ILegacyWorkflow legacyWorkflow,
				INoteProvider noteProvider, INoteTypeProvider noteTypeProvider)
		{
			Guard.VerifyArgumentNotNull(taskExecutionUtils, nameof(taskExecutionUtils));
			Guard.VerifyArgumentNotNull(propertyBagService, nameof(propertyBagService));
			Guard.VerifyArgumentNotNull(legacyWorkflow, nameof(legacyWorkflow));
			Guard.VerifyArgumentNotNull(noteProvider, nameof(noteProvider));
			Guard.VerifyArgumentNotNull(noteTypeProvider, nameof(noteTypeProvider));

			this._taskExecutionUtils = taskExecutionUtils;
			this._propertyBagService = propertyBagService;
			this._legacyWorkflow = legacyWorkflow;
			this._noteProvider = noteProvider;
			this._noteTypeProvider = noteTypeProvider;
		}

		public override ExecutionResult Execute(
				Meldanix.ISession session,
				IWorkItem item,
				IQueue queue,
				TaskConfiguration config,
				ITaskExecutionArgs args)
		{
			Guard.VerifyArgumentNotNull(session, nameof(session));
			Guard.VerifyArgumentNotNull(item, nameof(item));
			Guard.DoNotVerify(queue);
			Guard.VerifyArgumentNotNull(config, nameof(config));
			Guard.VerifyArgumentNotNull(args, nameof(args));

			// The work item is viewed as a document once, up front. The single-item branch removes
			// notes through this view.
			Meldanix.IDocument document = this._taskExecutionUtils.WorkItems.GetWorkItemAs<Meldanix.IDocument>(item);
			long noteTypeID = GetNoteTypeFromConfig(session, config, args, item);

			// Zero or a negative ID means the type was neither configured nor resolved from the
			// property. The error is raised before anything is removed.
			if (noteTypeID <= 0)
			{
				throw new TaskTypeConfigurationException("Note type has not been configured");
			}

			ExecutionResult resultState = ExecutionResult.None;

			// Failure is the starting status. On the related branch it becomes Success once any
			// related item is processed, because InternalExecute sets Success unconditionally. It
			// stays Failure when no related items are found, or when the single item's keywords
			// are read-only.
			args.LastExecutionStatus = LastExecutionStatus.Failure;
			if (config.RelatedConfiguration == null)
			{
				if (!_taskExecutionUtils.Keywords.CheckIfKeywordsAreReadOnly(item, args))
				{
					resultState = this.InternalExecute(session, document, noteTypeID, args);
				}
			}
			else
			{
				using (IRelatedWorkItemResults workItems =
					_taskExecutionUtils.WorkItems.GetRelatedItems(session, item, includeItemsWithReadOnlyKeywords: false, executionArgs: args, relatedConfiguration: config.RelatedConfiguration))
				{
					// Loop through each related document
					while (workItems.MoveNext())
					{
						Meldanix.IDocument workItemDocument = this._taskExecutionUtils.WorkItems.GetWorkItemAs<Meldanix.IDocument>(workItems.Current);
						// The per-item result is not kept. The method's own result stays None on
						// this branch.
						this.InternalExecute(session, workItemDocument, noteTypeID, args);
					}
				}
			}

			return resultState;
		}

		private ExecutionResult InternalExecute(
				Meldanix.ISession session,
				Meldanix.IDocument document,
				long noteTypeID,
				ITaskExecutionArgs args)
		{
			Guard.VerifyArgumentNotNull(session, nameof(session));
			Guard.VerifyArgumentNotNull(document, nameof(document));
			Guard.DoNotVerify(noteTypeID);
			Guard.VerifyArgumentNotNull(args, nameof(args));

			ExecutionResult resultState = ExecutionResult.None;

			// Matching notes are collected first and removed in a second pass, which keeps the
			// removals apart from the enumeration of the notes the provider returned.
			var notes = this._noteProvider.GetNotes(document, false);
			List<INote> notesToDelete = new List<INote>();
			foreach (Meldanix.INote note in notes)
			{
				// Notes are matched by note type ID only.
				if (note.NoteType.ID == noteTypeID)
				{
					notesToDelete.Add(note);
				}
			}

			// Removal runs inside an override scope that exempts the session from all note-type
			// privilege checks, so missing rights on that type do not block the task. Disposing
			// the scope at the end of the using ends the exemption.
			using(session.Security.OverrideNoteTypePrivilegeChecks(NoteTypePrivilege.ExemptFromAll))
			{
				foreach (INote note in notesToDelete)
				{
					document.RemoveNote(note);
				}
			}

			// Success is set even when no note of the type was found, so an item without such
			// notes still counts as succeeded.
			args.LastExecutionStatus = LastExecutionStatus.Success;
			return resultState;
		}

		private long GetNoteTypeFromConfig(Meldanix.ISession session, TaskConfiguration config, ITaskExecutionArgs args, IWorkItem item)
		{
			Guard.VerifyArgumentNotNull(session, nameof(session));
			Guard.VerifyArgumentNotNull(config, nameof(config));
			Guard.VerifyArgumentNotNull(args, nameof(args));
			Guard.VerifyArgumentNotNull(item, nameof(item));

			// Zero is returned when nothing resolves, which Execute treats as unconfigured.
			long noteTypeID = 0;

			if (!config.IsNoteFromProp)
			{
				noteTypeID = config.NoteTypeID;
			}
			else
			{
				// A blank property name is a configuration error and throws immediately. An
				// unresolvable value, by contrast, is only logged.
				if (string.IsNullOrWhiteSpace(config.NotePropertyName))
				{
					throw new TaskTypeConfigurationException("Property name is not configured");
				}

				IPropertyBag propertyBag = this._taskExecutionUtils.PropertyBags.GetPropertyBag(session, config.PropertyBagType, item, args);
				string noteTypeValue;

				if (this._propertyBagService.TryGetProperty(propertyBag, args.WorkflowTrace, config.NotePropertyName, out noteTypeValue))
				{
					// The value is first matched as a note type name. Only when that fails and the
					// value parses as a long is it looked up as an ID; for example, "42" finds
					// type 42 unless a type is named "42".
					INoteType noteType = this._noteTypeProvider.GetNoteTypes(session.DataSourceName).Find(noteTypeValue);
					long longValue;
					if (noteType == null && long.TryParse(noteTypeValue, out longValue))
					{
						noteType = this._noteTypeProvider.GetNoteTypes(session.DataSourceName).Find(longValue);
					}

					if (noteType != null)
					{
						noteTypeID = noteType.ID;
					}
				}

				// An unresolved value is written to the error viewer log and to the workflow trace
				// before zero is returned, after which Execute throws.
				if (noteTypeID == 0)
				{
					string errorMessage = "The value '" + noteTypeValue + "' of property " + config.NotePropertyName +
						" does not contain a valid note name/id";
					Meldanix.Logging.ErrorViewerWriter.Write(0, errorMessage, LogLevel.Error);
					args.WorkflowTrace.Write(WorkflowTraceLevel.Error, errorMessage);
				}
			}

			return noteTypeID;
		}
	}
}
