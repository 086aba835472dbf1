/*
 * Maps rows of the htmltransallowlist table onto a serializable DataObject with four fields: a
 * numeric key, a name, a type and flags. initTableDef builds the table definition once per type,
 * and every instance shares it. GetTableDefinition hands that definition to the base class, and
 * the nested Columns class builds its column objects from it. InitializeColumns registers a
 * delegate that binds each private field by reference to its column. SetMaxnumKey fills the key
 * from the legacy key generator only while the key is still zero.
 */
namespace FenteLor
{
    using System;
    
    using Meldanix.Data;

    #region Class htmltransallowlist

    /// <summary>
    /// htmltransallowlist data object. This object represents the properties and methods of a 
    /// htmltransallowlist Table in the ASP Database.
    /// </summary>
    [Serializable()]
    public sealed class htmltransallowlist: DataObject
    {
        /// <summary>
        /// The actual table definition object for the htmltransallowlist Table
        /// in the ASP Database.
        /// </summary>
        [NonSerializedAttribute()]		
        private static TableDefinition _tableDef = initTableDef();
        /// <summary>
        /// Primary key. Zero means no key has been assigned yet, and SetMaxnumKey relies on that.
        /// </summary>
        private long _htmlentitynum;
        /// <summary>
        /// Starts at the shared default string constant, as the string fields of the other tables
        /// here do.
        /// </summary>
        private string _htmlentityname = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        private long _htmlentitytype;
        private long _flags;
        /// <summary>
        /// Cache for TableName, filled on the first read.
        /// </summary>
        private static string _tableName;

        /// <summary>
        /// Returns the single static definition, so every instance reports the same column and
        /// index metadata.
        /// </summary>
        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        public long htmlentitynum
        {
            get
            {
                return this._htmlentitynum;
            }
            set
            {
                // Each setter passes the backing field by reference, together with its column
                // name, to setFieldIfDifferent instead of assigning it directly. The name string
                // must match the column name in initTableDef.
                setFieldIfDifferent(ref this._htmlentitynum, value, "htmlentitynum");
            }
        }

        public string htmlentityname
        {
            get
            {
                return this._htmlentityname;
            }
            set
            {
                setFieldIfDifferent(ref this._htmlentityname, value, "htmlentityname");
            }
        }

        public long htmlentitytype
        {
            get
            {
                return this._htmlentitytype;
            }
            set
            {
                setFieldIfDifferent(ref this._htmlentitytype, value, "htmlentitytype");
            }
        }

        public long flags
        {
            get
            {
                return this._flags;
            }
            set
            {
                setFieldIfDifferent(ref this._flags, value, "flags");
            }
        }

        public static string TableName
        {
            get
            {
                if ((_tableName == null))
                {
                    // typeof(htmltransallowlist).Name yields the class name, which is the same
                    // text as the table name given to TableDefinition in initTableDef. Renaming
                    // the class would change this result.
                    _tableName = typeof(htmltransallowlist).Name;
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
            // The mapper runs this delegate later and reaches the fields through ref. Each field
            // must be paired with a column of its own type: long fields with IntegerColumn and the
            // name with CharColumn.
            builder.SetMapAction(delegate(IDataObjectMapper objectMapper)
            {
                objectMapper.MapColumn(ref this._htmlentitynum, Columns.HTMLENTITYNUM);
                objectMapper.MapColumn(ref this._htmlentityname, Columns.HTMLENTITYNAME);
                objectMapper.MapColumn(ref this._htmlentitytype, Columns.HTMLENTITYTYPE);
                objectMapper.MapColumn(ref this._flags, Columns.FLAGS);
            });
        }

        public override void SetMaxnumKey(string dataSourceName)
        {
            // Only a zero key is replaced, so a second call, or a call on a row that already has a
            // key, leaves the key unchanged. The new value goes through the property setter like
            // any other change.
            if ((this.htmlentitynum == 0))
            {
                this.htmlentitynum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.HTMLEntityNum);
            }
        }

        public override bool UseNonStandardKeyGeneration
        {
            get
            {
                return false;
            }
        }

        public htmltransallowlist(): base()
        {
        }

        /// <summary>
        /// A class that represents the columns in the table
        /// </summary>
        public static class Columns
        {
            /// <summary>
            /// Reading any member of Columns needs _tableDef, which forces the outer class's static
            /// initialization first, so initTableDef has already run.
            /// </summary>
            public static readonly IntegerColumn HTMLENTITYNUM = DatabaseColumn.Create<IntegerColumn>("htmlentitynum", _tableDef);
            public static readonly CharColumn HTMLENTITYNAME = DatabaseColumn.Create<CharColumn>("htmlentityname", _tableDef);
            public static readonly IntegerColumn HTMLENTITYTYPE = DatabaseColumn.Create<IntegerColumn>("htmlentitytype", _tableDef);
            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
            /// <summary>
            /// Lists the four columns in the same order as colList in initTableDef.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] {
                        HTMLENTITYNUM,
                        HTMLENTITYNAME,
                        HTMLENTITYTYPE,
                        FLAGS});
        }

