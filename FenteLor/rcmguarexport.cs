/*
 * Maps a ten-column rcmguarexport row onto a DataObject holding six long fields and four strings.
 * initTableDef builds the static TableDefinition once, with rcmguarexportnum as the primary key
 * and one unique index, and places them in the Common space. The nested Columns objects bind to
 * that definition. Property setters pass each value to setFieldIfDifferent with its ColumnNames
 * constant, while InitializeColumns binds every backing field by ref for the base class's mapper.
 * SetMaxnumKey takes a new key from KeyGenerator only when rcmguarexportnum is still 0.
 */
using System;
using Microsoft.Extensions.Logging;
using Meldanix.Data;
using Meldanix.Data.Oracle;
using Meldanix.Data.SqlServer;
using Meldanix.ADCU;

namespace FenteLor
{
    /// <summary>
    /// Represents a rcmguarexport object
    /// </summary>
    [Serializable]
    public sealed class rcmguarexport
      : DataObject
    {
        /// <summary>
        /// Primary key; 0 marks a new object that has no key yet.
        /// </summary>
        private long _rcmguarexportnum;

        /// <summary>
        /// Each of the four string fields starts at the shared default string from
        /// FenteLor.Common.Default rather than null, and initTableDef gives each a Char length of
        /// 255.
        /// </summary>
        private string _rcmguarexportname = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;

        private long _rcmqueuenum;

        private long _destqueuenum;

        private long _rcmhostsystemnum;

        private string _outputlocation = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;

        private string _archivelocation = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;

        private string _filenameformat = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;

        private long _exporttype;

        private long _flags;

        /// <summary>
        /// One TableDefinition shared by all instances, built by initTableDef when the type's
        /// statics initialize; the Columns fields are created against it too.
        /// </summary>
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();

        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        /// <summary>
        /// As with every property here, the setter hands the value and its ColumnNames constant to
        /// setFieldIfDifferent instead of writing the field, so a new property needs its own
        /// constant.
        /// </summary>
        public long rcmguarexportnum
        {
            get { return _rcmguarexportnum; }
            set { setFieldIfDifferent(ref _rcmguarexportnum, value, ColumnNames.RCMGUAREXPORTNUM); }
        }

        public string rcmguarexportname
        {
            get { return _rcmguarexportname; }
            set { setFieldIfDifferent(ref _rcmguarexportname, value, ColumnNames.RCMGUAREXPORTNAME); }
        }

        /// <summary>
        /// rcmqueuenum and destqueuenum are independent columns; nothing in this class relates them
        /// to each other or checks them.
        /// </summary>
        public long rcmqueuenum
        {
            get { return _rcmqueuenum; }
            set { setFieldIfDifferent(ref _rcmqueuenum, value, ColumnNames.RCMQUEUENUM); }
        }

        public long destqueuenum
        {
            get { return _destqueuenum; }
            set { setFieldIfDifferent(ref _destqueuenum, value, ColumnNames.DESTQUEUENUM); }
        }

        public long rcmhostsystemnum
        {
            get { return _rcmhostsystemnum; }
            set { setFieldIfDifferent(ref _rcmhostsystemnum, value, ColumnNames.RCMHOSTSYSTEMNUM); }
        }

        public string outputlocation
        {
            get { return _outputlocation; }
            set { setFieldIfDifferent(ref _outputlocation, value, ColumnNames.OUTPUTLOCATION); }
        }

        public string archivelocation
        {
            get { return _archivelocation; }
            set { setFieldIfDifferent(ref _archivelocation, value, ColumnNames.ARCHIVELOCATION); }
        }

        public string filenameformat
        {
            get { return _filenameformat; }
            set { setFieldIfDifferent(ref _filenameformat, value, ColumnNames.FILENAMEFORMAT); }
        }

        public long exporttype
        {
            get { return _exporttype; }
            set { setFieldIfDifferent(ref _exporttype, value, ColumnNames.EXPORTTYPE); }
        }

        public long flags
        {
            get { return _flags; }
            set { setFieldIfDifferent(ref _flags, value, ColumnNames.FLAGS); }
        }

        private static string _tableName;
        /// <summary>
        /// Lazily cached class name, "rcmguarexport", which matches the table name string passed to
        /// TableDefinition; renaming the class would break that match without a compile error.
        /// </summary>
        public static string TableName
        {
            get
            {
                if (_tableName == null)
                {
                    _tableName = typeof(rcmguarexport).Name;
                }
                return _tableName;
            }
        }

        /// <summary>
        /// Registers a delegate that the base class runs later. All ten fields go in by ref, so
        /// values written by MapColumn land in the fields without going through
        /// setFieldIfDifferent. The list order matches Columns and initTableDef.
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            builder.SetMapAction(objectMapper =>
            {
                objectMapper.MapColumn(ref _rcmguarexportnum, Columns.RCMGUAREXPORTNUM);
                objectMapper.MapColumn(ref _rcmguarexportname, Columns.RCMGUAREXPORTNAME);
                objectMapper.MapColumn(ref _rcmqueuenum, Columns.RCMQUEUENUM);
                objectMapper.MapColumn(ref _destqueuenum, Columns.DESTQUEUENUM);
                objectMapper.MapColumn(ref _rcmhostsystemnum, Columns.RCMHOSTSYSTEMNUM);
                objectMapper.MapColumn(ref _outputlocation, Columns.OUTPUTLOCATION);
                objectMapper.MapColumn(ref _archivelocation, Columns.ARCHIVELOCATION);
                objectMapper.MapColumn(ref _filenameformat, Columns.FILENAMEFORMAT);
                objectMapper.MapColumn(ref _exporttype, Columns.EXPORTTYPE);
                objectMapper.MapColumn(ref _flags, Columns.FLAGS);
            });
        }

