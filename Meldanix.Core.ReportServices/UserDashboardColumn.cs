/*
 * Wraps a userdashboardxcols record so that one user's input value for one data provider column on
 * a dashboard can be built and saved. The internal constructor fills every field from an
 * IInputParameter: it converts the value to text and packs the logical and binary operators into
 * the record's flags. Each property reads or writes the wrapped record directly, with no copy
 * kept. Insert then hands that same record to a DatabaseContext.
 */
using System;
using Meldanix.Data;
using FenteLor;
using Meldanix.Common.Core.ReportServices;
using Meldanix.ReportingDashboards.Shared.Enumerations;
using Meldanix.ReportingDashboards.Shared.Interfaces;
using ColumnMode = Meldanix.ReportingDashboards.Shared.Enumerations.DataProviderColumnMode;

namespace Meldanix.Core.ReportServices
{
    public class UserDashboardColumn
    {
        /// <summary>
        /// Only the framework is supposed to use this constructor
        /// </summary>
#pragma warning disable IDE1006 // Naming Styles
        [Obsolete("Only the framework is supposed to use this constructor")]
#pragma warning restore IDE1006 // Naming Styles
        public UserDashboardColumn() : this(new userdashboardxcols()) { }
        internal UserDashboardColumn(userdashboardxcols obj)
        {
            _dataObject = obj;
            // Every instance is forced into input-column mode, even when the passed-in record
            // already holds another mode.
            _dataObject.columnmode = (long)ColumnMode.InputColumn;
        }

        internal UserDashboardColumn(long itemID, long userID, long dataProviderID, IInputParameter ip) : this(new userdashboardxcols() { columnmode= (long)ColumnMode.InputColumn })
        {
            ItemID = itemID;
            UserID = userID;
            DataProviderID = dataProviderID;
            ColumnID = ip.ID;
            // The value is converted using the parameter's own data type, so a value that does not
            // match that type is handled by Utilities.ConvertValueToString.
            SetValue(ip.DataType, ip.Value);
            Sequence = ip.OrderNumber;
            // Both operators are kept in the single flags field, and each setter passes the
            // current flags into Utilities.
            LogicalOperator = ip.LogicalOperator;
            BinaryOperator = ip.BinaryOperator;
        }

        public Int64 ItemID
        {
            get { return _dataObject.dashboardnum; }
            internal set { _dataObject.dashboardnum = value; }
        }

        public Int64 UserID
        {
            get { return _dataObject.usernum; }
            internal set { _dataObject.usernum = value; }
        }

        public Int64 DataProviderID
        {
            get { return _dataObject.rptprovidernum; }
            internal set { _dataObject.rptprovidernum = value; }
        }

        public String ColumnID
        {
            get { return _dataObject.rptcolumnid; }
            set { _dataObject.rptcolumnid = value; }
        }

        internal void SetValue(InputDataType dataType, object value)
        {
            // Only the converted string is kept, in columnalias. No data type is stored in this
            // record, so code that reads it back must know the type to convert it.
            _dataObject.columnalias = Utilities.ConvertValueToString(dataType, value);
        }

        public Int64 Sequence
        {
            get { return _dataObject.seqnum; }
            internal set { _dataObject.seqnum = value; }
        }

        //
        // summary:
        //     Specifies the logical operator of this input
        public LogicalOperator LogicalOperator
        {
            get
            {
                return Utilities.GetLogicalOperator(_dataObject.flags);
            }
            internal set
            {
                _dataObject.flags = Utilities.SetLogicalOperator(_dataObject.flags, value);
            }
        }

        //
        // summary:
        //     Specifies the equality or inequality operator of the non-null value
        public BinaryOperator BinaryOperator
        {
            get
            {
                return Utilities.GetBinaryOperator(_dataObject.flags);
            }
            internal set
            {
                _dataObject.flags = Utilities.SetBinaryOperator(_dataObject.flags, value);
            }
        }

        public bool Insert(DatabaseContext dc)
        {
            // Returns the result of DatabaseContext.Insert for the wrapped record as it stands at
            // the moment of the call.
            return dc.Insert<userdashboardxcols>(_dataObject, false);
        }

        private readonly userdashboardxcols _dataObject;
    }
}
