using System;
using Meldanix;
using Meldanix.Core;
using Meldanix.Data;
using FenteLor.Common;
using Resources = FenteLor.medrec;
namespace FenteLor
{ 
	/// <summary>
	/// This type supports No Byte Array Data.
	/// </summary>		
	[Serializable()]
	public sealed class medrec : DataObject
	{
       #region Properties

		//Private fields
		private long _mrnum;
		/// <summary>
		/// String fields start at Default.ONBASE_DEFAULT_STRING rather than null, so a new record
		/// that never sets them still carries the same default the mapper writes for an unset
		/// column.
		/// </summary>
		private string? _medrecnumber = Default.ONBASE_DEFAULT_STRING;
		private long _facilitynum;
		private string? _mpinumber = Default.ONBASE_DEFAULT_STRING;
		private string? _ptfirstname = Default.ONBASE_DEFAULT_STRING;
		private string? _ptlastname = Default.ONBASE_DEFAULT_STRING;
		/// <summary>
		/// A DateTime is never null, so an unset birth date is carried as
		/// Default.ONBASE_DEFAULT_DATETIME rather than as a missing value.
		/// </summary>
		private DateTime _ptdob = Default.ONBASE_DEFAULT_DATETIME;
		private string? _ptssn = Default.ONBASE_DEFAULT_STRING;
		private long _ptsex;
		private string? _hl7source = Default.ONBASE_DEFAULT_STRING;
		private long _mpinum;
		private string? _ptmiddlename = Default.ONBASE_DEFAULT_STRING;
		private string? _birthplace = Default.ONBASE_DEFAULT_STRING;
		private string? _address1 = Default.ONBASE_DEFAULT_STRING;
		private string? _address2 = Default.ONBASE_DEFAULT_STRING;
		private string? _address3 = Default.ONBASE_DEFAULT_STRING;
		private string? _city = Default.ONBASE_DEFAULT_STRING;
		private string? _stateabbr = Default.ONBASE_DEFAULT_STRING;
		private string? _zipcode = Default.ONBASE_DEFAULT_STRING;
		private string? _mrcontactname = Default.ONBASE_DEFAULT_STRING;
		private string? _homephone = Default.ONBASE_DEFAULT_STRING;
		private string? _workphone = Default.ONBASE_DEFAULT_STRING;
		private string? _hl7root = Default.ONBASE_DEFAULT_STRING;
		private string? _cellphone = Default.ONBASE_DEFAULT_STRING;
		/// <summary>
		/// This is filled lazily by TableName. Two threads racing here can both write it, but they
		/// write the same type name, so either result is correct.
		/// </summary>
		private static string? _tableName;

		/// <summary>
		/// The static table definition stays out of instance serialization. It is rebuilt by the
		/// static initializer in each process instead of travelling with the object.
		/// </summary>
		[NonSerialized]
		private static TableDefinition _tableDef = initTableDef();
  		
