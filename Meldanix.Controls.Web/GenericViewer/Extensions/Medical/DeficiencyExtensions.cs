using System;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using Meldanix.Applications.Web;
using Meldanix.Applications.Web.Utilities;
using Meldanix.Public;
using JetBrains.Annotations;

namespace Meldanix.Controls.Web.GenericViewer.Extensions.Medical
{
    /// <summary>
    /// Extension methods that enable deficiency viewing functionality in the Generic Viewer.
    /// </summary>
    public static class DeficiencyExtensions
    {
        internal static readonly string _stylesheetLink;

        /// <summary>
        /// The link tag is built once per application domain, so a stylesheet added to or removed
        /// from disk is only noticed after a restart.
        /// </summary>
        static DeficiencyExtensions()
        {
            _stylesheetLink = string.Empty;
            string stylesheetFullPath = String.Empty;
            string stylesheetVirtualPath = $"{WebClientConfig.Instance.VirtualRoot}/styles/css/DeficiencyViewer.css";

            if (FileAccess.ServerFileExists(stylesheetVirtualPath))
            {
                // The version query string changes the URL on each release, so browsers fetch the
                // new stylesheet instead of a cached one.
                stylesheetFullPath = stylesheetVirtualPath + "?v=" + Meldanix.Applications.Web.Configuration.Version;
            }

            // With no stylesheet on the server, the copy embedded in the assembly is used instead.
            if (StringUtils.IsNullOrEmpty(stylesheetFullPath))
            {
                // There is no request page in a static constructor, so a new Page supplies the
                // ClientScript manager needed to build the resource URL.
                Page pageReference = new Page(); // Needed as we are creating outside of an uses scope
                stylesheetFullPath = pageReference.ClientScript.GetWebResourceUrl(
                    typeof(EmbeddedResources),
                    "Meldanix.Controls.Web.GenericViewer.Extensions.Medical.EmbeddedResources.DeficiencyViewer.css");
            }

            _stylesheetLink = $"<link rel='stylesheet' type='text/css' href='{stylesheetFullPath}' />";
        }

        /// <summary>
        /// Adds common scripts and resources required for rendering deficiencies on documents.
        /// </summary>
        /// <param name="control">The control (likely a page or a user control) to which adding the scripts and resources.</param>
        [PublicAPI("102.0.0")]
        public static void AddDeficiencyViewingResources(this Control control)
        {
            control.Page.ClientScript.RegisterClientScriptResource(
                typeof(EmbeddedResources),
                "Meldanix.Controls.Web.GenericViewer.Extensions.Medical.EmbeddedResources.DeficiencyViewer.js");

            control.Page.ClientScript.RegisterClientScriptResource(
                typeof(EmbeddedResources),
                "Meldanix.Controls.Web.GenericViewer.Extensions.Medical.EmbeddedResources.DeficiencyFontScaling.js");

            control.Page.ClientScript.RegisterClientScriptResource(
                typeof(EmbeddedResources),
                "Meldanix.Controls.Web.GenericViewer.Extensions.Medical.EmbeddedResources.Viewer.DeficiencyNote.js");

            // Passing true wraps the generated JSON in script tags; the dictionary maps each
            // NoteTypeFlavor name to its number, for example a flavor with value 2 appears as its
            // name paired with 2.
            control.Page.ClientScript.RegisterClientScriptBlock(typeof(EmbeddedResources), "deficiencyNoteFlavors", GenerateNoteFlavors(), true);

            // The guard creates _codeBehindVariables only when it is missing, so values already
            // set by other scripts are kept.
            string imageHandlerDeclaration = "if(typeof _codeBehindVariables === 'undefined' || _codeBehindVariables === null) { _codeBehindVariables = {}; } ";
            imageHandlerDeclaration += $"_codeBehindVariables.ImageHandlerUrl = '{WebClientConfig.Instance.VirtualRoot}/ImageHandler.ashx';";
            // This block is keyed by the control's type, so different control types on one page
            // each emit their own copy.
            control.Page.ClientScript.RegisterClientScriptBlock(control.GetType(), "imageHandlerUrl", imageHandlerDeclaration, true);

            // The link is added as a child control rather than a script block, so it renders where
            // the control sits in the page.
            control.Controls.Add(new LiteralControl(_stylesheetLink));
        }

        private static string GenerateNoteFlavors()
        {
            var noteStringCollection = new Dictionary<string, int>();
            foreach (NoteTypeFlavor flavor in Enum.GetValues(typeof(NoteTypeFlavor)))
            {
                // Add throws if two enum members share a name; members sharing a value both
                // appear, each under its own name.
                noteStringCollection.Add(flavor.ToString(), (int)flavor);
            }

            return MeldanixWebUtility.JSON.Instance.SerializeObject("_deficiencyNoteFlavors", noteStringCollection);
        }

        /// <summary>
        /// Adds the necessary resources and load SOA data for deficiencies to be used in the <see cref="GenericViewer"/>.
        /// </summary>
        /// <param name="genericViewer">The <see cref="GenericViewer"/> where the deficiency functionality is utilized.</param>
        [PublicAPI("102.0.0")]
        public static void UseDeficiencyViewing(this GenericViewer genericViewer)
        {
            genericViewer.AddSOARequest<IElementList>(
                () =>
                {
                    // Only the document handle is sent, so deficiencies are not narrowed to a
                    // revision or file type.
                    var request = MeldanixWebUtility.SoaAccessor.Instance.CreateRequest("ONBASE\\MEDICALRECORDS", "MedicalViewer\\GetDocumentDeficiencies");
                    request.AddParameter("DocumentID", genericViewer.DocHandle);
                    return request;
                },
                response => response.Parameters.AccessList("Deficiencies"),
                (documentDeficiencies, viewerModel) =>
                {
                    genericViewer.JSONSerializeObject("DocumentDeficiencies", documentDeficiencies);
                });
        }

        /// <summary>
        /// Enables the events that are fired when a document with Deficiencies is moved around in the viewer.
        /// </summary>
        /// <param name="page">The page object that corresponds to the Generic Viewer which needs deficiency events.</param>
        [PublicAPI("94.0.0.0")]
        public static void EnableDeficiencyEvents(this Page page)
        {
            page.ClientScript.RegisterClientScriptResource(
                typeof(EmbeddedResources),
                "Meldanix.Controls.Web.GenericViewer.Extensions.Medical.EmbeddedResources.DeficiencyEvents.js");
        }
    }
}
