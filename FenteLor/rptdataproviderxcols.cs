/*
 * Maps one row of the rptdataproviderxcols table to an object whose key pairs a provider number
 * with the string rptcolumnid. initTableDef builds the schema once into the static _tableDef.
 * GetTableDefinition hands that definition to the DataObject base, and each handle in Columns is
 * bound to it. InitializeColumns registers a map action that links the seven private fields by
 * reference to their columns. Each property setter routes its write through setFieldIfDifferent
 * with the column's name string.
 */
using System;
using Meldanix.Data;
using FenteLor.Common;
using Meldanix.Data.SqlServer;
using Meldanix.Data.Oracle;


namespace FenteLor
{
    /// <summary>
    /// This class will provide a data access layer to the rptdataproviderxcols table.
    /// </summary>
#pragma warning disable 1591, 618

	[Serializable]
#pragma warning restore 1591, 618
    public sealed class rptdataproviderxcols:DataObject
    {
        /// <summary>
        /// The public fields that provide interaction with the database are defined in this class 
        /// </summary>


        private long _rptprovidernum;

#pragma warning disable 1591
        /// <summary>
        /// Every instance returns the same static definition built once by initTableDef.
        /// </summary>
        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

#pragma warning restore 1591

/// <summary>
/// As with every property here, the setter hands the field by reference and the literal column name
/// to setFieldIfDifferent, so that literal must match ColumnNames and the ColumnDefinition.
/// </summary>
public long rptprovidernum {
    get { return _rptprovidernum; }
    set //default setter
    {
        setFieldIfDifferent(ref _rptprovidernum, value, "rptprovidernum");
    }
}


        private long _columnid;

public long columnid {
    get { return _columnid; }
    set //default setter
    {
        setFieldIfDifferent(ref _columnid, value, "columnid");
    }
}


        /// <summary>
        /// Both string fields, columnalias and rptcolumnid, begin at the shared default string
        /// constant, while the long fields begin at 0.
        /// </summary>
        private string _columnalias = Common.Default.ONBASE_DEFAULT_STRING;

public string columnalias {
    get { return _columnalias; }
    set //default setter
    {
        setFieldIfDifferent(ref _columnalias, value, "columnalias");
    }
}


        private long _columnmode;

public long columnmode {
    get { return _columnmode; }
    set //default setter
    {
        setFieldIfDifferent(ref _columnmode, value, "columnmode");
    }
}


        private long _sequence;

public long sequence {
    get { return _sequence; }
    set //default setter
    {
        setFieldIfDifferent(ref _sequence, value, "sequence");
    }
}


        private long _flags;

public long flags {
    get { return _flags; }
    set //default setter
    {
        setFieldIfDifferent(ref _flags, value, "flags");
    }
}


        /// <summary>
        /// rptcolumnid is the string half of the primary key, so leaving it at its default means
        /// several rows for one provider would collide on the key.
        /// </summary>
        private string _rptcolumnid = Common.Default.ONBASE_DEFAULT_STRING;

public string rptcolumnid {
    get { return _rptcolumnid; }
    set //default setter
    {
        setFieldIfDifferent(ref _rptcolumnid, value, "rptcolumnid");
    }
}

        
        /// <summary>
        /// Creating these handles reads _tableDef, which makes the outer type's static
        /// initialization, including initTableDef, happen first.
        /// </summary>
        public static class Columns
        {
            public static readonly IntegerColumn RPTPROVIDERNUM = DatabaseColumn.Create<IntegerColumn>("rptprovidernum",_tableDef);


            public static readonly IntegerColumn COLUMNID = DatabaseColumn.Create<IntegerColumn>("columnid",_tableDef);


            public static readonly CharColumn COLUMNALIAS = DatabaseColumn.Create<CharColumn>("columnalias",_tableDef);


            public static readonly IntegerColumn COLUMNMODE = DatabaseColumn.Create<IntegerColumn>("columnmode",_tableDef);


            public static readonly IntegerColumn SEQUENCE = DatabaseColumn.Create<IntegerColumn>("sequence",_tableDef);


            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags",_tableDef);


            public static readonly CharColumn RPTCOLUMNID = DatabaseColumn.Create<CharColumn>("rptcolumnid",_tableDef);


            /// <summary>
            /// Keeps the seven columns in declaration order, matching colArray and the map action.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(RPTPROVIDERNUM, COLUMNID, COLUMNALIAS, COLUMNMODE, SEQUENCE, FLAGS, RPTCOLUMNID);
        }

        /// <summary>
        /// String constants repeating the column names for places that need a compile-time
        /// constant.
        /// </summary>
        public static class ColumnNames
        {
            public const string RPTPROVIDERNUM = "rptprovidernum";


            public const string COLUMNID = "columnid";


            public const string COLUMNALIAS = "columnalias";


            public const string COLUMNMODE = "columnmode";


            public const string SEQUENCE = "sequence";


            public const string FLAGS = "flags";


            public const string RPTCOLUMNID = "rptcolumnid";

        }

        private static string _tableName;

