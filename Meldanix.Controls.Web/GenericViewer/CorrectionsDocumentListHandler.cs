/*
 * Answers a request that carries a docId query value by asking the HealthcareWebViewer service for
 * the corrections documents of that document. It returns JSON holding docID and docName for the
 * first listed entry. When the list is empty or any step throws, it still writes JSON, with docID
 * 0 and a localized message telling the user to contact an administrator. Failures are logged
 * together with the parsed id.
 */
using System;
using System.Collections.Generic;
using System.Web;
using Meldanix.Types;
using Meldanix.Public;
using Meldanix.Services.Client;
using Meldanix.Applications.Web;
using Meldanix.Applications.Web.Handlers;
using Meldanix.Logging;

namespace Meldanix.Controls.Web.GenericViewer
{
    /// <summary>
    /// Handler to retrieve the Corrections Document Name based on the Misfile Document ID
    /// </summary>
    public class CorrectionsDocumentListHandler : MeldanixBaseHandler
    {
        /// <summary>
        /// Process request to return the Corrections Document Name
        /// </summary>
        /// <param name="context"></param>
        protected override void ProcessHandlerRequest(HttpContext context)
        {
            long misfileDocID = 0;
            long correctionDocID = 0;
            // This default name is returned whenever no corrections document is found.
            string correctionDocName = Meldanix.Applications.Web.MeldanixWebBase.Localize("STR_RC_NO_MISFILE_EFORM_CONFIG_ERROR_CONTACT_ADMIN");
            try
            {
                // A missing docId converts to 0; a non-numeric value throws and is caught below.
                misfileDocID = Convert.ToInt64(context.Request.QueryString["docId"]);

                IRequest msgRequest = MeldanixWebBase.Soa.CreateRequest("HealthcareWebViewer", "GetCorrectionsDocumentList");
                msgRequest.AddParameter("DocumentId", misfileDocID);

                IResponse msgResp = MeldanixWebBase.Soa.ExecuteRequest(msgRequest);

                ElementList docList = msgResp.Parameters.AccessList("CorrectionsDocumentList") as ElementList;

                if (docList != null && docList.Count > 0)
                {
                    // Only the first entry of the list is used.
                    Element doc = docList[0] as Element;
                    correctionDocID = Convert.ToInt64(doc.GetProperty("ID"));
                    // The name is null if the element has no Name property.
                    correctionDocName = doc.GetProperty("Name")?.ToString();
                }
            }
            catch (Exception ex)
            {
                Logger.ILogger.LogErrorProfile(ex, string.Format("Error getting Correction Documents List for DocumentID {0} ", misfileDocID));
            }
            context.Response.Write(Applications.Web.MeldanixWebBase.Json.SerializeObject(new { docID = correctionDocID, docName = correctionDocName }));
        }
    }
}
