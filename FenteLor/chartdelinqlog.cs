/*
 * Maps one row of the chartdelinqlog table in the Chart database space to an object with eight
 * columns. Each column is held in a long or DateTime field, and each field sits behind a property
 * whose setter calls setFieldIfDifferent. initTableDef builds the static table definition once,
 * when the type is first used. The nested Columns class binds its typed column handles to that
 * definition, and InitializeColumns pairs those handles with the backing fields for loading and
 * saving rows. SetMaxnumKey fills the chtdfcynum primary key from the legacy key generator, but
 * only while that key is still zero.
 */
using System;
using Meldanix.Data;
using Meldanix.Types;
using FenteLor;
using FenteLor.Common;

namespace FenteLor
{
	[Serializable]
	public sealed class chartdelinqlog : DataObject
	{
		/// <summary>
		/// The field initializer builds this definition once, on first use of the type. Every
		/// handle in Columns and every call to GetTableDefinition share this one instance.
		/// </summary>
		[NonSerialized]
		private static TableDefinition _tableDef = initTableDef();

		/// <summary>
		/// These plain name constants must match the names in the ColumnDefinition entries in
		/// initTableDef, because nothing here checks them against each other.
		/// </summary>
		public static class ColumnNames
		{
			public const string CHTDFCYNUM = "chtdfcynum";
			public const string CHTNUM = "chtnum";
			public const string PHYSUSERNUM = "physusernum";
			public const string LASTDATEDELINQ = "lastdatedelinq";
			public const string HOURSDELINQ = "hoursdelinq";
			public const string ISACTIVELYDELINQ = "isactivelydelinq";
			public const string DATEADDED = "dateadded";
			public const string DELINQLEVEL = "delinqlevel";
		}

		/// <summary>
		/// Reading _tableDef from this nested class runs chartdelinqlog's static initializers
		/// first, so the definition exists before any handle is created. All lists the same eight
		/// columns in the same order as the definition.
		/// </summary>
		public static class Columns
		{
			public static readonly IntegerColumn CHTDFCYNUM = DatabaseColumn.Create<IntegerColumn>("chtdfcynum", _tableDef);
			public static readonly IntegerColumn CHTNUM = DatabaseColumn.Create<IntegerColumn>("chtnum", _tableDef);
			public static readonly IntegerColumn PHYSUSERNUM = DatabaseColumn.Create<IntegerColumn>("physusernum", _tableDef);
			public static readonly DateTimeColumn LASTDATEDELINQ = DatabaseColumn.Create<DateTimeColumn>("lastdatedelinq", _tableDef);
			public static readonly IntegerColumn HOURSDELINQ = DatabaseColumn.Create<IntegerColumn>("hoursdelinq", _tableDef);
			public static readonly IntegerColumn ISACTIVELYDELINQ = DatabaseColumn.Create<IntegerColumn>("isactivelydelinq", _tableDef);
			public static readonly DateTimeColumn DATEADDED = DatabaseColumn.Create<DateTimeColumn>("dateadded", _tableDef);
			public static readonly IntegerColumn DELINQLEVEL = DatabaseColumn.Create<IntegerColumn>("delinqlevel", _tableDef);
			public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { CHTDFCYNUM, CHTNUM, PHYSUSERNUM, LASTDATEDELINQ, HOURSDELINQ, ISACTIVELYDELINQ, DATEADDED, DELINQLEVEL });
		}

		#region Data Members

		/// <summary>
		/// This is the primary key. A value of zero means no key has been assigned yet, and
		/// SetMaxnumKey tests for exactly that.
		/// </summary>
		private long _chtdfcynum;
		public long chtdfcynum
		{
			get { return _chtdfcynum; }
			set { this.setFieldIfDifferent(ref this._chtdfcynum, value, "chtdfcynum"); }
		}

		private long _chtnum;
		public long chtnum
		{
			get { return _chtnum; }
			set { this.setFieldIfDifferent(ref this._chtnum, value, "chtnum"); }
		}

		private long _physusernum;
		public long physusernum
		{
			get { return _physusernum; }
			set { this.setFieldIfDifferent(ref this._physusernum, value, "physusernum"); }
		}

		/// <summary>
		/// Date fields start from the shared default date constant in Common.Default. An unsaved
		/// object keeps that value until a caller sets the property or a row is loaded.
		/// </summary>
		private DateTime _lastdatedelinq = Common.Default.ONBASE_DEFAULT_DATETIME;
		public DateTime lastdatedelinq
		{
			get { return _lastdatedelinq; }
			set { this.setFieldIfDifferent(ref this._lastdatedelinq, value, "lastdatedelinq"); }
		}

		private long _hoursdelinq;
		public long hoursdelinq
		{
			get { return _hoursdelinq; }
			set { this.setFieldIfDifferent(ref this._hoursdelinq, value, "hoursdelinq"); }
		}

		/// <summary>
		/// This is held as a long rather than a bool so that it matches the Integer column it maps
		/// to.
		/// </summary>
		private long _isactivelydelinq;
		public long isactivelydelinq
		{
			get { return _isactivelydelinq; }
			set { this.setFieldIfDifferent(ref this._isactivelydelinq, value, "isactivelydelinq"); }
		}

