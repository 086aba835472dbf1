/*
 * Describes the extdfcydata table and binds one row of it to an object. initTableDef builds the
 * static table definition once, and the Columns class creates typed column handles from that
 * definition. InitializeColumns registers a map action that links each private field to its column
 * by reference. Property getters return the field directly, and setters pass every change to
 * setFieldIfDifferent along with the column name. No column is primary and SetMaxnumKey is empty,
 * so the object never assigns itself a key; the only index is a non-unique one on dfcynum.
 */
using System;

namespace FenteLor
{
	/// Auto generated class for table extdfcydata

	[Serializable]
	public sealed class extdfcydata : Meldanix.Data.DataObject
	{
		/// <summary>
		/// Created by initTableDef during static initialization and shared by every instance;
		/// GetTableDefinition returns it, and the Columns class reads it when building its column
		/// handles.
		/// </summary>
		[NonSerialized]
		private static Meldanix.Data.TableDefinition _tableDef = initTableDef();

		protected internal override Meldanix.Data.TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}

		/// <summary>
		/// Every field starts at a shared default constant rather than the type's zero or null;
		/// extdfcydoctype compares its key against this same number constant to tell whether the
		/// key has been set.
		/// </summary>
		private long _dfcynum = FenteLor.Common.Default.ONBASE_DEFAULT_NUMBER;

		public long dfcynum
		{
			get
			{
				 return _dfcynum; 
			}
			set
			{
				 // The third argument is the column name, which matches the name given in
				 // initTableDef and ColumnNames.
				 setFieldIfDifferent(ref _dfcynum, value, "dfcynum"); 
			}
		}

		private string _extdfcyid = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;

		public string extdfcyid
		{
			get
			{
				 return _extdfcyid; 
			}
			set
			{
				 setFieldIfDifferent(ref _extdfcyid, value, "extdfcyid"); 
			}
		}

		private string _dfcyobjectname = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;

		public string dfcyobjectname
		{
			get
			{
				 return _dfcyobjectname; 
			}
			set
			{
				 setFieldIfDifferent(ref _dfcyobjectname, value, "dfcyobjectname"); 
			}
		}

		private string _dfcyobjectid = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;

		public string dfcyobjectid
		{
			get
			{
				 return _dfcyobjectid; 
			}
			set
			{
				 setFieldIfDifferent(ref _dfcyobjectid, value, "dfcyobjectid"); 
			}
		}

		private long _extdfcytype = FenteLor.Common.Default.ONBASE_DEFAULT_NUMBER;

		public long extdfcytype
		{
			get
			{
				 return _extdfcytype; 
			}
			set
			{
				 setFieldIfDifferent(ref _extdfcytype, value, "extdfcytype"); 
			}
		}

		private string _extdfcydesc = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;

		public string extdfcydesc
		{
			get
			{
				 return _extdfcydesc; 
			}
			set
			{
				 setFieldIfDifferent(ref _extdfcydesc, value, "extdfcydesc"); 
			}
		}

		private string _extdfcystatus = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;

		public string extdfcystatus
		{
			get
			{
				 return _extdfcystatus; 
			}
			set
			{
				 setFieldIfDifferent(ref _extdfcystatus, value, "extdfcystatus"); 
			}
		}

		private long _status = FenteLor.Common.Default.ONBASE_DEFAULT_NUMBER;

		public long status
		{
			get
			{
				 return _status; 
			}
			set
			{
				 setFieldIfDifferent(ref _status, value, "status"); 
			}
		}


		public extdfcydata()
		{
		}

		private static string _tableName = null;

		/// <summary>  Gets the name of the table. </summary>
		public static string TableName
		{
			get
			{
				// Computed on first read from the type name, which gives "extdfcydata", the same
				// string passed to the TableDefinition below; renaming the class would change this
				// value but not the definition.
				if (_tableName == null)
				{
					_tableName = typeof(extdfcydata).Name;
				}
				return _tableName;
			}
		}

		protected override void InitializeColumns(Meldanix.Data.DatabaseColumnBuilder builder)
		{
			// The lambda captures this and passes each backing field by reference, so the mapper
			// reads and writes the fields directly without going through the setters; there is one
			// call per column, in the same order as the column array.
			builder.SetMapAction((Meldanix.Data.IDataObjectMapper objectMapper) =>
			{
				objectMapper.MapColumn(ref this._dfcynum, Columns.DFCYNUM);
				objectMapper.MapColumn(ref this._extdfcyid, Columns.EXTDFCYID);
				objectMapper.MapColumn(ref this._dfcyobjectname, Columns.DFCYOBJECTNAME);
				objectMapper.MapColumn(ref this._dfcyobjectid, Columns.DFCYOBJECTID);
				objectMapper.MapColumn(ref this._extdfcytype, Columns.EXTDFCYTYPE);
				objectMapper.MapColumn(ref this._extdfcydesc, Columns.EXTDFCYDESC);
				objectMapper.MapColumn(ref this._extdfcystatus, Columns.EXTDFCYSTATUS);
				objectMapper.MapColumn(ref this._status, Columns.STATUS);
			} );
		}

		/// <summary>
		/// Left empty: every column has MaxNumKey 0 and none is primary, so there is no key to
		/// generate for this table.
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

