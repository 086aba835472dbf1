/*
 * Maps one row of the aiform table to an object: private fields hold the thirteen column values,
 * public properties wrap them, and InitializeColumns binds each field by reference to its entry in
 * Columns so the mapper can fill and read them. One static table definition, built by
 * initTableDef, is shared by every instance and feeds the Columns objects, GetTableDefinition and
 * the key settings. Before a new form is saved, SetMaxnumKey gives aiformnum a number from a
 * legacy counter if it is still zero. Field order, column order and mapping order match, and the
 * index definitions depend on that order.
 */
using System;
using Meldanix.Data;
using Meldanix.Data.Oracle;
using Meldanix.Data.SqlServer;
using FenteLor.Common;

namespace FenteLor
{
    [Serializable]
    public sealed class aiform : DataObject
    {
        /// <summary>
        /// Both string fields start at the shared default string rather than null, so a new form
        /// holds that value in aiformname and centerdef until they are set.
        /// </summary>
        private string _aiformname = Default.ONBASE_DEFAULT_STRING;
        private string _centerdef = Default.ONBASE_DEFAULT_STRING;
        /// <summary>
        /// Both date fields start at the shared default date rather than DateTime.MinValue, so a
        /// form never saved carries that default in createddate and lastmodifieddate.
        /// </summary>
        private DateTime _createddate = Default.ONBASE_DEFAULT_DATETIME;
        private DateTime _lastmodifieddate = Default.ONBASE_DEFAULT_DATETIME;

        /// <summary>
        /// Each column object is created against _tableDef, so the first read of any member of
        /// Columns runs aiform's static initializer and builds the table definition before the
        /// column is made. The names passed here are the same strings used in initTableDef.
        /// </summary>
        public static class Columns
        {
            public static readonly IntegerColumn AIFORMNUM = DatabaseColumn.Create<IntegerColumn>("aiformnum", _tableDef);
            public static readonly CharColumn AIFORMNAME = DatabaseColumn.Create<CharColumn>("aiformname", _tableDef);
            public static readonly IntegerColumn AITRAININGJOBNUM = DatabaseColumn.Create<IntegerColumn>("aitrainingjobnum", _tableDef);
            public static readonly IntegerColumn STDDEV = DatabaseColumn.Create<IntegerColumn>("stddev", _tableDef);
            public static readonly IntegerColumn ITEMTYPENUM = DatabaseColumn.Create<IntegerColumn>("itemtypenum", _tableDef);
            public static readonly IntegerColumn SAMPLEDOCID = DatabaseColumn.Create<IntegerColumn>("sampledocid", _tableDef);
            public static readonly IntegerColumn DOCCOUNT = DatabaseColumn.Create<IntegerColumn>("doccount", _tableDef);
            /// <summary>
            /// centerdef is the only Varchar column, declared with width 64000, while aiformname is
            /// Char of width 255.
            /// </summary>
            public static readonly VarcharColumn CENTERDEF = DatabaseColumn.Create<VarcharColumn>("centerdef", _tableDef);
            public static readonly IntegerColumn STATUS = DatabaseColumn.Create<IntegerColumn>("status", _tableDef);
            public static readonly DateTimeColumn CREATEDDATE = DatabaseColumn.Create<DateTimeColumn>("createddate", _tableDef);
            public static readonly IntegerColumn CREATEDUSERNUM = DatabaseColumn.Create<IntegerColumn>("createdusernum", _tableDef);
            public static readonly DateTimeColumn LASTMODIFIEDDATE = DatabaseColumn.Create<DateTimeColumn>("lastmodifieddate", _tableDef);
            public static readonly IntegerColumn LASTMODIFIEDUSER = DatabaseColumn.Create<IntegerColumn>("lastmodifieduser", _tableDef);


            /// <summary>
            /// All must list every column in Columns; a column left out here is skipped wherever
            /// All is used.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[]
                {
                    AIFORMNUM,
                    AIFORMNAME,
                    AITRAININGJOBNUM,
                    STDDEV,
                    ITEMTYPENUM,
                    SAMPLEDOCID,
                    DOCCOUNT,
                    CENTERDEF,
                    STATUS,
                    CREATEDDATE,
                    CREATEDUSERNUM,
                    LASTMODIFIEDDATE,
                    LASTMODIFIEDUSER
                });
        }

        /// <summary>
        /// These constants repeat the column name strings, but Columns and initTableDef use their
        /// own literals, so renaming a column means changing all three places.
        /// </summary>
        public static class ColumnNames
        {
        			public const string AIFORMNUM = "aiformnum";
			public const string AIFORMNAME = "aiformname";
			public const string AITRAININGJOBNUM = "aitrainingjobnum";
			public const string STDDEV = "stddev";
			public const string ITEMTYPENUM = "itemtypenum";
			public const string SAMPLEDOCID = "sampledocid";
			public const string DOCCOUNT = "doccount";
			public const string CENTERDEF = "centerdef";
			public const string STATUS = "status";
			public const string CREATEDDATE = "createddate";
			public const string CREATEDUSERNUM = "createdusernum";
			public const string LASTMODIFIEDDATE = "lastmodifieddate";
			public const string LASTMODIFIEDUSER = "lastmodifieduser";

}

