using System;
using Meldanix.Data;

namespace FenteLor
{
	/// <summary>
	/// Class used as both a logical representation of a record in the 'iheDocumentEntryXAttr' table and also as the physical access to that table.
	/// </summary>
	/// 
	/// <remarks>
	/// To instantiate a new object in memory, which upon calling <see cref="DataAccessBase{T}.Add(T)">Add</see> will create a new record in the database, use the following:
	/// 
	/// <code>
	/// 	var iheDocumentEntryXAttrs = new <see cref="FenteLor.ihedocumententryxattr"/>();
	/// </code>
	/// 
	/// To access an object that exists in the database, use the following:
	/// 
	/// <code>
	/// 	var iheDocumentEntryXAttr = <see cref="FenteLor.ihedocumententryxattr.Provider">Provider</see>.<see cref="DataProvider{TDataObject}.Get(long)">Get</see>(<see cref="iheregistryobjnum"/>);
	/// </code>
	/// 
	/// Additionally, multiple objects exist in the database:
	/// 
	/// <code>
	/// 	var iheDocumentEntryXAttrs = <see cref="FenteLor.ihedocumententryxattr.Provider">Provider</see>.<see cref="DataProvider{TDataObject}.GetAll">GetAll</see>();
	/// </code>
	/// 
	/// This class also provides a set of <see cref="DatabaseColumn">table columns</see>, which may be used with <see cref="IDataValue"/> objects in
	/// more complex queries.  For example:
	/// 
	/// <code>
	/// var results = provider.FindData(Columns.FLDYOURCOLUMN &lt; 100);
	/// </code>
	/// 
	/// This query will only return rows of iheDocumentEntryXAttrs whose FldYourColumn value is less than 100.
	/// </remarks>
	[Serializable]
	public sealed class ihedocumententryxattr : DataObject
	{
		#region "Declarations"
		#pragma warning disable
		/// <summary>
		/// The entry number starts at 0 and is never filled in by SetMaxnumKey, so it must be set
		/// before the row is added.
		/// </summary>
		private long _iheregistryobjnum;
		private string _iheattributevalue = Common.Default.ONBASE_DEFAULT_STRING;
		private long _iheattributenum;

		public long iheregistryobjnum
		{
			get { return _iheregistryobjnum; }
			set { setFieldIfDifferent(ref _iheregistryobjnum, value); }
		}

		public string iheattributevalue
		{
			get { return _iheattributevalue; }
			set { setFieldIfDifferent(ref _iheattributevalue, value); }
		}

		public long iheattributenum
		{
			get { return _iheattributenum; }
			set { setFieldIfDifferent(ref _iheattributenum, value); }
		}

		/// <summary>
		/// Derived lazily from the class name, giving "ihedocumententryxattr", the same string
		/// passed to TableDefinition.
		/// </summary>
		public static string TableName
		{
			get
			{
				if (_tableName == null)
				{
					_tableName = typeof(ihedocumententryxattr).Name; 
				}
				return _tableName;
			}
		}
		
		private static string _tableName;

		protected internal override TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}

		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			builder.SetMapAction(mapColumns);

