/*
 * Holds what a folder viewer receives, either a document result contract or a grid data source,
 * together with flags for removing items and showing an HTML filter form.
 */
using Meldanix.Applications.Web.Utilities;
using Meldanix.Common.Core;


namespace Meldanix.Applications.Web.ApiServices.Models
{
    public class FolderDocumentContract
    {
        public DocumentResultContract ResultContract;
        public bool FolderRemoveItems;
        public bool DisplayHTMLFilterForm;
    }

    public class FolderDataSource
    {
        /// <summary>
        /// Created with the object, so it is not null on a new instance unless a caller sets it to
        /// null.
        /// </summary>
        public Controls.DataGrid.DataSource DataSource = new Controls.DataGrid.DataSource();
        public bool FolderRemoveItems;
        public bool DisplayHTMLFilterForm;
    }

    /// <summary>
    /// Data source of the entire viewer grid
    /// </summary>
    public class FolderListDataSource
    {
        public Controls.DataGrid.DataSource DataSource = new Controls.DataGrid.DataSource();
        public long Mode;
    }
}
