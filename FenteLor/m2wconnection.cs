/*
 * Maps one five-column record of the m2wconnection table onto an object. A single static
 * TableDefinition is built by initTableDef when the type initializes. The nested Columns class
 * builds its column objects against that definition, and InitializeColumns binds each private
 * field to one of them. Property setters hand every change to setFieldIfDifferent along with the
 * column name. SetMaxnumKey assigns a generated key only while mwconnectionnum is still 0.
 */
using System;
using System.Collections.Generic;
using System.Security.Permissions;
using Meldanix.Data;
using FenteLor;

namespace FenteLor
{
	/// <summary>
	/// Represents the customer defined connection to Web server
	/// </summary>
	[Serializable()]
	public sealed class m2wconnection : DataObject
	{
		#region "Constructors"
		
		/// <summary>
		/// Built once when the type initializes and shared by every instance; the nested Columns
		/// class reads this same field, so all column objects point at one definition.
		/// </summary>
		[NonSerialized()]     
		private static TableDefinition _tableDef = initTableDef();
		
		protected internal override TableDefinition GetTableDefinition()
		{
				return _tableDef;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="m2wconnection" /> class.
		/// </summary>
		public m2wconnection()
			: base()
		{
		}
		#endregion
		
		#region "Properties"
		
		/// <summary>
		/// Long fields start at 0, and for _mwconnectionnum that 0 is the value SetMaxnumKey treats
		/// as having no key yet.
		/// </summary>
		private long _mwconnectionnum;
		private long _connectiontype;
		private string _connectionname = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		private string _connectstring = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		private long _mwapplicationnum;
		private static string _tableName;
		
		/// <summary>
		/// Key associated with the record / object.
		/// </summary>
		public long mwconnectionnum
		{
			get { return _mwconnectionnum; }
			// The column name passed here is its own literal, not ColumnNames.MWCONNECTIONNUM, so
			// renaming a column means editing every copy by hand.
			set { setFieldIfDifferent(ref _mwconnectionnum, value, "mwconnectionnum"); }
		}
		public long connectiontype
		{
			get { return _connectiontype; }
			set { setFieldIfDifferent(ref _connectiontype, value, "connectiontype"); }
		}
		public string connectionname
		{
			get { return _connectionname; }
			set { setFieldIfDifferent(ref _connectionname, value, "connectionname"); }
		}
		public string connectstring
		{
			get { return _connectstring; }
			set { setFieldIfDifferent(ref _connectstring, value, "connectstring"); }
		}
		/// <summary>
		/// data base reference
		/// </summary>
		public long mwapplicationnum
		{
			get { return _mwapplicationnum; }
			set { setFieldIfDifferent(ref _mwapplicationnum, value, "mwapplicationnum"); }
		}
		#endregion "Properties"
                
		/// <summary>
		/// Caches the class name on first read, which equals the table name literal in initTableDef
		/// only while the class keeps its name.
		/// </summary>
		public static string TableName
		{
			get
			{
				if (_tableName == null)
				{
					_tableName = typeof(m2wconnection).Name;
				}
				return _tableName;
			}
		}
        
		public static class ColumnNames
		{
			public const string MWCONNECTIONNUM = "mwconnectionnum";
			public const string CONNECTIONTYPE = "connectiontype";
			public const string CONNECTIONNAME = "connectionname";
			public const string CONNECTSTRING = "connectstring";
			public const string MWAPPLICATIONNUM = "mwapplicationnum";
		}

		public static class Columns
		{
			/// <summary>
			/// Reading m2wconnection._tableDef here runs the outer type's static initializer first
			/// if it has not run yet.
			/// </summary>
			public static readonly IntegerColumn MWCONNECTIONNUM = DatabaseColumn.Create<IntegerColumn>("mwconnectionnum", m2wconnection._tableDef);
			public static readonly IntegerColumn CONNECTIONTYPE = DatabaseColumn.Create<IntegerColumn>("connectiontype", m2wconnection._tableDef);
			public static readonly CharColumn CONNECTIONNAME = DatabaseColumn.Create<CharColumn>("connectionname", m2wconnection._tableDef);
			public static readonly CharColumn CONNECTSTRING = DatabaseColumn.Create<CharColumn>("connectstring", m2wconnection._tableDef);
			public static readonly IntegerColumn MWAPPLICATIONNUM = DatabaseColumn.Create<IntegerColumn>("mwapplicationnum", m2wconnection._tableDef);

			/// Represents all columns
			public static readonly AllColumns All = DatabaseColumn.Create((IEnumerable<DatabaseColumn>)new DatabaseColumn[] { MWCONNECTIONNUM, CONNECTIONTYPE, CONNECTIONNAME, CONNECTSTRING, MWAPPLICATIONNUM });
		}

		/// <summary>
		/// The fields go to the mapper by ref instead of through the properties, so anything it
		/// assigns through those refs skips setFieldIfDifferent.
		/// </summary>
		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			builder.SetMapAction(objectMapper => {
				objectMapper.MapColumn(ref this._mwconnectionnum, m2wconnection.Columns.MWCONNECTIONNUM);
				objectMapper.MapColumn(ref this._connectiontype, m2wconnection.Columns.CONNECTIONTYPE);
				objectMapper.MapColumn(ref this._connectionname, m2wconnection.Columns.CONNECTIONNAME);
				objectMapper.MapColumn(ref this._connectstring, m2wconnection.Columns.CONNECTSTRING);
				objectMapper.MapColumn(ref this._mwapplicationnum, m2wconnection.Columns.MWAPPLICATIONNUM);
			});
		}

