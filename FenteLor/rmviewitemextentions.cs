/*
 * Declares three stored record types, each a DataObject over one table whose columns are all
 * Integer and whose first column is the primary key and the only column of a unique index. Each
 * class builds its TableDefinition once in a static initializer. The nested Columns class then
 * creates typed column handles bound to that definition, and InitializeColumns ties those handles
 * to the private fields by reference. Public properties send every write through
 * setFieldIfDifferent with the column name. All three carry viewitemid and flags columns and share
 * the same layout, so a change to the pattern in one usually belongs in all three.
 */
using System;
using System.Collections.Generic;
using Meldanix.ADCU;
using Meldanix.Data;


namespace FenteLor
{

		/// <summary>
		/// Row of the rmviewitemlabel table: a label key, the view item it belongs to, and a flags
		/// value, all stored as Integer columns and held here as long.
		/// </summary>
		[Serializable]
		public sealed class rmviewitemlabel : DataObject
		{
		private long _viewitemlabelid;
		private long _viewitemid;
		private long _flags;
		/// <summary>
		/// Built by initTableDef during static initialization, before any instance or the Columns
		/// class can use it; every instance returns this same definition.
		/// </summary>
		[NonSerialized]
		private static TableDefinition _tableDef = initTableDef();
			
		protected internal override TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}
		
		/// <summary>
		/// Column handles for queries. Each Create call reads rmviewitemlabel._tableDef, which
		/// forces the outer class's static initializer to run first, so the definition is already
		/// built here. All lists the columns in table order.
		/// </summary>
		public static class Columns
		{
			public static readonly IntegerColumn VIEWITEMLABELID = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("viewitemlabelid", rmviewitemlabel._tableDef);
			public static readonly IntegerColumn VIEWITEMID = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("viewitemid", rmviewitemlabel._tableDef);
			public static readonly IntegerColumn FLAGS = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("flags", rmviewitemlabel._tableDef);
			public static readonly AllColumns All = DatabaseColumn.Create((IEnumerable<DatabaseColumn>)new DatabaseColumn[] {
				VIEWITEMLABELID, 
				VIEWITEMID, 
				FLAGS				});
		}

		/// <summary>
		/// The same names as compile-time constants, usable where a constant expression is
		/// required, such as attribute arguments or switch labels.
		/// </summary>
		public static class ColumnNames
		{
			public const string VIEWITEMLABELID = "viewitemlabelid";
			public const string VIEWITEMID = "viewitemid";
			public const string FLAGS = "flags";
		}

		public long viewitemlabelid
		{ 
			get { return _viewitemlabelid; }
			// Goes through setFieldIfDifferent with the column name instead of assigning directly;
			// the name passed matches ColumnNames.VIEWITEMLABELID.
			set { this.setFieldIfDifferent(ref _viewitemlabelid, value, "viewitemlabelid"); }
		}
		public long viewitemid
		{ 
			get { return _viewitemid; }
			set { this.setFieldIfDifferent(ref _viewitemid, value, "viewitemid"); }
		}
		public long flags
		{ 
			get { return _flags; }
			set { this.setFieldIfDifferent(ref _flags, value, "flags"); }
		}
		/// <summary>
		/// Cached on first read. typeof(rmviewitemlabel).Name gives "rmviewitemlabel", which equals
		/// the table name passed to TableDefinition in initTableDef; renaming the class would make
		/// the two differ. The null check takes no lock, so concurrent first reads may each assign,
		/// always the same string.
		/// </summary>
		private static string _tableName;
		public static string TableName 
		{
			get 
			{
				if ( _tableName== null)
				{
					_tableName = typeof(rmviewitemlabel).Name;
				}
				return _tableName;
			}
		}

