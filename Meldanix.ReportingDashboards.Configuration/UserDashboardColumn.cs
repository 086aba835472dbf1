using System;

using Meldanix.Common;
using FenteLor;
using Meldanix.Common.Core;
using Meldanix.Public;
using Meldanix.Common.Core.ReportServices;
using Meldanix.ReportingDashboards.Shared.Enumerations;

namespace Meldanix.ReportingDashboards.Configuration
{
    /// <summary>
    /// Represents a user default input within a dashboard.
    /// </summary>
    public class UserDashboardColumn : RDCoreDataObjectContainer<userdashboardxcols>
    {
        /// <summary>
        /// Default constructor. 
        /// </summary>
        [Obsolete("Only the framework is supposed to use this constructor")]
        public UserDashboardColumn()
            : this(new userdashboardxcols() { columnmode = (long)DataProviderColumnMode.Input })
        {
        }

        /// <summary>
        /// Constructor 
        /// </summary>
        /// <param name="obj">The database object this instance will represent</param>
        /// <exception cref="ArgumentNullException">obj is null</exception>
        internal UserDashboardColumn(userdashboardxcols obj)
            : base(obj)
        {
            // As with provider input columns, user defaults are always stored with Input mode.
            obj.columnmode = (long)DataProviderColumnMode.Input;
        }

        /// <summary>
        /// All-argument constructor
        /// </summary>
        /// <param name="itemID">itemID this instance will represent</param>
        /// <param name="userID">userID this instance will represent</param>
        /// <param name="dataProviderID">dataProviderID this instance will represent.</param>
        /// <param name="ip">An instance of InputParameter</param>
        internal UserDashboardColumn(long itemID, long userID, long dataProviderID, Meldanix.Common.Core.ReportServices.InputParameter ip)
            : this(new userdashboardxcols() { columnmode = (long)DataProviderColumnMode.Input })
        {
            // ItemID is stored in the dashboardnum field of the row.
            ItemID = itemID;
            UserID = userID;
            DataProviderID = dataProviderID;
            ColumnID = ip.ID;
            // The value is serialized with the parameter's own data type; it must be read back
            // with the same type to round-trip.
            SetValue(ip.DataType, (object)ip.Value);
            // The parameter's OrderNumber becomes the stored sequence, preserving input order per
            // user.
            Sequence = ip.OrderNumber;
            // Operators are set after the value; both write into flags, and each setter preserves
            // the other's bits.
            LogicalOperator = ip.LogicalOperator;
            BinaryOperator = ip.BinaryOperator;
        }

        /// <summary>
        /// The ID of the item
        /// </summary>
        public long ItemID
        {
            get { return dataObject.dashboardnum; }
            internal set { dataObject.dashboardnum = value; }
        }

        /// <summary>
        /// The ID of the User this instance is associated with. Value is 0 if no user.
        /// </summary>
        public long UserID
        {
            // Zero means the default applies without a specific user.
            get { return dataObject.usernum; }
            internal set { dataObject.usernum = value; }
        }

        /// <summary>
        /// The Data Provider ID this instance will represent
        /// </summary>
        public long DataProviderID
        {
            get { return dataObject.rptprovidernum; }
            internal set { dataObject.rptprovidernum = value; }
        }

        /// <summary>
        /// The ID of the column that is being configured.
        /// </summary>
        public string ColumnID
        {
            get { return dataObject.rptcolumnid; }
            set { dataObject.rptcolumnid = value; }
        }

        /// <summary>
        /// Sets the value of this provider input columns.
        /// </summary>
        /// <param name="dataType">The data type of the InputParameter instance</param>
        /// <param name="value">The object that this instance will represent</param>
        private void SetValue(InputDataType dataType, object value)
        {
            // Stored in columnalias, matching how provider input columns keep their default
            // values.
            dataObject.columnalias = Utilities.ConvertValueToString(dataType, value);
        }

        /// <summary>
        /// Gets or sets the sequence in which this column is listed
        /// </summary>
        public long Sequence
        {
            get { return dataObject.seqnum; }
            internal set { dataObject.seqnum = value; }
        }

        /// <summary>
        /// Gets or sets the logical operator that will be used when applying the value to the applicable css
        /// </summary>
        public LogicalOperator LogicalOperator
        {
            get { return Utilities.GetLogicalOperator(dataObject.flags); }
            internal set { dataObject.flags = Utilities.SetLogicalOperator(dataObject.flags, value); }
        }

        /// <summary>
        /// Gets or sets the binary operator that will be used when applying the value to the applicable css
        /// </summary>
        public BinaryOperator BinaryOperator
        {
            get { return Utilities.GetBinaryOperator(dataObject.flags); }
            internal set { dataObject.flags = Utilities.SetBinaryOperator(dataObject.flags, value); }
        }
    }
}
