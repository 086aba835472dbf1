/*
 * Sends the current document, optionally with its related documents, to the signature service as a
 * new agreement and records the agreement ID on the document. Execute uploads each document's
 * bytes to obtain transient IDs. GatherCreateAgreementInfo fills in the name, message and
 * recipients from the property bag as configured, and EndPointService.CreateAgreement returns the
 * agreement ID and a signing URL. The ID is written into the configured keyword and the document
 * is stored. If the client supports DisplayURL suspended tasks, Execute suspends with the signing
 * URL, and Resume later ends the task with StoppedBySystemClient and ExecutionResult.True.
 */
using System;
using System.Collections.Generic;
using System.IO.Compression;
using System.Linq;
using System.Net.Mail;
using Meldanix.Applications.Web.Security;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.ExtensionMethods;
using Meldanix.Common.Core.Keywords;
using Meldanix.Core.SignatureIntegrations.Services;
using Meldanix.Core.Workflow.Tasks.Configuration.SignatureIntegrations.Actions.UploadToAdobeSign;
using Meldanix.Data.Legacy;
using Meldanix.SignatureService.Common.Interfaces;
using Meldanix.SignatureService.Common.Models;
using Meldanix.Workflow;
using Meldanix.Workflow.PropertyBags;
using Meldanix.Workflow.Services;
using Meldanix.Workflow.SuspendedTasks;
using Meldanix.Workflow.Tasks;
using MeldanixConfig = Meldanix.Core.Workflow.Tasks.Configuration.SignatureIntegrations.Actions.UploadToAdobeSign.Configuration;
using Keyword = Meldanix.Common.Core.Keywords.Keyword;

#pragma warning disable 1591

namespace Meldanix.Core.Workflow.Tasks.SignatureIntegrations.Actions.UploadToAdobeSign
{
    internal class Execution : ExecutionBase<MeldanixConfig, IWorkItem>
    {
        private readonly ITaskExecutionUtils _taskExecutionUtils;
        /// <summary>
        /// Used only by GatherCreateAgreementInfo to resolve the configured agreement name, message
        /// and recipient properties.
        /// </summary>
        private readonly IPropertyBagService _propertyBagService;

        public Execution(ITaskExecutionUtils taskExecutionUtils, IPropertyBagService propertyBagService)
        {
            Meldanix.Common.Guard.VerifyArgumentNotNull(taskExecutionUtils, "taskExecutionUtils");
            _taskExecutionUtils = taskExecutionUtils;
            _propertyBagService = propertyBagService;
        }

