using System;
using Meldanix.Data;
using FenteLor;

namespace FenteLor
{
	/// <summary>
	/// IMPORTANT: This class is auto-generated from database information.
	/// </summary>
	[Serializable]
	public sealed class rcmhostintegration : DataObject
	{
		/// <summary>
		/// Stores the in-memory TableDefinition
		/// </summary>
		[NonSerialized]
		private static TableDefinition _tableDef = initTableDef();
		private long _rcmhostintnum = new long();
		private long _rcmhostsystemnum = new long();
		private long _rcminttype = new long();
		/// <summary>
		/// Stored as a plain long; the code sets no range for this value, so any long is accepted.
		/// </summary>
		private long _active = new long();
		private long _flags = new long();
		private static string _tableName = null;
		protected internal override TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}
		/// <summary>
		/// rcmhostintnum is the primary key column for rcmhostintegration.
		/// </summary>
		public long rcmhostintnum
		{
			get
			{
				return _rcmhostintnum;
			}
			set
			{
				setFieldIfDifferent(ref _rcmhostintnum, value, "rcmhostintnum");
			}
		}
		/// <summary>
		/// rcmhostsystemnum
		/// </summary>
		public long rcmhostsystemnum
		{
			get
			{
				return _rcmhostsystemnum;
			}
			set
			{
				setFieldIfDifferent(ref _rcmhostsystemnum, value, "rcmhostsystemnum");
			}
		}
		/// <summary>
		/// rcminttype
		/// </summary>
		public long rcminttype
		{
			get
			{
				return _rcminttype;
			}
			set
			{
				setFieldIfDifferent(ref _rcminttype, value, "rcminttype");
			}
		}
		/// <summary>
		/// active
		/// </summary>
		public long active
		{
			get
			{
				return _active;
			}
			set
			{
				setFieldIfDifferent(ref _active, value, "active");
			}
		}
		/// <summary>
		/// flags
		/// </summary>
		public long flags
		{
			get
			{
				return _flags;
			}
			set
			{
				setFieldIfDifferent(ref _flags, value, "flags");
			}
		}
		/// <summary>
		/// Object's logical DataSource name.
		/// </summary>
		public static String TableName
		{
			get
			{
				if(_tableName == null)
				{
					_tableName = typeof(rcmhostintegration).Name;
				}
				return _tableName;
			}
		}
		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			builder.SetMapAction(objectMapper =>
			{
				objectMapper.MapColumn(ref this._rcmhostintnum, Columns.RCMHOSTINTNUM);
				objectMapper.MapColumn(ref this._rcmhostsystemnum, Columns.RCMHOSTSYSTEMNUM);
				objectMapper.MapColumn(ref this._rcminttype, Columns.RCMINTTYPE);
				objectMapper.MapColumn(ref this._active, Columns.ACTIVE);
				objectMapper.MapColumn(ref this._flags, Columns.FLAGS);
			});
		}
		/// <summary>
		/// Generates a key only while rcmhostintnum is zero, so calling this twice, or on a loaded
		/// row, keeps the existing key.
		/// </summary>
		public override void SetMaxnumKey(string dataSourceName)
		{
			if (rcmhostintnum == 0)
			{
				// Uses the host integration counter; rcmhostintxtpsscript rows refer to this key
				// through their own rcmhostintnum column.
				rcmhostintnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.RevenueCycleManagementHostIntegrationNum);
			}
		}
		public override Boolean UseNonStandardKeyGeneration
		{
			get { return false; }
		}
		internal static TableDefinition initTableDef()
		{
			ColumnDefinition[] cdef = new ColumnDefinition[] {
				new ColumnDefinition("rcmhostintnum", DataType.Integer)
				{
					// MaxNumKey 1227 identifies this primary column's legacy key counter, distinct
					// from the 1211 used by rcmhostcptcodexref.
					Property = "_rcmhostintnum",
					IsPrimary = true,
					IsIdentity = false,
					MaxNumKey = 1227
				},
				new ColumnDefinition("rcmhostsystemnum", DataType.Integer)
				{
					Property = "_rcmhostsystemnum",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0
				},
				new ColumnDefinition("rcminttype", DataType.Integer)
				{
					Property = "_rcminttype",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0
				},
				new ColumnDefinition("active", DataType.Integer)
				{
					Property = "_active",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0
				},
				new ColumnDefinition("flags", DataType.Integer)
				{
					Property = "_flags",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0
				} };
			// Unique index on cdef[0], the primary key, so the index column changes if cdef order
			// changes.
			IndexDefinition[] idef = new IndexDefinition[] {
				new IndexDefinition("rcmhostintegration1", new ColumnDefinition[] { cdef[0] }, DbSpace.AppTable)
				{
					IsUnique = true
				} };
			return new TableDefinition("rcmhostintegration", cdef, idef, DbSpace.AppTable, typeof(rcmhostintegration), "dranerel");
		}
		/// <summary>
		/// Constructor for the rcmhostintegration object
		/// </summary>
		public rcmhostintegration() : base()
		{
		}
		/// <summary>
		/// These names can be used to reference columns, in a type-safe manner, when
		/// building queries. When there is a concern that the underlying column name may change, use
		/// these variables, rather than hard coding the string value.
		/// </summary>
		public static class Columns
		{
			public static readonly IntegerColumn RCMHOSTINTNUM = DatabaseColumn.Create<IntegerColumn>("rcmhostintnum", _tableDef);
			public static readonly IntegerColumn RCMHOSTSYSTEMNUM = DatabaseColumn.Create<IntegerColumn>("rcmhostsystemnum", _tableDef);
			public static readonly IntegerColumn RCMINTTYPE = DatabaseColumn.Create<IntegerColumn>("rcminttype", _tableDef);
			public static readonly IntegerColumn ACTIVE = DatabaseColumn.Create<IntegerColumn>("active", _tableDef);
			public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
			public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { RCMHOSTINTNUM, RCMHOSTSYSTEMNUM, RCMINTTYPE, ACTIVE, FLAGS });
		}
		/// <summary>
		/// These names can be used to reference columns, in a type-safe manner, when
		/// building queries. When there is a concern that the underlying column name may change, use
		/// these variables, rather than hard coding the string value.
		/// </summary>
		public static class ColumnNames
		{
			public const string RCMHOSTINTNUM = "rcmhostintnum";
			public const string RCMHOSTSYSTEMNUM = "rcmhostsystemnum";
			public const string RCMINTTYPE = "rcminttype";
			public const string ACTIVE = "active";
			public const string FLAGS = "flags";
		}
	}
}
