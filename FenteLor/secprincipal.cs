/*
 * Maps rows of the secprincipal table to and from objects with nine fields: a primary key, a
 * domain number, three 255-character text values, a user group number, a type, a mapping purpose
 * and flags. initTableDef builds the static table definition once, when the class is first used,
 * and the typed column objects in Columns are created against it. The base class reaches that
 * definition through GetTableDefinition. Property setters route each change through
 * setFieldIfDifferent with the column's name. InitializeColumns binds each private field by
 * reference to its column, and SetMaxnumKey fills in the primary key only while it is still zero.
 */
using System;
using System.Collections.Generic;

using Microsoft.Extensions.Logging;

using Meldanix.ADCU;
using Meldanix.Data;

namespace FenteLor
{
	/// <summary>
	/// A C# representation of the database table "secprincipal"
	/// </summary>
	[Serializable]
	public sealed class secprincipal : DataObject
	{
		/// <summary>
		/// Static class for the names of all columns of the table "secprincipal"
		/// </summary>
		public static class Columns
		{
			/// <summary>
			/// Each column object is built from its name in ColumnNames and from _tableDef. Reading
			/// _tableDef from this nested class makes the outer class's static initializer run
			/// first, so these columns always refer to a definition that initTableDef has already
			/// built.
			/// </summary>
			public static readonly IntegerColumn SECPRINCIPALNUM = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>(ColumnNames.SECPRINCIPALNUM, _tableDef);
			public static readonly IntegerColumn SECDOMAINNUM = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>(ColumnNames.SECDOMAINNUM, _tableDef);
			public static readonly CharColumn PRINCIPALNAME = Meldanix.Data.DatabaseColumn.Create<CharColumn>(ColumnNames.PRINCIPALNAME, _tableDef);
			public static readonly CharColumn PRINCIPALDN = Meldanix.Data.DatabaseColumn.Create<CharColumn>(ColumnNames.PRINCIPALDN, _tableDef);
			public static readonly CharColumn PRINCIPALSID = Meldanix.Data.DatabaseColumn.Create<CharColumn>(ColumnNames.PRINCIPALSID, _tableDef);
			public static readonly IntegerColumn USERGROUPNUM = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>(ColumnNames.USERGROUPNUM, _tableDef);
			public static readonly IntegerColumn PRINCIPALTYPE = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>(ColumnNames.PRINCIPALTYPE, _tableDef);
			public static readonly IntegerColumn MAPPINGPURPOSE = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>(ColumnNames.MAPPINGPURPOSE, _tableDef);
			public static readonly IntegerColumn FLAGS = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>(ColumnNames.FLAGS, _tableDef);
			/// <summary>
			/// All lists the nine columns in the same order as initTableDef and the map action in
			/// InitializeColumns. A new column has to be added to all three, and to ColumnNames.
			/// </summary>
			public static readonly AllColumns All = Meldanix.Data.DatabaseColumn.Create((IEnumerable<DatabaseColumn>)new DatabaseColumn[] { SECPRINCIPALNUM, SECDOMAINNUM, PRINCIPALNAME, PRINCIPALDN, PRINCIPALSID, USERGROUPNUM, PRINCIPALTYPE, MAPPINGPURPOSE, FLAGS });
		}

		/// <summary>
		/// Static class for the string names of all columns of the table "secprincipal"
		/// </summary>
		public static class ColumnNames
		{
			/// <summary>
			/// These strings are the same text the property setters pass to setFieldIfDifferent and
			/// that initTableDef gives each ColumnDefinition. Renaming a column means changing
			/// every copy.
			/// </summary>
			public const string SECPRINCIPALNUM = "secprincipalnum";
			public const string SECDOMAINNUM = "secdomainnum";
			public const string PRINCIPALNAME = "principalname";
			public const string PRINCIPALDN = "principaldn";
			public const string PRINCIPALSID = "principalsid";
			public const string USERGROUPNUM = "usergroupnum";
			public const string PRINCIPALTYPE = "principaltype";
			public const string MAPPINGPURPOSE = "mappingpurpose";
			public const string FLAGS = "flags";
		}

