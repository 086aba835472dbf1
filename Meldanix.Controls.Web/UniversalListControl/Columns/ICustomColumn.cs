using System;

namespace Meldanix.Controls.Web.UniversalListControl.Columns
{
    /// <summary>
    /// Interface to support custom columns.
    /// </summary>
    public interface ICustomColumn
    {
        /// <summary>
        /// Performs the custom data bind.
        /// </summary>
        /// <param name="sender">An object</param>
        /// <param name="e">An EventArgs</param>
        void onDataBinding(object sender, EventArgs e);
    }
}