        public override ExecutionResult Execute(ISession sessionIn, IWorkItem item, IQueue queue, MeldanixConfig configuration, ITaskExecutionArgs args)
        {
            Meldanix.Common.Guard.VerifyArgumentNotNull(sessionIn, "sessionIn");
            Meldanix.Common.Guard.VerifyArgumentNotNull(item, "item");
            Meldanix.Common.Guard.VerifyArgumentNotNull(configuration, "configuration");
            Meldanix.Common.Guard.VerifyArgumentNotNull(args, "args");
            Session session = (Session)sessionIn;

            // This call starts the process and is required to be overwritten.
            args.LastExecutionStatus = LastExecutionStatus.Running;
            ExecutionResult result = ExecutionResult.None;

            // The property bag is resolved through args.Session rather than the session parameter.
            var propertyBag = _taskExecutionUtils.PropertyBags.GetPropertyBag(args.Session, configuration.PropertyBagType, item, args);
            var es = new EmbeddedSendInfo();
            IWorkflowTrace trace = args.WorkflowTrace;

            // get item to send
            DocumentList docsToSend = new DocumentList();
            // The current item goes first, so its transient ID is first in the list sent to
            // CreateAgreement, ahead of any related documents.
            Document docToUpload = item as Document;
            docsToSend.Add(docToUpload);

            // Checked before any upload so a missing keyword setting fails without contacting the
            // signature service.
            if (!configuration.TaskConfiguration.TryGetValue("KeywordTypeID", out ItemID agreementIdKeywordTypeId))
            {
                throw new TaskTypeConfigurationException("Adobe Sign Integration error. No Keyword configured in Task configuration. No Keyword was assigned for the Agreement ID to be Stored in.");
            }

            // Check to see if we need to collect documents from related
            // this needs to be a list to allow the new adobe process to handle multiple docs
            if (configuration.TaskConfiguration.TryGetValue("IncludeRelatedDocs", out bool include) && include && configuration.RelatedConfiguration != null)
            {
                foreach (var subItem in _taskExecutionUtils.WorkItems.GetRelatedItems(session, item, false, args,
                    configuration.TaskConfiguration.RelatedConfiguration))
                {
                    if (subItem.WorkItemType == WorkItemType.Document)
                    {
                        Document docOfInterest = subItem as Document;
                        docsToSend.Add(docOfInterest);
                    }
                }
            }

            //upload files to temporary document ids for the agreement
            List<string> transientDocIds = new List<string>();
            // Each document is downloaded and uploaded in list order, giving one transient ID per
            // document; for example, the item plus two related documents yields three IDs in the
            // same order.
            foreach (Document doc in docsToSend)
            {
                var downloadedDocument = EndPointService.GetDocumentBytes(doc, session);
                string transientDocumentId = EndPointService.UpLoadDocument(downloadedDocument);
                
                transientDocIds.Add(transientDocumentId);
            }

            // call Adobe to create draft agreement
            IEmbeddedSendInfo sendUrlInfo = EndPointService.CreateAgreement(GatherCreateAgreementInfo(trace, propertyBag, configuration, transientDocIds));

            // grab embedded signing url
            if (sendUrlInfo == null)
            {
                // Reached when CreateAgreement returns null; nothing has been written to the
                // document yet at this point.
                throw new TaskTypeConfigurationException("EmbeddedSend info was empty. Failure occured when creating agreement");
            }

            // This ID is what later lookups read back from the keyword to find the agreement.
            string agreementId = sendUrlInfo.ID;

            //write agreementId to keyword as configured by the action
            KeywordType agreementIdKeywordType = KeywordType.GetKeywordTypes(session.DataSourceName).Find(agreementIdKeywordTypeId.DatabaseID);
            // If the document already has a value of this type, the first one is overwritten with
            // the new ID; otherwise a new keyword value is added by type ID.
            var keywords = docToUpload.GetKeywordsOfType(agreementIdKeywordType);
            Keyword agreementIdKeyword = null;

            if (keywords.Count() > 0)
            {
                agreementIdKeyword = keywords.FirstOrDefault();
                agreementIdKeyword.SetValue(agreementId);
                _taskExecutionUtils.Keywords.TryAddKeywordToDocument(session, trace, docToUpload, agreementIdKeyword);
            }
            else
            {
                _taskExecutionUtils.Keywords.TryAddKeywordToDocument(session, trace, docToUpload, agreementIdKeywordTypeId.DatabaseID, agreementId);
            }
     
            // Besides updating the document, these flags also refresh its last-modified and
            // keyword-modified timestamps.
            StorageOptions options = StorageOptions.UpdateDocument | StorageOptions.UpdateDocumentLastModifiedDateTime |
                                     StorageOptions.UpdateDocumentKeywordModifiedDateTime;

            // Persists the keyword change made above; without it the agreement ID would not be
            // saved on the document.
            WorkflowServerUtils.StoreDocument(session, docToUpload, StorageType.Native, options, true);

            string signingUrl = sendUrlInfo.Url;
            // When the client cannot show a URL, result stays ExecutionResult.None and no signing
            // URL is presented.
            if (args.IsSuspendedTaskTypeSupportedByClient(SuspendedTaskType.DisplayURL))
            {
                result = new ExecutionResult(new DisplayURLSuspendedTask(item) { URL = signingUrl });
            }

            return result;
        }

#pragma warning disable 1591
        /// <summary>
        /// Called when the DisplayURL suspended task resumes. It only validates its arguments and
        /// marks the task finished; resumedTask and the document are not inspected.
        /// </summary>
        public override ExecutionResult Resume(
            ISession session,
            IWorkItem item,
            IQueue queue,
            MeldanixConfig configuration,
            ITaskExecutionArgs args,
            ISuspendedTask resumedTask)
        {
            Meldanix.Common.Guard.VerifyArgumentNotNull(session, "session");
            Meldanix.Common.Guard.VerifyArgumentNotNull(item, "item");
            Meldanix.Common.Guard.VerifyArgumentNotNull(configuration, "configuration");
            Meldanix.Common.Guard.VerifyArgumentNotNull(args, "args");
            Meldanix.Common.Guard.VerifyArgumentNotNull(resumedTask, "resumedTask");
            // This call ends the process and is required to be overwritten.
            args.LastExecutionStatus = LastExecutionStatus.StoppedBySystemClient;
            return ExecutionResult.True;
        }