		/// <summary>
		/// A new object keeps its key at 0 until this call draws one from KeyGenerator for the
		/// named data source; an object that already holds a key, such as 57, keeps it, so repeat
		/// calls do nothing.
		/// </summary>
		public override void SetMaxnumKey(string dataSourceName)
		{
			if (mwconnectionnum == 0)
			{
				mwconnectionnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.MWConnectionNum);
			}
		}

		public override bool UseNonStandardKeyGeneration => false;

		internal static TableDefinition initTableDef() {
			// Property names each backing field as text, so the compiler does not check it after a
			// field rename; the column order matches Columns.All.
			var columns = new ColumnDefinition[] {
				new ColumnDefinition("mwconnectionnum", Meldanix.Data.DataType.INTEGER) { Property = "_mwconnectionnum", IsPrimary = true, IsIdentity = false, MaxNumKey = 493 },
				new ColumnDefinition("connectiontype", Meldanix.Data.DataType.INTEGER) { Property = "_connectiontype", IsPrimary = false, IsIdentity = false },
				new ColumnDefinition("connectionname", Meldanix.Data.DataType.CHAR, 100) { Property = "_connectionname", IsPrimary = false, IsIdentity = false },
				new ColumnDefinition("connectstring", Meldanix.Data.DataType.CHAR, 512) { Property = "_connectstring", IsPrimary = false, IsIdentity = false },
				new ColumnDefinition("mwapplicationnum", Meldanix.Data.DataType.INTEGER) { Property = "_mwapplicationnum", IsPrimary = false, IsIdentity = false }
			};
			// Indexes pick columns by array position: columns[0] gets a unique index and
			// columns[4], mwapplicationnum, a non-unique one, so reordering the column array
			// changes which columns they cover.
			var indexes = new IndexDefinition[] {
				new IndexDefinition("m2wconnection1", new ColumnDefinition[] { columns[0] }, DbSpace.MELDANIX_INDEXES) { IsUnique = true },
				new IndexDefinition("m2wconnection2", new ColumnDefinition[] { columns[4] }, DbSpace.MELDANIX_INDEXES)
			};
			return new TableDefinition("m2wconnection", columns, indexes, DbSpace.MELDANIX_INDEXES, typeof(m2wconnection), "dranerel");
		}
	}
}
