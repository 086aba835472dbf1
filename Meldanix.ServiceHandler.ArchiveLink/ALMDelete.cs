/*
 * Deletes an archived document, or one of its components, named by the docId and optional compId
 * request parameters. Execute looks the record up through DataAccess and rejects unknown ids. When
 * the record has retention active, it asks the ILM service whether deletion is allowed before
 * touching anything. It then borrows a session from the shared pool, removes the stored content
 * through that session and the matching records through DataAccess, and returns the session in a
 * finally block. Success is written to the response status only when every step finishes without
 * an exception.
 */
using System;
using Meldanix.Public;
using Meldanix.Types;
using Meldanix.Services;
using Meldanix.Core;
using Meldanix.Logging;
using Meldanix.SAPIntegration.Common;
using Meldanix.SAPIntegration.Common.Data;
using Meldanix.SAPIntegration.Common.Data.ILM;
using ArchiveLinkILMServiceResultEnum = Meldanix.SAPIntegration.Common.Data.ILM.ILMConstraint;

namespace Meldanix.ServiceHandler.ArchiveLink
{
    public class ALMDelete
    {
        public ALMDelete()
        {
        }

        public static void Execute(Meldanix.Types.Request request, Meldanix.Types.Response response)
        {
            string logMsg = null;
            System.Collections.Hashtable table = request.Parameters.Values;

            string repId = (string)table["contRep"];
            string docId = (string)table["docId"];
            string pv = (string)table["pVersion"];


            string compId = null;
            string sk = null;
            // compId stays null when the key is absent, and that null later selects deletion of
            // the whole document rather than a single component.
            if (table.Contains("compId"))
            {
                compId = (string)table["compId"];
            }
            if (table.Contains("secKey"))
            {
                sk = (string)table["secKey"];
            }

            DataAccess da = new DataAccess(System.Configuration.ConfigurationManager.AppSettings["dmsDataSource"]);

            SAPDocumentInfo d = da.GetDocument(docId);

            // A docId with no stored record fails with DocumentNotFound before any retention check
            // runs or any session is taken.
            if (d == null)
            {
                throw new ArchiveLinkException(ArchiveLinkStatus.DocumentNotFound, "The specified document does not exist. It cannot be deleted");
            }

            // check if SAP ILM forbids the deletion of this document 
            Logger.ILogger.LogTraceProfile(Microsoft.Extensions.Logging.LogLevel.Trace, "Start Check of SAP ILM Retention Constraints");
            // The retention check runs only when RetentionActive is exactly 1; any other value
            // skips it and deletion goes ahead directly.
            if (d.RetentionActive == 1)
            {
                try
                {
                    IArchiveLinkILMService archiveLinkILMService = new ArchiveLinkILMService();
                    ArchiveLinkILMServiceResultEnum retValue = (ArchiveLinkILMServiceResultEnum)archiveLinkILMService.CheckConstraintBeforeDeletion(d.SAPDocID, out logMsg);
                    // Any result other than ALLOW_DELETION rejects the request, for example while
                    // a residence or retention period is still running.
                    if (retValue != ArchiveLinkILMServiceResultEnum.ALLOW_DELETION)
                    {
                        // residence time or retention time is not over, deletion of document end with false
                        throw new ArchiveLinkException(ArchiveLinkStatus.DeleteRejected, logMsg);
                    }
                }
                catch (Exception ex)
                {
                    // Every exception raised in the try block ends here, the rejection thrown just
                    // above included: it is logged and replaced by DeleteRejected with a fixed
                    // message, so the caller does not receive logMsg.
                    ErrorViewerWriter.Write(ex, null, Microsoft.Extensions.Logging.LogLevel.Error);
                    throw new ArchiveLinkException(ArchiveLinkStatus.DeleteRejected, "Error during check of archiveLinkILMService.CheckConstraintBeforeDeletion()");
                }

                Logger.ILogger.LogTraceProfile(Microsoft.Extensions.Logging.LogLevel.Trace, "End Check of SAP ILM Retention Constraints");
            }

            Logger.ILogger.LogTraceProfile(Microsoft.Extensions.Logging.LogLevel.Trace, "Performing Delete Request");

            Meldanix.Core.Session onBaseSession = null;


            
            // The pool comes from ALServiceAgent for DataAccess.ConfigInfo. The session is given
            // back in the finally block below, and only if Acquire actually returned one.
            Meldanix.Services.Pool<Meldanix.Core.Session> pool = ALServiceAgent.GetPool(DataAccess.ConfigInfo);

            try
            {
                onBaseSession = pool.Acquire();
                // Only a null compId means the whole document; any supplied compId value, even an
                // empty string, goes to single-component deletion.
                if (compId == null)
                {
                    ALMDelete.DeleteFullDocument(d, onBaseSession, da);
                }
                else
                {
                    ALMDelete.DeleteSingleComponent(compId, d, onBaseSession, da);
                }
            }
            finally
            {
                if (onBaseSession != null)
                {
                    pool.Release(onBaseSession);
                }
            }
            

            // This line is reached only when nothing above threw. On failure the status stays
            // unset and the exception propagates to the caller.
            response.Parameters.Values["status"] = ArchiveLinkStatus.Success;
            return;

        }

