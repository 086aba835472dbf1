using System;
using Meldanix.Controls.Web.DataSources;

namespace Meldanix.Controls.Web.UniversalListControl
{
    /// <summary>
    /// FolderDataSource - This class mostly overrides OnLoad, because of the special way we have to
    /// determine whether to return verbose xml, or slim xml. 
    /// </summary>
    public class FolderDataSource : XmlOBDataSource
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="FolderDataSource" /> class.
        /// </summary>
        public FolderDataSource()
        {
            // The view is created at construction so the data source has a
            // FolderListDataSourceView before any page event touches it.
            this.EnsureView();
        }

        /// <summary>
        /// Called when the DataSource element is loaded.
        /// </summary>
        /// <param name="e">Event Arguments.</param>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            if (!this.Page.IsPostBack)
            {
                // On first load the view is ensured again; EnsureView only creates a new view when
                // none exists, so this never replaces one.
                this.EnsureView();
            }
        }

        /// <summary>
        /// Ensures the view.
        /// </summary>
        protected override void EnsureView()
        {
            if (this.__View == null)
            {
                // The view must be set before base.EnsureView runs, otherwise the base would have
                // no folder-specific view to work with.
                this.__View = new FolderListDataSourceView(this, String.Empty);
            }

            base.EnsureView();
        }
    }
}
