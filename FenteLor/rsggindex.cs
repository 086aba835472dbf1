/*
 * Maps one row of the rsggindex table to an object. Each private field holds one column, and each
 * property setter reports a change through setFieldIfDifferent under that column's name.
 * InitializeColumns binds the same fields by reference to the Columns objects. The static
 * TableDefinition built by initTableDef is the shared schema that the Columns objects,
 * GetTableDefinition and the index list all read. Before a new row is stored, SetMaxnumKey fills
 * grantorgranteenum from KeyGenerator only while it is still 0. Column names are repeated as
 * string literals in ColumnNames, Columns and initTableDef, and all three must stay identical.
 */
using System;
using Microsoft.Extensions.Logging;
using System.Runtime.ExceptionServices;
using Meldanix.Data;
namespace FenteLor 
{
	[Serializable]
	public sealed class rsggindex : DataObject	{
		#region "Column Property Variables"
		// Column Documentation rsggindex.grantorgranteenum : Table is used in scanners for mapping extracted data
		private long _grantorgranteenum;

		// Column Documentation rsggindex.ggtype : Code to indicate if name is grantee (0) or grantor (1)
		private long _ggtype;

		// Column Documentation rsggindex.firstname : Indexed column, for non person entity could contain the name of the company
		private string? _firstname = Common.Default.ONBASE_DEFAULT_STRING;

		// Column Documentation rsggindex.lastname : Indexed column, for non person entity
		private string? _lastname = Common.Default.ONBASE_DEFAULT_STRING;

		// Column Documentation rsggindex.middlename : Indexed column, for non person entity always empty
		private string? _middlename = Common.Default.ONBASE_DEFAULT_STRING;

		// Column Documentation rsggindex.fullgrantname : Indexed column, for non person entity duplicates in lastname
		private string? _fullgrantname = Common.Default.ONBASE_DEFAULT_STRING;

		// Column Documentation rsggindex.rsaddress1 : Address line 1
		private string? _rsaddress1 = Common.Default.ONBASE_DEFAULT_STRING;

		// Column Documentation rsggindex.rsaddress2 : Address line 2
		private string? _rsaddress2 = Common.Default.ONBASE_DEFAULT_STRING;

		// Column Documentation rsggindex.rscity : City
		private string? _rscity = Common.Default.ONBASE_DEFAULT_STRING;

		// Column Documentation rsggindex.rsstate : State
		private string? _rsstate = Common.Default.ONBASE_DEFAULT_STRING;

		// Column Documentation rsggindex.rszipcode : Zip code
		private string? _rszipcode = Common.Default.ONBASE_DEFAULT_STRING;

		// Column Documentation rsggindex.rscountry : Country
		private string? _rscountry = Common.Default.ONBASE_DEFAULT_STRING;

		// Column Documentation rsggindex.unparsedname : Unparsed name field for business names or maybe typed ones
		private string? _unparsedname = Common.Default.ONBASE_DEFAULT_STRING;

		// Column Documentation rsggindex.nameprefix : Name prefix
		private string? _nameprefix = Common.Default.ONBASE_DEFAULT_STRING;

		// Column Documentation rsggindex.rsnamesuffix : Name suffix
		private string? _rsnamesuffix = Common.Default.ONBASE_DEFAULT_STRING;

		// Column Documentation rsggindex.nonpersonentity : (0 = NOT Non_individual, 1 = Non_Individual, execution, 2 = non-individual, business logic)
		private long _nonpersonentity;

		// Column Documentation rsggindex.instrumentnum : Instrument ID.
		private long _instrumentnum;

		// Column Documentation rsggindex.seqnum : The sequence number of the name line - used to identify the order in which a set of names was input for a specific instrument
		private long _seqnum;

        #endregion
		
		#region "Private Variables"
		/// <summary>
		/// Cache for TableName; it stays null until the getter first runs, then holds the class
		/// name.
		/// </summary>
		private static string? _tableName;
		/// <summary>
		/// Built once, when the type is initialized, by calling initTableDef. The nested Columns
		/// class reads this field when it creates its column objects, so every column object refers
		/// to this one definition.
		/// </summary>
		[NonSerialized] 
		private static TableDefinition _tableDef = initTableDef();
		#endregion

		#region "Constructors"
		/// <summary>
		/// Leaves every long column at 0 and every string column at the Common.Default string. A
		/// new object therefore has grantorgranteenum 0, and SetMaxnumKey will assign it a key.
		/// </summary>
		public rsggindex() {}
		#endregion

