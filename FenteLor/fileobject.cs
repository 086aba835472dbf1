/*
 * Maps rows of the fileobject table, each a stored file identified by filenum, together with its
 * disk group, logical platter, path, store date and size. The properties read the private fields
 * and write through setFieldIfDifferent. InitializeColumns hands the mapper a delegate that binds
 * those same fields by ref to the Columns entries, which are built against the static _tableDef
 * that initTableDef makes once per type. SetMaxnumKey fills a zero filenum from the FileNum legacy
 * counter, and the table declares one index, on filenum.
 */
using System;
using System.Collections.Generic;
using Meldanix.Data;
using FenteLor.Common;

namespace FenteLor
{
    /// <summary>
    /// Maps one row of fileobject: a file stored in a disk group, with the logical platter and path
    /// it lies at, when it was stored and its size. Only the columns that callers use are mapped.
    /// </summary>
    [Serializable]
    public sealed class fileobject: DataObject
    {
        override protected internal TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        private long _filenum;
        public long filenum
        {
            get
            {
                return _filenum;
            }
            set
            {
                setFieldIfDifferent(ref _filenum, value, "filenum");
            }
        }
        private long _diskgroupnum;
        public long diskgroupnum
        {
            get
            {
                return _diskgroupnum;
            }
            set
            {
                setFieldIfDifferent(ref _diskgroupnum, value, "diskgroupnum");
            }
        }
        private long _logicalplatternum;
        public long logicalplatternum
        {
            get
            {
                return _logicalplatternum;
            }
            set
            {
                setFieldIfDifferent(ref _logicalplatternum, value, "logicalplatternum");
            }
        }
        private string _filepath = Default.ONBASE_DEFAULT_STRING;
        public string filepath
        {
            get
            {
                return _filepath;
            }
            set
            {
                setFieldIfDifferent(ref _filepath, value, "filepath");
            }
        }
        /// <summary>
        /// _datestored has no initializer, so it starts at default(DateTime), which is
        /// DateTime.MinValue, not the shared default date that the date fields of
        /// filedownloadrequest and folder start from.
        /// </summary>
        private DateTime _datestored;
        public DateTime datestored
        {
            get
            {
                return _datestored;
            }
            set
            {
                setFieldIfDifferent(ref _datestored, value, "datestored");
            }
        }
        /// <summary>
        /// filesize is held as a long and defined as a SIGNED_INT column in initTableDef; this
        /// class applies no range check when the value passes through the setter or MapColumn.
        /// </summary>
        private long _filesize;
        public long filesize
        {
            get
            {
                return _filesize;
            }
            set
            {
                setFieldIfDifferent(ref _filesize, value, "filesize");
            }
        }

        private static String _tableName;
        public static String TableName
        {
            get
            {
                // Stores the type name "fileobject", which matches the table name passed to
                // TableDefinition only while the class keeps this name. The check is unlocked;
                // concurrent first calls each store the same string.
                if (_tableName == null)
                    _tableName = typeof(fileobject).Name;

                return _tableName;
            }
        }

        override protected void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // This runs each time a row is mapped, not when InitializeColumns is called. The six
            // MapColumn calls cover the same columns, in the same order, as Columns.All.
            builder.SetMapAction((objectMapper) =>
                {
                    objectMapper.MapColumn(ref this._filenum, Columns.FILENUM);
                    objectMapper.MapColumn(ref this._diskgroupnum, Columns.DISKGROUPNUM);
                    objectMapper.MapColumn(ref this._logicalplatternum, Columns.LOGICALPLATTERNUM);
                    objectMapper.MapColumn(ref this._filepath, Columns.FILEPATH);
                    objectMapper.MapColumn(ref this._datestored, Columns.DATESTORED);
                    objectMapper.MapColumn(ref this._filesize, Columns.FILESIZE);
                });
        }

