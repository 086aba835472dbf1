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
    /// This object represents the properties and methods of a rmattributekeytype.
    /// </summary>
    [Serializable]  
    public sealed class rmattributekeytype : DataObject
    {
        #region This region contains useful Column defines that can be used instead of actual column name string literals

        /// <summary>
        /// Each handle is created against _tableDef, so the first use of Columns runs the outer
        /// class's static initialization; initTableDef must stay free of references to Columns,
        /// since Columns is still mid-initialization at that point and its fields would read as
        /// null.
        /// </summary>
        public static class Columns
        {
            public static readonly IntegerColumn ATTRKEYTYPEID = DatabaseColumn.Create<IntegerColumn>("attrkeytypeid", _tableDef);
            public static readonly CharColumn DATAADDRESS = DatabaseColumn.Create<CharColumn>("dataaddress", _tableDef);
            public static readonly IntegerColumn KEYMAPID = DatabaseColumn.Create<IntegerColumn>("keymapid", _tableDef);
            public static readonly IntegerColumn KEYTYPENUM = DatabaseColumn.Create<IntegerColumn>("keytypenum", _tableDef);
            public static readonly IntegerColumn RMOPERATOR = DatabaseColumn.Create<IntegerColumn>("rmoperator", _tableDef);
            public static readonly IntegerColumn SEQUENCEID = DatabaseColumn.Create<IntegerColumn>("sequenceid", _tableDef);
            public static readonly CharColumn USEVALUE = DatabaseColumn.Create<CharColumn>("usevalue", _tableDef);
            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);

            /// <summary>
            /// All holds the eight handles in the order initTableDef declares the columns and
            /// InitializeColumns maps them; keep the three lists in the same order when adding or
            /// removing a column.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { ATTRKEYTYPEID, DATAADDRESS, KEYMAPID, KEYTYPENUM, RMOPERATOR, SEQUENCEID, USEVALUE, FLAGS });
        }
        /// <summary>
        /// Constants matching the strings in Columns, initTableDef and the setters; these names are
        /// repeated as literals in each place, so a rename must touch all of them.
        /// </summary>
        public static class ColumnNames
        {
            public const string ATTRKEYTYPEID = "attrkeytypeid";
            public const string DATAADDRESS = "dataaddress";
            public const string KEYMAPID = "keymapid";
            public const string KEYTYPENUM = "keytypenum";
            public const string RMOPERATOR = "rmoperator";
            public const string SEQUENCEID = "sequenceid";
            public const string USEVALUE = "usevalue";
            public const string FLAGS = "flags";

        } 
        #endregion This region contains useful Column defines that can be used instead of actual column name string literals

        #region Private Members

        private long _attrkeytypeid;
        /// <summary>
        /// The two string fields, dataaddress and usevalue, start at the shared default constant;
        /// the six long fields start at 0.
        /// </summary>
        private string _dataaddress = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        /// <summary>
        /// keymapid has the same column name as the primary key of rmattributekeytypemap and is
        /// stored as a long like it.
        /// </summary>
        private long _keymapid;
        private long _keytypenum;
        private long _rmoperator;
        private long _sequenceid;
        private string _usevalue = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        private long _flags;

        #endregion

        #region Constructors
        
        public rmattributekeytype()
        {
        }
        #endregion

        #region Public Properties

        public long attrkeytypeid
        {
            get { return _attrkeytypeid; }
            // Each setter hands the field by reference, the value and its column name to the base
            // class instead of writing the field directly; the column name string has to match the
            // one in initTableDef.
            set { base.setFieldIfDifferent<long>(ref _attrkeytypeid, value, "attrkeytypeid"); }
        }

        public string dataaddress
        {
            get { return _dataaddress; }
            set { base.setFieldIfDifferent<string>(ref _dataaddress, value, "dataaddress"); }
        }

        public long keymapid
        {
            get { return _keymapid; }
            set { base.setFieldIfDifferent<long>(ref _keymapid, value, "keymapid"); }
        }

        public long keytypenum
        {
            get { return _keytypenum; }
            set { base.setFieldIfDifferent<long>(ref _keytypenum, value, "keytypenum"); }
        }

        public long rmoperator
        {
            get { return _rmoperator; }
            set { base.setFieldIfDifferent<long>(ref _rmoperator, value, "rmoperator"); }
        }

        public long sequenceid
        {
            get { return _sequenceid; }
            set { base.setFieldIfDifferent<long>(ref _sequenceid, value, "sequenceid"); }
        }

        public string usevalue
        {
            get { return _usevalue; }
            set { base.setFieldIfDifferent<string>(ref _usevalue, value, "usevalue"); }
        }

        public long flags
        {
            get { return _flags; }
            set { base.setFieldIfDifferent<long>(ref _flags, value, "flags"); }
        }

        static string _tableName = null;
        /// <summary>
        /// Computed on first read from typeof(rmattributekeytype).Name, which is identical to the
        /// table name passed to TableDefinition; a race between threads only stores the same string
        /// twice.
        /// </summary>
        public static string TableName 
        { 
            get
            {
                if (_tableName == null)
                {
                    _tableName = typeof(rmattributekeytype).Name;
                }
                return _tableName; 
            }
        }

        #endregion

        #region Protected Methods
        /// <summary>
        /// Returns the one static definition, so every instance describes the table through the
        /// same object.
        /// </summary>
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
        /// Registers a single map action with eight MapColumn calls, one per private field, each
        /// passed by ref so the mapper acts on this instance's field storage.
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            builder.SetMapAction(objectMapper =>
            {
                objectMapper.MapColumn(ref _attrkeytypeid, Columns.ATTRKEYTYPEID);
                objectMapper.MapColumn(ref _dataaddress, Columns.DATAADDRESS);
                objectMapper.MapColumn(ref _keymapid, Columns.KEYMAPID);
                objectMapper.MapColumn(ref _keytypenum, Columns.KEYTYPENUM);
                objectMapper.MapColumn(ref _rmoperator, Columns.RMOPERATOR);
                objectMapper.MapColumn(ref _sequenceid, Columns.SEQUENCEID);
                objectMapper.MapColumn(ref _usevalue, Columns.USEVALUE);
                objectMapper.MapColumn(ref _flags, Columns.FLAGS);
            });
        }
        #endregion

        #region Internal Methods

        internal static TableDefinition initTableDef()
        {
            // attrkeytypeid is the only primary key; the two Char columns differ in size,
            // dataaddress allowing 255 and usevalue only 50, so usevalue text longer than 50
            // characters exceeds its declared length.
            ColumnDefinition[] columns = {
                new ColumnDefinition("attrkeytypeid", DataType.Integer) { Property = "_attrkeytypeid", IsPrimary = true, IsIdentity = false, MaxNumKey = 0 },
                new ColumnDefinition("dataaddress", DataType.Char, (Int64)255) { Property = "_dataaddress", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                new ColumnDefinition("keymapid", DataType.Integer) { Property = "_keymapid", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                new ColumnDefinition("keytypenum", DataType.Integer) { Property = "_keytypenum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                new ColumnDefinition("rmoperator", DataType.Integer) { Property = "_rmoperator", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                new ColumnDefinition("sequenceid", DataType.Integer) { Property = "_sequenceid", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                new ColumnDefinition("usevalue", DataType.Char, (Int64)50) { Property = "_usevalue", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                new ColumnDefinition("flags", DataType.Integer) { Property = "_flags", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }
            };

            // One index over the primary key column; unlike the indexes on
            // rmattributedataaddressmapping, rmattributelookupmapping and rmattributemapping, this
            // one does not set IsUnique.
            IndexDefinition[] indicies = {
                new IndexDefinition("rmattributekeytype1", new ColumnDefinition[] { columns[0] }, DbSpace.DranerelData),
            };

            // The table name string, column and index arrays, DbSpace, CLR type and trailing
            // "dranerel" argument follow the same pattern as the other tables in this namespace.
            return new TableDefinition("rmattributekeytype", columns, indicies, DbSpace.DranerelData, typeof(rmattributekeytype), "dranerel");
        }
        #endregion

        #region Internal Properties
        /// <summary>
        /// Created by initTableDef during static initialization and shared by GetTableDefinition
        /// and the Columns handles.
        /// </summary>
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();
        #endregion

        /// <summary>
        /// dataSourceName is not used, and every ColumnDefinition above has MaxNumKey set to 0.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
            //none of the KEY columns are flagged with MaxNumKey
        }
    }
}