		#region "Abstract Overrides"
		/// <summary>
		/// Hands the base class the shared static definition, so every instance reports the same
		/// schema without rebuilding it.
		/// </summary>
		protected internal override TableDefinition GetTableDefinition() {
			return _tableDef;
		}

        #region "Properties"
		/// <summary>
		/// Each setter passes its backing field by ref together with a ColumnNames constant. That
		/// constant is what ties the change to a column, so a setter paired with the wrong constant
		/// would record the change against another column. grantorgranteenum is the primary key and
		/// is also written by SetMaxnumKey.
		/// </summary>
		public long grantorgranteenum  { 
			get { return _grantorgranteenum; } 
			set { setFieldIfDifferent<long>(ref _grantorgranteenum, value, ColumnNames.GRANTORGRANTEENUM); }
		}

		/// <summary>
		/// The setter does not check the value, so any long is accepted, not only the two codes
		/// described on the field.
		/// </summary>
		public long ggtype  { 
			get { return _ggtype; } 
			set { setFieldIfDifferent<long>(ref _ggtype, value, ColumnNames.GGTYPE); }
		}

		public string? firstname  { 
			get { return _firstname; } 
			set { setFieldIfDifferent<string?>(ref _firstname, value, ColumnNames.FIRSTNAME); }
		}

		public string? lastname  { 
			get { return _lastname; } 
			set { setFieldIfDifferent<string?>(ref _lastname, value, ColumnNames.LASTNAME); }
		}

		public string? middlename  { 
			get { return _middlename; } 
			set { setFieldIfDifferent<string?>(ref _middlename, value, ColumnNames.MIDDLENAME); }
		}

		public string? fullgrantname  { 
			get { return _fullgrantname; } 
			set { setFieldIfDifferent<string?>(ref _fullgrantname, value, ColumnNames.FULLGRANTNAME); }
		}

		/// <summary>
		/// The address strings map to fixed-length columns of 100, 100, 100, 25, 10 and 75
		/// characters (address1, address2, city, state, zip, country). The setters do not trim or
		/// check length.
		/// </summary>
		public string? rsaddress1  { 
			get { return _rsaddress1; } 
			set { setFieldIfDifferent<string?>(ref _rsaddress1, value, ColumnNames.RSADDRESS1); }
		}

		public string? rsaddress2  { 
			get { return _rsaddress2; } 
			set { setFieldIfDifferent<string?>(ref _rsaddress2, value, ColumnNames.RSADDRESS2); }
		}

		public string? rscity  { 
			get { return _rscity; } 
			set { setFieldIfDifferent<string?>(ref _rscity, value, ColumnNames.RSCITY); }
		}

		public string? rsstate  { 
			get { return _rsstate; } 
			set { setFieldIfDifferent<string?>(ref _rsstate, value, ColumnNames.RSSTATE); }
		}

		public string? rszipcode  { 
			get { return _rszipcode; } 
			set { setFieldIfDifferent<string?>(ref _rszipcode, value, ColumnNames.RSZIPCODE); }
		}

		public string? rscountry  { 
			get { return _rscountry; } 
			set { setFieldIfDifferent<string?>(ref _rscountry, value, ColumnNames.RSCOUNTRY); }
		}

		public string? unparsedname  { 
			get { return _unparsedname; } 
			set { setFieldIfDifferent<string?>(ref _unparsedname, value, ColumnNames.UNPARSEDNAME); }
		}

		public string? nameprefix  { 
			get { return _nameprefix; } 
			set { setFieldIfDifferent<string?>(ref _nameprefix, value, ColumnNames.NAMEPREFIX); }
		}

		public string? rsnamesuffix  { 
			get { return _rsnamesuffix; } 
			set { setFieldIfDifferent<string?>(ref _rsnamesuffix, value, ColumnNames.RSNAMESUFFIX); }
		}

		/// <summary>
		/// Takes the 0, 1 and 2 codes listed on its field, but nothing here rejects other values.
		/// </summary>
		public long nonpersonentity  { 
			get { return _nonpersonentity; } 
			set { setFieldIfDifferent<long>(ref _nonpersonentity, value, ColumnNames.NONPERSONENTITY); }
		}

		/// <summary>
		/// instrumentnum leads the composite rsggindex2 index defined in initTableDef, followed by
		/// nonpersonentity and the name columns.
		/// </summary>
		public long instrumentnum  { 
			get { return _instrumentnum; } 
			set { setFieldIfDifferent<long>(ref _instrumentnum, value, ColumnNames.INSTRUMENTNUM); }
		}

