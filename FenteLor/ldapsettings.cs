/*
 * Maps one row of the ldapsettings table in the shared database space to a serializable data
 * object that holds host, port, flag, credential, class-name and attribute-name settings.
 * initTableDef builds one static table definition with 23 columns, their types and lengths, and
 * marks ldapsettingsnum as the primary key. The Columns handles are created against that
 * definition, and InitializeColumns registers a map action that binds each handle to its backing
 * field by reference. Property setters hand each change to setFieldIfDifferent with the matching
 * ColumnNames string. SetMaxnumKey fills the primary key from the legacy key generator only while
 * it is still zero.
 */
using System;
using Meldanix.ADCU;
using Meldanix.Types;
using Meldanix.Data;

namespace FenteLor {
	/// <summary>
	/// The class is sealed and has only a parameterless constructor, so an instance starts with
	/// every string field at Common.Default.ONBASE_DEFAULT_STRING and every long field at 0 until
	/// the map action or a property setter changes them.
	/// </summary>
	[Serializable()]
	public sealed class ldapsettings : DataObject
	{
		#region Constants

		/// <summary>
		/// Each handle is created against the outer _tableDef, so reading any of them first runs
		/// the outer type's static initializer and finds _tableDef already built; this holds only
		/// while initTableDef never reads Columns, which would otherwise see these fields still
		/// unset.
		/// </summary>
		public static class Columns 
		{
			/// <summary>
			/// The name strings here repeat those in ColumnNames and in the ColumnDefinition
			/// entries of initTableDef, so all three spellings must be changed together.
			/// </summary>
			public static readonly CharColumn HOSTNAME = DatabaseColumn.Create<CharColumn>("hostname", _tableDef);
			public static readonly IntegerColumn HOSTPORT = DatabaseColumn.Create<IntegerColumn>("hostport", _tableDef);
			public static readonly IntegerColumn CONNECTFLAGS = DatabaseColumn.Create<IntegerColumn>("connectflags", _tableDef);
			public static readonly IntegerColumn AUTHFLAGS = DatabaseColumn.Create<IntegerColumn>("authflags", _tableDef);
			public static readonly CharColumn CONNECTUSER = DatabaseColumn.Create<CharColumn>("connectuser", _tableDef);
			public static readonly CharColumn CONNECTPASSWORD = DatabaseColumn.Create<CharColumn>("connectpassword", _tableDef);
			public static readonly CharColumn USERCLASSNAME = DatabaseColumn.Create<CharColumn>("userclassname", _tableDef);
			public static readonly CharColumn USERNAMEATTR = DatabaseColumn.Create<CharColumn>("usernameattr", _tableDef);
			public static readonly CharColumn GROUPCLASSNAME = DatabaseColumn.Create<CharColumn>("groupclassname", _tableDef);
			public static readonly CharColumn GROUPNAMEATTR = DatabaseColumn.Create<CharColumn>("groupnameattr", _tableDef);
			public static readonly IntegerColumn ASSOCIATIONFLAG = DatabaseColumn.Create<IntegerColumn>("associationflag", _tableDef);
			public static readonly CharColumn ASSOCIATIONATTR = DatabaseColumn.Create<CharColumn>("associationattr", _tableDef);
			public static readonly CharColumn BASEDISTNAME = DatabaseColumn.Create<CharColumn>("basedistname", _tableDef);
			public static readonly IntegerColumn LDAPSETTINGSNUM = DatabaseColumn.Create<IntegerColumn>("ldapsettingsnum", _tableDef);
			public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
			public static readonly IntegerColumn SEQNUM = DatabaseColumn.Create<IntegerColumn>("seqnum", _tableDef);
			public static readonly CharColumn REALNAMEATTR = DatabaseColumn.Create<CharColumn>("realnameattr", _tableDef);
			public static readonly CharColumn EMAILATTR = DatabaseColumn.Create<CharColumn>("emailattr", _tableDef);
			public static readonly CharColumn LDAPSETTINGSNAME = DatabaseColumn.Create<CharColumn>("ldapsettingsname", _tableDef);
			public static readonly CharColumn GROUPSEARCHROOT = DatabaseColumn.Create<CharColumn>("groupsearchroot", _tableDef);
			public static readonly CharColumn ASSOCVALUEATTR = DatabaseColumn.Create<CharColumn>("assocvalueattr", _tableDef);
			public static readonly IntegerColumn ENCRYPTIONTYPE = DatabaseColumn.Create<IntegerColumn>("encryptiontype", _tableDef);
			public static readonly CharColumn INITVECTORDATA = DatabaseColumn.Create<CharColumn>("initvectordata", _tableDef);
			/// <summary>
			/// All lists the 23 handles in the same order as the ColumnDefinition array and the map
			/// action. A new column therefore needs an entry in Columns, ColumnNames, the fields, a
			/// property, InitializeColumns, initTableDef and this list.
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[]
			{
				HOSTNAME,
				HOSTPORT,
				CONNECTFLAGS,
				AUTHFLAGS,
				CONNECTUSER,
				CONNECTPASSWORD,
				USERCLASSNAME,
				USERNAMEATTR,
				GROUPCLASSNAME,
				GROUPNAMEATTR,
				ASSOCIATIONFLAG,
				ASSOCIATIONATTR,
				BASEDISTNAME,
				LDAPSETTINGSNUM,
				FLAGS,
				SEQNUM,
				REALNAMEATTR,
				EMAILATTR,
				LDAPSETTINGSNAME,
				GROUPSEARCHROOT,
				ASSOCVALUEATTR,
				ENCRYPTIONTYPE,
				INITVECTORDATA
			});
		}

