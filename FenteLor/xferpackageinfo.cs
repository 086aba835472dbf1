/*
 * Maps one row of the xferpackageinfo table onto an object. Fourteen private fields back public
 * properties, and the static table definition built by initTableDef describes the same fourteen
 * columns with their types, sizes and single-column primary key. The Columns and ColumnNames
 * classes expose those columns for queries and data binding, and InitializeColumns ties each
 * backing field to its Columns entry for the mapper. The static _tableDef is built when the class
 * is first touched, and it has to exist before Columns is initialized because every column is
 * created against it. Before a new row is stored, SetMaxnumKey fills a zero key from the legacy
 * key generator.
 */
using System;
using System.Collections.Generic;
using Meldanix.ADCU;
using Meldanix.Data;
using FenteLor.Common;

namespace FenteLor
{
	/// <summary>
	/// XFERPACKAGEINFO contains the fields we need added to support OnBase to OnBase transfers enabled by PackageInfo.
	/// </summary>
	[Serializable]
	public sealed class xferpackageinfo : DataObject 
	{
		/// <summary>
		/// Cached by TableName on its first read and null until then.
		/// </summary>
		static string _tableName;
        /// <summary>
        /// Built once by the static initializer. Columns reads this field while creating each
        /// column, and that works because reaching it from Columns first runs this class's static
        /// initialization. initTableDef must therefore not refer to Columns, or Columns would see
        /// this field while it is still null.
        /// </summary>
        [System.NonSerialized] private static Meldanix.Data.TableDefinition _tableDef = initTableDef(); 
        /// <summary>
        /// Hands the shared static definition to the base class, so every instance returns the same
        /// object.
        /// </summary>
        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }
		///<summary>
		///xferpackagenum is the key field for a package definition
		///</summary>
		private long _xferpackagenum;

		/// <summary>
		/// String fields start at the shared default string rather than null, while the long fields
		/// start at 0 until they are set or mapped.
		/// </summary>
		private string _packagename = Default.ONBASE_DEFAULT_STRING;
		private string _serverpackageid = Default.ONBASE_DEFAULT_STRING;
		private long _xferreceivernum;
		private long _cqnum;
		private long _eformitemtypenum;
		private long _envelopenum;
		private string _recipaddress = Default.ONBASE_DEFAULT_STRING;
		private string _emailaddress = Default.ONBASE_DEFAULT_STRING;
		private string _configxml = Default.ONBASE_DEFAULT_STRING;
		private long _fileidversion;
		private long _flags;
		private string _autonamestring = Default.ONBASE_DEFAULT_STRING;
		private long _maxpackagesize;

		#region Properties
		/// <summary>
		/// Get/set 'xferpackagenum'.
		/// </summary>
		public long xferpackagenum
		{
			get  { return _xferpackagenum; }
			// Each setter passes the backing field by reference, together with a name equal to its
			// ColumnNames constant, to the base class helper; every other property below follows
			// the same pattern.
			set  { setFieldIfDifferent(ref _xferpackagenum, value, "xferpackagenum"); }
		}

		/// <summary>
		/// Get/set 'packagename'.
		/// </summary>
		public string packagename
		{
			get  { return _packagename; }
			set  { setFieldIfDifferent(ref _packagename, value, "packagename"); }
		}

		/// <summary>
		/// Get/set 'serverpackageid'.
		/// </summary>
		public string serverpackageid
		{
			get  { return _serverpackageid; }
			set  { setFieldIfDifferent(ref _serverpackageid, value, "serverpackageid"); }
		}

		/// <summary>
		/// Get/set 'xferreceivernum'.
		/// </summary>
		public long xferreceivernum
		{
			get  { return _xferreceivernum; }
			set  { setFieldIfDifferent(ref _xferreceivernum, value, "xferreceivernum"); }
		}

		/// <summary>
		/// Get/set 'cqnum'.
		/// </summary>
		public long cqnum
		{
			get  { return _cqnum; }
			set  { setFieldIfDifferent(ref _cqnum, value, "cqnum"); }
		}

