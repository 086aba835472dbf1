/*
 * Copies the text of a work item's notes of one configured note type into a workflow property as a
 * string array. Execute checks the configuration and treats the item as a document to read its
 * notes newest first. It collects the first matching note or all of them, then writes the array,
 * or null when none match, into the chosen property bag.
 */
using System.Collections.Generic;
using System.Linq;
using Meldanix.Providers;
using Meldanix.Workflow.Services;
using Meldanix.Workflow.Shared;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.Tasks.Actions.SetPropertyValueToNoteContent;

namespace Meldanix.Workflow.Core.Tasks.Actions.SetPropertyValueToNoteContent
{
    class Execution : ExecutionBase<TaskConfiguration, IWorkItem>
    {
        private readonly ITaskExecutionUtils _taskExecutionUtils;
        private readonly IPropertyBagService _propertyBagService;
        private readonly INoteProvider _noteProvider;

        public Execution(ITaskExecutionUtils taskExecutionUtils, IPropertyBagService propertyBagService, INoteProvider noteProvider)
        {
            Guard.VerifyArgumentNotNull(taskExecutionUtils, nameof(taskExecutionUtils));
            Guard.VerifyArgumentNotNull(propertyBagService, nameof(propertyBagService));
            Guard.VerifyArgumentNotNull(noteProvider, nameof(noteProvider));

            _taskExecutionUtils = taskExecutionUtils;
            _propertyBagService = propertyBagService;
            _noteProvider = noteProvider;
        }

        public override ExecutionResult Execute(ISession session, IWorkItem item, IQueue queue, TaskConfiguration configuration, ITaskExecutionArgs args)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.VerifyArgumentNotNull(item, nameof(item));
            Guard.DoNotVerify(queue);
            Guard.VerifyArgumentNotNull(configuration, nameof(configuration));
            Guard.VerifyArgumentNotNull(args, nameof(args));

            // Failure is set before the configuration checks, so a thrown
            // TaskTypeConfigurationException leaves the status as failed.
            args.LastExecutionStatus = LastExecutionStatus.FailedToExecute;
            var result = ExecutionResult.None;

            if (string.IsNullOrWhiteSpace(configuration.PropertyName))
            {
                throw new TaskTypeConfigurationException("Property was not configured");
            }

            if (configuration.NoteTypeID <= 0)
            {
                throw new TaskTypeConfigurationException("Note type was not configured");
            }

            var workItem = _taskExecutionUtils.WorkItems.GetWorkItemAs<IDocument>(item);
            var noteTexts = new List<string>();

            // Ordering by descending CreationDateTime makes the single-note case pick the newest
            // note of the type. With SetPropertyToAll the array runs newest to oldest; for
            // example, notes created at 9:00 and 10:00 yield the 10:00 text first.
            foreach (var note in _noteProvider.GetNotes(workItem, false).OrderByDescending(o => o.CreationDateTime))
            {
                if (note.NoteType.ID == configuration.NoteTypeID)
                {
                    noteTexts.Add(note.Text);
                    if (!configuration.SetPropertyToAll)
                    {
                        break;
                    }
                }
            }

            var propertyBag = _taskExecutionUtils.PropertyBags.GetPropertyBag(session, configuration.PropertyBagType, item, args);

            if (noteTexts.HasItems())
            {
                // Even one matching note is stored as a one-element array, so readers of the
                // property see the same type either way.
                _propertyBagService.SetProperty(propertyBag, args.WorkflowTrace, configuration.PropertyName, noteTexts.ToArray());
            }
            else
            {
                // With no matching notes the property is set to null rather than removed from the
                // bag.
                _propertyBagService.SetProperty(propertyBag, args.WorkflowTrace, configuration.PropertyName, null);
            }

            args.LastExecutionStatus = LastExecutionStatus.Succeeded;
            return result;
        }
    }
}
