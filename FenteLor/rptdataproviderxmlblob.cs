/*
 * Maps rows of the rptdataproviderxmlblob table, each keyed by obblobnum together with seqnum and
 * carrying up to 64000 characters of text in obblobdata. The schema is built once by initTableDef
 * into _tableDef. GetTableDefinition returns it, and the Columns handles are bound to it.
 * InitializeColumns links the three private fields by reference to their columns, and the
 * properties pass writes to setFieldIfDifferent with the column name.
 */
using System;
using Meldanix.Data;
using FenteLor.Common;
using Meldanix.Data.SqlServer;
using Meldanix.Data.Oracle;


namespace FenteLor
{
    /// <summary>
    /// This class will provide a data access layer to the rptdataproviderxmlblob table.
    /// </summary>
#pragma warning disable 1591, 618

	[Serializable]
#pragma warning restore 1591, 618
    public sealed class rptdataproviderxmlblob:DataObject
    {
        /// <summary>
        /// The public fields that provide interaction with the database are defined in this class 
        /// </summary>


        private long _obblobnum;

#pragma warning disable 1591
        /// <summary>
        /// Returns the single shared definition for all instances.
        /// </summary>
        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

#pragma warning restore 1591

public long obblobnum {
    get { return _obblobnum; }
    set //default setter
    {
        setFieldIfDifferent(ref _obblobnum, value, "obblobnum");
    }
}


        private long _seqnum;

public long seqnum {
    get { return _seqnum; }
    set //default setter
    {
        setFieldIfDifferent(ref _seqnum, value, "seqnum");
    }
}


        /// <summary>
        /// Starts from the shared default string constant; the long fields start at 0.
        /// </summary>
        private string _obblobdata = Common.Default.ONBASE_DEFAULT_STRING;

public string obblobdata {
    get { return _obblobdata; }
    set //default setter
    {
        setFieldIfDifferent(ref _obblobdata, value, "obblobdata");
    }
}

        
        public static class Columns
        {
            public static readonly IntegerColumn OBBLOBNUM = DatabaseColumn.Create<IntegerColumn>("obblobnum",_tableDef);


            public static readonly IntegerColumn SEQNUM = DatabaseColumn.Create<IntegerColumn>("seqnum",_tableDef);


            /// <summary>
            /// A VarcharColumn, unlike the CharColumn used for string columns in the other tables,
            /// in line with the VARCHAR type given to obblobdata in initTableDef.
            /// </summary>
            public static readonly VarcharColumn OBBLOBDATA = DatabaseColumn.Create<VarcharColumn>("obblobdata",_tableDef);


            /// <summary>
            /// Lists the three columns in the same order as colArray and the map action.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(OBBLOBNUM, SEQNUM, OBBLOBDATA);
        }

        public static class ColumnNames
        {
            public const string OBBLOBNUM = "obblobnum";


            public const string SEQNUM = "seqnum";


            public const string OBBLOBDATA = "obblobdata";

        }

        private static string _tableName;

        /// <summary>
        /// Lazily set from the class name, which matches the table name literal in initTableDef.
        /// </summary>
        public static string TableName
        {
            get
            {
                if (_tableName == null)
                {
                    _tableName = typeof(rptdataproviderxmlblob).Name;
                }
                return _tableName;
            }
        }

        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // Each ref refers to this instance's field; the mapping order follows the column
            // definitions.
            builder.SetMapAction((objectMapper) =>
            {
                objectMapper.MapColumn(ref _obblobnum, Columns.OBBLOBNUM);
                objectMapper.MapColumn(ref _seqnum, Columns.SEQNUM);
                objectMapper.MapColumn(ref _obblobdata, Columns.OBBLOBDATA);
            });
        }
        /// <summary>
        /// Empty: no key values are generated here, so obblobnum and seqnum must be assigned by the
        /// caller.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
        }
        public override bool UseNonStandardKeyGeneration
        {
            get
            {
                return false;
            }
        }
    
        /// <summary>
        /// This method defines the database schema for this class.
        /// </summary>
        internal static Meldanix.Data.TableDefinition initTableDef()
        {
            // Three definitions, matching the three fields and the three Columns handles.
            Meldanix.Data.ColumnDefinition[] colArray = new Meldanix.Data.ColumnDefinition[3];
            colArray[0] =
				new Meldanix.Data.ColumnDefinition("obblobnum", Meldanix.Data.DataType.LONG);
            colArray[0].Property = "_obblobnum";
            // obblobnum and seqnum together form the key, so one obblobnum can own several rows,
            // e.g. (10, 1) and (10, 2), differing only in seqnum.
            colArray[0].IsPrimary = true;
            colArray[0].IsIdentity = false;
            colArray[0].MaxNumKey = 0;

            colArray[1] =
				new Meldanix.Data.ColumnDefinition("seqnum", Meldanix.Data.DataType.LONG);
            colArray[1].Property = "_seqnum";
            colArray[1].IsPrimary = true;
            colArray[1].IsIdentity = false;
            colArray[1].MaxNumKey = 0;

            // The only variable-length column here, capped at 64000 characters.
            colArray[2] =
				new Meldanix.Data.ColumnDefinition("obblobdata", Meldanix.Data.DataType.VARCHAR, 64000);
            colArray[2].Property = "_obblobdata";
            colArray[2].IsPrimary = false;
            colArray[2].IsIdentity = false;
            colArray[2].MaxNumKey = 0;

            // Indexes obblobnum alone, so all rows sharing one blob number can be reached through
            // the index whatever their seqnum.
            IndexDefinition[] indArray = new IndexDefinition[1];
            indArray[0] = new IndexDefinition("rptdataproviderxmlblob1", new ColumnDefinition[] { colArray[0], }, DbSpace.TRANSACTIONAL);

            // Binds name, columns, index and TRANSACTIONAL space to this type; the final string
            // argument is passed as it stands.
            return new TableDefinition("rptdataproviderxmlblob", colArray, indArray, DbSpace.TRANSACTIONAL, typeof(rptdataproviderxmlblob), "dranerel");

        }		
        public rptdataproviderxmlblob()
            : base()
        {
        }
        /// <summary>
        /// Initialized with the type's statics before Columns or GetTableDefinition reads it; as a
        /// static it is not part of serialized instance state.
        /// </summary>
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();
    }
    #region rptdataproviderxmlblob_GENERATED_CODE
#pragma warning restore 1591 
    #endregion rptdataproviderxmlblob_GENERATED_CODE
}
