/*
 * Maps one row of the changeeventitem table to an object with six fields, one per column. A static
 * TableDefinition built by initTableDef gives the column types, sizes and two non-unique indexes.
 * The nested Columns class creates typed columns against that definition, and InitializeColumns
 * binds each backing field to its column for the mapper. Each property setter sends edits through
 * the base class helper along with its ColumnNames string. No column is marked primary, so
 * SetMaxnumKey has no key to fill and its body is empty.
 */
#region Auto Generated Code
using System;
using Meldanix.ADCU;
using Meldanix.Data;
using Microsoft.Extensions.Logging;

namespace FenteLor
{
    /// <summary>
    /// changeeventitem
    /// </summary>	
    [Serializable()]
    public sealed class changeeventitem : DataObject
    {      
        #region DataObject
        /// <summary>
        /// Returns the single static definition shared by every instance of this class.
        /// </summary>
        protected internal override TableDefinition GetTableDefinition() => _tableDef;
        #endregion DataObject

        #region Column Names
        #region ColumnNames Class
        /// <summary>
        /// These strings must match the names used in Columns and in initTableDef, since all three
        /// lists are kept in step by hand.
        /// </summary>
        public static class ColumnNames
        {
            public const string CHANGEEVENTNUM = "changeeventnum";
            public const string ITEMCHANGEDID = "itemchangedid";
            public const string ITEMCHANGEDNAME = "itemchangedname";
            public const string ITEMCHANGEDTYPE = "itemchangedtype";
            public const string CHANGETYPE = "changetype";
            public const string CHANGEDETAIL = "changedetail";
        }
        #endregion ColumnNames Class
        #endregion Column Names

        #region Columns
        #region Columns Class
        public static class Columns
        {
            /// <summary>
            /// Created against _tableDef, which the outer class's static initializer must have set
            /// first. initTableDef therefore uses string names only and must not touch Columns, or
            /// these columns would be built against a null definition.
            /// </summary>
            public static readonly IntegerColumn CHANGEEVENTNUM = DatabaseColumn.Create<IntegerColumn>("changeeventnum", _tableDef);
            public static readonly CharColumn ITEMCHANGEDID = DatabaseColumn.Create<CharColumn>("itemchangedid", _tableDef);
            public static readonly CharColumn ITEMCHANGEDNAME = DatabaseColumn.Create<CharColumn>("itemchangedname", _tableDef);
            public static readonly IntegerColumn ITEMCHANGEDTYPE = DatabaseColumn.Create<IntegerColumn>("itemchangedtype", _tableDef);
            public static readonly IntegerColumn CHANGETYPE = DatabaseColumn.Create<IntegerColumn>("changetype", _tableDef);
            /// <summary>
            /// changedetail is a VarcharColumn while the other text columns are CharColumn,
            /// matching DataType.String against DataType.Char in initTableDef.
            /// </summary>
            public static readonly VarcharColumn CHANGEDETAIL = DatabaseColumn.Create<VarcharColumn>("changedetail", _tableDef);
            public static readonly AllColumns All = DatabaseColumn.Create(CHANGEEVENTNUM, ITEMCHANGEDID, ITEMCHANGEDNAME, ITEMCHANGEDTYPE, CHANGETYPE, CHANGEDETAIL);
        }
        #endregion Columns Class
        #endregion Columns

        #region Class

        #region Constructors

        #endregion Constructors

        #region Fields
        /// <summary>
        /// _changeeventnum starts at zero. Because no key is generated here, it stays zero until
        /// the caller sets it. The string fields start from the shared default in Common.Default.
        /// </summary>
        private long _changeeventnum;
        private string _itemchangedid = Common.Default.ONBASE_DEFAULT_STRING;
        private string _itemchangedname = Common.Default.ONBASE_DEFAULT_STRING;
        private long _itemchangedtype;
        private long _changetype;
        private string _changedetail = Common.Default.ONBASE_DEFAULT_STRING;
        [NonSerialized()]
        private static TableDefinition _tableDef = initTableDef();
        #endregion Fields

