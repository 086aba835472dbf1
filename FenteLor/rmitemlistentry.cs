/*
 * Maps one row of the rmitemlistentry table onto an object with ten columns: eight integers, one
 * date and one text name up to 255 characters wide. initTableDef builds the schema once into the
 * static _tableDef, with a unique index on the key and a second, non-unique composite index.
 * GetTableDefinition returns that schema, and the nested Columns handles are created against it.
 * Setters route changes through setFieldIfDifferent with each column's name. InitializeColumns
 * binds each field by reference to its column. No key is generated here: SetMaxnumKey is empty and
 * UseNonStandardKeyGeneration is true.
 */
using System;

using Meldanix.Data;
using FenteLor.Common;
using static FenteLor.Common.Default;

namespace FenteLor
{
    /// <summary>
    /// rmitemlistentry database table access class.
    /// 
    /// </summary>
    [Serializable]
    public sealed class rmitemlistentry : DataObject
    {
        #region variables
        /// <summary>
        /// Primary key, starting at 0. This class never assigns it.
        /// </summary>
        private long _entryid;
        private long _appid;
        private long _classid;
        /// <summary>
        /// Starts at ONBASE_DEFAULT_DATETIME, not at DateTime's own default, so an entry whose date
        /// is never set still carries that constant.
        /// </summary>
        private DateTime _entrydate = ONBASE_DEFAULT_DATETIME;
        private long _itemid;
        /// <summary>
        /// Starts at ONBASE_DEFAULT_STRING. initTableDef declares it with width 255.
        /// </summary>
        private string _itemname = ONBASE_DEFAULT_STRING;
        private long _rmitemtype;
        private long _rmlisttype;
        /// <summary>
        /// sequenceid, usernum and entrydate together make up the second index.
        /// </summary>
        private long _sequenceid;
        private long _usernum;
        #endregion // variables

        #region Required functions and Variables
        /// <summary>
        /// Static field containing structure of schema table
        /// </summary>
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();

        /// <summary>
        /// Return the TableDefinition for this object
        /// </summary>
        /// <returns>The TableDefinition for this object</returns>
        protected internal override TableDefinition GetTableDefinition()
        {
            // Every instance returns the same static definition.
            return _tableDef;
        }
        #region Columns structure
        /// <summary>
        /// Created on Columns' first use, after the outer type has finished initTableDef, because
        /// each field reads _tableDef. initTableDef must not read Columns, or it would see a null
        /// _tableDef.
        /// </summary>
        public static class Columns
        {
            public static readonly IntegerColumn ENTRYID = DatabaseColumn.Create<IntegerColumn>(ColumnNames.ENTRYID, _tableDef);
            public static readonly IntegerColumn APPID = DatabaseColumn.Create<IntegerColumn>(ColumnNames.APPID, _tableDef);
            public static readonly IntegerColumn CLASSID = DatabaseColumn.Create<IntegerColumn>(ColumnNames.CLASSID, _tableDef);
            /// <summary>
            /// entrydate is the only DateTimeColumn. It pairs with the DateTime field and with
            /// DataType.DateTime in initTableDef.
            /// </summary>
            public static readonly DateTimeColumn ENTRYDATE = DatabaseColumn.Create<DateTimeColumn>(ColumnNames.ENTRYDATE, _tableDef);
            public static readonly IntegerColumn ITEMID = DatabaseColumn.Create<IntegerColumn>(ColumnNames.ITEMID, _tableDef);
            public static readonly CharColumn ITEMNAME = DatabaseColumn.Create<CharColumn>(ColumnNames.ITEMNAME, _tableDef);
            public static readonly IntegerColumn RMITEMTYPE = DatabaseColumn.Create<IntegerColumn>(ColumnNames.RMITEMTYPE, _tableDef);
            public static readonly IntegerColumn RMLISTTYPE = DatabaseColumn.Create<IntegerColumn>(ColumnNames.RMLISTTYPE, _tableDef);
            public static readonly IntegerColumn SEQUENCEID = DatabaseColumn.Create<IntegerColumn>(ColumnNames.SEQUENCEID, _tableDef);
            public static readonly IntegerColumn USERNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.USERNUM, _tableDef);
            /// <summary>
            /// All lists the ten columns in the same order as the ColumnDefinition array and the
            /// map action. Keep the three aligned.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] {ENTRYID, APPID, CLASSID, ENTRYDATE, ITEMID, ITEMNAME, RMITEMTYPE, RMLISTTYPE, SEQUENCEID, USERNUM});
        }
        #endregion // columns
        #region ColumnNames structure
        /// <summary>
        /// The setters and initTableDef repeat these names as literal strings, so a rename must
        /// change each copy.
        /// </summary>
        public static class ColumnNames
        {
            public const string ENTRYID = "entryid";
            public const string APPID = "appid";
            public const string CLASSID = "classid";
            public const string ENTRYDATE = "entrydate";
            public const string ITEMID = "itemid";
            public const string ITEMNAME = "itemname";
            public const string RMITEMTYPE = "rmitemtype";
            public const string RMLISTTYPE = "rmlisttype";
            public const string SEQUENCEID = "sequenceid";
            public const string USERNUM = "usernum";
        }
        #endregion // columnnames

