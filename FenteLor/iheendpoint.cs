/*
 * Maps an endpoint record of eleven columns, four of them fixed-length strings, onto a DataObject
 * whose primary key iheendpointnum can be generated on demand. initTableDef builds one static
 * TableDefinition that GetTableDefinition returns and that the Columns class uses to create its
 * typed column objects. InitializeColumns then binds every backing field by reference to those
 * columns for the mapper. SetMaxnumKey fills in the key only while it is still zero, and every
 * property setter reports changes to the base class with its column name.
 */
using Meldanix.Data;
using Meldanix.Providers;
using FenteLor.Common;
using System;

namespace FenteLor
{
    [Serializable]
    public sealed class iheendpoint : DataObject
    {
        /// <summary>
        /// Zero means no key has been assigned yet; SetMaxnumKey checks for exactly that value to
        /// decide whether to generate one.
        /// </summary>
        private long _iheendpointnum;
        private long _ihecommunitynum;
        private long _endpointtype;
        private long _protocoltype;
        /// <summary>
        /// String fields start from the shared default in Common.Default, whereas the long fields
        /// start at zero.
        /// </summary>
        private string _baseurl = Common.Default.ONBASE_DEFAULT_STRING;
        private long _serverport;
        private string _apppath = Common.Default.ONBASE_DEFAULT_STRING;
        private long _flags;
        private long _ihecertificatenum;
        private string _ihedisplayname = Common.Default.ONBASE_DEFAULT_STRING;
        private string _ihecertthumbprint = Common.Default.ONBASE_DEFAULT_STRING;

        #region Non-Persisted Fields
		
		/// <summary>
		/// Initialized by the static initializer before Columns can read it, since Columns reaches
		/// it through this class and so triggers this class's static initialization first.
		/// </summary>
		[NonSerialized]
        private static TableDefinition _tableDef = initTableDef();

        private static string _tableName;
        #endregion


        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        #region Properties
        public long iheendpointnum
        {
            get
            {
                return _iheendpointnum;
            }
            set
            {
                base.setFieldIfDifferent<long>(ref _iheendpointnum, value, "iheendpointnum");
            }
        }

        public long ihecommunitynum
        {
            get
            {
                return _ihecommunitynum;
            }
            set
            {
                base.setFieldIfDifferent<long>(ref _ihecommunitynum, value, "ihecommunitynum");
            }
        }

        public long endpointtype
        {
            get
            {
                return _endpointtype;
            }
            set
            {
                base.setFieldIfDifferent<long>(ref _endpointtype, value, "endpointtype");
            }
        }

        public long protocoltype
        {
            get
            {
                return _protocoltype;
            }
            set
            {
                base.setFieldIfDifferent<long>(ref _protocoltype, value, "protocoltype");
            }
        }

        public string baseurl
        {
            get
            {
                return _baseurl;
            }
            set
            {
                // The width for this column is set to 250 characters in initTableDef; the setter
                // itself stores the string as given.
                base.setFieldIfDifferent<string>(ref _baseurl, value, "baseurl");
            }
        }

        public long serverport
        {
            get
            {
                return _serverport;
            }
            set
            {
                base.setFieldIfDifferent<long>(ref _serverport, value, "serverport");
            }
        }

        public string apppath
        {
            get
            {
                return _apppath;
            }
            set
            {
                base.setFieldIfDifferent<string>(ref _apppath, value, "apppath");
            }
        }

        public long flags
        {
            get
            {
                return _flags;
            }
            set
            {
                base.setFieldIfDifferent<long>(ref _flags, value, "flags");
            }
        }

        public long ihecertificatenum
        {
            get
            {
                return _ihecertificatenum;
            }
            set
            {
                base.setFieldIfDifferent<long>(ref _ihecertificatenum, value, "ihecertificatenum");
            }
        }

        public string ihedisplayname
        {
            get
            {
                return _ihedisplayname;
            }
            set
            {
                base.setFieldIfDifferent<string>(ref _ihedisplayname, value, "ihedisplayname");
            }
        }