        /// <summary>
        /// Filled lazily from typeof(...).Name, which equals the table name literal passed to
        /// TableDefinition only while the class keeps its current name.
        /// </summary>
        public static string TableName
        {
            get
            {
                if (_tableName == null)
                {
                    _tableName = typeof(rptdataproviderxcols).Name;
                }
                return _tableName;
            }
        }

        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // The captured instance makes each ref point at this object's fields; the seven
            // mappings mirror the seven ColumnDefinition entries.
            builder.SetMapAction((objectMapper) =>
            {
                objectMapper.MapColumn(ref _rptprovidernum, Columns.RPTPROVIDERNUM);
                objectMapper.MapColumn(ref _columnid, Columns.COLUMNID);
                objectMapper.MapColumn(ref _columnalias, Columns.COLUMNALIAS);
                objectMapper.MapColumn(ref _columnmode, Columns.COLUMNMODE);
                objectMapper.MapColumn(ref _sequence, Columns.SEQUENCE);
                objectMapper.MapColumn(ref _flags, Columns.FLAGS);
                objectMapper.MapColumn(ref _rptcolumnid, Columns.RPTCOLUMNID);
            });
        }
        /// <summary>
        /// Empty override: nothing here generates keys, so callers supply rptprovidernum and
        /// rptcolumnid themselves.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
        }
        /// <summary>
        /// False leaves key handling to the base class's standard path.
        /// </summary>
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
            // Length 7 matches the definitions below; the index later picks entries 0, 3, 6 and 4
            // by position.
            Meldanix.Data.ColumnDefinition[] colArray = new Meldanix.Data.ColumnDefinition[7];
            colArray[0] =
				new Meldanix.Data.ColumnDefinition("rptprovidernum", Meldanix.Data.DataType.LONG);
            colArray[0].Property = "_rptprovidernum";
            colArray[0].IsPrimary = true;
            colArray[0].IsIdentity = false;
            colArray[0].MaxNumKey = 0;

            // columnid is a plain long and not part of the key, unlike rptcolumnid, so two rows
            // for one provider may share a columnid as long as their rptcolumnid values differ.
            colArray[1] =
				new Meldanix.Data.ColumnDefinition("columnid", Meldanix.Data.DataType.LONG);
            colArray[1].Property = "_columnid";
            colArray[1].IsPrimary = false;
            colArray[1].IsIdentity = false;
            colArray[1].MaxNumKey = 0;

            colArray[2] =
				new Meldanix.Data.ColumnDefinition("columnalias", Meldanix.Data.DataType.CHAR, 255);
            colArray[2].Property = "_columnalias";
            colArray[2].IsPrimary = false;
            colArray[2].IsIdentity = false;
            colArray[2].MaxNumKey = 0;

            colArray[3] =
				new Meldanix.Data.ColumnDefinition("columnmode", Meldanix.Data.DataType.LONG);
            colArray[3].Property = "_columnmode";
            colArray[3].IsPrimary = false;
            colArray[3].IsIdentity = false;
            colArray[3].MaxNumKey = 0;

            colArray[4] =
				new Meldanix.Data.ColumnDefinition("sequence", Meldanix.Data.DataType.LONG);
            colArray[4].Property = "_sequence";
            colArray[4].IsPrimary = false;
            colArray[4].IsIdentity = false;
            colArray[4].MaxNumKey = 0;

            colArray[5] =
				new Meldanix.Data.ColumnDefinition("flags", Meldanix.Data.DataType.LONG);
            colArray[5].Property = "_flags";
            colArray[5].IsPrimary = false;
            colArray[5].IsIdentity = false;
            colArray[5].MaxNumKey = 0;

            // The second key column is a 255-character string, so the key is (rptprovidernum,
            // rptcolumnid), e.g. (3, "X") and (3, "Y") are separate rows.
            colArray[6] =
				new Meldanix.Data.ColumnDefinition("rptcolumnid", Meldanix.Data.DataType.CHAR, 255);
            colArray[6].Property = "_rptcolumnid";
            colArray[6].IsPrimary = true;
            colArray[6].IsIdentity = false;
            colArray[6].MaxNumKey = 0;

            // The non-unique index is ordered rptprovidernum, columnmode, rptcolumnid, sequence;
            // columnid, columnalias and flags are not in it.
            IndexDefinition[] indArray = new IndexDefinition[1];
            indArray[0] = new IndexDefinition("rptdataproviderxcols2", new ColumnDefinition[] { colArray[0], colArray[3], colArray[6], colArray[4], }, DbSpace.TRANSACTIONAL);

            // Binds the name, columns, index and TRANSACTIONAL space to this type; the final
            // string argument is passed unchanged.
            return new TableDefinition("rptdataproviderxcols", colArray, indArray, DbSpace.TRANSACTIONAL, typeof(rptdataproviderxcols), "dranerel");

        }		
        public rptdataproviderxcols()
            : base()
        {
        }
        /// <summary>
        /// Built by the static initializer before any reader can see it; being static, it is not
        /// carried in an instance's serialized data.
        /// </summary>
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();
    }
    #region rptdataproviderxcols_GENERATED_CODE
#pragma warning restore 1591 
    #endregion rptdataproviderxcols_GENERATED_CODE
}