			// All three columns are bound to their fields here. A column added to initTableDef
			// also needs a line here, or it is never read or written.
			void mapColumns(IDataObjectMapper objectMapper)
			{
				objectMapper.MapColumn(ref _iheregistryobjnum, Columns.IHEREGISTRYOBJNUM);
				objectMapper.MapColumn(ref _iheattributevalue, Columns.IHEATTRIBUTEVALUE);
				objectMapper.MapColumn(ref _iheattributenum, Columns.IHEATTRIBUTENUM);
			}
		}
		
		/// <summary>
		/// Left empty on purpose for this table. No key is generated, so iheregistryobjnum keeps
		/// whatever the caller set, and it stays 0 if never set.
		/// </summary>
		public override void SetMaxnumKey(String dataSourceName)
		{
		}

		public override bool UseNonStandardKeyGeneration => false;

		internal static TableDefinition initTableDef()
		{
			// Column: 'iheRegistryObjNum' IS REFERENCE
			var columndef0 = new ColumnDefinition("iheregistryobjnum", DataType.LongInt);
			columndef0.Property = "_iheregistryobjnum";
			columndef0.IsPrimary = false;
			columndef0.IsIdentity = false;
			columndef0.MaxNumKey = 0;

			// Column: 'iheAttributeValue'
			var columndef1 = new ColumnDefinition("iheattributevalue", DataType.Char, 255);
			columndef1.Property = "_iheattributevalue";
			columndef1.IsPrimary = false;
			columndef1.IsIdentity = false;
			columndef1.MaxNumKey = 0;

			// Column: 'iheAttributeNum'
			var columndef2 = new ColumnDefinition("iheattributenum", DataType.LongInt);
			columndef2.Property = "_iheattributenum";
			columndef2.IsPrimary = false;
			columndef2.IsIdentity = false;
			columndef2.MaxNumKey = 0;
			

			// The only index is non-unique on the entry number, so one entry may have any number
			// of attribute rows, one per attribute number and value.
			var indexdefs = new IndexDefinition[]
			{
				new IndexDefinition("ihedocumententryxattr1", new[] { columndef0 }, DbSpace.Data),
			};

			var coldefs = new ColumnDefinition[]
			{
				columndef0,
				columndef1,
				columndef2
			};

			return new TableDefinition("ihedocumententryxattr", coldefs, indexdefs, DbSpace.Data, typeof(ihedocumententryxattr), "dranerel");
		}

		/// <summary>
		/// Built when the type is first used. Columns reads this field, so initTableDef must not
		/// use Columns.
		/// </summary>
		[NonSerialized]
		private static TableDefinition _tableDef = initTableDef();
		#pragma warning restore

		/// <summary>
		/// Constructs a new <see cref='ihedocumententryxattr'/>.
		/// </summary>
		public ihedocumententryxattr()
		{ }
		#endregion

		#region "Database Columns"
		/// <summary>
		/// A set of <see cref="DatabaseColumn">database columns</see> that may be used when searching 
		/// for data with an <c>ihedocumententryxattr</c> <see cref="DataProvider{TDataObject}">provider</see>.
		/// </summary>
		public static class Columns
		{
			/// <summary>
			/// Represents the <c>iheRegistryObjNum</c> column
			/// in the <c>ihedocumententryxattr</c> table.
			/// </summary>
			public static readonly IntegerColumn IHEREGISTRYOBJNUM = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("iheregistryobjnum", _tableDef);

			/// <summary>
			/// Represents the <c>iheAttributeValue</c> column
			/// in the <c>ihedocumententryxattr</c> table.
			/// </summary>
			public static readonly CharColumn IHEATTRIBUTEVALUE = Meldanix.Data.DatabaseColumn.Create<CharColumn>("iheattributevalue", _tableDef);

			/// <summary>
			/// Represents the <c>iheAttributeNum</c> column
			/// in the <c>ihedocumententryxattr</c> table.
			/// </summary>
			public static readonly IntegerColumn IHEATTRIBUTENUM = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("iheattributenum", _tableDef);

			/// <summary>
			/// Represents all of the columns in the <c>ihedocumententryxattr</c> table.
			/// </summary>
			public static readonly AllColumns All = Meldanix.Data.DatabaseColumn.Create(new DatabaseColumn[] { IHEREGISTRYOBJNUM, IHEATTRIBUTEVALUE, IHEATTRIBUTENUM });

		}
	
		/// <summary>
		/// A set of column names that may be used when performing low-level database operations
		/// on table <c>ihedocumententryxattr</c> through a <see cref="QueryEngine"/>.
		/// </summary>
		public static class ColumnNames
		{
			/// <summary>
			/// Represents the "iheRegistryObjNum" column
			/// in the <c>ihedocumententryxattr</c> table.
			/// </summary>
			public const string IHEREGISTRYOBJNUM = "iheregistryobjnum";

			/// <summary>
			/// Represents the "iheAttributeValue" column
			/// in the <c>ihedocumententryxattr</c> table.
			/// </summary>
			public const string IHEATTRIBUTEVALUE = "iheattributevalue";

			/// <summary>
			/// Represents the "iheAttributeNum" column
			/// in the <c>ihedocumententryxattr</c> table.
			/// </summary>
			public const string IHEATTRIBUTENUM = "iheattributenum";
		}		
	    #endregion
	}
}
