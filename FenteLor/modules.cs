/*
 * Defines the data object for one row of the modules table: a moduleid key, three name strings, a
 * long flags value and three version strings, all mapped to columns of one shared static
 * TableDefinition. initTableDef builds that definition once, during type initialization. The
 * nested Columns class binds its column objects to the same definition, and InitializeColumns
 * links each backing field to its column by reference. Every property setter sends its change
 * through setFieldIfDifferent together with the property name. No key is generated, so the caller
 * must assign moduleid before a save.
 */
using System;
using System.Security.Cryptography;
using System.Data.Common;
using System.IO;
using System.ComponentModel;
using Meldanix.Data;
using Meldanix.Types;
using Meldanix.ADCU;


namespace FenteLor
{
	/// <summary>
	/// Maps one row of the modules registry. It is keyed by the caller-supplied moduleid, and holds
	/// names, a flags value and three version strings.
	/// </summary>
	[Serializable]
    public sealed class modules : Meldanix.Data.DataObject
    {
        /// <summary>
        /// Built by initTableDef when the type is first initialized and shared by every instance;
        /// GetTableDefinition and every entry in Columns refer to this one object.
        /// </summary>
        [NonSerialized]
        private static Meldanix.Data.TableDefinition _tableDef = initTableDef();
        /// <summary>
        /// Each string field starts at Default.ONBASE_DEFAULT_STRING rather than null, so a row
        /// saved without setting a field stores that default in the column.
        /// </summary>
        private string _moduleid = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        private string _modulename = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        private string _objectname = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        private string _friendlyname = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        /// <summary>
        /// A plain long that starts at 0. The meaning of its bits is not set here.
        /// </summary>
        private long _flags;
        /// <summary>
        /// Version strings are kept as text, so comparing two of them is a string comparison, not a
        /// numeric one.
        /// </summary>
        private string _apiversion = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        /// <summary>
        /// Also held as text. initTableDef gives this column 10 characters and dbversion 8.
        /// </summary>
        private string _coreapiversion = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        private string _dbversion = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        /// <summary>
        /// Null until TableName is first read, after which it holds the cached class name.
        /// </summary>
        private static string _tableName = null;
        protected internal override Meldanix.Data.TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }
        /// <summary>
        /// Each field is created against _tableDef. Reading _tableDef from here forces the outer
        /// type's static initialization to finish first, which works only while initTableDef itself
        /// never reads Columns.
        /// </summary>
        public static class Columns
        {
            public readonly static Meldanix.Data.CharColumn MODULEID = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>(ColumnNames.MODULEID, _tableDef);
            public readonly static Meldanix.Data.CharColumn MODULENAME = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>(ColumnNames.MODULENAME, _tableDef);
            public readonly static Meldanix.Data.CharColumn OBJECTNAME = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>(ColumnNames.OBJECTNAME, _tableDef);
            public readonly static Meldanix.Data.CharColumn FRIENDLYNAME = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>(ColumnNames.FRIENDLYNAME, _tableDef);
            /// <summary>
            /// The only non-text column, created as an IntegerColumn to match the DataType.Integer
            /// definition of flags.
            /// </summary>
            public readonly static Meldanix.Data.IntegerColumn FLAGS = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>(ColumnNames.FLAGS, _tableDef);
            public readonly static Meldanix.Data.CharColumn APIVERSION = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>(ColumnNames.APIVERSION, _tableDef);
            public readonly static Meldanix.Data.CharColumn COREAPIVERSION = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>(ColumnNames.COREAPIVERSION, _tableDef);
            public readonly static Meldanix.Data.CharColumn DBVERSION = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>(ColumnNames.DBVERSION, _tableDef);
            /// <summary>
            /// Order matches initTableDef. A new column needs an entry both here and there.
            /// </summary>
            public readonly static Meldanix.Data.AllColumns All = Meldanix.Data.DatabaseColumn.Create(new Meldanix.Data.DatabaseColumn[] { MODULEID,MODULENAME,OBJECTNAME,FRIENDLYNAME,FLAGS,APIVERSION,COREAPIVERSION,DBVERSION });
        }
        public static class ColumnNames
        {
            public const string MODULEID = "moduleid";
            public const string MODULENAME = "modulename";
            public const string OBJECTNAME = "objectname";
            public const string FRIENDLYNAME = "friendlyname";
            public const string FLAGS = "flags";
            public const string APIVERSION = "apiversion";
            public const string COREAPIVERSION = "coreapiversion";
            public const string DBVERSION = "dbversion";
        }
        public string moduleid
        {
            get { return _moduleid; }
            set
            {
                // nameof yields "moduleid", the same text as ColumnNames.MODULEID. Renaming the
                // property changes the string passed here, so a rename would break that match.
                setFieldIfDifferent(ref _moduleid, value, nameof(moduleid));
            }
        }
        public string modulename
        {
            get { return _modulename; }
            set
            {
                setFieldIfDifferent(ref _modulename, value, nameof(modulename));
            }
        }
        public string objectname
        {
            get { return _objectname; }
            set
            {
                setFieldIfDifferent(ref _objectname, value, nameof(objectname));
            }
        }
        public string friendlyname
        {
            get { return _friendlyname; }
            set
            {
                setFieldIfDifferent(ref _friendlyname, value, nameof(friendlyname));
            }
        }
        public long flags
        {
            get { return _flags; }
            set
            {
                // Same change path as the string setters, here comparing two long values.
                setFieldIfDifferent(ref _flags, value, nameof(flags));
            }
        }
        public string apiversion
        {
            get { return _apiversion; }
            set
            {
                setFieldIfDifferent(ref _apiversion, value, nameof(apiversion));
            }
        }
        public string coreapiversion
        {
            get { return _coreapiversion; }
            set
            {
                setFieldIfDifferent(ref _coreapiversion, value, nameof(coreapiversion));
            }
        }
        public string dbversion
        {
            get { return _dbversion; }
            set
            {
                setFieldIfDifferent(ref _dbversion, value, nameof(dbversion));
            }
        }

