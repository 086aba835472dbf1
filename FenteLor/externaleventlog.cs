/*
 * Maps one row of the externaleventlog table onto a DataObject. Private fields hold the column
 * values, and the public properties read those fields directly while passing each write to
 * setFieldIfDifferent with the matching ColumnNames constant. initTableDef builds one static table
 * definition that GetTableDefinition returns and that the typed Columns descriptors are created
 * from. InitializeColumns then binds each field by reference to its descriptor. SetMaxnumKey
 * assigns a generated exteventlognum only while the key is still zero, so it has to run before the
 * key is used.
 */
using System;
using System.Linq;
using Meldanix.Data;

namespace FenteLor
{
    /// <summary>
    /// Serializable covers the instance fields only; the static table definition and the table-name
    /// cache stay with the type.
    /// </summary>
    [Serializable]
    public sealed class externaleventlog : DataObject
    {
		#region Protected methods

		/// <summary>
		/// Every instance returns the same shared definition, created once during static
		/// initialization of the type.
		/// </summary>
		protected internal override TableDefinition GetTableDefinition()
        {
			return _tableDef;
        }

		#endregion


		#region Public properties

		/// <summary>
		/// Primary key. It remains 0 until set by a caller or by SetMaxnumKey, which uses 0 as its
		/// sign that no key has been assigned.
		/// </summary>
		public long exteventlognum
		{
			get { return _exteventlognum; }
			set { setFieldIfDifferent(ref _exteventlognum, value, ColumnNames.EXTEVENTLOGNUM); }
		}

		/// <summary>
		/// initTableDef declares this as VarChar of length 32.
		/// </summary>
		public string guid
		{
			get	{ return _guid; }
			set { setFieldIfDifferent(ref _guid, value, ColumnNames.GUID);	}
		}

		/// <summary>
		/// Held in a VarChar column of length 255 according to initTableDef.
		/// </summary>
		public string logmessage
		{
			get	{ return _logmessage; }
			set { setFieldIfDifferent(ref _logmessage, value, ColumnNames.LOGMESSAGE);	}
		}

		public long registernum
		{
			get { return _registernum; }
			set { setFieldIfDifferent(ref _registernum, value, ColumnNames.REGISTERNUM); }
		}

		public long usernum
		{
			get { return _usernum; }
			set { setFieldIfDifferent(ref _usernum, value, ColumnNames.USERNUM); }
		}

		public long actionnum
		{
			get { return _actionnum; }
			set { setFieldIfDifferent(ref _actionnum, value, ColumnNames.ACTIONNUM); }
		}

		public long subactionnum
		{
			get { return _subactionnum; }
			set { setFieldIfDifferent(ref _subactionnum, value, ColumnNames.SUBACTIONNUM); }
		}

		public long httpcode
		{
			get { return _httpcode; }
			set { setFieldIfDifferent(ref _httpcode, value, ColumnNames.HTTPCODE); }
		}

		/// <summary>
		/// This is the only DateTime column. It starts at the shared default DateTime constant
		/// rather than DateTime's own default, and it maps through a DateTimeColumn descriptor.
		/// </summary>
		public DateTime logdate
		{
			get { return _logdate; }
			set { setFieldIfDifferent(ref _logdate, value, ColumnNames.LOGDATE); }
		}

		public long extrainfo1
		{
			get { return _extrainfo1; }
			set { setFieldIfDifferent(ref _extrainfo1, value, ColumnNames.EXTRAINFO1); }
		}

		public long extrainfo2
		{
			get { return _extrainfo2; }
			set { setFieldIfDifferent(ref _extrainfo2, value, ColumnNames.EXTRAINFO2); }
		}

		public long revisionnum
		{
			get { return _revisionnum; }
			set { setFieldIfDifferent(ref _revisionnum, value, ColumnNames.REVISIONNUM); }
		}

		public long filetypenum
		{
			get { return _filetypenum; }
			set { setFieldIfDifferent(ref _filetypenum, value, ColumnNames.FILETYPENUM); }
		}
		#endregion

		#region Data Object implementation

		/// <summary>
		/// Column name strings used by the setters, the Columns descriptors and initTableDef alike;
		/// editing one value renames the column everywhere it is referenced.
		/// </summary>
		public static class ColumnNames
		{
    		public const string EXTEVENTLOGNUM = "exteventlognum";
    		public const string GUID = "guid";
    		public const string LOGMESSAGE = "logmessage";
    		public const string REGISTERNUM = "registernum";
    		public const string USERNUM = "usernum";
    		public const string ACTIONNUM = "actionnum";
    		public const string SUBACTIONNUM = "subactionnum";
    		public const string HTTPCODE = "httpcode";
    		public const string LOGDATE = "logdate";
    		public const string EXTRAINFO1 = "extrainfo1";
    		public const string EXTRAINFO2 = "extrainfo2";
    		public const string REVISIONNUM = "revisionnum";
    		public const string FILETYPENUM = "filetypenum";
		}	

