using System;
using Meldanix.Data;
using FenteLor;
using Meldanix.Common.Core;
using Meldanix.Common.Core.ReportServices;
using Meldanix.Common.Core.ReportServices.Flags;
using Meldanix.ReportingDashboards.Shared.Enumerations;
using Meldanix.ReportingDashboards.Shared.Interfaces;
using Meldanix.Core.ReportServices.QueryEngines;
using Meldanix.ReportingDashboards.Enumerations;
using ColumnMode = Meldanix.ReportingDashboards.Shared.Enumerations.DataProviderColumnMode;

namespace Meldanix.Core.ReportServices
{


    /// <summary>
    /// This is the base class for an XML data source's
    /// input column/ input criteria. 
    /// </summary>
    public abstract class DataProviderColumn : ICloneable
    {
        /// <summary>
        /// A constructor created by those who inherit from this class.
        /// </summary>
        /// <param name="data">Which rptdataproviderxcols this class is derived from.</param>
        internal DataProviderColumn(rptdataproviderxcols data)
        {
            // The record is kept by reference, not copied. Changes made through this wrapper are
            // seen by whoever passed the record in, and the reverse also holds.
            _dataObject = data;
        }

        /// <summary>
        /// Gets the ID for the XmlDataSource specified in the Database.  This property
        /// is not to be used externally to the CoreServices assembly
        /// as it should be automatically set in the Core Services.
        /// </summary>
        public long DataProviderID
        {
            get { return _dataObject.rptprovidernum; }
            internal set { _dataObject.rptprovidernum = value; }
        }

        /// <summary>
        /// The id of the column in the data set.
        /// </summary>
        public String ColumnID
        {
            get {  return _dataObject.rptcolumnid; }
            set { _dataObject.rptcolumnid = value; }
        }

        /// <summary>
        /// An integer representing the order of this column.
        /// </summary>
        public long Sequence
        {
            get { return _dataObject.sequence; }
            internal set { _dataObject.sequence = value; }
        }

        /// <summary>
        /// Specifies the flags of the column. This should not be
        /// set from outside the CoreServices assembly as it contains
        /// information used to that should be set when the column
        /// is created.
        /// </summary>
        internal DataProviderxColFlags Flags
        {
            // The flags column is stored as a long and cast to the enum each time. Input columns
            // also keep their logical and binary operators in this same field.
            get { return (DataProviderxColFlags)_dataObject.flags; }
            set { _dataObject.flags = (long)value; }
        }

        /// <summary>
        /// Converts the current instance to an Element.
        /// </summary>
        /// <returns>An identical Element.</returns>
        public Meldanix.Public.IElement ToElement()
        {
            return DataObjectUtils.ToElement(_dataObject);
        }

        /// <summary>
        /// This allows for a copy of the current instance.
        /// </summary>
        /// <returns>An exact copy of the available data.</returns>
        public abstract object Clone();

        /// <summary>
        /// A string representation of DataProviderColumn.
        /// </summary>
        /// <returns>A textual description.</returns>
        public override string ToString()
        {
            return ColumnID;
        }

        /// <summary>
        /// Every property of the column reads and writes this record directly, so the wrapper holds
        /// no state of its own. Clone copies this record rather than sharing it.
        /// </summary>
        protected readonly rptdataproviderxcols _dataObject;
    }

    /// <summary>
    /// This is a data class that represents the results a column could have.
    /// </summary>
    public class DataProviderDisplayColumn : DataProviderColumn, IDataProviderDisplayColumn
    {
        /// <summary>
        /// Only the framework is suppose to use this constructor
        /// </summary>
#pragma warning disable IDE1006 // Naming Styles
        [Obsolete("Only the framework is suppose to use this constructor")] 
#pragma warning restore IDE1006 // Naming Styles
        public DataProviderDisplayColumn() : this(new rptdataproviderxcols() { columnmode = (long)ColumnMode.DisplayColumn }) { }

        /// <summary>
        /// The mode is forced to display on the record passed in, so wrapping a record changes that
        /// record's stored mode.
        /// </summary>
        internal DataProviderDisplayColumn(rptdataproviderxcols obj) : base(obj)
        {
            obj.columnmode = (long)ColumnMode.DisplayColumn;
        }

        /// <summary>
        /// Description.
        /// </summary>
        public String DisplayName
        {
            get
            {
                // When there is no alias, the column id is used as the display name. An alias of
                // null or "" both fall back this way.
                if (String.IsNullOrEmpty(_dataObject.columnalias))
                    return ColumnID;

                return _dataObject.columnalias;
            }
            set
            {
                _dataObject.columnalias = value;
            }
        }