        /// <summary>
        /// A filenum of 0 is not yet assigned: it is drawn from the FileNum counter once. A key the
        /// caller set is kept.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
            // Only exactly 0 counts as unassigned, so a negative filenum is kept. For example, a
            // new fileobject has filenum 0; if the counter returns 1001, filenum becomes 1001, and
            // a later call sees 1001 and draws nothing.
            if (filenum == 0)
            {
                // The key is assigned through the property rather than _filenum, so it goes
                // through setFieldIfDifferent like any change made by a caller.
                filenum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.FileNum);
            }
        }

        public override bool UseNonStandardKeyGeneration
        {
            get
            {
                return false;
            }
        }

#pragma warning disable 0169
        /// <summary>
        /// Every Columns field is created from this one in its static initializers. initTableDef
        /// therefore must not touch Columns, or those initializers would run while _tableDef is
        /// still null.
        /// </summary>
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();
#pragma warning restore 0169

        public static class Columns
        {
            public readonly static IntegerColumn FILENUM = DatabaseColumn.Create<IntegerColumn>("filenum", _tableDef);
            public readonly static IntegerColumn DISKGROUPNUM = DatabaseColumn.Create<IntegerColumn>("diskgroupnum", _tableDef);
            public readonly static IntegerColumn LOGICALPLATTERNUM = DatabaseColumn.Create<IntegerColumn>("logicalplatternum", _tableDef);
            public readonly static CharColumn FILEPATH = DatabaseColumn.Create<CharColumn>("filepath", _tableDef);
            public readonly static DateTimeColumn DATESTORED = DatabaseColumn.Create<DateTimeColumn>("datestored", _tableDef);
            public readonly static IntegerColumn FILESIZE = DatabaseColumn.Create<IntegerColumn>("filesize", _tableDef);

            /// <summary>
            /// Every column, in definition order.
            /// </summary>
            public readonly static AllColumns All = Meldanix.Data.DatabaseColumn.Create(new List<Meldanix.Data.DatabaseColumn>{FILENUM, DISKGROUPNUM, LOGICALPLATTERNUM, FILEPATH, DATESTORED, FILESIZE});
        }

        public static class ColumnNames
        {
            public const string FILENUM = "filenum";
            public const string DISKGROUPNUM = "diskgroupnum";
            public const string LOGICALPLATTERNUM = "logicalplatternum";
            public const string FILEPATH = "filepath";
            public const string DATESTORED = "datestored";
            public const string FILESIZE = "filesize";
        }

        internal static TableDefinition initTableDef()
        {
            // filenum is the only primary column and the only one with a nonzero MaxNumKey; the
            // other five are plain data columns.
            ColumnDefinition[] cols = new ColumnDefinition [] {
                new ColumnDefinition("filenum", DataType.SIGNED_INT)
                {
                    Property = "_filenum",
                    IsPrimary = true,
                    IsIdentity = false,
                    MaxNumKey = 1347
                },
                new ColumnDefinition("diskgroupnum", DataType.SIGNED_INT)
                {
                    Property = "_diskgroupnum",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new ColumnDefinition("logicalplatternum", DataType.SIGNED_INT)
                {
                    Property = "_logicalplatternum",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new ColumnDefinition("filepath", DataType.CHAR, columnLength: 255)
                {
                    Property = "_filepath",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new ColumnDefinition("datestored", DataType.DATETIME)
                {
                    Property = "_datestored",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new ColumnDefinition("filesize", DataType.SIGNED_INT)
                {
                    Property = "_filesize",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                }
            };

            // The single index, fileobject1, covers cols[0], so reordering cols would move it onto
            // another column. It is not marked unique here.
            IndexDefinition[] indexes = new IndexDefinition[] {
                new IndexDefinition(
                    "fileobject1",
                    new ColumnDefinition[]{ cols[0] },
                    DbSpace.DatabaseUserTable
                )
            };

            // The table and its index both sit in DbSpace.DatabaseUserTable; "dranerel" is passed
            // as given.
            return new TableDefinition(
                 "fileobject",
                 cols,
                 indexes,
                 DbSpace.DatabaseUserTable,
                 typeof(fileobject),
                 "dranerel"
                );
        }
    }
}
