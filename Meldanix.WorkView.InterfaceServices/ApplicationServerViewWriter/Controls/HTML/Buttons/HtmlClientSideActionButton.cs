namespace Meldanix.WorkView.InterfaceServices.ApplicationServerViewWriter.Controls.HTML.Buttons
{
    /// <summary>
    /// Composer action buttons that are executed on client side.
    /// </summary>
    public class HtmlClientSideActionButton : HtmlWorkViewButtonBase
    {
        #region Constructor

        /// <summary>
        /// Initializes a new instance of the HtmlClientSideActionButton class.
        /// </summary>
        public HtmlClientSideActionButton()
        {
        }

        #endregion Constructor
    }
}
