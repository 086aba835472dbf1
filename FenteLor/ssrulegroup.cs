/*
 * Describes the ssrulegroup table to the Meldanix.Data layer and holds one row of it as an object
 * with eight long and three string backing fields. initTableDef builds a single static
 * TableDefinition once, listing the columns, the primary key and the indexes. The nested Columns
 * class turns that definition into typed column handles. InitializeColumns binds each backing
 * field by reference to its handle. Property setters route every write through the base class's
 * setFieldIfDifferent, and SetMaxnumKey fills the primary key from the legacy key generator only
 * while the key is still zero.
 */
using System;

using Meldanix.Data;
using FenteLor;
using FenteLor.Common;

namespace FenteLor
{
	/// <summary>
	/// DataObject class for ssrulegroup table
	/// <p>
	/// PersistenceBroker Repository Descriptor Entry
	/// <![CDATA[
	///   <class-descriptor classname="FenteLor.ssrulegroup"
	///                     table="ssrulegroup">
	///     <field-descriptor name="ssrulegroupnum"
	///                       column="ssrulegroupnum"
	///                       jdbc-type="BIGINT"
	///                       primarykey="true"
	///                       nullable="false"
	///     />
	///     <field-descriptor name="ssnum"
	///                       column="ssnum"
	///                       jdbc-type="BIGINT"
	///                       nullable="false"
	///     />
	///     <field-descriptor name="messageitnum"
	///                       column="messageitnum"
	///                       jdbc-type="BIGINT"
	///                       nullable="false"
	///     />
	///     <field-descriptor name="attachitemtypenum"
	///                       column="attachitemtypenum"
	///                       jdbc-type="BIGINT"
	///                       nullable="false"
	///     />
	///     <field-descriptor name="messagesaveformat"
	///                       column="messagesaveformat"
	///                       jdbc-type="BIGINT"
	///                       nullable="false"
	///     />
	///     <field-descriptor name="messageflags"
	///                       column="messageflags"
	///                       jdbc-type="BIGINT"
	///                       nullable="false"
	///     />
	///     <field-descriptor name="seqnum"
	///                       column="seqnum"
	///                       jdbc-type="BIGINT"
	///                       nullable="false"
	///     />
	///     <field-descriptor name="privacyflag"
	///                       column="privacyflag"
	///                       jdbc-type="BIGINT"
	///                       nullable="false"
	///     />
	///     <field-descriptor name="ssruleformula"
	///                       column="ssruleformula"
	///                       jdbc-type="CHAR"
	///                       length="250"
	///                       nullable="false"
	///     />
	///     <field-descriptor name="ssmovefolderpath"
	///                       column="ssmovefolderpath"
	///                       jdbc-type="CHAR"
	///                       length="255"
	///                       nullable="false"
	///     />
	///     <field-descriptor name="ssrulegroupname"
	///                       column="ssrulegroupname"
	///                       jdbc-type="CHAR"
	///                       length="250"
	///                       nullable="false"
	///     />
	///   </class-descriptor>
	/// ]]>
	/// </p>
	/// </summary>
	[Serializable]
	public sealed class ssrulegroup : Meldanix.Data.DataObject
	{
		/// <summary>
		/// Built once when the type is first initialized. Every instance returns this same shared
		/// definition from GetTableDefinition, and the nested Columns class reads it in its own
		/// static initializers.
		/// </summary>
		[NonSerialized] private static TableDefinition _tableDef = initTableDef();
		private long _ssrulegroupnum;
		private long _ssnum;
		private long _messageitnum;
		private long _attachitemtypenum;
		/// <summary>
		/// String fields start at the shared default string rather than null, so a new object that
		/// is never assigned still holds a value for these non-nullable CHAR columns.
		/// </summary>
		private string _ssruleformula = Common.Default.ONBASE_DEFAULT_STRING;
		private long _messagesaveformat;
		private string _ssmovefolderpath = Common.Default.ONBASE_DEFAULT_STRING;
		private long _messageflags;
		private long _seqnum;
		private long _privacyflag;
		private string _ssrulegroupname = Common.Default.ONBASE_DEFAULT_STRING;
		/// <summary>
		/// Cache for the TableName property; it stays null until the property is first read.
		/// </summary>
		private static string _tableName;
		
