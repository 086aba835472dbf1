/*
 * Fetches the combined signed document for an agreement and archives it as a new PDF document.
 * Execute reads the agreement ID from a configured keyword on the current document and validates
 * the target document type. It then has EndPointService.GetCombinedDocument write the combined
 * file to a temp file, and StoreNewDocument stores that file under the configured type with the
 * same keyword attached. The keyword passes from Execute to StoreNewDocument through the
 * thread-static agreementIDKeyword, so StoreNewDocument relies on Execute having set it earlier on
 * the same thread. Configuration and download problems surface as TaskTypeConfigurationException;
 * success sets StoppedBySystemClient and returns ExecutionResult.True.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using Meldanix.Applications.Web.Security;
using static Meldanix.Common.TempFileStorage;
using Meldanix.Core.SignatureIntegrations.Services;
using Meldanix.Core.Workflow.Tasks.Configuration.SignatureIntegrations.Actions.RetrieveFromAdobeSign;
using Meldanix.Workflow;
using Meldanix.Workflow.Tasks;
using MeldanixConfig = Meldanix.Core.Workflow.Tasks.Configuration.SignatureIntegrations.Actions.RetrieveFromAdobeSign.Configuration;
using Meldanix.SignatureService.Common.Interfaces;
using Meldanix.SignatureService.Common.Models;
using Keyword = Meldanix.Common.Core.Keywords.Keyword;
using Meldanix.Common.Core.Keywords;
using Meldanix.Common.Core.Configuration;
using Meldanix.Core.Applications;
using Meldanix.Logging;
using Microsoft.Extensions.Logging;


#pragma warning disable 1591

namespace Meldanix.Core.Workflow.Tasks.SignatureIntegrations.Actions.RetrieveFromAdobeSign
{
    internal class Execution : ExecutionBase<MeldanixConfig, IWorkItem>
    {
        
        private readonly ITaskExecutionUtils _taskExecutionUtils;
        /// <summary>
        /// This field is thread-static, so each thread has its own copy. It holds the keyword
        /// from the most recent Execute on that thread, and StoreNewDocument reads it.
        /// </summary>
        [ThreadStatic]
        private static Keyword agreementIDKeyword;
        
        public Execution(ITaskExecutionUtils taskExecutionUtils)
        {
            Meldanix.Common.Guard.VerifyArgumentNotNull(taskExecutionUtils, "taskExecutionUtils");
            _taskExecutionUtils = taskExecutionUtils;
        }

        public override ExecutionResult Execute(ISession sessionIn, IWorkItem item, IQueue queue, MeldanixConfig configuration,
            ITaskExecutionArgs args)
        {
            Meldanix.Common.Guard.VerifyArgumentNotNull(sessionIn, "sessionIn");
            Meldanix.Common.Guard.VerifyArgumentNotNull(item, "item");
            Meldanix.Common.Guard.VerifyArgumentNotNull(configuration, "configuration");
            Meldanix.Common.Guard.VerifyArgumentNotNull(args, "args");
            
            // A direct cast, so an ISession that is not a Session throws InvalidCastException
            // here.
            Session session = (Session)sessionIn;
            // This call starts the process and is required to be overwritten.
            args.LastExecutionStatus = LastExecutionStatus.Running;
            Document doc = item as Document;

            DocumentType signedDocType = null;

            // Without a KeywordTypeID entry nothing else is attempted and the else branch throws.
            if (configuration.TaskConfiguration.TryGetValue("KeywordTypeID", out ItemID agreementIdKeywordId))
            {
                // The configured ID must match an existing keyword type in this data source;
                // otherwise the task fails before any download.
                KeywordType agreementIdKeywordType = KeywordType.GetKeywordTypes(session.DataSourceName).Find(agreementIdKeywordId.DatabaseID);
                if (agreementIdKeywordType == null)
                {
                    throw new TaskTypeConfigurationException($"Invalid Keyword Type ID: {agreementIdKeywordId.DatabaseID}");
                }
                    
                // A DocTypeID that is missing, zero or negative leaves signedDocType null and
                // leads to the exception below.
                if (configuration.TaskConfiguration.TryGetValue("DocTypeID", out ItemID docTypeId) && docTypeId.DatabaseID > 0)
                {
                    signedDocType = DocumentType.FromID(session.DataSourceName, docTypeId.DatabaseID);
                }

                if (signedDocType == null)
                {
                    throw new TaskTypeConfigurationException(
                            $"The Signed Agreement Document Type is not configured correctly. Check configuration in OnBase Studio");
                }
                    
                // Two separate checks follow: null keywords means the type is not available on the
                // document, and an empty result means it has no value yet.
                doc.TryGetKeywords(agreementIdKeywordType, out var keywords);

                if (keywords == null)
                {
                    throw new TaskTypeConfigurationException($"Required Keyword Type is not configured or available on document");
                }

                if (keywords.FirstOrDefault() == null)
                {
                    throw new TaskTypeConfigurationException($"configured keyword for agreement id: {agreementIdKeywordType} - is empty: check configuration or verify " +
                                                    $"Document has already been uploaded and completed");
                }

                // Only the first value is used when the keyword has several. It is kept in the
                // thread-static field so StoreNewDocument can attach it to the new document.
                agreementIDKeyword = keywords.FirstOrDefault();

                
                // Both the stream and the temp file are disposed when these blocks end, which is
                // after StoreNewDocument has already read the file.
                using (Stream combinedDocument = new MemoryStream())
                {
                    using (TempFile combDocTempFile = CoreUtility.GetTempFileStorage(session)
                               .CreateNewTempFile("pdf"))
                    {

                        // The keyword's NormalizedString is passed as the agreement identifier,
                        // and the returned path is where the combined document was written.
                        string tempFilePath = EndPointService.GetCombinedDocument(session,
                            combinedDocument,
                            agreementIDKeyword.NormalizedString, combDocTempFile);

                        //If no temp file exists then nothing make it to that point in the execution
                        if (string.IsNullOrWhiteSpace(tempFilePath))
                        {
                            throw new TaskTypeConfigurationException(
                                $"Temp File was not created. Failure occurred when creating CombinedDocument");
                        }

                        // A null result covers both a missing temp file and a storage call that
                        // produced no document.
                        if (StoreNewDocument(session, signedDocType, tempFilePath) == null)
                        {
                            throw new TaskTypeConfigurationException(
                                $"Failed to Download Agreement from Adobe Sign, Returned Agreement was empty");
                        }

                    }
                }

            }
            else
            {
                throw new TaskTypeConfigurationException(
                        $"Failed to Download Agreement from AdobeSign. Keyword not assigned for Agreement ID, Check configuration of Action " +
                        $"or verify the selected Keyword Type is present on the Document Type.");
            }
            
            // Reached only when every check passed and the new document was stored.
            args.LastExecutionStatus = LastExecutionStatus.StoppedBySystemClient;
            return ExecutionResult.True;
        }
        
        /// <summary>
        /// Builds storage properties for a built-in PDF document of the given type whose only
        /// keyword is agreementIDKeyword, then stores the temp file's contents. It returns the new
        /// document, or null when the temp file is missing. After storing, it deletes the temp
        /// file; a failed delete is logged but does not fail the store.
        /// </summary>
        private static Meldanix.Core.Document StoreNewDocument(Session session, DocumentType newDocumentType, string tempFilePath)
        {
            Document newDoc = null;
            DocumentStorageProperties properties = new DocumentStorageProperties();
            properties.DocumentProperties.DocumentType = newDocumentType;
            properties.DocumentProperties.StorageType = Meldanix.Core.StorageType.BuiltIn;
            properties.SystemProperties.FileType =
                FileType.FromID(session.DataSourceName, Meldanix.FileTypes.AdobePdf);
            properties.KeywordProperties.Keywords = new KeywordList();
            properties.KeywordProperties.Keywords.Add(agreementIDKeyword);

            if (File.Exists(tempFilePath))
            {

                using (var pageData = new PageData(tempFilePath))
                {
                    newDoc = new StorageProvider(session)
                        .StoreNewDocument(pageData, properties);
                }
                
                try
                {
                    // Deletion runs only after the PageData block has ended. Any error here is
                    // only written to the error viewer, so the stored document is still returned.
                    File.Delete(tempFilePath);
                }
                catch (Exception ex)
                {
                    ErrorViewerWriter.WriteMessage("Unable to delete temp file '" + tempFilePath + "'");
                    ErrorViewerWriter.Write(ex);
                }

            }
            else
            {
                // Logged rather than thrown; the caller sees the null return and raises its own
                // exception.
                ErrorViewerWriter.WriteMessage("Unable to find temp file '" + tempFilePath + "' Storage failed");
            }

            return newDoc;
        }
        
    }
}
