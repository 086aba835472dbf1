/*
 * Decides whether a document work item's renditions match a file type, returning
 * ExecutionResult.True on a match and False otherwise. Execute resolves the file type ID from the
 * configuration, falling back to the document type's own, then takes one of two paths. With an ID
 * of zero it only asks whether any revision has more than one rendition. Otherwise it gathers the
 * chosen revisions, then their renditions, and compares each rendition's file type ID. Reads of
 * revisions and renditions are wrapped in overrides of the ManageRenditions document type
 * privilege check.
 */
using Meldanix.Workflow.Shared;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.Tasks.Rules.CheckDocumentFileFormat;
using System.Collections.Generic;

namespace Meldanix.Workflow.Core.Tasks.Rules.CheckDocumentFileFormat
{
    internal class Execution : ExecutionBase<TaskConfiguration, IWorkItem>
    {
        private readonly ITaskExecutionUtils _taskExecutionUtils;

        public Execution(ITaskExecutionUtils taskExecutionUtils)
        {
            Guard.VerifyArgumentNotNull(taskExecutionUtils, "taskExecutionUtils");
            _taskExecutionUtils = taskExecutionUtils;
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

            IDocument document = _taskExecutionUtils.WorkItems.GetWorkItemAs<IDocument>(item);

            long fileTypeId = configuration.FileTypeID;
            // A configured value of -1 defers to the document type: with -1 configured and a
            // document type file type of 7, renditions are compared with 7; if the document type
            // also yields 0, the zero branch below runs instead.
            if (fileTypeId == -1)
            {
                fileTypeId = document.DocumentType.FileTypeID;
            }

            ExecutionResult result = ExecutionResult.False;

            // Zero ignores file types altogether: the result is True as soon as one revision holds
            // two or more renditions, and False for a document whose revisions have at most one
            // each.
            if (fileTypeId == 0)
            {
                using (session.Security.OverrideDocumentTypePrivilegeChecks(DocumentPrivilege.ManageRenditions))
                {
                    foreach (IRevision revision in document.Revisions)
                    {
                        if (revision.Renditions.Count > 1)
                        {
                            result = ExecutionResult.True;
                            break;
                        }
                    }
                }
            }
            else
            {
                List<IRevision> revisions = new List<IRevision>();

                if (configuration.LatestRevisionOnly)
                {
                    // The override covers collecting revisions; the later reads of Renditions
                    // and DefaultRendition run under their own override.
                    using (session.Security.OverrideDocumentTypePrivilegeChecks(DocumentPrivilege.ManageRenditions))
                    {
                        revisions.Add(document.LatestRevision);
                    }
                }
                else
                {
                    using (session.Security.OverrideDocumentTypePrivilegeChecks(DocumentPrivilege.ManageRenditions))
                    {
                        revisions.AddRange(document.Revisions);
                    }
                }

                List<IRendition> renditions = new List<IRendition>();
                using (session.Security.OverrideDocumentTypePrivilegeChecks(DocumentPrivilege.ManageRenditions))
                {
                    foreach (IRevision revision in revisions)
                    {
                        // With DefRenditionOnly, each revision adds at most its default rendition,
                        // and a revision with no renditions adds nothing rather than reading
                        // DefaultRendition.
                        if (configuration.DefRenditionOnly)
                        {
                            if (revision.Renditions.Count > 0)
                            {
                                renditions.Add(revision.DefaultRendition);
                            }
                        }
                        else
                        {
                            renditions.AddRange(revision.Renditions);
                        }
                    }
                }

                // The first match wins; an empty list, from no revisions or no renditions, leaves
                // the result False.
                foreach (IRendition rendition in renditions)
                {
                    if (rendition.FileType.ID == fileTypeId)
                    {
                        result = ExecutionResult.True;
                        break;
                    }
                }
            }
            return result;
        }
    }
}
