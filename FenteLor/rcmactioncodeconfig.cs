/*
 * Maps a row of rcmactioncodeconfig, which holds a key, two integer references, a ten-character
 * code and a pair of DateTime columns. As in the two sibling table classes, initTableDef builds
 * the schema once into _tableDef, and the Columns entries are created against it.
 * InitializeColumns binds the six backing fields to those entries. Setters route through
 * setFieldIfDifferent, and SetMaxnumKey draws rcmactioncfgnum from KeyGenerator only when it is
 * zero.
 */
using System;
using System.Collections.Generic;
using Meldanix.Data;
using FenteLor.Common;

namespace FenteLor
{
    [Serializable()]
    public sealed class rcmactioncodeconfig : DataObject
    {
        private long _rcmactioncfgnum;
        private long _rcmactioncodenum;
        private long _rcmtransacttype;
        private string _rcmoverridecode = Default.ONBASE_DEFAULT_STRING;
        /// <summary>
        /// Both dates start from the shared DateTime in Default, not from the default of the type,
        /// so a new object carries that value until a setter or the mapper replaces it.
        /// </summary>
        private DateTime _actioncfgeffectdate = Default.ONBASE_DEFAULT_DATETIME;
        private DateTime _actioncfgtermdate = Default.ONBASE_DEFAULT_DATETIME;


        private static string _tableName = null;

        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }
        public long rcmactioncfgnum
        {
            get
            {
                return this._rcmactioncfgnum;
            }
            set
            {
                this.setFieldIfDifferent<long>(ref _rcmactioncfgnum, value, "rcmactioncfgnum" );
            }
        }
        public long rcmactioncodenum
        {
            get
            {
                return this._rcmactioncodenum;
            }
            set
            {
                this.setFieldIfDifferent<long>(ref _rcmactioncodenum, value, "rcmactioncodenum" );
            }
        }
        public long rcmtransacttype
        {
            get
            {
                return this._rcmtransacttype;
            }
            set
            {
                this.setFieldIfDifferent<long>(ref _rcmtransacttype, value, "rcmtransacttype" );
            }
        }
        public string rcmoverridecode
        {
            get
            {
                return this._rcmoverridecode;
            }
            set
            {
                this.setFieldIfDifferent<string>(ref _rcmoverridecode, value, "rcmoverridecode" );
            }
        }
        public DateTime actioncfgeffectdate
        {
            get
            {
                return this._actioncfgeffectdate;
            }
            set
            {
                // setFieldIfDifferent is generic, so DateTime values go through the same path as
                // the long and string fields. The two date fields are stored independently of each
                // other.
                this.setFieldIfDifferent<DateTime>(ref _actioncfgeffectdate, value, "actioncfgeffectdate" );
            }
        }
        public DateTime actioncfgtermdate
        {
            get
            {
                return this._actioncfgtermdate;
            }
            set
            {
                this.setFieldIfDifferent<DateTime>(ref _actioncfgtermdate, value, "actioncfgtermdate" );
            }
        }


