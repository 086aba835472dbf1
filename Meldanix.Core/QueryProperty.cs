using System;
using System.Collections.Generic;

using Meldanix.Data.Legacy;
using FenteLor;

namespace Meldanix.Core
{
    /// <summary>
    /// Class containing a single query property.
    /// </summary>
    public class QueryProperty : DataObjectContainer<queryproperty>
	{
		#region Public Properties

        /// <summary>
        /// The ID for this query property.
        /// </summary>
        public long ID
		{
            get { return dataObject.querypropertynum; }
            set { dataObject.querypropertynum = value; }
		}

        /// <summary>
        /// The display name for this query property.
        /// </summary>
        public string DisplayName
        {
            get { return dataObject.displayname; }
            set { dataObject.displayname = value; }
        }

        /// <summary>
        /// The database table name for this query property.
        /// </summary>
        public string TableName
        {
            get { return dataObject.qptablename; }
            set { dataObject.qptablename = value; }
        }

        /// <summary>
        /// The database column name for this query property.
        /// </summary>
        public string ColumnName
        {
            get { return dataObject.qpcolumnname; }
            set { dataObject.qpcolumnname = value; }
        }

        /// <summary>
        /// The default width of the column in pixels.
        /// </summary>
        public long ColumnWidth
        {
            get { return dataObject.columnwidth; }
            set { dataObject.columnwidth = value; }
        }

        /// <summary>
        /// The keyword type ID for the associated keyword, if this is a column.
        /// </summary>
        public long KeyTypeNum
        {
            get { return dataObject.keytypenum; }
            set { dataObject.keytypenum = value; }
        }

        /// <summary>
        /// Flags for this query property.
        /// </summary>
        public long Flags
        {
            get { return dataObject.flags; }
            set { dataObject.flags = value; }
        }

        /// <summary>
        /// The context in which this query property may be used.
        /// </summary>
        public long ContextType
        {
            get { return dataObject.contexttype; }
            set { dataObject.contexttype = value; }
        }

		#endregion
    }

    /// <summary>
    /// List containing query properties.
    /// </summary>
    public class QueryPropertyList : DataObjectList<QueryProperty>
    {
        #region ExtensionMethods

        /// <summary>
        /// This is a linear scan that returns the first match. The comparison is ordinal and case
        /// sensitive, and two nulls count as equal.
        /// </summary>
        internal bool TryFindByTableNameAndColumnName(string Table, string Column, out QueryProperty Property)
        {
            Property = null;
            foreach(QueryProperty Prop in this)
            {
                // When several properties share a table and column, the earliest one in the list
                // wins.
                if (Prop.TableName == Table && Prop.ColumnName == Column)
                {
                    Property = Prop;
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// The attribute is matched by its numeric value against the property ID, so
        /// DisplayItemAttribute values must equal the property IDs.
        /// </summary>
        internal bool TryFindByAttribute(DisplayItemAttribute Attribute, out QueryProperty Property)
        {
            Property = null;
            foreach (QueryProperty Prop in this)
            {
                if (Prop.ID == (long)Attribute)
                {
                    Property = Prop;
                    return true;
                }
            }
            return false;
        }
        #endregion
    }
}
