using System;
using Meldanix.Common;
using Meldanix.Data;
using FenteLor;
using Meldanix.WorkView.Solutions;

namespace Meldanix.WorkView.Core.Solutions
{
    /// <summary>
    /// Instances of the ViewItemFilterColumn class correspond to columns which are overrided on a configured filter
    /// </summary>
    public class ViewItemFilterColumn
                                : BasicDataObjectContainer<rmviewitemedfltcol>,
                                  IV2ViewItemFilterColumn,
                                  IViewItemFilterColumn
    {
        #region Class Constructors
        /// <summary>
        /// Initializes a new instance of the ViewItemFilterColumn class
        /// </summary>
        /// <param name="dataSourceName">The string data source name</param>
        /// <param name="dataObj">The data object which contains the underlying filter column record</param>
        public ViewItemFilterColumn(string dataSourceName, rmviewitemedfltcol dataObj)
            : base(dataObj) 
        {
            this.DataSourceName = dataSourceName;
        }
        #endregion Class Constructors

        #region IV2ViewItemFilterColumn Members
        #region Properties
        #region ICoreObjectIndexedById Members

        /// <inheritdoc/>
        public string DataSourceName { get; private set; }

        /// <summary>
        /// Returns/sets the ID of this object
        /// </summary>
        /// <remarks>Implemented due to interface inheritance requirements.  Maps to EditableFilterColumnID</remarks>
        public long ID
        {
            get
            {
                // ID is writable here, unlike on filter actions, so a new column row can be keyed
                // after creation.
                return this.DataObject.editablefiltcolid;
            }
            set
            {
                this.DataObject.editablefiltcolid = value;
            }
        }
        #endregion

        /// <inheritdoc/>
        public long ViewItemID
        {
            get { return this.DataObject.viewitemid; }
            set { this.DataObject.viewitemid = value; }
        }

        /// <inheritdoc/>
        public string DataAddress
        {
            get { return this.DataObject.dataaddress; }
            set { DataObject.dataaddress = value; }
        }

        /// <inheritdoc/>
        public string Name
        {
            // Name and DataAddress share the same column; setting either changes both.
            get { return this.DataObject.dataaddress; }
            set { this.DataObject.dataaddress = value; }
        }

        /// <inheritdoc/>
        public long FilterID
        {
            get { return this.DataObject.filterid; }
            set { this.DataObject.filterid = value; }
        }

        /// <inheritdoc/>
        public FilterColOption Flags
        {
            get { return (FilterColOption)this.DataObject.flags; }
            set { this.DataObject.flags = (long)value; }
        }
        #endregion Properties

        #region Methods

        /// <inheritdoc/>
        public bool GetFlag(FilterColOption fco)
        {
            // True when any bit of the given option is set, so a combined option matches on a
            // partial overlap.
            return (this.DataObject.flags & Convert.ToInt64(fco)) != 0;
        }

        /// <inheritdoc/>
        public void SetFlag(bool setting, FilterColOption option)
        {
            if (setting)
            {
                // Sets or clears only the option's bits and leaves all other flag bits untouched.
                this.DataObject.flags |= Convert.ToInt64(option);
            }
            else
            {
                this.DataObject.flags &= ~Convert.ToInt64(option);
            }
        }

        #endregion Methods
        #endregion IV2ViewItemFilterColumn Members
    }
}