        /// <summary>
        /// A class that contains constant string values representing column names in the table
        /// </summary>
        public static class ColumnNames
        {
            /// <summary>
            /// These constants repeat the column-name text used in Columns and initTableDef, so all
            /// three places must change together.
            /// </summary>
            public const string HTMLENTITYNUM = "htmlentitynum";
            public const string HTMLENTITYNAME = "htmlentityname";
            public const string HTMLENTITYTYPE = "htmlentitytype";
            public const string FLAGS = "flags";
        }

        internal static TableDefinition initTableDef()
        {
            ColumnDefinition[] colList = new ColumnDefinition[4];
                 colList[0] = new ColumnDefinition("htmlentitynum", DataType.Integer);
                 colList[0].Property = "_htmlentitynum";
                 // htmlentitynum is the only primary column and the only column with a nonzero
                 // MaxNumKey.
                 colList[0].IsPrimary = true;
                 colList[0].IsIdentity = false;
                 colList[0].MaxNumKey = 1416;
                 colList[1] = new ColumnDefinition("htmlentityname", DataType.Char, 100);
                 colList[1].Property = "_htmlentityname";
                 colList[1].IsPrimary = false;
                 colList[1].IsIdentity = false;
                 colList[1].MaxNumKey = 0;
                 colList[2] = new ColumnDefinition("htmlentitytype", DataType.Integer);
                 colList[2].Property = "_htmlentitytype";
                 colList[2].IsPrimary = false;
                 colList[2].IsIdentity = false;
                 colList[2].MaxNumKey = 0;
                 colList[3] = new ColumnDefinition("flags", DataType.Integer);
                 colList[3].Property = "_flags";
                 colList[3].IsPrimary = false;
                 colList[3].IsIdentity = false;
                 colList[3].MaxNumKey = 0;
                 IndexDefinition[] indexList = new IndexDefinition[2];
                 indexList[0] = new IndexDefinition("htmltransallowlist1", new ColumnDefinition[] { colList[0] }, DbSpace.Schema);
                 indexList[0].IsUnique = true;
                 // This unique index covers name and type together. Rows ("a", 1) and ("a", 2) can
                 // coexist, but a second ("a", 1) cannot.
                 indexList[1] = new IndexDefinition("htmltransallowlist2", new ColumnDefinition[] { colList[1], colList[2] }, DbSpace.Schema);
                 indexList[1].IsUnique = true;

            // The table and both of its indexes use DbSpace.Schema, while the other three tables
            // use DbSpace.IndexSpace.
            return new TableDefinition("htmltransallowlist", colList, indexList, DbSpace.Schema, typeof (htmltransallowlist), "dranerel");
        }
    }
    #endregion
}
