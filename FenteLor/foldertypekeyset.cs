using Meldanix.Data;
using System;
namespace FenteLor
{
	/// <summary>
	/// Maps one row of foldertypekeyset, linking a folder type to a key set table. All three
	/// columns form the primary key, so a row is identified only by its full set of values.
	/// </summary>
	[Serializable]
	public sealed class foldertypekeyset : Meldanix.Data.DataObject 
	{
			
		private long _foldertypenum;
		private long _iskeytypegroup;
		private long _keysettablenum;
		
		/// <summary>
		/// Shared static table definition, kept out of serialized state.
		/// </summary>
		[NonSerialized]
		private static Meldanix.Data.TableDefinition _tableDef = initTableDef();

		protected internal override Meldanix.Data.TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}

		/// <summary>
		/// foldertypenum Property
		/// </summary>
		public long foldertypenum
		{
			get
			{
				return _foldertypenum;
			}
			set
			{
				setFieldIfDifferent(ref _foldertypenum, value, ColumnNames.FOLDERTYPENUM);
			}
		} // public long foldertypenum

		/// <summary>
		/// iskeytypegroup Property
		/// </summary>
		public long iskeytypegroup
		{
			get
			{
				return _iskeytypegroup;
			}
			set
			{
				setFieldIfDifferent(ref _iskeytypegroup, value, ColumnNames.ISKEYTYPEGROUP);
			}
		} // public long iskeytypegroup

		/// <summary>
		/// keysettablenum Property
		/// </summary>
		public long keysettablenum
		{
			get
			{
				return _keysettablenum;
			}
			set
			{
				setFieldIfDifferent(ref _keysettablenum, value, ColumnNames.KEYSETTABLENUM);
			}
		} // public long keysettablenum

		/// <summary>
		/// The table name in the database.
		/// </summary>
		private static string _tableName;
		
		/// <summary>
		/// Gets the table name, taken from the type name.
		/// </summary>
		public static string TableName
		{
			get
			{
				if(_tableName == null)
					_tableName = typeof(FenteLor.foldertypekeyset).Name;
					
				return _tableName;
			}
		}

		public foldertypekeyset():base()
		{
		}
		
		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{ 
			builder.SetMapAction((objectMapper) => { 
				objectMapper.MapColumn(ref _foldertypenum, Columns.FOLDERTYPENUM);
				objectMapper.MapColumn(ref _iskeytypegroup, Columns.ISKEYTYPEGROUP);
				objectMapper.MapColumn(ref _keysettablenum, Columns.KEYSETTABLENUM);
				});
		} // protected override void InitializeColumns(DatabaseColumnBuilder builder)
		
		/// <summary>
		/// Empty because no column uses a key counter; every value is supplied by the caller.
		/// </summary>
		public override void SetMaxnumKey(string dataSourceName)
		{
		} // public override void SetMaxnumKey(string dataSourceName)
		
		public override bool UseNonStandardKeyGeneration 
		{ 
			get { return false; } 
		}

		internal static Meldanix.Data.TableDefinition initTableDef()
		{
			// Every column is part of the primary key, so changing any property changes which row
			// the record refers to.
			var columns = new Meldanix.Data.ColumnDefinition[3] {
				new Meldanix.Data.ColumnDefinition ( "foldertypenum", Meldanix.Data.DataType.Integer ) { Property = "_foldertypenum", IsPrimary = true, IsIdentity = false, MaxNumKey = 0 },
				new Meldanix.Data.ColumnDefinition ( "iskeytypegroup", Meldanix.Data.DataType.Integer ) { Property = "_iskeytypegroup", IsPrimary = true, IsIdentity = false, MaxNumKey = 0 },
				new Meldanix.Data.ColumnDefinition ( "keysettablenum", Meldanix.Data.DataType.Integer ) { Property = "_keysettablenum", IsPrimary = true, IsIdentity = false, MaxNumKey = 0 },
			};
			// Index on foldertypenum alone, at position 0, for looking up every key set of one
			// folder type.
			var indexes = new Meldanix.Data.IndexDefinition[1] {
				new Meldanix.Data.IndexDefinition("foldertypekeyset1", new[] { columns[0] }, Meldanix.Data.DbSpace.Configuration) ,
			};
			return new Meldanix.Data.TableDefinition("foldertypekeyset", columns , indexes , Meldanix.Data.DbSpace.Configuration, typeof(FenteLor.foldertypekeyset), "dranerel");
		}
		/// <summary>
		/// Static helper class with strongly typed column names.
		/// </summary>
		public static class Columns {
			/// <summary>
			///  Column object for foldertypenum
			/// </summary>
			public static readonly Meldanix.Data.IntegerColumn FOLDERTYPENUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("foldertypenum", _tableDef);
			/// <summary>
			/// Column object for iskeytypegroup
			/// </summary>
			public static readonly Meldanix.Data.IntegerColumn ISKEYTYPEGROUP = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("iskeytypegroup", _tableDef);
			/// <summary>
			/// Column object for keysettablenum
			/// </summary>
			public static readonly Meldanix.Data.IntegerColumn KEYSETTABLENUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("keysettablenum", _tableDef);
			/// <summary>
			/// Column object for All
			/// </summary>
			public static readonly Meldanix.Data.AllColumns All = Meldanix.Data.DatabaseColumn.Create(new Meldanix.Data.DatabaseColumn[] {
				FOLDERTYPENUM,
				ISKEYTYPEGROUP,
				KEYSETTABLENUM
			});
		} // public static class Columns

		/// <summary>
		/// Static helper class with constants containing the column names.
		/// </summary>
		public static class ColumnNames {
			/// <summary>
			///  ColumnName object for foldertypenum
			/// </summary>
			public const string FOLDERTYPENUM = "foldertypenum";
			/// <summary>
			/// ColumnName object for iskeytypegroup
			/// </summary>
			public const string ISKEYTYPEGROUP = "iskeytypegroup";
			/// <summary>
			/// ColumnName object for keysettablenum
			/// </summary>
			public const string KEYSETTABLENUM = "keysettablenum";
		} // public static class ColumnNames
	}
} // namespace FenteLor
