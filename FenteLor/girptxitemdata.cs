/*
 * Maps rows of the girptxitemdata table to objects with six 64-bit integers (gireportnum, itemnum,
 * gifindingnum, gifindtypenum, flags and seqnum) and one text field, imagelabel. A static
 * initializer calls initTableDef once; the typed columns, GetTableDefinition and the field mapping
 * all use that definition. Property setters pass each change to setFieldIfDifferent with its
 * ColumnNames constant, while InitializeColumns binds the seven private fields by reference for
 * the mapper. imagelabel is the only Char column, limited to 150, and the only index is on
 * gireportnum.
 */
using System;

using Meldanix.Data;
using Meldanix.Types;
using Meldanix.Logging;

namespace FenteLor
{
	[Serializable()]
	public sealed class @girptxitemdata : DataObject
	{
		public static class Columns
		{
			public static readonly IntegerColumn GIREPORTNUM = DatabaseColumn.Create<IntegerColumn>("gireportnum", _tableDef);
			public static readonly IntegerColumn ITEMNUM = DatabaseColumn.Create<IntegerColumn>("itemnum", _tableDef);
			public static readonly IntegerColumn GIFINDINGNUM = DatabaseColumn.Create<IntegerColumn>("gifindingnum", _tableDef);
			public static readonly IntegerColumn GIFINDTYPENUM = DatabaseColumn.Create<IntegerColumn>("gifindtypenum", _tableDef);
			public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
			/// <summary>
			/// IMAGELABEL is the only CharColumn here; every other column is an IntegerColumn.
			/// </summary>
			public static readonly CharColumn IMAGELABEL = DatabaseColumn.Create<CharColumn>("imagelabel", _tableDef);
			public static readonly IntegerColumn SEQNUM = DatabaseColumn.Create<IntegerColumn>("seqnum", _tableDef);
			
