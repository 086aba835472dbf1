/*
 * Maps rows of the girptxinstrumenttype table to objects holding gireportnum, giinstrumtypenum and
 * flags, all 64-bit integers. A static initializer calls initTableDef once, and that definition is
 * what Columns, GetTableDefinition and InitializeColumns work from. Property writes are routed to
 * setFieldIfDifferent with a ColumnNames constant, while InitializeColumns hands the mapper direct
 * references to the private fields. The only index is on gireportnum, and no column is primary or
 * identity.
 */
using System;

using Meldanix.Data;
using Meldanix.Types;
using Meldanix.Logging;

namespace FenteLor
{
	[Serializable()]
	public sealed class @girptxinstrumenttype : DataObject
	{
		public static class Columns
		{
			/// <summary>
			/// Reading _tableDef from this nested class forces the outer static initializer to run
			/// first, so the definition exists when these columns are created.
			/// </summary>
			public static readonly IntegerColumn GIREPORTNUM = DatabaseColumn.Create<IntegerColumn>("gireportnum", _tableDef);
			public static readonly IntegerColumn GIINSTRUMTYPENUM = DatabaseColumn.Create<IntegerColumn>("giinstrumtypenum", _tableDef);
			public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
			
			public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] {
			GIREPORTNUM, 
			GIINSTRUMTYPENUM, 
			FLAGS});
		}

		public static class ColumnNames
		{
			/// <summary>
			/// Same names as in Columns and initTableDef, written out a second and third time; a
			/// rename has to touch all of them.
			/// </summary>
			public const string GIREPORTNUM = "gireportnum";
			public const string GIINSTRUMTYPENUM = "giinstrumtypenum";
			public const string FLAGS = "flags";
		}
		#region General
		
		protected internal override TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}
		#endregion //General

		#region Fields

		private Int64 _gireportnum;
		public Int64 gireportnum
		{
			get { return _gireportnum; }
			set
			{
				setFieldIfDifferent(ref _gireportnum, value, ColumnNames.GIREPORTNUM);
			}
		}

		private Int64 _giinstrumtypenum;
		public Int64 giinstrumtypenum
		{
			get { return _giinstrumtypenum; }
			set
			{
				// The setter does not assign _giinstrumtypenum itself; it passes the field by ref
				// and leaves the assignment to setFieldIfDifferent.
				setFieldIfDifferent(ref _giinstrumtypenum, value, ColumnNames.GIINSTRUMTYPENUM);
			}
		}

		private Int64 _flags;
		public Int64 flags
		{
			get { return _flags; }
			set
			{
				setFieldIfDifferent(ref _flags, value, ColumnNames.FLAGS);
			}
		}
		#endregion //Fields

		#region Table Configuration

		[NonSerialized()]
		private static TableDefinition _tableDef = initTableDef();
		private static string _tableName;

		public static string TableName
		{
			get 
			{ 
				if(_tableName == null)
				{
					// typeof(...).Name gives girptxinstrumenttype without the @, which matches the
					// name passed to TableDefinition.
					_tableName = typeof(@girptxinstrumenttype).Name;
				}
		
				return _tableName; 
			}
		}

		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			// The lambda captures this instance; each MapColumn call gets a field reference and
			// its typed column.
			builder.SetMapAction((objectMapper)=>
			{
				objectMapper.MapColumn(ref _gireportnum, Columns.GIREPORTNUM);
				objectMapper.MapColumn(ref _giinstrumtypenum, Columns.GIINSTRUMTYPENUM);
				objectMapper.MapColumn(ref _flags, Columns.FLAGS);
			});
		}
		#endregion //Table Configuration

		#region Internal

		internal static TableDefinition initTableDef()
		{
			// Property strings name the private fields, so they change together with the field
			// names.
			ColumnDefinition[] colsgireportnumgiinstrumtypenumflags = new ColumnDefinition[]
			{
				new ColumnDefinition("gireportnum", DataType.Integer){Property="_gireportnum", IsPrimary=(false), IsIdentity=(false), MaxNumKey=(0)},
				new ColumnDefinition("giinstrumtypenum", DataType.Integer){Property="_giinstrumtypenum", IsPrimary=(false), IsIdentity=(false), MaxNumKey=(0)},
				new ColumnDefinition("flags", DataType.Integer){Property="_flags", IsPrimary=(false), IsIdentity=(false), MaxNumKey=(0)}
			};

			// girptxinstrumenttype1 indexes gireportnum alone, taken as array element 0.
			IndexDefinition[] idxgireportnumgiinstrumtypenumflags = new IndexDefinition[]
			{
				new IndexDefinition("girptxinstrumenttype1", new ColumnDefinition[] { colsgireportnumgiinstrumtypenumflags[0] }, DbSpace.DataDSpace)
			};

			return new TableDefinition("girptxinstrumenttype", colsgireportnumgiinstrumtypenumflags, idxgireportnumgiinstrumtypenumflags, DbSpace.DataDSpace, typeof(@girptxinstrumenttype), "dranerel");
		} 
		#endregion //Internal
		/// <summary>
		/// Empty; all three columns carry MaxNumKey 0.
		/// </summary>
		public override void SetMaxnumKey(string dataSourceName)
		{
		}
		public override bool UseNonStandardKeyGeneration
		{
			get
			{
				return false;
			}
		}
	}
}
