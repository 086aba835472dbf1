using Meldanix.Data;
using System;
namespace FenteLor
{
	/// <summary>
	/// Maps one row of foldertypedefkw, holding a default keyword value for a keyword type within a
	/// folder type. Unchanged assignments are not tracked as changes.
	/// </summary>
	[Serializable]
	public sealed class foldertypedefkw : Meldanix.Data.DataObject 
	{
			
		private long _foldertypenum;
		private long _keytypenum;
		private string _defaultkeywordvalue = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		private long _flags;
		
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
		/// keytypenum Property
		/// </summary>
		public long keytypenum
		{
			get
			{
				return _keytypenum;
			}
			set
			{
				setFieldIfDifferent(ref _keytypenum, value, ColumnNames.KEYTYPENUM);
			}
		} // public long keytypenum

		/// <summary>
		/// defaultkeywordvalue Property
		/// Max Length of 250 Bytes
		/// </summary>
		public string defaultkeywordvalue
		{
			get
			{
				return _defaultkeywordvalue;
			}
			set
			{
				setFieldIfDifferent(ref _defaultkeywordvalue, value, ColumnNames.DEFAULTKEYWORDVALUE);
			}
		} // public string defaultkeywordvalue

		/// <summary>
		/// flags Property
		/// </summary>
		public long flags
		{
			get
			{
				return _flags;
			}
			set
			{
				setFieldIfDifferent(ref _flags, value, ColumnNames.FLAGS);
			}
		} // public long flags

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
					_tableName = typeof(FenteLor.foldertypedefkw).Name;
					
				return _tableName;
			}
		}

		public foldertypedefkw():base()
		{
		}
		
		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{ 
			builder.SetMapAction((objectMapper) => { 
				objectMapper.MapColumn(ref _foldertypenum, Columns.FOLDERTYPENUM);
				objectMapper.MapColumn(ref _keytypenum, Columns.KEYTYPENUM);
				objectMapper.MapColumn(ref _defaultkeywordvalue, Columns.DEFAULTKEYWORDVALUE);
				objectMapper.MapColumn(ref _flags, Columns.FLAGS);
				});
		} // protected override void InitializeColumns(DatabaseColumnBuilder builder)
		
		/// <summary>
		/// Left empty because no column here draws from a key counter; callers must set
		/// foldertypenum and keytypenum themselves.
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
			// The primary key spans foldertypenum, keytypenum and defaultkeywordvalue, so the same
			// keyword type may hold several default values for one folder type, but not the same
			// value twice.
			var columns = new Meldanix.Data.ColumnDefinition[4] {
				new Meldanix.Data.ColumnDefinition ( "foldertypenum", Meldanix.Data.DataType.Integer ) { Property = "_foldertypenum", IsPrimary = true, IsIdentity = false, MaxNumKey = 0 },
				new Meldanix.Data.ColumnDefinition ( "keytypenum", Meldanix.Data.DataType.Integer ) { Property = "_keytypenum", IsPrimary = true, IsIdentity = false, MaxNumKey = 0 },
				new Meldanix.Data.ColumnDefinition ( "defaultkeywordvalue", Meldanix.Data.DataType.Char, 250 ) { Property = "_defaultkeywordvalue", IsPrimary = true, IsIdentity = false, MaxNumKey = 0 },
				new Meldanix.Data.ColumnDefinition ( "flags", Meldanix.Data.DataType.Integer ) { Property = "_flags", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
			};
			// The only index covers positions 0 and 1, foldertypenum and keytypenum, and not the
			// value column that is also part of the key.
			var indexes = new Meldanix.Data.IndexDefinition[1] {
				new Meldanix.Data.IndexDefinition("foldertypedefkw1", new[] { columns[0], columns[1] }, Meldanix.Data.DbSpace.Configuration) ,
			};
			return new Meldanix.Data.TableDefinition("foldertypedefkw", columns , indexes , Meldanix.Data.DbSpace.Configuration, typeof(FenteLor.foldertypedefkw), "dranerel");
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
			/// Column object for keytypenum
			/// </summary>
			public static readonly Meldanix.Data.IntegerColumn KEYTYPENUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("keytypenum", _tableDef);
			/// <summary>
			/// Column object for defaultkeywordvalue
			/// </summary>
			public static readonly Meldanix.Data.CharColumn DEFAULTKEYWORDVALUE = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("defaultkeywordvalue", _tableDef);
			/// <summary>
			/// Column object for flags
			/// </summary>
			public static readonly Meldanix.Data.IntegerColumn FLAGS = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("flags", _tableDef);
			/// <summary>
			/// Column object for All
			/// </summary>
			public static readonly Meldanix.Data.AllColumns All = Meldanix.Data.DatabaseColumn.Create(new Meldanix.Data.DatabaseColumn[] {
				FOLDERTYPENUM,
				KEYTYPENUM,
				DEFAULTKEYWORDVALUE,
				FLAGS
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
			/// ColumnName object for keytypenum
			/// </summary>
			public const string KEYTYPENUM = "keytypenum";
			/// <summary>
			/// ColumnName object for defaultkeywordvalue
			/// </summary>
			public const string DEFAULTKEYWORDVALUE = "defaultkeywordvalue";
			/// <summary>
			/// ColumnName object for flags
			/// </summary>
			public const string FLAGS = "flags";
		} // public static class ColumnNames
	}
} // namespace FenteLor