		/// <summary>
		/// Registers a delegate instead of mapping now; when the mapper runs it, each field is
		/// passed by ref so the mapper can work on the field itself for the matching column. The
		/// order follows Columns.All.
		/// </summary>
		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			builder.SetMapAction(delegate(IDataObjectMapper objectMapper) 
			{
			 	objectMapper.MapColumn(ref this._viewitemlabelid, Columns.VIEWITEMLABELID);
			 	objectMapper.MapColumn(ref this._viewitemid, Columns.VIEWITEMID);
			 	objectMapper.MapColumn(ref this._flags, Columns.FLAGS);
			});
		}
		/// <summary>
		/// Empty override: calling it changes nothing for this type.
		/// </summary>
		public override void SetMaxnumKey(string dataSourceName)
		{
	}
		/// <summary>
		/// Returns true for every instance, whatever the data source; no column in initTableDef is
		/// marked IsIdentity and each has MaxNumKey 0.
		/// </summary>
		public override bool UseNonStandardKeyGeneration
		{
			get { return true; }
		}

		/// <summary>
		/// Each Property string names the private field that holds the column, so renaming a field
		/// means updating its string here. Array order matters below: cols[0] is the key column the
		/// index is built on.
		/// </summary>
		internal static TableDefinition initTableDef()
		{
			ColumnDefinition[] cols = {
			new ColumnDefinition("viewitemlabelid",		Meldanix.Data.DataType.Integer)
				{ 		Property = "_viewitemlabelid",
				IsPrimary = true,
				IsIdentity = false,
				MaxNumKey = 0},
				new ColumnDefinition("viewitemid",		Meldanix.Data.DataType.Integer)
				{ 		Property = "_viewitemid",
				IsPrimary = false,
				IsIdentity = false,
				MaxNumKey = 0},
				new ColumnDefinition("flags",		Meldanix.Data.DataType.Integer)
				{ 		Property = "_flags",
				IsPrimary = false,
				IsIdentity = false,
				MaxNumKey = 0}
			};
			
			// One unique index, named after the table with the suffix 1, over the primary key
			// column viewitemlabelid alone.
			IndexDefinition[] indexes = {
								new IndexDefinition("rmviewitemlabel1",
					new ColumnDefinition[] { cols[0],  }, DbSpace.Data)
								{
				IsUnique = true},
			};

			return new Meldanix.Data.TableDefinition("rmviewitemlabel",
				cols, indexes, DbSpace.Data, typeof(rmviewitemlabel), "dranerel");
		}
    }
    
		/// <summary>
		/// Row of rmviewitemrellist: its own key, the owning view item, plus filterid, viewastype
		/// and flags, all Integer columns held as long. Uses the same static definition, column
		/// handles and map delegate as rmviewitemlabel.
		/// </summary>
		[Serializable]
		public sealed class rmviewitemrellist : DataObject
		{
		private long _viewitemrellistid;
		private long _viewitemid;
		private long _filterid;
		private long _viewastype;
		private long _flags;
		[NonSerialized]
		private static TableDefinition _tableDef = initTableDef();
			
		protected internal override TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}
		
		public static class Columns
		{
			public static readonly IntegerColumn VIEWITEMRELLISTID = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("viewitemrellistid", rmviewitemrellist._tableDef);
			public static readonly IntegerColumn VIEWITEMID = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("viewitemid", rmviewitemrellist._tableDef);
			public static readonly IntegerColumn FILTERID = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("filterid", rmviewitemrellist._tableDef);
			public static readonly IntegerColumn VIEWASTYPE = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("viewastype", rmviewitemrellist._tableDef);
			public static readonly IntegerColumn FLAGS = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("flags", rmviewitemrellist._tableDef);
			/// <summary>
			/// Five entries, in the same order as the fields, the map delegate and the
			/// ColumnDefinition array.
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create((IEnumerable<DatabaseColumn>)new DatabaseColumn[] {
				VIEWITEMRELLISTID, 
				VIEWITEMID, 
				FILTERID, 
				VIEWASTYPE, 
				FLAGS				});
		}

		public static class ColumnNames
		{
			public const string VIEWITEMRELLISTID = "viewitemrellistid";
			public const string VIEWITEMID = "viewitemid";
			public const string FILTERID = "filterid";
			public const string VIEWASTYPE = "viewastype";
			public const string FLAGS = "flags";
		}

		public long viewitemrellistid
		{ 
			get { return _viewitemrellistid; }
			set { this.setFieldIfDifferent(ref _viewitemrellistid, value, "viewitemrellistid"); }
		}
		public long viewitemid
		{ 
			get { return _viewitemid; }
			set { this.setFieldIfDifferent(ref _viewitemid, value, "viewitemid"); }
		}
		public long filterid
		{ 
			get { return _filterid; }
			set { this.setFieldIfDifferent(ref _filterid, value, "filterid"); }
		}
		public long viewastype
		{ 
			get { return _viewastype; }
			set { this.setFieldIfDifferent(ref _viewastype, value, "viewastype"); }
		}
		public long flags
		{ 
			get { return _flags; }
			set { this.setFieldIfDifferent(ref _flags, value, "flags"); }
		}
		private static string _tableName;
		public static string TableName 
		{
			get 
			{
				if ( _tableName== null)
				{
					// Yields "rmviewitemrellist", matching the literal passed to TableDefinition
					// below.
					_tableName = typeof(rmviewitemrellist).Name;
				}
				return _tableName;
			}
		}

		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			// Five MapColumn calls, one per field. A new column needs a field, a Columns handle, a
			// ColumnNames constant, a ColumnDefinition and a line here.
			builder.SetMapAction(delegate(IDataObjectMapper objectMapper) 
			{
			 	objectMapper.MapColumn(ref this._viewitemrellistid, Columns.VIEWITEMRELLISTID);
			 	objectMapper.MapColumn(ref this._viewitemid, Columns.VIEWITEMID);
			 	objectMapper.MapColumn(ref this._filterid, Columns.FILTERID);
			 	objectMapper.MapColumn(ref this._viewastype, Columns.VIEWASTYPE);
			 	objectMapper.MapColumn(ref this._flags, Columns.FLAGS);
			});
		}
		public override void SetMaxnumKey(string dataSourceName)
		{
	}
		/// <summary>
		/// As in the other types, true for every instance.
		/// </summary>
		public override bool UseNonStandardKeyGeneration
		{
			get { return true; }
		}

		internal static TableDefinition initTableDef()
		{
			ColumnDefinition[] cols = {
			new ColumnDefinition("viewitemrellistid",		Meldanix.Data.DataType.Integer)
				{ 		Property = "_viewitemrellistid",
				IsPrimary = true,
				IsIdentity = false,
				MaxNumKey = 0},
				new ColumnDefinition("viewitemid",		Meldanix.Data.DataType.Integer)
				{ 		Property = "_viewitemid",
				IsPrimary = false,
				IsIdentity = false,
				MaxNumKey = 0},
				new ColumnDefinition("filterid",		Meldanix.Data.DataType.Integer)
				{ 		Property = "_filterid",
				IsPrimary = false,
				IsIdentity = false,
				MaxNumKey = 0},
				new ColumnDefinition("viewastype",		Meldanix.Data.DataType.Integer)
				{ 		Property = "_viewastype",
				IsPrimary = false,
				IsIdentity = false,
				MaxNumKey = 0},
				new ColumnDefinition("flags",		Meldanix.Data.DataType.Integer)
				{ 		Property = "_flags",
				IsPrimary = false,
				IsIdentity = false,
				MaxNumKey = 0}
			};
			
			// Unique index rmviewitemrellist1 over cols[0], which is viewitemrellistid; moving
			// that column out of the first slot would change what the index covers.
			IndexDefinition[] indexes = {
								new IndexDefinition("rmviewitemrellist1",
					new ColumnDefinition[] { cols[0],  }, DbSpace.Data)
								{
				IsUnique = true},
			};

			return new Meldanix.Data.TableDefinition("rmviewitemrellist",
				cols, indexes, DbSpace.Data, typeof(rmviewitemrellist), "dranerel");
		}
    }
    
		/// <summary>
		/// Row of rmviewitemsection: key viewitemsecid, owning viewitemid, sectiontype and flags.
		/// The key column and its field use the short name viewitemsecid, while the table and index
		/// use the full rmviewitemsection.
		/// </summary>
		[Serializable]
		public sealed class rmviewitemsection : DataObject
		{
		private long _viewitemsecid;
		private long _viewitemid;
		private long _sectiontype;
		private long _flags;
		[NonSerialized]
		private static TableDefinition _tableDef = initTableDef();
			
		protected internal override TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}
		
		public static class Columns
		{
			public static readonly IntegerColumn VIEWITEMSECID = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("viewitemsecid", rmviewitemsection._tableDef);
			public static readonly IntegerColumn VIEWITEMID = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("viewitemid", rmviewitemsection._tableDef);
			public static readonly IntegerColumn SECTIONTYPE = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("sectiontype", rmviewitemsection._tableDef);
			public static readonly IntegerColumn FLAGS = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("flags", rmviewitemsection._tableDef);
			public static readonly AllColumns All = DatabaseColumn.Create((IEnumerable<DatabaseColumn>)new DatabaseColumn[] {
				VIEWITEMSECID, 
				VIEWITEMID, 
				SECTIONTYPE, 
				FLAGS				});
		}

		public static class ColumnNames
		{
			public const string VIEWITEMSECID = "viewitemsecid";
			public const string VIEWITEMID = "viewitemid";
			public const string SECTIONTYPE = "sectiontype";
			public const string FLAGS = "flags";
		}

		public long viewitemsecid
		{ 
			get { return _viewitemsecid; }
			set { this.setFieldIfDifferent(ref _viewitemsecid, value, "viewitemsecid"); }
		}
		public long viewitemid
		{ 
			get { return _viewitemid; }
			set { this.setFieldIfDifferent(ref _viewitemid, value, "viewitemid"); }
		}
		public long sectiontype
		{ 
			get { return _sectiontype; }
			set { this.setFieldIfDifferent(ref _sectiontype, value, "sectiontype"); }
		}
		public long flags
		{ 
			get { return _flags; }
			set { this.setFieldIfDifferent(ref _flags, value, "flags"); }
		}
		private static string _tableName;
		public static string TableName 
		{
			get 
			{
				if ( _tableName== null)
				{
					// Gives "rmviewitemsection", the same string used as the table name in
					// initTableDef.
					_tableName = typeof(rmviewitemsection).Name;
				}
				return _tableName;
			}
		}

		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			// Four MapColumn calls; each ref binds a private field to the handle with the same
			// column name, so pairing a field with another column's handle would load that column
			// into the wrong field.
			builder.SetMapAction(delegate(IDataObjectMapper objectMapper) 
			{
			 	objectMapper.MapColumn(ref this._viewitemsecid, Columns.VIEWITEMSECID);
			 	objectMapper.MapColumn(ref this._viewitemid, Columns.VIEWITEMID);
			 	objectMapper.MapColumn(ref this._sectiontype, Columns.SECTIONTYPE);
			 	objectMapper.MapColumn(ref this._flags, Columns.FLAGS);
			});
		}
		/// <summary>
		/// Empty, as in the other two types.
		/// </summary>
		public override void SetMaxnumKey(string dataSourceName)
		{
	}
		public override bool UseNonStandardKeyGeneration
		{
			get { return true; }
		}

		internal static TableDefinition initTableDef()
		{
			ColumnDefinition[] cols = {
			new ColumnDefinition("viewitemsecid",		Meldanix.Data.DataType.Integer)
				{ 		Property = "_viewitemsecid",
				IsPrimary = true,
				IsIdentity = false,
				MaxNumKey = 0},
				new ColumnDefinition("viewitemid",		Meldanix.Data.DataType.Integer)
				{ 		Property = "_viewitemid",
				IsPrimary = false,
				IsIdentity = false,
				MaxNumKey = 0},
				new ColumnDefinition("sectiontype",		Meldanix.Data.DataType.Integer)
				{ 		Property = "_sectiontype",
				IsPrimary = false,
				IsIdentity = false,
				MaxNumKey = 0},
				new ColumnDefinition("flags",		Meldanix.Data.DataType.Integer)
				{ 		Property = "_flags",
				IsPrimary = false,
				IsIdentity = false,
				MaxNumKey = 0}
			};
			
			// Unique index rmviewitemsection1 over viewitemsecid only, placed in DbSpace.Data like
			// the table itself.
			IndexDefinition[] indexes = {
								new IndexDefinition("rmviewitemsection1",
					new ColumnDefinition[] { cols[0],  }, DbSpace.Data)
								{
				IsUnique = true},
			};

			// Table name, columns, indexes, space and CLR type go into one definition; the last
			// argument is passed through as given.
			return new Meldanix.Data.TableDefinition("rmviewitemsection",
				cols, indexes, DbSpace.Data, typeof(rmviewitemsection), "dranerel");
		}
    }
}