        /// <summary>
        /// Table name of the table accessed by this access class
        /// </summary>
        private static string _tableName;
        public static string TableName
        {
            get
            {
                // Cached after the first read. Concurrent first reads each compute the same
                // string.
                if (_tableName == null)
                {
                    // Gives rmitemlistentry, the same text passed as the table name to
                    // TableDefinition. Renaming the class would change only this one.
                    _tableName = typeof(rmitemlistentry).Name;
                }
                    
                return _tableName;
            }
        }
        #endregion // Required functions and Variables

        #region Table Properties
        public long entryid
        {
            get { return _entryid; }
            // The field is passed by reference with its column name, so setFieldIfDifferent
            // compares and assigns in place.
            set { setFieldIfDifferent<long>(ref _entryid, value, "entryid"); }
        }
        public long appid
        {
            get { return _appid; }
            set { setFieldIfDifferent<long>(ref _appid, value, "appid"); }
        }
        public long classid
        {
            get { return _classid; }
            set { setFieldIfDifferent<long>(ref _classid, value, "classid"); }
        }
        public DateTime entrydate
        {
            get { return _entrydate; }
            // The DateTime setter uses the same generic call with DateTime as the type argument.
            set { setFieldIfDifferent<DateTime>(ref _entrydate, value, "entrydate"); }
        }
        public long itemid
        {
            get { return _itemid; }
            set { setFieldIfDifferent<long>(ref _itemid, value, "itemid"); }
        }
        public string itemname
        {
            get { return _itemname; }
            set { setFieldIfDifferent<string>(ref _itemname, value, "itemname"); }
        }
        public long rmitemtype
        {
            get { return _rmitemtype; }
            set { setFieldIfDifferent<long>(ref _rmitemtype, value, "rmitemtype"); }
        }
        public long rmlisttype
        {
            get { return _rmlisttype; }
            set { setFieldIfDifferent<long>(ref _rmlisttype, value, "rmlisttype"); }
        }
        public long sequenceid
        {
            get { return _sequenceid; }
            set { setFieldIfDifferent<long>(ref _sequenceid, value, "sequenceid"); }
        }
        public long usernum
        {
            get { return _usernum; }
            set { setFieldIfDifferent<long>(ref _usernum, value, "usernum"); }
        }

        #endregion // Table Properties

