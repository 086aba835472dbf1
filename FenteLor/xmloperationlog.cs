using System;
using Meldanix.Data;
using FenteLor.Common;

#pragma warning disable CS0108

/////////////////////////////////////////////
// WARNING!!! This code is auto-generated. //
/////////////////////////////////////////////

namespace FenteLor
{
    [Serializable()]
    public sealed class xmloperationlog : DataObject
    {
        ///<summary>
        /// Dynamically infer table definition defined by db object model attributes.
        ///</summary>
        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        ///<summary>
        /// Get or set the <see cref="xmloperationlog"/>.<see cref="xmloplognum"/>.
        ///</summary>
        public Int64 xmloplognum
        {
            get
            {
                return _xmloplognum;
            }
            set
            {
                // The string passed must match ColumnNames.XMLOPLOGNUM. SetMaxnumKey also assigns
                // through here, so a generated key is recorded the same way as a manual one.
                base.setFieldIfDifferent(ref _xmloplognum, value, "xmloplognum");
            }
        }

        ///<summary>
        /// Get or set the <see cref="xmloperationlog"/>.<see cref="requestdate"/>.
        ///</summary>
        public DateTime requestdate
        {
            get
            {
                return _requestdate;
            }
            set
            {
                base.setFieldIfDifferent(ref _requestdate, value, "requestdate");
            }
        }

        ///<summary>
        /// Get or set the <see cref="xmloperationlog"/>.<see cref="queuedcount"/>.
        ///</summary>
        public Int64 queuedcount
        {
            get
            {
                return _queuedcount;
            }
            set
            {
                base.setFieldIfDifferent(ref _queuedcount, value, "queuedcount");
            }
        }

        ///<summary>
        /// Get or set the <see cref="xmloperationlog"/>.<see cref="portfmtnum"/>.
        ///</summary>
        public Int64 portfmtnum
        {
            get
            {
                return _portfmtnum;
            }
            set
            {
                base.setFieldIfDifferent(ref _portfmtnum, value, "portfmtnum");
            }
        }

        ///<summary>
        /// Get or set the <see cref="xmloperationlog"/>.<see cref="xmlformatnum"/>.
        ///</summary>
        public Int64 xmlformatnum
        {
            get
            {
                return _xmlformatnum;
            }
            set
            {
                base.setFieldIfDifferent(ref _xmlformatnum, value, "xmlformatnum");
            }
        }

        ///<summary>
        /// Get or set the <see cref="xmloperationlog"/>.<see cref="keysettablenum"/>.
        ///</summary>
        public Int64 keysettablenum
        {
            get
            {
                return _keysettablenum;
            }
            set
            {
                base.setFieldIfDifferent(ref _keysettablenum, value, "keysettablenum");
            }
        }

        ///<summary>
        /// Get or set the <see cref="xmloperationlog"/>.<see cref="errornum"/>.
        ///</summary>
        public Int64 errornum
        {
            get
            {
                return _errornum;
            }
            set
            {
                base.setFieldIfDifferent(ref _errornum, value, "errornum");
            }
        }

        ///<summary>
        /// Get or set the <see cref="xmloperationlog"/>.<see cref="errormsg"/>.
        ///</summary>
        public string errormsg
        {
            get
            {
                return _errormsg;
            }
            set
            {
                base.setFieldIfDifferent(ref _errormsg, value, "errormsg");
            }

        }
        ///<summary>
        /// Get or set the <see cref="xmloperationlog"/>.<see cref="xmllognum"/>.
        ///</summary>
        public Int64 xmllognum
        {
            get
            {
                return _xmllognum;
            }
            set
            {
                base.setFieldIfDifferent(ref _xmllognum, value, "xmllognum");
            }
        }

