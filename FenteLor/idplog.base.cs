#region auto-generated code

using System;
using Meldanix.Data;
using FenteLor.Common;

namespace FenteLor
{
    /// <summary>
    /// DataObject that represents the idplog table
    /// </summary>
    [Serializable]
    public sealed class idplog : DataObject
    {


        #region Fields

        /// <summary>
        /// idplog
        /// </summary>
        private long _idplognum;
        private long _usernum;
        private long _registernum;
        /// <summary>
        /// The default is a shared constant rather than null or DateTime.MinValue. A row that never
        /// had a date set therefore still carries a defined value when mapped.
        /// </summary>
        private DateTime _logdate = Default.ONBASE_DEFAULT_DATETIME;
        private long _actionnum;
        private long _subactionnum;
        /// <summary>
        /// The field starts from the shared default string, so it is never null on a new object.
        /// The column holds 200 characters.
        /// </summary>
        private string _messagetext = Default.ONBASE_DEFAULT_STRING;
        private long _severityflag;
        private long _tracelvl;
        private long _extrainfo1;
        private long _extrainfo2;
        private long _extrainfo3;
        private long _flags;
        #endregion

        #region Period Properties

        /// <summary>
        /// idplog
        /// </summary>
        public long idplognum
        {
            get { return _idplognum; }
            set { setFieldIfDifferent(ref _idplognum, value, "idplognum"); }
        }

        public long usernum
        {
            get { return _usernum; }
            set { setFieldIfDifferent(ref _usernum, value, "usernum"); }
        }

        public long registernum
        {
            get { return _registernum; }
            set { setFieldIfDifferent(ref _registernum, value, "registernum"); }
        }

        public DateTime logdate
        {
            get { return _logdate; }
            set { setFieldIfDifferent(ref _logdate, value, "logdate"); }
        }

        public long actionnum
        {
            get { return _actionnum; }
            set { setFieldIfDifferent(ref _actionnum, value, "actionnum"); }
        }

        public long subactionnum
        {
            get { return _subactionnum; }
            set { setFieldIfDifferent(ref _subactionnum, value, "subactionnum"); }
        }

        public string messagetext
        {
            get { return _messagetext; }
            set { setFieldIfDifferent(ref _messagetext, value, "messagetext"); }
        }

        public long severityflag
        {
            get { return _severityflag; }
            set { setFieldIfDifferent(ref _severityflag, value, "severityflag"); }
        }

        public long tracelvl
        {
            get { return _tracelvl; }
            set { setFieldIfDifferent(ref _tracelvl, value, "tracelvl"); }
        }

        public long extrainfo1
        {
            get { return _extrainfo1; }
            set { setFieldIfDifferent(ref _extrainfo1, value, "extrainfo1"); }
        }

        public long extrainfo2
        {
            get { return _extrainfo2; }
            set { setFieldIfDifferent(ref _extrainfo2, value, "extrainfo2"); }
        }

        public long extrainfo3
        {
            get { return _extrainfo3; }
            set { setFieldIfDifferent(ref _extrainfo3, value, "extrainfo3"); }
        }

        public long flags
        {
            get { return _flags; }
            set { setFieldIfDifferent(ref _flags, value, "flags"); }
        }

        #endregion

        #region Structural Information

        /// <summary>
        /// Gets the table definition for this object.
        /// </summary>
        /// <returns>TableDefinition</returns>
        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        /// <summary>
        /// Gets the table name associated with the table definition for this dataobject.
        /// </summary>
        /// <value>The table name associated with the table definition for this dataobject.</value>
        public static string TableName { get { if (_tableName == null) _tableName = typeof(idplog).Name; return _tableName; } }


