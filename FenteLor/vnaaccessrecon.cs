/*
 * Maps one row of vnaaccessrecon, which links an access number to a template number, a study
 * number and two status values, all held as long integers. initTableDef builds the definition once
 * into the static _tableDef, which GetTableDefinition returns and the Columns handles are created
 * from. InitializeColumns registers a delegate that hands each backing field by reference to the
 * mapper. Every setter passes the new value with its column name to setFieldIfDifferent. No column
 * is primary and SetMaxnumKey assigns nothing; the unique index on vnaaccessnum is what keeps
 * access numbers from repeating.
 */
using System;
using Meldanix.Data;

namespace FenteLor
{
	/// <summary>
	/// Strongly Typed Data Object - vnaaccessrecon
	/// </summary>
	[Serializable()]
	public sealed class vnaaccessrecon : DataObject
	{
		#region Private Fields

		private long _vnaaccessnum;
		private long _vnarecontmplnum;
		private long _vnastudynum;
		/// <summary>
		/// Both status fields are plain longs; no code here limits them to a set of values.
		/// </summary>
		private long _vnapatreconstatus;
		private long _vnastudyreconstatus;

		#endregion

		#region Protected Methods

		protected internal override TableDefinition GetTableDefinition()
		{
		    return _tableDef;
		}

		#endregion

		#region Public Properties

		public long vnaaccessnum
		{
			get
			{
				return _vnaaccessnum;
			}
			set
			{
				setFieldIfDifferent(ref _vnaaccessnum, value, "vnaaccessnum");
			}
		}
		public long vnarecontmplnum
		{
			get
			{
				return _vnarecontmplnum;
			}
			set
			{
				setFieldIfDifferent(ref _vnarecontmplnum, value, "vnarecontmplnum");
			}
		}
		public long vnastudynum
		{
			get
			{
				return _vnastudynum;
			}
			set
			{
				setFieldIfDifferent(ref _vnastudynum, value, "vnastudynum");
			}
		}
		public long vnapatreconstatus
		{
			get
			{
				return _vnapatreconstatus;
			}
			set
			{
				setFieldIfDifferent(ref _vnapatreconstatus, value, "vnapatreconstatus");
			}
		}
		public long vnastudyreconstatus
		{
			get
			{
				return _vnastudyreconstatus;
			}
			set
			{
				setFieldIfDifferent(ref _vnastudyreconstatus, value, "vnastudyreconstatus");
			}
		}

		#endregion

		#region Public Static Properties

		public static string TableName
		{
			get
			{
				if (_tableName == null) {
					// Caches the type name, which matches the table name string passed to
					// TableDefinition.
					_tableName = typeof(vnaaccessrecon).Name;
				}

				return _tableName;
			}
		}

		#endregion

		#region Initialization Methods

		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			builder.SetMapAction(delegate(IDataObjectMapper objectMapper)
			{
				// Each field goes by ref, so the mapper works on this instance's storage rather
				// than a copy; the call order follows the column order in initTableDef.
				objectMapper.MapColumn(ref _vnaaccessnum, Columns.VNAACCESSNUM);
				objectMapper.MapColumn(ref _vnarecontmplnum, Columns.VNARECONTMPLNUM);
				objectMapper.MapColumn(ref _vnastudynum, Columns.VNASTUDYNUM);
				objectMapper.MapColumn(ref _vnapatreconstatus, Columns.VNAPATRECONSTATUS);
				objectMapper.MapColumn(ref _vnastudyreconstatus, Columns.VNASTUDYRECONSTATUS);
			});
		}

		/// <summary>
		/// Empty: with no primary column there is no key for this table to generate.
		/// </summary>
		public override void SetMaxnumKey(string dataSourceName)
		{}

		public override bool UseNonStandardKeyGeneration
		{
			get
			{
				return false;
			}
		}

		#endregion

		#region Static Methods

