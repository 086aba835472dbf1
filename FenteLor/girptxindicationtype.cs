/*
 * Maps rows of the girptxindicationtype table to objects holding gireportnum, giindicattypenum and
 * flags as 64-bit integers. initTableDef runs once from a static initializer, and its result is
 * shared by the Columns entries, GetTableDefinition and the mapping set up in InitializeColumns.
 * Writes through a property go to setFieldIfDifferent with a ColumnNames constant, while the
 * mapper works on the private fields by reference. gireportnum has the only index, and no column
 * is primary or identity.
 */
using System;

using Meldanix.Data;
using Meldanix.Types;
using Meldanix.Logging;

namespace FenteLor
{
	[Serializable()]
	public sealed class @girptxindicationtype : DataObject
	{
		public static class Columns
		{
			/// <summary>
			/// Each column is created against _tableDef, which the outer class's static initializer
			/// has set before this nested class finishes initializing.
			/// </summary>
			public static readonly IntegerColumn GIREPORTNUM = DatabaseColumn.Create<IntegerColumn>("gireportnum", _tableDef);
			public static readonly IntegerColumn GIINDICATTYPENUM = DatabaseColumn.Create<IntegerColumn>("giindicattypenum", _tableDef);
			public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
			
			public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] {
			GIREPORTNUM, 
			GIINDICATTYPENUM, 
			FLAGS});
		}

		public static class ColumnNames
		{
			/// <summary>
			/// These strings must stay identical to the names given to Columns and initTableDef;
			/// nothing derives one set from another.
			/// </summary>
			public const string GIREPORTNUM = "gireportnum";
			public const string GIINDICATTYPENUM = "giindicattypenum";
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
				// The field is passed by reference so the base class can assign it, and the column
				// name tells it which column changed.
				setFieldIfDifferent(ref _gireportnum, value, ColumnNames.GIREPORTNUM);
			}
		}

		private Int64 _giindicattypenum;
		public Int64 giindicattypenum
		{
			get { return _giindicattypenum; }
			set
			{
				setFieldIfDifferent(ref _giindicattypenum, value, ColumnNames.GIINDICATTYPENUM);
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
					// First call stores typeof(...).Name without the @ prefix; later calls return
					// the cached string. Concurrent first calls all produce the same text.
					_tableName = typeof(@girptxindicationtype).Name;
				}
		
				return _tableName; 
			}
		}

		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			// Field order matches Columns.All and the column array in initTableDef.
			builder.SetMapAction((objectMapper)=>
			{
				objectMapper.MapColumn(ref _gireportnum, Columns.GIREPORTNUM);
				objectMapper.MapColumn(ref _giindicattypenum, Columns.GIINDICATTYPENUM);
				objectMapper.MapColumn(ref _flags, Columns.FLAGS);
			});
		}
		#endregion //Table Configuration

		#region Internal

		internal static TableDefinition initTableDef()
		{
			// All three columns use DataType.Integer with no size argument, unlike a Char column,
			// which takes a length.
			ColumnDefinition[] colsgireportnumgiindicattypenumflags = new ColumnDefinition[]
			{
				new ColumnDefinition("gireportnum", DataType.Integer){Property="_gireportnum", IsPrimary=(false), IsIdentity=(false), MaxNumKey=(0)},
				new ColumnDefinition("giindicattypenum", DataType.Integer){Property="_giindicattypenum", IsPrimary=(false), IsIdentity=(false), MaxNumKey=(0)},
				new ColumnDefinition("flags", DataType.Integer){Property="_flags", IsPrimary=(false), IsIdentity=(false), MaxNumKey=(0)}
			};

			// The index is built from element 0, so it depends on gireportnum staying first in the
			// array.
			IndexDefinition[] idxgireportnumgiindicattypenumflags = new IndexDefinition[]
			{
				new IndexDefinition("girptxindicationtype1", new ColumnDefinition[] { colsgireportnumgiindicattypenumflags[0] }, DbSpace.DataDSpace)
			};

			return new TableDefinition("girptxindicationtype", colsgireportnumgiindicattypenumflags, idxgireportnumgiindicattypenumflags, DbSpace.DataDSpace, typeof(@girptxindicationtype), "dranerel");
		} 
		#endregion //Internal
		/// <summary>
		/// No body; there is no column with a MaxNumKey to set.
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
