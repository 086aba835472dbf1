/*
 * Maps the mfincident table onto a DataObject subclass with five columns of three kinds: long, a
 * 100-character string and a DateTime. initTableDef builds the shared static TableDefinition. The
 * Columns handles, each typed to match its column's DataType, are created against that definition,
 * and InitializeColumns binds them to the private fields. Setters for every column go through
 * setFieldIfDifferent with a ColumnNames constant. No column is marked primary, SetMaxnumKey is
 * empty, and a single index covers foldernum.
 */
using Meldanix.Data;
using System;
using Meldanix.ADCU;

namespace FenteLor
{
/// <summary>
/// "mfincident" DataObject
/// </summary>
    [Serializable]
    public sealed class mfincident : DataObject
    {
        /// <summary>
        /// Holds the value of the foldernum column. It is the only column covered by an index in
        /// initTableDef.
        /// </summary>
        private long _foldernum;
        #pragma warning disable 0414
        /// <summary>
        /// Starts from the shared string value in Common.Default instead of the string type's
        /// default, so a new instance reads that value until a setter or the mapper replaces it.
        /// </summary>
        private string _mfincidentname = Common.Default.ONBASE_DEFAULT_STRING;
        #pragma warning restore 0414
        private long _mfincidenttypenum;
        #pragma warning disable 0414
        /// <summary>
        /// Also starts from a Common.Default value instead of the DateTime type default, so unset
        /// dates hold that shared value.
        /// </summary>
        private DateTime _createdate = Common.Default.ONBASE_DEFAULT_DATETIME;
        #pragma warning restore 0414
        private long _mfflag;


        /// <summary>
        /// Built once during type initialization and shared by all instances. The Columns
        /// initializers read it, so initTableDef must not reference Columns.
        /// </summary>
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();
        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        /// <summary>
        /// The handle type follows the DataType given in initTableDef: Long gives IntegerColumn,
        /// Char gives CharColumn, and DateTime gives DateTimeColumn. Changing a column's DataType
        /// means changing its handle type here as well.
        /// </summary>
        public static class Columns
        {
            /// <summary>
            /// "foldernum" Long field
            /// </summary>
            /// <remarks>
            /// You can see this field's column definition here:
            /// <see cref="mfincident.initTableDef"/>
            /// </remarks>
            public static readonly IntegerColumn FOLDERNUM = DatabaseColumn.Create<IntegerColumn>("foldernum", _tableDef);

            /// <summary>
            /// "mfincidentname" String(100) field
            /// </summary>
            /// <remarks>
            /// You can see this field's column definition here:
            /// <see cref="mfincident.initTableDef"/>
            /// </remarks>
            public static readonly CharColumn MFINCIDENTNAME = DatabaseColumn.Create<CharColumn>("mfincidentname", _tableDef);

            /// <summary>
            /// "mfincidenttypenum" Long field
            /// </summary>
            /// <remarks>
            /// You can see this field's column definition here:
            /// <see cref="mfincident.initTableDef"/>
            /// </remarks>
            public static readonly IntegerColumn MFINCIDENTTYPENUM = DatabaseColumn.Create<IntegerColumn>("mfincidenttypenum", _tableDef);

            /// <summary>
            /// "createdate" DateTime field
            /// </summary>
            /// <remarks>
            /// You can see this field's column definition here:
            /// <see cref="mfincident.initTableDef"/>
            /// </remarks>
            public static readonly DateTimeColumn CREATEDATE = DatabaseColumn.Create<DateTimeColumn>("createdate", _tableDef);

            /// <summary>
            /// "mfflag" Long field
            /// </summary>
            /// <remarks>
            /// You can see this field's column definition here:
            /// <see cref="mfincident.initTableDef"/>
            /// </remarks>
            public static readonly IntegerColumn MFFLAG = DatabaseColumn.Create<IntegerColumn>("mfflag", _tableDef);

            /// <summary>
            /// The five handles in definition order.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create
                (new DatabaseColumn[] { FOLDERNUM, MFINCIDENTNAME, MFINCIDENTTYPENUM, CREATEDATE, MFFLAG });
        }

        /// <summary>
        /// The same names appear in Columns and initTableDef, so a rename has to change all three.
        /// </summary>
        public static class ColumnNames
        {
            public const string FOLDERNUM = "foldernum";

            public const string MFINCIDENTNAME = "mfincidentname";

            public const string MFINCIDENTTYPENUM = "mfincidenttypenum";

            public const string CREATEDATE = "createdate";

            public const string MFFLAG = "mfflag";
        }

