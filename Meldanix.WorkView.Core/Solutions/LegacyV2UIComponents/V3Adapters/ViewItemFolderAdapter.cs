using System;
using Meldanix.Common;
using Meldanix.Unity;
using Meldanix.WorkView.Solutions;
using System.Collections.Generic;

namespace Meldanix.WorkView.Core.Solutions.LegacyV2UIComponents.V3Adapters
{
    /// <summary>
    /// Provides an implementation of the <see cref="V3Viewmodel.IViewItemFolder"/>
    /// interface that is backed by an IDataPresenter instance
    /// </summary>
    internal class ViewItemFolderAdapter : IViewItemFolder, IV3AdaptedViewItem
    {
        /// <summary>
        /// IDataPresenter instance that this object is backed by
        /// </summary>
        private IDataPresenter _dataPresenterComponent = null;

        /// <summary>
        /// ID of the view that the IDataPresenter instance is a member of
        /// </summary>
        private long _viewID = 0;

        /// <summary>
        /// Constructs a new ViewItemFolderAdapter object given the required values
        /// </summary>
        /// <param name="dataPresenterComponent">IDataPresenter instance that will be 
        /// the factory interface for the folder</param>
        /// <param name="viewID">Unique identifier of the view that the IDataPresenter instance is a member of</param>
        public ViewItemFolderAdapter(IDataPresenter dataPresenterComponent, long viewID)
        {
            Guard.VerifyArgumentNotNull(dataPresenterComponent, "DataPresenterComponent", null, Array.Empty<object>());
            // Only presenters whose data source type is Folder are accepted, so the data source ID
            // read below is always a folder identifier.
            Guard.VerifyArgumentNotFalse(dataPresenterComponent.DataSourceType == ComponentDataSourceType.WVDocFolder,
                "DataPresenterComponent",
                string.Format("Folders do not support {0} as a backing datasource", dataPresenterComponent.DataSourceType));
            // A view ID of zero or less is rejected.
            Guard.VerifyArgumentGreaterThanZero(viewID, "ViewID");

            _dataPresenterComponent = dataPresenterComponent;
            _viewID = viewID;
        }

        #region IViewItemFolderOld Implementation

        /// <summary>
        /// Unique identifier of the view item
        /// </summary>
        long ICoreObjectIndexedById.ID
        {
            get { return _dataPresenterComponent.ComponentID; }
        }

        /// <summary>
        /// Name of the view item
        /// </summary>
        string IViewItem.ItemName
        {
            get { return _dataPresenterComponent.Name; }
        }

        /// <summary>
        /// Type of view item
        /// </summary>
        ItemType IViewItem.Type
        {
            get { return ItemType.Folder; }
        }

        /// <summary>
        /// Non-localized name of the view item to be displayed to the user
        /// </summary>
        string IViewItem.DisplayName
        {
            get { return _dataPresenterComponent.DisplayName; }
        }

        /// <summary>
        /// Localized name of the view item to be displayed to the user
        /// </summary>
        string IViewItem.DisplayNameLocalized
        {
            get { return _dataPresenterComponent.DisplayNameLocalized; }
        }

        /// <summary>
        ///  Localized text of the view item that is considered 'long-form'
        /// </summary>
        string IViewItem.HelpText
        {
            get { return _dataPresenterComponent.HelpTextLocalized; }
        }

        /// <summary>
        /// Numeric value of the location where the view item should be displayed
        /// in relation to other view items for this view
        /// </summary>
        long IViewItem.SequenceID
        {
            get { return _dataPresenterComponent.TabIndex; }
        }

        /// <summary>
        /// Identifier of the view that the view item is associated with
        /// </summary>
        long IViewItem.ViewID
        {
            get { return _viewID; }
        }

        /// <summary>
        /// Identifier of the folder associated with the folder view item
        /// </summary>
        public long FolderID
        {
            get { return _dataPresenterComponent.DataSourceID; }
        }

        /// <summary>
        /// Type of folder that the view item represents
        /// </summary>
        public FolderType FolderType
        {
            get
            {
                // The data source ID also selects the folder kind: 1 gives ObjectGroup, 2 gives
                // AttributeDefinition, and any other value, including 0 or a negative one, gives
                // Object.
                if (_dataPresenterComponent.DataSourceID == 1L)
                {
                    return FolderType.ObjectGroup;
                }
                else if (_dataPresenterComponent.DataSourceID == 2L)
                {
                    return FolderType.AttributeDefinition;
                }
                else
                {
                    return FolderType.Object;
                }
            }
        }

        /// <summary>
        /// Whether the folder view item is resizable within the page
        /// </summary>
        public bool Resizable
        {
            get { return _dataPresenterComponent.AllowResizing; }
        }

        /// <summary>
        /// Value containing all optional settings for this view item
        /// </summary>
        public long Flags
        {
            get
            {
                // Flags is built fresh from zero on each read, and Resizable is the only folder
                // option it sets.
                long flags = 0L;

                flags.SetFlag(FolderOption.Resizable, Resizable);

                return flags;
            }
        }

        public string AdditionalCssClasses
        {
            get { return _dataPresenterComponent.CSSClass; }
        }

        public IReadOnlyDictionary<string, string> Styles
        {
            get { return _dataPresenterComponent.Styles; }
        }

        #endregion IViewItemFolderOld Implementation
    }
}
