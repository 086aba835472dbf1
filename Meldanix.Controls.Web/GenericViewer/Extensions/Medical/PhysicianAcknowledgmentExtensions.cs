/*
 * Registers the client scripts, stylesheet and data that a Generic Viewer page needs for physician
 * acknowledgment. AddPhysicianAcknowledgmentResources adds embedded JavaScript and a CSS link to
 * the control's page. UsePhysicianAcknowledgment queues two SOA requests for the viewer's document
 * handle, file type and revision. Their results, along with a handler URL and localized UI
 * strings, are serialized into the viewer's JSON under fixed keys. The two methods share no state
 * and can be called independently.
 */
using System;
using System.Collections;
using System.Globalization;
using Meldanix.Applications.Web;
using Meldanix.Public;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using Meldanix.Logging;
using Microsoft.Extensions.Logging;
using JetBrains.Annotations;

namespace Meldanix.Controls.Web.GenericViewer.Extensions.Medical
{
    /// <summary>
    /// Extension methods that enable Physician Acknowledgment functionality in the Generic Viewer.
    /// </summary>
    public static class PhysicianAcknowledgmentExtensions
    {
        /// <summary>
        /// Adds common scripts and resources required for Physician Acknowledgment functionality.
        /// </summary>
        /// <param name="control">The control (likely a page or a user control) to which adding the scripts and resources.</param>
        [PublicAPI("1.0.0")]
        public static void AddPhysicianAcknowledgmentResources(this Control control)
        {
            // ClientScriptManager keys each registration by type and resource name, so calling
            // this method again on the same page does not emit duplicate script tags.
            control.Page.ClientScript.RegisterClientScriptResource(typeof(EmbeddedResources), "Meldanix.Controls.Web.GenericViewer.Extensions.Medical.EmbeddedResources.PhysicianAcknowledgmentButton.js");
            control.Page.ClientScript.RegisterClientScriptResource(typeof(EmbeddedResources), "Meldanix.Controls.Web.GenericViewer.Extensions.Medical.EmbeddedResources.PhysicianAcknowledgment.js");
            control.Page.ClientScript.RegisterClientScriptResource(typeof(EmbeddedResources), "Meldanix.Controls.Web.GenericViewer.Extensions.Medical.EmbeddedResources.PhysicianAcknowledgmentViewer.js");
            // AddDeficiencyViewingResources registers this same resource with the same type and
            // name, so a page that uses both features includes the script only once.
            control.Page.ClientScript.RegisterClientScriptResource(typeof(EmbeddedResources), "Meldanix.Controls.Web.GenericViewer.Extensions.Medical.EmbeddedResources.DeficiencyFontScaling.js");

            // The href is the web resource URL of the embedded stylesheet. Invariant culture keeps
            // the formatting independent of the server culture.
            string resourceLink = String.Format(
                CultureInfo.InvariantCulture,
                "<link href='{0}' type='text/css' rel='stylesheet' />",
                control.Page.ClientScript.GetWebResourceUrl(typeof(EmbeddedResources), "Meldanix.Controls.Web.GenericViewer.Extensions.Medical.EmbeddedResources.PhysicianAcknowledgment.css"));

            // addScriptTags is not passed, so the raw link markup is written as-is rather than
            // wrapped in a script element. Keying it by the CSS resource name prevents a second
            // copy.
            control.Page.ClientScript.RegisterClientScriptBlock(
                typeof(EmbeddedResources),
                "Meldanix.Controls.Web.GenericViewer.Extensions.Medical.EmbeddedResources.PhysicianAcknowledgment.css",
                resourceLink);
        }

        /// <summary>
        /// Adds the necessary resources and load SOA data for Physician Acknowledgment to be used in the <see cref="GenericViewer"/>.
        /// </summary>
        /// <param name="viewer">The <see cref="GenericViewer"/> where the Physician Acknowledgment functionality is utilized.</param>
        [PublicAPI("1.0.0")]
        public static void UsePhysicianAcknowledgment(this GenericViewer viewer)
        {
            // Builds the request lazily and selects the "notes" list from the response. The
            // callback then receives that list together with the viewer model.
            viewer.AddSOARequest<IElementList>(
                () =>
                {
                    var request = MeldanixWebUtility.SoaAccessor.Instance.CreateRequest("HealthcareWebViewer", "GetPhysicianAcknowledgmentNotes");
                    request.AddParameter("docID", viewer.DocHandle);
                    request.AddParameter("fileTypeID", viewer.FileType);
                    request.AddParameter("revisionID", viewer.RevisionId);
                    return request;
                },
                response => response.Parameters.AccessList("notes"),
                (notes, viewerModel) =>
                {
                    // Logs how many acknowledgments came back before they are serialized under
                    // "PhysicianAcknowledgments".
                    Logger.ILogger.LogWithProfile(LogLevel.Information, "HealthcareWebViewer", $"{((ICollection)notes).Count} existing Physician Acknowledgments added to viewer.");
                    viewer.JSONSerializeObject("PhysicianAcknowledgments", notes);
                });

            // No type argument is given here, so it is inferred from the selector. The selector
            // reads the single "canAcknowledge" value rather than a list.
            viewer.AddSOARequest(
                () =>
                {
                    var request = MeldanixWebUtility.SoaAccessor.Instance.CreateRequest("HealthcareWebViewer", "CanUserAcknowledgeDocument");
                    request.AddParameter("docID", viewer.DocHandle);
                    request.AddParameter("fileTypeID", viewer.FileType);
                    request.AddParameter("revisionID", viewer.RevisionId);
                    return request;
                },
                response => response.Parameters.Values["canAcknowledge"],
                (canAck, viewerModel) =>
                {
                    // The permission value is serialized as-is under "CanAcknowledge".
                    viewer.JSONSerializeObject("CanAcknowledge", canAck);
                });

            // add physiican acknowledgment strings to viewer.JSONSerializeObject("AcknowledgmentStrings", Dictionary<string, string>);
            var acknowledgmentStrings = new Dictionary<string, string>
            {
                { "PhysicianAcknowledgmentHandler" , viewer.VirtualRoot + "/PhysicianAcknowledgmentHandler.ashx"},
                { "PhysicianAcknowledgmentErrorMessage", Localize("STR_RC_MISSING_DATA_ACKNOWLEDGEMENT_STAMP")},
                { "OKString",  Localize("STR_RC_OK") },
                { "ErrorString",  Localize("STR_RC_ERROR") },
                { "Acknowledge", Localize("STR_RC_ACKNOWLEDGE") }
            };
            // Runs during this call, unlike the two queued requests. The handler URL is built from
            // the viewer's VirtualRoot.
            viewer.JSONSerializeObject("AcknowledgmentStrings", acknowledgmentStrings);
        }

        /// <summary>
        /// Every caller here uses the default, so each string comes back JavaScript-encoded and
        /// quoted.
        /// </summary>
        private static string Localize(string name, EscapeType type = EscapeType.JavaScriptEncodeAndQuote)
        {
            return MeldanixWebUtility.LocalizeStrings.Instance.Localize(name, type);
        }
    }
}