		[NonSerialized]
		private static TableDefinition _tableDef = initTableDef();

		/// <summary>
		/// Each backing field is named by string in its ColumnDefinition.Property and bound by ref
		/// in InitializeColumns. The numeric fields start at zero, which SetMaxnumKey reads as "no
		/// key yet" for _secprincipalnum.
		/// </summary>
		private long _secprincipalnum;
		private long _secdomainnum;
		private string _principalname = Common.Default.ONBASE_DEFAULT_STRING;
		private string _principaldn = Common.Default.ONBASE_DEFAULT_STRING;
		private string _principalsid = Common.Default.ONBASE_DEFAULT_STRING;
		private long _usergroupnum;
		private long _principaltype;
		private long _mappingpurpose;
		private long _flags;
		/// <summary>
		/// Cached result of TableName; it stays null until the getter first runs.
		/// </summary>
		private static string _tableName;

		protected internal override TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}

		/// <summary>
		/// Every setter in this class hands the field by reference, the new value and the column
		/// name to setFieldIfDifferent instead of writing the field directly.
		/// </summary>
		public long secprincipalnum
		{
			get { return this._secprincipalnum; }
			set { setFieldIfDifferent(ref this._secprincipalnum, value, "secprincipalnum"); }
		}

		public long secdomainnum
		{
			get { return this._secdomainnum; }
			set { setFieldIfDifferent(ref this._secdomainnum, value, "secdomainnum"); }
		}

		public string principalname
		{
			get { return this._principalname; }
			set { setFieldIfDifferent(ref this._principalname, value, "principalname"); }
		}

		public string principaldn
		{
			get { return this._principaldn; }
			set { setFieldIfDifferent(ref this._principaldn, value, "principaldn"); }
		}

		public string principalsid
		{
			get { return this._principalsid; }
			set { setFieldIfDifferent(ref this._principalsid, value, "principalsid"); }
		}

		public long usergroupnum
		{
			get { return this._usergroupnum; }
			set { setFieldIfDifferent(ref this._usergroupnum, value, "usergroupnum"); }
		}

		public long principaltype
		{
			get { return this._principaltype; }
			set { setFieldIfDifferent(ref this._principaltype, value, "principaltype"); }
		}

		public long mappingpurpose
		{
			get { return this._mappingpurpose; }
			set { setFieldIfDifferent(ref this._mappingpurpose, value, "mappingpurpose"); }
		}

		public long flags
		{
			get { return this._flags; }
			set { setFieldIfDifferent(ref this._flags, value, "flags"); }
		}

