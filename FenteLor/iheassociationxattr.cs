/*
 * Maps rows of the iheassociationxattr table onto a serializable DataObject with three fields: a
 * registry object number, an attribute number and an attribute value string. initTableDef builds
 * the table definition once, and every instance shares it through GetTableDefinition.
 * InitializeColumns binds each field by reference to its column through a delegate. No column is
 * primary, and SetMaxnumKey does nothing, so every value in a row must be set by the caller before
 * it is stored.
 */
namespace FenteLor
{
    using System;
    
    using Meldanix.Data;

    #region Class iheassociationxattr

    /// <summary>
    /// iheassociationxattr data object. This object represents the properties and methods of a 
    /// iheassociationxattr Table in the ASP Database.
    /// </summary>
    [Serializable()]
    public sealed class iheassociationxattr: DataObject
    {
        /// <summary>
        /// The actual table definition object for the iheassociationxattr Table
        /// in the ASP Database.
        /// </summary>
        [NonSerializedAttribute()]		
        private static TableDefinition _tableDef = initTableDef();
        /// <summary>
        /// This column is not primary and gets no generated value. The only index is on it and is
        /// not marked unique, so one registry object number can appear on several rows.
        /// </summary>
        private long _iheregistryobjnum;
        /// <summary>
        /// Declared as Char with length 255, the widest text column among these tables.
        /// </summary>
        private string _iheattributevalue = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        private long _iheattributenum;
        /// <summary>
        /// Cache for TableName, filled on the first read.
        /// </summary>
        private static string _tableName;

        /// <summary>
        /// Returns the shared static definition.
        /// </summary>
        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        public long iheregistryobjnum
        {
            get
            {
                return this._iheregistryobjnum;
            }
            set
            {
                // The setters pass the field by reference and its column name to
                // setFieldIfDifferent. The names must match those in initTableDef.
                setFieldIfDifferent(ref this._iheregistryobjnum, value, "iheregistryobjnum");
            }
        }

        public string iheattributevalue
        {
            get
            {
                return this._iheattributevalue;
            }
            set
            {
                setFieldIfDifferent(ref this._iheattributevalue, value, "iheattributevalue");
            }
        }

        public long iheattributenum
        {
            get
            {
                return this._iheattributenum;
            }
            set
            {
                setFieldIfDifferent(ref this._iheattributenum, value, "iheattributenum");
            }
        }

        public static string TableName
        {
            get
            {
                if ((_tableName == null))
                {
                    // The class name from typeof equals the table name given to TableDefinition.
                    _tableName = typeof(iheassociationxattr).Name;
                }
                return _tableName;
            }
        }

        /// <summary>
        /// Assigns all property values to their corresponding database columns.
        /// </summary>
        /// <param name="builder">
        /// An object shared between DataObjects within a class hierarchy that aids in 
        /// referencing columns in queries.
        /// </param>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // The three fields are mapped by ref in colList order. The value string pairs with a
            // CharColumn and the two numbers pair with IntegerColumns.
            builder.SetMapAction(delegate(IDataObjectMapper objectMapper)
            {
                objectMapper.MapColumn(ref this._iheregistryobjnum, Columns.IHEREGISTRYOBJNUM);
                objectMapper.MapColumn(ref this._iheattributevalue, Columns.IHEATTRIBUTEVALUE);
                objectMapper.MapColumn(ref this._iheattributenum, Columns.IHEATTRIBUTENUM);
            });
        }

        /// <summary>
        /// Left empty because the table has no primary column to fill. Unlike iheassociation, no
        /// key is generated here.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
        }

        public override bool UseNonStandardKeyGeneration
        {
            get
            {
                return false;
            }
        }

        public iheassociationxattr(): base()
        {
        }

        /// <summary>
        /// A class that represents the columns in the table
        /// </summary>
        public static class Columns
        {
            /// <summary>
            /// Reading Columns first forces the outer class's static initialization, so _tableDef
            /// is built before these fields use it.
            /// </summary>
            public static readonly IntegerColumn IHEREGISTRYOBJNUM = DatabaseColumn.Create<IntegerColumn>("iheregistryobjnum", _tableDef);
            public static readonly CharColumn IHEATTRIBUTEVALUE = DatabaseColumn.Create<CharColumn>("iheattributevalue", _tableDef);
            public static readonly IntegerColumn IHEATTRIBUTENUM = DatabaseColumn.Create<IntegerColumn>("iheattributenum", _tableDef);
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] {
                        IHEREGISTRYOBJNUM,
                        IHEATTRIBUTEVALUE,
                        IHEATTRIBUTENUM});
        }

        /// <summary>
        /// A class that contains constant string values representing column names in the table
        /// </summary>
        public static class ColumnNames
        {
            /// <summary>
            /// These constants must keep the same text as the column names in Columns and
            /// initTableDef.
            /// </summary>
            public const string IHEREGISTRYOBJNUM = "iheregistryobjnum";
            public const string IHEATTRIBUTEVALUE = "iheattributevalue";
            public const string IHEATTRIBUTENUM = "iheattributenum";
        }

        internal static TableDefinition initTableDef()
        {
            ColumnDefinition[] colList = new ColumnDefinition[3];
                 colList[0] = new ColumnDefinition("iheregistryobjnum", DataType.Integer);
                 colList[0].Property = "_iheregistryobjnum";
                 // IsPrimary is false for all three columns, so rows have no single-column key.
                 colList[0].IsPrimary = false;
                 colList[0].IsIdentity = false;
                 colList[0].MaxNumKey = 0;
                 colList[1] = new ColumnDefinition("iheattributevalue", DataType.Char, 255);
                 colList[1].Property = "_iheattributevalue";
                 colList[1].IsPrimary = false;
                 colList[1].IsIdentity = false;
                 colList[1].MaxNumKey = 0;
                 colList[2] = new ColumnDefinition("iheattributenum", DataType.Integer);
                 colList[2].Property = "_iheattributenum";
                 colList[2].IsPrimary = false;
                 colList[2].IsIdentity = false;
                 colList[2].MaxNumKey = 0;
                 IndexDefinition[] indexList = new IndexDefinition[1];
                 // Only the registry object number is indexed, and the index is not marked unique.
                 // It is placed in DbSpace.IndexSpace, the same space as the table.
                 indexList[0] = new IndexDefinition("iheassociationxattr1", new ColumnDefinition[] { colList[0] }, DbSpace.IndexSpace);

            return new TableDefinition("iheassociationxattr", colList, indexList, DbSpace.IndexSpace, typeof (iheassociationxattr), "dranerel");
        }
    }
    #endregion
}
