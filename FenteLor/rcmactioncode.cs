/*
 * Maps a row of rcmactioncode, which has two integer columns and two fixed-length character
 * columns. The table definition is built once at static initialization and is shared through
 * _tableDef, GetTableDefinition and the Columns entries. InitializeColumns links each backing
 * field to its Columns entry, and the setters go through setFieldIfDifferent. SetMaxnumKey assigns
 * rcmactionnum from KeyGenerator only while it is zero.
 */
using System;
using System.Collections.Generic;
using Meldanix.Data;
using FenteLor.Common;

namespace FenteLor
{
    [Serializable()]
    public sealed class rcmactioncode : DataObject
    {
        private long _rcmactionnum;
        private long _rcmtransacttype;
        /// <summary>
        /// The long fields start at 0, but the string fields start from a shared value in Default,
        /// so every new object begins with that value rather than with the type default.
        /// </summary>
        private string _rcmoverridecode = Default.ONBASE_DEFAULT_STRING;
        private string _rcmcomments = Default.ONBASE_DEFAULT_STRING;


        private static string _tableName = null;

        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }
        public long rcmactionnum
        {
            get
            {
                return this._rcmactionnum;
            }
            set
            {
                this.setFieldIfDifferent<long>(ref _rcmactionnum, value, "rcmactionnum" );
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
        public string rcmcomments
        {
            get
            {
                return this._rcmcomments;
            }
            set
            {
                this.setFieldIfDifferent<string>(ref _rcmcomments, value, "rcmcomments" );
            }
        }


        public static string TableName
        {
            get
            {
                // Yields the class name "rcmactioncode", which equals the table name given in
                // initTableDef; the two must stay in step.
                if (_tableName == null)
                {
                    _tableName = typeof(rcmactioncode).Name;
                }
                return _tableName;
            }
        }



        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            builder.SetMapAction(objectMapper =>
            {
                // Each field is passed by ref, so values the mapper stores bypass the property
                // setters and setFieldIfDifferent.
                objectMapper.MapColumn(ref _rcmactionnum, Columns.RCMACTIONNUM);
                objectMapper.MapColumn(ref _rcmtransacttype, Columns.RCMTRANSACTTYPE);
                objectMapper.MapColumn(ref _rcmoverridecode, Columns.RCMOVERRIDECODE);
                objectMapper.MapColumn(ref _rcmcomments, Columns.RCMCOMMENTS);
            });
        }
		
		public override void SetMaxnumKey(string dataSourceName)
		{
			// A key is generated only when rcmactionnum is 0. A caller that sets rcmactionnum to 7
			// before this call keeps 7, and no key is drawn.
			if (this.rcmactionnum == 0)
			{
				this.rcmactionnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.RevenueCycleManagementActionCodeNum);
			}
		}

		public override bool UseNonStandardKeyGeneration => false;

        #region Schema

        internal static TableDefinition initTableDef()
        {
            var columns = new ColumnDefinition[4];
            columns[0] = new ColumnDefinition("rcmactionnum", DataType.Integer)
            {
	            Property = "_rcmactionnum",
	            IsPrimary = true,
	            IsIdentity = false,
	            MaxNumKey = 1059
            };
            columns[1] = new ColumnDefinition("rcmtransacttype", DataType.Integer)
            {
	            Property = "_rcmtransacttype",
	            IsPrimary = false,
	            IsIdentity = false,
	            MaxNumKey = 0
            };
            // Fixed-width character column of length 10, while rcmcomments below allows 255. The
            // setters pass values through unchanged, so nothing here trims a longer string.
            columns[2] = new ColumnDefinition("rcmoverridecode", DataType.Char, 10)
            {
                Property = "_rcmoverridecode",
				IsPrimary = false,
				IsIdentity = false,
				MaxNumKey = 0
            };
            columns[3] = new ColumnDefinition("rcmcomments", DataType.Char, 255)
            {
                Property = "_rcmcomments",
				IsPrimary = false,
				IsIdentity = false,
				MaxNumKey = 0
            };

			// Index one enforces a unique primary key. Index two covers rcmtransacttype and has no
			// IsUnique setting here.
			var indexes = new IndexDefinition[2];
			indexes[0] = new IndexDefinition(
				"rcmactioncode1",
				new[] {columns[0]},
				DbSpace.DataDbSpace);
			indexes[0].IsUnique = true;
			indexes[1] = new IndexDefinition(
				"rcmactioncode2",
				new[] {columns[1]},
				DbSpace.DataDbSpace);
            return new TableDefinition(
				"rcmactioncode",
                columns,
				indexes,
				DbSpace.DataDbSpace,
				typeof(rcmactioncode),
				"dranerel"
			);

        }
        public static class Columns { 
			public static readonly Meldanix.Data.IntegerColumn RCMACTIONNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("rcmactionnum", _tableDef);
			public static readonly Meldanix.Data.IntegerColumn RCMTRANSACTTYPE = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("rcmtransacttype", _tableDef);
			public static readonly Meldanix.Data.CharColumn RCMOVERRIDECODE = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("rcmoverridecode", _tableDef);
			public static readonly Meldanix.Data.CharColumn RCMCOMMENTS = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("rcmcomments", _tableDef);
            /// <summary>
            /// Lists the four columns in the same order as the column array in initTableDef.
            /// </summary>
            public static readonly AllColumns All = Meldanix.Data.DatabaseColumn.Create((IEnumerable<Meldanix.Data.DatabaseColumn>)new Meldanix.Data.DatabaseColumn[] { RCMACTIONNUM, RCMTRANSACTTYPE, RCMOVERRIDECODE, RCMCOMMENTS });
        }
		/// <summary>
		/// Compile-time constants with the same text as the column names, usable where a constant
		/// is required, such as attribute arguments or switch labels.
		/// </summary>
		public static class ColumnNames
		{
			public const string RCMACTIONNUM = "rcmactionnum";
			public const string RCMTRANSACTTYPE = "rcmtransacttype";
			public const string RCMOVERRIDECODE = "rcmoverridecode";
			public const string RCMCOMMENTS = "rcmcomments";
		}

		/// <summary>
		/// Built during static initialization of rcmactioncode, before any Columns entry reads it.
		/// initTableDef must not reference Columns, or those entries would be created against a
		/// null definition.
		/// </summary>
		[NonSerialized()] private static TableDefinition _tableDef = initTableDef();

        #endregion Schema
    }
}
