/*
 * Holds the full dotted resource names of the JavaScript and CSS files used by the medical viewer
 * extensions, so callers refer to a constant instead of repeating the literal string. Each name
 * must match the resource's namespace path and file name exactly, or a lookup by that name will
 * find nothing.
 */
namespace Meldanix.Controls.Web.GenericViewer.Extensions.Medical
{
    public static class EmbeddedResources
    {
        /// <summary>
        /// Public const values are copied into referencing assemblies at compile time, so changing
        /// one requires rebuilding those callers.
        /// </summary>
        public const string DeficiencyFontScaling =
            "Meldanix.Controls.Web.GenericViewer.Extensions.Medical.EmbeddedResources.DeficiencyFontScaling.js";

        /// <summary>
        /// Internal constants like this one can be used only inside this assembly.
        /// </summary>
        internal const string PhysicianAcknowledgmentViewer =
            "Meldanix.Controls.Web.GenericViewer.Extensions.Medical.EmbeddedResources.PhysicianAcknowledgmentViewer.js";

        internal const string PhysicianAcknowledgment =
            "Meldanix.Controls.Web.GenericViewer.Extensions.Medical.EmbeddedResources.PhysicianAcknowledgment.js";

        internal const string PhysicianAcknowledgmentButton =
            "Meldanix.Controls.Web.GenericViewer.Extensions.Medical.EmbeddedResources.PhysicianAcknowledgmentButton.js";

        /// <summary>
        /// Stylesheet resource; it ends in .css rather than .js.
        /// </summary>
        internal const string PhysicianAcknowledgmentCss =
            "Meldanix.Controls.Web.GenericViewer.Extensions.Medical.EmbeddedResources.PhysicianAcknowledgment.css";

        public const string DeficiencyViewer =
            "Meldanix.Controls.Web.GenericViewer.Extensions.Medical.EmbeddedResources.DeficiencyViewer.js";

        /// <summary>
        /// Unlike its siblings, this name has an extra Viewer segment before the file name, which
        /// must stay in step with where the file sits.
        /// </summary>
        public const string DeficiencyNote =
            "Meldanix.Controls.Web.GenericViewer.Extensions.Medical.EmbeddedResources.Viewer.DeficiencyNote.js";

        public const string DeficiencyEvents =
            "Meldanix.Controls.Web.GenericViewer.Extensions.Medical.EmbeddedResources.DeficiencyEvents.js";

        public const string DeficiencyViewerCss =
            "Meldanix.Controls.Web.GenericViewer.Extensions.Medical.EmbeddedResources.DeficiencyViewer.css";

        public const string DocumentCorrectionActions =
            "Meldanix.Controls.Web.GenericViewer.Extensions.Medical.EmbeddedResources.DocumentCorrectionActions.js";

        public const string AddCorrectionsButton =
            "Meldanix.Controls.Web.GenericViewer.Extensions.Medical.EmbeddedResources.AddCorrectionsButton.js";
    }
}
