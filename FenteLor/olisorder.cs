/*
 * Maps one row of the olisorder table onto a serializable DataObject with 26 backing fields, one
 * for each column. A single static TableDefinition is built once by initTableDef when the type is
 * initialized. It records column types, text lengths, the primary key and two indexes.
 * GetTableDefinition hands that shared object to the base class, and the nested Columns class
 * builds its typed column handles against it. Property setters send every change through
 * base.setFieldIfDifferent with the column's name, while InitializeColumns registers a map action
 * that binds each backing field by ref to its column. SetMaxnumKey fills in the primary key from
 * KeyGenerator only while the key is still zero, and leaves any key already assigned untouched.
 */
using System;
using Meldanix.Data;
using FenteLor;

namespace FenteLor
{
	/// <summary>
	/// The instance fields below hold the row values in the same order as the column array in
	/// initTableDef. The class is sealed, so no subclass can add columns to this layout.
	/// </summary>
	[Serializable]
	public sealed class olisorder : DataObject
	{

		/// <summary>
		/// Primary key of the row. A new instance starts at 0, the default for long, and
		/// SetMaxnumKey reads that 0 as "no key assigned yet".
		/// </summary>
		private long _olisordernum;
		/// <summary>
		/// Together with _olissessionnum, in that order, this is the column pair indexed by
		/// olisorder2 in initTableDef.
		/// </summary>
		private long _olispatientnum;
		private long _olissessionnum;
		/// <summary>
		/// String and DateTime fields start at the shared defaults from FenteLor.Common.Default
		/// rather than null, so a column that is never set holds those defaults when the object is
		/// mapped. Only the three long fields start at 0.
		/// </summary>
		private string _olisparentordernum = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		private System.DateTime _olisorderdate = FenteLor.Common.Default.ONBASE_DEFAULT_DATETIME;
		private string _orderfacilityname = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		private string _obsrequestnumber = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		private string _fillerordernumber = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		private string _universalsvceid = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		private string _universalsvctext = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		private System.DateTime _observationdate = FenteLor.Common.Default.ONBASE_DEFAULT_DATETIME;
		private System.DateTime _observationenddate = FenteLor.Common.Default.ONBASE_DEFAULT_DATETIME;
		private string _collectionvolume = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		private string _specimensource = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		private string _orderpractlastname = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		private System.DateTime _resultsreportdate = FenteLor.Common.Default.ONBASE_DEFAULT_DATETIME;
		private string _testrequeststatus = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		private string _quantitytiming = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		private string _pointofcaretestid = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		private string _samplecontainers = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		private string _collectorscomment = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		private string _testreqplacername = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		private string _specimencollector = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		private string _reportlabname = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		private string _performlabname = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		private string _destlabname = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;

		///<Summary>Reference required to be present in referenced type</Summary>
		[NonSerialized()]
		private static TableDefinition _tableDef = initTableDef();


		/// <summary>
		/// Returns the one static definition shared by every instance, so anything done to the
		/// returned object is seen by all olisorder objects.
		/// </summary>
		protected internal override TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}