        #region Properties
        public long changeeventnum 
        {
            get{ return _changeeventnum; }
            set 
            {
                // Hands the helper the field by reference and the column name, so the edit is
                // recorded against the right column.
                setFieldIfDifferent(ref _changeeventnum, value, ColumnNames.CHANGEEVENTNUM);
            }
        }
        public string itemchangedid 
        {
            get{ return _itemchangedid; }
            set 
            {
                setFieldIfDifferent(ref _itemchangedid, value, ColumnNames.ITEMCHANGEDID);
            }
        }
        public string itemchangedname 
        {
            get{ return _itemchangedname; }
            set 
            {
                setFieldIfDifferent(ref _itemchangedname, value, ColumnNames.ITEMCHANGEDNAME);
            }
        }
        public long itemchangedtype 
        {
            get{ return _itemchangedtype; }
            set 
            {
                setFieldIfDifferent(ref _itemchangedtype, value, ColumnNames.ITEMCHANGEDTYPE);
            }
        }
        public long changetype 
        {
            get{ return _changetype; }
            set 
            {
                setFieldIfDifferent(ref _changetype, value, ColumnNames.CHANGETYPE);
            }
        }
        public string changedetail 
        {
            get{ return _changedetail; }
            set 
            {
                setFieldIfDifferent(ref _changedetail, value, ColumnNames.CHANGEDETAIL);
            }
        }
        #endregion Properties


        #region Table Definition and Column Mapping
        private static string _tableName = null;
        public static string TableName
        {
            get { 
                if (_tableName == null)
                {
                    // Cached on first read. It returns the class name, which matches the
                    // "changeeventitem" text given to TableDefinition only while the two are kept
                    // equal by hand.
                    _tableName = typeof(changeeventitem).Name;
                }
                return _tableName; 
            }
        }

        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // Binds each field by reference so the mapper can fill it directly. Values loaded this
            // way skip the property setters and their helper call.
            builder.SetMapAction(objectMapper =>
            {
                objectMapper.MapColumn(ref _changeeventnum, Columns.CHANGEEVENTNUM);
                objectMapper.MapColumn(ref _itemchangedid, Columns.ITEMCHANGEDID);
                objectMapper.MapColumn(ref _itemchangedname, Columns.ITEMCHANGEDNAME);
                objectMapper.MapColumn(ref _itemchangedtype, Columns.ITEMCHANGEDTYPE);
                objectMapper.MapColumn(ref _changetype, Columns.CHANGETYPE);
                objectMapper.MapColumn(ref _changedetail, Columns.CHANGEDETAIL);
            });
        }

        /// <summary>
        /// Set the primary key using the method defined by the table, in this case MaxNum
        /// </summary>
        /// <param name="dataSourceName"></param>
        public override void SetMaxnumKey(string dataSourceName)
        {
        }

        /// <summary>
        /// If table primary key uses non-standard key generation method define here
        /// </summary>
        public override bool UseNonStandardKeyGeneration
        {
            // Reports standard key generation. With no primary column and an empty SetMaxnumKey,
            // this class itself never assigns a key value.
            get { return false; }
        }

        #region Table Definition
        internal static TableDefinition initTableDef()
        {
            // No column is primary. itemchangedid is limited to 36 characters and itemchangedname
            // to 255. changedetail's length is int.MaxValue, the largest value the size argument
            // can hold.
            var columns = new[]
            {
                new ColumnDefinition("changeeventnum", DataType.Int){ Property="_changeeventnum", IsPrimary=false, IsIdentity=false, MaxNumKey=0} ,
                new ColumnDefinition("itemchangedid", DataType.Char, 36){ Property="_itemchangedid", IsPrimary=false, IsIdentity=false, MaxNumKey=0} ,
                new ColumnDefinition("itemchangedname", DataType.Char, 255){ Property="_itemchangedname", IsPrimary=false, IsIdentity=false, MaxNumKey=0} ,
                new ColumnDefinition("itemchangedtype", DataType.Int){ Property="_itemchangedtype", IsPrimary=false, IsIdentity=false, MaxNumKey=0} ,
                new ColumnDefinition("changetype", DataType.Int){ Property="_changetype", IsPrimary=false, IsIdentity=false, MaxNumKey=0} ,
                new ColumnDefinition("changedetail", DataType.String, 2147483647){ Property="_changedetail", IsPrimary=false, IsIdentity=false, MaxNumKey=0} };

            // Neither index is unique, so many rows may share one changeeventnum or one name.
            // changeeventitem2 uses columns[2], which is itemchangedname, so inserting or
            // reordering columns above it would silently move the index onto another column.
            var indexes = new[]
            {
                new IndexDefinition("changeeventitem1", new[] {columns[0]}),
                new IndexDefinition("changeeventitem2", new[] {columns[2]})};

            return new TableDefinition("changeeventitem", columns, indexes, DbSpace.Data, typeof(changeeventitem), "dranerel" );
        }
        #endregion Table Definition

        #endregion Table Definition and Column Mapping

        #endregion Class
    }
}
#endregion Auto Generated Code