		/// <summary>
		/// More efficient version of GetTableDefinition which is required to build a DataObject
		/// </summary>
		protected internal override TableDefinition GetTableDefinition()
		{
			// Returns the static definition instead of building one per instance, so all
			// ssrulegroup objects share one set of column and index definitions.
			return _tableDef;
		}

		/// <summary>
		/// This is a primary key.
		/// </summary>
		public long ssrulegroupnum
		{
			get
			{
				return this._ssrulegroupnum;
			}
			set
			{
				// Each setter passes its backing field by reference together with a column name
				// string. That string repeats the name used in initTableDef and ColumnNames, so
				// keep all three identical when renaming a column.
				setFieldIfDifferent(ref _ssrulegroupnum, value, "ssrulegroupnum");
			}
		}

		public long ssnum
		{
			get
			{
				return this._ssnum;
			}
			set
			{
				setFieldIfDifferent(ref _ssnum, value, "ssnum");
			}
		}

		public long messageitnum
		{
			get
			{
				return this._messageitnum;
			}
			set
			{
				setFieldIfDifferent(ref _messageitnum, value, "messageitnum");
			}
		}

		public long attachitemtypenum
		{
			get
			{
				return this._attachitemtypenum;
			}
			set
			{
				setFieldIfDifferent(ref _attachitemtypenum, value, "attachitemtypenum");
			}
		}

		public string ssruleformula
		{
			get
			{
				return this._ssruleformula;
			}
			set
			{
				// Nothing here checks length. The column definitions cap ssruleformula at 250
				// characters and ssmovefolderpath at 255.
				setFieldIfDifferent(ref _ssruleformula, value, "ssruleformula");
			}
		}

		public long messagesaveformat
		{
			get
			{
				return this._messagesaveformat;
			}
			set
			{
				setFieldIfDifferent(ref _messagesaveformat, value, "messagesaveformat");
			}
		}

		public string ssmovefolderpath
		{
			get
			{
				return this._ssmovefolderpath;
			}
			set
			{
				setFieldIfDifferent(ref _ssmovefolderpath, value, "ssmovefolderpath");
			}
		}

		public long messageflags
		{
			get
			{
				return this._messageflags;
			}
			set
			{
				setFieldIfDifferent(ref _messageflags, value, "messageflags");
			}
		}

		public long seqnum
		{
			get
			{
				return this._seqnum;
			}
			set
			{
				setFieldIfDifferent(ref _seqnum, value, "seqnum");
			}
		}

		public long privacyflag
		{
			get
			{
				return this._privacyflag;
			}
			set
			{
				setFieldIfDifferent(ref _privacyflag, value, "privacyflag");
			}
		}

		public string ssrulegroupname
		{
			get
			{
				return this._ssrulegroupname;
			}
			set
			{
				setFieldIfDifferent(ref _ssrulegroupname, value, "ssrulegroupname");
			}
		}

		/// <summary>This string specifies the table name used when the parent schema object was mapped to a database table.</summary>
		public static string TableName
		{
			get
			{
				// Without a lock, two threads reading this for the first time may both run the
				// assignment. Each stores the same class-name string, so the only cost is the
				// repeated lookup.
				if (_tableName == null)
				{
					_tableName = typeof(ssrulegroup).Name;
				}
				return _tableName;
			}
		}