        /// <summary>
        /// Starts from the transient IDs, then fills each optional field only when its Is... flag
        /// exists and is true. In each case the configured value is a property name that is
        /// resolved through the property bag. Any exception while reading a field is replaced by a
        /// TaskTypeConfigurationException naming that field.
        /// </summary>
        private CreateAgreementInfo GatherCreateAgreementInfo(IWorkflowTrace trace,
            IPropertyBag props,
            MeldanixConfig configuration,
            List<string> transientDocIds)
        {
            var createAgreementInfo = new CreateAgreementInfo();

            createAgreementInfo.DocIDs = transientDocIds;

            // Pull agreement name if configured
            if (configuration.TaskConfiguration.TryGetValue("IsGetAgreementName",
                out bool isGetAgreementName))
            {
                // Is the agreement name property configured to have a value
                if (isGetAgreementName)
                {
                    //try to pull in the configured agreement name property from the prop bag
                    try
                    {
                        // The configuration holds the name of a property bag entry, not the
                        // agreement name itself.
                        string agreementNameProperty = (string)configuration.TaskConfiguration["AgreementName"];
                        _propertyBagService.TryGetProperty(props, trace, agreementNameProperty, out string agreementName);
                        createAgreementInfo.AgreementName = agreementName;
                    }
                    catch
                    {
                        throw new TaskTypeConfigurationException(
                            "Agreement Name Property is configured incorrectly or is empty and it is set to have a value : check studio configuration");
                    }
                }
            }

            // Pull agreement message if configured
            if (configuration.TaskConfiguration.TryGetValue("IsGetAgreementMessage",
                out bool isGetAgreementMessage))
            {
                // Is the agreement message property set to have a value
                if (isGetAgreementMessage)
                {
                    //try to pull in the configured agreement message property from the prop bag
                    try
                    {
                        // Same pattern as the name: the configured value names the property bag
                        // entry that holds the message.
                        string agreementMessageProperty = (string)configuration.TaskConfiguration["AgreementMessage"];
                        _propertyBagService.TryGetProperty(props, trace, agreementMessageProperty, out string agreementMessage);
                        createAgreementInfo.AgreementMessage = agreementMessage;
                    }
                    catch
                    {
                        throw new TaskTypeConfigurationException(
                            "Agreement Message Property is configured incorrectly or is empty and it is set to have a value : check studio configuration");
                    }
                }
            }

            // Pull agreement recipients if configured
            if (configuration.TaskConfiguration.TryGetValue("IsGetAutoPopRecips",
                out bool isGetAutoPopRecips))
            {
                // is the agreement recip property set to have a value
                if (isGetAutoPopRecips)
                {
                    // Invalid addresses are collected and thrown after the try block, so the
                    // catch-all below cannot replace this more specific message.
                    List<string> emailsToCheck = new List<string>();
                    bool emailToCheckFlag = false;
                    //try to pull in the configured agreement recipient property from the prop bag
                    try
                    {
                        string agreementRecipsProperty = (string)configuration.TaskConfiguration["AutoPopRecips"];
                        // If the array comes back null, ToList throws and the catch reports the
                        // recipients property as misconfigured.
                        _propertyBagService.TryGetPropertyArray(props, trace, agreementRecipsProperty, out string[] agreementRecips);
                        createAgreementInfo.Recipients = agreementRecips.ToList();
                        foreach (string email in createAgreementInfo.Recipients)
                        {
                            if (!IsValidEmail(email))
                            {
                                emailToCheckFlag = true;
                                emailsToCheck.Add(email);
                            }
                        }
                    }
                    catch
                    {
                        throw new TaskTypeConfigurationException(
                            "Agreement Recipients Property is configured incorrectly or is empty and it is set to have a value : check studio configuration");
                    }
                    if (emailToCheckFlag) 
                    {
                        throw new TaskTypeConfigurationException("Email address is formatted improperly for the following address(es): " + EnumerableExtensionMethods.ToDelimitedString(emailsToCheck, ",") + ". if more than one address is shown between the delimiter, there is a configuration issue with the insertion of addresses.");
                    }
                }
            }

            return createAgreementInfo;
        }

        bool IsValidEmail(string email)
        {
            try
            {
                var addr = new System.Net.Mail.MailAddress(email);
                return addr.Address == email;
            }
            catch
            {
                return false;
            }
        }

    }
}