        #region DataObject property overrides
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // Ten bindings: long fields to IntegerColumn, the DateTime field to DateTimeColumn,
            // and the name to CharColumn, mirroring the DataTypes in initTableDef.
            builder.SetMapAction((objectMapper) =>
            {
                objectMapper.MapColumn(ref _entryid, Columns.ENTRYID);
                objectMapper.MapColumn(ref _appid, Columns.APPID);
                objectMapper.MapColumn(ref _classid, Columns.CLASSID);
                objectMapper.MapColumn(ref _entrydate, Columns.ENTRYDATE);
                objectMapper.MapColumn(ref _itemid, Columns.ITEMID);
                objectMapper.MapColumn(ref _itemname, Columns.ITEMNAME);
                objectMapper.MapColumn(ref _rmitemtype, Columns.RMITEMTYPE);
                objectMapper.MapColumn(ref _rmlisttype, Columns.RMLISTTYPE);
                objectMapper.MapColumn(ref _sequenceid, Columns.SEQUENCEID);
                objectMapper.MapColumn(ref _usernum, Columns.USERNUM);
            });
        }

        /// <summary>
        /// Empty, so dataSourceName is ignored and entryid keeps the value last set on the object.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
            // no standard key generation know path for entryid
        }
        public override bool UseNonStandardKeyGeneration { get { return true; } }

        #endregion // DataObject property overrides
        /// <summary>
        /// Property containing the structure of this schema's table
        /// </summary>
        /// <returns>table definition structure</returns>
        internal static TableDefinition initTableDef()
        {
            // this method should be called only once
				ColumnDefinition tempEntryid = new ColumnDefinition("entryid", DataType.Integer);
				tempEntryid.Property = "_entryid";
				// entryid is the single primary column. It is not an identity column and has
				// MaxNumKey 0, consistent with the empty SetMaxnumKey.
				tempEntryid.IsPrimary = true;
				tempEntryid.IsIdentity = false;
				tempEntryid.MaxNumKey = 0;
            ColumnDefinition tempAppid = new ColumnDefinition("appid", DataType.Integer);
				tempAppid.Property = "_appid";
				tempAppid.IsPrimary = false;
				tempAppid.IsIdentity = false;
				tempAppid.MaxNumKey = 0;
            ColumnDefinition tempClassid = new ColumnDefinition("classid", DataType.Integer);
				tempClassid.Property = "_classid";
				tempClassid.IsPrimary = false;
				tempClassid.IsIdentity = false;
				tempClassid.MaxNumKey = 0;
            // Declared without a width, unlike the Char column below, which is given 255.
            ColumnDefinition tempEntrydate = new ColumnDefinition("entrydate", DataType.DateTime);
				tempEntrydate.Property = "_entrydate";
				tempEntrydate.IsPrimary = false;
				tempEntrydate.IsIdentity = false;
				tempEntrydate.MaxNumKey = 0;
            ColumnDefinition tempItemid = new ColumnDefinition("itemid", DataType.Integer);
				tempItemid.Property = "_itemid";
				tempItemid.IsPrimary = false;
				tempItemid.IsIdentity = false;
				tempItemid.MaxNumKey = 0;
            ColumnDefinition tempItemname = new ColumnDefinition("itemname", DataType.Char, 255);
				tempItemname.Property = "_itemname";
				tempItemname.IsPrimary = false;
				tempItemname.IsIdentity = false;
				tempItemname.MaxNumKey = 0;
            ColumnDefinition tempRmitemtype = new ColumnDefinition("rmitemtype", DataType.Integer);
				tempRmitemtype.Property = "_rmitemtype";
				tempRmitemtype.IsPrimary = false;
				tempRmitemtype.IsIdentity = false;
				tempRmitemtype.MaxNumKey = 0;
            ColumnDefinition tempRmlisttype = new ColumnDefinition("rmlisttype", DataType.Integer);
				tempRmlisttype.Property = "_rmlisttype";
				tempRmlisttype.IsPrimary = false;
				tempRmlisttype.IsIdentity = false;
				tempRmlisttype.MaxNumKey = 0;
            ColumnDefinition tempSequenceid = new ColumnDefinition("sequenceid", DataType.Integer);
				tempSequenceid.Property = "_sequenceid";
				tempSequenceid.IsPrimary = false;
				tempSequenceid.IsIdentity = false;
				tempSequenceid.MaxNumKey = 0;
            ColumnDefinition tempUsernum = new ColumnDefinition("usernum", DataType.Integer);
				tempUsernum.Property = "_usernum";
				tempUsernum.IsPrimary = false;
				tempUsernum.IsIdentity = false;
				tempUsernum.MaxNumKey = 0;
            // Unique index on entryid alone, so no two rows may share an entryid.
            IndexDefinition tempRmitemlistentry1 = new IndexDefinition("rmitemlistentry1", new ColumnDefinition[] { tempEntryid }, DbSpace.Data);
				tempRmitemlistentry1.IsUnique = true;
            // Composite index led by usernum, then sequenceid, then entrydate. IsUnique is not
            // set, so rows may repeat all three values. A lookup filtering on usernum, or on
            // usernum and sequenceid, matches its leading columns. One filtering only on entrydate
            // does not.
            IndexDefinition tempRmitemlistentry2 = new IndexDefinition("rmitemlistentry2", new ColumnDefinition[] { tempUsernum, tempSequenceid, tempEntrydate }, DbSpace.Data);
            // Both index definitions are passed here. The column array keeps the same order as
            // Columns.All. The last argument is passed through as given.
            return new TableDefinition("rmitemlistentry",
				new ColumnDefinition[] {tempEntryid,tempAppid,tempClassid,tempEntrydate,tempItemid,tempItemname,tempRmitemtype,tempRmlisttype,tempSequenceid,tempUsernum}, 
				new IndexDefinition[] {tempRmitemlistentry1,tempRmitemlistentry2}, 
				DbSpace.Data,typeof(rmitemlistentry), "dranerel");
        }
    } // rmitemlistentry
} // meldanix.schema
