#region Namespaces

using System;
using System.Collections.Generic;

#endregion // Namespaces

namespace Meldanix.DocumentComposition.Shared.Composer
{
    /// <summary>
    /// Represents a data table that is attached to a document for use in mail merge operations.
    /// </summary>
    public class TableData : List<MeldanixTableRow>
    {
        /// <remarks>
        /// Since <see cref="System.Collections.Generic.List{T}"/> doesn't provide events for insert/remove/etc events,
        /// we subclass it instead of containing it.  This allows derived classes to handle those events later on.
        ///  </remarks>
        #region Fields

        #region Private Fields

        private System.Collections.Generic.List<string> _friendlyColumnNames = null;
        /// <summary>
        /// Only stored here. It does not change what FriendlyColumnNames returns.
        /// </summary>
        private bool _useColumnNamesAsHeaders = false;

        #endregion // Private Fields

        #endregion // Fields

        #region Constructor

        /// <summary>
        /// Initializes the table data instance
        /// </summary>
        public TableData()
        {
            // Starts with no columns, so GetFirstValueOfColumn returns an empty string until names
            // are added.
            this.ColumnNames = new System.Collections.Generic.List<string>();
        }

        #endregion // Constructor

        #region Public Properties

        /// <summary>
        /// The columns of the table, which are used as fields on the document to merge in the data.
        /// </summary>
        public System.Collections.Generic.List<String> ColumnNames { get; set; }

        /// <summary>
        /// The column names of the table that are nicely formatted to use as headers on the document.
        /// </summary>
        public System.Collections.Generic.List<String> FriendlyColumnNames
        {
            get
            {
                // Without friendly names set, the same ColumnNames list is returned. Changes made
                // through the returned list then alter ColumnNames. Setting null falls back the
                // same way.
                return (_friendlyColumnNames != null) ? _friendlyColumnNames : ColumnNames;
            }
            set
            {
                _friendlyColumnNames = value;
            }
        }

        /// <summary>
        /// Whether or not to use the column names of the table as its headers.
        /// </summary>
        public bool UseColumnNamesAsHeaders
        {
            get
            {
                return _useColumnNamesAsHeaders;
            }
            set
            {
                _useColumnNamesAsHeaders = value;
            }
        }

        #endregion // Public Properties

        #region Methods

        /// <summary>
        /// Returns the first value stored under a column name
        /// </summary>
        /// <param name="column"></param>
        /// <returns>The first value stored under a column name.  Otherwise an empty string if there aren't any values.</returns>
        public string GetFirstValueOfColumn(string column)
        {
            // With no rows, the result is empty even if the column exists.
            if (this.Count > 0)
            {
                foreach (string curColumnName in ColumnNames)
                {
                    // The comparison ignores case, and the first matching name wins. IndexOf is
                    // exact, so for names differing only by case it finds that name's own
                    // position. Rows are not checked against the column count, so a short first
                    // row throws ArgumentOutOfRangeException.
                    if (String.Compare(curColumnName, column, true) == 0)
                    {
                        //If we've found our match, grab the value from our first row using 
                        //the index of the column name found in our column list
                        return this[0][ColumnNames.IndexOf(curColumnName)];
                    }
                }
            }

            // Also returned when no column name matches.
            return String.Empty;
        }

        /// <summary>
        /// Add a row to our data 'table'.
        /// </summary>
        /// <param name="rowValues"></param>
        public void AddRow(System.Collections.Generic.List<string> rowValues)
        {
            // Values are copied into a new row, so later changes to rowValues do not reach the
            // table.
            this.AddRow(MeldanixTableRow.CreateRowFromStringList(rowValues));
        }

        /// <summary>
        /// Add a row to our data 'table'.
        /// </summary>
        /// <param name="tableRow"></param>
        public void AddRow(MeldanixTableRow tableRow)
        {
            this.Add(tableRow);
        }

        #endregion // Methods
    }

    /// <summary>
    /// Represents a generic table row that can be used anywhere.
    /// </summary>
    public class MeldanixTableRow : List<string>
    {
        #region Public Methods

        /// <summary>
        /// Method to create a new table row from a list of strings.
        /// </summary>
        /// <param name="rowValues"></param>
        /// <returns></returns>
        public static MeldanixTableRow CreateRowFromStringList(System.Collections.Generic.List<string> rowValues)
        {
            // A null rowValues throws NullReferenceException. An empty list gives an empty row.
            MeldanixTableRow tableRow = new MeldanixTableRow();
            foreach (string value in rowValues)
            {
                tableRow.Add(value);
            }
            return tableRow;
        }
        #endregion //Public Methods
    }
}