		/// <summary>
		/// Overriden for performance
		/// </summary>
		/// <param name="builder"></param>
		protected override void InitializeColumns( DatabaseColumnBuilder builder )
		{
			// The lambda binds each backing field by reference to its typed handle from Columns,
			// long columns first and then the three string columns, in the same order as colDefs.
			// Because the fields are passed by ref, the mapper can write them directly without
			// going through the property setters.
			builder.SetMapAction(objectMapper => {
				objectMapper.MapColumn(ref this._ssrulegroupnum, Columns.SSRULEGROUPNUM);
				objectMapper.MapColumn(ref this._ssnum, Columns.SSNUM);
				objectMapper.MapColumn(ref this._messageitnum, Columns.MESSAGEITNUM);
				objectMapper.MapColumn(ref this._attachitemtypenum, Columns.ATTACHITEMTYPENUM);
				objectMapper.MapColumn(ref this._messagesaveformat, Columns.MESSAGESAVEFORMAT);
				objectMapper.MapColumn(ref this._messageflags, Columns.MESSAGEFLAGS);
				objectMapper.MapColumn(ref this._seqnum, Columns.SEQNUM);
				objectMapper.MapColumn(ref this._privacyflag, Columns.PRIVACYFLAG);
				objectMapper.MapColumn(ref this._ssruleformula, Columns.SSRULEFORMULA);
				objectMapper.MapColumn(ref this._ssmovefolderpath, Columns.SSMOVEFOLDERPATH);
				objectMapper.MapColumn(ref this._ssrulegroupname, Columns.SSRULEGROUPNAME);
			});
		}

		/// <summary>Tries to generate a key if this instance requires one</summary>
		public override void SetMaxnumKey(string dataSourceName)
		{
			// A zero key marks an object whose key has not been assigned; any nonzero key is left
			// as it is. For example, a new ssrulegroup with ssrulegroupnum 0 gets a generated
			// number for the data source named by dataSourceName, while one holding 42 keeps 42.
			if (ssrulegroupnum == 0)
			{
				// Assigns through the property rather than the field, so the new key goes through
				// setFieldIfDifferent like any other edit.
				ssrulegroupnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.SSRuleGroup);
			}
		}

		public override bool UseNonStandardKeyGeneration 
		{
			// Fixed at false for this class; key assignment here comes from SetMaxnumKey and the
			// legacy key generator.
			get{ return false ;}
		}