		/// <summary>
		/// These constants are the name argument the property setters pass to setFieldIfDifferent.
		/// Being const, they are compiled into any calling code, so a rename also means rebuilding
		/// callers outside this class that use them.
		/// </summary>
		public static class ColumnNames 
		{
			public const string HOSTNAME = "hostname";
			public const string HOSTPORT = "hostport";
			public const string CONNECTFLAGS = "connectflags";
			public const string AUTHFLAGS = "authflags";
			public const string CONNECTUSER = "connectuser";
			public const string CONNECTPASSWORD = "connectpassword";
			public const string USERCLASSNAME = "userclassname";
			public const string USERNAMEATTR = "usernameattr";
			public const string GROUPCLASSNAME = "groupclassname";
			public const string GROUPNAMEATTR = "groupnameattr";
			public const string ASSOCIATIONFLAG = "associationflag";
			public const string ASSOCIATIONATTR = "associationattr";
			public const string BASEDISTNAME = "basedistname";
			public const string LDAPSETTINGSNUM = "ldapsettingsnum";
			public const string FLAGS = "flags";
			public const string SEQNUM = "seqnum";
			public const string REALNAMEATTR = "realnameattr";
			public const string EMAILATTR = "emailattr";
			public const string LDAPSETTINGSNAME = "ldapsettingsname";
			public const string GROUPSEARCHROOT = "groupsearchroot";
			public const string ASSOCVALUEATTR = "assocvalueattr";
			public const string ENCRYPTIONTYPE = "encryptiontype";
			public const string INITVECTORDATA = "initvectordata";
		}

		#endregion // Constants

		#region Fields

		/// <summary>
		/// String fields start at Common.Default.ONBASE_DEFAULT_STRING rather than null, while
		/// every long field starts at 0.
		/// </summary>
		private string		_hostname		= Common.Default.ONBASE_DEFAULT_STRING;
		private long		_hostport;
		private long		_connectflags;
		private long		_authflags;
		private string		_connectuser	= Common.Default.ONBASE_DEFAULT_STRING;
		private string		_connectpassword = Common.Default.ONBASE_DEFAULT_STRING;
		private string		_userclassname	= Common.Default.ONBASE_DEFAULT_STRING;
		private string		_usernameattr	= Common.Default.ONBASE_DEFAULT_STRING;
		private string		_groupclassname	= Common.Default.ONBASE_DEFAULT_STRING;
		private string		_groupnameattr	= Common.Default.ONBASE_DEFAULT_STRING;
		private long		_associationflag;
		private string		_associationattr = Common.Default.ONBASE_DEFAULT_STRING;
		private string		_basedistname	= Common.Default.ONBASE_DEFAULT_STRING;
		/// <summary>
		/// _ldapsettingsnum backs the primary key column. Its starting value of 0 is how
		/// SetMaxnumKey recognises an object that has no key yet.
		/// </summary>
		private long		_ldapsettingsnum;
		private long		_flags;
		private long		_seqnum;
		private string		_realnameattr	= Common.Default.ONBASE_DEFAULT_STRING;
		private string		_emailattr	= Common.Default.ONBASE_DEFAULT_STRING;
		private string		_ldapsettingsname	= Common.Default.ONBASE_DEFAULT_STRING;
		private string		_groupsearchroot	= Common.Default.ONBASE_DEFAULT_STRING;
		private string		_assocvalueattr	= Common.Default.ONBASE_DEFAULT_STRING;
		private long		_encryptiontype;
		private string		_initvectordata	= Common.Default.ONBASE_DEFAULT_STRING;