		/// <summary>
		/// Get/set 'eformitemtypenum'.
		/// </summary>
		public long eformitemtypenum
		{
			get  { return _eformitemtypenum; }
			set  { setFieldIfDifferent(ref _eformitemtypenum, value, "eformitemtypenum"); }
		}

		/// <summary>
		/// Get/set 'envelopenum'.
		/// </summary>
		public long envelopenum
		{
			get  { return _envelopenum; }
			set  { setFieldIfDifferent(ref _envelopenum, value, "envelopenum"); }
		}

		/// <summary>
		/// Get/set 'recipaddress'.
		/// </summary>
		public string recipaddress
		{
			get  { return _recipaddress; }
			set  { setFieldIfDifferent(ref _recipaddress, value, "recipaddress"); }
		}

		/// <summary>
		/// Get/set 'emailaddress'.
		/// </summary>
		public string emailaddress
		{
			get  { return _emailaddress; }
			set  { setFieldIfDifferent(ref _emailaddress, value, "emailaddress"); }
		}

		/// <summary>
		/// Get/set 'configxml'.
		/// </summary>
		public string configxml
		{
			get  { return _configxml; }
			set  { setFieldIfDifferent(ref _configxml, value, "configxml"); }
		}

		/// <summary>
		/// Get/set 'fileidversion'.
		/// </summary>
		public long fileidversion
		{
			get  { return _fileidversion; }
			set  { setFieldIfDifferent(ref _fileidversion, value, "fileidversion"); }
		}

		/// <summary>
		/// Get/set 'flags'.
		/// </summary>
		public long flags
		{
			get  { return _flags; }
			set  { setFieldIfDifferent(ref _flags, value, "flags"); }
		}

		/// <summary>
		/// Get/set 'autonamestring'.
		/// </summary>
		public string autonamestring
		{
			get  { return _autonamestring; }
			set  { setFieldIfDifferent(ref _autonamestring, value, "autonamestring"); }
		}

		/// <summary>
		/// Get/set 'maxpackagesize'.
		/// </summary>
		public long maxpackagesize
		{
			get  { return _maxpackagesize; }
			set  { setFieldIfDifferent(ref _maxpackagesize, value, "maxpackagesize"); }
		}

		#endregion
		#region Inner classes to describe database characteristics
		/// <summary>
		/// Database column definitions: use for Column objects in queries, e.g., xferpackageinfo.Columns.XFERPACKAGENUM
		/// </summary>
		public static class Columns
		{
			/// <summary>
			/// Each column is created against _tableDef under the same name as its
			/// ColumnDefinition, and the generic type follows the declared DataType: Integer
			/// becomes IntegerColumn and Char becomes CharColumn.
			/// </summary>
			public static readonly IntegerColumn XFERPACKAGENUM = DatabaseColumn.Create<IntegerColumn>("xferpackagenum", _tableDef);
			public static readonly CharColumn PACKAGENAME = DatabaseColumn.Create<CharColumn>("packagename", _tableDef);
			public static readonly CharColumn SERVERPACKAGEID = DatabaseColumn.Create<CharColumn>("serverpackageid", _tableDef);
			public static readonly IntegerColumn XFERRECEIVERNUM = DatabaseColumn.Create<IntegerColumn>("xferreceivernum", _tableDef);
			public static readonly IntegerColumn CQNUM = DatabaseColumn.Create<IntegerColumn>("cqnum", _tableDef);
			public static readonly IntegerColumn EFORMITEMTYPENUM = DatabaseColumn.Create<IntegerColumn>("eformitemtypenum", _tableDef);
			public static readonly IntegerColumn ENVELOPENUM = DatabaseColumn.Create<IntegerColumn>("envelopenum", _tableDef);
			public static readonly CharColumn RECIPADDRESS = DatabaseColumn.Create<CharColumn>("recipaddress", _tableDef);
			public static readonly CharColumn EMAILADDRESS = DatabaseColumn.Create<CharColumn>("emailaddress", _tableDef);
			/// <summary>
			/// configxml is the one column declared as DataType.String, with size 64000, so it is
			/// exposed as a VarcharColumn rather than a CharColumn.
			/// </summary>
			public static readonly VarcharColumn CONFIGXML = DatabaseColumn.Create<VarcharColumn>("configxml", _tableDef);
			public static readonly IntegerColumn FILEIDVERSION = DatabaseColumn.Create<IntegerColumn>("fileidversion", _tableDef);
			public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
			public static readonly CharColumn AUTONAMESTRING = DatabaseColumn.Create<CharColumn>("autonamestring", _tableDef);
			public static readonly IntegerColumn MAXPACKAGESIZE = DatabaseColumn.Create<IntegerColumn>("maxpackagesize", _tableDef);
			/// <summary>
			/// All lists the fourteen columns in the same order as the definitions in initTableDef,
			/// so a column added there needs to be added here as well.
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create((IEnumerable<DatabaseColumn>)new DatabaseColumn[] { XFERPACKAGENUM, PACKAGENAME, SERVERPACKAGEID, XFERRECEIVERNUM, CQNUM, EFORMITEMTYPENUM, ENVELOPENUM, RECIPADDRESS, EMAILADDRESS, CONFIGXML, FILEIDVERSION, FLAGS, AUTONAMESTRING, MAXPACKAGESIZE });

		}

