using System;

using Meldanix.Common;
using FenteLor;
using Meldanix.Common.Core;
using Meldanix.Public;
using Meldanix.Common.Core.ReportServices;

using Meldanix.ReportingDashboards;
using Meldanix.ReportingDashboards.Shared.Enumerations;
using Meldanix.ReportingDashboards.Shared.Interfaces;

using Meldanix.ReportingDashboards.Enumerations;

namespace Meldanix.ReportingDashboards.Configuration
{
    /// <summary>
    /// Represents a return column for the data provider
    /// </summary>
    public class DataProviderDisplayColumn : DataProviderColumn, IDataProviderDisplayColumn
    {

        /// <summary>
        /// Default constructor. Should only be used by the framework
        /// </summary>
        [Obsolete("Only the framework is suppose to use this constructor")]
        public DataProviderDisplayColumn()
            : this(new rptdataproviderxcols() { columnmode = (long)DataProviderColumnMode.Display })
        {
        }

        /// <summary>
        /// Constructor 
        /// </summary>
        /// <param name="obj">The database object this instance will represent</param>
        /// <exception cref="ArgumentNullException">obj is null</exception>
        internal DataProviderDisplayColumn(rptdataproviderxcols obj)
            : base(obj)
        {
            // Forces the mode even when a row with another mode is passed in, so wrapping a row
            // mutates it in place.
            obj.columnmode = (long)DataProviderColumnMode.Display;
        }

        /// <summary>
        /// Gets or sets the display name for the column that will be presented to the user.
        /// </summary>
        public string DisplayName
        {
            // Falls back to ColumnID when no alias is stored; assigning an empty string therefore
            // reads back as the column id.
            get 
            {
                //If an alias hasn't been provided then use the id
                if (String.IsNullOrEmpty(dataObject.columnalias))
                    return ColumnID;

                return dataObject.columnalias;
            }
            set { dataObject.columnalias = value; }
        }

        /// <summary>
        /// Creates a copy of this instance.
        /// </summary>
        /// <returns>Copy of the instance</returns>
        public IDataProviderDisplayColumn Clone()
        {
            // The clone wraps a copy of the row, so edits to it do not affect this instance.
            return new DataProviderDisplayColumn((rptdataproviderxcols)dataObject.Clone());
        }

        #region DataBase Methods
        /// <summary>
        /// Gets the database object this instance represents.
        /// </summary>
        /// <returns>Database representation of the instance.</returns>
        public rptdataproviderxcols GetDataBaseObject()
        {
            // Returns a copy, so changes made to the returned row are not reflected here and must
            // be written back explicitly.
            return (rptdataproviderxcols)dataObject.Clone();
        }
        #endregion

        #region Overridden methods
        /// <summary>
        /// Overridden ToString() method.
        /// </summary>
        /// <returns>A string representation of this instance.</returns>
        public override string ToString()
        {
            return this.DisplayName;
        }
        #endregion
    }
}