        private Int64 _xmloplognum;
        private Int64 _queuedcount;
        private Int64 _portfmtnum;
        private Int64 _xmlformatnum;
        private Int64 _keysettablenum;
        private Int64 _errornum;
        private Int64 _xmllognum;
        private static string _tableName;
        /// <summary>
        /// An unset request date holds the shared default date, not DateTime.MinValue, so "not yet
        /// set" checks should compare against that default.
        /// </summary>
        private DateTime _requestdate = FenteLor.Common.Default.BELVIZA_DEFAULT_DATETIME;
        /// <summary>
        /// The error message starts at the shared default string. Any text assigned here is stored
        /// in a 255-character column.
        /// </summary>
        private string _errormsg = Default.BELVIZA_DEFAULT_STRING;
        /// <summary>
        /// Built once, when the type is first used. initTableDef must not touch Columns, because
        /// the Columns fields read _tableDef and would see null during that first build.
        /// </summary>
        [NonSerialized()] private static TableDefinition _tableDef = initTableDef();

        ///<summary>
        /// Table name that maps to the encapsulated table.
        ///</summary>
        public static string TableName
        {
            get
            {
                // Derived from the class name, not from the string passed to TableDefinition. The
                // two must stay equal, or TableName stops naming the mapped table.
                if (_tableName == null)
                {
                    _tableName = typeof(xmloperationlog).Name;
                }
                return _tableName;
            }
        }

