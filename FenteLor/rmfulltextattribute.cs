/*
 * Maps one row of seven columns onto a DataObject subclass, with fulltextattributeid as the
 * primary key and the rest as plain integer or text values. initTableDef runs once while the type
 * initializes and builds the column, index and table definitions kept in _tableDef. The Columns
 * handles are created from that stored definition. InitializeColumns registers a delegate that
 * binds each handle to its private field by reference. Every property setter passes the field by
 * reference, the new value and a literal column name to setFieldIfDifferent. The setters and the
 * mapping delegate each cover the same seven fields.
 */
using System;
using System.ComponentModel;
using Meldanix.Data;
using Meldanix.ADCU;

namespace FenteLor {
	[Serializable]
	public sealed class rmfulltextattribute:DataObject
	{
		/// <summary>
		/// Handles for query building, all tied to _tableDef. Touching any of them first completes
		/// the outer type's initializer, so initTableDef must not refer back to these handles.
		/// dataaddress and rmfieldname get CharColumn handles, while their definitions declare
		/// VarChar.
		/// </summary>
		public static class Columns
		{
			public static readonly IntegerColumn FULLTEXTATTRIBUTEID = DatabaseColumn.Create<IntegerColumn>(ColumnNames.FULLTEXTATTRIBUTEID, _tableDef);
			public static readonly IntegerColumn CATALOGID = DatabaseColumn.Create<IntegerColumn>(ColumnNames.CATALOGID, _tableDef);
			public static readonly IntegerColumn CLASSID = DatabaseColumn.Create<IntegerColumn>(ColumnNames.CLASSID, _tableDef);
			public static readonly CharColumn DATAADDRESS = DatabaseColumn.Create<CharColumn>(ColumnNames.DATAADDRESS, _tableDef);
			public static readonly CharColumn RMFIELDNAME = DatabaseColumn.Create<CharColumn>(ColumnNames.RMFIELDNAME, _tableDef);
			public static readonly IntegerColumn SEQUENCEID = DatabaseColumn.Create<IntegerColumn>(ColumnNames.SEQUENCEID, _tableDef);
			public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>(ColumnNames.FLAGS, _tableDef);
			public static readonly AllColumns All = DatabaseColumn.Create( FULLTEXTATTRIBUTEID, CATALOGID, CLASSID, DATAADDRESS, RMFIELDNAME, SEQUENCEID, FLAGS );
		}

		public static class ColumnNames
		{
			public const string FULLTEXTATTRIBUTEID = "fulltextattributeid";
			public const string CATALOGID = "catalogid";
			public const string CLASSID = "classid";
			public const string DATAADDRESS = "dataaddress";
			public const string RMFIELDNAME = "rmfieldname";
			public const string SEQUENCEID = "sequenceid";
			public const string FLAGS = "flags";
		}

		/// <summary>
		/// A single definition for the type, returned as is by GetTableDefinition.
		/// </summary>
		[NonSerialized()]
		private static TableDefinition _tableDef = initTableDef();

		protected internal override TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}

		private long _fulltextattributeid;
		private long _catalogid;
		private long _classid;
		/// <summary>
		/// Both text fields start at the shared default string from Common.Default rather than
		/// null.
		/// </summary>
		private string _dataaddress = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		private string _rmfieldname = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		private long _sequenceid;
		private long _flags;
		private static string _tableName;

		public rmfulltextattribute()
		{
		}

		public long fulltextattributeid {
			get { return _fulltextattributeid; }
			set
			{
				// The third argument is typed out rather than taken from ColumnNames, so it must
				// be kept equal to ColumnNames.FULLTEXTATTRIBUTEID by hand.
				setFieldIfDifferent(ref _fulltextattributeid, value, "fulltextattributeid");
			}
		}

		public long catalogid {
			get { return _catalogid; }
			set
			{
				setFieldIfDifferent(ref _catalogid, value, "catalogid");
			}
		}

		public long classid {
			get { return _classid; }
			set
			{
				setFieldIfDifferent(ref _classid, value, "classid");
			}
		}

		public string dataaddress {
			get { return _dataaddress; }
			set
			{
				setFieldIfDifferent(ref _dataaddress, value, "dataaddress");
			}
		}

		public string rmfieldname {
			get { return _rmfieldname; }
			set
			{
				setFieldIfDifferent(ref _rmfieldname, value, "rmfieldname");
			}
		}

		public long sequenceid {
			get { return _sequenceid; }
			set
			{
				setFieldIfDifferent(ref _sequenceid, value, "sequenceid");
			}
		}

		public long flags {
			get { return _flags; }
			set
			{
				setFieldIfDifferent(ref _flags, value, "flags");
			}
		}

