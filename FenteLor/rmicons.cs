/*
 * Maps a row of four integer columns onto a DataObject subclass. The row pairs rmobjecttype and
 * rmobjectkey with two image numbers. initTableDef builds the schema once into _tableDef while the
 * type initializes, and no column there is marked primary. The Columns handles come from that
 * definition. InitializeColumns binds each handle to its field by reference, and every setter
 * passes its change to setFieldIfDifferent along with the column name.
 */
using System;
using System.ComponentModel;
using Meldanix.Data;
using Meldanix.ADCU;

namespace FenteLor {
	[Serializable]
	public sealed class rmicons:DataObject
	{
		/// <summary>
		/// All four handles are IntegerColumn and read _tableDef, so the outer type is fully
		/// initialized before any handle exists.
		/// </summary>
		public static class Columns
		{
			public static readonly IntegerColumn RMOBJECTTYPE = DatabaseColumn.Create<IntegerColumn>(ColumnNames.RMOBJECTTYPE, _tableDef);
			public static readonly IntegerColumn RMOBJECTKEY = DatabaseColumn.Create<IntegerColumn>(ColumnNames.RMOBJECTKEY, _tableDef);
			public static readonly IntegerColumn SMALLIMAGENUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.SMALLIMAGENUM, _tableDef);
			public static readonly IntegerColumn LARGEIMAGENUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.LARGEIMAGENUM, _tableDef);
			public static readonly AllColumns All = DatabaseColumn.Create( RMOBJECTTYPE, RMOBJECTKEY, SMALLIMAGENUM, LARGEIMAGENUM );
		}

		public static class ColumnNames
		{
			public const string RMOBJECTTYPE = "rmobjecttype";
			public const string RMOBJECTKEY = "rmobjectkey";
			public const string SMALLIMAGENUM = "smallimagenum";
			public const string LARGEIMAGENUM = "largeimagenum";
		}

		[NonSerialized()]
		private static TableDefinition _tableDef = initTableDef();

		protected internal override TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}

		/// <summary>
		/// All four fields start at 0, so a new instance refers to type 0 and key 0 until a caller
		/// sets them.
		/// </summary>
		private long _rmobjecttype;
		private long _rmobjectkey;
		private long _smallimagenum;
		private long _largeimagenum;
		private static string _tableName;

		public rmicons()
		{
		}

		public long rmobjecttype {
			get { return _rmobjecttype; }
			set
			{
				setFieldIfDifferent(ref _rmobjecttype, value, "rmobjecttype");
			}
		}

		public long rmobjectkey {
			get { return _rmobjectkey; }
			set
			{
				setFieldIfDifferent(ref _rmobjectkey, value, "rmobjectkey");
			}
		}

		public long smallimagenum {
			get { return _smallimagenum; }
			set
			{
				setFieldIfDifferent(ref _smallimagenum, value, "smallimagenum");
			}
		}

		public long largeimagenum {
			get { return _largeimagenum; }
			set
			{
				setFieldIfDifferent(ref _largeimagenum, value, "largeimagenum");
			}
		}

		public static string TableName {
			get
			{
				if (_tableName == null) {
					// Returns "rmicons", matching the table name literal in initTableDef.
					_tableName = typeof(rmicons).Name;
				}
				return _tableName;
			}
		}

		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			// Maps the four fields in the same order as the column array in initTableDef.
			builder.SetMapAction(delegate(IDataObjectMapper objectMapper) {
				objectMapper.MapColumn(ref _rmobjecttype, Columns.RMOBJECTTYPE);
				objectMapper.MapColumn(ref _rmobjectkey, Columns.RMOBJECTKEY);
				objectMapper.MapColumn(ref _smallimagenum, Columns.SMALLIMAGENUM);
				objectMapper.MapColumn(ref _largeimagenum, Columns.LARGEIMAGENUM);
			});
		}

		/// <summary>
		/// Assigns nothing. No column here is a key, so this override has no field to fill.
		/// </summary>
		public override void SetMaxnumKey(string dataSourceName)
		{
		}

		public override bool UseNonStandardKeyGeneration {
			get { return true; }
		}

		#region Static table definition
		internal static TableDefinition initTableDef()
		{
			ColumnDefinition colrmobjecttype = new ColumnDefinition("rmobjecttype", Meldanix.Data.DataType.Integer);
			colrmobjecttype.Property = "_rmobjecttype";
			// IsPrimary is false on all four columns, so this definition names no primary key.
			colrmobjecttype.IsPrimary = false;
			colrmobjecttype.IsIdentity = false;
			colrmobjecttype.MaxNumKey = 0;

			ColumnDefinition colrmobjectkey = new ColumnDefinition("rmobjectkey", Meldanix.Data.DataType.Integer);
			colrmobjectkey.Property = "_rmobjectkey";
			colrmobjectkey.IsPrimary = false;
			colrmobjectkey.IsIdentity = false;
			colrmobjectkey.MaxNumKey = 0;

			ColumnDefinition colsmallimagenum = new ColumnDefinition("smallimagenum", Meldanix.Data.DataType.Integer);
			colsmallimagenum.Property = "_smallimagenum";
			colsmallimagenum.IsPrimary = false;
			colsmallimagenum.IsIdentity = false;
			colsmallimagenum.MaxNumKey = 0;

			ColumnDefinition collargeimagenum = new ColumnDefinition("largeimagenum", Meldanix.Data.DataType.Integer);
			collargeimagenum.Property = "_largeimagenum";
			collargeimagenum.IsPrimary = false;
			collargeimagenum.IsIdentity = false;
			collargeimagenum.MaxNumKey = 0;

			// A composite index on rmobjecttype then rmobjectkey. Neither IsUnique nor IsClustered
			// is set, so this definition by itself does not stop two rows sharing the same pair.
			IndexDefinition idx1 = new IndexDefinition("rmicons1", new ColumnDefinition[] { colrmobjecttype, colrmobjectkey }, DbSpace.Table);

			return new TableDefinition("rmicons", new ColumnDefinition[] { colrmobjecttype, colrmobjectkey, colsmallimagenum, collargeimagenum }, new IndexDefinition[] { idx1 }, DbSpace.Table, typeof(rmicons), "dranerel");
		}
		#endregion Static table definition
	}
}
