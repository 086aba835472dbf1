/*
 * Holds one row of vnaaccessretrieve: an access number plus five counters named items, success,
 * warnings, failures and kbytes, each a long. initTableDef builds the definition once into the
 * static _tableDef, GetTableDefinition returns it, and the Columns handles are created from it.
 * InitializeColumns registers the delegate that binds each backing field to its column handle.
 * Each setter sends the new value with its column name to setFieldIfDifferent. Nothing here
 * relates the counters to one another, so success, warnings and failures are never checked against
 * items, and no key is generated.
 */
using System;
using Meldanix.Data;

namespace FenteLor
{
	/// <summary>
	/// Strongly Typed Data Object - vnaaccessretrieve
	/// </summary>
	[Serializable()]
	public sealed class vnaaccessretrieve : DataObject
	{
		#region Private Fields

		private long _vnaaccessnum;
		private long _vnaaccessnumitems;
		private long _vnaaccessnumsuccess;
		private long _vnaaccessnumwarnings;
		private long _vnaaccessnumfailures;
		private long _vnaaccessnumkbytes;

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
				// Hands the field by reference, with its column name, to the base class's
				// setFieldIfDifferent instead of assigning _vnaaccessnum directly.
				setFieldIfDifferent(ref _vnaaccessnum, value, "vnaaccessnum");
			}
		}
		public long vnaaccessnumitems
		{
			get
			{
				return _vnaaccessnumitems;
			}
			set
			{
				setFieldIfDifferent(ref _vnaaccessnumitems, value, "vnaaccessnumitems");
			}
		}
		public long vnaaccessnumsuccess
		{
			get
			{
				return _vnaaccessnumsuccess;
			}
			set
			{
				setFieldIfDifferent(ref _vnaaccessnumsuccess, value, "vnaaccessnumsuccess");
			}
		}
		public long vnaaccessnumwarnings
		{
			get
			{
				return _vnaaccessnumwarnings;
			}
			set
			{
				setFieldIfDifferent(ref _vnaaccessnumwarnings, value, "vnaaccessnumwarnings");
			}
		}
		public long vnaaccessnumfailures
		{
			get
			{
				return _vnaaccessnumfailures;
			}
			set
			{
				setFieldIfDifferent(ref _vnaaccessnumfailures, value, "vnaaccessnumfailures");
			}
		}
		public long vnaaccessnumkbytes
		{
			get
			{
				return _vnaaccessnumkbytes;
			}
			set
			{
				setFieldIfDifferent(ref _vnaaccessnumkbytes, value, "vnaaccessnumkbytes");
			}
		}

		#endregion

		#region Public Static Properties

		public static string TableName
		{
			get
			{
				if (_tableName == null) {
					// Caches the type name, which matches the table name string given to
					// TableDefinition; a race only recomputes the same value.
					_tableName = typeof(vnaaccessretrieve).Name;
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
				// Each MapColumn call receives a field by ref, so the mapper acts on this
				// instance's own storage; the six calls follow the column order of initTableDef.
				objectMapper.MapColumn(ref _vnaaccessnum, Columns.VNAACCESSNUM);
				objectMapper.MapColumn(ref _vnaaccessnumitems, Columns.VNAACCESSNUMITEMS);
				objectMapper.MapColumn(ref _vnaaccessnumsuccess, Columns.VNAACCESSNUMSUCCESS);
				objectMapper.MapColumn(ref _vnaaccessnumwarnings, Columns.VNAACCESSNUMWARNINGS);
				objectMapper.MapColumn(ref _vnaaccessnumfailures, Columns.VNAACCESSNUMFAILURES);
				objectMapper.MapColumn(ref _vnaaccessnumkbytes, Columns.VNAACCESSNUMKBYTES);
			});
		}

		/// <summary>
		/// Assigns nothing: no column in this table is marked primary.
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
			// DataType.Integer columns back long fields; Property holds the field name as a string
			// literal that does not follow a rename of the field.
			var vnaaccessnumColumn = new ColumnDefinition("vnaaccessnum", DataType.Integer)
			{
				Property = "_vnaaccessnum",
				IsPrimary = false,
				IsIdentity = false,
				MaxNumKey = 0
			};
			var vnaaccessnumitemsColumn = new ColumnDefinition("vnaaccessnumitems", DataType.Integer)
			{
				Property = "_vnaaccessnumitems",
				IsPrimary = false,
				IsIdentity = false,
				MaxNumKey = 0
			};
			var vnaaccessnumsuccessColumn = new ColumnDefinition("vnaaccessnumsuccess", DataType.Integer)
			{
				Property = "_vnaaccessnumsuccess",
				IsPrimary = false,
				IsIdentity = false,
				MaxNumKey = 0
			};
			var vnaaccessnumwarningsColumn = new ColumnDefinition("vnaaccessnumwarnings", DataType.Integer)
			{
				Property = "_vnaaccessnumwarnings",
				IsPrimary = false,
				IsIdentity = false,
				MaxNumKey = 0
			};
			var vnaaccessnumfailuresColumn = new ColumnDefinition("vnaaccessnumfailures", DataType.Integer)
			{
				Property = "_vnaaccessnumfailures",
				IsPrimary = false,
				IsIdentity = false,
				MaxNumKey = 0
			};
			var vnaaccessnumkbytesColumn = new ColumnDefinition("vnaaccessnumkbytes", DataType.Integer)
			{
				Property = "_vnaaccessnumkbytes",
				IsPrimary = false,
				IsIdentity = false,
				MaxNumKey = 0
			};
			// Not unique, so several retrieve rows may carry the same vnaaccessnum.
			var idx_vnaaccessretrieve_vnaaccessnum = new IndexDefinition("vnaaccessretrieve1", new ColumnDefinition[] { vnaaccessnumColumn }, DbSpace.Dm);
			return new TableDefinition("vnaaccessretrieve", new ColumnDefinition[]
			{ 
				vnaaccessnumColumn, 
				vnaaccessnumitemsColumn, 
				vnaaccessnumsuccessColumn, 
				vnaaccessnumwarningsColumn, 
				vnaaccessnumfailuresColumn, 
				vnaaccessnumkbytesColumn
			}, new IndexDefinition[] { idx_vnaaccessretrieve_vnaaccessnum }, DbSpace.Dm, typeof(vnaaccessretrieve), "dranerel");
		}

		[NonSerialized()]
		private static TableDefinition _tableDef = initTableDef();

		#endregion

		public static class ColumnNames
		{
			public const string VNAACCESSNUM = "vnaaccessnum";
			public const string VNAACCESSNUMITEMS = "vnaaccessnumitems";
			public const string VNAACCESSNUMSUCCESS = "vnaaccessnumsuccess";
			public const string VNAACCESSNUMWARNINGS = "vnaaccessnumwarnings";
			public const string VNAACCESSNUMFAILURES = "vnaaccessnumfailures";
			public const string VNAACCESSNUMKBYTES = "vnaaccessnumkbytes";
		}

		public static class Columns
		{
			/// <summary>
			/// Reading _tableDef runs the outer class's static initializer first, so these handles
			/// see the built definition; initTableDef must not touch Columns, or it would meet
			/// _tableDef while still null.
			/// </summary>
			public static readonly IntegerColumn VNAACCESSNUM = DatabaseColumn.Create<IntegerColumn>("vnaaccessnum", _tableDef);
			public static readonly IntegerColumn VNAACCESSNUMITEMS = DatabaseColumn.Create<IntegerColumn>("vnaaccessnumitems", _tableDef);
			public static readonly IntegerColumn VNAACCESSNUMSUCCESS = DatabaseColumn.Create<IntegerColumn>("vnaaccessnumsuccess", _tableDef);
			public static readonly IntegerColumn VNAACCESSNUMWARNINGS = DatabaseColumn.Create<IntegerColumn>("vnaaccessnumwarnings", _tableDef);
			public static readonly IntegerColumn VNAACCESSNUMFAILURES = DatabaseColumn.Create<IntegerColumn>("vnaaccessnumfailures", _tableDef);
			public static readonly IntegerColumn VNAACCESSNUMKBYTES = DatabaseColumn.Create<IntegerColumn>("vnaaccessnumkbytes", _tableDef);
			/// <summary>
			/// All groups the six handles in the table's column order.
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create(VNAACCESSNUM, VNAACCESSNUMITEMS, VNAACCESSNUMSUCCESS, VNAACCESSNUMWARNINGS, VNAACCESSNUMFAILURES, VNAACCESSNUMKBYTES);
		}
		#region Private Fields

		private static string _tableName;

		#endregion
	}
}
