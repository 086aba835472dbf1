using System;
using Meldanix.Data;
using FenteLor;

namespace FenteLor
{
	/// <summary>
	/// IMPORTANT: This class is auto-generated from database information.
	/// </summary>
	[Serializable]
	public sealed class rcmguarexpxloader : DataObject
	{
		/// <summary>
		/// Stores the in-memory TableDefinition
		/// </summary>
		[NonSerialized]
		private static TableDefinition _tableDef = initTableDef();
		/// <summary>
		/// Starts at zero; this table has no primary column, so no key is generated for it.
		/// </summary>
		private long _rcmguarexpldrnum = new long();
		private long _rcminsuranceconum = new long();
		private static string _tableName = null;
		protected internal override TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}
		/// <summary>
		/// rcmguarexpldrnum
		/// </summary>
		public long rcmguarexpldrnum
		{
			get
			{
				return _rcmguarexpldrnum;
			}
			set
			{
				setFieldIfDifferent(ref _rcmguarexpldrnum, value, "rcmguarexpldrnum");
			}
		}
		/// <summary>
		/// rcminsuranceconum
		/// </summary>
		public long rcminsuranceconum
		{
			get
			{
				return _rcminsuranceconum;
			}
			set
			{
				setFieldIfDifferent(ref _rcminsuranceconum, value, "rcminsuranceconum");
			}
		}
		/// <summary>
		/// Object's logical DataSource name.
		/// </summary>
		public static String TableName
		{
			get
			{
				// Lazily caches the type name; concurrent first reads only repeat the same
				// assignment, so racing is harmless.
				if(_tableName == null)
				{
					_tableName = typeof(rcmguarexpxloader).Name;
				}
				return _tableName;
			}
		}
		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			// Map order and field set must match the column definitions in initTableDef; a field
			// left out here is never read or written.
			builder.SetMapAction(objectMapper =>
			{
				objectMapper.MapColumn(ref this._rcmguarexpldrnum, Columns.RCMGUAREXPLDRNUM);
				objectMapper.MapColumn(ref this._rcminsuranceconum, Columns.RCMINSURANCECONUM);
			});
		}
		/// <summary>
		/// Left empty on purpose: neither column is primary and both have MaxNumKey 0, so there is
		/// no legacy key to generate.
		/// </summary>
		public override void SetMaxnumKey(string dataSourceName)
		{
		}
		public override Boolean UseNonStandardKeyGeneration
		{
			get { return false; }
		}
		internal static TableDefinition initTableDef()
		{
			ColumnDefinition[] cdef = new ColumnDefinition[] {
				new ColumnDefinition("rcmguarexpldrnum", DataType.Integer)
				{
					Property = "_rcmguarexpldrnum",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0
				},
				new ColumnDefinition("rcminsuranceconum", DataType.Integer)
				{
					Property = "_rcminsuranceconum",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0
				} };
			// No indexes, so duplicate rows with the same pair of values are not prevented by this
			// definition.
			IndexDefinition[] idef = new IndexDefinition[0];
			// The table name string must stay equal to typeof(rcmguarexpxloader).Name so TableName
			// and the physical table agree.
			return new TableDefinition("rcmguarexpxloader", cdef, idef, DbSpace.AppTable, typeof(rcmguarexpxloader), "dranerel");
		}
		/// <summary>
		/// Constructor for the rcmguarexpxloader object
		/// </summary>
		public rcmguarexpxloader() : base()
		{
		}
		/// <summary>
		/// These names can be used to reference columns, in a type-safe manner, when
		/// building queries. When there is a concern that the underlying column name may change, use
		/// these variables, rather than hard coding the string value.
		/// </summary>
		public static class Columns
		{
			/// <summary>
			/// Reads _tableDef, which the static initializer has already set because it runs before
			/// any member of Columns is used.
			/// </summary>
			public static readonly IntegerColumn RCMGUAREXPLDRNUM = DatabaseColumn.Create<IntegerColumn>("rcmguarexpldrnum", _tableDef);
			public static readonly IntegerColumn RCMINSURANCECONUM = DatabaseColumn.Create<IntegerColumn>("rcminsuranceconum", _tableDef);
			public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { RCMGUAREXPLDRNUM, RCMINSURANCECONUM });
		}
		/// <summary>
		/// These names can be used to reference columns, in a type-safe manner, when
		/// building queries. When there is a concern that the underlying column name may change, use
		/// these variables, rather than hard coding the string value.
		/// </summary>
		public static class ColumnNames
		{
			public const string RCMGUAREXPLDRNUM = "rcmguarexpldrnum";
			public const string RCMINSURANCECONUM = "rcminsuranceconum";
		}
	}
}