			/// <summary>
			/// All follows declaration order with SEQNUM last, the same order as the map action and
			/// the column array in initTableDef.
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] {
			GIREPORTNUM, 
			ITEMNUM, 
			GIFINDINGNUM, 
			GIFINDTYPENUM, 
			FLAGS, 
			IMAGELABEL, 
			SEQNUM});
		}

		public static class ColumnNames
		{
			public const string GIREPORTNUM = "gireportnum";
			public const string ITEMNUM = "itemnum";
			public const string GIFINDINGNUM = "gifindingnum";
			public const string GIFINDTYPENUM = "gifindtypenum";
			public const string FLAGS = "flags";
			public const string IMAGELABEL = "imagelabel";
			/// <summary>
			/// These literals duplicate the names in Columns and initTableDef; changing one
			/// column's name means editing all three.
			/// </summary>
			public const string SEQNUM = "seqnum";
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

		private Int64 _itemnum;
		public Int64 itemnum
		{
			get { return _itemnum; }
			set
			{
				setFieldIfDifferent(ref _itemnum, value, ColumnNames.ITEMNUM);
			}
		}

		private Int64 _gifindingnum;
		public Int64 gifindingnum
		{
			get { return _gifindingnum; }
			set
			{
				setFieldIfDifferent(ref _gifindingnum, value, ColumnNames.GIFINDINGNUM);
			}
		}

		private Int64 _gifindtypenum;
		public Int64 gifindtypenum
		{
			get { return _gifindtypenum; }
			set
			{
				setFieldIfDifferent(ref _gifindtypenum, value, ColumnNames.GIFINDTYPENUM);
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

		/// <summary>
		/// Starts from a shared default constant rather than being left unset, unlike the integer
		/// fields, which start at 0.
		/// </summary>
		private string _imagelabel = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		public string imagelabel
		{
			get { return _imagelabel; }
			set
			{
				// This setter does not check length; the 150 limit appears only in the column
				// definition.
				setFieldIfDifferent(ref _imagelabel, value, ColumnNames.IMAGELABEL);
			}
		}

		private Int64 _seqnum;
		public Int64 seqnum
		{
			get { return _seqnum; }
			set
			{
				setFieldIfDifferent(ref _seqnum, value, ColumnNames.SEQNUM);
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
					// Cached after the first read; the @ is not part of the type name, so this
					// matches the table name string.
					_tableName = typeof(@girptxitemdata).Name;
				}
		
				return _tableName; 
			}
		}

		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			// Binds all seven fields by reference in the order of Columns.All; loading a row this
			// way bypasses the setters.
			builder.SetMapAction((objectMapper)=>
			{
				objectMapper.MapColumn(ref _gireportnum, Columns.GIREPORTNUM);
				objectMapper.MapColumn(ref _itemnum, Columns.ITEMNUM);
				objectMapper.MapColumn(ref _gifindingnum, Columns.GIFINDINGNUM);
				objectMapper.MapColumn(ref _gifindtypenum, Columns.GIFINDTYPENUM);
				objectMapper.MapColumn(ref _flags, Columns.FLAGS);
				objectMapper.MapColumn(ref _imagelabel, Columns.IMAGELABEL);
				objectMapper.MapColumn(ref _seqnum, Columns.SEQNUM);
			});
		}
		#endregion //Table Configuration

		#region Internal

		internal static TableDefinition initTableDef()
		{
			// Only imagelabel takes a size argument, 150, the width of its Char column; the
			// Property strings must track the private field names.
			ColumnDefinition[] colsgireportnumitemnumgifindingnumgifindtypenumflagsimagelabelseqnum = new ColumnDefinition[]
			{
				new ColumnDefinition("gireportnum", DataType.Integer){Property="_gireportnum", IsPrimary=(false), IsIdentity=(false), MaxNumKey=(0)},
				new ColumnDefinition("itemnum", DataType.Integer){Property="_itemnum", IsPrimary=(false), IsIdentity=(false), MaxNumKey=(0)},
				new ColumnDefinition("gifindingnum", DataType.Integer){Property="_gifindingnum", IsPrimary=(false), IsIdentity=(false), MaxNumKey=(0)},
				new ColumnDefinition("gifindtypenum", DataType.Integer){Property="_gifindtypenum", IsPrimary=(false), IsIdentity=(false), MaxNumKey=(0)},
				new ColumnDefinition("flags", DataType.Integer){Property="_flags", IsPrimary=(false), IsIdentity=(false), MaxNumKey=(0)},
				new ColumnDefinition("imagelabel", DataType.Char, (long)(150)){Property="_imagelabel", IsPrimary=(false), IsIdentity=(false), MaxNumKey=(0)},
				new ColumnDefinition("seqnum", DataType.Integer){Property="_seqnum", IsPrimary=(false), IsIdentity=(false), MaxNumKey=(0)}
			};

			// Only element 0, gireportnum, is indexed; itemnum, seqnum and the rest have no index
			// here.
			IndexDefinition[] idxgireportnumitemnumgifindingnumgifindtypenumflagsimagelabelseqnum = new IndexDefinition[]
			{
				new IndexDefinition("girptxitemdata1", new ColumnDefinition[] { colsgireportnumitemnumgifindingnumgifindtypenumflagsimagelabelseqnum[0] }, DbSpace.DataDSpace)
			};

			// The type argument links the definition back to this class for the mapper; the other
			// strings are passed as they stand.
			return new TableDefinition("girptxitemdata", colsgireportnumitemnumgifindingnumgifindtypenumflagsimagelabelseqnum, idxgireportnumitemnumgifindingnumgifindtypenumflagsimagelabelseqnum, DbSpace.DataDSpace, typeof(@girptxitemdata), "dranerel");
		} 
		#endregion //Internal
		/// <summary>
		/// No body; no column here has a nonzero MaxNumKey or IsIdentity set.
		/// </summary>
		public override void SetMaxnumKey(string dataSourceName)
		{
		}
		/// <summary>
		/// Fixed at false for every instance; nothing here switches it.
		/// </summary>
		public override bool UseNonStandardKeyGeneration
		{
			get
			{
				return false;
			}
		}
	}
}