		#endregion
	
		#region Constructors

		/// <summary>
		///     Default constructor.
		/// </summary>
		public ldapsettings() {}

		#endregion

		#region Properties

		/// <summary>
		/// Each getter returns its backing field directly. Each setter passes the field by
		/// reference with its ColumnNames constant to setFieldIfDifferent instead of assigning it.
		/// The map action in InitializeColumns also receives the fields by reference, so values it
		/// loads do not pass through these setters.
		/// </summary>
		public string hostname
		{
			get { return _hostname; }
			// No length check is made here; hostname is defined as a 255-character column, and a
			// longer string is passed on to setFieldIfDifferent unchanged.
			set { setFieldIfDifferent(ref _hostname, value, ColumnNames.HOSTNAME); }
		}

		public long hostport
		{
			get { return _hostport; }
			// The setter accepts any long, including 0 and negative values, for a column defined
			// as INTEGER in initTableDef.
			set { setFieldIfDifferent(ref _hostport, value, ColumnNames.HOSTPORT); }
		}

		public long connectflags
		{
			get { return _connectflags; }
			set { setFieldIfDifferent(ref _connectflags, value, ColumnNames.CONNECTFLAGS); }
		}

		public long authflags
		{
			get { return _authflags; }
			set { setFieldIfDifferent(ref _authflags, value, ColumnNames.AUTHFLAGS); }
		}

		public string connectuser
		{
			get { return _connectuser; }
			set { setFieldIfDifferent(ref _connectuser, value, ColumnNames.CONNECTUSER); }
		}

		public string connectpassword
		{
			get { return _connectpassword; }
			set { setFieldIfDifferent(ref _connectpassword, value, ColumnNames.CONNECTPASSWORD); }
		}

		public string userclassname
		{
			get { return _userclassname; }
			// userclassname is one of seven 100-character columns, with usernameattr,
			// groupclassname, groupnameattr, associationattr, realnameattr and emailattr. The
			// other string columns are 255 characters long.
			set { setFieldIfDifferent(ref _userclassname, value, ColumnNames.USERCLASSNAME); }
		}

		public string usernameattr
		{
			get { return _usernameattr; }
			set { setFieldIfDifferent(ref _usernameattr, value, ColumnNames.USERNAMEATTR); }
		}

		public string groupclassname
		{
			get { return _groupclassname; }
			set { setFieldIfDifferent(ref _groupclassname, value, ColumnNames.GROUPCLASSNAME); }
		}

		public string groupnameattr
		{
			get { return _groupnameattr; }
			set { setFieldIfDifferent(ref _groupnameattr, value, ColumnNames.GROUPNAMEATTR); }
		}

		public long associationflag
		{
			get { return _associationflag; }
			set { setFieldIfDifferent(ref _associationflag, value, ColumnNames.ASSOCIATIONFLAG); }
		}

		public string associationattr
		{
			get { return _associationattr; }
			set { setFieldIfDifferent(ref _associationattr, value, ColumnNames.ASSOCIATIONATTR); }
		}

		public string basedistname
		{
			get { return _basedistname; }
			set { setFieldIfDifferent(ref _basedistname, value, ColumnNames.BASEDISTNAME); }
		}

		public long ldapsettingsnum
		{
			get { return _ldapsettingsnum; }
			// A caller that sets a non-zero key before SetMaxnumKey runs keeps that key, because
			// SetMaxnumKey fills the field only when it equals 0.
			set { setFieldIfDifferent(ref _ldapsettingsnum, value, ColumnNames.LDAPSETTINGSNUM); }
		}

		public long flags
		{
			get { return _flags; }
			set { setFieldIfDifferent(ref _flags, value, ColumnNames.FLAGS); }
		}

		public long seqnum
		{
			get { return _seqnum; }
			set { setFieldIfDifferent(ref _seqnum, value, ColumnNames.SEQNUM); }
		}

		public string realnameattr
		{
			get { return _realnameattr; }
			set { setFieldIfDifferent(ref _realnameattr, value, ColumnNames.REALNAMEATTR); }
		}

		public string emailattr
		{
			get { return _emailattr; }
			set { setFieldIfDifferent(ref _emailattr, value, ColumnNames.EMAILATTR); }
		}

		public string ldapsettingsname
		{
			get { return _ldapsettingsname; }
			set { setFieldIfDifferent(ref _ldapsettingsname, value, ColumnNames.LDAPSETTINGSNAME); }
		}

		public string groupsearchroot
		{
			get { return _groupsearchroot; }
			set { setFieldIfDifferent(ref _groupsearchroot, value, ColumnNames.GROUPSEARCHROOT); }
		}

