/*
 * Represents one row of the rptdataproviderprops table as a typed object and supplies that table's
 * schema to the DataObject base. initTableDef builds the schema once into the static _tableDef.
 * GetTableDefinition returns that definition, and every entry in the nested Columns class is
 * created against it. InitializeColumns registers a map action that ties each private field, by
 * reference, to its Columns entry. Each public property sends its writes through
 * setFieldIfDifferent with the matching column name. Each column name is written as a literal in
 * the ColumnDefinition, Columns, ColumnNames and the setter, so a rename must change all four.
 */
using System;
using Meldanix.Data;
using FenteLor.Common;
using Meldanix.Data.SqlServer;
using Meldanix.Data.Oracle;


namespace FenteLor
{
    /// <summary>
    /// This class will provide a data access layer to the rptdataproviderprops table.
    /// </summary>
#pragma warning disable 1591, 618

[Serializable]
#pragma warning restore 1591, 618
    public sealed class rptdataproviderprops:DataObject
    {
        /// <summary>
        /// The public fields that provide interaction with the database are defined in this class 
        /// </summary>


        private long _rptprovidernum;

#pragma warning disable 1591
        /// <summary>
        /// Returns the shared static definition, so every instance reports the same schema object
        /// instead of building its own.
        /// </summary>
        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

#pragma warning restore 1591

/// <summary>
/// Each setter passes its backing field by reference with a column name string; that string is
/// spelled the same as the ColumnNames constant and the ColumnDefinition name.
/// </summary>
public long rptprovidernum {
    get { return _rptprovidernum; }
    set //default setter
    {
        setFieldIfDifferent(ref _rptprovidernum, value, "rptprovidernum");
    }
}


        /// <summary>
        /// String fields start from the shared Common.Default.ONBASE_DEFAULT_STRING constant, while
        /// the long fields start at 0 as the language default.
        /// </summary>
        private string _propertyname = Common.Default.ONBASE_DEFAULT_STRING;

public string propertyname {
    get { return _propertyname; }
    set //default setter
    {
        setFieldIfDifferent(ref _propertyname, value, "propertyname");
    }
}


        private string _propertyvalue = Common.Default.ONBASE_DEFAULT_STRING;

public string propertyvalue {
    get { return _propertyvalue; }
    set //default setter
    {
        setFieldIfDifferent(ref _propertyvalue, value, "propertyvalue");
    }
}


        private long _propertytype;

public long propertytype {
    get { return _propertytype; }
    set //default setter
    {
        setFieldIfDifferent(ref _propertytype, value, "propertytype");
    }
}


        private long _propertyseq;

public long propertyseq {
    get { return _propertyseq; }
    set //default setter
    {
        setFieldIfDifferent(ref _propertyseq, value, "propertyseq");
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


        private long _recordinst;

public long recordinst {
    get { return _recordinst; }
    set //default setter
    {
        setFieldIfDifferent(ref _recordinst, value, "recordinst");
    }
}

        
        /// <summary>
        /// Typed column handles are created against _tableDef, so the first read of any of them
        /// makes the outer class's static initializer, and with it initTableDef, run first.
        /// </summary>
        public static class Columns
        {
            public static readonly IntegerColumn RPTPROVIDERNUM = DatabaseColumn.Create<IntegerColumn>("rptprovidernum",_tableDef);


            public static readonly CharColumn PROPERTYNAME = DatabaseColumn.Create<CharColumn>("propertyname",_tableDef);


            public static readonly CharColumn PROPERTYVALUE = DatabaseColumn.Create<CharColumn>("propertyvalue",_tableDef);


            public static readonly IntegerColumn PROPERTYTYPE = DatabaseColumn.Create<IntegerColumn>("propertytype",_tableDef);


            public static readonly IntegerColumn PROPERTYSEQ = DatabaseColumn.Create<IntegerColumn>("propertyseq",_tableDef);


            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags",_tableDef);


            public static readonly IntegerColumn RECORDINST = DatabaseColumn.Create<IntegerColumn>("recordinst",_tableDef);


            /// <summary>
            /// Lists the seven columns in the same order as colArray and the map action.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(RPTPROVIDERNUM, PROPERTYNAME, PROPERTYVALUE, PROPERTYTYPE, PROPERTYSEQ, FLAGS, RECORDINST);
        }

        /// <summary>
        /// Compile-time string constants for the same seven names, usable where a constant
        /// expression is required, such as switch cases or attribute arguments.
        /// </summary>
        public static class ColumnNames
        {
            public const string RPTPROVIDERNUM = "rptprovidernum";


            public const string PROPERTYNAME = "propertyname";


            public const string PROPERTYVALUE = "propertyvalue";


            public const string PROPERTYTYPE = "propertytype";


            public const string PROPERTYSEQ = "propertyseq";


            public const string FLAGS = "flags";


            public const string RECORDINST = "recordinst";

        }

        private static string _tableName;

        /// <summary>
        /// Computed on first read from the class name, which is spelled exactly like the table name
        /// passed to TableDefinition in initTableDef; renaming the class would make the two differ.
        /// </summary>
        public static string TableName
        {
            get
            {
                if (_tableName == null)
                {
                    _tableName = typeof(rptdataproviderprops).Name;
                }
                return _tableName;
            }
        }

        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // The lambda captures this instance, so each ref argument refers to this object's own
            // field; the base decides when the action is invoked.
            builder.SetMapAction((objectMapper) =>
            {
                objectMapper.MapColumn(ref _rptprovidernum, Columns.RPTPROVIDERNUM);
                objectMapper.MapColumn(ref _propertyname, Columns.PROPERTYNAME);
                objectMapper.MapColumn(ref _propertyvalue, Columns.PROPERTYVALUE);
                objectMapper.MapColumn(ref _propertytype, Columns.PROPERTYTYPE);
                objectMapper.MapColumn(ref _propertyseq, Columns.PROPERTYSEQ);
                objectMapper.MapColumn(ref _flags, Columns.FLAGS);
                objectMapper.MapColumn(ref _recordinst, Columns.RECORDINST);
            });
        }
        /// <summary>
        /// Left empty, and no column is marked identity or given a MaxNumKey, so this class assigns
        /// no key values itself; rptprovidernum, propertyname and propertyseq must be set through
        /// their properties.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
        }
        /// <summary>
        /// Returning false keeps this table on the base class's standard key handling.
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
            // The array length must equal the number of definitions filled in below, and entries 0
            // to 6 are reused by position when the index is built.
            Meldanix.Data.ColumnDefinition[] colArray = new Meldanix.Data.ColumnDefinition[7];
            colArray[0] =
				new Meldanix.Data.ColumnDefinition("rptprovidernum", Meldanix.Data.DataType.LONG);
            colArray[0].Property = "_rptprovidernum";
            // The primary key is composite over entries 0, 1 and 4 (rptprovidernum, propertyname,
            // propertyseq), so one provider number can own many rows told apart by name and
            // sequence, e.g. (7, "A", 1) and (7, "A", 2).
            colArray[0].IsPrimary = true;
            colArray[0].IsIdentity = false;
            colArray[0].MaxNumKey = 0;