		internal static TableDefinition initTableDef()
		{
			// Property names the backing field as a string literal, so renaming _vnaaccessnum
			// leaves it unchanged.
			var vnaaccessnumColumn = new ColumnDefinition("vnaaccessnum", DataType.Integer)
			{
				Property = "_vnaaccessnum",
				IsPrimary = false,
				IsIdentity = false,
				MaxNumKey = 0
			};
			var vnarecontmplnumColumn = new ColumnDefinition("vnarecontmplnum", DataType.Integer)
			{
				Property = "_vnarecontmplnum",
				IsPrimary = false,
				IsIdentity = false,
				MaxNumKey = 0
			};
			var vnastudynumColumn = new ColumnDefinition("vnastudynum", DataType.Integer)
			{
				Property = "_vnastudynum",
				IsPrimary = false,
				IsIdentity = false,
				MaxNumKey = 0
			};
			var vnapatreconstatusColumn = new ColumnDefinition("vnapatreconstatus", DataType.Integer)
			{
				Property = "_vnapatreconstatus",
				IsPrimary = false,
				IsIdentity = false,
				MaxNumKey = 0
			};
			var vnastudyreconstatusColumn = new ColumnDefinition("vnastudyreconstatus", DataType.Integer)
			{
				Property = "_vnastudyreconstatus",
				IsPrimary = false,
				IsIdentity = false,
				MaxNumKey = 0
			};
			// IsUnique allows at most one recon row per vnaaccessnum.
			var idx_vnaaccessrecon_vnaaccessnum = new IndexDefinition("vnaaccessrecon1", new ColumnDefinition[] { vnaaccessnumColumn }, DbSpace.Dm) { IsUnique = true };
			// Plain index, so many recon rows may share one study number.
			var idx_vnaaccessrecon_vnastudynum = new IndexDefinition("vnaaccessrecon2", new ColumnDefinition[] { vnastudynumColumn }, DbSpace.Dm);
			return new TableDefinition("vnaaccessrecon", new ColumnDefinition[]
			{ 
				vnaaccessnumColumn, 
				vnarecontmplnumColumn, 
				vnastudynumColumn, 
				vnapatreconstatusColumn, 
				vnastudyreconstatusColumn
			}, new IndexDefinition[] { idx_vnaaccessrecon_vnaaccessnum, idx_vnaaccessrecon_vnastudynum }, DbSpace.Dm, typeof(vnaaccessrecon), "dranerel");
		}

		[NonSerialized()]
		private static TableDefinition _tableDef = initTableDef();

		#endregion

		public static class ColumnNames
		{
			public const string VNAACCESSNUM = "vnaaccessnum";
			public const string VNARECONTMPLNUM = "vnarecontmplnum";
			public const string VNASTUDYNUM = "vnastudynum";
			public const string VNAPATRECONSTATUS = "vnapatreconstatus";
			public const string VNASTUDYRECONSTATUS = "vnastudyreconstatus";
		}

		public static class Columns
		{
			/// <summary>
			/// These initializers read _tableDef, which runs the outer static initializer first;
			/// initTableDef must not reference Columns, or it would find _tableDef still null.
			/// </summary>
			public static readonly IntegerColumn VNAACCESSNUM = DatabaseColumn.Create<IntegerColumn>("vnaaccessnum", _tableDef);
			public static readonly IntegerColumn VNARECONTMPLNUM = DatabaseColumn.Create<IntegerColumn>("vnarecontmplnum", _tableDef);
			public static readonly IntegerColumn VNASTUDYNUM = DatabaseColumn.Create<IntegerColumn>("vnastudynum", _tableDef);
			public static readonly IntegerColumn VNAPATRECONSTATUS = DatabaseColumn.Create<IntegerColumn>("vnapatreconstatus", _tableDef);
			public static readonly IntegerColumn VNASTUDYRECONSTATUS = DatabaseColumn.Create<IntegerColumn>("vnastudyreconstatus", _tableDef);
			/// <summary>
			/// All lists the five handles in the same order as the table's columns.
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create(VNAACCESSNUM, VNARECONTMPLNUM, VNASTUDYNUM, VNAPATRECONSTATUS, VNASTUDYRECONSTATUS);
		}
		#region Private Fields

		private static string _tableName;

		#endregion
	}
}
