/*
 * Signs the default rendition of a document's latest revision inside a workflow. It signs either
 * directly with the user's default certificate or by suspending the task so the client can choose
 * a certificate. Execute requires the user to have signatures configured and gathers current-user
 * certificates, adding local-machine ones for process-based signers. When the default thumbprint
 * is among them, Execute works out whether to sign or cosign, signs, and completes the signature,
 * all with the ChangeSignature and CoSign checks overridden. Otherwise it narrows the certificates
 * with the data source's thumbprint filter and returns a SignDocument suspended task that carries
 * them. Resume runs the same style, sign and complete sequence with the thumbprint the client
 * returned, and only a completed signature sets the status to Success.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography.X509Certificates;
using Meldanix.Core.Signatures;
using Meldanix.Core.Workflow.Tasks.Configuration.DigitalSignatures.Actions.SignDocument;
using Meldanix.Expressions;
using Meldanix.Types;
using Meldanix.Workflow;
using Meldanix.Workflow.Core;
using Meldanix.Workflow.Core.Exceptions;
using Meldanix.Workflow.SuspendedTasks;
using Meldanix.Workflow.Tasks;
using Guard = Meldanix.Types.Guard;

namespace Meldanix.Core.Workflow.Tasks.DigitalSignatures.Actions.SignDocument
{
    /// <summary>
    /// Keeps only the injected task utilities between calls; the session, document, certificates
    /// and status all come from the arguments of each Execute or Resume call.
    /// </summary>
    internal class Execution : ExecutionBase<Configuration.DigitalSignatures.Actions.SignDocument.Configuration, IWorkItem>
    {
        private readonly ITaskExecutionUtils _taskExecutionUtils;

        /// <summary>
        /// Initializes a new instance of the <see cref="Execution"/> class.
        /// </summary>
        public Execution(ITaskExecutionUtils taskExecutionUtils)
        {
            Guard.VerifyArgumentNotNull(taskExecutionUtils, "taskExecutionUtils");
            _taskExecutionUtils = taskExecutionUtils;
        }

        /// <summary>
        /// Executes the item item using the configuration.
        /// </summary>
        /// <param name="sessionIn">The session.</param>
        /// <param name="item">The work item associated with the queue.</param>
        /// <param name="queue">The queue.</param>
        /// <param name="configuration">The configuration.</param>
        /// <param name="args">The execution arguments.</param>
        public override ExecutionResult Execute(ISession sessionIn, IWorkItem item, IQueue queue, Configuration.DigitalSignatures.Actions.SignDocument.Configuration configuration, ITaskExecutionArgs args)
        {
            Guard.VerifyArgumentNotNull(sessionIn, "sessionIn");
            Guard.VerifyArgumentNotNull(item, "item");
            Guard.VerifyArgumentNotNull(configuration, "configuration");
            Guard.VerifyArgumentNotNull(args, "args");

            // The cast to the concrete Session gives access to User, Security and DataSourceName;
            // a session of any other ISession type throws InvalidCastException here, before the
            // try block is entered.
            var session = (Session)sessionIn;
            // Signing needs Document members such as DefaultRenditionOfLatestRevision, so the
            // IDocument returned for the work item is cast to the concrete Document.
            var document = (Document)_taskExecutionUtils.WorkItems.GetWorkItemAs<IDocument>(item);

            var result = ExecutionResult.None;
            // Status is preset to Exception, so every exit that does not reach a completed
            // signature reports Exception. That includes the early return when a process-based
            // signer's default certificate is missing and the return of the suspended task.
            args.LastExecutionStatus = LastExecutionStatus.Exception;
            try
            {
                // Signature setup is checked before any certificate store is opened; the exception
                // passes through the catch below, which rethrows it.
                if (!WorkflowUtils.DoesUserHaveSignatures(session))
                {
                    throw new NoSignaturesException("User does not have any signatures configured.");
                }
                // The current-user store is always searched; process-based signers also get the
                // local-machine certificates appended, so a default certificate installed on the
                // server can match.
                var certificateCollection = DigitalSignatureUtility.GetCertificates(StoreLocation.CurrentUser);
                if (session.User.IsProcessBasedSigner)
                {
                    var machineCertificates = DigitalSignatureUtility.GetCertificates(StoreLocation.LocalMachine);
                    if (machineCertificates.Count > 0)
                    {
                        certificateCollection.AddRange(machineCertificates);
                    }
                }
                // The default certificate is held as a thumbprint string and compared with
                // X509Certificate2.Thumbprint using ordinal string equality, so a difference in
                // letter case gives no match.
                var defaultCertificateId = session.User.DefaultCertificate;
                // With no default thumbprint, direct signing is skipped entirely and control falls
                // through to filtering the certificates and offering them to the client.
                if (StringUtils.IsNotNullOrEmpty(defaultCertificateId))
                {
                    if (session.User.IsProcessBasedSigner)
                    {
                        var certificateFound = false;
                        foreach (X509Certificate2 cert in certificateCollection)
                        {
                            if (cert.Thumbprint == defaultCertificateId)
                            {
                                certificateFound = true;
                                break;
                            }
                        }
                        //if default cert not in users certificate collection and cannot find it on server
                        if(!certificateFound)
                        {
                            // A process-based signer is never offered a certificate choice: a
                            // missing default writes the reason to the workflow trace and returns
                            // None with status still Exception.
                            args.WorkflowTrace.Write("Default certificate could not be found on the server.");
                            return result;
                        }
                        if (certificateFound)
                        {
                            // The thumbprint itself is what SignDocument and CoSignDocument
                            // receive as their certificate argument.
                            var defaultCertificateFilePath = defaultCertificateId;
                            DigitalSignatureUtility.SigningMethod signingMethod = DigitalSignatureUtility.SigningMethod.None;
                            DigitalSignatureUtility.SigningResult signingResult = DigitalSignatureUtility.SigningResult.NotSigned;
                            // Signing and cosigning change signature data on the rendition, so
                            // those two privilege checks are overridden for the whole
                            // sign-and-complete sequence; the override ends when the using block
                            // is disposed.
                            using (session.Security.OverrideDocumentTypePrivilegeChecks(new List<DocumentPrivilege> { DocumentPrivilege.ChangeSignature, DocumentPrivilege.CoSign }))
                            {
                                // DetermineSigningStyle inspects the rendition and returns Sign or
                                // Cosign, together with the previous entry id and hash that a
                                // cosign must chain onto.
                                var signStyle = DigitalSignatureUtility.DetermineSigningStyle(session, document.DefaultRenditionOfLatestRevision, out var previousEntryId, out var previousHash, out signingMethod, out signingResult);
                                // One data-source timestamp is taken and passed to both the
                                // signing call and CompleteSignForDocument, so both record the
                                // same time.
                                var newDateTime = DataSource.GetDataSourceTime(session.DataSourceName);
                                string hash;
                                switch (signStyle)
                                {
                                    case DigitalSignatureUtility.SignStyle.Sign:
                                        hash = DigitalSignatureUtility.SignDocument(session, document.DefaultRenditionOfLatestRevision, defaultCertificateFilePath, newDateTime);
                                        break;
                                    case DigitalSignatureUtility.SignStyle.Cosign:
                                        hash = DigitalSignatureUtility.CoSignDocument(session, document.DefaultRenditionOfLatestRevision, defaultCertificateFilePath, previousHash, previousEntryId, newDateTime);
                                        break;
                                    default:
                                        // Any style other than Sign or Cosign counts as a
                                        // configuration error; nothing has been signed at this
                                        // point and status stays Exception.
                                        throw new TaskTypeConfigurationException(string.Concat("Unknown signing action '", signStyle.ToString(), "' specified."));
                                }
                                // Completion must follow the signing call because it records the
                                // hash that call returned, along with the style and previous entry
                                // id.
                                DigitalSignatureUtility.CompleteSignForDocument(session, document.DefaultRenditionOfLatestRevision, signStyle, previousEntryId, hash, newDateTime);
                            }
                            args.LastExecutionStatus = LastExecutionStatus.Success;
                            result = ExecutionResult.True;
                            return result;
                        }
                    }
                    //LEGACY
                    var signatureDataAccess = SignatureDataAccessRegistry.Instance.GetService().Create(session.DataSourceName);
                    // For signers who are not process-based, the default is used only if it
                    // survives the data source's thumbprint filter; a filtered-out default falls
                    // through to the client prompt below instead of failing.
                    certificateCollection = DigitalSignatureUtility.FilterCertificates(certificateCollection, signatureDataAccess.GetFilterThumbprintValues(session));
                    var foundCert = false;
                    foreach (X509Certificate2 cert in certificateCollection)
                    {
                        if (cert.Thumbprint == defaultCertificateId)
                        {
                            foundCert = true;
                            break;
                        }
                    }
                    if (foundCert)
                    {
                        var defaultCertificateFilePath = defaultCertificateId;
                        DigitalSignatureUtility.SigningMethod signingMethod = DigitalSignatureUtility.SigningMethod.None;
                        DigitalSignatureUtility.SigningResult signingResult = DigitalSignatureUtility.SigningResult.NotSigned;
                        using (session.Security.OverrideDocumentTypePrivilegeChecks(new List<DocumentPrivilege> { DocumentPrivilege.ChangeSignature, DocumentPrivilege.CoSign }))
                        {
                            var signStyle = DigitalSignatureUtility.DetermineSigningStyle(session, document.DefaultRenditionOfLatestRevision, out var previousEntryId, out var previousHash, out signingMethod, out signingResult);
                            var newDateTime = DataSource.GetDataSourceTime(session.DataSourceName);
                            string hash;
                            switch (signStyle)
                            {
                                case DigitalSignatureUtility.SignStyle.Sign:
                                    hash = DigitalSignatureUtility.SignDocument(session, document.DefaultRenditionOfLatestRevision, defaultCertificateFilePath, newDateTime);
                                    break;
                                case DigitalSignatureUtility.SignStyle.Cosign:
                                    hash = DigitalSignatureUtility.CoSignDocument(session, document.DefaultRenditionOfLatestRevision, defaultCertificateFilePath, previousHash, previousEntryId, newDateTime);
                                    break;
                                default:
                                    throw new TaskTypeConfigurationException(string.Concat("Unknown signing action '", signStyle.ToString(), "' specified."));
                            }
                            DigitalSignatureUtility.CompleteSignForDocument(session, document.DefaultRenditionOfLatestRevision, signStyle, previousEntryId, hash, newDateTime);
                        }
                        args.LastExecutionStatus = LastExecutionStatus.Success;
                        result = ExecutionResult.True;
                        return result;
                    }
                }
                // The same filter narrows the list the client will see, so only certificates
                // allowed by the data source's thumbprint values are offered.
                var defaultRepository = SignatureDataAccessRegistry.Instance.GetService().Create(session.DataSourceName);
                certificateCollection = DigitalSignatureUtility.FilterCertificates(certificateCollection, defaultRepository.GetFilterThumbprintValues(session));

                // If the client cannot handle a SignDocument suspended task, the method returns
                // None with status Exception and no signature applied.
                if (args.IsSuspendedTaskTypeSupportedByClient(SuspendedTaskType.SignDocument))
                {
                    // Resume receives this suspended task back, carrying the client's result and
                    // the thumbprint the user picked.
                    result = new ExecutionResult(new SignDocumentSuspendedTask(document)
                        {
                            Certificates = certificateCollection
                        });
                }
            }
            catch (Exception e)
            {
                args.LastExecutionStatus = LastExecutionStatus.Exception;
                throw e;
            }

            return result;
        }

        /// <summary>
        /// Called once the client answers the SignDocument suspended task. It reloads the document
        /// by item ID and signs with the returned thumbprint, using the same style, sign and
        /// complete steps as Execute.
        /// </summary>
        public override ExecutionResult Resume(ISession sessionIn, IWorkItem item, IQueue queue, Configuration.DigitalSignatures.Actions.SignDocument.Configuration configuration, ITaskExecutionArgs args, ISuspendedTask resumedTaskIn)
        {
            Guard.VerifyArgumentNotNull(sessionIn, "sessionIn");
            Guard.VerifyArgumentNotNull(item, "item");
            Guard.VerifyArgumentNotNull(configuration, "configuration");
            Guard.VerifyArgumentNotNull(args, "args");
            Guard.VerifyArgumentNotNull(resumedTaskIn, "resumedTaskIn");

            var session = (Session)sessionIn;
            var resumedTask = (SignDocumentSuspendedTask)resumedTaskIn;
            Document document;
            // The document is read with query security checks overridden so the lookup does not
            // depend on the user's query rights; a null result means the item is not a document,
            // and that throws before the try block.
            using (session.Security.OverrideDocumentQuerySecurityChecks())
            {
                document = Document.FromID(session, item.ID);
            }

            if (document == null)
            {
                throw new InvalidOperationException(string.Concat("The task does not support the work item type: ", item.IdentificationStringShort));
            }

            var result = ExecutionResult.None;
            try
            {
                // A client answer other than Success ends without signing: status becomes
                // Exception, and BreakAll is returned unless DoNotBreakProcessing is set, in which
                // case the result stays None.
                if (resumedTask.Result != SuspendedTaskResult.Success)
                {
                    args.WorkflowTrace.Write("No signature applied.");
                    args.LastExecutionStatus = LastExecutionStatus.Exception;
                    if (!configuration.DoNotBreakProcessing)
                    {
                        args.WorkflowTrace.Write("Task aborted");
                        result = ExecutionResult.BreakAll;
                    }
                    return result;
                }

                // Only the current-user store is checked here, and only for being non-empty; the
                // thumbprint from the client goes to signing without being matched against this
                // collection.
                var availableCertificates = DigitalSignatureUtility.GetCertificates(StoreLocation.CurrentUser);
                if (availableCertificates.Count == 0)
                {
                    throw new TaskTypeConfigurationException("No certificates found");
                }

                var certificateThumbprint = resumedTask.ThumbPrint;
                var signingMethod = DigitalSignatureUtility.SigningMethod.None;
                var signingResult = DigitalSignatureUtility.SigningResult.NotSigned;

                using (session.Security.OverrideDocumentTypePrivilegeChecks(new List<DocumentPrivilege> { DocumentPrivilege.ChangeSignature, DocumentPrivilege.CoSign }))
                {
                    var signStyle = DigitalSignatureUtility.DetermineSigningStyle(session, document.DefaultRenditionOfLatestRevision, out var previousEntryId, out var previousHash, out signingMethod, out signingResult);
                    var newDateTime = DataSource.GetDataSourceTime(session.DataSourceName);
                    string hash;
                    switch (signStyle)
                    {
                        case DigitalSignatureUtility.SignStyle.Sign:
                            hash = DigitalSignatureUtility.SignDocument(session, document.DefaultRenditionOfLatestRevision, certificateThumbprint, newDateTime);
                            break;
                        case DigitalSignatureUtility.SignStyle.Cosign:
                            hash = DigitalSignatureUtility.CoSignDocument(session, document.DefaultRenditionOfLatestRevision, certificateThumbprint, previousHash, previousEntryId, newDateTime);
                            break;
                        default:
                            throw new TaskTypeConfigurationException(string.Concat("Unknown signing action '", signStyle.ToString(), "' specified."));
                    }
                    DigitalSignatureUtility.CompleteSignForDocument(session, document.DefaultRenditionOfLatestRevision, signStyle, previousEntryId, hash, newDateTime);
                }

                // Success leaves the result as None; only the status tells the caller that the
                // signature was applied.
                args.LastExecutionStatus = LastExecutionStatus.Success;
            }
            catch (Exception e)
            {
                args.LastExecutionStatus = LastExecutionStatus.Exception;
                throw e;
            }

            return result;
        }
    }
}