        ///<summary>
        /// Defines the object column mappings.
        ///</summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            builder.SetMapAction(objectMapper =>
            {
                // Each field is bound by reference, so loading a row fills the fields directly
                // without going through setFieldIfDifferent.
                objectMapper.MapColumn(ref _xmloplognum, Columns.XMLOPLOGNUM);
                objectMapper.MapColumn(ref _requestdate, Columns.REQUESTDATE);
                objectMapper.MapColumn(ref _queuedcount, Columns.QUEUEDCOUNT);
                objectMapper.MapColumn(ref _portfmtnum, Columns.PORTFMTNUM);
                objectMapper.MapColumn(ref _xmlformatnum, Columns.XMLFORMATNUM);
                objectMapper.MapColumn(ref _keysettablenum, Columns.KEYSETTABLENUM);
                objectMapper.MapColumn(ref _errornum, Columns.ERRORNUM);
                objectMapper.MapColumn(ref _errormsg, Columns.ERRORMSG);
                objectMapper.MapColumn(ref _xmllognum, Columns.XMLLOGNUM);
            });
        }

        /// <summary>
        /// Pre-initialize referential integrity keys
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
            // Zero means "no key yet", so a log entry can never be saved with key 0. A key already
            // set by the caller is kept, and calling this twice does not draw a second key from
            // the generator.
            if (this.xmloplognum == 0)
            {
                // The key comes from the legacy generator under the XMLOpLogNum entry rather than
                // from the database, because the key column is not an identity column. The primary
                // column's MaxNumKey of 290 in initTableDef belongs to the same legacy key scheme.
                // This goes through the property setter, not the field, so the new key is recorded
                // like any other field assignment.
                this.xmloplognum = KeyGenerator.GenerateLegacyKey(
                dataSourceName,
                LegacyKeys.XMLOpLogNum);
            }
        }

        /// <summary>
        /// Gets a value indicating that this object has defined
        /// non-standard key generation.
        /// </summary>
        /// <value>
        /// <see langword="true"/> if the object has defined a non-standard
        /// key generation, otherwise <see langword="false"/>.
        /// </value>
        public override bool UseNonStandardKeyGeneration
        {
            // When false, the standard key handling applies. For this table that is the legacy key
            // assignment done in SetMaxnumKey.
            get { return false; }
        }

        /// <summary>
        /// Defines the table structure.
        /// </summary>
		internal static TableDefinition initTableDef()
		{ 
			// The column order here, in InitializeColumns and in Columns.All must stay the same.
			// Only xmloplognum is the primary key. Every other column, including xmlformatnum and
			// errornum, is a plain integer with no key generation.
			var columns = new ColumnDefinition[] {
				new ColumnDefinition("xmloplognum", DataType.Integer) { Property = "_xmloplognum", IsPrimary = true, IsIdentity = false, MaxNumKey = 290 },
				new ColumnDefinition("requestdate", DataType.DateTime) { Property = "_requestdate", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new ColumnDefinition("queuedcount", DataType.Integer) { Property = "_queuedcount", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new ColumnDefinition("portfmtnum", DataType.Integer) { Property = "_portfmtnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new ColumnDefinition("xmlformatnum", DataType.Integer) { Property = "_xmlformatnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new ColumnDefinition("keysettablenum", DataType.Integer) { Property = "_keysettablenum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new ColumnDefinition("errornum", DataType.Integer) { Property = "_errornum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new ColumnDefinition("errormsg", DataType.Char, 255) { Property = "_errormsg", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new ColumnDefinition("xmllognum", DataType.Integer) { Property = "_xmllognum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }
			};

			// The only index is on the primary key column, xmloplognum. Queries filtered by date,
			// format or error number have no index to use.
			var indexes = new IndexDefinition[] {
				new IndexDefinition("xmloperationlog1", new [] {columns[0],}, DbSpace.OnlineWorkDbspace)
			};
			return new TableDefinition("xmloperationlog", columns, indexes, DbSpace.OnlineWorkDbspace, typeof(xmloperationlog), "dranerel");
		}

        ///<summary>
        /// Column name string constants for hand auto-generated enumeration field.
        ///</summary>
        public static class ColumnNames
        {
            public const string XMLOPLOGNUM = "xmloplognum";
            public const string REQUESTDATE = "requestdate";
            public const string QUEUEDCOUNT = "queuedcount";
            public const string PORTFMTNUM = "portfmtnum";
            public const string XMLFORMATNUM = "xmlformatnum";
            public const string KEYSETTABLENUM = "keysettablenum";
            public const string ERRORNUM = "errornum";
            public const string ERRORMSG = "errormsg";
            public const string XMLLOGNUM = "xmllognum";
        }

        ///<summary>
        /// <see cref="Meldanix.Data.DatabaseColumn"/> type safe object field array for auto-generated code.
        ///</summary>
        public static class Columns
        {
            public static readonly IntegerColumn XMLOPLOGNUM = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("xmloplognum", _tableDef);
            public static readonly DateTimeColumn REQUESTDATE = Meldanix.Data.DatabaseColumn.Create<DateTimeColumn>("requestdate", _tableDef);
            public static readonly IntegerColumn QUEUEDCOUNT = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("queuedcount", _tableDef);
            public static readonly IntegerColumn PORTFMTNUM = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("portfmtnum", _tableDef);
            public static readonly IntegerColumn XMLFORMATNUM = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("xmlformatnum", _tableDef);
            public static readonly IntegerColumn KEYSETTABLENUM = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("keysettablenum", _tableDef);
            public static readonly IntegerColumn ERRORNUM = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("errornum", _tableDef);
            public static readonly CharColumn ERRORMSG = Meldanix.Data.DatabaseColumn.Create<CharColumn>("errormsg", _tableDef);
            public static readonly IntegerColumn XMLLOGNUM = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("xmllognum", _tableDef);
            /// <summary>
            /// The members must be listed in the same order as the columns in initTableDef.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] {
                xmloperationlog.Columns.XMLOPLOGNUM,
                xmloperationlog.Columns.REQUESTDATE,
                xmloperationlog.Columns.QUEUEDCOUNT,
                xmloperationlog.Columns.PORTFMTNUM,
                xmloperationlog.Columns.XMLFORMATNUM,
                xmloperationlog.Columns.KEYSETTABLENUM,
                xmloperationlog.Columns.ERRORNUM,
                xmloperationlog.Columns.ERRORMSG,
                xmloperationlog.Columns.XMLLOGNUM
            });
         
        }
    }
}
