/*
 * Maps rows of jhsrchfilterxdoctype, each pairing a jhsrchfilternum with an itemtypenum plus
 * flags. No column is marked primary, and the only index covers jhsrchfilternum with IsUnique left
 * unset. SetMaxnumKey is empty and every MaxNumKey is 0, so no number is generated and the caller
 * supplies every value. As in the other tables, a static definition built at type initialization
 * is shared by Columns, InitializeColumns and GetTableDefinition.
 */
using System;
using Meldanix.Data;
using Meldanix.ADCU;

namespace FenteLor
{
	#region Table Class
	/// <summary>
	/// Sealed DataObject with three integer columns and no generated key.
	/// </summary>
	[Serializable()]
	public sealed class jhsrchfilterxdoctype : DataObject
	{
		#region Table Reference Variables
		/// <summary>
		/// Created once by initTableDef in the type initializer and shared by every instance;
		/// Columns creates its handles against it.
		/// </summary>
		[NonSerialized()]
		private static TableDefinition _tableDef = initTableDef();

		private static string _tableName;

		private long _jhsrchfilternum;
		private long _itemtypenum;
		private long _flags;
		#endregion

		#region Public Static Members
		/// <summary>
		/// Gets the name of the table.
		/// </summary>
		public static string TableName
		{
			get
			{
				// Lazy fill with "jhsrchfilterxdoctype". If two threads race, both write the same
				// string.
				if (_tableName == null)
				{
					_tableName = typeof(jhsrchfilterxdoctype).Name;
				}

				return _tableName;
			}
		}
		#endregion

		#region Table Properties
		public long jhsrchfilternum
		{
			get { return _jhsrchfilternum; }
			set { setFieldIfDifferent( ref _jhsrchfilternum, value, "jhsrchfilternum" ); }
		}
		public long itemtypenum
		{
			get { return _itemtypenum; }
			set { setFieldIfDifferent( ref _itemtypenum, value, "itemtypenum" ); }
		}
		public long flags
		{
			get { return _flags; }
			set { setFieldIfDifferent( ref _flags, value, "flags" ); }
		}
		#endregion

		#region Public Methods

		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			builder.SetMapAction(objectMapper =>
			{
				// Maps the three fields in the same order as their column definitions.
				objectMapper.MapColumn(ref _jhsrchfilternum, Columns.JHSRCHFILTERNUM);
				objectMapper.MapColumn(ref _itemtypenum, Columns.ITEMTYPENUM);
				objectMapper.MapColumn(ref _flags, Columns.FLAGS);
			});
		}
		#endregion

		#nullable enable
		protected internal override TableDefinition? GetTableDefinition()
		{
			return _tableDef;
		}
		#nullable restore

		#region Table And Column Definitions
		#nullable enable
		internal static TableDefinition? initTableDef()
		{
			ColumnDefinition[] dal = new ColumnDefinition[3];

			dal[0] = new ColumnDefinition( "jhsrchfilternum", DataType.Integer );
			dal[0].Property="_jhsrchfilternum";
			// IsPrimary is false here and on both other columns, so this definition names no
			// primary key.
			dal[0].IsPrimary=false;
			dal[0].IsIdentity=false;
			dal[0].MaxNumKey=0;

			dal[1] = new ColumnDefinition( "itemtypenum", DataType.Integer );
			dal[1].Property="_itemtypenum";
			dal[1].IsPrimary=false;
			dal[1].IsIdentity=false;
			dal[1].MaxNumKey=0;

			dal[2] = new ColumnDefinition( "flags", DataType.Integer );
			dal[2].Property="_flags";
			dal[2].IsPrimary=false;
			dal[2].IsIdentity=false;
			dal[2].MaxNumKey=0;


			IndexDefinition[] idal = new IndexDefinition[1];

			// The table's only index, on jhsrchfilternum alone; IsUnique is not set.
			idal[0] = new IndexDefinition( "jhsrchfilterxdoctype1", new ColumnDefinition[] { dal[0] }, DbSpace.USER_INDEX );

			return new TableDefinition( "jhsrchfilterxdoctype", dal, idal, DbSpace.USER_INDEX, typeof(jhsrchfilterxdoctype), "dranerel");
		}
		#nullable restore

		#endregion

		#region ColumnDefinition class
		public static class Columns
		{
			/// <summary>
			/// Touching Columns runs the outer type initializer first, so _tableDef is already
			/// built.
			/// </summary>
			public static readonly IntegerColumn JHSRCHFILTERNUM = DatabaseColumn.Create<IntegerColumn>("jhsrchfilternum", _tableDef);
			public static readonly IntegerColumn ITEMTYPENUM = DatabaseColumn.Create<IntegerColumn>("itemtypenum", _tableDef);
			public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
			public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { JHSRCHFILTERNUM, ITEMTYPENUM, FLAGS });
		}

		public static class ColumnNames
		{
			public const string JHSRCHFILTERNUM = "jhsrchfilternum";
			public const string ITEMTYPENUM = "itemtypenum";
			public const string FLAGS = "flags";
		}

		#endregion


		
		/// <summary>
		/// Left empty, so rows keep whatever numbers the caller assigned, including 0.
		/// </summary>
		public override void SetMaxnumKey(string dataSourceName)
		{
		}

		public override bool UseNonStandardKeyGeneration
		{
			get
			{
				// Always false for this table.
				return false;
			}
		}
	}
	#endregion
}