		internal static TableDefinition initTableDef()
		{
			// Column order matters: the index definitions below pick columns by array position,
			// and the long-then-string order matches the field mapping in InitializeColumns. Only
			// the primary key column carries a nonzero MaxNumKey. The Char lengths 250, 255 and
			// 250 match the widths given in the class summary.
			var colDefs = new[]
				{
					new ColumnDefinition("ssrulegroupnum", DataType.Long) {Property = "_ssrulegroupnum", IsPrimary = true, IsIdentity = false, MaxNumKey = 149},
					new ColumnDefinition("ssnum", DataType.Long) {Property = "_ssnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
					new ColumnDefinition("messageitnum", DataType.Long) {Property = "_messageitnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
					new ColumnDefinition("attachitemtypenum", DataType.Long) {Property = "_attachitemtypenum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
					new ColumnDefinition("messagesaveformat", DataType.Long) {Property = "_messagesaveformat", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
					new ColumnDefinition("messageflags", DataType.Long) {Property = "_messageflags", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
					new ColumnDefinition("seqnum", DataType.Long) {Property = "_seqnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
					new ColumnDefinition("privacyflag", DataType.Long) {Property = "_privacyflag", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
					new ColumnDefinition("ssruleformula", DataType.Char, 250) {Property = "_ssruleformula", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
					new ColumnDefinition("ssmovefolderpath", DataType.Char, 255) {Property = "_ssmovefolderpath", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
					new ColumnDefinition("ssrulegroupname", DataType.Char, 250) {Property = "_ssrulegroupname", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
				};

			// ssrulegroup1 covers colDefs[1], which is ssnum, and ssrulegroup2 covers colDefs[0],
			// the primary key ssrulegroupnum. Inserting or reordering columns above would silently
			// move these indexes onto other columns.
			var idxDefs = new[]
				{
					new IndexDefinition("ssrulegroup1", new[] { colDefs[1]},DbSpace.MeldanixIndex),
					new IndexDefinition("ssrulegroup2", new[] { colDefs[0]},DbSpace.MeldanixIndex)
				};

			// The table, its indexes and the "dranerel" argument are all passed to one TableDefinition,
			// and TableName is derived separately from the class name; the two must stay equal.
			return new TableDefinition("ssrulegroup", colDefs, idxDefs, DbSpace.MeldanixIndex, typeof(ssrulegroup), "dranerel");
		}


		/// <summary>Simple default Constructor</summary>
		public ssrulegroup()
			: base()
		{
		}

		/// <summary>
		/// SQL Helper Fields (not properties)
		/// </summary>
		public static class Columns
		{
			/// <summary>
			/// Each handle is looked up by column name in the shared _tableDef, so every name here
			/// has to match one given in initTableDef. IntegerColumn is used for every long column
			/// and CharColumn for the three string columns.
			/// </summary>
			public static readonly IntegerColumn SSRULEGROUPNUM = DatabaseColumn.Create<IntegerColumn>("ssrulegroupnum", _tableDef);
			public static readonly IntegerColumn SSNUM = DatabaseColumn.Create<IntegerColumn>("ssnum", _tableDef);
			public static readonly IntegerColumn MESSAGEITNUM = DatabaseColumn.Create<IntegerColumn>("messageitnum", _tableDef);
			public static readonly IntegerColumn ATTACHITEMTYPENUM = DatabaseColumn.Create<IntegerColumn>("attachitemtypenum", _tableDef);
			public static readonly IntegerColumn MESSAGESAVEFORMAT = DatabaseColumn.Create<IntegerColumn>("messagesaveformat", _tableDef);
			public static readonly IntegerColumn MESSAGEFLAGS = DatabaseColumn.Create<IntegerColumn>("messageflags", _tableDef);
			public static readonly IntegerColumn SEQNUM = DatabaseColumn.Create<IntegerColumn>("seqnum", _tableDef);
			public static readonly IntegerColumn PRIVACYFLAG = DatabaseColumn.Create<IntegerColumn>("privacyflag", _tableDef);
			public static readonly CharColumn SSRULEFORMULA = DatabaseColumn.Create<CharColumn>("ssruleformula", _tableDef);
			public static readonly CharColumn SSMOVEFOLDERPATH = DatabaseColumn.Create<CharColumn>("ssmovefolderpath", _tableDef);
			public static readonly CharColumn SSRULEGROUPNAME = DatabaseColumn.Create<CharColumn>("ssrulegroupname", _tableDef);

			/// <summary>
			/// Collects all eleven handles, in the same order as colDefs, for code that needs every
			/// column of the table at once.
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create(
				SSRULEGROUPNUM,
				SSNUM,
				MESSAGEITNUM,
				ATTACHITEMTYPENUM,
				MESSAGESAVEFORMAT,
				MESSAGEFLAGS,
				SEQNUM,
				PRIVACYFLAG,
				SSRULEFORMULA,
				SSMOVEFOLDERPATH,
				SSRULEGROUPNAME
			);
		}

		/// <summary>
		/// SQL Helper String only Fields (not properties)
		/// </summary>
		public static class ColumnNames
		{
			/// <summary>
			/// Plain constants, usable wherever a compile-time string is required. Their order
			/// differs from colDefs, but only the text matters, and each must equal the matching
			/// column name.
			/// </summary>
			public const string SSRULEGROUPNUM = "ssrulegroupnum";
			public const string SSNUM = "ssnum";
			public const string MESSAGEITNUM = "messageitnum";
			public const string ATTACHITEMTYPENUM = "attachitemtypenum";
			public const string SSRULEFORMULA = "ssruleformula";
			public const string MESSAGESAVEFORMAT = "messagesaveformat";
			public const string SSMOVEFOLDERPATH = "ssmovefolderpath";
			public const string MESSAGEFLAGS = "messageflags";
			public const string SEQNUM = "seqnum";
			public const string PRIVACYFLAG = "privacyflag";
			public const string SSRULEGROUPNAME = "ssrulegroupname";
		}

	}
}
