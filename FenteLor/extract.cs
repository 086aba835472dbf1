/*
 * Represents one row of the extract table as a serializable object with five columns. Each public
 * setter passes its value, its backing field and its column name to setFieldIfDifferent.
 * InitializeColumns links the same backing fields by ref to the column objects in Columns. A
 * single static table definition, built by initTableDef, is shared by GetTableDefinition and every
 * column in Columns. New rows get their primary key from SetMaxnumKey, which assigns one only
 * while extractnum is still zero.
 */
using System;
using System.Runtime.CompilerServices;
using Meldanix.Data;
using FenteLor;
using FenteLor.Common;

namespace FenteLor
{
    [Serializable]
    public sealed class extract : DataObject
    {
        /// <summary>
        /// Returns the one shared static definition, not a copy for each instance.
        /// </summary>
        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        private long _extractnum;
        public long extractnum
        {
            get
            {
                return _extractnum;
            }
            set
            {
                // The change is reported under the column name from ColumnNames, so it is tied to
                // the same name that initTableDef declares.
                setFieldIfDifferent(ref _extractnum, value, ColumnNames.EXTRACTNUM);
            }
        }

        /// <summary>
        /// Starts at the shared default string rather than null, as does fullfilepath.
        /// </summary>
        private string _extractname = Default.ONBASE_DEFAULT_STRING;
        public string extractname
        {
            get
            {
                return _extractname;
            }
            set
            {
                setFieldIfDifferent(ref _extractname, value, ColumnNames.EXTRACTNAME);
            }
        }

        private long _vbscriptnum;
        public long vbscriptnum
        {
            get
            {
                return _vbscriptnum;
            }
            set
            {
                setFieldIfDifferent(ref _vbscriptnum, value, ColumnNames.VBSCRIPTNUM);
            }
        }

        private long _flags;
        public long flags
        {
            get
            {
                return _flags;
            }
            set
            {
                setFieldIfDifferent(ref _flags, value, ColumnNames.FLAGS);
            }
        }

        private string _fullfilepath = Default.ONBASE_DEFAULT_STRING;
        public string fullfilepath
        {
            get
            {
                return _fullfilepath;
            }
            set
            {
                setFieldIfDifferent(ref _fullfilepath, value, ColumnNames.FULLFILEPATH);
            }
        }

        /// <summary>
        /// Filled on first read with the type's name, so TableName returns "extract". Concurrent
        /// first reads compute the same value, so a race only repeats the work.
        /// </summary>
        private static string _tableName;
        public static string TableName
        {
            get
            {
                if (_tableName == null)
                {
                    _tableName = typeof(extract).Name;
                }
                return _tableName;
            }
        }


        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // The mapper receives the backing fields by ref, so reads and writes through it skip
            // the setters and their change tracking.
            builder.SetMapAction(objectMapper =>
            {
	            objectMapper.MapColumn(ref _extractnum, Columns.EXTRACTNUM);
	            objectMapper.MapColumn(ref _extractname, Columns.EXTRACTNAME);
	            objectMapper.MapColumn(ref _vbscriptnum, Columns.VBSCRIPTNUM);
	            objectMapper.MapColumn(ref _flags, Columns.FLAGS);
	            objectMapper.MapColumn(ref _fullfilepath, Columns.FULLFILEPATH);
            });
        }

        /// <summary>
        /// These names must match the column names in initTableDef, because both the setters and
        /// Columns look columns up by these strings.
        /// </summary>
        public static class ColumnNames
        {
            public const string EXTRACTNUM = "extractnum";
            public const string EXTRACTNAME = "extractname";
            public const string VBSCRIPTNUM = "vbscriptnum";
            public const string FLAGS = "flags";
            public const string FULLFILEPATH = "fullfilepath";
        }

        /// <summary>
        /// Reading any field here forces the outer type's static setup first, so _tableDef already
        /// exists when each column is created.
        /// </summary>
        public static class Columns
        {
            public static readonly Meldanix.Data.IntegerColumn EXTRACTNUM = DatabaseColumn.Create<Meldanix.Data.IntegerColumn>(ColumnNames.EXTRACTNUM, _tableDef);
            public static readonly Meldanix.Data.CharColumn EXTRACTNAME = DatabaseColumn.Create<Meldanix.Data.CharColumn>(ColumnNames.EXTRACTNAME, _tableDef);
            public static readonly Meldanix.Data.IntegerColumn VBSCRIPTNUM = DatabaseColumn.Create<Meldanix.Data.IntegerColumn>(ColumnNames.VBSCRIPTNUM, _tableDef);
            public static readonly Meldanix.Data.IntegerColumn FLAGS = DatabaseColumn.Create<Meldanix.Data.IntegerColumn>(ColumnNames.FLAGS, _tableDef);
            public static readonly Meldanix.Data.CharColumn FULLFILEPATH = DatabaseColumn.Create<Meldanix.Data.CharColumn>(ColumnNames.FULLFILEPATH, _tableDef);
            /// <summary>
            /// Lists the columns in the same order as initTableDef and the map action.
            /// </summary>
            public static readonly Meldanix.Data.AllColumns All = DatabaseColumn.Create(new DatabaseColumn[]
            {
                EXTRACTNUM, EXTRACTNAME, VBSCRIPTNUM, FLAGS, FULLFILEPATH
            });
        }

        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();

        public override void SetMaxnumKey(String dataSourceName)
        {
            // A nonzero key, whether set by hand or loaded, is never replaced. Only a new object
            // still holding the default zero gets a generated key. The key is set through the
            // property setter, so the assignment is recorded as a change.
            if (extractnum == 0)
            {
                extractnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.Extract);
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
        /// extractnum is primary but not an identity column, so the database does not supply its
        /// value and SetMaxnumKey must set it before a row is saved.
        /// </summary>
        internal static Meldanix.Data.TableDefinition initTableDef() 
        {
            // The Property strings are the private field names. If a field is renamed, its string
            // here must be renamed too. Text limits are 60 characters for extractname and 255 for
            // fullfilepath.
            Meldanix.Data.ColumnDefinition[] columns = {
                new Meldanix.Data.ColumnDefinition("extractnum", Meldanix.Data.DataType.Integer){Property="_extractnum",IsPrimary=true,IsIdentity=false,MaxNumKey=107},
                new Meldanix.Data.ColumnDefinition("extractname", Meldanix.Data.DataType.Char,60L){Property="_extractname",IsPrimary=false,IsIdentity=false,MaxNumKey=0},
                new Meldanix.Data.ColumnDefinition("vbscriptnum", Meldanix.Data.DataType.Integer){Property="_vbscriptnum",IsPrimary=false,IsIdentity=false,MaxNumKey=0},
                new Meldanix.Data.ColumnDefinition("flags", Meldanix.Data.DataType.Integer){Property="_flags",IsPrimary=false,IsIdentity=false,MaxNumKey=0},
                new Meldanix.Data.ColumnDefinition("fullfilepath", Meldanix.Data.DataType.Char,255L){Property="_fullfilepath",IsPrimary=false,IsIdentity=false,MaxNumKey=0}
            };
            // The only index, extract1, covers just the primary key column.
            Meldanix.Data.IndexDefinition[] indexes = {
                new Meldanix.Data.IndexDefinition("extract1", new Meldanix.Data.ColumnDefinition[]{columns[0]}, Meldanix.Data.DbSpace.Schema)
            };
            return new Meldanix.Data.TableDefinition("extract", columns, indexes, Meldanix.Data.DbSpace.Schema,typeof(extract),"dranerel");
        }
    }
}
