/*
 * Adds document-correction support to the generic viewer. AddDocumentCorrectionResources registers
 * two embedded client scripts on the page. UseDocumentCorrection queues a service request asking
 * whether the current document has correction actions; its completion callback logs the answer and
 * writes it, with three localized, script-escaped texts, as named JSON values.
 */
using System;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;

using Meldanix.Applications.Web;
using static Meldanix.Applications.Web.MeldanixWebUtility;
using Meldanix.Logging;
using Meldanix.Controls.Web.GenericViewer.Models;
using Microsoft.Extensions.Logging;

namespace Meldanix.Controls.Web.GenericViewer.Extensions.Medical
{
    public static class DocumentCorrectionsExtension
    {
        /// <summary>
        /// Provider and method names that together select the remote call made in
        /// UseDocumentCorrection.
        /// </summary>
        private const string _HealthcareWebViewerServiceProvider = "HealthcareWebViewer";
        private const string _HasDocCorrectionActionsServiceMethod = "HasDocumentCorrectionActions";

        
        /// <summary>
        /// The control must already sit on a page, since Page is dereferenced, and each resource
        /// name must match the embedded resource's full manifest name.
        /// </summary>
        public static void AddDocumentCorrectionResources(this Control control)
        {
            control.Page.ClientScript.RegisterClientScriptResource(typeof(EmbeddedResources), "Meldanix.Controls.Web.GenericViewer.Extensions.Medical.EmbeddedResources.AddCorrectionsButton.js");
            control.Page.ClientScript.RegisterClientScriptResource(typeof(EmbeddedResources), "Meldanix.Controls.Web.GenericViewer.Extensions.Medical.EmbeddedResources.DocumentCorrectionActions.js");
        }

        public static void UseDocumentCorrection(this GenericViewer viewer)
        {
            try
            {        
                // The request is only registered here; the parser pulls the hasActions parameter
                // out of the response, and onComplete receives that value along with the viewer
                // model.
                viewer.AddSOARequest<object>(
                    createIRequest: () => SoaAccessor.Instance.CreateRequest(_HealthcareWebViewerServiceProvider, _HasDocCorrectionActionsServiceMethod),
                    parseIResponse: (response) => response.Parameters.Values["hasActions"],
                    onComplete: (hasActions, viewerModel) =>
                    {
                        Logger.ILogger.LogInformation($"Document {viewer.DocHandle} has Document Correction Actions - {hasActions}");

                        // Convert.ToBoolean maps a null response value to false.
                        bool correctionActions = Convert.ToBoolean(hasActions);
                        
                        string addCorrectionTooltip = Localize("STR_RC_ADD_CORRECTION", EscapeType.StringEscapeJS);
                        string exitCorrectionConfirmMsg = Localize("STR_RC_EFORM_NOTSUBMITTED_CONFIRMLEAVE", EscapeType.StringEscapeJS, Environment.NewLine);
                        string documentCorrectionExecuted = Localize("STR_MOB_DOCUMENT_CORRECTION_EXECUTED", EscapeType.StringEscapeJS);

                        // Each value goes out under a fixed name, so renaming one changes what
                        // client code has to look up.
                        viewer.JSONSerializeObject("HasDocCorrectionActions", hasActions);
                        viewer.JSONSerializeObject("AddCorrectionsTooltip", addCorrectionTooltip);
                        viewer.JSONSerializeObject("ExitCorrectionsConfirmDialog", exitCorrectionConfirmMsg);
                        viewer.JSONSerializeObject("DocumentCorrectionExecuted", documentCorrectionExecuted);
                    }
                );
            }
            catch (Exception ex)
            {
                // Failures while registering the request are logged with their full stack trace
                // and not rethrown, so page setup carries on.
                Logger.ILogger.LogError(ex.ToString());
            }
        }

        /// <summary>
        /// Helper that defaults to JavaScript string escaping and forwards any format values to the
        /// localizer.
        /// </summary>
        private static string Localize(string name, EscapeType type = EscapeType.StringEscapeJS, params object[] formatValues)
            => LocalizeStrings.Instance.Localize(name, type, formatValues);
    }
}
