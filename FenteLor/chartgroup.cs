/*
 * Maps one row of the chartgroup table: an integer key, a name of up to 50 characters and four
 * further integer columns. It follows the common data-object pattern. A static definition built by
 * initTableDef is shared by the Columns handles, and InitializeColumns binds those handles to the
 * backing fields. SetMaxnumKey assigns chtgroupnum from the legacy key generator when it is still
 * zero. The table is defined with no indexes at all.
 */
using System;
using Meldanix.Data;
using Meldanix.Types;
using FenteLor;
using FenteLor.Common;

namespace FenteLor
{
	[Serializable]
	public sealed class chartgroup : DataObject
	{
		[NonSerialized]
		private static TableDefinition _tableDef = initTableDef();

		public static class ColumnNames
		{
			public const string CHTGROUPNUM = "chtgroupnum";
			public const string CHTGROUPNAME = "chtgroupname";
			public const string FACILITYNUM = "facilitynum";
			public const string DPTNUM = "dptnum";
			public const string UNITNUM = "unitnum";
			public const string ADMITTYPENUM = "admittypenum";
		}

		/// <summary>
		/// Reading _tableDef from here runs the outer type's static initializers first, so every
		/// handle binds to a built definition.
		/// </summary>
		public static class Columns
		{
			public static readonly IntegerColumn CHTGROUPNUM = DatabaseColumn.Create<IntegerColumn>("chtgroupnum", _tableDef);
			public static readonly CharColumn CHTGROUPNAME = DatabaseColumn.Create<CharColumn>("chtgroupname", _tableDef);
			public static readonly IntegerColumn FACILITYNUM = DatabaseColumn.Create<IntegerColumn>("facilitynum", _tableDef);
			public static readonly IntegerColumn DPTNUM = DatabaseColumn.Create<IntegerColumn>("dptnum", _tableDef);
			public static readonly IntegerColumn UNITNUM = DatabaseColumn.Create<IntegerColumn>("unitnum", _tableDef);
			public static readonly IntegerColumn ADMITTYPENUM = DatabaseColumn.Create<IntegerColumn>("admittypenum", _tableDef);
			public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { CHTGROUPNUM, CHTGROUPNAME, FACILITYNUM, DPTNUM, UNITNUM, ADMITTYPENUM });
		}

		#region Data Members

		/// <summary>
		/// This is the primary key. Zero means unassigned and is the only value SetMaxnumKey
		/// replaces.
		/// </summary>
		private long _chtgroupnum;
		public long chtgroupnum
		{
			get { return _chtgroupnum; }
			set { this.setFieldIfDifferent(ref this._chtgroupnum, value, "chtgroupnum"); }
		}

		/// <summary>
		/// The name starts at the shared default string from Common.Default, and its column holds
		/// up to 50 characters.
		/// </summary>
		private string _chtgroupname = Common.Default.ONBASE_DEFAULT_STRING;
		public string chtgroupname
		{
			get { return _chtgroupname; }
			set { this.setFieldIfDifferent(ref this._chtgroupname, value, "chtgroupname"); }
		}

		/// <summary>
		/// These are plain integers. Nothing in this table's definition links them to other tables
		/// through a key or an index.
		/// </summary>
		private long _facilitynum;
		public long facilitynum
		{
			get { return _facilitynum; }
			set { this.setFieldIfDifferent(ref this._facilitynum, value, "facilitynum"); }
		}

		private long _dptnum;
		public long dptnum
		{
			get { return _dptnum; }
			set { this.setFieldIfDifferent(ref this._dptnum, value, "dptnum"); }
		}

		private long _unitnum;
		public long unitnum
		{
			get { return _unitnum; }
			set { this.setFieldIfDifferent(ref this._unitnum, value, "unitnum"); }
		}

		private long _admittypenum;
		public long admittypenum
		{
			get { return _admittypenum; }
			set { this.setFieldIfDifferent(ref this._admittypenum, value, "admittypenum"); }
		}

		#endregion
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
					_tableName = typeof(chartgroup).Name;
				return _tableName;
			}
		}

		/// <summary>
		/// Gets the table definition this object maps to.
		/// </summary>
		/// <returns>The table definition.</returns>
		protected internal override TableDefinition GetTableDefinition()
		{
			return chartgroup._tableDef;
		}

		/// <summary>
		/// Initializes the objects column definitions.
		/// </summary>
		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			// Each backing field is passed by ref, so loading a row does not go through the
			// setters. The string field must pair with the CharColumn handle and the longs with
			// IntegerColumn handles.
			builder.SetMapAction(objectMapper =>
			{
				objectMapper.MapColumn(ref _chtgroupnum, Columns.CHTGROUPNUM);
				objectMapper.MapColumn(ref _chtgroupname, Columns.CHTGROUPNAME);
				objectMapper.MapColumn(ref _facilitynum, Columns.FACILITYNUM);
				objectMapper.MapColumn(ref _dptnum, Columns.DPTNUM);
				objectMapper.MapColumn(ref _unitnum, Columns.UNITNUM);
				objectMapper.MapColumn(ref _admittypenum, Columns.ADMITTYPENUM);
			});
		}

        #region MaxNum Key Handling

        /// <summary>
        /// Sets the MaxNum key.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
			// A key is drawn only for a zero chtgroupnum, so an existing key is never overwritten
			// and repeated calls do not draw another.
			if (this.chtgroupnum == 0)
			{
				this.chtgroupnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.ChtGroupNum);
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
				return false;
            }
        }

        #endregion


		#region Constructors

		public chartgroup()
		{
		}

		#endregion

		/// <summary>
		/// Only chtgroupnum is primary and has a nonzero MaxNumKey. Each Property string must match
		/// its private field name exactly.
		/// </summary>
		internal static new TableDefinition initTableDef()
		{
			ColumnDefinition[] columns = new ColumnDefinition[]
			{
				new ColumnDefinition("chtgroupnum", DataType.Integer) { Property = "_chtgroupnum", IsPrimary = true, IsIdentity = false, MaxNumKey = 181 },
				new ColumnDefinition("chtgroupname", DataType.Char, 50) { Property = "_chtgroupname", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new ColumnDefinition("facilitynum", DataType.Integer) { Property = "_facilitynum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new ColumnDefinition("dptnum", DataType.Integer) { Property = "_dptnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new ColumnDefinition("unitnum", DataType.Integer) { Property = "_unitnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new ColumnDefinition("admittypenum", DataType.Integer) { Property = "_admittypenum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
			};
			// The array is deliberately empty, so this definition creates no index, not even on
			// the primary key.
			IndexDefinition[] indeces = new IndexDefinition[]
			{
			};

			// The table is placed in DbSpace.Forms and tied back to this class through typeof.
			return new TableDefinition("chartgroup", columns, indeces, DbSpace.Forms, typeof(chartgroup), "dranerel");
		}
	}
}