        /// <summary>
        /// Finds the component by its string id in the document's loaded component list, deletes
        /// its stored content through the session, then deletes its record through DataAccess.
        /// Because content goes first, an exception in DeleteComponent leaves the record in place
        /// with its content already gone.
        /// </summary>
        private static void DeleteSingleComponent(string compId, SAPDocumentInfo alDocument, Meldanix.Core.Session session, DataAccess da)
        {
            Logger.ILogger.LogTraceProfile(Microsoft.Extensions.Logging.LogLevel.Trace, "Deleting Single Component: " + compId.ToString());
            DocumentComponentInfo c = alDocument.Components[compId];
            if (c == null)
            {
                throw new ArchiveLinkException(ArchiveLinkStatus.DocumentNotFound, "The specified component does not exist. It cannot be deleted");
            }
            ALMDelete.RemoveDocumentComponent(c, session);
            Logger.ILogger.LogTraceProfile(Microsoft.Extensions.Logging.LogLevel.Trace, "Deleting Component");
            da.DeleteComponent(c);
        }

        /// <summary>
        /// Reloads the component list from DataAccess by the document's numeric ID rather than
        /// using alDocument.Components. It deletes each component's stored content in order and
        /// only then deletes the document record. An exception part-way through stops the loop with
        /// the earlier contents removed and the record kept.
        /// </summary>
        private static void DeleteFullDocument(SAPDocumentInfo alDocument, Meldanix.Core.Session session, DataAccess da)
        {
            Logger.ILogger.LogTraceProfile(Microsoft.Extensions.Logging.LogLevel.Trace, "Deleting all component for document");
            DocumentComponentInfoList l = da.GetDocumentComponents(alDocument.ID);
            int i = l.Count;
            for (int index = 0; index < i; index++)
            {
                ALMDelete.RemoveDocumentComponent(l[index], session);
            }
            Logger.ILogger.LogTraceProfile(Microsoft.Extensions.Logging.LogLevel.Trace, "Deleting Document");
            da.DeleteSAPDocument(alDocument);
        }

        /// <summary>
        /// Opens the stored document by OnBaseDocId within the caller's pooled session and deletes
        /// it; the caller owns the session and releases it.
        /// </summary>
        private static void RemoveDocumentComponent(DocumentComponentInfo Comp, Meldanix.Core.Session session)
        {          
            Meldanix.Core.Document doc = Meldanix.Core.Document.FromID(session, Comp.OnBaseDocId);
            Logger.ILogger.LogTraceProfile(Microsoft.Extensions.Logging.LogLevel.Trace, "Deleting OnBase Document: " + doc.ToString());
            doc.Delete();
        }

    }
}
