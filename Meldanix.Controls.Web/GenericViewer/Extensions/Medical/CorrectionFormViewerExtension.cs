using static Meldanix.Applications.Web.MeldanixWebUtility;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;

namespace Meldanix.Controls.Web.GenericViewer.Extensions.Medical
{
    /// <summary>
    /// Builds the markup for the medical correction panel inside a container that the caller
    /// supplies.
    /// </summary>
    public static class CorrectionFormViewerExtension
    {
        /// <summary>
        /// Creates the HTML for the iFrame and the close button that are used for corrections forms
        /// </summary>
        /// <param name="viewer">GenericViewer</param>
        /// <param name="divCorrectionViewerCtrl">the div control has page control has been created for</param>
        public static Control AddCorrectionFormHTML(this GenericViewer viewer, HtmlGenericControl divCorrectionViewerCtrl)
        {
            // The localized exit text is used for both the alt text and the tooltip.
            string corrections = LocalizeStrings.Instance.Localize("STR_RC_EXIT_CORRECTIONS");

            //Add the button to exit corrections only.
            Image exitCorrectionsBtn = new Image
            {
                ID = "exitCorrectionsIcon",
                ImageUrl = viewer.VirtualRoot + "/Images/icons/CloseInterface_20.png",
                AlternateText = corrections
            };
            exitCorrectionsBtn.Attributes.Add("title", corrections);
            divCorrectionViewerCtrl.Controls.Add(exitCorrectionsBtn);

            //Create a div to hold the secondary viewer and its buttons.
            HtmlGenericControl correctionsDiv = new HtmlGenericControl("DIV");
            correctionsDiv.ID = "divCorrectionIframe";
            correctionsDiv.Attributes["class"] = "flexAuto";

            //Create the IFrame and place it in the divNativeViewerServerControl
            HtmlIframe secondaryViewerIFrame = new HtmlIframe();
            secondaryViewerIFrame.ID = "secondaryViewerIFrame";
            // The frame starts on about:blank and only shows content once something sets a new
            // Src.
            secondaryViewerIFrame.Src = "about:blank";
            // At 100% height and width the frame fills the flexAuto div, not the viewport.
            secondaryViewerIFrame.Style.Add("height", Unit.Percentage(100).ToString());
            secondaryViewerIFrame.Style.Add("width", Unit.Percentage(100).ToString());
            secondaryViewerIFrame.Style.Add("border", "none");
            correctionsDiv.Controls.Add(secondaryViewerIFrame);

            // The close button is added first, so it renders before the frame in the container.
            divCorrectionViewerCtrl.Controls.Add(correctionsDiv);

            // Returns the same container that was passed in, now with the button and frame added,
            // to allow chaining.
            return divCorrectionViewerCtrl;
        }
    }
}