		/// <summary>
		/// Accessor for the database table definition
		/// </summary>
		protected internal override TableDefinition GetTableDefinition()
		{
			// Every instance returns the one shared definition built once by initTableDef, so
			// changes to it affect all medrec objects.
			return _tableDef;
		}
    /// <summary>
		/// CSI_UNIX_DEFINITION:DATAITEM_VALIDATE: N; DESC: NUMBER(20): Admitting MR#; maxnum:177
		/// </summary>
		public long mrnum { 
			get { return _mrnum; }
			// The setter goes through setFieldIfDifferent so the field is only marked changed when
			// the value actually differs. Assigning fields directly would skip that change
			// tracking.
			set { setFieldIfDifferent(ref _mrnum, value, nameof(mrnum)); }
		}
    /// <summary>
		/// CSI_UNIX_DEFINITION:DATAITEM_VALIDATE: N; DESC: CHAR(20): Unit or Medical Record Number; maxnum:0
		/// </summary>
		public string medrecnumber { 
			get { return _medrecnumber!; }
			// The null-forgiving operator only quiets the nullable warning. Nothing here stops a
			// caller from passing null into this setter.
			set { setFieldIfDifferent(ref _medrecnumber!, value, nameof(medrecnumber)); }
		}
    /// <summary>
		/// CSI_UNIX_DEFINITION:DATAITEM_VALIDATE: N; DESC: SMALLINT: Facility to which medrecnumber belongs; maxnum:0
		/// </summary>
		public long facilitynum { 
			get { return _facilitynum; }
			set { setFieldIfDifferent(ref _facilitynum, value, nameof(facilitynum)); }
		}
    /// <summary>
		/// CSI_UNIX_DEFINITION:DATAITEM_VALIDATE: N; DESC: CHAR(20): Patient's local MPI #; maxnum:0
		/// </summary>
		public string mpinumber { 
			get { return _mpinumber!; }
			set { setFieldIfDifferent(ref _mpinumber!, value, nameof(mpinumber)); }
		}
    /// <summary>
		/// CSI_UNIX_DEFINITION:DATAITEM_VALIDATE: N; DESC: CHAR(40): MR#'s patient's first name; maxnum:0
		/// </summary>
		public string ptfirstname { 
			get { return _ptfirstname!; }
			set { setFieldIfDifferent(ref _ptfirstname!, value, nameof(ptfirstname)); }
		}
    /// <summary>
		/// CSI_UNIX_DEFINITION:DATAITEM_VALIDATE: N; DESC: CHAR(100): MR#'s patient Last Name; maxnum:0
		/// </summary>
		public string ptlastname { 
			get { return _ptlastname!; }
			set { setFieldIfDifferent(ref _ptlastname!, value, nameof(ptlastname)); }
		}
    /// <summary>
		/// CSI_UNIX_DEFINITION:DATAITEM_VALIDATE: N; DESC: DATE: Patient's birthdate - entry is limited by OnBase; maxnum:0
		/// </summary>
		public DateTime ptdob { 
			get { return _ptdob; }
			set { setFieldIfDifferent(ref _ptdob, value, nameof(ptdob)); }
		}
    /// <summary>
		/// CSI_UNIX_DEFINITION:DATAITEM_VALIDATE: N; DESC: CHAR(20): Patient's SSN; maxnum:0
		/// </summary>
		public string ptssn { 
			get { return _ptssn!; }
			set { setFieldIfDifferent(ref _ptssn!, value, nameof(ptssn)); }
		}
    /// <summary>
		/// CSI_UNIX_DEFINITION:DATAITEM_VALIDATE: N; DESC: SMALLINT: Sex code for the patient that is specified in the cutable(sexcode); maxnum:0
		/// </summary>
		public long ptsex { 
			get { return _ptsex; }
			set { setFieldIfDifferent(ref _ptsex, value, nameof(ptsex)); }
		}
    /// <summary>
		/// CSI_UNIX_DEFINITION:DATAITEM_VALIDATE: N; DESC: CHAR(50): HL7 Message Source; maxnum:0
		/// </summary>
		public string hl7source { 
			get { return _hl7source!; }
			set { setFieldIfDifferent(ref _hl7source!, value, nameof(hl7source)); }
		}
    /// <summary>
		/// CSI_UNIX_DEFINITION:DATAITEM_VALIDATE: N; DESC: SMALLINT: Facility to which medrecnumber belongs; maxnum:0
		/// </summary>
		public long mpinum { 
			// This description repeats the facilitynum text word for word. The code itself only
			// shows that mpinum is a separate integer column.
			get { return _mpinum; }
			set { setFieldIfDifferent(ref _mpinum, value, nameof(mpinum)); }
		}
    /// <summary>
		/// CSI_UNIX_DEFINITION:DATAITEM_VALIDATE: N; DESC: CHAR(36): Middle Name / Middle Initial; maxnum:0
		/// </summary>
		public string ptmiddlename { 
			get { return _ptmiddlename!; }
			set { setFieldIfDifferent(ref _ptmiddlename!, value, nameof(ptmiddlename)); }
		}
    /// <summary>
		/// CSI_UNIX_DEFINITION:DATAITEM_VALIDATE: N; DESC: CHAR(75): Birth Place; maxnum:0
		/// </summary>
		public string birthplace { 
			get { return _birthplace!; }
			set { setFieldIfDifferent(ref _birthplace!, value, nameof(birthplace)); }
		}
    /// <summary>
		/// CSI_UNIX_DEFINITION:DATAITEM_VALIDATE: N; DESC: CHAR(80): Address 1; maxnum:0
		/// </summary>
		public string address1 { 
			get { return _address1!; }
			set { setFieldIfDifferent(ref _address1!, value, nameof(address1)); }
		}
    /// <summary>
		/// CSI_UNIX_DEFINITION:DATAITEM_VALIDATE: N; DESC: CHAR(80): Address 2; maxnum:0
		/// </summary>
		public string address2 { 
			get { return _address2!; }
			set { setFieldIfDifferent(ref _address2!, value, nameof(address2)); }
		}
    /// <summary>
		/// CSI_UNIX_DEFINITION:DATAITEM_VALIDATE: N; DESC: CHAR(80): Address 3; maxnum:0
		/// </summary>
		public string address3 { 
			get { return _address3!; }
			set { setFieldIfDifferent(ref _address3!, value, nameof(address3)); }
		}
    /// <summary>
		/// CSI_UNIX_DEFINITION:DATAITEM_VALIDATE: N; DESC: CHAR(200): City Name; maxnum:0
		/// </summary>
		public string city { 
			get { return _city!; }
			set { setFieldIfDifferent(ref _city!, value, nameof(city)); }
		}
    /// <summary>
		/// CSI_UNIX_DEFINITION:DATAITEM_VALIDATE: N; DESC: CHAR(2): State Abbreviation; maxnum:0
		/// </summary>
		public string stateabbr { 
			get { return _stateabbr!; }
			set { setFieldIfDifferent(ref _stateabbr!, value, nameof(stateabbr)); }
		}
    /// <summary>
		/// CSI_UNIX_DEFINITION:DATAITEM_VALIDATE: N; DESC: CHAR(10): Zip Code; maxnum:0
		/// </summary>
		public string zipcode { 
			get { return _zipcode!; }
			set { setFieldIfDifferent(ref _zipcode!, value, nameof(zipcode)); }
		}
    /// <summary>
		/// CSI_UNIX_DEFINITION:DATAITEM_VALIDATE: N; DESC: CHAR(100): Description/Name of the contact; maxnum:0
		/// </summary>
		public string mrcontactname { 
			get { return _mrcontactname!; }
			set { setFieldIfDifferent(ref _mrcontactname!, value, nameof(mrcontactname)); }
		}
    /// <summary>
		/// CSI_UNIX_DEFINITION:DATAITEM_VALIDATE: N; DESC: CHAR(30): The home phone number for the patient.          Default for all HL7 messages to take the first occurance always; maxnum:0
		/// </summary>
		public string homephone { 
			get { return _homephone!; }
			set { setFieldIfDifferent(ref _homephone!, value, nameof(homephone)); }
		}
    /// <summary>
		/// CSI_UNIX_DEFINITION:DATAITEM_VALIDATE: N; DESC: CHAR(30): The work phone number for the patient; maxnum:0
		/// </summary>
		public string workphone { 
			get { return _workphone!; }
			set { setFieldIfDifferent(ref _workphone!, value, nameof(workphone)); }
		}
    /// <summary>
		/// CSI_UNIX_DEFINITION:DATAITEM_VALIDATE: N; DESC: CHAR(120): HL7 Superset This Root Was Spawned From; maxnum:0
		/// </summary>
		public string hl7root { 
			get { return _hl7root!; }
			set { setFieldIfDifferent(ref _hl7root!, value, nameof(hl7root)); }
		}
    /// <summary>
		/// CSI_UNIX_DEFINITION:DATAITEM_VALIDATE: N; DESC: CHAR(32): patient's mobile telephone number; maxnum:0
		/// </summary>
		public string cellphone { 
			get { return _cellphone!; }
			set { setFieldIfDifferent(ref _cellphone!, value, nameof(cellphone)); }
		}
    /// <summary>
		/// Gets the table name on which this object is based.
		/// </summary>
		public static string TableName
		{
			get
			{
				// A null check rather than an empty check, so the type name is computed at most
				// once per successful assignment.
				if (_tableName == null)
				{
					// The name comes from the class name, so renaming the class changes this
					// value. The name passed to TableDefinition in initTableDef is a separate
					// literal and would not follow.
					_tableName = typeof(medrec).Name;
				}
				return _tableName;
			}
		}