		/// <summary>
		/// Numeric fields start at 0, guid and logmessage at the shared default string constant,
		/// and logdate at the shared default DateTime, so every column has a defined value on a new
		/// instance.
		/// </summary>
		private long _exteventlognum;
		private string _guid = Common.Default.ONBASE_DEFAULT_STRING;
		private string _logmessage = Common.Default.ONBASE_DEFAULT_STRING;
		private long _registernum;
		private long _usernum;
		private long _actionnum;
		private long _subactionnum;
		private long _httpcode;
		private DateTime _logdate = Common.Default.ONBASE_DEFAULT_DATETIME;
		private long _extrainfo1;
		private long _extrainfo2;
		private long _revisionnum;
		private long _filetypenum;

		private static string _tableName;
		/// <summary>
		/// Computed on first read from the class name and cached. It equals the "externaleventlog"
		/// literal in initTableDef only while the class keeps that name.
		/// </summary>
		public static string TableName
		{
			get
			{
				if (_tableName == null)
				{
					_tableName = typeof(externaleventlog).Name;
				}

				return _tableName;
			}
		}

        /// <summary>
        /// Descriptors are created from _tableDef; touching it triggers the outer class's static
        /// initializer first, so the definition is never null here. IntegerColumn matches
        /// DataType.Integer, CharColumn matches DataType.VarChar and DateTimeColumn matches
        /// DataType.DateTime.
        /// </summary>
        public static class Columns
        {
            public static readonly IntegerColumn EXTEVENTLOGNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.EXTEVENTLOGNUM, _tableDef);
            public static readonly CharColumn GUID = DatabaseColumn.Create<CharColumn>(ColumnNames.GUID, _tableDef);
            public static readonly CharColumn LOGMESSAGE = DatabaseColumn.Create<CharColumn>(ColumnNames.LOGMESSAGE, _tableDef);
            public static readonly IntegerColumn REGISTERNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.REGISTERNUM, _tableDef);
            public static readonly IntegerColumn USERNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.USERNUM, _tableDef);
            public static readonly IntegerColumn ACTIONNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.ACTIONNUM, _tableDef);
            public static readonly IntegerColumn SUBACTIONNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.SUBACTIONNUM, _tableDef);
            public static readonly IntegerColumn HTTPCODE = DatabaseColumn.Create<IntegerColumn>(ColumnNames.HTTPCODE, _tableDef);
            public static readonly DateTimeColumn LOGDATE = DatabaseColumn.Create<DateTimeColumn>(ColumnNames.LOGDATE, _tableDef);
            public static readonly IntegerColumn EXTRAINFO1 = DatabaseColumn.Create<IntegerColumn>(ColumnNames.EXTRAINFO1, _tableDef);
            public static readonly IntegerColumn EXTRAINFO2 = DatabaseColumn.Create<IntegerColumn>(ColumnNames.EXTRAINFO2, _tableDef);
            public static readonly IntegerColumn REVISIONNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.REVISIONNUM, _tableDef);
            public static readonly IntegerColumn FILETYPENUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.FILETYPENUM, _tableDef);
            /// <summary>
            /// Built last because static fields initialize top to bottom; moving All above the
            /// thirteen single descriptors would hand it null entries.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(EXTEVENTLOGNUM,
                                                                          GUID,
                                                                          LOGMESSAGE,
                                                                          REGISTERNUM,
                                                                          USERNUM,
                                                                          ACTIONNUM,
                                                                          SUBACTIONNUM,
                                                                          HTTPCODE,
                                                                          LOGDATE,
                                                                          EXTRAINFO1,
                                                                          EXTRAINFO2,
                                                                          REVISIONNUM,
                                                                          FILETYPENUM);
        }
		/// <summary>
		/// The lambda captures this instance, so every MapColumn call ties one of its private
		/// fields, by reference, to the descriptor carrying the same column name, following the
		/// order of the column array.
		/// </summary>
		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			builder.SetMapAction(objectMapper =>
            {
				objectMapper.MapColumn(ref _exteventlognum, Columns.EXTEVENTLOGNUM);
				objectMapper.MapColumn(ref _guid, Columns.GUID);
				objectMapper.MapColumn(ref _logmessage, Columns.LOGMESSAGE);
				objectMapper.MapColumn(ref _registernum, Columns.REGISTERNUM);
				objectMapper.MapColumn(ref _usernum, Columns.USERNUM);
				objectMapper.MapColumn(ref _actionnum, Columns.ACTIONNUM);
				objectMapper.MapColumn(ref _subactionnum, Columns.SUBACTIONNUM);
				objectMapper.MapColumn(ref _httpcode, Columns.HTTPCODE);
				objectMapper.MapColumn(ref _logdate, Columns.LOGDATE);
				objectMapper.MapColumn(ref _extrainfo1, Columns.EXTRAINFO1);
				objectMapper.MapColumn(ref _extrainfo2, Columns.EXTRAINFO2);
				objectMapper.MapColumn(ref _revisionnum, Columns.REVISIONNUM);
				objectMapper.MapColumn(ref _filetypenum, Columns.FILETYPENUM);
			});
		}

		[NonSerialized]
		private static TableDefinition _tableDef = initTableDef();

		/// <summary>
		/// Only a zero key is replaced. A new log entry with exteventlognum 0 receives
		/// KeyGenerator's ExtEventLogNum value for dataSourceName, while an entry already holding 7
		/// keeps 7. Repeated calls after the first assignment leave the key alone.
		/// </summary>
		public override void SetMaxnumKey(string dataSourceName)
		{
			if (exteventlognum == 0)
			{
				exteventlognum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.ExtEventLogNum);
			}
		}

		public override bool UseNonStandardKeyGeneration
		{
		    get
		    {
		        return false;
		    }
		}

        /// <summary>
        /// Builds the schema used by _tableDef. Only the key column is IsPrimary and only it has a
        /// nonzero MaxNumKey, and nothing is an identity column, so the key value comes from the
        /// object itself through SetMaxnumKey.
        /// </summary>
        internal static TableDefinition initTableDef()
        {
            // The Property strings spell the private field names they describe, so a field rename
            // must be mirrored in the matching string here.
            ColumnDefinition[] columns = new ColumnDefinition[]
            {
                new ColumnDefinition(ColumnNames.EXTEVENTLOGNUM, DataType.Integer){Property="_exteventlognum", IsPrimary=true, IsIdentity=false, MaxNumKey = 384}
                ,new ColumnDefinition(ColumnNames.GUID, DataType.VarChar, 32){Property="_guid", IsPrimary=false, IsIdentity=false, MaxNumKey = 0}
                ,new ColumnDefinition(ColumnNames.LOGMESSAGE, DataType.VarChar, 255){Property="_logmessage", IsPrimary=false, IsIdentity=false, MaxNumKey = 0}
                ,new ColumnDefinition(ColumnNames.REGISTERNUM, DataType.Integer){Property="_registernum", IsPrimary=false, IsIdentity=false, MaxNumKey = 0}
                ,new ColumnDefinition(ColumnNames.USERNUM, DataType.Integer){Property="_usernum", IsPrimary=false, IsIdentity=false, MaxNumKey = 0}
                ,new ColumnDefinition(ColumnNames.ACTIONNUM, DataType.Integer){Property="_actionnum", IsPrimary=false, IsIdentity=false, MaxNumKey = 0}
                ,new ColumnDefinition(ColumnNames.SUBACTIONNUM, DataType.Integer){Property="_subactionnum", IsPrimary=false, IsIdentity=false, MaxNumKey = 0}
                ,new ColumnDefinition(ColumnNames.HTTPCODE, DataType.Integer){Property="_httpcode", IsPrimary=false, IsIdentity=false, MaxNumKey = 0}
                ,new ColumnDefinition(ColumnNames.LOGDATE, DataType.DateTime){Property="_logdate", IsPrimary=false, IsIdentity=false, MaxNumKey = 0}
                ,new ColumnDefinition(ColumnNames.EXTRAINFO1, DataType.Integer){Property="_extrainfo1", IsPrimary=false, IsIdentity=false, MaxNumKey = 0}
                ,new ColumnDefinition(ColumnNames.EXTRAINFO2, DataType.Integer){Property="_extrainfo2", IsPrimary=false, IsIdentity=false, MaxNumKey = 0}
                ,new ColumnDefinition(ColumnNames.REVISIONNUM, DataType.Integer){Property="_revisionnum", IsPrimary=false, IsIdentity=false, MaxNumKey = 0}
                ,new ColumnDefinition(ColumnNames.FILETYPENUM, DataType.Integer){Property="_filetypenum", IsPrimary=false, IsIdentity=false, MaxNumKey = 0}
            };
            // A single unique index, built from columns[0] (exteventlognum), covers only the key.
            // Other columns such as usernum or logdate have no index in this definition.
            IndexDefinition[] indexes = new IndexDefinition[]
            {
                new IndexDefinition("externaleventlog1", new[] {columns[0]}, DbSpace.Index){IsUnique=true},
            };
            // Both the table and its index are placed in DbSpace.Index, whereas externaldbconfig
            // uses DbSpace.Data for both. The table name literal must stay in line with TableName.
            return new TableDefinition ("externaleventlog", columns, indexes, DbSpace.Index, typeof(externaleventlog), "dranerel");
        }
        #endregion

    }
}