        /// <summary>
        /// This allows for a copy of the current instance.
        /// </summary>
        /// <returns>An exact copy of the available data.</returns>
        public override object Clone()
        {
            // The clone wraps a copy of the record, so changes to the clone do not reach this
            // instance's record.
            return new DataProviderDisplayColumn((rptdataproviderxcols)_dataObject.Clone());
        }

        /// <summary>
        ///  Meant for display purposes only. Not meant to send to server.
        /// </summary>
        public override string ToString()
        {
            return DisplayName;
        }

        long IDataProviderDisplayColumn.DataProviderID
        {
            get { return _dataObject.rptprovidernum; }
            set { _dataObject.rptprovidernum = value; }
        }

        IDataProviderDisplayColumn IDataProviderDisplayColumn.Clone()
        {
            return new DataProviderDisplayColumn((rptdataproviderxcols)_dataObject.Clone());
        }

        public rptdataproviderxcols GetDataBaseObject()
        {
            // A copy is returned so callers cannot change this column through the database object.
            return (rptdataproviderxcols)_dataObject.Clone();
        }
    }

    /// <summary>
    /// This represents the information available in a tabular
    /// data source's input column.
    /// </summary>
    public class DataProviderInputColumn : DataProviderColumn, IDataProviderInputColumn
    {
        /// <summary>
        /// Only the framework is suppose to use this constructor
        /// </summary>
#pragma warning disable IDE1006 // Naming Styles
        [Obsolete("Only the framework is suppose to use this constructor")]
#pragma warning restore IDE1006 // Naming Styles
        public DataProviderInputColumn() : this(new rptdataproviderxcols() { columnmode = (long)ColumnMode.InputColumn }) { }

        /// <summary>
        /// Wrapping forces input mode onto the shared record, even if it was a display record.
        /// </summary>
        internal DataProviderInputColumn(rptdataproviderxcols obj) : base(obj)
        {
            obj.columnmode = (long)ColumnMode.InputColumn;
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
                // Only the logical-operator part of flags is rewritten. The other bits, including
                // the binary operator, pass through the helper.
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

        /// <summary>
        /// This allows for a copy of the current instance.
        /// </summary>
        /// <returns>An exact copy of the available data.</returns>
        public override object Clone()
        {
            return new DataProviderInputColumn((rptdataproviderxcols)_dataObject.Clone());
        }

        /// <summary>
        /// Any failure, including a column with no input definition or a value that will not
        /// convert, is reported as false with a null value instead of an exception.
        /// </summary>
        internal bool TryGetValue(QueryColumn column, out InputParameter val)
        {
            try
            {
                val = GetValue(column.GetInputDefinition());
                // A null from GetValue means no usable stored value, so this returns false without
                // throwing.
                return val != null;
            }
            catch
            {
                val = null;
                return false;
            }
        }

        public bool TryGetValue(IInputDefinition column, out IInputParameter val)
        {
            try
            {
                val = GetValue(column);
                return val != null;
            }
            catch
            {
                val = null;
                return false;
            }
        }

        private InputParameter GetValue(IInputDefinition inputDef)
        {
            object val = null;
            // For an input column, the alias field holds the saved filter value as text, not a
            // display name. String inputs take it as is, even when it is null or empty.
            if (inputDef.DataType == InputDataType.StringType)
            {
                val = _dataObject.columnalias;
            }
            else
            {
                // Other types need a non-empty string that is valid for the type. Otherwise there
                // is no parameter and null is returned rather than a default value.
                if (String.IsNullOrEmpty(_dataObject.columnalias) || !Utilities.IsStringValidValue(inputDef.DataType, _dataObject.columnalias))
                    return null;

                val = Utilities.ConvertStringToValue(inputDef.DataType, _dataObject.columnalias);
            }

            // The operators are read from this column's flags, so each parameter carries the saved
            // comparison along with its value.
            return new InputParameter(inputDef.ID, inputDef.DataType)
                {
                    LogicalOperator = this.LogicalOperator,
                    BinaryOperator = this.BinaryOperator,
                    Value = val
                };
        }

        internal void SetValue(InputDataType dataType, object value)
        {
            // The value is stored as text in the alias field. GetValue turns it back into a value
            // using the input definition's data type.
            _dataObject.columnalias = Utilities.ConvertValueToString(dataType, value);
        }

        public rptdataproviderxcols GetDataBaseObject()
        {
            return (rptdataproviderxcols)_dataObject.Clone();
        }

        long IDataProviderInputColumn.DataProviderID
        {
            get { return _dataObject.rptprovidernum; }
            set { _dataObject.rptprovidernum = value; }
        }

        IDataProviderInputColumn IDataProviderInputColumn.Clone()
        {
            return new DataProviderInputColumn((rptdataproviderxcols)_dataObject.Clone());
        }
    }
}