		public static string TableName
		{
			get
			{
				// The name is derived from the class name, so here it yields "secprincipal". That
				// matches the name given in initTableDef, but renaming the class would change this
				// value and not the definition.
				if (_tableName == null)
				{
					_tableName = typeof(secprincipal).Name;
				}
				return _tableName;
			}
		}

		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			// The lambda captures this, so the mapper reads and writes this instance's fields.
			// Each field is paired with the column object of the same name, in the order of
			// Columns.All.
			builder.SetMapAction((IDataObjectMapper objectMapper) =>
			{
				objectMapper.MapColumn(ref this._secprincipalnum, Columns.SECPRINCIPALNUM);
				objectMapper.MapColumn(ref this._secdomainnum, Columns.SECDOMAINNUM);
				objectMapper.MapColumn(ref this._principalname, Columns.PRINCIPALNAME);
				objectMapper.MapColumn(ref this._principaldn, Columns.PRINCIPALDN);
				objectMapper.MapColumn(ref this._principalsid, Columns.PRINCIPALSID);
				objectMapper.MapColumn(ref this._usergroupnum, Columns.USERGROUPNUM);
				objectMapper.MapColumn(ref this._principaltype, Columns.PRINCIPALTYPE);
				objectMapper.MapColumn(ref this._mappingpurpose, Columns.MAPPINGPURPOSE);
				objectMapper.MapColumn(ref this._flags, Columns.FLAGS);
			});
		}

		public override void SetMaxnumKey(string dataSourceName)
		{
			// Zero means no key yet. A new object holding the default 0 gets a generated key,
			// while one already holding, say, 42 keeps it. A second call therefore draws no new
			// key.
			if (this.secprincipalnum == 0)
			{
				this.secprincipalnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.SecPrincipalNum);
			}
		}

		public override bool UseNonStandardKeyGeneration
		{
			get
			{
				return false;
			}
		}

		internal static TableDefinition initTableDef()
		{
			// The array size must equal the number of columns defined below. Index 0 is the
			// primary key, and the order here is the table's column order.
			ColumnDefinition[] columnDefs = new ColumnDefinition[9];
			columnDefs[0] = new ColumnDefinition("secprincipalnum", DataType.INTEGER);
			columnDefs[0].Property = "_secprincipalnum";
			// secprincipalnum is the only column marked primary and the only one with a nonzero
			// MaxNumKey. Every other column keeps IsPrimary false and MaxNumKey 0.
			columnDefs[0].IsPrimary = true;
			columnDefs[0].IsIdentity = false;
			columnDefs[0].MaxNumKey = 741;
			columnDefs[1] = new ColumnDefinition("secdomainnum", DataType.INTEGER);
			columnDefs[1].Property = "_secdomainnum";
			columnDefs[1].IsPrimary = false;
			columnDefs[1].IsIdentity = false;
			columnDefs[1].MaxNumKey = 0;
			columnDefs[2] = new ColumnDefinition("principalname", DataType.CHAR, 255);
			columnDefs[2].Property = "_principalname";
			columnDefs[2].IsPrimary = false;
			columnDefs[2].IsIdentity = false;
			columnDefs[2].MaxNumKey = 0;
			columnDefs[3] = new ColumnDefinition("principaldn", DataType.CHAR, 255);
			columnDefs[3].Property = "_principaldn";
			columnDefs[3].IsPrimary = false;
			columnDefs[3].IsIdentity = false;
			columnDefs[3].MaxNumKey = 0;
			columnDefs[4] = new ColumnDefinition("principalsid", DataType.CHAR, 255);
			columnDefs[4].Property = "_principalsid";
			columnDefs[4].IsPrimary = false;
			columnDefs[4].IsIdentity = false;
			columnDefs[4].MaxNumKey = 0;
			columnDefs[5] = new ColumnDefinition("usergroupnum", DataType.INTEGER);
			columnDefs[5].Property = "_usergroupnum";
			columnDefs[5].IsPrimary = false;
			columnDefs[5].IsIdentity = false;
			columnDefs[5].MaxNumKey = 0;
			columnDefs[6] = new ColumnDefinition("principaltype", DataType.INTEGER);
			columnDefs[6].Property = "_principaltype";
			columnDefs[6].IsPrimary = false;
			columnDefs[6].IsIdentity = false;
			columnDefs[6].MaxNumKey = 0;
			columnDefs[7] = new ColumnDefinition("mappingpurpose", DataType.INTEGER);
			columnDefs[7].Property = "_mappingpurpose";
			columnDefs[7].IsPrimary = false;
			columnDefs[7].IsIdentity = false;
			columnDefs[7].MaxNumKey = 0;
			columnDefs[8] = new ColumnDefinition("flags", DataType.INTEGER);
			columnDefs[8].Property = "_flags";
			columnDefs[8].IsPrimary = false;
			columnDefs[8].IsIdentity = false;
			columnDefs[8].MaxNumKey = 0;

			IndexDefinition[] indexDefs = new IndexDefinition[1];
			// The single index covers the primary key column alone and is marked unique on the
			// next line.
			indexDefs[0] = new IndexDefinition("secprincipal1", new ColumnDefinition[] {columnDefs[0]}, DbSpace.Data);
			indexDefs[0].IsUnique = true;

			return new TableDefinition("secprincipal", columnDefs, indexDefs, DbSpace.Data, typeof(secprincipal), "dranerel");
		}

	}
}
