/*
 * Maps rows of the girptxdiagram table to objects holding gireportnum, itemnum and flags as 64-bit
 * integers. The static initializer runs initTableDef once, and Columns, GetTableDefinition and the
 * mapping action all read that definition. Property setters route changes through
 * setFieldIfDifferent with a ColumnNames constant, while InitializeColumns binds the private
 * fields directly. Nothing here is primary or identity, and gireportnum carries the only index.
 */
using System;

using Meldanix.Data;
using Meldanix.Types;
using Meldanix.Logging;

namespace FenteLor
{
	[Serializable()]
	public sealed class @girptxdiagram : DataObject
	{
		public static class Columns
		{
			/// <summary>
			/// Creating these columns reads _tableDef, so the outer type's static fields are set up
			/// before any column here exists.
			/// </summary>
			public static readonly IntegerColumn GIREPORTNUM = DatabaseColumn.Create<IntegerColumn>("gireportnum", _tableDef);
			public static readonly IntegerColumn ITEMNUM = DatabaseColumn.Create<IntegerColumn>("itemnum", _tableDef);
			public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
			
			public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] {
			GIREPORTNUM, 
			ITEMNUM, 
			FLAGS});
		}

		public static class ColumnNames
		{
			/// <summary>
			/// Same literals as in Columns and initTableDef; keep the three in step.
			/// </summary>
			public const string GIREPORTNUM = "gireportnum";
			public const string ITEMNUM = "itemnum";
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

		private Int64 _itemnum;
		public Int64 itemnum
		{
			get { return _itemnum; }
			set
			{
				// Assigning the value itemnum already holds still calls setFieldIfDifferent; any
				// comparison happens inside that call.
				setFieldIfDifferent(ref _itemnum, value, ColumnNames.ITEMNUM);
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
					// Filled lazily with the class name, which excludes the @ and so matches the
					// table name string in initTableDef.
					_tableName = typeof(@girptxdiagram).Name;
				}
		
				return _tableName; 
			}
		}

		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			// Fields are bound by reference, so the mapper reads and writes them without going
			// through the property setters.
			builder.SetMapAction((objectMapper)=>
			{
				objectMapper.MapColumn(ref _gireportnum, Columns.GIREPORTNUM);
				objectMapper.MapColumn(ref _itemnum, Columns.ITEMNUM);
				objectMapper.MapColumn(ref _flags, Columns.FLAGS);
			});
		}
		#endregion //Table Configuration

		#region Internal

		internal static TableDefinition initTableDef()
		{
			ColumnDefinition[] colsgireportnumitemnumflags = new ColumnDefinition[]
			{
				new ColumnDefinition("gireportnum", DataType.Integer){Property="_gireportnum", IsPrimary=(false), IsIdentity=(false), MaxNumKey=(0)},
				new ColumnDefinition("itemnum", DataType.Integer){Property="_itemnum", IsPrimary=(false), IsIdentity=(false), MaxNumKey=(0)},
				new ColumnDefinition("flags", DataType.Integer){Property="_flags", IsPrimary=(false), IsIdentity=(false), MaxNumKey=(0)}
			};

			// Index girptxdiagram1 covers gireportnum only, chosen by array position 0.
			IndexDefinition[] idxgireportnumitemnumflags = new IndexDefinition[]
			{
				new IndexDefinition("girptxdiagram1", new ColumnDefinition[] { colsgireportnumitemnumflags[0] }, DbSpace.DataDSpace)
			};

			return new TableDefinition("girptxdiagram", colsgireportnumitemnumflags, idxgireportnumitemnumflags, DbSpace.DataDSpace, typeof(@girptxdiagram), "dranerel");
		} 
		#endregion //Internal
		/// <summary>
		/// Has no body; initTableDef gives every column MaxNumKey 0.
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