		#endregion

		#region Script Generation
		/// <summary>
		/// The static definition of the columns belonging to this table
		/// </summary>
		public static class Columns
		{
			#pragma warning disable 1591

			/// <summary>
			/// Columns are bound to _tableDef by name through nameof. A property rename must match
			/// the ColumnDefinition name in initTableDef, or this lookup will not line up.
			/// </summary>
			public static readonly IntegerColumn MRNUM = DatabaseColumn.Create<IntegerColumn>(nameof(mrnum), _tableDef);
			public static readonly CharColumn MEDRECNUMBER = DatabaseColumn.Create<CharColumn>(nameof(medrecnumber), _tableDef);
			public static readonly IntegerColumn FACILITYNUM = DatabaseColumn.Create<IntegerColumn>(nameof(facilitynum), _tableDef);
			public static readonly CharColumn MPINUMBER = DatabaseColumn.Create<CharColumn>(nameof(mpinumber), _tableDef);
			public static readonly CharColumn PTFIRSTNAME = DatabaseColumn.Create<CharColumn>(nameof(ptfirstname), _tableDef);
			public static readonly CharColumn PTLASTNAME = DatabaseColumn.Create<CharColumn>(nameof(ptlastname), _tableDef);
			public static readonly DateTimeColumn PTDOB = DatabaseColumn.Create<DateTimeColumn>(nameof(ptdob), _tableDef);
			public static readonly CharColumn PTSSN = DatabaseColumn.Create<CharColumn>(nameof(ptssn), _tableDef);
			public static readonly IntegerColumn PTSEX = DatabaseColumn.Create<IntegerColumn>(nameof(ptsex), _tableDef);
			public static readonly CharColumn HL7SOURCE = DatabaseColumn.Create<CharColumn>(nameof(hl7source), _tableDef);
			public static readonly IntegerColumn MPINUM = DatabaseColumn.Create<IntegerColumn>(nameof(mpinum), _tableDef);
			public static readonly CharColumn PTMIDDLENAME = DatabaseColumn.Create<CharColumn>(nameof(ptmiddlename), _tableDef);
			public static readonly CharColumn BIRTHPLACE = DatabaseColumn.Create<CharColumn>(nameof(birthplace), _tableDef);
			public static readonly CharColumn ADDRESS1 = DatabaseColumn.Create<CharColumn>(nameof(address1), _tableDef);
			public static readonly CharColumn ADDRESS2 = DatabaseColumn.Create<CharColumn>(nameof(address2), _tableDef);
			public static readonly CharColumn ADDRESS3 = DatabaseColumn.Create<CharColumn>(nameof(address3), _tableDef);
			public static readonly CharColumn CITY = DatabaseColumn.Create<CharColumn>(nameof(city), _tableDef);
			public static readonly CharColumn STATEABBR = DatabaseColumn.Create<CharColumn>(nameof(stateabbr), _tableDef);
			public static readonly CharColumn ZIPCODE = DatabaseColumn.Create<CharColumn>(nameof(zipcode), _tableDef);
			public static readonly CharColumn MRCONTACTNAME = DatabaseColumn.Create<CharColumn>(nameof(mrcontactname), _tableDef);
			public static readonly CharColumn HOMEPHONE = DatabaseColumn.Create<CharColumn>(nameof(homephone), _tableDef);
			public static readonly CharColumn WORKPHONE = DatabaseColumn.Create<CharColumn>(nameof(workphone), _tableDef);
			public static readonly CharColumn HL7ROOT = DatabaseColumn.Create<CharColumn>(nameof(hl7root), _tableDef);
			public static readonly CharColumn CELLPHONE = DatabaseColumn.Create<CharColumn>(nameof(cellphone), _tableDef);
			/// <summary>
			/// All lists the columns in the same order as the definition array, which is the order
			/// a maintainer should keep when adding a column.
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] {
				MRNUM,
				MEDRECNUMBER,
				FACILITYNUM,
				MPINUMBER,
				PTFIRSTNAME,
				PTLASTNAME,
				PTDOB,
				PTSSN,
				PTSEX,
				HL7SOURCE,
				MPINUM,
				PTMIDDLENAME,
				BIRTHPLACE,
				ADDRESS1,
				ADDRESS2,
				ADDRESS3,
				CITY,
				STATEABBR,
				ZIPCODE,
				MRCONTACTNAME,
				HOMEPHONE,
				WORKPHONE,
				HL7ROOT,
				CELLPHONE });
			#pragma warning restore 1591
		}

		/// <summary>
		/// The static definition of the column names for this table
		/// </summary>
		public static class ColumnNames
		{
			#pragma warning disable 1591
			/// <summary>
			/// These literals must equal the nameof values used in initTableDef. They are not
			/// derived from them, so renaming a property leaves these unchanged.
			/// </summary>
			public const string MRNUM = "mrnum";
			public const string MEDRECNUMBER = "medrecnumber";
			public const string FACILITYNUM = "facilitynum";
			public const string MPINUMBER = "mpinumber";
			public const string PTFIRSTNAME = "ptfirstname";
			public const string PTLASTNAME = "ptlastname";
			public const string PTDOB = "ptdob";
			public const string PTSSN = "ptssn";
			public const string PTSEX = "ptsex";
			public const string HL7SOURCE = "hl7source";
			public const string MPINUM = "mpinum";
			public const string PTMIDDLENAME = "ptmiddlename";
			public const string BIRTHPLACE = "birthplace";
			public const string ADDRESS1 = "address1";
			public const string ADDRESS2 = "address2";
			public const string ADDRESS3 = "address3";
			public const string CITY = "city";
			public const string STATEABBR = "stateabbr";
			public const string ZIPCODE = "zipcode";
			public const string MRCONTACTNAME = "mrcontactname";
			public const string HOMEPHONE = "homephone";
			public const string WORKPHONE = "workphone";
			public const string HL7ROOT = "hl7root";
			public const string CELLPHONE = "cellphone";
			#pragma warning restore 1591
		}

		/// <summary>
		/// Initializes the column objects
		/// </summary>
		protected override void InitializeColumns( DatabaseColumnBuilder builder )
		{
			// The map action ties each backing field by ref to its column. A field left out here
			// is neither loaded from nor saved to the database.
			builder.SetMapAction(( objectMapper ) =>
			{
				objectMapper.MapColumn( ref _mrnum, Columns.MRNUM );
				objectMapper.MapColumn( ref _medrecnumber, Columns.MEDRECNUMBER );
				objectMapper.MapColumn( ref _facilitynum, Columns.FACILITYNUM );
				objectMapper.MapColumn( ref _mpinumber, Columns.MPINUMBER );
				objectMapper.MapColumn( ref _ptfirstname, Columns.PTFIRSTNAME );
				objectMapper.MapColumn( ref _ptlastname, Columns.PTLASTNAME );
				objectMapper.MapColumn( ref _ptdob, Columns.PTDOB );
				objectMapper.MapColumn( ref _ptssn, Columns.PTSSN );
				objectMapper.MapColumn( ref _ptsex, Columns.PTSEX );
				objectMapper.MapColumn( ref _hl7source, Columns.HL7SOURCE );
				objectMapper.MapColumn( ref _mpinum, Columns.MPINUM );
				objectMapper.MapColumn( ref _ptmiddlename, Columns.PTMIDDLENAME );
				objectMapper.MapColumn( ref _birthplace, Columns.BIRTHPLACE );
				objectMapper.MapColumn( ref _address1, Columns.ADDRESS1 );
				objectMapper.MapColumn( ref _address2, Columns.ADDRESS2 );
				objectMapper.MapColumn( ref _address3, Columns.ADDRESS3 );
				objectMapper.MapColumn( ref _city, Columns.CITY );
				objectMapper.MapColumn( ref _stateabbr, Columns.STATEABBR );
				objectMapper.MapColumn( ref _zipcode, Columns.ZIPCODE );
				objectMapper.MapColumn( ref _mrcontactname, Columns.MRCONTACTNAME );
				objectMapper.MapColumn( ref _homephone, Columns.HOMEPHONE );
				objectMapper.MapColumn( ref _workphone, Columns.WORKPHONE );
				objectMapper.MapColumn( ref _hl7root, Columns.HL7ROOT );
				objectMapper.MapColumn( ref _cellphone, Columns.CELLPHONE );
			});
		}

		/// <summary>
		/// Sets the max num key, where applicable
		/// </summary>
		/// <param name="dataSourceName">The data source name</param>
		public override void SetMaxnumKey(String dataSourceName)
		{
			// Zero means no key has been assigned yet. An mrnum that is already set is never
			// overwritten, so calling this twice is harmless.
			if (mrnum == 0)
			{
				// The key comes from the legacy counter for MRNum, which matches MaxNumKey = 177
				// on the mrnum column definition.
				// This assignment goes through the property setter, so the new key is recorded as
				// a change and will be written on save.
				mrnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.MRNum);
			}
		}

		/// <summary>
		/// Indicates whether or not to use non-standard key generation
		/// </summary>
		public override bool UseNonStandardKeyGeneration
		{
			get
			{
				// Returning false keeps key assignment on the standard path, where SetMaxnumKey
				// supplies mrnum.
				return false;
			}
		}
		
		internal static TableDefinition initTableDef()
		{
			// The index definitions below pick columns by position in this array. Inserting or
			// reordering an entry silently shifts every index that uses a later position.
			var columns = new ColumnDefinition[]
			{
				new ColumnDefinition(nameof(mrnum), DataType.Integer)
                {
					// Property names the private backing field, so it must match the field name
					// exactly; nameof is not used here.
					Property = "_mrnum",
					IsPrimary = true,
					IsIdentity = false,
					MaxNumKey = 177
				},
				new ColumnDefinition(nameof(medrecnumber), DataType.Char, 20L)
                {
					Property = "_medrecnumber",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0
				},
				new ColumnDefinition(nameof(facilitynum), DataType.Integer)
                {
					Property = "_facilitynum",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0
				},
				new ColumnDefinition(nameof(mpinumber), DataType.Char, 20L)
                {
					Property = "_mpinumber",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0
				},
				new ColumnDefinition(nameof(ptfirstname), DataType.Char, 40L)
                {
					Property = "_ptfirstname",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0
				},
				new ColumnDefinition(nameof(ptlastname), DataType.Char, 100L)
                {
					Property = "_ptlastname",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0
				},
				new ColumnDefinition(nameof(ptdob), DataType.DateTime)
                {
					Property = "_ptdob",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0
				},
				new ColumnDefinition(nameof(ptssn), DataType.Char, 20L)
                {
					Property = "_ptssn",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0
				},
				new ColumnDefinition(nameof(ptsex), DataType.Integer)
                {
					Property = "_ptsex",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0
				},
				new ColumnDefinition(nameof(hl7source), DataType.Char, 50L)
                {
					Property = "_hl7source",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0
				},
				new ColumnDefinition(nameof(mpinum), DataType.Integer)
                {
					Property = "_mpinum",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0
				},
				new ColumnDefinition(nameof(ptmiddlename), DataType.Char, 36L)
                {
					Property = "_ptmiddlename",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0
				},
				new ColumnDefinition(nameof(birthplace), DataType.Char, 75L)
                {
					Property = "_birthplace",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0
				},
				new ColumnDefinition(nameof(address1), DataType.Char, 80L)
                {
					Property = "_address1",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0
				},
				new ColumnDefinition(nameof(address2), DataType.Char, 80L)
                {
					Property = "_address2",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0
				},
				new ColumnDefinition(nameof(address3), DataType.Char, 80L)
                {
					Property = "_address3",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0
				},
				new ColumnDefinition(nameof(city), DataType.Char, 200L)
                {
					Property = "_city",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0
				},
				new ColumnDefinition(nameof(stateabbr), DataType.Char, 2L)
                {
					Property = "_stateabbr",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0
				},
				new ColumnDefinition(nameof(zipcode), DataType.Char, 10L)
                {
					Property = "_zipcode",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0
				},
				new ColumnDefinition(nameof(mrcontactname), DataType.Char, 100L)
                {
					Property = "_mrcontactname",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0
				},
				new ColumnDefinition(nameof(homephone), DataType.Char, 30L)
                {
					Property = "_homephone",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0
				},
				new ColumnDefinition(nameof(workphone), DataType.Char, 30L)
                {
					Property = "_workphone",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0
				},
				new ColumnDefinition(nameof(hl7root), DataType.Char, 120L)
                {
					Property = "_hl7root",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0
				},
				new ColumnDefinition(nameof(cellphone), DataType.Char, 32L)
                {
					Property = "_cellphone",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0
				}
			};
			
			// Positions used here are 0 mrnum, 1 medrecnumber, 3 mpinumber, 4 ptfirstname, 5
			// ptlastname, 7 ptssn, 10 mpinum and 22 hl7root. For example, medrec6 covers last name
			// then first name.
			var indices = new IndexDefinition[]
			{
				new IndexDefinition("medrec2",
					new ColumnDefinition[]
						{ columns[1], columns[3] },
					DbSpace.Dranerel),
				new IndexDefinition("medrec3",
					new ColumnDefinition[]
						{ columns[3], columns[1] },
					DbSpace.Dranerel),
				new IndexDefinition("medrec4",
					new ColumnDefinition[]
						{ columns[10], columns[1], columns[7] },
					DbSpace.Dranerel),
				new IndexDefinition("medrec6",
					new ColumnDefinition[]
						{ columns[5], columns[4] },
					DbSpace.Dranerel),
				new IndexDefinition("medrec7",
					new ColumnDefinition[]
						{ columns[1], columns[10] },
					DbSpace.Dranerel),
				new IndexDefinition("medrec9",
					new ColumnDefinition[]
						{ columns[0] },
					DbSpace.Dranerel)
				{
					// mrnum is both the primary key and uniquely indexed, so a duplicate legacy
					// key fails on insert.
					IsUnique = true
				},
				new IndexDefinition("medrec10",
					new ColumnDefinition[]
						{ columns[1], columns[22] },
					DbSpace.Dranerel)
				{
					// A medrecnumber may repeat across hl7root values, but a pair of the same
					// medrecnumber and the same hl7root is rejected.
					IsUnique = true
				}
			};
			// The table name "medrec" is written out here rather than taken from TableName, so the
			// two only agree while the class keeps this name.
			return new TableDefinition("medrec", columns, indices, DbSpace.Dranerel, typeof(medrec), "dranerel");
		}
		#endregion
    
	}
}