        /// <summary>
        /// Reading the outer static _tableDef makes the runtime initialize rcmguarexport's statics
        /// first, so the definition is already built when these columns are created. All gathers
        /// the ten columns in schema order.
        /// </summary>
        public static class Columns
        {
            /// <summary>
            /// Represents the rcmguarexportnum column
            /// </summary>
            public static readonly IntegerColumn RCMGUAREXPORTNUM = DatabaseColumn.Create<IntegerColumn>("rcmguarexportnum", _tableDef);

            /// <summary>
            /// Represents the rcmguarexportname column
            /// </summary>
            public static readonly CharColumn RCMGUAREXPORTNAME = DatabaseColumn.Create<CharColumn>("rcmguarexportname", _tableDef);

            /// <summary>
            /// Represents the rcmqueuenum column
            /// </summary>
            public static readonly IntegerColumn RCMQUEUENUM = DatabaseColumn.Create<IntegerColumn>("rcmqueuenum", _tableDef);

            /// <summary>
            /// Represents the destqueuenum column
            /// </summary>
            public static readonly IntegerColumn DESTQUEUENUM = DatabaseColumn.Create<IntegerColumn>("destqueuenum", _tableDef);

            /// <summary>
            /// Represents the rcmhostsystemnum column
            /// </summary>
            public static readonly IntegerColumn RCMHOSTSYSTEMNUM = DatabaseColumn.Create<IntegerColumn>("rcmhostsystemnum", _tableDef);

            /// <summary>
            /// Represents the outputlocation column
            /// </summary>
            public static readonly CharColumn OUTPUTLOCATION = DatabaseColumn.Create<CharColumn>("outputlocation", _tableDef);

            /// <summary>
            /// Represents the archivelocation column
            /// </summary>
            public static readonly CharColumn ARCHIVELOCATION = DatabaseColumn.Create<CharColumn>("archivelocation", _tableDef);

            /// <summary>
            /// Represents the filenameformat column
            /// </summary>
            public static readonly CharColumn FILENAMEFORMAT = DatabaseColumn.Create<CharColumn>("filenameformat", _tableDef);

            /// <summary>
            /// Represents the exporttype column
            /// </summary>
            public static readonly IntegerColumn EXPORTTYPE = DatabaseColumn.Create<IntegerColumn>("exporttype", _tableDef);

            /// <summary>
            /// Represents the flags column
            /// </summary>
            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);

