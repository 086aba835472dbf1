/*
 * Maps rows of the girptxdiagnosis table to objects holding gireportnum, diagnum, seqnum and
 * flags, each a 64-bit integer. A static initializer runs initTableDef once, and the typed columns
 * in Columns, GetTableDefinition and the field mapping all share that one definition. Property
 * setters send each change to setFieldIfDifferent along with the matching ColumnNames constant.
 * InitializeColumns instead binds the private fields by reference. No column is primary or
 * identity, and the only index is on gireportnum.
 */
using System;

using Meldanix.Data;
using Meldanix.Types;
using Meldanix.Logging;

namespace FenteLor
{
	[Serializable()]
	public sealed class @girptxdiagnosis : DataObject
	{
		public static class Columns
		{
			/// <summary>
			/// Reading _tableDef here makes the outer class finish its static initialization first,
			/// so each column attaches to the definition that initTableDef built.
			/// </summary>
			public static readonly IntegerColumn GIREPORTNUM = DatabaseColumn.Create<IntegerColumn>("gireportnum", _tableDef);
			public static readonly IntegerColumn DIAGNUM = DatabaseColumn.Create<IntegerColumn>("diagnum", _tableDef);
			public static readonly IntegerColumn SEQNUM = DatabaseColumn.Create<IntegerColumn>("seqnum", _tableDef);
			public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
			
			public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] {
			GIREPORTNUM, 
			DIAGNUM, 
			SEQNUM, 
			FLAGS});
		}

		public static class ColumnNames
		{
			/// <summary>
			/// These literals repeat the names used in Columns and initTableDef, so renaming a
			/// column means editing all three places.
			/// </summary>
			public const string GIREPORTNUM = "gireportnum";
			public const string DIAGNUM = "diagnum";
			public const string SEQNUM = "seqnum";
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
				// The change goes through the base class together with the column name; assigning
				// _gireportnum directly would skip that call.
				setFieldIfDifferent(ref _gireportnum, value, ColumnNames.GIREPORTNUM);
			}
		}

		private Int64 _diagnum;
		public Int64 diagnum
		{
			get { return _diagnum; }
			set
			{
				setFieldIfDifferent(ref _diagnum, value, ColumnNames.DIAGNUM);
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

		/// <summary>
		/// Built once when the type initializes and shared by every instance and by Columns.
		/// </summary>
		[NonSerialized()]
		private static TableDefinition _tableDef = initTableDef();
		private static string _tableName;

		public static string TableName
		{
			get 
			{ 
				// Cached on first read; typeof(...).Name leaves out the @ prefix, so this yields
				// girptxdiagnosis, the same text initTableDef passes as the table name.
				if(_tableName == null)
				{
					_tableName = typeof(@girptxdiagnosis).Name;
				}
		
				return _tableName; 
			}
		}

		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			// The lambda captures this instance and binds each field by reference, in the same
			// order as Columns.All.
			builder.SetMapAction((objectMapper)=>
			{
				objectMapper.MapColumn(ref _gireportnum, Columns.GIREPORTNUM);
				objectMapper.MapColumn(ref _diagnum, Columns.DIAGNUM);
				objectMapper.MapColumn(ref _seqnum, Columns.SEQNUM);
				objectMapper.MapColumn(ref _flags, Columns.FLAGS);
			});
		}
		#endregion //Table Configuration

		#region Internal

		internal static TableDefinition initTableDef()
		{
			ColumnDefinition[] colsgireportnumdiagnumseqnumflags = new ColumnDefinition[]
			{
				new ColumnDefinition("gireportnum", DataType.Integer){Property="_gireportnum", IsPrimary=(false), IsIdentity=(false), MaxNumKey=(0)},
				new ColumnDefinition("diagnum", DataType.Integer){Property="_diagnum", IsPrimary=(false), IsIdentity=(false), MaxNumKey=(0)},
				new ColumnDefinition("seqnum", DataType.Integer){Property="_seqnum", IsPrimary=(false), IsIdentity=(false), MaxNumKey=(0)},
				new ColumnDefinition("flags", DataType.Integer){Property="_flags", IsPrimary=(false), IsIdentity=(false), MaxNumKey=(0)}
			};

			// The single index holds only element 0, gireportnum; reordering the array above would
			// move it to another column.
			IndexDefinition[] idxgireportnumdiagnumseqnumflags = new IndexDefinition[]
			{
				new IndexDefinition("girptxdiagnosis1", new ColumnDefinition[] { colsgireportnumdiagnumseqnumflags[0] }, DbSpace.DataDSpace)
			};

			return new TableDefinition("girptxdiagnosis", colsgireportnumdiagnumseqnumflags, idxgireportnumdiagnumseqnumflags, DbSpace.DataDSpace, typeof(@girptxdiagnosis), "dranerel");
		} 
		#endregion //Internal
		/// <summary>
		/// Empty body; no column in initTableDef has IsIdentity set or a MaxNumKey other than 0.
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