		/// <summary>
		/// Database column name definitions: useful for data binding.
		/// </summary>
		public static class ColumnNames
		{
			/// <summary>
			/// These are compile-time constants equal to the column names, so they can appear in
			/// attributes and switch cases where a Columns object cannot.
			/// </summary>
			public const string XFERPACKAGENUM  = "xferpackagenum";
			public const string PACKAGENAME  = "packagename";
			public const string SERVERPACKAGEID  = "serverpackageid";
			public const string XFERRECEIVERNUM  = "xferreceivernum";
			public const string CQNUM  = "cqnum";
			public const string EFORMITEMTYPENUM  = "eformitemtypenum";
			public const string ENVELOPENUM  = "envelopenum";
			public const string RECIPADDRESS  = "recipaddress";
			public const string EMAILADDRESS  = "emailaddress";
			public const string CONFIGXML  = "configxml";
			public const string FILEIDVERSION  = "fileidversion";
			public const string FLAGS  = "flags";
			public const string AUTONAMESTRING  = "autonamestring";
			public const string MAXPACKAGESIZE  = "maxpackagesize";
		}

        #endregion

		/// <summary>
		/// Name of the table to which this object belongs
		/// </summary>
		public static string TableName
		{
			get 
			{
				// The name is computed lazily from the type name, which gives "xferpackageinfo",
				// the same text passed as the table name in initTableDef.
				if(_tableName == null)
				{
					_tableName = typeof(xferpackageinfo).Name;
				}
				return _tableName;
			}
		} 

