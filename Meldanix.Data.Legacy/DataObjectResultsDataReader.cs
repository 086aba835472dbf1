/*
 * Exposes a narrow read-only view of the current row of a loader's IDataReader: the field count,
 * values and names by ordinal or column name, and DBNull checks. Every member goes through the
 * IDataObjectLoader passed to the internal constructor, so it sees whatever row that loader last
 * advanced to. FieldCount reports zero when the loader or its reader is null, and the name-based
 * members resolve the ordinal first.
 */
using System;
using System.Data;

namespace Meldanix.Data.Legacy
{
    /// <summary>
    /// This class is deprecated.
    /// </summary>
    [Obsolete("This class is deprecated.")]
    public class DataObjectResultsDataReader
    {
        /// <summary>
        /// Set once by the constructor; no member replaces it.
        /// </summary>
        private IDataObjectLoader _loader = null;

        internal DataObjectResultsDataReader(IDataObjectLoader loader)
        {
            _loader = loader;
        }

        /// <summary>
        /// This class is deprecated.
        /// </summary>
        [Obsolete("This class is deprecated.")]
        public int FieldCount 
        { 
            get 
            {
                // Both the loader and its reader are checked, so this property can be read before
                // a reader exists.
                if ((null != _loader) && (null != _loader.DataReader))
                    return _loader.DataReader.FieldCount;

                return 0;
            }
        }

        /// <summary>
        /// This class is deprecated.
        /// </summary>
        [Obsolete("This class is deprecated.")]
        public object GetValueFromReader(string columnName, string tableName = null)
        {
            // The name is resolved to an ordinal first, and the following check throws
            // ArgumentOutOfRangeException naming the column when that ordinal is not below
            // FieldCount.
            Int32 ordinal = _loader.DataReader.GetOrdinal(columnName);

            if (ordinal >= _loader.DataReader.FieldCount)
                throw new ArgumentOutOfRangeException("Column '" + columnName + "' does not exist in data reader");

            return _loader.DataReader.GetValue(ordinal);
        }

        /// <summary>
        /// This class is deprecated.
        /// </summary>
        [Obsolete("This class is deprecated.")]
        public string GetName(Int32 index)
        {
            return _loader.DataReader.GetName(index);
        }

        /// <summary>
        /// This class is deprecated.
        /// </summary>
        [Obsolete("This class is deprecated.")]
        public bool IsDBNull(Int32 index)
        {
            return _loader.DataReader.IsDBNull(index);
        }

        /// <summary>
        /// This class is deprecated.
        /// </summary>
        [Obsolete("This class is deprecated.")]
        public bool IsDBNull(string columnName)
        {
            // Same name-to-ordinal resolution and range check as GetValueFromReader.
            Int32 ordinal = _loader.DataReader.GetOrdinal(columnName);

            if (ordinal >= _loader.DataReader.FieldCount)
                throw new ArgumentOutOfRangeException("Column '" + columnName + "' does not exist in data reader");

            // Reuses the ordinal overload once the name has been resolved.
            return IsDBNull(ordinal);
        }

        /// <summary>
        /// This class is deprecated.
        /// </summary>
        [Obsolete("This class is deprecated.")]
        public string GetString(Int32 index)
        {
            return _loader.DataReader.GetString(index);
        }
    }
}
