/*
 * Maps one row of the rmeventtype table to an object with six columns: a long primary key, a
 * fixed-length string and four further long values. Each column has a private backing field and a
 * public property whose setter passes the field by reference to the base class's
 * setFieldIfDifferent. initTableDef builds the schema once into the static _tableDef;
 * GetTableDefinition returns it, and the nested Columns descriptors are created from it.
 * InitializeColumns binds each backing field to its descriptor. Key generation is switched to the
 * non-standard path and SetMaxnumKey is empty, so this class never assigns eventtypeid.
 */
using System;
using Meldanix.Data;
using FenteLor.Common;

namespace FenteLor
{
	[System.Serializable]
	public sealed class rmeventtype : DataObject
    {
        #region Constructors
        public rmeventtype()
        {
        }
        #endregion

        /// <summary>
        /// Built once during type initialization. Columns reads rmeventtype._tableDef, and touching
        /// that field first runs this initializer, so the descriptors never see it null. An
        /// exception thrown inside initTableDef would surface as a TypeInitializationException on
        /// first use of the type.
        /// </summary>
        [System.NonSerialized]
        private static TableDefinition _tableDef = initTableDef();
        /// <summary>
        /// Every instance receives the same shared definition; none builds its own.
        /// </summary>
        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        #region Properties

        private long _eventtypeid;
        public long eventtypeid
        {
            get { return this._eventtypeid; }
            // The name string passed here is the same text as ColumnNames.EVENTTYPEID. These names
            // are plain strings the compiler does not check, so a rename must be made by hand in
            // each place.
            set { setFieldIfDifferent(ref this._eventtypeid, value, "eventtypeid"); }
        }
        /// <summary>
        /// Strings start at the Common.Default constant instead of null, so a new instance holds
        /// that value until a setter or the mapper replaces it.
        /// </summary>
        private string _eventdescription = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        public string eventdescription
        {
            get { return this._eventdescription; }
            set { setFieldIfDifferent(ref this._eventdescription, value, "eventdescription"); }
        }
        private long _applicationid;
        public long applicationid
        {
            get { return this._applicationid; }
            set { setFieldIfDifferent(ref this._applicationid, value, "applicationid"); }
        }
        private long _classid;
        public long classid
        {
            get { return this._classid; }
            set { setFieldIfDifferent(ref this._classid, value, "classid"); }
        }
        private long _sequenceid;
        public long sequenceid
        {
            get { return this._sequenceid; }
            set { setFieldIfDifferent(ref this._sequenceid, value, "sequenceid"); }
        }
        private long _flags;
        public long flags
        {
            get { return this._flags; }
            set { setFieldIfDifferent(ref this._flags, value, "flags"); }
        }
        private static string _tableName = null;
        /// <summary>
        /// Caches the class name on first read: typeof(rmeventtype).Name yields "rmeventtype". That
        /// is the same text as the table name literal in initTableDef, and the two stay equal only
        /// while the class keeps that name.
        /// </summary>
        public static string TableName { get { if (_tableName == null) _tableName = typeof(rmeventtype).Name; return _tableName; } }

        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // The mapper gets each backing field by reference, so values it reads or writes go
            // straight to the fields and bypass the property setters. Entries follow the column
            // order of initTableDef.
            builder.SetMapAction((IDataObjectMapper objectMapper) =>
            {
                objectMapper.MapColumn(ref this._eventtypeid, rmeventtype.Columns.EVENTTYPEID);
                objectMapper.MapColumn(ref this._eventdescription, rmeventtype.Columns.EVENTDESCRIPTION);
                objectMapper.MapColumn(ref this._applicationid, rmeventtype.Columns.APPLICATIONID);
                objectMapper.MapColumn(ref this._classid, rmeventtype.Columns.CLASSID);
                objectMapper.MapColumn(ref this._sequenceid, rmeventtype.Columns.SEQUENCEID);
                objectMapper.MapColumn(ref this._flags, rmeventtype.Columns.FLAGS);
            });
        }
        #endregion

