using System.Web.UI;
using System.Web.UI.WebControls;
using Meldanix.Applications.Web;
using Meldanix.Controls.Web.GenericViewer.Models;
using Meldanix.Controls.Web.GenericViewer.Models.DataModels;
using Meldanix.Core.ServiceHandlers.Enumerations;

namespace Meldanix.Controls.Web.GenericViewer
{
    /// <summary>
    /// Displays an error message within the Generic Viewer Control in the event that the document cannot be displayed in a view window
    /// or if the file cannot be found in the file store.
    /// </summary>
    internal class ErrorViewerControl : MeldanixWebControl
    {
        private string _ErrorMessage { get; set; }
        private bool _isPopPage = false;

        public ErrorViewerControl(string ErrorMessage)
        {
            _ErrorMessage = ErrorMessage;
        }

        /// <summary>
        /// Only stored here; CreateChildControls renders the same markup whatever this is set to.
        /// </summary>
        public bool isPopPage
        {
            get { return _isPopPage; }
            set { _isPopPage = value; }
        }

        protected override void CreateChildControls()
        {
            // The message is placed into the markup exactly as given, with no encoding, so any
            // HTML in it is rendered as markup.
            var ctrl = new LiteralControl(string.Format("<i></i><p>{0}</p>", _ErrorMessage));
            // The CSS classes and the full size are set on the container before the base call so
            // the error state fills the viewer window.
            CssClass = "errorState errorState-light";
            Height = Unit.Percentage(100);
            Width = Unit.Percentage(100);
            Controls.Add(ctrl);
            base.CreateChildControls();
        }
    }
}
