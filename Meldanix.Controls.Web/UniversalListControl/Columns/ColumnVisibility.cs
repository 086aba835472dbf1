using Meldanix.Controls.Web.UniversalListControl.Columns;

namespace Meldanix.Controls.Web.UniversalListControl.Columns
{
    /// <summary>
    /// Controls the visibility of columns sent to the client.
    /// </summary>
    public enum ColumnVisibility
    {
        /// <summary>
        /// The default state, the column is listed in both the column chooser window and included in the list output. If the view is not saved the value in Configuration is used.
        /// </summary>
        VisibleOnClient,

        /// <summary>
        /// Hides the column in the list output, but it is still listed in the column chooser window. Use this if you want the option to display the column.              
        /// </summary>
        HiddenOnClient,

        /// <summary>
        /// The column is hidden and not listed in the column chooser window, customizations made from the user-interface are not relevant to the column.
        /// </summary>
        DoNotSendToClient
    }
}
