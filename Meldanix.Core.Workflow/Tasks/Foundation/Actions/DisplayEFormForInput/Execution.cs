/*
 * Shows related e-forms to the user one at a time through client-side suspended tasks. Execute
 * opens an enumerator over the item's related work items and walks it to the first e-form. It
 * suspends with a DisplayElectronicFormSuspendedTask that carries that form, a security clearance
 * and the enumerator itself. Each Resume records the outcome of the form just shown, tracks
 * whether any form was cancelled, and advances the same enumerator to the next e-form. The
 * sequence ends with BreakAll or None when cancel rules apply or the items run out. Whoever holds
 * the enumerator disposes it once no suspended task carries it on.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Common;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Workflow;
using Meldanix.Core.Workflow.Tasks.Configuration;
using Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.DisplayEFormForInput;
using Meldanix.Keywords;
using Meldanix.Logging;
using FenteLor;
using Meldanix.Types;
using Meldanix.Unity;
using Meldanix.Workflow;
using Meldanix.Workflow.SuspendedTasks;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.WorkItemQuery;
using Meldanix.Workflow.WorkItemQuery.Results;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.Core.Workflow.Tasks.Foundation.Actions.DisplayEFormForInput
{
    using Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.DisplayEFormForInput;
    class Execution : ExecutionBase<Configuration, IWorkItem>
    {
        private readonly ITaskExecutionUtils _taskExecutionUtils;

        public Execution(ITaskExecutionUtils taskExecutionUtils)
        {
            Guard.VerifyArgumentNotNull(taskExecutionUtils, nameof(taskExecutionUtils));

            _taskExecutionUtils = taskExecutionUtils;
        }

        public override ExecutionResult Execute(ISession sessionIn, IWorkItem item, IQueue queue, Configuration configuration, ITaskExecutionArgs args)
        {
            Guard.VerifyArgumentNotNull(sessionIn, nameof(sessionIn));
            Guard.VerifyArgumentNotNull(item, nameof(item));
            Guard.VerifyArgumentNotNull(configuration, nameof(configuration));
            Guard.VerifyArgumentNotNull(args, nameof(args));

            Session session = (Session)sessionIn;

            ExecutionResult result = ExecutionResult.None;

            args.LastExecutionStatus = LastExecutionStatus.Incomplete;

            IRelatedWorkItemResults results = null;

            bool cancelPressed = false;

            try
            {
                // The related-items enumerator is shared across suspensions: it is stored on the
                // suspended task and advanced again in Resume, so each call shows at most one
                // e-form.
                results = _taskExecutionUtils.WorkItems.GetRelatedItems(session, item, false, args,
                    configuration.RelatedConfiguration);

                bool foundEForm = false;

                // Items that are not documents, or documents that are not e-forms, are logged as
                // errors and skipped; the loop ends at the first e-form or when the items run out.
                while (!foundEForm && results.MoveNext())
                {
                    var eForm = results.Current as Document;
                    // If not null, then we're guaranteed to get a document
                    if (eForm != null)
                    {
                        foundEForm = IsEForm(eForm);
                    }

                    if (foundEForm)
                    {
                        result = InternalExecute(session, item, results.Current, args, cancelPressed);

                        // Ownership of the enumerator moves to the suspended task so that Resume
                        // can continue from the next item.
                        if (result.Type == ExecutionResultType.SuspendedTask)
                        {
                            ((DisplayElectronicFormSuspendedTask) result.SuspendedTask).RelatedItems = results;
                        }
                    }
                    else
                    {
                        ErrorViewerWriter.Write(TaskLoggingCategories.WorkflowTaskType, string.Format("Current related Item ID {0} you are attempting to display is not a valid e-form!", results.Current.IdentificationStringShort), Microsoft.Extensions.Logging.LogLevel.Error);
                    }
                }
            }
            finally
            {
                // The enumerator is disposed only when it was not handed on, which includes the
                // case where an e-form was found but the client cannot show it.
                if (result.Type != ExecutionResultType.SuspendedTask)
                {
                    results?.Dispose();
                }
            }

            return result;
        }

        public override ExecutionResult Resume(ISession sessionIn, IWorkItem item, IQueue queue, Configuration configuration, ITaskExecutionArgs args, ISuspendedTask resumedTaskIn)
        {
            Guard.VerifyArgumentNotNull(sessionIn, nameof(sessionIn));
            Guard.VerifyArgumentNotNull(item, nameof(item));
            Guard.VerifyArgumentNotNull(configuration, nameof(configuration));
            Guard.VerifyArgumentNotNull(args, nameof(args));
            Guard.VerifyArgumentNotNull(resumedTaskIn, nameof(resumedTaskIn));

            Session session = (Session)sessionIn;

            DisplayElectronicFormSuspendedTask resumeTask = (DisplayElectronicFormSuspendedTask)resumedTaskIn;

            ExecutionResult result = ExecutionResult.None;

            // The cancel state travels on the suspended task from form to form, so a cancel
            // earlier in the sequence is remembered.
            bool cancelPressed = resumeTask.CancelPressedOnAtLeastOneForm;

            // Sets the status from this form's result and may return BreakAll on cancel; in that
            // case the enumerator is not advanced and is disposed below.
            result = InternalResume(session, item, resumeTask, args, configuration.CancelCurrentAndSubsequentForms, ref cancelPressed);

            IRelatedWorkItemResults results = null;

            try
            {
                results = resumeTask.RelatedItems;

                if (result != ExecutionResult.BreakAll)
                {
                    bool foundEForm = false;

                    // Example: three e-forms, CancelCurrentAndSubsequentForms off, and the user
                    // cancels the second. The third is still shown with
                    // CancelPressedOnAtLeastOneForm true, and BreakAll is returned when the items
                    // run out. With the setting on, cancelling the second returns BreakAll at once
                    // and the third is never shown.
                    while (!foundEForm)
                    {
                        if (results.MoveNext())
                        {
                            var eForm = results.Current as Document;
                            // If not null, then we're guaranteed to get a document
                            if (eForm != null)
                            {
                                foundEForm = IsEForm(eForm);
                            }

                            if (foundEForm)
                            {
                                result = InternalExecute(session, item, results.Current, args, cancelPressed);

                                if (result.Type == ExecutionResultType.SuspendedTask)
                                {
                                    ((DisplayElectronicFormSuspendedTask) result.SuspendedTask).RelatedItems = results;
                                }
                            }
                            else
                            {
                                ErrorViewerWriter.Write(TaskLoggingCategories.WorkflowTaskType, string.Format("Current related Item ID {0} you are attempting to display is not a valid e-form!", results.Current.IdentificationStringShort), Microsoft.Extensions.Logging.LogLevel.Error);
                            }
                        }
                        else if (cancelPressed)
                        {
                            result = ExecutionResult.BreakAll;
                            break;
                        }
                        else
                        {
                            break;
                        }
                    }
                }
            }
            finally
            {
                if (result.Type != ExecutionResultType.SuspendedTask)
                {
                    results?.Dispose();
                }
            }

            return result;
        }

        #region Implementation

        private ExecutionResult InternalExecute(Session session, IWorkItem content, IWorkItem relatedContent, ITaskExecutionArgs args, bool cancelPressed)
        {
            ExecutionResult result = ExecutionResult.None;

            // Without client support this returns None, and the callers' loops still stop because
            // an e-form was found.
            if (args.IsSuspendedTaskTypeSupportedByClient(SuspendedTaskType.DisplayEFormForInput))
            {
                // The clearance for the related e-form is created unmanaged and serialized into a
                // one-item sequence so that it can travel with the suspended task.
                result =
                    new ExecutionResult(
                        new DisplayElectronicFormSuspendedTask(content)
                        {
                            EForm = (IDocument)relatedContent,
                            CancelPressedOnAtLeastOneForm = cancelPressed,
                            SecurityClearances = Meldanix.EnumerableUtils.AsEnumerable(Meldanix.Workflow.Core.Security.WorkflowSecurityClearance.For(session, relatedContent, true).CreateUnmanagedClearance().AsSerializable())
                        });
            }

            return result;
        }

        private ExecutionResult InternalResume(Session session, IWorkItem content, DisplayElectronicFormSuspendedTask resumeTask, ITaskExecutionArgs args, bool cancelAllForms, ref bool cancelPressed)
        {
            // Only Release marks the task Completed; every other result, Cancel included, leaves
            // it Incomplete.
            if (resumeTask.Result == SuspendedTaskResult.Release)
            {
                args.LastExecutionStatus = LastExecutionStatus.Completed;
            }
            else
            {
                args.LastExecutionStatus = LastExecutionStatus.Incomplete;
            }

            if (resumeTask.Result == SuspendedTaskResult.Cancel)
            {
                cancelPressed = true;

                // A cancel with CancelCurrentAndSubsequentForms set ends the whole sequence;
                // without that setting only the flag is raised and later forms are still shown.
                if (cancelAllForms)
                {
                    return ExecutionResult.BreakAll;
                }
            }
            
            return ExecutionResult.None;
        }

        /// <summary>
        /// Determines if a document is an E-Form.  This is hard coded for the time being since there
        /// is no better way to determine if a document is an e-form unless something is added on that document
        /// that specified it as such.
        /// Would prefer to checkthe document for the E-DOC-RENDER-AGENT keyword but added lifecycle document do not
        /// contain any keywords.
        /// </summary>
        /// <param name="document">Document to check.</param>
        /// <returns>Return true if document is E-Form.  False otherwise.</returns>
        private bool IsEForm(Document document)
        {
            // Starts from the document's default file type and switches to the first page's file
            // type when the latest revision's default rendition has pages.
            FileType fileType = document.DefaultFileType;
            // Rendition and annotation privilege checks are overridden only for this page lookup,
            // and disposing the returned object ends the override.
            using (
                document.Session.Security.OverrideDocumentTypePrivilegeChecks(new List<DocumentPrivilege>
                {DocumentPrivilege.ViewRenditions, DocumentPrivilege.ViewAnnotations}))
            {
                if (document.DefaultRenditionOfLatestRevision.Pages.Count > 0)
                {
                    DocumentPage documentPage = document.DefaultRenditionOfLatestRevision.Pages[0];

                    fileType = documentPage.FileType;
                }
            }

            return fileType.DisplayType == DisplayType.EFormSchemaXml ||
                   fileType.DisplayType == DisplayType.EFormXmlFragment;
        }
        #endregion
    }

}