		/// <summary>
		/// seqnum is in neither index defined in initTableDef.
		/// </summary>
		public long seqnum  { 
			get { return _seqnum; } 
			set { setFieldIfDifferent<long>(ref _seqnum, value, ColumnNames.SEQNUM); }
		}
		#endregion	
		#endregion

		#region "Public Methods"
		#region "Static Methods/Members"
        /// <summary>
        /// Columns provides the properties to get the Column objects from a DatabaseColumns instance.
        /// </summary> 
        public static class Columns 
		{	
			// rsggindex
			public static readonly Meldanix.Data.IntegerColumn GRANTORGRANTEENUM = DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("grantorgranteenum", _tableDef);
			/// <summary>
			/// Each column object is created from its name string and the shared _tableDef. The
			/// name must match a ColumnDefinition name in initTableDef: IntegerColumn pairs with
			/// DataType.Long and CharColumn with StringFixedLength.
			/// </summary>
			public static readonly Meldanix.Data.IntegerColumn GGTYPE = DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("ggtype", _tableDef);
			public static readonly Meldanix.Data.CharColumn FIRSTNAME = DatabaseColumn.Create<Meldanix.Data.CharColumn>("firstname", _tableDef);
			public static readonly Meldanix.Data.CharColumn LASTNAME = DatabaseColumn.Create<Meldanix.Data.CharColumn>("lastname", _tableDef);
			public static readonly Meldanix.Data.CharColumn MIDDLENAME = DatabaseColumn.Create<Meldanix.Data.CharColumn>("middlename", _tableDef);
			public static readonly Meldanix.Data.CharColumn FULLGRANTNAME = DatabaseColumn.Create<Meldanix.Data.CharColumn>("fullgrantname", _tableDef);
			public static readonly Meldanix.Data.CharColumn RSADDRESS1 = DatabaseColumn.Create<Meldanix.Data.CharColumn>("rsaddress1", _tableDef);
			public static readonly Meldanix.Data.CharColumn RSADDRESS2 = DatabaseColumn.Create<Meldanix.Data.CharColumn>("rsaddress2", _tableDef);
			public static readonly Meldanix.Data.CharColumn RSCITY = DatabaseColumn.Create<Meldanix.Data.CharColumn>("rscity", _tableDef);
			public static readonly Meldanix.Data.CharColumn RSSTATE = DatabaseColumn.Create<Meldanix.Data.CharColumn>("rsstate", _tableDef);
			public static readonly Meldanix.Data.CharColumn RSZIPCODE = DatabaseColumn.Create<Meldanix.Data.CharColumn>("rszipcode", _tableDef);
			public static readonly Meldanix.Data.CharColumn RSCOUNTRY = DatabaseColumn.Create<Meldanix.Data.CharColumn>("rscountry", _tableDef);
			public static readonly Meldanix.Data.CharColumn UNPARSEDNAME = DatabaseColumn.Create<Meldanix.Data.CharColumn>("unparsedname", _tableDef);
			public static readonly Meldanix.Data.CharColumn NAMEPREFIX = DatabaseColumn.Create<Meldanix.Data.CharColumn>("nameprefix", _tableDef);
			public static readonly Meldanix.Data.CharColumn RSNAMESUFFIX = DatabaseColumn.Create<Meldanix.Data.CharColumn>("rsnamesuffix", _tableDef);
			public static readonly Meldanix.Data.IntegerColumn NONPERSONENTITY = DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("nonpersonentity", _tableDef);
			public static readonly Meldanix.Data.IntegerColumn INSTRUMENTNUM = DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("instrumentnum", _tableDef);
			/// <summary>
			/// All lists the 18 column objects in columnDefs order. A new column has to be added
			/// here, in ColumnNames, in InitializeColumns and in initTableDef.
			/// </summary>
			public static readonly Meldanix.Data.IntegerColumn SEQNUM = DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("seqnum", _tableDef);
			// All
			public static readonly Meldanix.Data.AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { GRANTORGRANTEENUM, GGTYPE, FIRSTNAME, LASTNAME, MIDDLENAME, FULLGRANTNAME, RSADDRESS1, RSADDRESS2, RSCITY, RSSTATE, RSZIPCODE, RSCOUNTRY, UNPARSEDNAME, NAMEPREFIX, RSNAMESUFFIX, NONPERSONENTITY, INSTRUMENTNUM, SEQNUM, });
		}