        public string ihecertthumbprint
        {
            get
            {
                return _ihecertthumbprint;
            }
            set
            {
                base.setFieldIfDifferent<string>(ref _ihecertthumbprint, value, "ihecertthumbprint");
            }
        }

        public static string TableName
        {
            get
            {
                if (_tableName == null)
                {
                    // typeof(iheendpoint).Name yields "iheendpoint", the same text passed as the
                    // table name to TableDefinition, so the two stay equal only while the class
                    // keeps that name.
                    _tableName = typeof(iheendpoint).Name;
                }
                return _tableName;
            }
        }
        #endregion

        public static class Columns
        {
			/// <summary>
			/// Each column is created from its name and _tableDef, so these strings, ColumnNames
			/// and the ColumnDefinition names must stay identical; BASEURL, APPPATH, IHEDISPLAYNAME
			/// and IHECERTTHUMBPRINT are CharColumn because their definitions are
			/// StringFixedLength.
			/// </summary>
			public static readonly IntegerColumn IHEENDPOINTNUM = DatabaseColumn.Create<IntegerColumn>("iheendpointnum", _tableDef);
			public static readonly IntegerColumn IHECOMMUNITYNUM = DatabaseColumn.Create<IntegerColumn>("ihecommunitynum", _tableDef);
			public static readonly IntegerColumn ENDPOINTTYPE = DatabaseColumn.Create<IntegerColumn>("endpointtype", _tableDef);
			public static readonly IntegerColumn PROTOCOLTYPE = DatabaseColumn.Create<IntegerColumn>("protocoltype", _tableDef);
			public static readonly CharColumn BASEURL = DatabaseColumn.Create<CharColumn>("baseurl", _tableDef);
			public static readonly IntegerColumn SERVERPORT = DatabaseColumn.Create<IntegerColumn>("serverport", _tableDef);
			public static readonly CharColumn APPPATH = DatabaseColumn.Create<CharColumn>("apppath", _tableDef);
			public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
			public static readonly IntegerColumn IHECERTIFICATENUM = DatabaseColumn.Create<IntegerColumn>("ihecertificatenum", _tableDef);
			public static readonly CharColumn IHEDISPLAYNAME = DatabaseColumn.Create<CharColumn>("ihedisplayname", _tableDef);
			public static readonly CharColumn IHECERTTHUMBPRINT = DatabaseColumn.Create<CharColumn>("ihecertthumbprint", _tableDef);

            /// <summary>
            /// Gathers all eleven columns in the same order as the definitions in initTableDef.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(
				IHEENDPOINTNUM,
				IHECOMMUNITYNUM,
				ENDPOINTTYPE,
				PROTOCOLTYPE,
				BASEURL,
				SERVERPORT,
				APPPATH,
				FLAGS,
				IHECERTIFICATENUM,
				IHEDISPLAYNAME,
				IHECERTTHUMBPRINT
            );
		}