        /// <summary>
        /// This is filled on first read of TableName and cached for later calls.
        /// </summary>
        static string _tableName;
        /// <summary>
        /// Initializes ColumnDefinition information for this object's TableDefinition.
        /// </summary>
        /// <param name="builder">IDatabaseColumnBuilder</param>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // The mapper reads and writes the fields by reference, which bypasses the property
            // setters. Loading a row therefore does not go through setFieldIfDifferent.
            builder.SetMapAction((Meldanix.Data.IDataObjectMapper objectMapper) =>
            {
                objectMapper.MapColumn(ref _idplognum, Columns.IDPLOGNUM);
                objectMapper.MapColumn(ref _usernum, Columns.USERNUM);
                objectMapper.MapColumn(ref _registernum, Columns.REGISTERNUM);
                objectMapper.MapColumn(ref _logdate, Columns.LOGDATE);
                objectMapper.MapColumn(ref _actionnum, Columns.ACTIONNUM);
                objectMapper.MapColumn(ref _subactionnum, Columns.SUBACTIONNUM);
                objectMapper.MapColumn(ref _messagetext, Columns.MESSAGETEXT);
                objectMapper.MapColumn(ref _severityflag, Columns.SEVERITYFLAG);
                objectMapper.MapColumn(ref _tracelvl, Columns.TRACELVL);
                objectMapper.MapColumn(ref _extrainfo1, Columns.EXTRAINFO1);
                objectMapper.MapColumn(ref _extrainfo2, Columns.EXTRAINFO2);
                objectMapper.MapColumn(ref _extrainfo3, Columns.EXTRAINFO3);
                objectMapper.MapColumn(ref _flags, Columns.FLAGS);
            });
        }

        /// <summary>
        /// _tableDef must be initialized before Columns is first used, because every column there
        /// is created against it. The nested class reads this field in its own static initializers.
        /// </summary>
        [NonSerialized()]
        private static TableDefinition _tableDef = initTableDef();

        #region Column Collection Declarations

        /// <summary>
        /// Column collection.
        /// </summary>
        public static class Columns
        {
            /// <summary>
            /// DatabaseColumn for the idplognum.
            /// </summary>
            public static readonly IntegerColumn IDPLOGNUM = DatabaseColumn.Create<IntegerColumn>("idplognum", _tableDef);
            /// <summary>
            /// DatabaseColumn for the usernum.
            /// </summary>
            public static readonly IntegerColumn USERNUM = DatabaseColumn.Create<IntegerColumn>("usernum", _tableDef);
            /// <summary>
            /// DatabaseColumn for the registernum.
            /// </summary>
            public static readonly IntegerColumn REGISTERNUM = DatabaseColumn.Create<IntegerColumn>("registernum", _tableDef);
            /// <summary>
            /// DatabaseColumn for the logdate.
            /// </summary>
            public static readonly DateTimeColumn LOGDATE = DatabaseColumn.Create<DateTimeColumn>("logdate", _tableDef);
            /// <summary>
            /// DatabaseColumn for the actionnum.
            /// </summary>
            public static readonly IntegerColumn ACTIONNUM = DatabaseColumn.Create<IntegerColumn>("actionnum", _tableDef);
            /// <summary>
            /// DatabaseColumn for the subactionnum.
            /// </summary>
            public static readonly IntegerColumn SUBACTIONNUM = DatabaseColumn.Create<IntegerColumn>("subactionnum", _tableDef);
            /// <summary>
            /// DatabaseColumn for the messagetext.
            /// </summary>
            public static readonly CharColumn MESSAGETEXT = DatabaseColumn.Create<CharColumn>("messagetext", _tableDef);
            /// <summary>
            /// DatabaseColumn for the severityflag.
            /// </summary>
            public static readonly IntegerColumn SEVERITYFLAG = DatabaseColumn.Create<IntegerColumn>("severityflag", _tableDef);
            /// <summary>
            /// DatabaseColumn for the tracelvl.
            /// </summary>
            public static readonly IntegerColumn TRACELVL = DatabaseColumn.Create<IntegerColumn>("tracelvl", _tableDef);
            /// <summary>
            /// DatabaseColumn for the extrainfo1.
            /// </summary>
            public static readonly IntegerColumn EXTRAINFO1 = DatabaseColumn.Create<IntegerColumn>("extrainfo1", _tableDef);
            /// <summary>
            /// DatabaseColumn for the extrainfo2.
            /// </summary>
            public static readonly IntegerColumn EXTRAINFO2 = DatabaseColumn.Create<IntegerColumn>("extrainfo2", _tableDef);
            /// <summary>
            /// DatabaseColumn for the extrainfo3.
            /// </summary>
            public static readonly IntegerColumn EXTRAINFO3 = DatabaseColumn.Create<IntegerColumn>("extrainfo3", _tableDef);
            /// <summary>
            /// DatabaseColumn for the flags.
            /// </summary>
            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);