		/// <summary>
		/// Constant names used by the property setters; each value equals the name passed to the
		/// matching ColumnDefinition and Columns entry.
		/// </summary>
		public static class ColumnNames {			
			public const string GRANTORGRANTEENUM = "grantorgranteenum";
			public const string GGTYPE = "ggtype";
			public const string FIRSTNAME = "firstname";
			public const string LASTNAME = "lastname";
			public const string MIDDLENAME = "middlename";
			public const string FULLGRANTNAME = "fullgrantname";
			public const string RSADDRESS1 = "rsaddress1";
			public const string RSADDRESS2 = "rsaddress2";
			public const string RSCITY = "rscity";
			public const string RSSTATE = "rsstate";
			public const string RSZIPCODE = "rszipcode";
			public const string RSCOUNTRY = "rscountry";
			public const string UNPARSEDNAME = "unparsedname";
			public const string NAMEPREFIX = "nameprefix";
			public const string RSNAMESUFFIX = "rsnamesuffix";
			public const string NONPERSONENTITY = "nonpersonentity";
			public const string INSTRUMENTNUM = "instrumentnum";
			public const string SEQNUM = "seqnum";
		}

		/// <summary>
		/// Returns the class name, rsggindex, which is the same string given to the
		/// TableDefinition. The first read stores it in _tableName, and later reads return the
		/// stored string.
		/// </summary>
		public static string TableName{ 
			get {
				if (_tableName == null) {
					_tableName = typeof(rsggindex).Name;
				}
				return _tableName;
			}
		}
        #endregion
        #endregion
      		
        #region "Protected Methods"
		/// <summary>
		/// Registers a map action with the builder instead of mapping at once. The action passes
		/// each backing field by ref with its column object, so the mapper works on the fields
		/// directly and not through the property setters.
		/// </summary>
		protected override void InitializeColumns(DatabaseColumnBuilder builder) {
			builder.SetMapAction((IDataObjectMapper objectMapper) =>
				{			
					// Order follows columnDefs; a field left out of this list is not bound to its
					// column by this action.
					objectMapper.MapColumn(ref _grantorgranteenum, Columns.GRANTORGRANTEENUM);
					objectMapper.MapColumn(ref _ggtype, Columns.GGTYPE);
					objectMapper.MapColumn(ref _firstname, Columns.FIRSTNAME);
					objectMapper.MapColumn(ref _lastname, Columns.LASTNAME);
					objectMapper.MapColumn(ref _middlename, Columns.MIDDLENAME);
					objectMapper.MapColumn(ref _fullgrantname, Columns.FULLGRANTNAME);
					objectMapper.MapColumn(ref _rsaddress1, Columns.RSADDRESS1);
					objectMapper.MapColumn(ref _rsaddress2, Columns.RSADDRESS2);
					objectMapper.MapColumn(ref _rscity, Columns.RSCITY);
					objectMapper.MapColumn(ref _rsstate, Columns.RSSTATE);
					objectMapper.MapColumn(ref _rszipcode, Columns.RSZIPCODE);
					objectMapper.MapColumn(ref _rscountry, Columns.RSCOUNTRY);
					objectMapper.MapColumn(ref _unparsedname, Columns.UNPARSEDNAME);
					objectMapper.MapColumn(ref _nameprefix, Columns.NAMEPREFIX);
					objectMapper.MapColumn(ref _rsnamesuffix, Columns.RSNAMESUFFIX);
					objectMapper.MapColumn(ref _nonpersonentity, Columns.NONPERSONENTITY);
					objectMapper.MapColumn(ref _instrumentnum, Columns.INSTRUMENTNUM);
					objectMapper.MapColumn(ref _seqnum, Columns.SEQNUM);
				}
			);
		}

