using System;
using System.Xml.Serialization;

using Meldanix.Data;
using FenteLor;
using FenteLor.Common;

namespace FenteLor
{
    /// <summary>
    /// Essentially a copy of the DataSetList table, but is used specifically for
    ///  certificate authentication.
    /// </summary>
    [Serializable]
    public sealed class usergroupcertfilter : DataObject
    {
        #region Columns Class

        /// <summary>
        /// An intuitive, type-safe way to refer to column names.
        /// </summary>
        public static class Columns
        {
            /// <summary>
            /// Each Columns entry is built from _tableDef, so _tableDef must be initialized before
            /// this nested class is first touched; the static field initializer in the outer class
            /// provides that.
            /// </summary>
            public static readonly IntegerColumn UGCERTFILTERNUM = DatabaseColumn.Create<IntegerColumn>("ugcertfilternum", _tableDef);
            public static readonly IntegerColumn INSTITUTION = DatabaseColumn.Create<IntegerColumn>("institution", _tableDef);
            public static readonly IntegerColumn USERGROUPNUM = DatabaseColumn.Create<IntegerColumn>("usergroupnum", _tableDef);
            public static readonly IntegerColumn CERTIFICATEFILTERTYPE = DatabaseColumn.Create<IntegerColumn>("certificatefiltertype", _tableDef);
            public static readonly CharColumn CERTIFICATEFILTER = DatabaseColumn.Create<CharColumn>("certificatefilter", _tableDef);
            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);

            /// <summary>
            /// All lists the six columns in the same order as the TableDefinition below; keep the
            /// two lists in step when adding or removing a column.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { UGCERTFILTERNUM, INSTITUTION, USERGROUPNUM, CERTIFICATEFILTERTYPE, CERTIFICATEFILTER, FLAGS });
        }

        public static class ColumnNames
        {
            /// <summary>
            /// These constants must match the names passed to DatabaseColumn.Create and
            /// ColumnDefinition exactly, since they name the same physical columns.
            /// </summary>
            public const string UGCERTFILTERNUM = "ugcertfilternum";
            public const string INSTITUTION = "institution";
            public const string USERGROUPNUM = "usergroupnum";
            public const string CERTIFICATEFILTERTYPE = "certificatefiltertype";
            public const string CERTIFICATEFILTER = "certificatefilter";
            public const string FLAGS = "flags";
        }
        #endregion

        /// <summary>
        /// The table definition is shared by every instance and is excluded from serialization, so
        /// a deserialized object relies on the static initializer, not on carried state.
        /// </summary>
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();

        private long _ugcertfilternum;
        private long _institution;
        private long _usergroupnum;
        private long _certificatefiltertype;
        /// <summary>
        /// Starts at the shared default string rather than null, so an unset filter maps to the
        /// same value as other string columns.
        /// </summary>
        private string _certificatefilter=FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        private long _flags;

        private static string _tableName;

        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        /// <summary>
        /// Primary Key: Internal ID for UsergroupCertFilter record.
        /// </summary>
        public long ugcertfilternum
        {
            get { return _ugcertfilternum; }
            // Setters go through setFieldIfDifferent, which takes the column name as a string;
            // that string must match ColumnNames or change tracking will name the wrong column.
            set { setFieldIfDifferent<long>(ref _ugcertfilternum,value,"ugcertfilternum"); }
        }
        /// <summary>
        /// Institution that contains User Group that owns this field.
        /// </summary>
        public long institution
        {
            get { return _institution; }
            set { setFieldIfDifferent<long>(ref _institution,value,"institution"); }
        }
        /// <summary>
        /// Link to User Group record.
        /// </summary>
        public long usergroupnum
        {
            get { return _usergroupnum; }
            set { setFieldIfDifferent<long>(ref _usergroupnum,value,"usergroupnum"); }
        }
        /// <summary>
        /// Filter type used for certificate authentication. Detects certificate filter types using enumeration CertificateAuthenticationAttribute.SubjectNameType
        /// </summary>
        public long certificatefiltertype
        {
            get { return _certificatefiltertype; }
            set { setFieldIfDifferent<long>(ref _certificatefiltertype,value,"certificatefiltertype"); }
        }
        /// <summary>
        /// Certificate filter to be used for certificate authentication requests.
        /// </summary>
        public string certificatefilter
        {
            get { return _certificatefilter; }
            set { setFieldIfDifferent<string>(ref _certificatefilter,value,"certificatefilter"); }
        }
        /// <summary>
        /// Bit flags to indicate certain behavious of the application.
        /// </summary>
        public long flags
        {
            get { return _flags; }
            set { setFieldIfDifferent<long>(ref _flags,value,"flags"); }
        }

        /// <summary>
        /// Defines the physical name of the table.
        /// </summary>
        public static string TableName
        {
            get
            {
                // Lazily caches the CLR type name, which equals the physical table name passed to
                // TableDefinition only because the class is named in lower case to match it.
                if (_tableName == null)
                {
                    _tableName = typeof(usergroupcertfilter).Name;
                }
                return _tableName;
            }
        }

