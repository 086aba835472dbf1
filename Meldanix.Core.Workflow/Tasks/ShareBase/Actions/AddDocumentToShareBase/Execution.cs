/*
 * Uploads a workflow document, or each of its related documents, into a ShareBase folder. Execute
 * blocks on ExecuteAsync, which builds a client from the configured profile and resolves the
 * target library and folder path. It throws TaskTypeConfigurationException if either cannot be
 * found. InternalExecuteAsync then reads the default rendition of each document's latest revision
 * and uploads it under the document's name plus the rendition's extension.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using Meldanix.Applications.ShareBase;
using Meldanix.Common;
using Meldanix.Core.ShareBase;
using Meldanix.Localization;
using Meldanix.ShareBaseClient;
using Meldanix.ShareBaseSdk.Models;
using Meldanix.ShareBaseSdk;
using Meldanix.Workflow;
using Meldanix.Workflow.Services;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.WorkItemQuery.Results;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.Core.Workflow.Tasks.ShareBase.Actions.AddDocumentToShareBase
{
    internal class Execution : ExecutionBase<Configuration.ShareBase.Actions.AddDocumentToShareBase.Configuration, IWorkItem>
    {
        private readonly ITaskExecutionUtils _taskExecutionUtils;
        private readonly IPropertyBagService _propertyBagService;
        public Execution(ITaskExecutionUtils taskExecutionUtils, IPropertyBagService propertyBagService)
        {
            Guard.VerifyArgumentNotNull(taskExecutionUtils, "taskExecutionUtils");
            Guard.VerifyArgumentNotNull(propertyBagService, "propertyBagService");

            _taskExecutionUtils = taskExecutionUtils;
            _propertyBagService = propertyBagService;
        }

        public override ExecutionResult Execute(ISession sessionIn, IWorkItem item, IQueue queue, Configuration.ShareBase.Actions.AddDocumentToShareBase.Configuration configuration, ITaskExecutionArgs args)
        {
            // GetAwaiter().GetResult() blocks the calling thread and rethrows the original
            // exception rather than an AggregateException.
            return ExecuteAsync(sessionIn, item, queue, configuration, args).GetAwaiter().GetResult();
        }

        private async Task<ExecutionResult> ExecuteAsync(ISession sessionIn, IWorkItem item, IQueue queue, Configuration.ShareBase.Actions.AddDocumentToShareBase.Configuration configuration, ITaskExecutionArgs args)
        {
            Guard.VerifyArgumentNotNull(sessionIn, nameof(sessionIn));
            Guard.VerifyArgumentNotNull(item, nameof(item));
            Guard.VerifyArgumentNotNull(configuration, nameof(configuration));
            Guard.VerifyArgumentNotNull(args, nameof(args));

            Session session = (Session)sessionIn;

            ExecutionResult result = ExecutionResult.None;

            string taskName = Strings.GetString("Add Document to ShareBase");
            Document workItem = (Document)_taskExecutionUtils.WorkItems.GetWorkItemAs<IDocument>(item);

            //Get login information from configuration
            var profile = ShareBaseExecutionUtils.GetShareBaseProfileFromConfig(session, configuration.TaskConfiguration, taskName);
            const string proxyUA = "Meldanix.OnBase.Workflow.AddDocumentToShareBase";
            var encryptService = new ShareBaseCryptographyService(session.DataSourceName);
            // The decrypted value is passed with the profile's URL to build the client below.
            var id = encryptService.Decrypt(profile);

            // Setup the ShareBaseClient
            var sbClient = WorkflowUtilsForShareBase.GetShareBaseClient(profile.URL, id, proxyUA);

            // Get target ShareBase library from Configuration
            IShareBaseLibrary targetLibrary = ShareBaseExecutionUtils.GetShareBaseLibraryFromConfig(sbClient, session, configuration.TaskConfiguration, args);

            if (targetLibrary == null)
            {
                throw new TaskTypeConfigurationException("Add Document to Folder: No library found");
            }

            // Library and folder are resolved once and shared by every upload in this run, so all
            // related documents land in the same folder.
            var sbFullFolderPath = ShareBaseExecutionUtils.CreateFullShareBasePath(session, _taskExecutionUtils, _propertyBagService, configuration.TaskConfiguration, args, item, true);
            var sbFolder = ShareBaseExecutionUtils.GetShareBaseFolderFromLibAndPath(sbClient, targetLibrary, sbFullFolderPath);
            if (sbFolder == null)
            {
                throw new TaskTypeConfigurationException("Add Document to Folder: No ShareBase folder found");
            }

            //If there are no related documents to worry about, then process the incoming document
            if (configuration.RelatedConfiguration == null)
            {
                // result comes from InternalExecuteAsync, which returns ExecutionResult.None, and
                // LastExecutionStatus is not set in this branch.
                result = await InternalExecuteAsync(session, workItem, sbClient, sbFolder, args).ConfigureAwait(false);
            }
            //If the configuration is marked for the related documents, then execute against each
            else
            {
                using (var relatedDocuments = _taskExecutionUtils.WorkItems.GetRelatedItems(session, workItem, false, args, configuration.RelatedConfiguration))
                {
                    bool hasRelDocs = false;
                    while (relatedDocuments.MoveNext())
                    {
                        hasRelDocs = true;
                        // Related items that are not Documents are traced and skipped rather than
                        // failing the run.
                        Document relatedWorkItem = relatedDocuments.Current as Document;
                        if (relatedWorkItem == null)
                        {
                            args.WorkflowTrace.Write(WorkflowTraceLevel.Normal, "Work Item {0} is not a document", relatedDocuments.Current);
                            continue;
                        }

                        // Upload exceptions are not caught here, so one ends the loop and
                        // propagates out of Execute, leaving later related documents unprocessed.
                        await InternalExecuteAsync(session, relatedWorkItem, sbClient, sbFolder, args).ConfigureAwait(false);
                    }
                    // Success means at least one related item was enumerated, even if every one
                    // was skipped as a non-document; an empty set gives Failed, and the method
                    // still returns None in this branch.
                    args.LastExecutionStatus = hasRelDocs ? LastExecutionStatus.Success : LastExecutionStatus.Failed;
                }
            }

            return result;
        }

        private async Task<ExecutionResult> InternalExecuteAsync(Session session, Document document, IShareBaseClient SBClient, IShareBaseFolder sbFolder, ITaskExecutionArgs args)
        {
            ExecutionResult res = ExecutionResult.None;

            // Only the default rendition of the latest revision is uploaded; other revisions and
            // renditions are ignored.
            var defaultRend = document.DefaultRenditionOfLatestRevision;
            PageData pageData = new ShareBaseModule(session).GetPageData(defaultRend);
            string extension = pageData.GeneralProperties.Extension;

            var docName = document.Name;
            // Example: a document named "Invoice 42" whose page data reports extension "pdf" is
            // uploaded as "Invoice 42.pdf".
            var sbDocumentName = $"{docName}.{extension}";
            
            try
            {
                await SBClient.AddDocumentToFolderAsync(sbFolder.FolderId, sbDocumentName, pageData.Stream).ConfigureAwait(false);
            }
            catch
            {
                // The failure is traced at Error level and rethrown unchanged, so the caller still
                // sees the original exception.
                args.WorkflowTrace.Write(WorkflowTraceLevel.Error, "Error uploading document to ShareBase.  Name: {0}, Length: {1}, Folder: {2}", sbDocumentName, sbDocumentName.Length, sbFolder.FolderName);
                throw;
            }
            finally
            {
                // Runs after the awaited upload completes or fails, so pageData is disposed on
                // both paths and only once the upload is done with its stream.
                pageData.Dispose();
            }

            // Always ExecutionResult.None; the outcome is signalled by returning normally or by an
            // exception.
            return res;
        }
    }
}
