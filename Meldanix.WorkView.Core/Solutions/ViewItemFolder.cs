using System;
using Meldanix.Common;
using FenteLor;
using Meldanix.WorkView.Solutions;
using Meldanix.Providers;

namespace Meldanix.WorkView.Core.Solutions
{
    /// <summary>
    /// Instances of the ViewItemFolder class correspond to folders configured on the Custom Query Results Screens
    /// </summary>
    public class ViewItemFolder
                            : ViewItem<rmviewitemfolder>,
                              IViewItemFolder
    {
        #region Class Constructors
        /// <summary>
        /// Initializes a new instance of the ViewItemFolder class
        /// </summary>
        /// <param name="dataSourceName">The string data source name</param>
        /// <param name="viewItem">The data object which contains the underlying view item record</param>
        /// <param name="folderDataObject">The data object which contains the underlying folder view item record</param>
        public ViewItemFolder(
        string dataSourceName,
        rmviewitem viewItem,
        IV2StyleProvider styleProvider,
        ILocalizedConfigItemProvider localizedConfigItemProvider, 
        rmviewitemfolder folderDataObject)
            : base(dataSourceName, viewItem, styleProvider, localizedConfigItemProvider, folderDataObject)
        {
        }

        #endregion Class Constructors

        #region IV2ViewItemFolder Members
        #region Properties

        /// <inheritdoc/>
        public override long ExtendedViewItemPrimaryID
        {
            // Primary key of the folder row, separate from ViewItemID, which holds the shared view
            // item ID.
            get { return this.ExtendedViewItemDataObject.viewitemfolderid; }
            set { this.ExtendedViewItemDataObject.viewitemfolderid = value; }
        }

        /// <inheritdoc/>
        public long ViewItemID
        {
            get { return this.ExtendedViewItemDataObject.viewitemid; }
            set { this.ExtendedViewItemDataObject.viewitemid = value; }
        }

        /// <inheritdoc/>
        public FolderType FolderType
        {
            get { return (FolderType)this.ExtendedViewItemDataObject.foldertype; }
            // Convert.ToInt64 on an enum stores its underlying numeric value.
            set { this.ExtendedViewItemDataObject.foldertype = Convert.ToInt64(value); }
        }

        /// <inheritdoc/>
        public FolderOption ViewItemFolderFlags
        {
            // The raw stored long is cast to the enum without checking it against defined members.
            get { return (FolderOption)this.ExtendedViewItemDataObject.flags; }
            set { this.ExtendedViewItemDataObject.flags = (long)value; }
        }

        /// <inheritdoc/>
        public bool Resizable
        {
            get { return this.GetFlag(FolderOption.Resizable); }
            set { this.SetFlag(value, FolderOption.Resizable); }
        }

        /// <inheritdoc/>
        public long FolderID
        {
            get { return this.ExtendedViewItemDataObject.folderid; }
            set { this.ExtendedViewItemDataObject.folderid = value; }
        }

        #endregion Properties
        #endregion IV2ViewItemFolder Members

        #region Protected Members
        /// <summary>
        /// Sets the ViewItemID on the underyling extended view item data object.
        /// This is required because the primary view item table (RMViewItem) and this table, while both keyed on the view item ID """c
        /// not set identical on the database level.  This mimics the original implementation, that was driven by poor class and data object design.
        /// </summary>
        /// <param name="viewItemId">The new view item ID</param>
        protected override void SetExtendedViewItemId(long viewItemId)
        {
            // Keeps the folder row's view item ID in step with the base view item ID.
            this.ExtendedViewItemDataObject.viewitemid = viewItemId;
        }
        #endregion

        #region Private Members

        /// <summary>
        /// Same flag helper pattern as the filter, writing the result back through
        /// ViewItemFolderFlags.
        /// </summary>
        private void SetFlag(bool setting, FolderOption option)
        {
            this.ViewItemFolderFlags = FlagUtility.SetFlag(ViewItemFolderFlags, option, setting);
        }

        private bool GetFlag(FolderOption option)
        {
            return FlagUtility.IsFlagSet(ViewItemFolderFlags, option); ;
        }
        #endregion
    }
}