        /// <summary>
        /// Initialize the column buffer.  
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // The map action receives each backing field by reference along with its column, so
            // the mapper works on the fields directly instead of going through the property
            // setters. The order follows the column definitions.
            builder.SetMapAction(delegate(IDataObjectMapper objectMapper)
                                     {
                                         objectMapper.MapColumn(ref _xferpackagenum, Columns.XFERPACKAGENUM);
                                         objectMapper.MapColumn(ref _packagename, Columns.PACKAGENAME);
                                         objectMapper.MapColumn(ref _serverpackageid, Columns.SERVERPACKAGEID);
                                         objectMapper.MapColumn(ref _xferreceivernum, Columns.XFERRECEIVERNUM);
                                         objectMapper.MapColumn(ref _cqnum, Columns.CQNUM);
                                         objectMapper.MapColumn(ref _eformitemtypenum, Columns.EFORMITEMTYPENUM);
                                         objectMapper.MapColumn(ref _envelopenum, Columns.ENVELOPENUM);
                                         objectMapper.MapColumn(ref _recipaddress, Columns.RECIPADDRESS);
                                         objectMapper.MapColumn(ref _emailaddress, Columns.EMAILADDRESS);
                                         objectMapper.MapColumn(ref _configxml, Columns.CONFIGXML);
                                         objectMapper.MapColumn(ref _fileidversion, Columns.FILEIDVERSION);
                                         objectMapper.MapColumn(ref _flags, Columns.FLAGS);
                                         objectMapper.MapColumn(ref _autonamestring, Columns.AUTONAMESTRING);
                                         objectMapper.MapColumn(ref _maxpackagesize, Columns.MAXPACKAGESIZE);
                                     });
        }
        public override void SetMaxnumKey(string dataSourceName)
        {
            // Zero is the value a new object carries, because the constructor leaves the key at
            // its default. A nonzero key, for example 42 set by the caller, is kept unchanged.
            if (xferpackagenum == 0) //maxnum to generate key!
            {  
                // The key is assigned through the property, so the change goes through
                // setFieldIfDifferent like any other edit.
                xferpackagenum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.XFERPackageNum);
            }
        }

        public override bool UseNonStandardKeyGeneration
        {
            get { return false; }
        }

        /// <summary>
        /// Initialize the table definition information.
        /// </summary>
        internal static TableDefinition initTableDef()
        {
            // Each definition pairs a column name and type with the backing field's name, held as
            // text in Property. The compiler does not check those strings, so renaming a field
            // means changing its string too. Only xferpackagenum is primary, and it alone has a
            // nonzero MaxNumKey. The Char sizes cap the text columns at 100, 100, 30, 255 and 150
            // characters.
            ColumnDefinition[] defs = new ColumnDefinition[]
                             {
                                 new ColumnDefinition("xferpackagenum", DataType.Integer) { Property = "_xferpackagenum", IsPrimary = true, IsIdentity = false, MaxNumKey = 300 }, 
                                 new ColumnDefinition("packagename", DataType.Char, 100L) { Property = "_packagename", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }, 
                                 new ColumnDefinition("serverpackageid", DataType.Char, 100L) { Property = "_serverpackageid", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }, 
                                 new ColumnDefinition("xferreceivernum", DataType.Integer) { Property = "_xferreceivernum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }, 
                                 new ColumnDefinition("cqnum", DataType.Integer) { Property = "_cqnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }, 
                                 new ColumnDefinition("eformitemtypenum", DataType.Integer) { Property = "_eformitemtypenum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }, 
                                 new ColumnDefinition("envelopenum", DataType.Integer) { Property = "_envelopenum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }, 
                                 new ColumnDefinition("recipaddress", DataType.Char, 30L) { Property = "_recipaddress", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }, 
                                 new ColumnDefinition("emailaddress", DataType.Char, 255L) { Property = "_emailaddress", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }, 
                                 new ColumnDefinition("configxml", DataType.String, 64000L) { Property = "_configxml", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }, 
                                 new ColumnDefinition("fileidversion", DataType.Integer) { Property = "_fileidversion", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }, 
                                 new ColumnDefinition("flags", DataType.Integer) { Property = "_flags", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }, 
                                 new ColumnDefinition("autonamestring", DataType.Char, 150L) { Property = "_autonamestring", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }, 
                                 new ColumnDefinition("maxpackagesize", DataType.Integer) { Property = "_maxpackagesize", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }
                             };

            // The one index, xferpackageinfo1, covers only the key column defs[0] in the Data
            // space, so reordering defs would move it onto a different column.
            IndexDefinition[] indexDef = new IndexDefinition[]
                              {
                                 new IndexDefinition("xferpackageinfo1", new ColumnDefinition[] { defs[0] }, DbSpace.Data)

                              };

            // The table is created in the Data space under the owner "dranerel". Its name must stay
            // equal to TableName and to the class name.
            return new TableDefinition(
                    "xferpackageinfo", defs, indexDef, Meldanix.Data.DbSpace.Data, typeof(xferpackageinfo), "dranerel");
        }

		/// <summary>
		/// Construct a new xferpackageinfo with uninitialized values.
		/// </summary>
		public xferpackageinfo () { }

	}
}
