/*
 * Maps one row of the rmcolormap table to a serializable data object that holds an object type, an
 * object key, a text value and a colour. initTableDef builds the table definition once into a
 * static field, and the nested Columns class creates its column objects against it.
 * InitializeColumns binds each backing field to its column by reference. The property setters pass
 * each new value and its column name to setFieldIfDifferent.
 */
namespace FenteLor
{
	using System;
	using Meldanix.Data;




	/// <summary>
	/// Row mapping for the rmcolormap table, which maps an object type and key plus a value to a
	/// colour.
	/// </summary>
	[System.Serializable]
	public sealed class rmcolormap : DataObject
	{
		private long _rmobjecttype;
		private long _rmobjectkey;
		/// <summary>
		/// rmvalue starts from the shared default string, so it is never null on a new instance.
		/// </summary>
		private string _rmvalue = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		private long _rmcolor;


		public static class Columns
		{
			/// <summary>
			/// Reading rmcolormap._tableDef here runs the outer class's static initializer first,
			/// so these columns bind to the definition built by initTableDef.
			/// </summary>
			public static readonly IntegerColumn RMOBJECTTYPE = DatabaseColumn.Create<IntegerColumn>("rmobjecttype", rmcolormap._tableDef);
			public static readonly IntegerColumn RMOBJECTKEY = DatabaseColumn.Create<IntegerColumn>("rmobjectkey", rmcolormap._tableDef);
			public static readonly CharColumn RMVALUE = DatabaseColumn.Create<CharColumn>("rmvalue", rmcolormap._tableDef);
			public static readonly IntegerColumn RMCOLOR = DatabaseColumn.Create<IntegerColumn>("rmcolor", rmcolormap._tableDef);
			/// <summary>
			/// All groups the four columns in the same order as the table definition.
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[]{
				RMOBJECTTYPE,
				RMOBJECTKEY,
				RMVALUE,
				RMCOLOR
			});
		}
		public static class ColumnNames
		{
			/// <summary>
			/// These names must match the strings given to DatabaseColumn.Create, the setters and
			/// initTableDef, or lookups by name will not line up.
			/// </summary>
			public const string RMOBJECTTYPE = "rmobjecttype";
			public const string RMOBJECTKEY = "rmobjectkey";
			public const string RMVALUE = "rmvalue";
			public const string RMCOLOR = "rmcolor";
		}

		[NonSerialized]
		private static TableDefinition _tableDef = initTableDef();


		protected internal override TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}

		public long rmobjecttype
		{
			get
			{
				return _rmobjecttype;
			}
			set
			{
				// Each setter passes its field by reference, together with its column name, to
				// setFieldIfDifferent.
				setFieldIfDifferent(ref _rmobjecttype, value, "rmobjecttype");
			}
		}
		public long rmobjectkey
		{
			get
			{
				return _rmobjectkey;
			}
			set
			{
				setFieldIfDifferent(ref _rmobjectkey, value, "rmobjectkey");
			}
		}
		public string rmvalue
		{
			get
			{
				return _rmvalue;
			}
			set
			{
				setFieldIfDifferent(ref _rmvalue, value, "rmvalue");
			}
		}
		public long rmcolor
		{
			get
			{
				return _rmcolor;
			}
			set
			{
				setFieldIfDifferent(ref _rmcolor, value, "rmcolor");
			}
		}

		private static string _tableName = null;
		public static string TableName
		{
			get
			{
				// Filled on first read with the class name, which gives "rmcolormap", the same
				// name initTableDef uses.
				if (_tableName == null)
					_tableName = typeof(rmcolormap).Name;

				return _tableName;
			}
		}


		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			// The mapper gets the backing fields by reference, so any values it writes skip the
			// property setters.
			builder.SetMapAction(delegate(IDataObjectMapper objectMapper)
			{
				objectMapper.MapColumn(ref _rmobjecttype, Columns.RMOBJECTTYPE);
				objectMapper.MapColumn(ref _rmobjectkey, Columns.RMOBJECTKEY);
				objectMapper.MapColumn(ref _rmvalue, Columns.RMVALUE);
				objectMapper.MapColumn(ref _rmcolor, Columns.RMCOLOR);
			});
		}
		/// <summary>
		/// Left empty: no column here is primary or identity, and each has MaxNumKey 0.
		/// </summary>
		public override void SetMaxnumKey(string dataSourceName)
		{
		}
		public override bool UseNonStandardKeyGeneration
		{
			get
			{

				return true;
			}
		}

		internal static TableDefinition initTableDef()
		{
			ColumnDefinition[] c = new ColumnDefinition[]{
				new ColumnDefinition("rmobjecttype", DataType.INTEGER)
				{
					Property="_rmobjecttype",
					IsPrimary=false,
					IsIdentity=false,
					MaxNumKey=0
				},
				new ColumnDefinition("rmobjectkey", DataType.INTEGER)
				{
					Property="_rmobjectkey",
					IsPrimary=false,
					IsIdentity=false,
					MaxNumKey=0
				},
				new ColumnDefinition("rmvalue", DataType.CHAR, 255)
				{
					Property="_rmvalue",
					IsPrimary=false,
					IsIdentity=false,
					MaxNumKey=0
				},
				new ColumnDefinition("rmcolor", DataType.INTEGER)
				{
					Property="_rmcolor",
					IsPrimary=false,
					IsIdentity=false,
					MaxNumKey=0
				}
			};

			// The index picks c[0] and c[1], rmobjecttype and rmobjectkey, by position, so
			// reordering the array above changes which columns are indexed.
			IndexDefinition[] i = new IndexDefinition[]{
				new IndexDefinition("rmcolormap1",new ColumnDefinition[]{c[0],c[1]},DbSpace.USER)
			};

			return new TableDefinition("rmcolormap", c, i, DbSpace.USER, typeof(rmcolormap), "dranerel");
		}



	}

}