        public static string TableName
        {
            get
            {
                // Gives "modules", the plural class name, which matches the table name in
                // initTableDef.
                if (_tableName == null)
                    _tableName = typeof(modules).Name;
                return _tableName;
            }
        }

        /// <summary>
        /// Every mapped field must also appear in All and in initTableDef, or reads and writes will
        /// leave it out.
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // Registers a callback with the builder instead of mapping at once. Each MapColumn
            // call ties a backing field, by reference, to the column object of the same name.
            builder.SetMapAction(objectMapper =>
            {
                objectMapper.MapColumn(ref _moduleid, Columns.MODULEID);
                objectMapper.MapColumn(ref _modulename, Columns.MODULENAME);
                objectMapper.MapColumn(ref _objectname, Columns.OBJECTNAME);
                objectMapper.MapColumn(ref _friendlyname, Columns.FRIENDLYNAME);
                objectMapper.MapColumn(ref _flags, Columns.FLAGS);
                objectMapper.MapColumn(ref _apiversion, Columns.APIVERSION);
                objectMapper.MapColumn(ref _coreapiversion, Columns.COREAPIVERSION);
                objectMapper.MapColumn(ref _dbversion, Columns.DBVERSION);
            });
        }
        /// <summary>
        /// Empty on purpose, because moduleid is not a generated number.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
        }
        
        /// <summary>
        /// Returns false for every instance. Together with the empty SetMaxnumKey and MaxNumKey = 0
        /// on each column, no part of this class assigns a key.
        /// </summary>
        public override bool UseNonStandardKeyGeneration { get { return false; } }
        internal static Meldanix.Data.TableDefinition initTableDef()
        {
            // Property names the backing field as a string, so renaming a field means editing this
            // text too. The widths here, such as 36 for moduleid and 50 for objectname, are column
            // sizes that the setters do not check.
            ColumnDefinition[] columns = {
                new ColumnDefinition("moduleid", DataType.Char, 36) { Property = "_moduleid", IsPrimary = true, IsIdentity = false, MaxNumKey = 0 },
                new ColumnDefinition("modulename", DataType.Char, 100) { Property = "_modulename", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                new ColumnDefinition("objectname", DataType.Char, 50) { Property = "_objectname", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                new ColumnDefinition("friendlyname", DataType.Char, 100) { Property = "_friendlyname", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                new ColumnDefinition("flags", DataType.Integer) { Property = "_flags", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                new ColumnDefinition("apiversion", DataType.Char, 10) { Property = "_apiversion", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                new ColumnDefinition("coreapiversion", DataType.Char, 10) { Property = "_coreapiversion", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                new ColumnDefinition("dbversion", DataType.Char, 8) { Property = "_dbversion", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }
            };
            // One index, declared unique over columns[0], which is moduleid, and placed in the
            // Mobility space like the table.
            IndexDefinition[] indexes =
            {
               new IndexDefinition("modules1", new ColumnDefinition[] { columns[0] }, DbSpace.Mobility) { IsUnique = true }
               };
            // The table name passed here equals what TableName returns, because both come to
            // "modules".
            return new TableDefinition("modules", columns, indexes, DbSpace.Mobility, typeof(modules), "dranerel");
        }
        /// <summary>
        /// A new instance keeps the field defaults until the caller sets them, including moduleid,
        /// which nothing here fills in.
        /// </summary>
        public modules()
        {}
    } // class modules
}
