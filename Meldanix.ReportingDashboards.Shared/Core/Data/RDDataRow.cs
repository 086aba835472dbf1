/*
 * Holds one row's values keyed by column objects from its column collection; a column with no
 * entry is unset and reads as null. Every indexer resolves the column by position, name or
 * instance, and all writes go through setColumnValue. That method rejects columns outside the
 * collection, removes the entry on null or DBNull, and converts other values to the column's
 * PropertyType. WriteXml writes the set columns as attributes of one dataRow element, and Clone
 * copies values while sharing the column collection.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using Meldanix.ReportingDashboards.Shared.Data;
using Meldanix.ReportingDashboards.Shared.Enumerations;

namespace Meldanix.ReportingDashboards.Shared.Core.Data
{
    /// <summary>
    /// Represents a row of data with a given set of columns
    /// </summary>
    public class RDDataRow : IRDDataRow, IXmlSerializable, ICloneable
    {
        /// <summary>
        /// Only set columns have entries, so DataItems and the written XML hold fewer items than
        /// Columns when some columns are unset.
        /// </summary>
        private readonly Dictionary<IRDColumn, object> _columnValues = new Dictionary<IRDColumn, object>();

        /// <summary>
        /// Constructor used for framework serialization
        /// </summary>
        [Obsolete("This constructor is reserved for framework serialization")]
        public RDDataRow() { }

        public RDDataRow(IRDColumnCollection columns)
        {
            if (columns == null)
            {
                throw new ArgumentNullException("Columns");
            }

            Columns = columns;
        }

        public object Clone()
        {
            // The clone shares the same column collection; values implementing ICloneable are
            // cloned, and all others are added as the same object.
            var newRow = new RDDataRow(Columns);
            foreach (var colValues in _columnValues)
            {
                if (colValues.Value is ICloneable cloneValue)
                {
                    newRow._columnValues.Add(colValues.Key, cloneValue.Clone());
                }
                else
                {
                    newRow._columnValues.Add(colValues.Key, colValues.Value);
                }
            }
            return newRow;
        }

        /// <inheritdoc />
        public IRDColumnCollection Columns { get; private set; }

        /// <inheritdoc />
        public ICollection<object> DataItems
        {
            get { return (_columnValues.Values); }
        }

        /// <inheritdoc />
        public object this[int idx]
        {
            get
            {
                // Columns[idx] decides what an out-of-range index does; for an unset column the
                // getter returns null.
                IRDColumn column = Columns[idx];
                return (getColumnValue(column));
            }
            set
            {
                IRDColumn column = Columns[idx];
                setColumnValue(column, value);
            }
        }

        /// <inheritdoc />
        public object this[string columnName]
        {
            get
            {
                IRDColumn column = Columns.Find(columnName);
                if (column == null)
                {
                    throw new ArgumentException(string.Format("Column '{0}' does not exists for this data row", columnName));
                }

                return (getColumnValue(column));
            }
            set
            {
                // Unlike the getter, an unknown name passes null on, and setColumnValue then
                // throws ArgumentNullException rather than ArgumentException.
                IRDColumn column = Columns.Find(columnName);
                setColumnValue(column, value);
            }
        }

        /// <inheritdoc />
        public object this[IRDColumn column]
        {
            get { return (getColumnValue(column)); }
            set { setColumnValue(column, value); }
        }

        /// <inheritdoc />
        public bool IsColumnSet(int idx)
        {
            IRDColumn column = Columns[idx];
            return (IsColumnSet(column));
        }

        /// <inheritdoc />
        public bool IsColumnSet(string columnName)
        {
            // An unknown name gives a null column, which is reported as not set rather than
            // throwing.
            IRDColumn column = Columns.Find(columnName);
            return (IsColumnSet(column));
        }

        /// <inheritdoc />
        public bool IsColumnSet(IRDColumn column)
        {
            if (column == null)
            {
                return (false);
            }

            return (_columnValues.ContainsKey(column));
        }

        /// <inheritdoc />
        public bool TryGetValue(string columnName, out object value)
        {
            // Returns true whenever the column exists, even if it is unset and value is null; a
            // row with no Columns returns false.
            IRDColumn column = Columns?.Find(columnName);
            value = column == null ? null : getColumnValue(column);

            return column != null;
        }

        /// <summary>
        /// Resets the internal values
        /// </summary>
        public void Reset()
        {
            // Clears the values only; Columns stays assigned.
            _columnValues.Clear();
        }

        #region Overrides of Object

        /// <inheritdoc/>
        public override string ToString()
        {
            return (string.Format("Count: {0}", _columnValues.Count));
        }

        private IRDColumn GuardVerifyColumn(IRDColumn column)
        {
            if (column == null)
            {
                throw new ArgumentNullException("Column");
            }

            // Rejects any column the row's collection does not contain, so values are only stored
            // under the row's own columns.
            if (!Columns.Contains(column))
            {
                throw new ArgumentException(string.Format("Column '{0}' does not exist for the data row", column.Name));
            }

            return (column);
        }

        private object getColumnValue(IRDColumn column)
        {
            if (!_columnValues.TryGetValue(column, out var val))
            {
                return (null);
            }

            return val;
        }

        private void setColumnValue(IRDColumn col, object value)
        {
            IRDColumn column = GuardVerifyColumn(col);

            // Compared by reference: the same instance, or null for an unset column, returns
            // early, while equal boxed values are stored again.
            if (getColumnValue(column) == value)
            {
                return;
            }

            if (value == null || (value is DBNull))
            {
                _columnValues.Remove(column);
                return;
            }

            // A value whose type is exactly the column's type is stored without conversion.
            if (value.GetType() == column.PropertyType)
            {
                _columnValues[column] = value;
                return;
            }

            object chconvertedValue;
            try
            {
                // For example, an int 5 for an Int64 column becomes 5L, while "abc" for an Int32
                // column fails and is reported as ArgumentException with the original exception
                // inside.
                chconvertedValue = Convert.ChangeType(value, column.PropertyType);
            }
            catch (Exception ex)
            {
                throw new ArgumentException(string.Format("Type '{0}' expected, but received '{1}'. No valid conversion was possible", 
                    column.PropertyType.Name, value.GetType().Name), ex);
            }
            _columnValues[column] = chconvertedValue;
        }

        #endregion

        #region Implementation of IXmlSerializable

        /// <inheritdoc/>
        public void WriteXml(System.Xml.XmlWriter writer)
        {
            writer.WriteStartElement("dataRow");

            foreach (var colVal in _columnValues)
            {
                var col = colVal.Key;
                var val = colVal.Value;
                // DateTime columns marked EpochTime are written as the result of ToEpochTime
                // instead of as DateTime text.
                if (col.PropertyType == typeof(DateTime) && col.ColumnSerialization == RDColumnSerializationOptions.EpochTime)
                {
                    val = Meldanix.ReportingDashboards.Shared.CoreAbstractions.Meldanix.Common.Core.CoreAbsBelviZaEmptyTime.ToEpochTime((DateTime)val);
                }
                // XmlConvert.EncodeLocalName turns a column name such as "Order Date" into
                // Order_x0020_Date; values are formatted by Convert.ToString with the current
                // culture.
                writer.WriteAttributeString(XmlConvert.EncodeLocalName(col.Name), Convert.ToString(val));
            }

            writer.WriteEndElement();
        }

        /// <inheritdoc/>
        [Obsolete("Please use the static ReadXml() method")]
        void IXmlSerializable.ReadXml(System.Xml.XmlReader reader)
        {
            // Always throws; a row is never filled through the IXmlSerializable interface.
            throw new NotImplementedException("Please use the static ReadXml() method");
        }

        /// <inheritdoc/>
        XmlSchema IXmlSerializable.GetSchema()
        {
            return (null);
        }

        #endregion
    }
}