		/// <summary>
		/// Gives a new row its primary key from the named data source. A nonzero grantorgranteenum
		/// is kept, so a second call, or a call on a row that already has a key, does not change
		/// it.
		/// </summary>
		public override void SetMaxnumKey( string dataSourceName )
        {
			// 0 serves as the unset marker; it is the long default the constructor leaves in
			// place.
			if (grantorgranteenum == 0)
            {
				// Writes through the property, not the field, so the new key passes through
				// setFieldIfDifferent like any other change.
				this.grantorgranteenum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.GrantorGranteeNum);
			}
		}

		/// <summary>
		/// If false, the key generation will use the SetMaxnumKey method above. 
		/// </summary>
		public override bool UseNonStandardKeyGeneration { get { return false; } }

		#endregion

		#region "Private Methods"
		/// <summary>
		/// initTableDef returns the TableDefinition for this data object
		/// </summary>
		internal static TableDefinition initTableDef() {
			// Column order matters: the index definitions below pick columns by array position, so
			// inserting or moving an entry shifts what they point at. Each Property string names a
			// private backing field, and renaming a field needs the matching string changed.
			ColumnDefinition[] columnDefs = new ColumnDefinition[] {		
				new ColumnDefinition("grantorgranteenum", DataType.Long) {	
					// Only this primary key column has IsPrimary true and a MaxNumKey value. No
					// column is an identity column, so keys are assigned in code by SetMaxnumKey.
					Property = "_grantorgranteenum",
					IsPrimary = true,
					IsIdentity = false,
					MaxNumKey = 412
				},
				new ColumnDefinition("ggtype", DataType.Long) {	
					Property = "_ggtype",
					IsPrimary = false,
					IsIdentity = false
				},
				new ColumnDefinition("firstname", DataType.StringFixedLength, 50) {	
					Property = "_firstname",
					IsPrimary = false,
					IsIdentity = false
				},
				new ColumnDefinition("lastname", DataType.StringFixedLength, 50) {	
					Property = "_lastname",
					IsPrimary = false,
					IsIdentity = false
				},
				new ColumnDefinition("middlename", DataType.StringFixedLength, 50) {	
					Property = "_middlename",
					IsPrimary = false,
					IsIdentity = false
				},
				new ColumnDefinition("fullgrantname", DataType.StringFixedLength, 250) {	
					Property = "_fullgrantname",
					IsPrimary = false,
					IsIdentity = false
				},
				new ColumnDefinition("rsaddress1", DataType.StringFixedLength, 100) {	
					Property = "_rsaddress1",
					IsPrimary = false,
					IsIdentity = false
				},
				new ColumnDefinition("rsaddress2", DataType.StringFixedLength, 100) {	
					Property = "_rsaddress2",
					IsPrimary = false,
					IsIdentity = false
				},
				new ColumnDefinition("rscity", DataType.StringFixedLength, 100) {	
					Property = "_rscity",
					IsPrimary = false,
					IsIdentity = false
				},
				new ColumnDefinition("rsstate", DataType.StringFixedLength, 25) {	
					Property = "_rsstate",
					IsPrimary = false,
					IsIdentity = false
				},
				new ColumnDefinition("rszipcode", DataType.StringFixedLength, 10) {	
					Property = "_rszipcode",
					IsPrimary = false,
					IsIdentity = false
				},
				new ColumnDefinition("rscountry", DataType.StringFixedLength, 75) {	
					Property = "_rscountry",
					IsPrimary = false,
					IsIdentity = false
				},
				new ColumnDefinition("unparsedname", DataType.StringFixedLength, 250) {	
					Property = "_unparsedname",
					IsPrimary = false,
					IsIdentity = false
				},
				new ColumnDefinition("nameprefix", DataType.StringFixedLength, 10) {	
					Property = "_nameprefix",
					IsPrimary = false,
					IsIdentity = false
				},
				new ColumnDefinition("rsnamesuffix", DataType.StringFixedLength, 10) {	
					Property = "_rsnamesuffix",
					IsPrimary = false,
					IsIdentity = false
				},
				new ColumnDefinition("nonpersonentity", DataType.Long) {	
					Property = "_nonpersonentity",
					IsPrimary = false,
					IsIdentity = false
				},
				new ColumnDefinition("instrumentnum", DataType.Long) {	
					Property = "_instrumentnum",
					IsPrimary = false,
					IsIdentity = false
				},
				new ColumnDefinition("seqnum", DataType.Long) {	
					Property = "_seqnum",
					IsPrimary = false,
					IsIdentity = false
				}
			}; 

			// rsggindex1 covers grantorgranteenum alone. rsggindex2 uses positions 16, 15, 2, 3,
			// 4, 5 and 14, which are instrumentnum, nonpersonentity, firstname, lastname,
			// middlename, fullgrantname and rsnamesuffix, in that order.
			IndexDefinition[] indexDefs = new IndexDefinition[] {
				new IndexDefinition("rsggindex1", new ColumnDefinition[] { columnDefs[0] }, DbSpace.Primary)  {			
					// Only the primary key index sets IsUnique; rsggindex2 leaves it unset.
					IsUnique = true				
				},
				new IndexDefinition("rsggindex2", new ColumnDefinition[] { columnDefs[16], columnDefs[15], columnDefs[2], columnDefs[3], columnDefs[4], columnDefs[5], columnDefs[14] }, DbSpace.Primary)			
			}; 

			// Bundles the table name, columns, indexes, DbSpace.Primary and the mapped type; the
			// name literal matches the value TableName returns.
			return new TableDefinition("rsggindex", columnDefs, indexDefs, DbSpace.Primary, typeof(rsggindex), "dranerel");
		}		
		#endregion
    }
}