            /// <summary>
            /// DatabaseColumn[] for All columns.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(
                    new DatabaseColumn[]
                {
                    IDPLOGNUM,
                    USERNUM,
                    REGISTERNUM,
                    LOGDATE,
                    ACTIONNUM,
                    SUBACTIONNUM,
                    MESSAGETEXT,
                    SEVERITYFLAG,
                    TRACELVL,
                    EXTRAINFO1,
                    EXTRAINFO2,
                    EXTRAINFO3,
                    FLAGS
                }
                );
        }

    /// <summary>
    /// The name of the database columns.
    /// </summary>
    public static class ColumnNames
    {
        /// <summary>
    /// The database column name for <see cref="idplognum"/> 
    /// </summary>
    public const string IDPLOGNUM = "idplognum";
    /// <summary>
    /// The database column name for <see cref="usernum"/> 
    /// </summary>
    public const string USERNUM = "usernum";
    /// <summary>
    /// The database column name for <see cref="registernum"/> 
    /// </summary>
    public const string REGISTERNUM = "registernum";
    /// <summary>
    /// The database column name for <see cref="logdate"/> 
    /// </summary>
    public const string LOGDATE = "logdate";
    /// <summary>
    /// The database column name for <see cref="actionnum"/> 
    /// </summary>
    public const string ACTIONNUM = "actionnum";
    /// <summary>
    /// The database column name for <see cref="subactionnum"/> 
    /// </summary>
    public const string SUBACTIONNUM = "subactionnum";
    /// <summary>
    /// The database column name for <see cref="messagetext"/> 
    /// </summary>
    public const string MESSAGETEXT = "messagetext";
    /// <summary>
    /// The database column name for <see cref="severityflag"/> 
    /// </summary>
    public const string SEVERITYFLAG = "severityflag";
    /// <summary>
    /// The database column name for <see cref="tracelvl"/> 
    /// </summary>
    public const string TRACELVL = "tracelvl";
    /// <summary>
    /// The database column name for <see cref="extrainfo1"/> 
    /// </summary>
    public const string EXTRAINFO1 = "extrainfo1";
    /// <summary>
    /// The database column name for <see cref="extrainfo2"/> 
    /// </summary>
    public const string EXTRAINFO2 = "extrainfo2";
    /// <summary>
    /// The database column name for <see cref="extrainfo3"/> 
    /// </summary>
    public const string EXTRAINFO3 = "extrainfo3";
    /// <summary>
    /// The database column name for <see cref="flags"/> 
    /// </summary>
    public const string FLAGS = "flags";
    }

        #endregion

        /// <summary>
        /// Assigns a legacy key value when the object has no key yet.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
            // 0 is the "no key yet" marker, so a key already set, or loaded from the table, is
            // kept. Only new rows get a generated key.
            if (idplognum == 0)
            {                                                                       
                    // The key comes from the legacy key generator for this data source, not from
                    // the database. IsIdentity is false on the key column, so the database does
                    // not assign it.
                    // This is set through the property rather than the field, so the change is
                    // reported the same way as any other property change.
                    idplognum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.IdentityProviderLogNum);
            }

        }

        /// <summary>
        /// Gets true if object uses a non standard method for key generation and key should not be set by Dataobject.save
        /// </summary>
        /// <value>Boolean.</value>
        public override bool UseNonStandardKeyGeneration { get { return false; } }


        #endregion


        /// <summary>
        /// Defines the idplog TableDefinition
        /// </summary>
        internal static TableDefinition initTableDef()
        {
            // The order of this array matters, because the index definitions below pick columns by
            // position. For example, columns[0] must stay idplognum, or idplog1 will index a
            // different column.
            ColumnDefinition[] columns =
            {
                new ColumnDefinition(
                    "idplognum", DataType.Integer )
                {
                    // Each Property string must match the private field name exactly. Nothing in
                    // this file checks them against each other, so renaming a field without
                    // updating this string breaks the link silently.
                    Property = "_idplognum",
                    IsPrimary = true,
                    IsIdentity = false,
                    MaxNumKey = 1170                },
                new ColumnDefinition(
                    "usernum", DataType.Integer )
                {
                    Property = "_usernum",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0                },
                new ColumnDefinition(
                    "registernum", DataType.Integer )
                {
                    Property = "_registernum",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0                },
                new ColumnDefinition(
                    "logdate", DataType.DateTime )
                {
                    Property = "_logdate",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0                },
                new ColumnDefinition(
                    "actionnum", DataType.Integer )
                {
                    Property = "_actionnum",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0                },
                new ColumnDefinition(
                    "subactionnum", DataType.Integer )
                {
                    Property = "_subactionnum",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0                },
                new ColumnDefinition(
                    "messagetext", DataType.Char, 200 )
                {
                    Property = "_messagetext",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0                },
                new ColumnDefinition(
                    "severityflag", DataType.Integer )
                {
                    Property = "_severityflag",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0                },
                new ColumnDefinition(
                    "tracelvl", DataType.Integer )
                {
                    Property = "_tracelvl",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0                },
                new ColumnDefinition(
                    "extrainfo1", DataType.Integer )
                {
                    Property = "_extrainfo1",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0                },
                new ColumnDefinition(
                    "extrainfo2", DataType.Integer )
                {
                    Property = "_extrainfo2",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0                },
                new ColumnDefinition(
                    "extrainfo3", DataType.Integer )
                {
                    Property = "_extrainfo3",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0                },
                new ColumnDefinition(
                    "flags", DataType.Integer )
                {
                    Property = "_flags",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0                }
            };

            // idplog1 is unique over the primary key, so a second row with the same idplognum is
            // refused at the index level.
            IndexDefinition[] indexes =
            {
            new IndexDefinition( "idplog1",
                                         new ColumnDefinition[] { columns[0] },
                                         DbSpace.Table )
                {
                    // Uniqueness here is what makes a zero key unsafe to store. SetMaxnumKey has
                    // to replace 0 before the row is written.
                    IsUnique = true,
                }
            };

            // The schema name, table name and columns given here must agree with TableName,
            // ColumnNames and Columns. TableName is built from the class name, so renaming this
            // class changes TableName but not the table mapped here.
            return new TableDefinition( "idplog", columns, indexes, DbSpace.Table, typeof(idplog), "dranerel" );
        }

        #region Constructors
        /// <summary>
        /// Initializes a new instance of the
        /// <see cref="idplog"/> dataobject class.
        /// </summary>
        public idplog() : base()
        {
        }

        #endregion
    
    }

    /// <summary>
    /// DataObject that represents the idpscope table
    /// </summary>
    [Serializable]
    public sealed class idpscope : DataObject
    {


        #region Fields

        /// <summary>
        /// idpscope
        /// </summary>
        private long _idpscopenum;
        /// <summary>
        /// The name column holds 100 characters.
        /// </summary>
        private string _idpscopename = Default.ONBASE_DEFAULT_STRING;
        /// <summary>
        /// This holds the number that the idpscopedata rows carry in their own obblobnum column. It
        /// is how a scope finds its stored contents.
        /// </summary>
        private long _obblobnum;
        private DateTime _lastmodified = Default.ONBASE_DEFAULT_DATETIME;
        /// <summary>
        /// This flags column belongs to the scope table and is separate from the flags column of
        /// the log table, even though the two share a name.
        /// </summary>
        private long _flags;
        #endregion

        #region Period Properties

        /// <summary>
        /// idpscope
        /// </summary>
        public long idpscopenum
        {
            get { return _idpscopenum; }
            set { setFieldIfDifferent(ref _idpscopenum, value, "idpscopenum"); }
        }

        public string idpscopename
        {
            get { return _idpscopename; }
            set { setFieldIfDifferent(ref _idpscopename, value, "idpscopename"); }
        }

        public long obblobnum
        {
            get { return _obblobnum; }
            set { setFieldIfDifferent(ref _obblobnum, value, "obblobnum"); }
        }

        public DateTime lastmodified
        {
            get { return _lastmodified; }
            set { setFieldIfDifferent(ref _lastmodified, value, "lastmodified"); }
        }

        public long flags
        {
            get { return _flags; }
            set { setFieldIfDifferent(ref _flags, value, "flags"); }
        }

        #endregion

        #region Structural Information

        /// <summary>
        /// Gets the table definition for this object.
        /// </summary>
        /// <returns>TableDefinition</returns>
        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        /// <summary>
        /// Gets the table name associated with the table definition for this dataobject.
        /// </summary>
        /// <value>The table name associated with the table definition for this dataobject.</value>
        public static string TableName { get { if (_tableName == null) _tableName = typeof(idpscope).Name; return _tableName; } }


        static string _tableName;
        /// <summary>
        /// Initializes ColumnDefinition information for this object's TableDefinition.
        /// </summary>
        /// <param name="builder">IDatabaseColumnBuilder</param>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // The mapper works on the fields directly, so values loaded from the database skip
            // setFieldIfDifferent.
            builder.SetMapAction((Meldanix.Data.IDataObjectMapper objectMapper) =>
            {
                objectMapper.MapColumn(ref _idpscopenum, Columns.IDPSCOPENUM);
                objectMapper.MapColumn(ref _idpscopename, Columns.IDPSCOPENAME);
                objectMapper.MapColumn(ref _obblobnum, Columns.OBBLOBNUM);
                objectMapper.MapColumn(ref _lastmodified, Columns.LASTMODIFIED);
                objectMapper.MapColumn(ref _flags, Columns.FLAGS);
            });
        }

        /// <summary>
        /// As in the other classes, Columns depends on this field being initialized first.
        /// </summary>
        [NonSerialized()]
        private static TableDefinition _tableDef = initTableDef();

        #region Column Collection Declarations

        /// <summary>
        /// Column collection.
        /// </summary>
        public static class Columns
        {
            /// <summary>
            /// DatabaseColumn for the idpscopenum.
            /// </summary>
            public static readonly IntegerColumn IDPSCOPENUM = DatabaseColumn.Create<IntegerColumn>("idpscopenum", _tableDef);
            /// <summary>
            /// DatabaseColumn for the idpscopename.
            /// </summary>
            public static readonly CharColumn IDPSCOPENAME = DatabaseColumn.Create<CharColumn>("idpscopename", _tableDef);
            /// <summary>
            /// DatabaseColumn for the obblobnum.
            /// </summary>
            public static readonly IntegerColumn OBBLOBNUM = DatabaseColumn.Create<IntegerColumn>("obblobnum", _tableDef);
            /// <summary>
            /// DatabaseColumn for the lastmodified.
            /// </summary>
            public static readonly DateTimeColumn LASTMODIFIED = DatabaseColumn.Create<DateTimeColumn>("lastmodified", _tableDef);
            /// <summary>
            /// DatabaseColumn for the flags.
            /// </summary>
            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);

            /// <summary>
            /// DatabaseColumn[] for All columns.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(
                    new DatabaseColumn[]
                {
                    IDPSCOPENUM,
                    IDPSCOPENAME,
                    OBBLOBNUM,
                    LASTMODIFIED,
                    FLAGS
                }
                );
        }

    /// <summary>
    /// The name of the database columns.
    /// </summary>
    public static class ColumnNames
    {
        /// <summary>
    /// The database column name for <see cref="idpscopenum"/> 
    /// </summary>
    public const string IDPSCOPENUM = "idpscopenum";
    /// <summary>
    /// The database column name for <see cref="idpscopename"/> 
    /// </summary>
    public const string IDPSCOPENAME = "idpscopename";
    /// <summary>
    /// The database column name for <see cref="obblobnum"/> 
    /// </summary>
    public const string OBBLOBNUM = "obblobnum";
    /// <summary>
    /// The database column name for <see cref="lastmodified"/> 
    /// </summary>
    public const string LASTMODIFIED = "lastmodified";
    /// <summary>
    /// The database column name for <see cref="flags"/> 
    /// </summary>
    public const string FLAGS = "flags";
    }

        #endregion

        /// <summary>
        /// Assigns a legacy key value when the object has no key yet.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
            // As with the log table, 0 means unassigned. A scope that already has a number keeps
            // it.
            if (idpscopenum == 0)
            {                                                                       
                    // This uses a different legacy key than the log table, so scope numbers and
                    // log numbers are counted separately.
                    idpscopenum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.IdentityProviderScopeNum);
            }

        }

        /// <summary>
        /// Gets true if object uses a non standard method for key generation and key should not be set by Dataobject.save
        /// </summary>
        /// <value>Boolean.</value>
        public override bool UseNonStandardKeyGeneration { get { return false; } }


        #endregion


        /// <summary>
        /// Defines the idpscope TableDefinition
        /// </summary>
        internal static TableDefinition initTableDef()
        {
            // columns[0] and columns[1] are referenced by position in the index list below, so
            // keep idpscopenum first and idpscopename second.
            ColumnDefinition[] columns =
            {
                new ColumnDefinition(
                    "idpscopenum", DataType.Integer )
                {
                    Property = "_idpscopenum",
                    IsPrimary = true,
                    IsIdentity = false,
                    MaxNumKey = 1166                },
                new ColumnDefinition(
                    "idpscopename", DataType.Char, 100 )
                {
                    Property = "_idpscopename",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0                },
                new ColumnDefinition(
                    "obblobnum", DataType.Integer )
                {
                    Property = "_obblobnum",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0                },
                new ColumnDefinition(
                    "lastmodified", DataType.DateTime )
                {
                    Property = "_lastmodified",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0                },
                new ColumnDefinition(
                    "flags", DataType.Integer )
                {
                    Property = "_flags",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0                }
            };

            // idpscope1 is unique on the key. idpscope2 on the name is not unique, so this index
            // alone does not stop two scopes from sharing a name.
            IndexDefinition[] indexes =
            {
            new IndexDefinition( "idpscope1",
                                         new ColumnDefinition[] { columns[0] },
                                         DbSpace.Index )
                {
                    IsUnique = true,
                }
            ,
            new IndexDefinition( "idpscope2",
                                         new ColumnDefinition[] { columns[1] },
                                         DbSpace.Index )
                {
                }
            };

            // The scope table and both of its indexes use the index space, unlike the log table.
            return new TableDefinition( "idpscope", columns, indexes, DbSpace.Index, typeof(idpscope), "dranerel" );
        }

        #region Constructors
        /// <summary>
        /// Initializes a new instance of the
        /// <see cref="idpscope"/> dataobject class.
        /// </summary>
        public idpscope() : base()
        {
        }

        #endregion
    
    }

    /// <summary>
    /// DataObject that represents the idpscopedata table
    /// </summary>
    [Serializable]
    public sealed class idpscopedata : DataObject
    {


        #region Fields

        /// <summary>
        /// idpscopedata
        /// </summary>
        private long _obblobnum;
        /// <summary>
        /// seqnum gives the position of a chunk within one obblobnum. Reading the chunks in
        /// ascending seqnum rebuilds the full text.
        /// </summary>
        private long _seqnum;
        /// <summary>
        /// One row holds at most 64000 characters, so longer contents need several rows under the
        /// same obblobnum. For example, 150000 characters need at least three rows.
        /// </summary>
        private string _obblobdata = Default.ONBASE_DEFAULT_STRING;
        #endregion

        #region Period Properties

        /// <summary>
        /// idpscopedata
        /// </summary>
        public long obblobnum
        {
            get { return _obblobnum; }
            set { setFieldIfDifferent(ref _obblobnum, value, "obblobnum"); }
        }

        public long seqnum
        {
            get { return _seqnum; }
            set { setFieldIfDifferent(ref _seqnum, value, "seqnum"); }
        }

        public string obblobdata
        {
            get { return _obblobdata; }
            set { setFieldIfDifferent(ref _obblobdata, value, "obblobdata"); }
        }

        #endregion

        #region Structural Information

        /// <summary>
        /// Gets the table name associated with the table definition for this dataobject.
        /// </summary>
        /// <value>The table name associated with the table definition for this dataobject.</value>
        public static string TableName { get { if (_tableName == null) _tableName = typeof(idpscopedata).Name; return _tableName; } }


        static string _tableName;

        /// <summary>
        /// Gets the table definition for this object.
        /// </summary>
        /// <returns>TableDefinition</returns>
        protected internal override TableDefinition GetTableDefinition()
        {
            // This returns the shared static definition, so every instance sees the same table
            // layout.
            return _tableDef;
        }
        /// <summary>
        /// Initializes ColumnDefinition information for this object's TableDefinition.
        /// </summary>
        /// <param name="builder">IDatabaseColumnBuilder</param>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // Only three fields are mapped, in the same order as the column list. No column here
            // is generated.
            builder.SetMapAction((Meldanix.Data.IDataObjectMapper objectMapper) =>
            {
                objectMapper.MapColumn(ref _obblobnum, Columns.OBBLOBNUM);
                objectMapper.MapColumn(ref _seqnum, Columns.SEQNUM);
                objectMapper.MapColumn(ref _obblobdata, Columns.OBBLOBDATA);
            });
        }

        [NonSerialized()]
        private static TableDefinition _tableDef = initTableDef();

        #region Column Collection Declarations

        /// <summary>
        /// Column collection.
        /// </summary>
        public static class Columns
        {
            /// <summary>
            /// DatabaseColumn for the obblobnum.
            /// </summary>
            public static readonly IntegerColumn OBBLOBNUM = DatabaseColumn.Create<IntegerColumn>("obblobnum", _tableDef);
            /// <summary>
            /// DatabaseColumn for the seqnum.
            /// </summary>
            public static readonly IntegerColumn SEQNUM = DatabaseColumn.Create<IntegerColumn>("seqnum", _tableDef);
            /// <summary>
            /// DatabaseColumn for the obblobdata.
            /// </summary>
            public static readonly VarcharColumn OBBLOBDATA = DatabaseColumn.Create<VarcharColumn>("obblobdata", _tableDef);

            /// <summary>
            /// DatabaseColumn[] for All columns.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(
                    new DatabaseColumn[]
                {
                    OBBLOBNUM,
                    SEQNUM,
                    OBBLOBDATA
                }
                );
        }

    /// <summary>
    /// The name of the database columns.
    /// </summary>
    public static class ColumnNames
    {
        /// <summary>
    /// The database column name for <see cref="obblobnum"/> 
    /// </summary>
    public const string OBBLOBNUM = "obblobnum";
    /// <summary>
    /// The database column name for <see cref="seqnum"/> 
    /// </summary>
    public const string SEQNUM = "seqnum";
    /// <summary>
    /// The database column name for <see cref="obblobdata"/> 
    /// </summary>
    public const string OBBLOBDATA = "obblobdata";
    }

        #endregion

        /// <summary>
        /// Assign the MAX Num Key to this object.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
        }

        /// <summary>
        /// Gets true if object uses a non standard method for key generation and key should not be set by Dataobject.save
        /// </summary>
        /// <value>Boolean.</value>
        public override bool UseNonStandardKeyGeneration { get { return false; } }

        #endregion


        /// <summary>
        /// Defines the idpscopedata TableDefinition
        /// </summary>
        internal static TableDefinition initTableDef()
        {
            // This table has no primary key column and no MaxNumKey, so the key generator never
            // assigns anything here. The caller must set both obblobnum and seqnum on every row.
            ColumnDefinition[] columns =
            {
                new ColumnDefinition(
                    "obblobnum", DataType.Integer )
                {
                    // obblobnum groups all chunks of one stored text and is the first index
                    // column. It is shared by every row of that text, so it is not unique.
                    Property = "_obblobnum",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0                },
                new ColumnDefinition(
                    "seqnum", DataType.Integer )
                {
                    Property = "_seqnum",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0                },
                new ColumnDefinition(
                    "obblobdata", DataType.Varchar, 64000 )
                {
                    Property = "_obblobdata",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0                }
            };

            // The index covers obblobnum, then seqnum, which matches reading one scope's chunks in
            // order. It is not unique, so a duplicate pair of obblobnum and seqnum is not refused
            // here.
            IndexDefinition[] indexes =
            {
            new IndexDefinition( "idpscopedata1",
                                         new ColumnDefinition[] { columns[0], columns[1] },
                                         DbSpace.Index )
                {
                }
            };

            // The TableDefinition's columns and indexes must stay consistent with Columns and
            // ColumnNames above. They are separate lists that nothing here keeps in step.
            return new TableDefinition( "idpscopedata", columns, indexes, DbSpace.Index, typeof(idpscopedata), "dranerel" );
        }

        #region Constructors
        /// <summary>
        /// Initializes a new instance of the
        /// <see cref="idpscopedata"/> dataobject class.
        /// </summary>
        public idpscopedata() : base()
        {
        }

        #endregion
    
    }
}
#endregion