		/// <summary>
		/// Typed column handles created against _tableDef. Each initializer here reads
		/// olisorder._tableDef, so the first use of Columns runs olisorder's static initialization
		/// beforehand and the handles see a built definition. initTableDef must not touch Columns,
		/// or Columns would be initialized while _tableDef is still null.
		/// </summary>
		public static class Columns
		{
			public static readonly Meldanix.Data.IntegerColumn OLISORDERNUM = DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("olisordernum", _tableDef);
			public static readonly Meldanix.Data.IntegerColumn OLISPATIENTNUM = DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("olispatientnum", _tableDef);
			public static readonly Meldanix.Data.IntegerColumn OLISSESSIONNUM = DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("olissessionnum", _tableDef);
			public static readonly Meldanix.Data.CharColumn OLISPARENTORDERNUM = DatabaseColumn.Create<Meldanix.Data.CharColumn>("olisparentordernum", _tableDef);
			public static readonly Meldanix.Data.DateTimeColumn OLISORDERDATE = DatabaseColumn.Create<Meldanix.Data.DateTimeColumn>("olisorderdate", _tableDef);
			public static readonly Meldanix.Data.CharColumn ORDERFACILITYNAME = DatabaseColumn.Create<Meldanix.Data.CharColumn>("orderfacilityname", _tableDef);
			public static readonly Meldanix.Data.CharColumn OBSREQUESTNUMBER = DatabaseColumn.Create<Meldanix.Data.CharColumn>("obsrequestnumber", _tableDef);
			public static readonly Meldanix.Data.CharColumn FILLERORDERNUMBER = DatabaseColumn.Create<Meldanix.Data.CharColumn>("fillerordernumber", _tableDef);
			public static readonly Meldanix.Data.CharColumn UNIVERSALSVCEID = DatabaseColumn.Create<Meldanix.Data.CharColumn>("universalsvceid", _tableDef);
			public static readonly Meldanix.Data.CharColumn UNIVERSALSVCTEXT = DatabaseColumn.Create<Meldanix.Data.CharColumn>("universalsvctext", _tableDef);
			public static readonly Meldanix.Data.DateTimeColumn OBSERVATIONDATE = DatabaseColumn.Create<Meldanix.Data.DateTimeColumn>("observationdate", _tableDef);
			public static readonly Meldanix.Data.DateTimeColumn OBSERVATIONENDDATE = DatabaseColumn.Create<Meldanix.Data.DateTimeColumn>("observationenddate", _tableDef);
			public static readonly Meldanix.Data.CharColumn COLLECTIONVOLUME = DatabaseColumn.Create<Meldanix.Data.CharColumn>("collectionvolume", _tableDef);
			public static readonly Meldanix.Data.CharColumn SPECIMENSOURCE = DatabaseColumn.Create<Meldanix.Data.CharColumn>("specimensource", _tableDef);
			public static readonly Meldanix.Data.CharColumn ORDERPRACTLASTNAME = DatabaseColumn.Create<Meldanix.Data.CharColumn>("orderpractlastname", _tableDef);
			public static readonly Meldanix.Data.DateTimeColumn RESULTSREPORTDATE = DatabaseColumn.Create<Meldanix.Data.DateTimeColumn>("resultsreportdate", _tableDef);
			public static readonly Meldanix.Data.CharColumn TESTREQUESTSTATUS = DatabaseColumn.Create<Meldanix.Data.CharColumn>("testrequeststatus", _tableDef);
			public static readonly Meldanix.Data.CharColumn QUANTITYTIMING = DatabaseColumn.Create<Meldanix.Data.CharColumn>("quantitytiming", _tableDef);
			public static readonly Meldanix.Data.CharColumn POINTOFCARETESTID = DatabaseColumn.Create<Meldanix.Data.CharColumn>("pointofcaretestid", _tableDef);
			public static readonly Meldanix.Data.CharColumn SAMPLECONTAINERS = DatabaseColumn.Create<Meldanix.Data.CharColumn>("samplecontainers", _tableDef);
			public static readonly Meldanix.Data.CharColumn COLLECTORSCOMMENT = DatabaseColumn.Create<Meldanix.Data.CharColumn>("collectorscomment", _tableDef);
			public static readonly Meldanix.Data.CharColumn TESTREQPLACERNAME = DatabaseColumn.Create<Meldanix.Data.CharColumn>("testreqplacername", _tableDef);
			public static readonly Meldanix.Data.CharColumn SPECIMENCOLLECTOR = DatabaseColumn.Create<Meldanix.Data.CharColumn>("specimencollector", _tableDef);
			public static readonly Meldanix.Data.CharColumn REPORTLABNAME = DatabaseColumn.Create<Meldanix.Data.CharColumn>("reportlabname", _tableDef);
			public static readonly Meldanix.Data.CharColumn PERFORMLABNAME = DatabaseColumn.Create<Meldanix.Data.CharColumn>("performlabname", _tableDef);
			/// <summary>
			/// All is declared after these 26 handles because static readonly initializers run in
			/// textual order. Moving the All list above them would fill it with null entries. Its
			/// order matches the column indices 0 to 25 in initTableDef.
			/// </summary>
			public static readonly Meldanix.Data.CharColumn DESTLABNAME = DatabaseColumn.Create<Meldanix.Data.CharColumn>("destlabname", _tableDef);
			///<Summary>All table columns</Summary>
			public static readonly Meldanix.Data.AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] {
				OLISORDERNUM,
				OLISPATIENTNUM,
				OLISSESSIONNUM,
				OLISPARENTORDERNUM,
				OLISORDERDATE,
				ORDERFACILITYNAME,
				OBSREQUESTNUMBER,
				FILLERORDERNUMBER,
				UNIVERSALSVCEID,
				UNIVERSALSVCTEXT,
				OBSERVATIONDATE,
				OBSERVATIONENDDATE,
				COLLECTIONVOLUME,
				SPECIMENSOURCE,
				ORDERPRACTLASTNAME,
				RESULTSREPORTDATE,
				TESTREQUESTSTATUS,
				QUANTITYTIMING,
				POINTOFCARETESTID,
				SAMPLECONTAINERS,
				COLLECTORSCOMMENT,
				TESTREQPLACERNAME,
				SPECIMENCOLLECTOR,
				REPORTLABNAME,
				PERFORMLABNAME,
				DESTLABNAME});
		}

		/// <summary>
		/// Plain constants spelled the same as the names used by the Columns handles, the property
		/// setters and initTableDef. Nothing ties these places together, so renaming a column means
		/// changing each one by hand.
		/// </summary>
		public static class ColumnNames
		{
			public const string OLISORDERNUM = "olisordernum";
			public const string OLISPATIENTNUM = "olispatientnum";
			public const string OLISSESSIONNUM = "olissessionnum";
			public const string OLISPARENTORDERNUM = "olisparentordernum";
			public const string OLISORDERDATE = "olisorderdate";
			public const string ORDERFACILITYNAME = "orderfacilityname";
			public const string OBSREQUESTNUMBER = "obsrequestnumber";
			public const string FILLERORDERNUMBER = "fillerordernumber";
			public const string UNIVERSALSVCEID = "universalsvceid";
			public const string UNIVERSALSVCTEXT = "universalsvctext";
			public const string OBSERVATIONDATE = "observationdate";
			public const string OBSERVATIONENDDATE = "observationenddate";
			public const string COLLECTIONVOLUME = "collectionvolume";
			public const string SPECIMENSOURCE = "specimensource";
			public const string ORDERPRACTLASTNAME = "orderpractlastname";
			public const string RESULTSREPORTDATE = "resultsreportdate";
			public const string TESTREQUESTSTATUS = "testrequeststatus";
			public const string QUANTITYTIMING = "quantitytiming";
			public const string POINTOFCARETESTID = "pointofcaretestid";
			public const string SAMPLECONTAINERS = "samplecontainers";
			public const string COLLECTORSCOMMENT = "collectorscomment";
			public const string TESTREQPLACERNAME = "testreqplacername";
			public const string SPECIMENCOLLECTOR = "specimencollector";
			public const string REPORTLABNAME = "reportlabname";
			public const string PERFORMLABNAME = "performlabname";
			public const string DESTLABNAME = "destlabname";
		}
		///<Summary>Name of table which will exist in database records</Summary>
		private static string _tableName;


		///<Summary>Property for Olisordernum in database table olisorder.</Summary>
		public long olisordernum
		{
			set
			{
				// Every setter in this class follows this pattern: the backing field by ref, the
				// new value, and the column name as a literal that must match the ColumnNames
				// constant of the same column.
				base.setFieldIfDifferent<long>(ref _olisordernum, value, "olisordernum");
			}
			get
			{
				// Getters return the field directly, so values the mapper writes through ref in
				// InitializeColumns show up here without ever passing through the setter.
				return _olisordernum;
			}
		}


		///<Summary>Property for Olispatientnum in database table olisorder.</Summary>
		public long olispatientnum
		{
			set
			{
				base.setFieldIfDifferent<long>(ref _olispatientnum, value, "olispatientnum");
			}
			get
			{
				return _olispatientnum;
			}
		}


		///<Summary>Property for Olissessionnum in database table olisorder.</Summary>
		public long olissessionnum
		{
			set
			{
				base.setFieldIfDifferent<long>(ref _olissessionnum, value, "olissessionnum");
			}
			get
			{
				return _olissessionnum;
			}
		}


		///<Summary>Property for Olisparentordernum in database table olisorder.</Summary>
		public string olisparentordernum
		{
			set
			{
				base.setFieldIfDifferent<string>(ref _olisparentordernum, value, "olisparentordernum");
			}
			get
			{
				return _olisparentordernum;
			}
		}


		///<Summary>Property for Olisorderdate in database table olisorder.</Summary>
		public System.DateTime olisorderdate
		{
			set
			{
				base.setFieldIfDifferent<System.DateTime>(ref _olisorderdate, value, "olisorderdate");
			}
			get
			{
				return _olisorderdate;
			}
		}


		///<Summary>Property for Orderfacilityname in database table olisorder.</Summary>
		public string orderfacilityname
		{
			set
			{
				base.setFieldIfDifferent<string>(ref _orderfacilityname, value, "orderfacilityname");
			}
			get
			{
				return _orderfacilityname;
			}
		}


		///<Summary>Property for Obsrequestnumber in database table olisorder.</Summary>
		public string obsrequestnumber
		{
			set
			{
				// obsrequestnumber, like olisparentordernum and fillerordernumber, is declared in
				// initTableDef as a 15-character column.
				base.setFieldIfDifferent<string>(ref _obsrequestnumber, value, "obsrequestnumber");
			}
			get
			{
				return _obsrequestnumber;
			}
		}


		///<Summary>Property for Fillerordernumber in database table olisorder.</Summary>
		public string fillerordernumber
		{
			set
			{
				base.setFieldIfDifferent<string>(ref _fillerordernumber, value, "fillerordernumber");
			}
			get
			{
				return _fillerordernumber;
			}
		}


		///<Summary>Property for Universalsvceid in database table olisorder.</Summary>
		public string universalsvceid
		{
			set
			{
				// universalsvceid is a 20-character column in initTableDef, while the companion
				// universalsvctext allows 200.
				base.setFieldIfDifferent<string>(ref _universalsvceid, value, "universalsvceid");
			}
			get
			{
				return _universalsvceid;
			}
		}


		///<Summary>Property for Universalsvctext in database table olisorder.</Summary>
		public string universalsvctext
		{
			set
			{
				base.setFieldIfDifferent<string>(ref _universalsvctext, value, "universalsvctext");
			}
			get
			{
				return _universalsvctext;
			}
		}


		///<Summary>Property for Observationdate in database table olisorder.</Summary>
		public System.DateTime observationdate
		{
			set
			{
				base.setFieldIfDifferent<System.DateTime>(ref _observationdate, value, "observationdate");
			}
			get
			{
				return _observationdate;
			}
		}


		///<Summary>Property for Observationenddate in database table olisorder.</Summary>
		public System.DateTime observationenddate
		{
			set
			{
				base.setFieldIfDifferent<System.DateTime>(ref _observationenddate, value, "observationenddate");
			}
			get
			{
				return _observationenddate;
			}
		}


		///<Summary>Property for Collectionvolume in database table olisorder.</Summary>
		public string collectionvolume
		{
			set
			{
				base.setFieldIfDifferent<string>(ref _collectionvolume, value, "collectionvolume");
			}
			get
			{
				return _collectionvolume;
			}
		}


		///<Summary>Property for Specimensource in database table olisorder.</Summary>
		public string specimensource
		{
			set
			{
				base.setFieldIfDifferent<string>(ref _specimensource, value, "specimensource");
			}
			get
			{
				return _specimensource;
			}
		}


		///<Summary>Property for Orderpractlastname in database table olisorder.</Summary>
		public string orderpractlastname
		{
			set
			{
				base.setFieldIfDifferent<string>(ref _orderpractlastname, value, "orderpractlastname");
			}
			get
			{
				return _orderpractlastname;
			}
		}


		///<Summary>Property for Resultsreportdate in database table olisorder.</Summary>
		public System.DateTime resultsreportdate
		{
			set
			{
				base.setFieldIfDifferent<System.DateTime>(ref _resultsreportdate, value, "resultsreportdate");
			}
			get
			{
				return _resultsreportdate;
			}
		}


		///<Summary>Property for Testrequeststatus in database table olisorder.</Summary>
		public string testrequeststatus
		{
			set
			{
				// testrequeststatus is declared in initTableDef as a one-character column, the
				// shortest text column in the table.
				base.setFieldIfDifferent<string>(ref _testrequeststatus, value, "testrequeststatus");
			}
			get
			{
				return _testrequeststatus;
			}
		}


		///<Summary>Property for Quantitytiming in database table olisorder.</Summary>
		public string quantitytiming
		{
			set
			{
				base.setFieldIfDifferent<string>(ref _quantitytiming, value, "quantitytiming");
			}
			get
			{
				return _quantitytiming;
			}
		}


		///<Summary>Property for Pointofcaretestid in database table olisorder.</Summary>
		public string pointofcaretestid
		{
			set
			{
				base.setFieldIfDifferent<string>(ref _pointofcaretestid, value, "pointofcaretestid");
			}
			get
			{
				return _pointofcaretestid;
			}
		}


		///<Summary>Property for Samplecontainers in database table olisorder.</Summary>
		public string samplecontainers
		{
			set
			{
				// samplecontainers is declared as a four-character column in initTableDef.
				base.setFieldIfDifferent<string>(ref _samplecontainers, value, "samplecontainers");
			}
			get
			{
				return _samplecontainers;
			}
		}


		///<Summary>Property for Collectorscomment in database table olisorder.</Summary>
		public string collectorscomment
		{
			set
			{
				base.setFieldIfDifferent<string>(ref _collectorscomment, value, "collectorscomment");
			}
			get
			{
				return _collectorscomment;
			}
		}


		///<Summary>Property for Testreqplacername in database table olisorder.</Summary>
		public string testreqplacername
		{
			set
			{
				base.setFieldIfDifferent<string>(ref _testreqplacername, value, "testreqplacername");
			}
			get
			{
				return _testreqplacername;
			}
		}


		///<Summary>Property for Specimencollector in database table olisorder.</Summary>
		public string specimencollector
		{
			set
			{
				base.setFieldIfDifferent<string>(ref _specimencollector, value, "specimencollector");
			}
			get
			{
				return _specimencollector;
			}
		}


		///<Summary>Property for Reportlabname in database table olisorder.</Summary>
		public string reportlabname
		{
			set
			{
				base.setFieldIfDifferent<string>(ref _reportlabname, value, "reportlabname");
			}
			get
			{
				return _reportlabname;
			}
		}


		///<Summary>Property for Performlabname in database table olisorder.</Summary>
		public string performlabname
		{
			set
			{
				base.setFieldIfDifferent<string>(ref _performlabname, value, "performlabname");
			}
			get
			{
				return _performlabname;
			}
		}


		///<Summary>Property for Destlabname in database table olisorder.</Summary>
		public string destlabname
		{
			set
			{
				// destlabname is one of six 255-character columns in initTableDef, the widest text
				// length in the table.
				base.setFieldIfDifferent<string>(ref _destlabname, value, "destlabname");
			}
			get
			{
				return _destlabname;
			}
		}


		///<Summary>The table name</Summary>
		public static string TableName
		{
			// Computed on first read and cached in _tableName. typeof(olisorder).Name yields
			// "olisorder", the same text passed to TableDefinition in initTableDef. If the class
			// were renamed, this value would change but the definition's table name would not.
			// Concurrent first reads would each compute the same string.
			get{
				if (_tableName == null) {
					_tableName = typeof(olisorder).Name;
				}
				return _tableName;
		} }


		/// <summary>
		/// Registers how this object's fields exchange values with a data mapper. The registration
		/// and the actual mapping calls are both driven by the base class.
		/// </summary>
		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			// The lambda captures this instance, so every later mapper call reads or writes the
			// fields of the object that registered it, not those of some other olisorder.
			builder.SetMapAction(new Action<IDataObjectMapper>(objectMapper =>
				{
						// Passing each field by ref gives the mapper direct access to the storage.
						// Loaded values therefore bypass the property setters and their
						// setFieldIfDifferent calls.
						objectMapper.MapColumn(ref _olisordernum, Columns.OLISORDERNUM);
						objectMapper.MapColumn(ref _olispatientnum, Columns.OLISPATIENTNUM);
						objectMapper.MapColumn(ref _olissessionnum, Columns.OLISSESSIONNUM);
						objectMapper.MapColumn(ref _olisparentordernum, Columns.OLISPARENTORDERNUM);
						objectMapper.MapColumn(ref _olisorderdate, Columns.OLISORDERDATE);
						objectMapper.MapColumn(ref _orderfacilityname, Columns.ORDERFACILITYNAME);
						objectMapper.MapColumn(ref _obsrequestnumber, Columns.OBSREQUESTNUMBER);
						objectMapper.MapColumn(ref _fillerordernumber, Columns.FILLERORDERNUMBER);
						objectMapper.MapColumn(ref _universalsvceid, Columns.UNIVERSALSVCEID);
						objectMapper.MapColumn(ref _universalsvctext, Columns.UNIVERSALSVCTEXT);
						objectMapper.MapColumn(ref _observationdate, Columns.OBSERVATIONDATE);
						objectMapper.MapColumn(ref _observationenddate, Columns.OBSERVATIONENDDATE);
						objectMapper.MapColumn(ref _collectionvolume, Columns.COLLECTIONVOLUME);
						objectMapper.MapColumn(ref _specimensource, Columns.SPECIMENSOURCE);
						objectMapper.MapColumn(ref _orderpractlastname, Columns.ORDERPRACTLASTNAME);
						objectMapper.MapColumn(ref _resultsreportdate, Columns.RESULTSREPORTDATE);
						objectMapper.MapColumn(ref _testrequeststatus, Columns.TESTREQUESTSTATUS);
						objectMapper.MapColumn(ref _quantitytiming, Columns.QUANTITYTIMING);
						objectMapper.MapColumn(ref _pointofcaretestid, Columns.POINTOFCARETESTID);
						objectMapper.MapColumn(ref _samplecontainers, Columns.SAMPLECONTAINERS);
						objectMapper.MapColumn(ref _collectorscomment, Columns.COLLECTORSCOMMENT);
						objectMapper.MapColumn(ref _testreqplacername, Columns.TESTREQPLACERNAME);
						objectMapper.MapColumn(ref _specimencollector, Columns.SPECIMENCOLLECTOR);
						objectMapper.MapColumn(ref _reportlabname, Columns.REPORTLABNAME);
						objectMapper.MapColumn(ref _performlabname, Columns.PERFORMLABNAME);
						// All 26 fields are mapped here. A new column needs its own line here, as
						// well as a field, a property, a Columns handle, a ColumnNames constant
						// and a slot in initTableDef.
						objectMapper.MapColumn(ref _destlabname, Columns.DESTLABNAME);
				}));
		}

		/// <summary>
		/// Passes dataSourceName and the LegacyKeys.OLISOrderNum selector to
		/// KeyGenerator.GenerateLegacyKey. For example, a new olisorder has olisordernum 0, so the
		/// first call assigns a generated key; a second call sees a nonzero value and does nothing.
		/// A key set by the caller beforehand, such as 42 or even a negative number, is kept as it
		/// is.
		/// </summary>
		public override void SetMaxnumKey(string dataSourceName)
		{
			if (this.olisordernum == 0)
			{
				// The number comes from the shared legacy key sequence for this data source, so it
				// has to stay unique across every record that draws from that sequence, not just
				// this table.
				// Assigning through the property rather than the field lets the base class see the
				// new primary key as a changed value.
				this.olisordernum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.OLISOrderNum);
			}
		}
		///<Summary>True if class implements non-standard maxnum key generation (not using KeyGenerator.GenerateLegacyKey)</Summary>
		public override bool UseNonStandardKeyGeneration
		{
			// Reports false, which matches SetMaxnumKey taking its key from
			// KeyGenerator.GenerateLegacyKey.
			get
			{
				return false;
			}
		}

		/// <Summary>Initializes a new instance of the <see cref='FenteLor.olisorder'> class</see>.</Summary>
		public olisorder() : 
				base()
		{
		}
		/// <summary>
		/// Builds the static schema for the table once, during type initialization, through the
		/// _tableDef initializer. It describes 26 columns and two indexes, and the index
		/// definitions reuse the column objects by position.
		/// </summary>
		internal static TableDefinition initTableDef()
		{
			// The array length must equal the number of slots filled below, indices 0 to 25. A
			// column added without enlarging the array throws IndexOutOfRangeException here, which
			// surfaces as a TypeInitializationException on first use of olisorder.
			ColumnDefinition[] columns = new ColumnDefinition[26];
			columns[0] = new ColumnDefinition("olisordernum", DataType.Long);
			// Property names the backing field as text. Renaming a field therefore has to be
			// mirrored in this string as well as in the MapColumn call.
			columns[0].Property = "_olisordernum";
			// Column 0 is the only column marked primary and the only one with a nonzero
			// MaxNumKey. IsIdentity stays false, in line with SetMaxnumKey supplying the key in
			// code.
			columns[0].IsPrimary = true;
			columns[0].IsIdentity = false;
			columns[0].MaxNumKey = 524;
			columns[1] = new ColumnDefinition("olispatientnum", DataType.Long);
			columns[1].Property = "_olispatientnum";
			columns[1].IsPrimary = false;
			columns[1].IsIdentity = false;
			columns[1].MaxNumKey = 0;
			columns[2] = new ColumnDefinition("olissessionnum", DataType.Long);
			columns[2].Property = "_olissessionnum";
			columns[2].IsPrimary = false;
			columns[2].IsIdentity = false;
			columns[2].MaxNumKey = 0;
			// Char columns take a length as the third argument; for example, olisparentordernum
			// gets 15. Long and DateTime columns are declared without one.
			columns[3] = new ColumnDefinition("olisparentordernum", DataType.Char, 15);
			columns[3].Property = "_olisparentordernum";
			columns[3].IsPrimary = false;
			columns[3].IsIdentity = false;
			columns[3].MaxNumKey = 0;
			columns[4] = new ColumnDefinition("olisorderdate", DataType.DateTime);
			columns[4].Property = "_olisorderdate";
			columns[4].IsPrimary = false;
			columns[4].IsIdentity = false;
			columns[4].MaxNumKey = 0;
			columns[5] = new ColumnDefinition("orderfacilityname", DataType.Char, 255);
			columns[5].Property = "_orderfacilityname";
			columns[5].IsPrimary = false;
			columns[5].IsIdentity = false;
			columns[5].MaxNumKey = 0;
			columns[6] = new ColumnDefinition("obsrequestnumber", DataType.Char, 15);
			columns[6].Property = "_obsrequestnumber";
			columns[6].IsPrimary = false;
			columns[6].IsIdentity = false;
			columns[6].MaxNumKey = 0;
			columns[7] = new ColumnDefinition("fillerordernumber", DataType.Char, 15);
			columns[7].Property = "_fillerordernumber";
			columns[7].IsPrimary = false;
			columns[7].IsIdentity = false;
			columns[7].MaxNumKey = 0;
			columns[8] = new ColumnDefinition("universalsvceid", DataType.Char, 20);
			columns[8].Property = "_universalsvceid";
			columns[8].IsPrimary = false;
			columns[8].IsIdentity = false;
			columns[8].MaxNumKey = 0;
			columns[9] = new ColumnDefinition("universalsvctext", DataType.Char, 200);
			columns[9].Property = "_universalsvctext";
			columns[9].IsPrimary = false;
			columns[9].IsIdentity = false;
			columns[9].MaxNumKey = 0;
			columns[10] = new ColumnDefinition("observationdate", DataType.DateTime);
			columns[10].Property = "_observationdate";
			columns[10].IsPrimary = false;
			columns[10].IsIdentity = false;
			columns[10].MaxNumKey = 0;
			columns[11] = new ColumnDefinition("observationenddate", DataType.DateTime);
			columns[11].Property = "_observationenddate";
			columns[11].IsPrimary = false;
			columns[11].IsIdentity = false;
			columns[11].MaxNumKey = 0;
			columns[12] = new ColumnDefinition("collectionvolume", DataType.Char, 37);
			columns[12].Property = "_collectionvolume";
			columns[12].IsPrimary = false;
			columns[12].IsIdentity = false;
			columns[12].MaxNumKey = 0;
			columns[13] = new ColumnDefinition("specimensource", DataType.Char, 147);
			columns[13].Property = "_specimensource";
			columns[13].IsPrimary = false;
			columns[13].IsIdentity = false;
			columns[13].MaxNumKey = 0;
			columns[14] = new ColumnDefinition("orderpractlastname", DataType.Char, 80);
			columns[14].Property = "_orderpractlastname";
			columns[14].IsPrimary = false;
			columns[14].IsIdentity = false;
			columns[14].MaxNumKey = 0;
			columns[15] = new ColumnDefinition("resultsreportdate", DataType.DateTime);
			columns[15].Property = "_resultsreportdate";
			columns[15].IsPrimary = false;
			columns[15].IsIdentity = false;
			columns[15].MaxNumKey = 0;
			columns[16] = new ColumnDefinition("testrequeststatus", DataType.Char, 1);
			columns[16].Property = "_testrequeststatus";
			columns[16].IsPrimary = false;
			columns[16].IsIdentity = false;
			columns[16].MaxNumKey = 0;
			columns[17] = new ColumnDefinition("quantitytiming", DataType.Char, 31);
			columns[17].Property = "_quantitytiming";
			columns[17].IsPrimary = false;
			columns[17].IsIdentity = false;
			columns[17].MaxNumKey = 0;
			columns[18] = new ColumnDefinition("pointofcaretestid", DataType.Char, 20);
			columns[18].Property = "_pointofcaretestid";
			columns[18].IsPrimary = false;
			columns[18].IsIdentity = false;
			columns[18].MaxNumKey = 0;
			columns[19] = new ColumnDefinition("samplecontainers", DataType.Char, 4);
			columns[19].Property = "_samplecontainers";
			columns[19].IsPrimary = false;
			columns[19].IsIdentity = false;
			columns[19].MaxNumKey = 0;
			columns[20] = new ColumnDefinition("collectorscomment", DataType.Char, 201);
			columns[20].Property = "_collectorscomment";
			columns[20].IsPrimary = false;
			columns[20].IsIdentity = false;
			columns[20].MaxNumKey = 0;
			columns[21] = new ColumnDefinition("testreqplacername", DataType.Char, 255);
			columns[21].Property = "_testreqplacername";
			columns[21].IsPrimary = false;
			columns[21].IsIdentity = false;
			columns[21].MaxNumKey = 0;
			columns[22] = new ColumnDefinition("specimencollector", DataType.Char, 255);
			columns[22].Property = "_specimencollector";
			columns[22].IsPrimary = false;
			columns[22].IsIdentity = false;
			columns[22].MaxNumKey = 0;
			columns[23] = new ColumnDefinition("reportlabname", DataType.Char, 255);
			columns[23].Property = "_reportlabname";
			columns[23].IsPrimary = false;
			columns[23].IsIdentity = false;
			columns[23].MaxNumKey = 0;
			columns[24] = new ColumnDefinition("performlabname", DataType.Char, 255);
			columns[24].Property = "_performlabname";
			columns[24].IsPrimary = false;
			columns[24].IsIdentity = false;
			columns[24].MaxNumKey = 0;
			columns[25] = new ColumnDefinition("destlabname", DataType.Char, 255);
			columns[25].Property = "_destlabname";
			columns[25].IsPrimary = false;
			columns[25].IsIdentity = false;
			columns[25].MaxNumKey = 0;
			// Two indexes are declared, and each refers to the same ColumnDefinition objects built
			// above, not to copies made by name.
			IndexDefinition[] indexes = new IndexDefinition[2];
			// olisorder1 covers only the primary column, and it is marked unique just below.
			indexes[0] = new IndexDefinition("olisorder1", new ColumnDefinition[] {
                        columns[0]}, Meldanix.Data.DbSpace.Schema);
			indexes[0].IsUnique = true;
			// olisorder2 covers olispatientnum and then olissessionnum. IsUnique is not set for it
			// here.
			indexes[1] = new IndexDefinition("olisorder2", new ColumnDefinition[] {
                        columns[1],
                        columns[2]}, Meldanix.Data.DbSpace.Schema);
			// The result carries the table name, the columns, the indexes, the Schema space, the
			// mapped type and the string "dranerel" as it stands. This object becomes _tableDef
			// and is shared by every instance.
			return new TableDefinition("olisorder", columns, indexes, Meldanix.Data.DbSpace.Schema, typeof(olisorder), "dranerel");
		}
	}

}