		internal static new Meldanix.Data.TableDefinition initTableDef()
		{
			// Each definition pairs a column name and type with the backing field name in
			// Property; Char columns also carry a maximum length, for example 100 for extdfcyid
			// and 200 for dfcyobjectname.
			Meldanix.Data.ColumnDefinition[] columns = new Meldanix.Data.ColumnDefinition[]
			{
				new Meldanix.Data.ColumnDefinition("dfcynum", Meldanix.Data.DataType.Number)
				{
					Property = "_dfcynum",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0,
				},
				new Meldanix.Data.ColumnDefinition("extdfcyid", Meldanix.Data.DataType.Char, 100)
				{
					Property = "_extdfcyid",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0,
				},
				new Meldanix.Data.ColumnDefinition("dfcyobjectname", Meldanix.Data.DataType.Char, 200)
				{
					Property = "_dfcyobjectname",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0,
				},
				new Meldanix.Data.ColumnDefinition("dfcyobjectid", Meldanix.Data.DataType.Char, 27)
				{
					Property = "_dfcyobjectid",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0,
				},
				new Meldanix.Data.ColumnDefinition("extdfcytype", Meldanix.Data.DataType.Number)
				{
					Property = "_extdfcytype",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0,
				},
				new Meldanix.Data.ColumnDefinition("extdfcydesc", Meldanix.Data.DataType.Char, 20)
				{
					Property = "_extdfcydesc",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0,
				},
				new Meldanix.Data.ColumnDefinition("extdfcystatus", Meldanix.Data.DataType.Char, 20)
				{
					Property = "_extdfcystatus",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0,
				},
				new Meldanix.Data.ColumnDefinition("status", Meldanix.Data.DataType.Number)
				{
					Property = "_status",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0,
				},
			};
			// The single index covers columns[0], which is dfcynum, and sets no IsUnique;
			// reordering the array above would move the index to another column without any error
			// here.
			Meldanix.Data.IndexDefinition[] indexes = new Meldanix.Data.IndexDefinition[]
			{
				new Meldanix.Data.IndexDefinition("extdfcydata1", new Meldanix.Data.ColumnDefinition[]{columns[0]}, Meldanix.Data.DbSpace.DATA),
			};
			return new Meldanix.Data.TableDefinition("extdfcydata", columns, indexes, Meldanix.Data.DbSpace.DATA, typeof(extdfcydata), "dranerel");
		}

		/// Contains definitions for columns on the table 'extdfcydata'</summary>
		public static class Columns
		{
			/// <summary>
			/// Each handle is resolved by name against _tableDef, so its string has to match a
			/// ColumnDefinition name in initTableDef.
			/// </summary>
			public static readonly Meldanix.Data.IntegerColumn DFCYNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("dfcynum", extdfcydata._tableDef);

			public static readonly Meldanix.Data.CharColumn EXTDFCYID = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("extdfcyid", extdfcydata._tableDef);

			public static readonly Meldanix.Data.CharColumn DFCYOBJECTNAME = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("dfcyobjectname", extdfcydata._tableDef);

			public static readonly Meldanix.Data.CharColumn DFCYOBJECTID = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("dfcyobjectid", extdfcydata._tableDef);

			public static readonly Meldanix.Data.IntegerColumn EXTDFCYTYPE = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("extdfcytype", extdfcydata._tableDef);

			public static readonly Meldanix.Data.CharColumn EXTDFCYDESC = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("extdfcydesc", extdfcydata._tableDef);

			public static readonly Meldanix.Data.CharColumn EXTDFCYSTATUS = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("extdfcystatus", extdfcydata._tableDef);

			public static readonly Meldanix.Data.IntegerColumn STATUS = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("status", extdfcydata._tableDef);

			/// <summary>
			/// Static readonly fields initialize in text order, so All has to stay below the eight
			/// fields it lists, or it would collect null entries.
			/// </summary>
			public static readonly Meldanix.Data.AllColumns All = Meldanix.Data.DatabaseColumn.Create(new Meldanix.Data.DatabaseColumn[]
			{
				extdfcydata.Columns.DFCYNUM,
				extdfcydata.Columns.EXTDFCYID,
				extdfcydata.Columns.DFCYOBJECTNAME,
				extdfcydata.Columns.DFCYOBJECTID,
				extdfcydata.Columns.EXTDFCYTYPE,
				extdfcydata.Columns.EXTDFCYDESC,
				extdfcydata.Columns.EXTDFCYSTATUS,
				extdfcydata.Columns.STATUS});
		}

		/// Contains string constants for the columns. </summary>
		public static class ColumnNames
		{
			/// <summary>
			/// These literals repeat the names in initTableDef rather than being derived from them,
			/// so a column rename has to be made in both places.
			/// </summary>
			public const string DFCYNUM = "dfcynum";

			public const string EXTDFCYID = "extdfcyid";

			public const string DFCYOBJECTNAME = "dfcyobjectname";

			public const string DFCYOBJECTID = "dfcyobjectid";

			public const string EXTDFCYTYPE = "extdfcytype";

			public const string EXTDFCYDESC = "extdfcydesc";

			public const string EXTDFCYSTATUS = "extdfcystatus";

			public const string STATUS = "status";
		}
	}
}