        public static string TableName
        {
            get
            {
                if (_tableName == null)
                {
                    // Gives "rcmactioncodeconfig", the same text used as the table name in
                    // initTableDef, and caches it after the first read.
                    _tableName = typeof(rcmactioncodeconfig).Name;
                }
                return _tableName;
            }
        }



        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            builder.SetMapAction(objectMapper =>
            {
                // All six fields are passed by ref, so values the mapper stores land directly in
                // them without running the setters.
                objectMapper.MapColumn(ref _rcmactioncfgnum, Columns.RCMACTIONCFGNUM);
                objectMapper.MapColumn(ref _rcmactioncodenum, Columns.RCMACTIONCODENUM);
                objectMapper.MapColumn(ref _rcmtransacttype, Columns.RCMTRANSACTTYPE);
                objectMapper.MapColumn(ref _rcmoverridecode, Columns.RCMOVERRIDECODE);
                objectMapper.MapColumn(ref _actioncfgeffectdate, Columns.ACTIONCFGEFFECTDATE);
                objectMapper.MapColumn(ref _actioncfgtermdate, Columns.ACTIONCFGTERMDATE);
            });
        }
		
		public override void SetMaxnumKey(string dataSourceName)
		{
			// Only a zero key is replaced. For example, a new object gets a key drawn for
			// dataSourceName, while an object loaded with rcmactioncfgnum 15 keeps 15; after the
			// first assignment, further calls change nothing.
			if (this.rcmactioncfgnum == 0)
			{
				this.rcmactioncfgnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.RevenueCycleManagementActionCodesConfigNum);
			}
		}

		public override bool UseNonStandardKeyGeneration => false;

        #region Schema

        internal static TableDefinition initTableDef()
        {
            var columns = new ColumnDefinition[6];
            // The primary key is the only column with a non-zero MaxNumKey; the others use 0.
            // Property strings must name the private fields exactly.
            columns[0] = new ColumnDefinition("rcmactioncfgnum", DataType.Integer)
            {
	            Property = "_rcmactioncfgnum",
	            IsPrimary = true,
	            IsIdentity = false,
	            MaxNumKey = 1058
            };
            columns[1] = new ColumnDefinition("rcmactioncodenum", DataType.Integer)
            {
	            Property = "_rcmactioncodenum",
	            IsPrimary = false,
	            IsIdentity = false,
	            MaxNumKey = 0
            };
            columns[2] = new ColumnDefinition("rcmtransacttype", DataType.Integer)
            {
	            Property = "_rcmtransacttype",
	            IsPrimary = false,
	            IsIdentity = false,
	            MaxNumKey = 0
            };
            // Length 10, the same width as rcmoverridecode in rcmactioncode, so a code of up to
            // ten characters fits either column.
            columns[3] = new ColumnDefinition("rcmoverridecode", DataType.Char, 10)
            {
                Property = "_rcmoverridecode",
				IsPrimary = false,
				IsIdentity = false,
				MaxNumKey = 0
            };
            // The two DateTime columns map to _actioncfgeffectdate and _actioncfgtermdate and are
            // not indexed.
            columns[4] = new ColumnDefinition("actioncfgeffectdate", DataType.DateTime)
            {
	            Property = "_actioncfgeffectdate",
	            IsPrimary = false,
	            IsIdentity = false,
	            MaxNumKey = 0
            };
            columns[5] = new ColumnDefinition("actioncfgtermdate", DataType.DateTime)
            {
	            Property = "_actioncfgtermdate",
	            IsPrimary = false,
	            IsIdentity = false,
	            MaxNumKey = 0
            };

			// Three indexes: a unique one on the primary key, and plain ones on rcmactioncodenum
			// and on rcmtransacttype, neither marked unique here.
			var indexes = new IndexDefinition[3];
			indexes[0] = new IndexDefinition(
				"rcmactioncodeconfig1",
				new[] {columns[0]},
				DbSpace.DataDbSpace);
			indexes[0].IsUnique = true;
			indexes[1] = new IndexDefinition(
				"rcmactioncodeconfig2",
				new[] {columns[1]},
				DbSpace.DataDbSpace);
			indexes[2] = new IndexDefinition(
				"rcmactioncodeconfig3",
				new[] {columns[2]},
				DbSpace.DataDbSpace);
            // The table name string equals the class name, which TableName relies on.
            return new TableDefinition(
				"rcmactioncodeconfig",
                columns,
				indexes,
				DbSpace.DataDbSpace,
				typeof(rcmactioncodeconfig),
				"dranerel"
			);

        }
        public static class Columns { 
			public static readonly Meldanix.Data.IntegerColumn RCMACTIONCFGNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("rcmactioncfgnum", _tableDef);
			public static readonly Meldanix.Data.IntegerColumn RCMACTIONCODENUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("rcmactioncodenum", _tableDef);
			public static readonly Meldanix.Data.IntegerColumn RCMTRANSACTTYPE = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("rcmtransacttype", _tableDef);
			public static readonly Meldanix.Data.CharColumn RCMOVERRIDECODE = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("rcmoverridecode", _tableDef);
			public static readonly Meldanix.Data.DateTimeColumn ACTIONCFGEFFECTDATE = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.DateTimeColumn>("actioncfgeffectdate", _tableDef);
			public static readonly Meldanix.Data.DateTimeColumn ACTIONCFGTERMDATE = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.DateTimeColumn>("actioncfgtermdate", _tableDef);
            /// <summary>
            /// Lists all six columns in the same order as the column array built in initTableDef.
            /// </summary>
            public static readonly AllColumns All = Meldanix.Data.DatabaseColumn.Create((IEnumerable<Meldanix.Data.DatabaseColumn>)new Meldanix.Data.DatabaseColumn[] { RCMACTIONCFGNUM, RCMACTIONCODENUM, RCMTRANSACTTYPE, RCMOVERRIDECODE, ACTIONCFGEFFECTDATE, ACTIONCFGTERMDATE });
        }
		public static class ColumnNames
		{
			public const string RCMACTIONCFGNUM = "rcmactioncfgnum";
			public const string RCMACTIONCODENUM = "rcmactioncodenum";
			public const string RCMTRANSACTTYPE = "rcmtransacttype";
			public const string RCMOVERRIDECODE = "rcmoverridecode";
			public const string ACTIONCFGEFFECTDATE = "actioncfgeffectdate";
			public const string ACTIONCFGTERMDATE = "actioncfgtermdate";
		}

		/// <summary>
		/// Built once during static initialization, before any Columns entry reads it. initTableDef
		/// must stay free of references to Columns, or those entries would see a null _tableDef.
		/// </summary>
		[NonSerialized()] private static TableDefinition _tableDef = initTableDef();

        #endregion Schema
    }
}
