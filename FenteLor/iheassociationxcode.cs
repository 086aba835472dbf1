/*
 * Maps rows of the iheassociationxcode table onto a serializable DataObject with three integer
 * fields: a registry object number, a coded value number and an attribute number. initTableDef
 * builds the table definition once, and every instance shares it through GetTableDefinition.
 * InitializeColumns binds each field by reference to its IntegerColumn through a delegate. No
 * column is primary and SetMaxnumKey is empty, so the caller must supply all three numbers.
 */
namespace FenteLor
{
    using System;
    
    using Meldanix.Data;

    #region Class iheassociationxcode

    /// <summary>
    /// iheassociationxcode data object. This object represents the properties and methods of a 
    /// iheassociationxcode Table in the ASP Database.
    /// </summary>
    [Serializable()]
    public sealed class iheassociationxcode: DataObject
    {
        /// <summary>
        /// The actual table definition object for the iheassociationxcode Table
        /// in the ASP Database.
        /// </summary>
        [NonSerializedAttribute()]		
        private static TableDefinition _tableDef = initTableDef();
        /// <summary>
        /// This column is not primary and gets no generated value. Its index is not marked unique,
        /// so several rows can share one registry object number.
        /// </summary>
        private long _iheregistryobjnum;
        /// <summary>
        /// Together with the attribute number, this column is stored only as a plain integer. No
        /// index covers either of them.
        /// </summary>
        private long _ihecodedvaluenum;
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
                // Each setter passes the field by reference and its column name to
                // setFieldIfDifferent, and that name must match initTableDef.
                setFieldIfDifferent(ref this._iheregistryobjnum, value, "iheregistryobjnum");
            }
        }

        public long ihecodedvaluenum
        {
            get
            {
                return this._ihecodedvaluenum;
            }
            set
            {
                setFieldIfDifferent(ref this._ihecodedvaluenum, value, "ihecodedvaluenum");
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
                    _tableName = typeof(iheassociationxcode).Name;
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
            // All three fields are longs mapped to IntegerColumns, in colList order.
            builder.SetMapAction(delegate(IDataObjectMapper objectMapper)
            {
                objectMapper.MapColumn(ref this._iheregistryobjnum, Columns.IHEREGISTRYOBJNUM);
                objectMapper.MapColumn(ref this._ihecodedvaluenum, Columns.IHECODEDVALUENUM);
                objectMapper.MapColumn(ref this._iheattributenum, Columns.IHEATTRIBUTENUM);
            });
        }

        /// <summary>
        /// Empty because no column is primary or has a nonzero MaxNumKey. A zero number is stored
        /// as zero.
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

        public iheassociationxcode(): base()
        {
        }

        /// <summary>
        /// A class that represents the columns in the table
        /// </summary>
        public static class Columns
        {
            /// <summary>
            /// Reading Columns first forces the outer class's static initialization, so _tableDef
            /// exists before these fields use it.
            /// </summary>
            public static readonly IntegerColumn IHEREGISTRYOBJNUM = DatabaseColumn.Create<IntegerColumn>("iheregistryobjnum", _tableDef);
            public static readonly IntegerColumn IHECODEDVALUENUM = DatabaseColumn.Create<IntegerColumn>("ihecodedvaluenum", _tableDef);
            public static readonly IntegerColumn IHEATTRIBUTENUM = DatabaseColumn.Create<IntegerColumn>("iheattributenum", _tableDef);
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] {
                        IHEREGISTRYOBJNUM,
                        IHECODEDVALUENUM,
                        IHEATTRIBUTENUM});
        }

        /// <summary>
        /// A class that contains constant string values representing column names in the table
        /// </summary>
        public static class ColumnNames
        {
            /// <summary>
            /// These constants must keep the same text as the names in Columns and initTableDef.
            /// </summary>
            public const string IHEREGISTRYOBJNUM = "iheregistryobjnum";
            public const string IHECODEDVALUENUM = "ihecodedvaluenum";
            public const string IHEATTRIBUTENUM = "iheattributenum";
        }

        internal static TableDefinition initTableDef()
        {
            ColumnDefinition[] colList = new ColumnDefinition[3];
                 colList[0] = new ColumnDefinition("iheregistryobjnum", DataType.Integer);
                 colList[0].Property = "_iheregistryobjnum";
                 // IsPrimary is false for every column in this table.
                 colList[0].IsPrimary = false;
                 colList[0].IsIdentity = false;
                 colList[0].MaxNumKey = 0;
                 colList[1] = new ColumnDefinition("ihecodedvaluenum", DataType.Integer);
                 colList[1].Property = "_ihecodedvaluenum";
                 colList[1].IsPrimary = false;
                 colList[1].IsIdentity = false;
                 colList[1].MaxNumKey = 0;
                 colList[2] = new ColumnDefinition("iheattributenum", DataType.Integer);
                 colList[2].Property = "_iheattributenum";
                 colList[2].IsPrimary = false;
                 colList[2].IsIdentity = false;
                 colList[2].MaxNumKey = 0;
                 IndexDefinition[] indexList = new IndexDefinition[1];
                 // The single index is on the registry object number and is not marked unique. It
                 // uses DbSpace.IndexSpace, as the table does.
                 indexList[0] = new IndexDefinition("iheassociationxcode1", new ColumnDefinition[] { colList[0] }, DbSpace.IndexSpace);

            return new TableDefinition("iheassociationxcode", colList, indexList, DbSpace.IndexSpace, typeof (iheassociationxcode), "dranerel");
        }
    }
    #endregion
}
