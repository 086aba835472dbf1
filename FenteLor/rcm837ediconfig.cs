/*
 * Maps one row of the rcm837ediconfig table onto four integer fields. The schema is built once by
 * initTableDef during static initialization and stored in _tableDef. GetTableDefinition returns
 * that definition, and the nested Columns entries are created against it. InitializeColumns binds
 * each backing field to its Columns entry. Property setters go through setFieldIfDifferent, and
 * SetMaxnumKey fills the primary key from KeyGenerator only while the key is still zero.
 */
using System;
using System.Collections.Generic;
using Meldanix.Data;
using FenteLor.Common;

namespace FenteLor
{
    [Serializable()]
    public sealed class rcm837ediconfig : DataObject
    {
        private long _rcm837edicfgnum;
        private long _parsefilenum;
        private long _rcmsefconfignum;
        private long _rcmhostsystemnum;


        private static string _tableName = null;

        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }
        public long rcm837edicfgnum
        {
            get
            {
                return this._rcm837edicfgnum;
            }
            set
            {
                // The name string passed here must stay equal to the column name, as with every
                // setter in this class; renaming a column means changing both together.
                this.setFieldIfDifferent<long>(ref _rcm837edicfgnum, value, "rcm837edicfgnum" );
            }
        }
        public long parsefilenum
        {
            get
            {
                return this._parsefilenum;
            }
            set
            {
                this.setFieldIfDifferent<long>(ref _parsefilenum, value, "parsefilenum" );
            }
        }
        public long rcmsefconfignum
        {
            get
            {
                return this._rcmsefconfignum;
            }
            set
            {
                this.setFieldIfDifferent<long>(ref _rcmsefconfignum, value, "rcmsefconfignum" );
            }
        }
        public long rcmhostsystemnum
        {
            get
            {
                return this._rcmhostsystemnum;
            }
            set
            {
                this.setFieldIfDifferent<long>(ref _rcmhostsystemnum, value, "rcmhostsystemnum" );
            }
        }


        public static string TableName
        {
            get
            {
                // Computed lazily from the class name, so it reads "rcm837ediconfig", the same
                // text initTableDef passes as the table name; renaming the class would change this
                // value but not the table definition.
                if (_tableName == null)
                {
                    _tableName = typeof(rcm837ediconfig).Name;
                }
                return _tableName;
            }
        }



        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // Fields are handed over by ref, so anything the mapper writes goes straight into the
            // backing field without passing through the property setters.
            builder.SetMapAction(objectMapper =>
            {
                objectMapper.MapColumn(ref _rcm837edicfgnum, Columns.RCM837EDICFGNUM);
                objectMapper.MapColumn(ref _parsefilenum, Columns.PARSEFILENUM);
                objectMapper.MapColumn(ref _rcmsefconfignum, Columns.RCMSEFCONFIGNUM);
                objectMapper.MapColumn(ref _rcmhostsystemnum, Columns.RCMHOSTSYSTEMNUM);
            });
        }
		
		public override void SetMaxnumKey(string dataSourceName)
		{
			// Zero means no key yet. A new object with rcm837edicfgnum 0 gets a key drawn for the
			// given data source, while an object already holding, say, 42 keeps it; once the key
			// is non-zero, repeated calls leave it alone.
			if (this.rcm837edicfgnum == 0)
			{
				this.rcm837edicfgnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.RevenueCycleManagement837ElectronicDataInterchangeConfigurationNum);
			}
		}

		public override bool UseNonStandardKeyGeneration => false;

        #region Schema

        internal static TableDefinition initTableDef()
        {
            var columns = new ColumnDefinition[4];
            // Only the primary key column carries a non-zero MaxNumKey. Each Property string must
            // match its private field name exactly, underscore included.
            columns[0] = new ColumnDefinition("rcm837edicfgnum", DataType.Integer)
            {
	            Property = "_rcm837edicfgnum",
	            IsPrimary = true,
	            IsIdentity = false,
	            MaxNumKey = 1186
            };
            columns[1] = new ColumnDefinition("parsefilenum", DataType.Integer)
            {
	            Property = "_parsefilenum",
	            IsPrimary = false,
	            IsIdentity = false,
	            MaxNumKey = 0
            };
            columns[2] = new ColumnDefinition("rcmsefconfignum", DataType.Integer)
            {
	            Property = "_rcmsefconfignum",
	            IsPrimary = false,
	            IsIdentity = false,
	            MaxNumKey = 0
            };
            columns[3] = new ColumnDefinition("rcmhostsystemnum", DataType.Integer)
            {
	            Property = "_rcmhostsystemnum",
	            IsPrimary = false,
	            IsIdentity = false,
	            MaxNumKey = 0
            };

			// The first index makes the primary key unique; the second covers parsefilenum and is
			// left without IsUnique here.
			var indexes = new IndexDefinition[2];
			indexes[0] = new IndexDefinition(
				"rcm837ediconfig1",
				new[] {columns[0]},
				DbSpace.DataDbSpace);
			indexes[0].IsUnique = true;
			indexes[1] = new IndexDefinition(
				"rcm837ediconfig2",
				new[] {columns[1]},
				DbSpace.DataDbSpace);
            return new TableDefinition(
				"rcm837ediconfig",
                columns,
				indexes,
				DbSpace.DataDbSpace,
				typeof(rcm837ediconfig),
				"dranerel"
			);

        }
        /// <summary>
        /// Each entry reads _tableDef while Columns initializes, which first runs the outer type's
        /// static initializers. For that reason initTableDef must never touch Columns, or an entry
        /// would be created while _tableDef is still null.
        /// </summary>
        public static class Columns { 
			public static readonly Meldanix.Data.IntegerColumn RCM837EDICFGNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("rcm837edicfgnum", _tableDef);
			public static readonly Meldanix.Data.IntegerColumn PARSEFILENUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("parsefilenum", _tableDef);
			public static readonly Meldanix.Data.IntegerColumn RCMSEFCONFIGNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("rcmsefconfignum", _tableDef);
			public static readonly Meldanix.Data.IntegerColumn RCMHOSTSYSTEMNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("rcmhostsystemnum", _tableDef);
            public static readonly AllColumns All = Meldanix.Data.DatabaseColumn.Create((IEnumerable<Meldanix.Data.DatabaseColumn>)new Meldanix.Data.DatabaseColumn[] { RCM837EDICFGNUM, PARSEFILENUM, RCMSEFCONFIGNUM, RCMHOSTSYSTEMNUM });
        }
		public static class ColumnNames
		{
			public const string RCM837EDICFGNUM = "rcm837edicfgnum";
			public const string PARSEFILENUM = "parsefilenum";
			public const string RCMSEFCONFIGNUM = "rcmsefconfignum";
			public const string RCMHOSTSYSTEMNUM = "rcmhostsystemnum";
		}

		/// <summary>
		/// Declared after _tableName, so the static initializers run in that order and the
		/// definition is built exactly once when the type is first used.
		/// </summary>
		[NonSerialized()] private static TableDefinition _tableDef = initTableDef();

        #endregion Schema
    }
}
