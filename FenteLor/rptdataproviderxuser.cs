/*
 * Maps one row of the rptdataproviderxuser table, which pairs a provider number with a user number
 * and a user type plus a flags value. initTableDef builds the schema once into _tableDef.
 * GetTableDefinition returns that definition, and the Columns handles are created against it.
 * InitializeColumns registers a map action that binds the four private fields by reference to
 * their columns. Each property setter passes its write to setFieldIfDifferent with the column's
 * name string.
 */
using System;
using Meldanix.Data;
using FenteLor.Common;
using Meldanix.Data.SqlServer;
using Meldanix.Data.Oracle;


namespace FenteLor
{
    /// <summary>
    /// This class will provide a data access layer to the rptdataproviderxuser table.
    /// </summary>
#pragma warning disable 1591, 618

	[Serializable]
#pragma warning restore 1591, 618
    public sealed class rptdataproviderxuser:DataObject
    {
        /// <summary>
        /// The public fields that provide interaction with the database are defined in this class 
        /// </summary>


        private long _rptprovidernum;

#pragma warning disable 1591
        /// <summary>
        /// All instances share this one static definition.
        /// </summary>
        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

#pragma warning restore 1591

/// <summary>
/// Every setter here gives setFieldIfDifferent the field by reference and a literal column name
/// that must match ColumnNames and the ColumnDefinition.
/// </summary>
public long rptprovidernum {
    get { return _rptprovidernum; }
    set //default setter
    {
        setFieldIfDifferent(ref _rptprovidernum, value, "rptprovidernum");
    }
}


        private long _usernum;

public long usernum {
    get { return _usernum; }
    set //default setter
    {
        setFieldIfDifferent(ref _usernum, value, "usernum");
    }
}


        private long _usertype;

public long usertype {
    get { return _usertype; }
    set //default setter
    {
        setFieldIfDifferent(ref _usertype, value, "usertype");
    }
}


        /// <summary>
        /// flags is the only column outside the key, so it is the only field that can differ
        /// between rows without a change in identity.
        /// </summary>
        private long _flags;

public long flags {
    get { return _flags; }
    set //default setter
    {
        setFieldIfDifferent(ref _flags, value, "flags");
    }
}

        
        /// <summary>
        /// Creating these handles reads _tableDef, which forces the outer type's static
        /// initialization, including initTableDef, to complete first.
        /// </summary>
        public static class Columns
        {
            public static readonly IntegerColumn RPTPROVIDERNUM = DatabaseColumn.Create<IntegerColumn>("rptprovidernum",_tableDef);


            public static readonly IntegerColumn USERNUM = DatabaseColumn.Create<IntegerColumn>("usernum",_tableDef);


            public static readonly IntegerColumn USERTYPE = DatabaseColumn.Create<IntegerColumn>("usertype",_tableDef);


            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags",_tableDef);


            /// <summary>
            /// Declaration order, the same as colArray and the map action.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(RPTPROVIDERNUM, USERNUM, USERTYPE, FLAGS);
        }

        /// <summary>
        /// Compile-time string forms of the four column names.
        /// </summary>
        public static class ColumnNames
        {
            public const string RPTPROVIDERNUM = "rptprovidernum";


            public const string USERNUM = "usernum";


            public const string USERTYPE = "usertype";


            public const string FLAGS = "flags";

        }

        private static string _tableName;

        /// <summary>
        /// Filled on first read from the class name, equal to the table name literal in
        /// initTableDef while the class keeps its name.
        /// </summary>
        public static string TableName
        {
            get
            {
                if (_tableName == null)
                {
                    _tableName = typeof(rptdataproviderxuser).Name;
                }
                return _tableName;
            }
        }

        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // The lambda captures this instance, so each mapping binds this object's own field to
            // its column.
            builder.SetMapAction((objectMapper) =>
            {
                objectMapper.MapColumn(ref _rptprovidernum, Columns.RPTPROVIDERNUM);
                objectMapper.MapColumn(ref _usernum, Columns.USERNUM);
                objectMapper.MapColumn(ref _usertype, Columns.USERTYPE);
                objectMapper.MapColumn(ref _flags, Columns.FLAGS);
            });
        }
        /// <summary>
        /// Empty: no identity or MaxNumKey column exists, so all three key values come from the
        /// caller.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
        }
        /// <summary>
        /// False keeps the base class's standard key path.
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
            // Four definitions; the index below reuses entries 0, 2 and 1 by position.
            Meldanix.Data.ColumnDefinition[] colArray = new Meldanix.Data.ColumnDefinition[4];
            colArray[0] =
				new Meldanix.Data.ColumnDefinition("rptprovidernum", Meldanix.Data.DataType.LONG);
            colArray[0].Property = "_rptprovidernum";
            // The key spans rptprovidernum, usernum and usertype (entries 0, 1, 2), so (5, 12, 1)
            // and (5, 12, 2) are separate rows while a second (5, 12, 1) would repeat the key.
            colArray[0].IsPrimary = true;
            colArray[0].IsIdentity = false;
            colArray[0].MaxNumKey = 0;

            colArray[1] =
				new Meldanix.Data.ColumnDefinition("usernum", Meldanix.Data.DataType.LONG);
            colArray[1].Property = "_usernum";
            colArray[1].IsPrimary = true;
            colArray[1].IsIdentity = false;
            colArray[1].MaxNumKey = 0;

            colArray[2] =
				new Meldanix.Data.ColumnDefinition("usertype", Meldanix.Data.DataType.LONG);
            colArray[2].Property = "_usertype";
            colArray[2].IsPrimary = true;
            colArray[2].IsIdentity = false;
            colArray[2].MaxNumKey = 0;

            colArray[3] =
				new Meldanix.Data.ColumnDefinition("flags", Meldanix.Data.DataType.LONG);
            colArray[3].Property = "_flags";
            colArray[3].IsPrimary = false;
            colArray[3].IsIdentity = false;
            colArray[3].MaxNumKey = 0;

            // The index covers the same three key columns but in the order rptprovidernum,
            // usertype, usernum.
            IndexDefinition[] indArray = new IndexDefinition[1];
            indArray[0] = new IndexDefinition("rptdataproviderxuser1", new ColumnDefinition[] { colArray[0], colArray[2], colArray[1], }, DbSpace.TRANSACTIONAL);
            // Set after construction and before the definition is returned; among these four
            // tables, only this index is marked unique.
            indArray[0].IsUnique = true;
            // Binds name, columns, index and TRANSACTIONAL space to this type; the final string
            // argument is passed unchanged.
            return new TableDefinition("rptdataproviderxuser", colArray, indArray, DbSpace.TRANSACTIONAL, typeof(rptdataproviderxuser), "dranerel");

        }		
        public rptdataproviderxuser()
            : base()
        {
        }
        /// <summary>
        /// Initialized with the type's statics before any reader can see it; as a static it is not
        /// carried in an instance's serialized data.
        /// </summary>
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();
    }
    #region rptdataproviderxuser_GENERATED_CODE
#pragma warning restore 1591 
    #endregion rptdataproviderxuser_GENERATED_CODE
}