		private DateTime _dateadded = Common.Default.ONBASE_DEFAULT_DATETIME;
		public DateTime dateadded
		{
			get { return _dateadded; }
			set { this.setFieldIfDifferent(ref this._dateadded, value, "dateadded"); }
		}

		private long _delinqlevel;
		public long delinqlevel
		{
			get { return _delinqlevel; }
			set { this.setFieldIfDifferent(ref this._delinqlevel, value, "delinqlevel"); }
		}

		#endregion
		/// <summary>
		/// The value is cached on first read from the class name. It matches the table name given
		/// in initTableDef only while the class keeps its present name.
		/// </summary>
		private static string _tableName;
		/// <summary>
		/// Gets the dynamic data service table
		/// </summary>
		/// <value>The name of the dataservice</value>
		public static string TableName
		{
			get
			{
				if (_tableName == null)
					_tableName = typeof(chartdelinqlog).Name;
				return _tableName;
			}
		}

		/// <summary>
		/// Gets the table definition this object maps to.
		/// </summary>
		/// <returns>The table definition.</returns>
		protected internal override TableDefinition GetTableDefinition()
		{
			return chartdelinqlog._tableDef;
		}

		/// <summary>
		/// Initializes the objects column definitions.
		/// </summary>
		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			// The mapper receives each backing field by ref, so mapping writes the fields directly
			// and does not run the property setters. Each field's type must fit its handle: long
			// goes with IntegerColumn and DateTime with DateTimeColumn.
			builder.SetMapAction(objectMapper =>
			{
				objectMapper.MapColumn(ref _chtdfcynum, Columns.CHTDFCYNUM);
				objectMapper.MapColumn(ref _chtnum, Columns.CHTNUM);
				objectMapper.MapColumn(ref _physusernum, Columns.PHYSUSERNUM);
				objectMapper.MapColumn(ref _lastdatedelinq, Columns.LASTDATEDELINQ);
				objectMapper.MapColumn(ref _hoursdelinq, Columns.HOURSDELINQ);
				objectMapper.MapColumn(ref _isactivelydelinq, Columns.ISACTIVELYDELINQ);
				objectMapper.MapColumn(ref _dateadded, Columns.DATEADDED);
				objectMapper.MapColumn(ref _delinqlevel, Columns.DELINQLEVEL);
			});
		}

        #region MaxNum Key Handling

        /// <summary>
        /// Sets the MaxNum key.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
			// A key is drawn only while chtdfcynum is zero. An object that already has a key keeps
			// it, and repeated calls draw no further keys. The assignment goes through the
			// property setter rather than the raw field.
			if (this.chtdfcynum == 0)
			{
				this.chtdfcynum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.ChtDfcyNum);
			}

        }

        /// <summary>
        /// Gets a value indicating whether to use non standard key generation
        /// </summary>
        /// <value>True to use the non-standard path</value>
        public override bool UseNonStandardKeyGeneration
        {
            get
            {
				// The property always returns false.
				return false;
            }
        }

        #endregion


		#region Constructors

		public chartdelinqlog()
		{
		}

		#endregion

		/// <summary>
		/// The new modifier hides an inherited member of the same name, and the static field
		/// initializer above calls this version. Each Property string must spell a private field
		/// name exactly. Only chtdfcynum is marked primary and given a nonzero MaxNumKey.
		/// </summary>
		internal static new TableDefinition initTableDef()
		{
			ColumnDefinition[] columns = new ColumnDefinition[]
			{
				new ColumnDefinition("chtdfcynum", DataType.Integer) { Property = "_chtdfcynum", IsPrimary = true, IsIdentity = false, MaxNumKey = 201 },
				new ColumnDefinition("chtnum", DataType.Integer) { Property = "_chtnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new ColumnDefinition("physusernum", DataType.Integer) { Property = "_physusernum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new ColumnDefinition("lastdatedelinq", DataType.DateTime) { Property = "_lastdatedelinq", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new ColumnDefinition("hoursdelinq", DataType.Integer) { Property = "_hoursdelinq", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new ColumnDefinition("isactivelydelinq", DataType.Integer) { Property = "_isactivelydelinq", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new ColumnDefinition("dateadded", DataType.DateTime) { Property = "_dateadded", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new ColumnDefinition("delinqlevel", DataType.Integer) { Property = "_delinqlevel", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
			};
			// Indexes pick their columns by array position, so reordering the array above changes
			// what they cover. chartdelinqlog1 covers chtnum and physusernum. chartdelinqlog2
			// covers dateadded, lastdatedelinq, physusernum and isactivelydelinq. chartdelinqlog3
			// covers isactivelydelinq. None of them is marked unique.
			IndexDefinition[] indeces = new IndexDefinition[]
			{
				new IndexDefinition("chartdelinqlog1", new ColumnDefinition[] { columns[1], columns[2] }, DbSpace.Chart),
				new IndexDefinition("chartdelinqlog2", new ColumnDefinition[] { columns[6], columns[3], columns[2], columns[5] }, DbSpace.Chart),
				new IndexDefinition("chartdelinqlog3", new ColumnDefinition[] { columns[5] }, DbSpace.Chart),
			};

			// The table and all three indexes are placed in DbSpace.Chart, and typeof ties the
			// definition back to this class.
			return new TableDefinition("chartdelinqlog", columns, indeces, DbSpace.Chart, typeof(chartdelinqlog), "dranerel");
		}
	}
}