		public static string TableName {
			get
			{
				if (_tableName == null) {
					// Returns "rmfulltextattribute", the class name, which matches the table name
					// passed in initTableDef.
					_tableName = typeof(rmfulltextattribute).Name;
				}
				return _tableName;
			}
		}

		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			// Binds all seven fields in the order of the column array built in initTableDef; the
			// delegate keeps a reference to this instance.
			builder.SetMapAction(delegate(IDataObjectMapper objectMapper) {
				objectMapper.MapColumn(ref _fulltextattributeid, Columns.FULLTEXTATTRIBUTEID);
				objectMapper.MapColumn(ref _catalogid, Columns.CATALOGID);
				objectMapper.MapColumn(ref _classid, Columns.CLASSID);
				objectMapper.MapColumn(ref _dataaddress, Columns.DATAADDRESS);
				objectMapper.MapColumn(ref _rmfieldname, Columns.RMFIELDNAME);
				objectMapper.MapColumn(ref _sequenceid, Columns.SEQUENCEID);
				objectMapper.MapColumn(ref _flags, Columns.FLAGS);
			});
		}

		/// <summary>
		/// Assigns no key, so fulltextattributeid holds only what a caller sets.
		/// </summary>
		public override void SetMaxnumKey(string dataSourceName)
		{
		}

		public override bool UseNonStandardKeyGeneration {
			get { return true; }
		}

		#region Static table definition
		internal static TableDefinition initTableDef()
		{
			ColumnDefinition colfulltextattributeid = new ColumnDefinition("fulltextattributeid", Meldanix.Data.DataType.Integer);
			colfulltextattributeid.Property = "_fulltextattributeid";
			// The only primary key column of this table. MaxNumKey is 0 and IsIdentity is false on
			// every column.
			colfulltextattributeid.IsPrimary = true;
			colfulltextattributeid.IsIdentity = false;
			colfulltextattributeid.MaxNumKey = 0;

			ColumnDefinition colcatalogid = new ColumnDefinition("catalogid", Meldanix.Data.DataType.Integer);
			colcatalogid.Property = "_catalogid";
			colcatalogid.IsPrimary = false;
			colcatalogid.IsIdentity = false;
			colcatalogid.MaxNumKey = 0;

			ColumnDefinition colclassid = new ColumnDefinition("classid", Meldanix.Data.DataType.Integer);
			colclassid.Property = "_classid";
			colclassid.IsPrimary = false;
			colclassid.IsIdentity = false;
			colclassid.MaxNumKey = 0;

			// Declared VarChar with length 255; values longer than that exceed the declared column
			// width.
			ColumnDefinition coldataaddress = new ColumnDefinition("dataaddress", Meldanix.Data.DataType.VarChar, 255);
			coldataaddress.Property = "_dataaddress";
			coldataaddress.IsPrimary = false;
			coldataaddress.IsIdentity = false;
			coldataaddress.MaxNumKey = 0;

			// Length 100, narrower than dataaddress.
			ColumnDefinition colrmfieldname = new ColumnDefinition("rmfieldname", Meldanix.Data.DataType.VarChar, 100);
			colrmfieldname.Property = "_rmfieldname";
			colrmfieldname.IsPrimary = false;
			colrmfieldname.IsIdentity = false;
			colrmfieldname.MaxNumKey = 0;

			ColumnDefinition colsequenceid = new ColumnDefinition("sequenceid", Meldanix.Data.DataType.Integer);
			colsequenceid.Property = "_sequenceid";
			colsequenceid.IsPrimary = false;
			colsequenceid.IsIdentity = false;
			colsequenceid.MaxNumKey = 0;

			ColumnDefinition colflags = new ColumnDefinition("flags", Meldanix.Data.DataType.Integer);
			colflags.Property = "_flags";
			colflags.IsPrimary = false;
			colflags.IsIdentity = false;
			colflags.MaxNumKey = 0;

			// The index is unique on the key alone. IsClustered is not assigned here, unlike
			// rmformatlesstext and rmformattedtext.
			IndexDefinition idx1 = new IndexDefinition("rmfulltextattribute1", new ColumnDefinition[] { colfulltextattributeid }, DbSpace.Table);
			idx1.IsUnique = true;

			// Columns are listed in the same order as the mapping delegate. The final string
			// argument is passed through unchanged.
			return new TableDefinition("rmfulltextattribute", new ColumnDefinition[] { colfulltextattributeid, colcatalogid, colclassid, coldataaddress, colrmfieldname, colsequenceid, colflags }, new IndexDefinition[] { idx1 }, DbSpace.Table, typeof(rmfulltextattribute), "dranerel");
		}
		#endregion Static table definition
	}
}
