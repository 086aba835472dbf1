/*
 * Maps rows of the girptximpressiontype table to objects holding gireportnum, giimpresstypenum and
 * flags, each a 64-bit integer. One TableDefinition, built by initTableDef in a static
 * initializer, backs the typed columns, GetTableDefinition and the field mapping. Setters hand
 * each change to setFieldIfDifferent with the matching ColumnNames constant, while the mapper
 * reaches the private fields by reference. The lone index is on gireportnum, and no column is a
 * key or identity.
 */
using System;

using Meldanix.Data;
using Meldanix.Types;
using Meldanix.Logging;

namespace FenteLor
{
	[Serializable()]
	public sealed class @girptximpressiontype : DataObject
	{
		public static class Columns
		{
			/// <summary>
			/// These initializers depend on _tableDef; touching it from this nested class triggers
			/// the outer class's static initializer first.
			/// </summary>
			public static readonly IntegerColumn GIREPORTNUM = DatabaseColumn.Create<IntegerColumn>("gireportnum", _tableDef);
			public static readonly IntegerColumn GIIMPRESSTYPENUM = DatabaseColumn.Create<IntegerColumn>("giimpresstypenum", _tableDef);
			public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
			
			public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] {
			GIREPORTNUM, 
			GIIMPRESSTYPENUM, 
			FLAGS});
		}

		public static class ColumnNames
		{
			public const string GIREPORTNUM = "gireportnum";
			public const string GIIMPRESSTYPENUM = "giimpresstypenum";
			public const string FLAGS = "flags";
		}
		#region General
		
		/// <summary>
		/// Returns the one static instance, so every object of this class gets the same reference.
		/// </summary>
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

		private Int64 _giimpresstypenum;
		public Int64 giimpresstypenum
		{
			get { return _giimpresstypenum; }
			set
			{
				// Each setter pairs its own field with its own column name constant; here
				// giimpresstypenum goes with GIIMPRESSTYPENUM.
				setFieldIfDifferent(ref _giimpresstypenum, value, ColumnNames.GIIMPRESSTYPENUM);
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
					_tableName = typeof(@girptximpressiontype).Name;
				}
		
				return _tableName; 
			}
		}

		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			// Binding by ref lets the mapper fill the fields without calling the setters, so
			// loading a row does not pass through setFieldIfDifferent.
			builder.SetMapAction((objectMapper)=>
			{
				objectMapper.MapColumn(ref _gireportnum, Columns.GIREPORTNUM);
				objectMapper.MapColumn(ref _giimpresstypenum, Columns.GIIMPRESSTYPENUM);
				objectMapper.MapColumn(ref _flags, Columns.FLAGS);
			});
		}
		#endregion //Table Configuration

		#region Internal

		internal static TableDefinition initTableDef()
		{
			// Property holds the backing field's name as text, so renaming _giimpresstypenum means
			// updating this string too.
			ColumnDefinition[] colsgireportnumgiimpresstypenumflags = new ColumnDefinition[]
			{
				new ColumnDefinition("gireportnum", DataType.Integer){Property="_gireportnum", IsPrimary=(false), IsIdentity=(false), MaxNumKey=(0)},
				new ColumnDefinition("giimpresstypenum", DataType.Integer){Property="_giimpresstypenum", IsPrimary=(false), IsIdentity=(false), MaxNumKey=(0)},
				new ColumnDefinition("flags", DataType.Integer){Property="_flags", IsPrimary=(false), IsIdentity=(false), MaxNumKey=(0)}
			};

			// Index girptximpressiontype1 covers element 0, gireportnum, and nothing else.
			IndexDefinition[] idxgireportnumgiimpresstypenumflags = new IndexDefinition[]
			{
				new IndexDefinition("girptximpressiontype1", new ColumnDefinition[] { colsgireportnumgiimpresstypenumflags[0] }, DbSpace.DataDSpace)
			};

			return new TableDefinition("girptximpressiontype", colsgireportnumgiimpresstypenumflags, idxgireportnumgiimpresstypenumflags, DbSpace.DataDSpace, typeof(@girptximpressiontype), "dranerel");
		} 
		#endregion //Internal
		/// <summary>
		/// Left empty; every column here has MaxNumKey 0 and IsIdentity false.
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