		public string assocvalueattr
		{
			get { return _assocvalueattr; }
			set { setFieldIfDifferent(ref _assocvalueattr, value, ColumnNames.ASSOCVALUEATTR); }
		}

		public long encryptiontype
		{
			get { return _encryptiontype; }
			set { setFieldIfDifferent(ref _encryptiontype, value, ColumnNames.ENCRYPTIONTYPE); }
		}

		public string initvectordata
		{
			get { return _initvectordata; }
			set { setFieldIfDifferent(ref _initvectordata, value, ColumnNames.INITVECTORDATA); }
		}

		/// <summary>
		/// Gets the table name of the schema object represented by this wrapper.
		/// </summary>
		public static string TableName
		{
			// The getter computes typeof(ldapsettings).Name once and caches it in _tableName. That
			// gives "ldapsettings", the same string initTableDef passes as the table name, so
			// renaming the class would change this value but not the table definition.
			get
			{
				if ( _tableName == null )
				{
					_tableName = typeof(ldapsettings).Name;
				}

				return _tableName;
			}
		}

		#endregion // Properties

		#region abstract methods

		/// <summary>
		/// Returns the shared static definition rather than building a new one, so every instance
		/// reports the same TableDefinition object.
		/// </summary>
		protected internal override TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}

		/// <summary>
		/// Registers a callback with the builder instead of mapping at once. The lambda captures
		/// this instance, so each MapColumn call binds a field of this particular object to its
		/// typed handle, in the same column order as initTableDef.
		/// </summary>
		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			builder.SetMapAction( (IDataObjectMapper objectMapper) =>
			{
				objectMapper.MapColumn(ref _hostname, Columns.HOSTNAME);
				objectMapper.MapColumn(ref _hostport, Columns.HOSTPORT);
				objectMapper.MapColumn(ref _connectflags, Columns.CONNECTFLAGS);
				objectMapper.MapColumn(ref _authflags, Columns.AUTHFLAGS);
				objectMapper.MapColumn(ref _connectuser, Columns.CONNECTUSER);
				objectMapper.MapColumn(ref _connectpassword, Columns.CONNECTPASSWORD);
				objectMapper.MapColumn(ref _userclassname, Columns.USERCLASSNAME);
				objectMapper.MapColumn(ref _usernameattr, Columns.USERNAMEATTR);
				objectMapper.MapColumn(ref _groupclassname, Columns.GROUPCLASSNAME);
				objectMapper.MapColumn(ref _groupnameattr, Columns.GROUPNAMEATTR);
				objectMapper.MapColumn(ref _associationflag, Columns.ASSOCIATIONFLAG);
				objectMapper.MapColumn(ref _associationattr, Columns.ASSOCIATIONATTR);
				objectMapper.MapColumn(ref _basedistname, Columns.BASEDISTNAME);
				objectMapper.MapColumn(ref _ldapsettingsnum, Columns.LDAPSETTINGSNUM);
				objectMapper.MapColumn(ref _flags, Columns.FLAGS);
				objectMapper.MapColumn(ref _seqnum, Columns.SEQNUM);
				objectMapper.MapColumn(ref _realnameattr, Columns.REALNAMEATTR);
				objectMapper.MapColumn(ref _emailattr, Columns.EMAILATTR);
				objectMapper.MapColumn(ref _ldapsettingsname, Columns.LDAPSETTINGSNAME);
				objectMapper.MapColumn(ref _groupsearchroot, Columns.GROUPSEARCHROOT);
				objectMapper.MapColumn(ref _assocvalueattr, Columns.ASSOCVALUEATTR);
				objectMapper.MapColumn(ref _encryptiontype, Columns.ENCRYPTIONTYPE);
				objectMapper.MapColumn(ref _initvectordata, Columns.INITVECTORDATA);
			});
		}

		/// <summary>
		/// Sets an appropriate key value to the primary key column if designated as needed by this type.
		/// </summary>
		public override void SetMaxnumKey(string dataSourceName)
		{
			// Only exactly 0 starts generation. An object loaded with key 5, or given a negative
			// key by a caller, is left as it is.
			if (ldapsettingsnum == 0)
			{
				// The legacy key is drawn from the named data source under
				// LegacyKeys.LDAPSettingsNum; that matches MaxNumKey = 199 on the primary key
				// column in initTableDef, and the two must be changed together.
				// Assigning through the property rather than the field routes the new key through
				// setFieldIfDifferent, so the primary key column is recorded as changed and
				// written with the row.
				ldapsettingsnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.LDAPSettingsNum);
			}
		}

		/// <summary>
		/// Fixed at false for this type; the result does not depend on any field value.
		/// </summary>
		public override bool UseNonStandardKeyGeneration
		{
			get
			{
				return false;
			}
		}

		#endregion

		#region table definition

		/// <summary>
		/// _tableDef is built once, when the type's static fields are initialized, and is shared by
		/// every instance and by all Columns handles. As a static field, it is not part of an
		/// instance's serialized state.
		/// </summary>
		[NonSerialized]
		private static TableDefinition _tableDef = initTableDef();

		/// <summary>
		/// _tableName stays null until TableName is first read.
		/// </summary>
		private static string _tableName;

		/// <summary>
		/// Each ColumnDefinition names its backing field in Property, and those strings must match
		/// the private field names exactly, so renaming a field means editing its entry here too.
		/// String columns carry a maximum length of 255 or 100. Only ldapsettingsnum is primary,
		/// with MaxNumKey 199, and the index list is empty.
		/// </summary>
		internal static TableDefinition initTableDef()
		{
			TableDefinition tableDef = new TableDefinition( "ldapsettings", new ColumnDefinition[]{
					new ColumnDefinition( "hostname", Meldanix.Data.DataType.STRING, 255 ) { Property = "_hostname", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
					new ColumnDefinition( "hostport", Meldanix.Data.DataType.INTEGER ) { Property = "_hostport", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
					new ColumnDefinition( "connectflags", Meldanix.Data.DataType.INTEGER ) { Property = "_connectflags", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
					new ColumnDefinition( "authflags", Meldanix.Data.DataType.INTEGER ) { Property = "_authflags", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
					new ColumnDefinition( "connectuser", Meldanix.Data.DataType.STRING, 255 ) { Property = "_connectuser", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
					new ColumnDefinition( "connectpassword", Meldanix.Data.DataType.STRING, 255 ) { Property = "_connectpassword", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
					new ColumnDefinition( "userclassname", Meldanix.Data.DataType.STRING, 100 ) { Property = "_userclassname", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
					new ColumnDefinition( "usernameattr", Meldanix.Data.DataType.STRING, 100 ) { Property = "_usernameattr", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
					new ColumnDefinition( "groupclassname", Meldanix.Data.DataType.STRING, 100 ) { Property = "_groupclassname", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
					new ColumnDefinition( "groupnameattr", Meldanix.Data.DataType.STRING, 100 ) { Property = "_groupnameattr", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
					new ColumnDefinition( "associationflag", Meldanix.Data.DataType.INTEGER ) { Property = "_associationflag", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
					new ColumnDefinition( "associationattr", Meldanix.Data.DataType.STRING, 100 ) { Property = "_associationattr", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
					new ColumnDefinition( "basedistname", Meldanix.Data.DataType.STRING, 255 ) { Property = "_basedistname", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
					new ColumnDefinition( "ldapsettingsnum", Meldanix.Data.DataType.INTEGER ) { Property = "_ldapsettingsnum", IsPrimary = true, IsIdentity = false, MaxNumKey = 199 },
					new ColumnDefinition( "flags", Meldanix.Data.DataType.INTEGER ) { Property = "_flags", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
					new ColumnDefinition( "seqnum", Meldanix.Data.DataType.INTEGER ) { Property = "_seqnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
					new ColumnDefinition( "realnameattr", Meldanix.Data.DataType.STRING, 100 ) { Property = "_realnameattr", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
					new ColumnDefinition( "emailattr", Meldanix.Data.DataType.STRING, 100 ) { Property = "_emailattr", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
					new ColumnDefinition( "ldapsettingsname", Meldanix.Data.DataType.STRING, 255 ) { Property = "_ldapsettingsname", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
					new ColumnDefinition( "groupsearchroot", Meldanix.Data.DataType.STRING, 255 ) { Property = "_groupsearchroot", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
					new ColumnDefinition( "assocvalueattr", Meldanix.Data.DataType.STRING, 255 ) { Property = "_assocvalueattr", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
					new ColumnDefinition( "encryptiontype", Meldanix.Data.DataType.INTEGER ) { Property = "_encryptiontype", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
					new ColumnDefinition( "initvectordata", Meldanix.Data.DataType.STRING, 255 ) { Property = "_initvectordata", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				}, new IndexDefinition[]{
				}, Meldanix.Data.DbSpace.SHARED, typeof(ldapsettings), "dranerel" );

			// A new definition object is returned on each call; this class calls it once, from the
			// _tableDef initializer.
			return tableDef;
		}

		#endregion // table definition	
	}
}