        public static class ColumnNames
        {
            public const string IHEENDPOINTNUM = "iheendpointnum";
            public const string IHECOMMUNITYNUM = "ihecommunitynum";
            public const string ENDPOINTTYPE = "endpointtype";
            public const string PROTOCOLTYPE = "protocoltype";
            public const string BASEURL = "baseurl";
            public const string SERVERPORT = "serverport";
            public const string APPPATH = "apppath";
            public const string FLAGS = "flags";
            public const string IHECERTIFICATENUM = "ihecertificatenum";
            public const string IHEDISPLAYNAME = "ihedisplayname";
            public const string IHECERTTHUMBPRINT = "ihecertthumbprint";
        }

        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // Each MapColumn call pairs a backing field, by reference, with its typed column, so
            // values the mapper assigns go straight into the field rather than through the
            // property setters and setFieldIfDifferent.
            builder.SetMapAction((IDataObjectMapper objectMapper) =>
            {
                objectMapper.MapColumn(ref _iheendpointnum, Columns.IHEENDPOINTNUM);
                objectMapper.MapColumn(ref _ihecommunitynum, Columns.IHECOMMUNITYNUM);
                objectMapper.MapColumn(ref _endpointtype, Columns.ENDPOINTTYPE);
                objectMapper.MapColumn(ref _protocoltype, Columns.PROTOCOLTYPE);
                objectMapper.MapColumn(ref _baseurl, Columns.BASEURL);
                objectMapper.MapColumn(ref _serverport, Columns.SERVERPORT);
                objectMapper.MapColumn(ref _apppath, Columns.APPPATH);
                objectMapper.MapColumn(ref _flags, Columns.FLAGS);
                objectMapper.MapColumn(ref _ihecertificatenum, Columns.IHECERTIFICATENUM);
                objectMapper.MapColumn(ref _ihedisplayname, Columns.IHEDISPLAYNAME);
                objectMapper.MapColumn(ref _ihecertthumbprint, Columns.IHECERTTHUMBPRINT);
            });
        }

        public override void SetMaxnumKey(string dataSourceName)
        {
            // Only a zero key is replaced: a new object with iheendpointnum 0 gets the number
            // returned by GenerateLegacyKey for dataSourceName, and a second call then finds it
            // non-zero and leaves it alone; any object whose key is already non-zero never
            // receives a new one.
            if (iheendpointnum == 0)
            {
                // Assigning through the property rather than _iheendpointnum sends the generated
                // value through setFieldIfDifferent like any other edit.
                iheendpointnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.IHEEndPointNum);
            }
        }

        public override bool UseNonStandardKeyGeneration
        {
            get
            {
                // Returns false here as in ihedocumententryxcode, even though this type does
                // generate its key in SetMaxnumKey.
                return false;
            }
        }

        internal static TableDefinition initTableDef()
        {
            // iheendpointnum is the only column marked IsPrimary and the only one with a non-zero
            // MaxNumKey; the four string columns use StringFixedLength with explicit widths of
            // 250, 255, 200 and 200 characters.
            ColumnDefinition[] columns = new[]
                {
                    new ColumnDefinition( "iheendpointnum", DataType.INTEGER ) { Property = "_iheendpointnum", IsPrimary = true, IsIdentity = false, MaxNumKey = 924 },
                    new ColumnDefinition( "ihecommunitynum", DataType.INTEGER ) { Property = "_ihecommunitynum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                    new ColumnDefinition( "endpointtype", DataType.INTEGER ) { Property = "_endpointtype", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                    new ColumnDefinition( "protocoltype", DataType.INTEGER ) { Property = "_protocoltype", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                    new ColumnDefinition( "baseurl", DataType.StringFixedLength, (long)250 ) { Property = "_baseurl", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                    new ColumnDefinition( "serverport", DataType.INTEGER ) { Property = "_serverport", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                    new ColumnDefinition( "apppath", DataType.StringFixedLength, (long)255 ) { Property = "_apppath", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                    new ColumnDefinition( "flags", DataType.INTEGER ) { Property = "_flags", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                    new ColumnDefinition( "ihecertificatenum", DataType.INTEGER ) { Property = "_ihecertificatenum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                    new ColumnDefinition( "ihedisplayname", DataType.StringFixedLength, (long)200 ) { Property = "_ihedisplayname", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                    new ColumnDefinition( "ihecertthumbprint", DataType.StringFixedLength, (long)200 ) { Property = "_ihecertthumbprint", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }
                };
            // iheendpoint1 is a unique index on the primary key, while iheendpoint2 covers
            // ihecommunitynum and endpointtype together without the IsUnique flag; the table and
            // both indexes are placed in DbSpace.IMPORT, whereas ihedocumententryxcode uses
            // DbSpace.WORK.
            return new TableDefinition(
				"iheendpoint",
				columns,
				new[]
                {
                    new IndexDefinition("iheendpoint1", new [] { columns[0] }, DbSpace.IMPORT ) { IsUnique = true },
                    new IndexDefinition("iheendpoint2", new [] { columns[1], columns[2] }, DbSpace.IMPORT )
                },
				DbSpace.IMPORT,
				typeof(iheendpoint),
				"dranerel"
			);
        }
    }
}
