using System;

using Meldanix.Common;
using FenteLor;
using Meldanix.Common.Core;
using Meldanix.Public;
using Meldanix.Common.Core.ReportServices;
using Meldanix.ReportingDashboards.Shared.Enumerations;
using Meldanix.ReportingDashboards.Shared.Interfaces;

using Meldanix.ReportingDashboards.Enumerations;

namespace Meldanix.ReportingDashboards.Configuration
{
    /// <summary>
    /// Represents an input column for a data provider. 
    /// </summary>
    public class DataProviderInputColumn : DataProviderColumn, IDataProviderInputColumn
    {
        /// <summary>
        /// Default constructor. Should only be used by the framework
        /// </summary>
        [Obsolete("Only the framework is suppose to use this constructor")]
        public DataProviderInputColumn()
            : this(new rptdataproviderxcols() { columnmode = (long)DataProviderColumnMode.Input })
        {
        }

        /// <summary>
        /// Constructor 
        /// </summary>
        /// <param name="obj">The database object this instance will represent</param>
        /// <exception cref="ArgumentNullException">obj is null</exception>
        internal DataProviderInputColumn(rptdataproviderxcols obj)
            : base(obj)
        {
            // Input columns reuse the columnalias field to hold the serialized default value
            // instead of an alias.
            obj.columnmode = (long)DataProviderColumnMode.Input;
        }


        /// <summary>
        /// Gets or sets the logical operator that will be used when applying the value to the applicable css
        /// </summary>
        public LogicalOperator LogicalOperator
        {
            // Logical and binary operators share the single flags field; each setter merges its
            // part into the existing bits.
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

        /// <summary>
        /// Creates a copy of this instance.
        /// </summary>
        /// <returns>Copy of the instance</returns>
        public IDataProviderInputColumn Clone()
        {
            return new DataProviderInputColumn((rptdataproviderxcols)dataObject.Clone());
        }

        /// <summary>
        /// Sets the value of this provider input columns.
        /// </summary>
        /// <param name="dataType">The data type of the input column.</param>
        /// <param name="value">The value for the input column.</param>
        internal void SetValue(InputDataType dataType, object value)
        {
            // The value is stored as a string; GetValue converts it back using the input
            // definition's data type.
            dataObject.columnalias = Utilities.ConvertValueToString(dataType, value);
        }

        /// <summary>
        /// Tries to get the value of the dataproviderXColInput based on the ID matching that of the input definition
        /// </summary>
        /// <param name="column">input instance who's ID will be used to look up IDataProviderInputColumn in a collection</param>
        /// <param name="val">The value belonging to the input definition.</param>
        /// <returns>true if the value was found otherwise false</returns>
        public bool TryGetValue(IInputDefinition column, out IInputParameter val)
        {
            // Any conversion failure is treated as "no value" rather than propagated to the
            // caller.
            try
            {
                val = this.GetValue(column);
                return (val != null);
            }
            catch
            {
                val = null;
                return false;
            }
        }

        #region DataBase Methods
        /// <summary>
        /// Gets the database object this instance represents.
        /// </summary>
        /// <returns>Database representation of the instance.</returns>
        public rptdataproviderxcols GetDataBaseObject()
        {
            return (rptdataproviderxcols)dataObject.Clone();
        }
        #endregion

        #region Helper methods
        private IInputParameter GetValue(IInputDefinition inputDef)
        {
            object value = null;

            // Recordset paths are taken as the raw stored string, without the validity check
            // applied to other types, so an empty path still yields a parameter.
            if (inputDef.DataType == InputDataType.RecordsetPath)
            {
                // Recordset Path type means we can simply copy the path (string) over.
                value = dataObject.columnalias;
            }
            else
            {
                // An empty or unparseable stored value yields null, which TryGetValue reports as
                // false.
                if (String.IsNullOrEmpty(dataObject.columnalias) || !Utilities.IsStringValidValue(inputDef.DataType, dataObject.columnalias))
                    return null;
                value = Utilities.ConvertStringToValue(inputDef.DataType, dataObject.columnalias);
            }

            return new InputParameter(inputDef.ID, inputDef.DataType) { 
                    LogicalOperator = this.LogicalOperator, 
                    BinaryOperator = this.BinaryOperator, 
                    Value = value 
                };
        }
        #endregion

    }
}
