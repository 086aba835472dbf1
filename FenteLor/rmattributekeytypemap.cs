// **************************************************************** //
//                                                                  //
//     WARNING: This is an automatically generated file.            //
//     Any changes you make to this file will be overwritten        //
//     the next time that this file is regenerated.                 //
//                                                                  //
// **************************************************************** //

using System;
using Meldanix.Data;

namespace FenteLor
{
    /// <summary>
    /// This object represents the properties and methods of a rmattributekeytypemap.
    /// </summary>
    [Serializable]  
    public sealed class rmattributekeytypemap : DataObject
    {
        #region This region contains useful Column defines that can be used instead of actual column name string literals

        /// <summary>
        /// Handles built from _tableDef; first access to Columns triggers the outer class's static
        /// initialization, so initTableDef must not refer to Columns or the handles would be read
        /// while still null.
        /// </summary>
        public static class Columns
        {
            public static readonly IntegerColumn KEYMAPID = DatabaseColumn.Create<IntegerColumn>("keymapid", _tableDef);
            public static readonly IntegerColumn CLASSID = DatabaseColumn.Create<IntegerColumn>("classid", _tableDef);
            public static readonly CharColumn RMNAME = DatabaseColumn.Create<CharColumn>("rmname", _tableDef);
            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);

            /// <summary>
            /// All carries the four handles in the same order as initTableDef and
            /// InitializeColumns; a new column belongs at the same position in all three.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { KEYMAPID, CLASSID, RMNAME, FLAGS });
        }
        /// <summary>
        /// Literal copies of the column names used in Columns, initTableDef and the setters; they
        /// are not derived from each other, so they must be edited together.
        /// </summary>
        public static class ColumnNames
        {
            public const string KEYMAPID = "keymapid";
            public const string CLASSID = "classid";
            public const string RMNAME = "rmname";
            public const string FLAGS = "flags";

        } 
        #endregion This region contains useful Column defines that can be used instead of actual column name string literals

        #region Private Members

        /// <summary>
        /// keymapid is this table's primary key and shares its column name with the keymapid column
        /// of rmattributekeytype.
        /// </summary>
        private long _keymapid;
        private long _classid;
        /// <summary>
        /// rmname starts at the shared default constant rather than null; the three long fields
        /// start at 0.
        /// </summary>
        private string _rmname = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        private long _flags;

        #endregion

        #region Constructors
        
        public rmattributekeytypemap()
        {
        }
        #endregion

        #region Public Properties

        public long keymapid
        {
            get { return _keymapid; }
            // The setter passes the field by reference, the value and the column name to the base
            // class instead of assigning it; the name string must equal the one in initTableDef.
            set { base.setFieldIfDifferent<long>(ref _keymapid, value, "keymapid"); }
        }

        public long classid
        {
            get { return _classid; }
            set { base.setFieldIfDifferent<long>(ref _classid, value, "classid"); }
        }

        public string rmname
        {
            get { return _rmname; }
            set { base.setFieldIfDifferent<string>(ref _rmname, value, "rmname"); }
        }

        public long flags
        {
            get { return _flags; }
            set { base.setFieldIfDifferent<long>(ref _flags, value, "flags"); }
        }

        static string _tableName = null;
        /// <summary>
        /// Read lazily from typeof(rmattributekeytypemap).Name, which matches the table name in
        /// initTableDef; concurrent first reads can both assign, but always the same string.
        /// </summary>
        public static string TableName 
        { 
            get
            {
                if (_tableName == null)
                {
                    _tableName = typeof(rmattributekeytypemap).Name;
                }
                return _tableName; 
            }
        }

        #endregion

        #region Protected Methods
        protected internal override TableDefinition GetTableDefinition() 
        { 
            return _tableDef; 
        } 

        /// <summary>
        /// This table's Primary key is generated.  The value is not predictable and should not be set locally.
        /// </summary>
        public override bool UseNonStandardKeyGeneration
        {
            get
            {
                return true;
            }
        }


        /// <summary>
        /// One map action links each of the four fields to its column, passing the field by ref so
        /// the mapper uses this instance's storage.
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            builder.SetMapAction(objectMapper =>
            {
                objectMapper.MapColumn(ref _keymapid, Columns.KEYMAPID);
                objectMapper.MapColumn(ref _classid, Columns.CLASSID);
                objectMapper.MapColumn(ref _rmname, Columns.RMNAME);
                objectMapper.MapColumn(ref _flags, Columns.FLAGS);
            });
        }
        #endregion

        #region Internal Methods

        internal static TableDefinition initTableDef()
        {
            // keymapid is the sole primary key; rmname is Char with a maximum length of 255 and
            // the other three columns are Integer held in long fields.
            ColumnDefinition[] columns = {
                new ColumnDefinition("keymapid", DataType.Integer) { Property = "_keymapid", IsPrimary = true, IsIdentity = false, MaxNumKey = 0 },
                new ColumnDefinition("classid", DataType.Integer) { Property = "_classid", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                new ColumnDefinition("rmname", DataType.Char, (Int64)255) { Property = "_rmname", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                new ColumnDefinition("flags", DataType.Integer) { Property = "_flags", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }
            };

            // One index over columns[0], the primary key, in the table's DbSpace; it does not set
            // IsUnique.
            IndexDefinition[] indicies = {
                new IndexDefinition("rmattributekeytypemap1", new ColumnDefinition[] { columns[0] }, DbSpace.DranerelData),
            };

            // The TableDefinition gets the table name, both arrays, the DbSpace, this CLR type and
            // the same trailing "dranerel" value used by the other tables here.
            return new TableDefinition("rmattributekeytypemap", columns, indicies, DbSpace.DranerelData, typeof(rmattributekeytypemap), "dranerel");
        }
        #endregion

        #region Internal Properties
        /// <summary>
        /// Single definition built by initTableDef and shared by GetTableDefinition and every
        /// Columns handle.
        /// </summary>
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();
        #endregion

        /// <summary>
        /// Does nothing with dataSourceName; no ColumnDefinition in initTableDef sets MaxNumKey
        /// above 0.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
            //none of the KEY columns are flagged with MaxNumKey
        }
    }
}