            /// <summary>
            /// Represents all columns in the table
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(
                RCMGUAREXPORTNUM,
                RCMGUAREXPORTNAME,
                RCMQUEUENUM,
                DESTQUEUENUM,
                RCMHOSTSYSTEMNUM,
                OUTPUTLOCATION,
                ARCHIVELOCATION,
                FILENAMEFORMAT,
                EXPORTTYPE,
                FLAGS
                );
        }

        /// <summary>
        /// String constants equal to the column names; because they are const, they are copied into
        /// callers at compile time, so edits need the dependent code rebuilt.
        /// </summary>
        public static class ColumnNames
        {
            public const string RCMGUAREXPORTNUM = "rcmguarexportnum";

            public const string RCMGUAREXPORTNAME = "rcmguarexportname";

            public const string RCMQUEUENUM = "rcmqueuenum";

            public const string DESTQUEUENUM = "destqueuenum";

            public const string RCMHOSTSYSTEMNUM = "rcmhostsystemnum";

            public const string OUTPUTLOCATION = "outputlocation";

            public const string ARCHIVELOCATION = "archivelocation";

            public const string FILENAMEFORMAT = "filenameformat";

            public const string EXPORTTYPE = "exporttype";

            public const string FLAGS = "flags";
        }

        /// <summary>
        /// Leaves fields at their initializers: numbers at 0 and strings at the shared default.
        /// </summary>
        public rcmguarexport()
        {
        }

        /// <summary>
        /// Keeps any nonzero key. For a new object with key 0, it fetches one key and assigns it
        /// through the property, so the change goes through setFieldIfDifferent.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
            // This will return the corresponding key value from the maxnum table and use it as the ID
            if (rcmguarexportnum == 0)
            {
                rcmguarexportnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.RevenueCycleManagementGuarExportNum);
            }
        }

        /// <summary>
        /// Constant false for every instance.
        /// </summary>
        public override Boolean UseNonStandardKeyGeneration
        {
            get { return false; }
        }

        /// <summary>
        /// Builds the schema once. The array holds exactly ten definitions, in positions 0 to 9,
        /// and the index below refers to position 0, so the primary key must stay at that position.
        /// </summary>
        internal static TableDefinition initTableDef()
        {
            ColumnDefinition[] colListrcmguarexport;

            colListrcmguarexport = new ColumnDefinition[10];
            colListrcmguarexport[0] = new ColumnDefinition("rcmguarexportnum", DataType.Int4);
            // Property names the backing field as plain text that the compiler does not check, so
            // it must be updated by hand if the field is renamed.
            colListrcmguarexport[0].Property = "_rcmguarexportnum";
            colListrcmguarexport[0].IsPrimary = true;
            colListrcmguarexport[0].IsIdentity = false;
            // Nonzero only on the primary key; every other column here uses 0.
            colListrcmguarexport[0].MaxNumKey = 1225;

            // The third argument is the column length; the four Char columns, at positions 1, 5, 6
            // and 7, all use 255.
            colListrcmguarexport[1] = new ColumnDefinition("rcmguarexportname", DataType.Char, 255L);
            colListrcmguarexport[1].Property = "_rcmguarexportname";
            colListrcmguarexport[1].IsPrimary = false;
            colListrcmguarexport[1].IsIdentity = false;
            colListrcmguarexport[1].MaxNumKey = 0;

            colListrcmguarexport[2] = new ColumnDefinition("rcmqueuenum", DataType.Int4);
            colListrcmguarexport[2].Property = "_rcmqueuenum";
            colListrcmguarexport[2].IsPrimary = false;
            colListrcmguarexport[2].IsIdentity = false;
            colListrcmguarexport[2].MaxNumKey = 0;

            colListrcmguarexport[3] = new ColumnDefinition("destqueuenum", DataType.Int4);
            colListrcmguarexport[3].Property = "_destqueuenum";
            colListrcmguarexport[3].IsPrimary = false;
            colListrcmguarexport[3].IsIdentity = false;
            colListrcmguarexport[3].MaxNumKey = 0;

            colListrcmguarexport[4] = new ColumnDefinition("rcmhostsystemnum", DataType.Int4);
            colListrcmguarexport[4].Property = "_rcmhostsystemnum";
            colListrcmguarexport[4].IsPrimary = false;
            colListrcmguarexport[4].IsIdentity = false;
            colListrcmguarexport[4].MaxNumKey = 0;

            colListrcmguarexport[5] = new ColumnDefinition("outputlocation", DataType.Char, 255L);
            colListrcmguarexport[5].Property = "_outputlocation";
            colListrcmguarexport[5].IsPrimary = false;
            colListrcmguarexport[5].IsIdentity = false;
            colListrcmguarexport[5].MaxNumKey = 0;

            colListrcmguarexport[6] = new ColumnDefinition("archivelocation", DataType.Char, 255L);
            colListrcmguarexport[6].Property = "_archivelocation";
            colListrcmguarexport[6].IsPrimary = false;
            colListrcmguarexport[6].IsIdentity = false;
            colListrcmguarexport[6].MaxNumKey = 0;

            colListrcmguarexport[7] = new ColumnDefinition("filenameformat", DataType.Char, 255L);
            colListrcmguarexport[7].Property = "_filenameformat";
            colListrcmguarexport[7].IsPrimary = false;
            colListrcmguarexport[7].IsIdentity = false;
            colListrcmguarexport[7].MaxNumKey = 0;

            // exporttype and flags are plain Int4 columns with no index.
            colListrcmguarexport[8] = new ColumnDefinition("exporttype", DataType.Int4);
            colListrcmguarexport[8].Property = "_exporttype";
            colListrcmguarexport[8].IsPrimary = false;
            colListrcmguarexport[8].IsIdentity = false;
            colListrcmguarexport[8].MaxNumKey = 0;

            colListrcmguarexport[9] = new ColumnDefinition("flags", DataType.Int4);
            colListrcmguarexport[9].Property = "_flags";
            colListrcmguarexport[9].IsPrimary = false;
            colListrcmguarexport[9].IsIdentity = false;
            colListrcmguarexport[9].MaxNumKey = 0;

            IndexDefinition[] idxListrcmguarexport;
            idxListrcmguarexport = new IndexDefinition[1];
            // The single index, on the primary key only, is marked unique; no other column is
            // indexed.
            idxListrcmguarexport[0] = new IndexDefinition("rcmguarexport1", new ColumnDefinition[]{colListrcmguarexport[0]}, DbSpace.Common);
            idxListrcmguarexport[0].IsUnique = true;
            // The table and its index both go in DbSpace.Common, and the table name string must
            // equal TableName.
            return new TableDefinition("rcmguarexport", colListrcmguarexport, idxListrcmguarexport, DbSpace.Common, typeof(rcmguarexport), "dranerel");
        }
    }
}
