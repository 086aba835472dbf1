using System;
using System.Xml.Serialization;

using Meldanix.Data;
using FenteLor;
using FenteLor.Common;

namespace FenteLor
{
    /// <summary>
    /// Essentially a copy of the Certificates table, but is used specifically for
    ///  certificate authentication.
    /// </summary>
    [Serializable]
    public sealed class usergroupcertificates : DataObject
    {
        #region Columns Class

        /// <summary>
        /// An intuitive, type-safe way to refer to column names.
        /// </summary>
        public static class Columns
        {
            /// <summary>
            /// Columns read _tableDef, which the outer class initializes in its static field
            /// initializer before this class is used.
            /// </summary>
            public static readonly IntegerColumn USERGROUPNUM = DatabaseColumn.Create<IntegerColumn>("usergroupnum", _tableDef);
            public static readonly CharColumn CERTIFICATETHUMBPRINT = DatabaseColumn.Create<CharColumn>("certificatethumbprint", _tableDef);
            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);

            /// <summary>
            /// No column here is a primary key, so All is the only way to address the whole row.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { USERGROUPNUM, CERTIFICATETHUMBPRINT, FLAGS });
        }

        public static class ColumnNames
        {
            public const string USERGROUPNUM = "usergroupnum";
            public const string CERTIFICATETHUMBPRINT = "certificatethumbprint";
            public const string FLAGS = "flags";
        }
        #endregion

        /// <summary>
        /// Shared, non-serialized table definition used by every instance.
        /// </summary>
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();

        private long _usergroupnum;
        /// <summary>
        /// Defaults to the shared default string so an unset thumbprint never maps as null.
        /// </summary>
        private string _certificatethumbprint=FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        private long _flags;

        private static string _tableName;

        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        /// <summary>
        /// Foreign Key to UsergroupCertFilter table.
        /// </summary>
        public long usergroupnum
        {
            get { return _usergroupnum; }
            set { setFieldIfDifferent<long>(ref _usergroupnum,value,"usergroupnum"); }
        }
        /// <summary>
        /// Thumbprint of the User Group&apos;s certificate. This handles multiple certificates.
        /// </summary>
        public string certificatethumbprint
        {
            get { return _certificatethumbprint; }
            // The column name string must match ColumnNames.CERTIFICATETHUMBPRINT for change
            // tracking to record the right column.
            set { setFieldIfDifferent<string>(ref _certificatethumbprint,value,"certificatethumbprint"); }
        }
        /// <summary>
        /// Bit flags for future use.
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
                // The CLR type name doubles as the table name, which works because it matches
                // "usergroupcertificates" exactly.
                if (_tableName == null)
                {
                    _tableName = typeof(usergroupcertificates).Name;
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
                // Fields are bound by ref, so loading a row writes the private fields without
                // raising the setters.
                objectMapper.MapColumn(ref this._usergroupnum, usergroupcertificates.Columns.USERGROUPNUM);
                objectMapper.MapColumn(ref this._certificatethumbprint, usergroupcertificates.Columns.CERTIFICATETHUMBPRINT);
                objectMapper.MapColumn(ref this._flags, usergroupcertificates.Columns.FLAGS);
            });
        }

        /// <summary>
        /// Apply maxnum keys on the next maxnum value for primary keys that are zero.  This will not 
        /// overwrite primary keys that are not zero, but will assume that the key has been set
        /// explicity by the calling routine.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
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
        /// Essentially a copy of the Certificates table, but is used specifically for
        ///  certificate authentication.
        /// </summary>
        internal static TableDefinition initTableDef()
        {
            ColumnDefinition usergroupnum = new ColumnDefinition("usergroupnum", DataType.Integer)
            {
              Property="_usergroupnum",
              IsPrimary=false,
              IsIdentity=false,
              MaxNumKey=0
            };
            // The thumbprint is stored in at most 64 characters.
            ColumnDefinition certificatethumbprint = new ColumnDefinition("certificatethumbprint", DataType.Char, 64)
            {
              Property="_certificatethumbprint",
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

            // The only index is non-unique on usergroupnum, so duplicate thumbprints for the same
            // group are not rejected by the table definition.
            IndexDefinition usergroupcertificates1 = new IndexDefinition("usergroupcertificates1", new ColumnDefinition[] { usergroupnum}, DbSpace.Security);

            return new TableDefinition("usergroupcertificates", new ColumnDefinition[] { usergroupnum, certificatethumbprint, flags}, new IndexDefinition[] { usergroupcertificates1}, DbSpace.Security, typeof(usergroupcertificates), "dranerel");
        }
    }
}