        public long foldernum
        {
            get
            {
                return _foldernum;
            }
            set
            {
                setFieldIfDifferent(ref _foldernum, value, ColumnNames.FOLDERNUM);
            }
        }
        public string mfincidentname
        {
            get
            {
                return _mfincidentname;
            }
            // This setter applies no length limit of its own, although initTableDef declares the
            // column 100 characters wide.
            set
            {
                setFieldIfDifferent(ref _mfincidentname, value, ColumnNames.MFINCIDENTNAME);
            }
        }
        public long mfincidenttypenum
        {
            get
            {
                return _mfincidenttypenum;
            }
            set
            {
                setFieldIfDifferent(ref _mfincidenttypenum, value, ColumnNames.MFINCIDENTTYPENUM);
            }
        }
        public DateTime createdate
        {
            get
            {
                return _createdate;
            }
            set
            {
                setFieldIfDifferent(ref _createdate, value, ColumnNames.CREATEDATE);
            }
        }
        public long mfflag
        {
            get
            {
                return _mfflag;
            }
            set
            {
                setFieldIfDifferent(ref _mfflag, value, ColumnNames.MFFLAG);
            }
        }

        /// <summary>
        /// Lazily set from the class name, which gives "mfincident", the same name passed to
        /// TableDefinition.
        /// </summary>
        public static string TableName
        {
            get
            {
                if (_tableName == null)
                {
                    _tableName = typeof(mfincident).Name;
                }
                return _tableName;
            }
        }
        private static string _tableName;

        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // Binds the string and DateTime fields in the same way as the long ones, by reference
            // to their typed handles, in definition order.
            builder.SetMapAction(objectMapper =>
            {
                // Non-primary key columns for database object: mfincident
                objectMapper.MapColumn(ref _foldernum, Columns.FOLDERNUM);
                objectMapper.MapColumn(ref _mfincidentname, Columns.MFINCIDENTNAME);
                objectMapper.MapColumn(ref _mfincidenttypenum, Columns.MFINCIDENTTYPENUM);
                objectMapper.MapColumn(ref _createdate, Columns.CREATEDATE);
                objectMapper.MapColumn(ref _mfflag, Columns.MFFLAG);
            });
        }

        /// <summary>
        /// Used when generating keys should happen AFTER the DataObject is constructed.
        /// </summary>
        // If the SetMaxnumKey function generates a key, the instance field
        // that stores the value in the DataObject needs to be updated using
        // setFieldIfDifferent.
        public override void SetMaxnumKey(string dataSourceName)
        {
        }

        /// <summary>
        /// Fixed at false for this type.
        /// </summary>
        public override bool UseNonStandardKeyGeneration
        {
            get
            {
                return false;
            }
        }

        internal static TableDefinition initTableDef()
        {
            // mfincidentname is the only column with a declared length (100); createdate uses
            // DataType.DateTime. Every column has IsPrimary false and MaxNumKey 0, and each
            // Property string must stay equal to the name of the private field it backs.
            var columns = new[] {
                new ColumnDefinition("foldernum", DataType.Long)
                    {
                        Property = "_foldernum",
                        IsPrimary = false,
                        IsIdentity = false,
                        MaxNumKey = 0
                    },
                new ColumnDefinition("mfincidentname", DataType.Char, 100)
                    {
                        Property = "_mfincidentname",
                        IsPrimary = false,
                        IsIdentity = false,
                        MaxNumKey = 0
                    },
                new ColumnDefinition("mfincidenttypenum", DataType.Long)
                    {
                        Property = "_mfincidenttypenum",
                        IsPrimary = false,
                        IsIdentity = false,
                        MaxNumKey = 0
                    },
                new ColumnDefinition("createdate", DataType.DateTime)
                    {
                        Property = "_createdate",
                        IsPrimary = false,
                        IsIdentity = false,
                        MaxNumKey = 0
                    },
                    new ColumnDefinition("mfflag", DataType.Long)
                    {
                        Property = "_mfflag",
                        IsPrimary = false,
                        IsIdentity = false,
                        MaxNumKey = 0
                    }
                    		};

            // A single index, mfincident1, covers columns[0], which is foldernum. The trailing
            // comma is permitted by C# array initializers and does not add an element.
            var indexes = new[]
                {
                    new IndexDefinition("mfincident1", new ColumnDefinition[] { columns[0] }, DbSpace.Default), 
                       };

            // Table and index both use the default DbSpace.
            return new TableDefinition("mfincident", columns, indexes, DbSpace.Default, typeof(mfincident), "dranerel");
        }
   
    }
}