            // propertyname is part of the key and is limited to 64 characters; propertyvalue below
            // allows 255.
            colArray[1] =
				new Meldanix.Data.ColumnDefinition("propertyname", Meldanix.Data.DataType.CHAR, 64);
            colArray[1].Property = "_propertyname";
            colArray[1].IsPrimary = true;
            colArray[1].IsIdentity = false;
            colArray[1].MaxNumKey = 0;

            colArray[2] =
				new Meldanix.Data.ColumnDefinition("propertyvalue", Meldanix.Data.DataType.CHAR, 255);
            colArray[2].Property = "_propertyvalue";
            colArray[2].IsPrimary = false;
            colArray[2].IsIdentity = false;
            colArray[2].MaxNumKey = 0;

            colArray[3] =
				new Meldanix.Data.ColumnDefinition("propertytype", Meldanix.Data.DataType.LONG);
            colArray[3].Property = "_propertytype";
            colArray[3].IsPrimary = false;
            colArray[3].IsIdentity = false;
            colArray[3].MaxNumKey = 0;

            colArray[4] =
				new Meldanix.Data.ColumnDefinition("propertyseq", Meldanix.Data.DataType.LONG);
            colArray[4].Property = "_propertyseq";
            colArray[4].IsPrimary = true;
            colArray[4].IsIdentity = false;
            colArray[4].MaxNumKey = 0;

            colArray[5] =
				new Meldanix.Data.ColumnDefinition("flags", Meldanix.Data.DataType.LONG);
            colArray[5].Property = "_flags";
            colArray[5].IsPrimary = false;
            colArray[5].IsIdentity = false;
            colArray[5].MaxNumKey = 0;

            colArray[6] =
				new Meldanix.Data.ColumnDefinition("recordinst", Meldanix.Data.DataType.LONG);
            colArray[6].Property = "_recordinst";
            colArray[6].IsPrimary = false;
            colArray[6].IsIdentity = false;
            colArray[6].MaxNumKey = 0;

            // The single secondary index is not flagged unique and is ordered rptprovidernum,
            // propertytype, propertyname, propertyseq, recordinst, which differs from both the
            // declaration order and the key.
            IndexDefinition[] indArray = new IndexDefinition[1];
            indArray[0] = new IndexDefinition("rptdataproviderprops2", new ColumnDefinition[] { colArray[0], colArray[3], colArray[1], colArray[4], colArray[6], }, DbSpace.TRANSACTIONAL);

            // Binds the table name, columns, index and the TRANSACTIONAL space to this CLR type;
            // the last string argument is passed as it stands.
            return new TableDefinition("rptdataproviderprops", colArray, indArray, DbSpace.TRANSACTIONAL, typeof(rptdataproviderprops), "dranerel");

        }		
        public rptdataproviderprops()
            : base()
        {
        }
        /// <summary>
        /// Declared last, but the runtime initializes it before Columns or GetTableDefinition can
        /// read it; as a static field it is never part of an instance's serialized state, so each
        /// process rebuilds it through initTableDef.
        /// </summary>
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();
    }
    #region rptdataproviderprops_GENERATED_CODE
#pragma warning restore 1591 
    #endregion rptdataproviderprops_GENERATED_CODE
}