	    #region Maxnumkey Methods
        /// <summary>
        /// Empty. With UseNonStandardKeyGeneration returning true and MaxNumKey 0 on every column,
        /// nothing here fills in eventtypeid, so a new instance keeps 0 until the caller sets it.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
        }
        #endregion

        #region NoMaxNumKey Methods
		public override bool UseNonStandardKeyGeneration
		{
			get { return true; }
		}
		#endregion

        #region Table Definition
        internal static TableDefinition initTableDef()
        {
            // The array length must equal the number of entries filled below. Because this runs
            // from the static initializer, an out-of-range index would fail type initialization
            // for the whole class.
            ColumnDefinition[] columnDefs = new ColumnDefinition[6];
            columnDefs[0] = new ColumnDefinition("eventtypeid", DataType.Integer_Integer);
            // Property names the backing field as text, so renaming _eventtypeid requires changing
            // this string too.
            columnDefs[0].Property = "_eventtypeid";
            // eventtypeid is the only primary-key column, and it is not an identity column, so the
            // database does not generate its value either.
            columnDefs[0].IsPrimary = true;
            columnDefs[0].IsIdentity = false;
            columnDefs[0].MaxNumKey = 0;
            columnDefs[1] = new ColumnDefinition("eventdescription", DataType.StringFixedLength, 255);
            columnDefs[1].Property = "_eventdescription";
            columnDefs[1].IsPrimary = false;
            columnDefs[1].IsIdentity = false;
            columnDefs[1].MaxNumKey = 0;
            columnDefs[2] = new ColumnDefinition("applicationid", DataType.Integer_Integer);
            columnDefs[2].Property = "_applicationid";
            columnDefs[2].IsPrimary = false;
            columnDefs[2].IsIdentity = false;
            columnDefs[2].MaxNumKey = 0;
            columnDefs[3] = new ColumnDefinition("classid", DataType.Integer_Integer);
            columnDefs[3].Property = "_classid";
            columnDefs[3].IsPrimary = false;
            columnDefs[3].IsIdentity = false;
            columnDefs[3].MaxNumKey = 0;
            columnDefs[4] = new ColumnDefinition("sequenceid", DataType.Integer_Integer);
            columnDefs[4].Property = "_sequenceid";
            columnDefs[4].IsPrimary = false;
            columnDefs[4].IsIdentity = false;
            columnDefs[4].MaxNumKey = 0;
            columnDefs[5] = new ColumnDefinition("flags", DataType.Integer_Integer);
            columnDefs[5].Property = "_flags";
            columnDefs[5].IsPrimary = false;
            columnDefs[5].IsIdentity = false;
            columnDefs[5].MaxNumKey = 0;
            IndexDefinition[] idxDefs = new IndexDefinition[1];
            // Single-column index on eventtypeid, marked unique on the next line, so the index
            // admits at most one row per eventtypeid.
            idxDefs[0] = new IndexDefinition("rmeventtype1", new ColumnDefinition[] {columnDefs[0]}, DbSpace.WorkView);
            idxDefs[0].IsUnique = true;
            return new TableDefinition("rmeventtype", columnDefs, idxDefs, DbSpace.WorkView, typeof(rmeventtype), "dranerel");
        }
        #endregion

        public static class Columns
        {
            /// <summary>
            /// Each descriptor is created from _tableDef by the same column name used in
            /// initTableDef. IntegerColumn pairs with a long field and CharColumn with a string
            /// field.
            /// </summary>
            public static readonly IntegerColumn EVENTTYPEID = DatabaseColumn.Create<IntegerColumn>(@"eventtypeid", _tableDef);
            public static readonly CharColumn EVENTDESCRIPTION = DatabaseColumn.Create<CharColumn>(@"eventdescription", _tableDef);
            public static readonly IntegerColumn APPLICATIONID = DatabaseColumn.Create<IntegerColumn>(@"applicationid", _tableDef);
            public static readonly IntegerColumn CLASSID = DatabaseColumn.Create<IntegerColumn>(@"classid", _tableDef);
            public static readonly IntegerColumn SEQUENCEID = DatabaseColumn.Create<IntegerColumn>(@"sequenceid", _tableDef);
            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>(@"flags", _tableDef);
            /// <summary>
            /// All lists the six descriptors in the same order as the table definition.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(EVENTTYPEID, EVENTDESCRIPTION, APPLICATIONID, CLASSID, SEQUENCEID, FLAGS);
        }

        public static class ColumnNames
        {
            /// <summary>
            /// Compile-time copies of the column names, usable where a constant is required. They
            /// repeat the literals in Columns, initTableDef and the setters, so a column rename
            /// touches every one of them.
            /// </summary>
            public const string EVENTTYPEID = @"eventtypeid";
            public const string EVENTDESCRIPTION = @"eventdescription";
            public const string APPLICATIONID = @"applicationid";
            public const string CLASSID = @"classid";
            public const string SEQUENCEID = @"sequenceid";
            public const string FLAGS = @"flags";
        }
	} //End of class
} // End of namespace
