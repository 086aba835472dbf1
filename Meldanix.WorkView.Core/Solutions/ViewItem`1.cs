using System;
using Meldanix.WorkView.Internal;
using Meldanix.Data;
using FenteLor;
using Meldanix.WorkView.Solutions;
using Meldanix.Providers;

namespace Meldanix.WorkView.Core.Solutions
{
    /// <summary>
    /// Abstract base class for the various view item types (folders, hyperlinks and filters) that can be configured on the
    /// custom query results screens.  These types extend the basic view item to add specific functionality.
    /// </summary>
    /// <typeparam name="T">The type of the extended data object associated with this view item.</typeparam>
    public abstract class ViewItem<T> : ViewItem where T : DataObject, new()
    {
        /// <summary>
        /// Sets the ViewItemID on the underyling extended view item data object.
        /// This is required because the primary view item table (RMViewItem) and the derived tables, while both keyed on the view item ID """c
        /// not set identical on the database level.  This mimics the original implementation, that was driven by poor class and data object design.
        /// </summary>
        /// <param name="viewItemId">The new view item ID</param>
        protected abstract void SetExtendedViewItemId(long viewItemId);

        #region Class Constructors
        /// <summary>
        /// Initializes a new instance of the ViewItem class
        /// </summary>
        /// <param name="dataSourceName">String data source name</param>
        /// <param name="viewItem">The data object which contains the underlying view item record</param>
        /// <param name="extendedDataObject">The data object which contains the extended view item record</param>
        /// <param name="styleProvider">The <see cref="IV2StyleProvider"/> that will be used to provide the style for this view item</param>
        /// <param name="localizedConfigItemProvider">The <see cref="ILocalizedConfigItemProvider"/> that was used to determine the culture for this view item</param>
        protected ViewItem(string dataSourceName, rmviewitem viewItem, IV2StyleProvider styleProvider, ILocalizedConfigItemProvider localizedConfigItemProvider, T extendedDataObject)
            : base(dataSourceName, viewItem, styleProvider, localizedConfigItemProvider)
        {
            // Stored without a null check; later property access on the extended record would
            // throw if it was null.
            this.ExtendedViewItemDataObject = extendedDataObject;
        }
        #endregion Class Constructors

        #region Properties

        /// <summary>
        /// Gets/sets the view item ID.  
        /// When set, this method will also set on the extended view item data object.
        /// SetExtendedViewItemIDColumn will be called by the set method of the ID column.
        /// </summary>
        public override long ID
        {
            get
            {
                return base.ID;
            }
            set
            {
                // The base ID is set first, then copied into the extended row, so both records
                // carry the same view item ID.
                base.ID = value;
                this.SetExtendedViewItemId(value);
            }
        }
        #endregion Properties

        /// <summary>
        /// Generate the data record's primary key using KeyGen, or by generating a GUID or UUID.
        /// SetExtendedViewItemId will be called by ID column's set method called by this method.
        /// </summary>
        /// <param name="dataSourceName">The name of the current DataSource</param>
        public override void GenerateID(string dataSourceName)
        {
            // Base generation runs first, and the comment above says it reaches
            // SetExtendedViewItemId through the ID setter.
            base.GenerateID(dataSourceName);

            // The key is generated per extended table name, so each view item type has its own key
            // sequence.
            string tableName = TableDefinitionManager.GetTableDefinition<T>(false).TableName;

            long k = KeyGenerator.GenerateKey<rmkey>(dataSourceName, tableName);
            // A generated key of zero or less is ignored and the existing primary ID is kept.
            if (k > 0)
            {
                this.ExtendedViewItemPrimaryID = k;
            }
        }

        /// <summary>
        /// Returns/sets the data object which contains the underlying filter/folder/hyperlink/etc data
        /// </summary>
        protected internal T ExtendedViewItemDataObject { get; set; }

        /// <summary>
        /// Get the data object for the extended view item
        /// </summary>
        /// <returns>The data object for the extended view item</returns>
        public T GetDataObjectCopy()
        {
            // Returns a clone so callers cannot change the live record through the copy.
            return (T)this.ExtendedViewItemDataObject.Clone();
        }
    }
}