        /// <summary>
        /// Built once, when the type's static fields are set up, and then shared by every aiform
        /// instance.
        /// </summary>
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();
        /// <summary>
        /// Every instance returns the same definition object, so nothing here varies per row.
        /// </summary>
        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }


        /// <summary>
        /// The constructor adds nothing; the field initializers supply the defaults, and the long
        /// fields start at 0.
        /// </summary>
        public aiform()
        {
            return;
        }


        /// <summary>
        /// Stays null until TableName is first read.
        /// </summary>
        static string _tableName;

        public static string TableName
        {
            get {
                // The name is taken from the type name once and kept, so it always equals the
                // class name.
                if (_tableName == null)
                    _tableName = typeof(aiform).Name;
                return _tableName;
            }
        }






                    	/// <summary>
                    	/// Each setter passes its own property name, which is also the column name,
                    	/// to setFieldIfDifferent; each getter returns the field directly with no
                    	/// conversion.
                    	/// </summary>
                    	public long aiformnum
		{
			get
			{
				return _aiformnum;
			}

			set
			{
				setFieldIfDifferent(ref _aiformnum, value, nameof(aiformnum));
			}
		}
		public string aiformname
		{
			get
			{
				return _aiformname;
			}

			set
			{
				setFieldIfDifferent(ref _aiformname, value, nameof(aiformname));
			}
		}
		/// <summary>
		/// aitrainingjobnum is the column behind the non-unique aiform2 index, so lookups of forms
		/// by training job go through it.
		/// </summary>
		public long aitrainingjobnum
		{
			get
			{
				return _aitrainingjobnum;
			}

			set
			{
				setFieldIfDifferent(ref _aitrainingjobnum, value, nameof(aitrainingjobnum));
			}
		}
		public long stddev
		{
			get
			{
				return _stddev;
			}

			set
			{
				setFieldIfDifferent(ref _stddev, value, nameof(stddev));
			}
		}
		public long itemtypenum
		{
			get
			{
				return _itemtypenum;
			}

			set
			{
				setFieldIfDifferent(ref _itemtypenum, value, nameof(itemtypenum));
			}
		}
		public long sampledocid
		{
			get
			{
				return _sampledocid;
			}

			set
			{
				setFieldIfDifferent(ref _sampledocid, value, nameof(sampledocid));
			}
		}
		public long doccount
		{
			get
			{
				return _doccount;
			}

			set
			{
				setFieldIfDifferent(ref _doccount, value, nameof(doccount));
			}
		}
		/// <summary>
		/// centerdef maps to the wide Varchar column rather than a Char column.
		/// </summary>
		public string centerdef
		{
			get
			{
				return _centerdef;
			}

			set
			{
				setFieldIfDifferent(ref _centerdef, value, nameof(centerdef));
			}
		}
		public long status
		{
			get
			{
				return _status;
			}

			set
			{
				setFieldIfDifferent(ref _status, value, nameof(status));
			}
		}
		/// <summary>
		/// createddate and lastmodifieddate are plain properties; nothing in this class fills them
		/// when a row is saved, so callers must set them or the default date remains.
		/// </summary>
		public DateTime createddate
		{
			get
			{
				return _createddate;
			}

			set
			{
				setFieldIfDifferent(ref _createddate, value, nameof(createddate));
			}
		}
		public long createdusernum
		{
			get
			{
				return _createdusernum;
			}

			set
			{
				setFieldIfDifferent(ref _createdusernum, value, nameof(createdusernum));
			}
		}
		public DateTime lastmodifieddate
		{
			get
			{
				return _lastmodifieddate;
			}

			set
			{
				setFieldIfDifferent(ref _lastmodifieddate, value, nameof(lastmodifieddate));
			}
		}
		public long lastmodifieduser
		{
			get
			{
				return _lastmodifieduser;
			}

			set
			{
				setFieldIfDifferent(ref _lastmodifieduser, value, nameof(lastmodifieduser));
			}
		}


        /// <summary>
        /// With no initializer these longs are 0 on a new object, and aiformnum at 0 is what
        /// SetMaxnumKey reads as having no key yet.
        /// </summary>
        private long _aiformnum;
        private long _aitrainingjobnum;
        private long _stddev;
        private long _itemtypenum;
        private long _sampledocid;
        private long _doccount;
        private long _status;
        private long _createdusernum;
        private long _lastmodifieduser;

		/// <summary>
		/// Fields go to the mapper by reference, so loading a row writes the private fields
		/// directly rather than through the property setters.
		/// </summary>
		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			// The fields are mapped in the same order as the column definitions; each new column
			// must be added to both.
			builder.SetMapAction(objectMapper =>
			{
											objectMapper.MapColumn(ref _aiformnum, Columns.AIFORMNUM);
								objectMapper.MapColumn(ref _aiformname, Columns.AIFORMNAME);
								objectMapper.MapColumn(ref _aitrainingjobnum, Columns.AITRAININGJOBNUM);
								objectMapper.MapColumn(ref _stddev, Columns.STDDEV);
								objectMapper.MapColumn(ref _itemtypenum, Columns.ITEMTYPENUM);
								objectMapper.MapColumn(ref _sampledocid, Columns.SAMPLEDOCID);
								objectMapper.MapColumn(ref _doccount, Columns.DOCCOUNT);
								objectMapper.MapColumn(ref _centerdef, Columns.CENTERDEF);
								objectMapper.MapColumn(ref _status, Columns.STATUS);
								objectMapper.MapColumn(ref _createddate, Columns.CREATEDDATE);
								objectMapper.MapColumn(ref _createdusernum, Columns.CREATEDUSERNUM);
								objectMapper.MapColumn(ref _lastmodifieddate, Columns.LASTMODIFIEDDATE);
								objectMapper.MapColumn(ref _lastmodifieduser, Columns.LASTMODIFIEDUSER);
			});
		}

		/// <summary>
		/// aiformnum is assigned only when it is still 0; a form loaded from the table or given a
		/// number keeps it.
		/// </summary>
		public override void SetMaxnumKey(string dataSourceName)
		{
            						// For example, a new form starts with aiformnum 0 and gets a
            						// number from the counter; a second call then sees a nonzero
            						// value and does nothing, and a form loaded with number 42
            						// keeps 42.
            						if (aiformnum == 0)
			{
				// The number comes from the legacy counter for LegacyKeys.AIFormNum, drawn from
				// the given data source each time a new form is saved without a key.
				aiformnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.AIFormNum);
			}

		}

        /// <summary>
        /// Always false, so this table declares no non-standard key generation and relies on
        /// SetMaxnumKey for its primary key.
        /// </summary>
        public override bool UseNonStandardKeyGeneration
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Only aiformnum is primary, and it is not an identity column; it carries MaxNumKey 579,
        /// and every other column has MaxNumKey 0.
        /// </summary>
        internal static TableDefinition initTableDef()
        {
            // The order of this array matters: the index definitions below pick columns by
            // position, columns[0] for aiformnum and columns[2] for aitrainingjobnum, so inserting
            // a column before aitrainingjobnum would point aiform2 at the wrong column.
            var columns = new ColumnDefinition[]
            {
                new ColumnDefinition("aiformnum", DataType.Integer) { Property = "_aiformnum", IsPrimary = true, IsIdentity = false, MaxNumKey = 579 },
                new ColumnDefinition("aiformname", DataType.Char, 255) { Property = "_aiformname", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                new ColumnDefinition("aitrainingjobnum", DataType.Integer) { Property = "_aitrainingjobnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                new ColumnDefinition("stddev", DataType.Integer) { Property = "_stddev", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                new ColumnDefinition("itemtypenum", DataType.Integer) { Property = "_itemtypenum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                new ColumnDefinition("sampledocid", DataType.Integer) { Property = "_sampledocid", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                new ColumnDefinition("doccount", DataType.Integer) { Property = "_doccount", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                new ColumnDefinition("centerdef", DataType.Varchar, 64000) { Property = "_centerdef", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                new ColumnDefinition("status", DataType.Integer) { Property = "_status", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                new ColumnDefinition("createddate", DataType.DateTime) { Property = "_createddate", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                new ColumnDefinition("createdusernum", DataType.Integer) { Property = "_createdusernum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                new ColumnDefinition("lastmodifieddate", DataType.DateTime) { Property = "_lastmodifieddate", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                new ColumnDefinition("lastmodifieduser", DataType.Integer) { Property = "_lastmodifieduser", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }
            };

            // aiform1 makes the form number unique; aiform2 indexes aitrainingjobnum without
            // uniqueness, so many forms may share one training job.
            var indexes = new IndexDefinition[]
            {
                new IndexDefinition("aiform1", new[] { columns[0] }, DbSpace.Default) { IsUnique = true },
                new IndexDefinition("aiform2", new[] { columns[2] }, DbSpace.Default)
            };

            // The table and both of its indexes are placed in DbSpace.Default, and the Type
            // argument ties this definition back to aiform.
            return new TableDefinition("aiform", columns, indexes, DbSpace.Default, typeof(aiform), "dranerel");
        }
    }
}