        /// <summary>
        /// Sets up the mapping of object properties to table columns.  Used in conjunction with the auto-generated Columns class
        /// to provide a semantic way of referring to columns that is independent of DB type.
        /// </summary>
        /// <param name="builder"></param>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            builder.SetMapAction(objectMapper =>
            {
                // Each field is bound by ref to its column, so the mapper reads and writes the
                // private fields directly and bypasses the setters.
                objectMapper.MapColumn(ref this._ugcertfilternum, usergroupcertfilter.Columns.UGCERTFILTERNUM);
                objectMapper.MapColumn(ref this._institution, usergroupcertfilter.Columns.INSTITUTION);
                objectMapper.MapColumn(ref this._usergroupnum, usergroupcertfilter.Columns.USERGROUPNUM);
                objectMapper.MapColumn(ref this._certificatefiltertype, usergroupcertfilter.Columns.CERTIFICATEFILTERTYPE);
                objectMapper.MapColumn(ref this._certificatefilter, usergroupcertfilter.Columns.CERTIFICATEFILTER);
                objectMapper.MapColumn(ref this._flags, usergroupcertfilter.Columns.FLAGS);
            });
        }

        /// <summary>
        /// Apply maxnum keys on the next maxnum value for primary keys that are zero.  This will not 
        /// overwrite primary keys that are not zero, but will assume that the key has been set
        /// explicity by the calling routine.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
            // Zero means "not yet assigned"; any non-zero key is taken as set by the caller and
            // kept, so a record is only given a generated key once.
            if( this.ugcertfilternum == 0 )
            {
                // The key comes from the legacy counter tied to this table, which lines up with
                // MaxNumKey=843 on the primary key column below.
                ugcertfilternum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.UGCertFilterNum);
            }
        }

        /// <summary>
        /// Tables that need to use non standard key generation must override this to return true.  This should almost
        /// never be used.
        /// </summary>
        public override bool UseNonStandardKeyGeneration
        {
            get { return false; }
        }

        /// <summary>
        /// Essentially a copy of the DataSetList table, but is used specifically for
        ///  certificate authentication.
        /// </summary>
        internal static TableDefinition initTableDef()
        {
            // ugcertfilternum is the only primary key column and the only one with a MaxNumKey,
            // which is why SetMaxnumKey fills in just this field.
            ColumnDefinition ugcertfilternum = new ColumnDefinition("ugcertfilternum", DataType.Integer)
            {
              Property="_ugcertfilternum",
              IsPrimary=true,
              IsIdentity=false,
              MaxNumKey=843
            };
            ColumnDefinition institution = new ColumnDefinition("institution", DataType.Integer)
            {
              Property="_institution",
              IsPrimary=false,
              IsIdentity=false,
              MaxNumKey=0
            };
            ColumnDefinition usergroupnum = new ColumnDefinition("usergroupnum", DataType.Integer)
            {
              Property="_usergroupnum",
              IsPrimary=false,
              IsIdentity=false,
              MaxNumKey=0
            };
            ColumnDefinition certificatefiltertype = new ColumnDefinition("certificatefiltertype", DataType.Integer)
            {
              Property="_certificatefiltertype",
              IsPrimary=false,
              IsIdentity=false,
              MaxNumKey=0
            };
            // The filter text is limited to 255 characters in the database.
            ColumnDefinition certificatefilter = new ColumnDefinition("certificatefilter", DataType.Char, 255)
            {
              Property="_certificatefilter",
              IsPrimary=false,
              IsIdentity=false,
              MaxNumKey=0
            };
            ColumnDefinition flags = new ColumnDefinition("flags", DataType.Integer)
            {
              Property="_flags",
              IsPrimary=false,
              IsIdentity=false,
              MaxNumKey=0
            };

            // The unique index on the primary key enforces one row per ugcertfilternum.
            IndexDefinition usergroupcertfilter1 = new IndexDefinition("usergroupcertfilter1", new ColumnDefinition[] { ugcertfilternum}, DbSpace.Security)
            {
              IsUnique =true
            };
            // Non-unique index on usergroupnum, so a user group may have several filter rows and
            // lookups by group stay indexed.
            IndexDefinition usergroupcertfilter2 = new IndexDefinition("usergroupcertfilter2", new ColumnDefinition[] { usergroupnum}, DbSpace.Security);

            // Column and index arrays here fix the physical layout; "dranerel" and DbSpace.Security
            // place the table alongside the other user group security tables.
            return new TableDefinition("usergroupcertfilter", new ColumnDefinition[] { ugcertfilternum, institution, usergroupnum, certificatefiltertype, certificatefilter, flags}, new IndexDefinition[] { usergroupcertfilter1, usergroupcertfilter2}, DbSpace.Security, typeof(usergroupcertfilter), "dranerel");
        }
    }
}
