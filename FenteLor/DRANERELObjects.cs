using System;
using Meldanix.Data;
using FenteLor.Common;

namespace FenteLor
{
    /// <summary>
    /// The rcmediremarkcodetype object represents a code to remark type. Each code (in combination
    /// with source) can have one or more remark types. Remark type is a code that describes the type of remark on the
    /// Electronic Media Claim (EMC) that Dynamic Entry is producing together with a source.
    /// </summary>
    [Serializable]
    public sealed class rcmediremarkcodetype : DataObject
    {
        /// <summary>
        /// The remarkcodetypenum property is an automatically assigned primary key for every remarkcodetype record.
        /// </summary>
        public long remarkcodetypenum
        {
            get { return _remarkcodetypenum; }
            set { setFieldIfDifferent(ref _remarkcodetypenum, value, nameof(remarkcodetypenum)); }
        }
        long _remarkcodetypenum;

        /// <summary>
        /// The remarkcodetypename property is the descriptive name of the remark code type.
        /// </summary>
        public string remarkcodetypename
        {
            get { return _remarkcodetypename; }
            set { setFieldIfDifferent(ref _remarkcodetypename, value, nameof(remarkcodetypename)); }
        }
        string _remarkcodetypename = Default.ONBASE_DEFAULT_STRING;

        /// <summary>
        /// The rcmediconfignum is an automatically assigned foreign key that relates the remark code type to a specific EMC5010 configuration.
        /// </summary>
        public long rcmediconfignum
        {
            get { return _rcmediconfignum; }
            set { setFieldIfDifferent(ref _rcmediconfignum, value, nameof(rcmediconfignum)); }
        }
        long _rcmediconfignum;

        [NonSerialized]
        static TableDefinition _tableDef = initTableDef();

        /// <summary>
        /// Gets the table definition and options.
        /// </summary>
        /// <returns>The table definition and options.</returns>
        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        static string _tableName;
        /// <summary>
        /// Gets the name associated with this DataObject table.
        /// </summary>
        /// <returns>The name string.</returns>
        public static string TableName
        {
            get
            {
                // The table name is taken from the class name. Renaming the class changes this
                // value, but not the literal table name passed in initTableDef. The two agree only
                // while the names match.
                if (_tableName == null) { _tableName = typeof(rcmediremarkcodetype).Name; }
                return _tableName;
            }
        }

        /// <summary>
        /// This method is used to map the data on the database to the rcmediremarkcodetype object.
        /// </summary>
        /// <param name="builder">Provides the mapping from the database fields to object properties.</param>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            builder.SetMapAction((IDataObjectMapper objectMapper) =>
            {
                objectMapper.MapColumn(ref _remarkcodetypenum, Columns.REMARKCODETYPENUM);
                objectMapper.MapColumn(ref _remarkcodetypename, Columns.REMARKCODETYPENAME);
                objectMapper.MapColumn(ref _rcmediconfignum, Columns.RCMEDICONFIGNUM);
            });
        }

        /// <summary>
        /// This method is used to set the key for a new record.
        /// </summary>
        /// <param name="dataSourceName">The data source to use for retrieving the key.</param>
        public override void SetMaxnumKey(string dataSourceName)
        {
            // Zero is the default of long, so a new object takes this branch until a key is given
            // or loaded.
            if (remarkcodetypenum == default(long))
            {
                // The counter is read only when the key is still zero, so a key set by the caller
                // is kept, and calling this twice does not use up a second counter value. Zero
                // therefore always means "not yet assigned" and can never be a real key.
                remarkcodetypenum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.RevenueCycleManagementRemarkCodeTypeNum);
            }
        }

        /// <summary>
        /// Gets a value indicating whether native key generation can be used.
        /// </summary>
        /// <returns>
        /// Returns false to use the Maxnum table for key generation, or true to use the native AUTO_INCREMENT column for key generation.
        /// </returns>
        public override bool UseNonStandardKeyGeneration
        {
            // This returns false so keys come from the Maxnum counter through SetMaxnumKey, not
            // from a database identity column. That matches IsIdentity = false on every column.
            get { return false; }
        }

        /// <summary>
        /// This method is used to describe the columns in the rcmediremarkcodetype table.
        /// </summary>
        /// <returns>The table definition object for the rcmediremarkcodetype table.</returns>
        internal static TableDefinition initTableDef()
        {
            // The array length must match the definitions that follow. An unfilled slot would stay
            // null.
            ColumnDefinition[] columns = new ColumnDefinition[3];
            columns[0] = new ColumnDefinition("remarkcodetypenum", DataType.Integer);
            columns[0].Property = "_remarkcodetypenum";
            columns[0].IsPrimary = true;
            columns[0].IsIdentity = false;
            // A nonzero MaxNumKey marks this column as the one filled from the Maxnum counter. All
            // other columns carry zero. This agrees with IsIdentity being false and with
            // UseNonStandardKeyGeneration returning false.
            columns[0].MaxNumKey = 1062;
            // The name column holds at most 50 characters.
            columns[1] = new ColumnDefinition("remarkcodetypename", DataType.Char, 50);
            columns[1].Property = "_remarkcodetypename";
            columns[1].IsPrimary = false;
            columns[1].IsIdentity = false;
            columns[1].MaxNumKey = 0;
            columns[2] = new ColumnDefinition("rcmediconfignum", DataType.Integer);
            columns[2].Property = "_rcmediconfignum";
            columns[2].IsPrimary = false;
            columns[2].IsIdentity = false;
            columns[2].MaxNumKey = 0;
            IndexDefinition[] indexes = new IndexDefinition[2];
            indexes[0] = new IndexDefinition("rcmediremarkcodetype1", new ColumnDefinition[] { columns[0] }, DbSpace.Default);
            // The second index supports looking up remark types by configuration.
            indexes[1] = new IndexDefinition("rcmediremarkcodetype2", new ColumnDefinition[] { columns[2] }, DbSpace.Default);
            // The last argument places the table in the dranerel schema group, the same as the other
            // tables in this file.
            return new TableDefinition("rcmediremarkcodetype", columns, indexes, DbSpace.Default, typeof(rcmediremarkcodetype), "dranerel");
        }
        /// <summary>
        /// The rcmediremarkcodetype constructor default. Used only for class Activation.
        /// </summary>
        public rcmediremarkcodetype() : base()
        {
        }

        #region Class Columns
        /// <summary>
        /// Provides quick type-safe access to columns in the rcmediremarkcodetype table for query-related methods.
        /// </summary>
        public static class Columns
        {
            /// <summary>
            /// The remarkcodetypenum column is the primary key of the rcmediremarkcodetype table.
            /// </summary>
            public static readonly IntegerColumn REMARKCODETYPENUM = DatabaseColumn.Create<IntegerColumn>("remarkcodetypenum", _tableDef);
            /// <summary>
            /// The remarkcodetypename column is the descriptive name of the remark code type.
            /// </summary>
            public static readonly CharColumn REMARKCODETYPENAME = DatabaseColumn.Create<CharColumn>("remarkcodetypename", _tableDef);
            /// <summary>
            /// The rcmediconfignum column is a foreign key relationship from this remark code type to a EMC5010 configuration.
            /// </summary>
            public static readonly IntegerColumn RCMEDICONFIGNUM = DatabaseColumn.Create<IntegerColumn>("rcmediconfignum", _tableDef);

            /// <summary>
            /// The All columns of the table.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(REMARKCODETYPENUM, REMARKCODETYPENAME, RCMEDICONFIGNUM);

        }
        /// <summary>
        /// Provides quick access to column names in the rcmediremarkcodetype table for query-related methods.
        /// </summary>
        public static class ColumnNames
        {
            /// <summary>
            /// The remarkcodetypenum column is the primary key of the rcmediremarkcodetype table.
            /// </summary>
            public const string REMARKCODETYPENUM = "remarkcodetypenum";
            /// <summary>
            /// The remarkcodetypename column is the descriptive name of the remark code type.
            /// </summary>
            public const string REMARKCODETYPENAME = "remarkcodetypename";
            /// <summary>
            /// The rcmediconfignum column is a foreign key relationship from this remark code type to a EMC5010 configuration.
            /// </summary>
            public const string RCMEDICONFIGNUM = "rcmediconfignum";

        }
        #endregion
    }/// <summary>
    /// The rcmediremarkcodexref table is an xref table that relates code codes and remark types. It is a many-to-many relationship.
    /// </summary>
    [Serializable]
    public sealed class rcmediremarkcodexref : DataObject
    {
        /// <summary>
        /// The remarkcodetypenum property identifies the remark type to link to a reason or group code.
        /// </summary>
        public long remarkcodetypenum
        {
            get { return _remarkcodetypenum; }
            set { setFieldIfDifferent(ref _remarkcodetypenum, value, nameof(remarkcodetypenum)); }
        }
        /// <summary>
        /// When no remark type is set, the key column holds zero.
        /// </summary>
        long _remarkcodetypenum;

        /// <summary>
        /// The rcmgroupcodenum property is an optional code that describes the group to which the adjustment pertains.
        /// </summary>
        public long rcmgroupcodenum
        {
            get { return _rcmgroupcodenum; }
            set { setFieldIfDifferent(ref _rcmgroupcodenum, value, nameof(rcmgroupcodenum)); }
        }
        /// <summary>
        /// This is described as optional, but it is part of the primary key, so "no group" is
        /// stored as zero, not left out.
        /// </summary>
        long _rcmgroupcodenum;

        /// <summary>
        /// The rcmreasoncodenum property identifies the reason code.
        /// </summary>
        public long rcmreasoncodenum
        {
            get { return _rcmreasoncodenum; }
            set { setFieldIfDifferent(ref _rcmreasoncodenum, value, nameof(rcmreasoncodenum)); }
        }
        long _rcmreasoncodenum;

        [NonSerialized]
        static TableDefinition _tableDef = initTableDef();

        /// <summary>
        /// Gets the table definition and options.
        /// </summary>
        /// <returns>The table definition and options.</returns>
        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        static string _tableName;
        /// <summary>
        /// Gets the name associated with this DataObject table.
        /// </summary>
        /// <returns>The name string.</returns>
        public static string TableName
        {
            get
            {
                if (_tableName == null) { _tableName = typeof(rcmediremarkcodexref).Name; }
                return _tableName;
            }
        }

        /// <summary>
        /// This method is used to map the data on the database to the rcmediremarkcodexref object.
        /// </summary>
        /// <param name="builder">Provides the mapping from the database fields to object properties.</param>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            builder.SetMapAction((IDataObjectMapper objectMapper) =>
            {
                objectMapper.MapColumn(ref _remarkcodetypenum, Columns.REMARKCODETYPENUM);
                objectMapper.MapColumn(ref _rcmgroupcodenum, Columns.RCMGROUPCODENUM);
                objectMapper.MapColumn(ref _rcmreasoncodenum, Columns.RCMREASONCODENUM);
            });
        }

        /// <summary>
        /// This method is used to set the key for a new record.
        /// </summary>
        /// <param name="dataSourceName">The data source to use for retrieving the key.</param>
        public override void SetMaxnumKey(string dataSourceName)
        {
        }

        /// <summary>
        /// Gets a value indicating whether native key generation can be used.
        /// </summary>
        /// <returns>
        /// Returns false to use the Maxnum table for key generation, or true to use the native AUTO_INCREMENT column for key generation.
        /// </returns>
        public override bool UseNonStandardKeyGeneration
        {
            get { return false; }
        }

        /// <summary>
        /// This method is used to describe the columns in the rcmediremarkcodexref table.
        /// </summary>
        /// <returns>The table definition object for the rcmediremarkcodexref table.</returns>
        internal static TableDefinition initTableDef()
        {
            // The array has three slots, all of them key columns.
            ColumnDefinition[] columns = new ColumnDefinition[3];
            columns[0] = new ColumnDefinition("remarkcodetypenum", DataType.Integer);
            columns[0].Property = "_remarkcodetypenum";
            // All three columns together form the primary key, so each remark type, group code and
            // reason code combination can exist only once. An unset group or reason code is stored
            // as zero, the long default, and zero is then part of the key.
            columns[0].IsPrimary = true;
            columns[0].IsIdentity = false;
            columns[0].MaxNumKey = 0;
            columns[1] = new ColumnDefinition("rcmgroupcodenum", DataType.Integer);
            columns[1].Property = "_rcmgroupcodenum";
            columns[1].IsPrimary = true;
            columns[1].IsIdentity = false;
            columns[1].MaxNumKey = 0;
            columns[2] = new ColumnDefinition("rcmreasoncodenum", DataType.Integer);
            columns[2].Property = "_rcmreasoncodenum";
            columns[2].IsPrimary = true;
            columns[2].IsIdentity = false;
            columns[2].MaxNumKey = 0;
            IndexDefinition[] indexes = new IndexDefinition[1];
            // This index covers only the first key column and supports looking up links by remark
            // type.
            indexes[0] = new IndexDefinition("rcmediremarkcodexref1", new ColumnDefinition[] { columns[0] }, DbSpace.Default);
            return new TableDefinition("rcmediremarkcodexref", columns, indexes, DbSpace.Default, typeof(rcmediremarkcodexref), "dranerel");
        }
        /// <summary>
        /// The rcmediremarkcodexref constructor default. Used only for class Activation.
        /// </summary>
        public rcmediremarkcodexref() : base()
        {
        }

        #region Class Columns
        /// <summary>
        /// Provides quick type-safe access to columns in the rcmediremarkcodexref table for query-related methods.
        /// </summary>
        public static class Columns
        {
            /// <summary>
            /// The remarkcodetypenum column identifies the remark type to link to a reason or group code.
            /// </summary>
            public static readonly IntegerColumn REMARKCODETYPENUM = DatabaseColumn.Create<IntegerColumn>("remarkcodetypenum", _tableDef);
            /// <summary>
            /// The rcmgroupcodenum column identifies the group type, in addition to the reason code, of the charge being adjusted.
            /// </summary>
            public static readonly IntegerColumn RCMGROUPCODENUM = DatabaseColumn.Create<IntegerColumn>("rcmgroupcodenum", _tableDef);
            /// <summary>
            /// The rcmreasoncodenum is a foreign key relationship to the rcmedicodereason table that specifies the reason code.
            /// </summary>
            public static readonly IntegerColumn RCMREASONCODENUM = DatabaseColumn.Create<IntegerColumn>("rcmreasoncodenum", _tableDef);

            /// <summary>
            /// The All columns of the table.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(REMARKCODETYPENUM, RCMGROUPCODENUM, RCMREASONCODENUM);

        }
        /// <summary>
        /// Provides quick access to column names in the rcmediremarkcodexref table for query-related methods.
        /// </summary>
        public static class ColumnNames
        {
            /// <summary>
            /// The remarkcodetypenum column identifies the remark type to link to a reason or group code.
            /// </summary>
            public const string REMARKCODETYPENUM = "remarkcodetypenum";
            /// <summary>
            /// The rcmgroupcodenum column identifies the group type, in addition to the reason code, of the charge being adjusted.
            /// </summary>
            public const string RCMGROUPCODENUM = "rcmgroupcodenum";
            /// <summary>
            /// The rcmreasoncodenum is a foreign key relationship to the rcmedicodereason table that specifies the reason code.
            /// </summary>
            public const string RCMREASONCODENUM = "rcmreasoncodenum";

        }
        #endregion
    }/// <summary>
    /// The rcmedisource table represents the HIPAA 835 record that describes a payment or policy adjustment. The information included from a 835
    /// is used to show where an adjustment came from and what originally happened to cause it.
    /// </summary>
    [Serializable]
    public sealed class rcmedisource : DataObject
    {
        /// <summary>
        /// The rcmedisourcenum is an automatically assigned primary key for every EDI Data Source id record.
        /// </summary>
        public long rcmedisourcenum
        {
            get { return _rcmedisourcenum; }
            set { setFieldIfDifferent(ref _rcmedisourcenum, value, nameof(rcmedisourcenum)); }
        }
        long _rcmedisourcenum;

        /// <summary>
        /// The rcmedisourcename property is the source name for the eob source.
        /// </summary>
        public string rcmedisourcename
        {
            get { return _rcmedisourcename; }
            set { setFieldIfDifferent(ref _rcmedisourcename, value, nameof(rcmedisourcename)); }
        }
        string _rcmedisourcename = Default.ONBASE_DEFAULT_STRING;

        /// <summary>
        /// The processlevel property indicators the priority of the EOB data source.
        /// </summary>
        public long processlevel
        {
            get { return _processlevel; }
            set { setFieldIfDifferent(ref _processlevel, value, nameof(processlevel)); }
        }
        long _processlevel;

        /// <summary>
        /// The rcmediconfignum is an automatically assigned foreign key that relates the EDI Data Source to a specific EMC5010 configuration.
        /// </summary>
        public long rcmediconfignum
        {
            get { return _rcmediconfignum; }
            set { setFieldIfDifferent(ref _rcmediconfignum, value, nameof(rcmediconfignum)); }
        }
        long _rcmediconfignum;

        [NonSerialized]
        static TableDefinition _tableDef = initTableDef();

        /// <summary>
        /// Gets the table definition and options.
        /// </summary>
        /// <returns>The table definition and options.</returns>
        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        static string _tableName;
        /// <summary>
        /// Gets the name associated with this DataObject table.
        /// </summary>
        /// <returns>The name string.</returns>
        public static string TableName
        {
            get
            {
                if (_tableName == null) { _tableName = typeof(rcmedisource).Name; }
                return _tableName;
            }
        }

        /// <summary>
        /// This method is used to map the data on the database to the rcmedisource object.
        /// </summary>
        /// <param name="builder">Provides the mapping from the database fields to object properties.</param>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            builder.SetMapAction((IDataObjectMapper objectMapper) =>
            {
                objectMapper.MapColumn(ref _rcmedisourcenum, Columns.RCMEDISOURCENUM);
                objectMapper.MapColumn(ref _rcmedisourcename, Columns.RCMEDISOURCENAME);
                objectMapper.MapColumn(ref _processlevel, Columns.PROCESSLEVEL);
                objectMapper.MapColumn(ref _rcmediconfignum, Columns.RCMEDICONFIGNUM);
            });
        }

        /// <summary>
        /// This method is used to set the key for a new record.
        /// </summary>
        /// <param name="dataSourceName">The data source to use for retrieving the key.</param>
        public override void SetMaxnumKey(string dataSourceName)
        {
            if (rcmedisourcenum == default(long))
            {
                // As with remark code types, a caller-supplied nonzero key is kept and only a zero
                // key is filled from the counter.
                rcmedisourcenum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.RevenueCycleManagementEDISourceNum);
            }
        }

        /// <summary>
        /// Gets a value indicating whether native key generation can be used.
        /// </summary>
        /// <returns>
        /// Returns false to use the Maxnum table for key generation, or true to use the native AUTO_INCREMENT column for key generation.
        /// </returns>
        public override bool UseNonStandardKeyGeneration
        {
            get { return false; }
        }

        /// <summary>
        /// This method is used to describe the columns in the rcmedisource table.
        /// </summary>
        /// <returns>The table definition object for the rcmedisource table.</returns>
        internal static TableDefinition initTableDef()
        {
            // The array has four slots for the four columns defined below.
            ColumnDefinition[] columns = new ColumnDefinition[4];
            columns[0] = new ColumnDefinition("rcmedisourcenum", DataType.Integer);
            columns[0].Property = "_rcmedisourcenum";
            columns[0].IsPrimary = true;
            columns[0].IsIdentity = false;
            // This is the Maxnum-generated key column for this table. Its counter is the one used
            // in SetMaxnumKey.
            columns[0].MaxNumKey = 1132;
            columns[1] = new ColumnDefinition("rcmedisourcename", DataType.Char, 50);
            columns[1].Property = "_rcmedisourcename";
            columns[1].IsPrimary = false;
            columns[1].IsIdentity = false;
            columns[1].MaxNumKey = 0;
            // processlevel is a plain integer with no index, so sorting sources by priority is
            // done by the query, not by the table.
            columns[2] = new ColumnDefinition("processlevel", DataType.Integer);
            columns[2].Property = "_processlevel";
            columns[2].IsPrimary = false;
            columns[2].IsIdentity = false;
            columns[2].MaxNumKey = 0;
            columns[3] = new ColumnDefinition("rcmediconfignum", DataType.Integer);
            columns[3].Property = "_rcmediconfignum";
            columns[3].IsPrimary = false;
            columns[3].IsIdentity = false;
            columns[3].MaxNumKey = 0;
            IndexDefinition[] indexes = new IndexDefinition[1];
            indexes[0] = new IndexDefinition("rcmedisource1", new ColumnDefinition[] { columns[0] }, DbSpace.Default);
            // Only this table declares its index as unique. The index is on the primary key column
            // alone.
            indexes[0].IsUnique = true;
            return new TableDefinition("rcmedisource", columns, indexes, DbSpace.Default, typeof(rcmedisource), "dranerel");
        }
        /// <summary>
        /// The rcmedisource constructor default. Used only for class Activation.
        /// </summary>
        public rcmedisource() : base()
        {
        }

        #region Class Columns
        /// <summary>
        /// Provides quick type-safe access to columns in the rcmedisource table for query-related methods.
        /// </summary>
        public static class Columns
        {
            /// <summary>
            /// The rcmedisourcenum column is the primary key of the rcmedisource table.
            /// </summary>
            public static readonly IntegerColumn RCMEDISOURCENUM = DatabaseColumn.Create<IntegerColumn>("rcmedisourcenum", _tableDef);
            /// <summary>
            /// The rcmedisourcename column is the descriptive name of the type of 835 data source.
            /// </summary>
            public static readonly CharColumn RCMEDISOURCENAME = DatabaseColumn.Create<CharColumn>("rcmedisourcename", _tableDef);
            /// <summary>
            /// The processlevel column indicates the priority of this EOB source type.
            /// </summary>
            public static readonly IntegerColumn PROCESSLEVEL = DatabaseColumn.Create<IntegerColumn>("processlevel", _tableDef);
            /// <summary>
            /// The rcmediconfignum column is a foreign key relationship from this data source to a EMC5010 configuration.
            /// </summary>
            public static readonly IntegerColumn RCMEDICONFIGNUM = DatabaseColumn.Create<IntegerColumn>("rcmediconfignum", _tableDef);

            /// <summary>
            /// The All columns of the table.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(RCMEDISOURCENUM, RCMEDISOURCENAME, PROCESSLEVEL, RCMEDICONFIGNUM);

        }
        /// <summary>
        /// Provides quick access to column names in the rcmedisource table for query-related methods.
        /// </summary>
        public static class ColumnNames
        {
            /// <summary>
            /// The rcmedisourcenum column is the primary key of the rcmedisource table.
            /// </summary>
            public const string RCMEDISOURCENUM = "rcmedisourcenum";
            /// <summary>
            /// The rcmedisourcename column is the descriptive name of the type of 835 data source.
            /// </summary>
            public const string RCMEDISOURCENAME = "rcmedisourcename";
            /// <summary>
            /// The processlevel column indicates the priority of this EOB source type.
            /// </summary>
            public const string PROCESSLEVEL = "processlevel";
            /// <summary>
            /// The rcmediconfignum column is a foreign key relationship from this data source to a EMC5010 configuration.
            /// </summary>
            public const string RCMEDICONFIGNUM = "rcmediconfignum";

        }
        #endregion
    }/// <summary>
    /// The rcmedisourcedetail table descibes the individual 835 fields linked to a source for eligibility analysis.
    /// </summary>
    [Serializable]
    public sealed class rcmedisourcedetail : DataObject
    {
        /// <summary>
        /// The rcmedisourcenum is a foreign key relationship to a rcmedisource record that identifies the type of 835 information.
        /// </summary>
        public long rcmedisourcenum
        {
            get { return _rcmedisourcenum; }
            set { setFieldIfDifferent(ref _rcmedisourcenum, value, nameof(rcmedisourcenum)); }
        }
        long _rcmedisourcenum;

        /// <summary>
        /// The edisourcetype property defines which entry type (group code, reason code, and/or remark code) this record represents.
        /// </summary>
        public long edisourcetype
        {
            get { return _edisourcetype; }
            set { setFieldIfDifferent(ref _edisourcetype, value, nameof(edisourcetype)); }
        }
        long _edisourcetype;

        /// <summary>
        /// The remarkcodetypenum is an optional relationship to a specific rcmedisourceremarktype record.
        /// </summary>
        public long remarkcodetypenum
        {
            get { return _remarkcodetypenum; }
            set { setFieldIfDifferent(ref _remarkcodetypenum, value, nameof(remarkcodetypenum)); }
        }
        /// <summary>
        /// Zero here means no remark type is linked.
        /// </summary>
        long _remarkcodetypenum;

        /// <summary>
        /// The x12n835field specifies which HIPAA 835 field should be analyzed to help define the eligibility constraints.
        /// </summary>
        public long x12n835field
        {
            get { return _x12n835field; }
            set { setFieldIfDifferent(ref _x12n835field, value, nameof(x12n835field)); }
        }
        long _x12n835field;

        /// <summary>
        /// The rcmedisourcexref is a foreign key relationship to determine if a specific 835 field/assignment code is in use by a source.
        /// </summary>
        public long rcmedisourcexref
        {
            get { return _rcmedisourcexref; }
            set { setFieldIfDifferent(ref _rcmedisourcexref, value, nameof(rcmedisourcexref)); }
        }
        long _rcmedisourcexref;

        /// <summary>
        /// The rcmdepsegmentnum is a foreign key relationship to declare part of the EMC5010 which depends on this detail data element.
        /// </summary>
        public long rcmdepsegmentnum
        {
            get { return _rcmdepsegmentnum; }
            set { setFieldIfDifferent(ref _rcmdepsegmentnum, value, nameof(rcmdepsegmentnum)); }
        }
        long _rcmdepsegmentnum;

        /// <summary>
        /// The customfunction is a code that describes a custom function that needs to be used to calculate a data source detail value.
        /// </summary>
        public long customfunction
        {
            get { return _customfunction; }
            set { setFieldIfDifferent(ref _customfunction, value, nameof(customfunction)); }
        }
        long _customfunction;

        /// <summary>
        /// The constantvalue property is the constant amount or string used by the custom function to calculate an output.
        /// </summary>
        public string constantvalue
        {
            get { return _constantvalue; }
            set { setFieldIfDifferent(ref _constantvalue, value, nameof(constantvalue)); }
        }
        /// <summary>
        /// The field starts with the library default string, not null, so an unset constant maps to
        /// that default.
        /// </summary>
        string _constantvalue = Default.ONBASE_DEFAULT_STRING;

        /// <summary>
        /// The vbscriptnum property is the code of the VBScript, from the EMC5010 file, that is in use by the data source.
        /// </summary>
        public long vbscriptnum
        {
            get { return _vbscriptnum; }
            set { setFieldIfDifferent(ref _vbscriptnum, value, nameof(vbscriptnum)); }
        }
        long _vbscriptnum;

        /// <summary>
        /// The seqnum property defines the level/order for the source in relationship to other source details in the [rcmedisourcedetail] table
        /// when order is applicable.
        /// </summary>
        public long seqnum
        {
            get { return _seqnum; }
            set { setFieldIfDifferent(ref _seqnum, value, nameof(seqnum)); }
        }
        long _seqnum;

        /// <summary>
        /// The edioperation property defines the<br />
        /// operation performed on/by the source details.
        /// </summary>
        public long edioperation
        {
            get { return _edioperation; }
            set { setFieldIfDifferent(ref _edioperation, value, nameof(edioperation)); }
        }
        long _edioperation;

        /// <summary>
        /// The parenvalue property specifies the source<br />
        /// detail number to use in the operation. 
        /// </summary>
        public long parenvalue
        {
            get { return _parenvalue; }
            set { setFieldIfDifferent(ref _parenvalue, value, nameof(parenvalue)); }
        }
        long _parenvalue;

        /// <summary>
        /// The ediaggregate property specifies how the source<br />
        /// detail should interact with other components in<br />
        /// the same remark code when multiple components<br />
        /// exist per remark code.
        /// </summary>
        public long ediaggregate
        {
            get { return _ediaggregate; }
            set { setFieldIfDifferent(ref _ediaggregate, value, nameof(ediaggregate)); }
        }
        long _ediaggregate;

        [NonSerialized]
        static TableDefinition _tableDef = initTableDef();

        /// <summary>
        /// Gets the table definition and options.
        /// </summary>
        /// <returns>The table definition and options.</returns>
        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        static string _tableName;
        /// <summary>
        /// Gets the name associated with this DataObject table.
        /// </summary>
        /// <returns>The name string.</returns>
        public static string TableName
        {
            get
            {
                if (_tableName == null) { _tableName = typeof(rcmedisourcedetail).Name; }
                return _tableName;
            }
        }

        /// <summary>
        /// This method is used to map the data on the database to the rcmedisourcedetail object.
        /// </summary>
        /// <param name="builder">Provides the mapping from the database fields to object properties.</param>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // Each field is bound by ref to its column. A new column needs both an entry here and
            // a definition in initTableDef, or it will not be read or written.
            builder.SetMapAction((IDataObjectMapper objectMapper) =>
            {
                objectMapper.MapColumn(ref _rcmedisourcenum, Columns.RCMEDISOURCENUM);
                objectMapper.MapColumn(ref _edisourcetype, Columns.EDISOURCETYPE);
                objectMapper.MapColumn(ref _remarkcodetypenum, Columns.REMARKCODETYPENUM);
                objectMapper.MapColumn(ref _x12n835field, Columns.X12N835FIELD);
                objectMapper.MapColumn(ref _rcmedisourcexref, Columns.RCMEDISOURCEXREF);
                objectMapper.MapColumn(ref _rcmdepsegmentnum, Columns.RCMDEPSEGMENTNUM);
                objectMapper.MapColumn(ref _customfunction, Columns.CUSTOMFUNCTION);
                objectMapper.MapColumn(ref _constantvalue, Columns.CONSTANTVALUE);
                objectMapper.MapColumn(ref _vbscriptnum, Columns.VBSCRIPTNUM);
                objectMapper.MapColumn(ref _seqnum, Columns.SEQNUM);
                objectMapper.MapColumn(ref _edioperation, Columns.EDIOPERATION);
                objectMapper.MapColumn(ref _parenvalue, Columns.PARENVALUE);
                objectMapper.MapColumn(ref _ediaggregate, Columns.EDIAGGREGATE);
            });
        }

        /// <summary>
        /// This method is used to set the key for a new record.
        /// </summary>
        /// <param name="dataSourceName">The data source to use for retrieving the key.</param>
        public override void SetMaxnumKey(string dataSourceName)
        {
        }

        /// <summary>
        /// Gets a value indicating whether native key generation can be used.
        /// </summary>
        /// <returns>
        /// Returns false to use the Maxnum table for key generation, or true to use the native AUTO_INCREMENT column for key generation.
        /// </returns>
        public override bool UseNonStandardKeyGeneration
        {
            get { return false; }
        }

        /// <summary>
        /// This method is used to describe the columns in the rcmedisourcedetail table.
        /// </summary>
        /// <returns>The table definition object for the rcmedisourcedetail table.</returns>
        internal static TableDefinition initTableDef()
        {
            // The array size must equal the number of definitions below. Adding a column means
            // changing the size, the map action and Columns.All together.
            ColumnDefinition[] columns = new ColumnDefinition[13];
            columns[0] = new ColumnDefinition("rcmedisourcenum", DataType.Integer);
            columns[0].Property = "_rcmedisourcenum";
            // The primary key is rcmedisourcenum together with seqnum (column 9). A source can
            // have many details, but each seqnum may appear only once within a source.
            columns[0].IsPrimary = true;
            columns[0].IsIdentity = false;
            columns[0].MaxNumKey = 0;
            columns[1] = new ColumnDefinition("edisourcetype", DataType.Integer);
            columns[1].Property = "_edisourcetype";
            columns[1].IsPrimary = false;
            columns[1].IsIdentity = false;
            columns[1].MaxNumKey = 0;
            columns[2] = new ColumnDefinition("remarkcodetypenum", DataType.Integer);
            columns[2].Property = "_remarkcodetypenum";
            columns[2].IsPrimary = false;
            columns[2].IsIdentity = false;
            columns[2].MaxNumKey = 0;
            columns[3] = new ColumnDefinition("x12n835field", DataType.Integer);
            columns[3].Property = "_x12n835field";
            columns[3].IsPrimary = false;
            columns[3].IsIdentity = false;
            columns[3].MaxNumKey = 0;
            columns[4] = new ColumnDefinition("rcmedisourcexref", DataType.Integer);
            columns[4].Property = "_rcmedisourcexref";
            columns[4].IsPrimary = false;
            columns[4].IsIdentity = false;
            columns[4].MaxNumKey = 0;
            columns[5] = new ColumnDefinition("rcmdepsegmentnum", DataType.Integer);
            columns[5].Property = "_rcmdepsegmentnum";
            columns[5].IsPrimary = false;
            columns[5].IsIdentity = false;
            columns[5].MaxNumKey = 0;
            columns[6] = new ColumnDefinition("customfunction", DataType.Integer);
            columns[6].Property = "_customfunction";
            columns[6].IsPrimary = false;
            columns[6].IsIdentity = false;
            columns[6].MaxNumKey = 0;
            // The constant is stored as text of up to 255 characters, even when it represents an
            // amount, so it is parsed wherever it is used.
            columns[7] = new ColumnDefinition("constantvalue", DataType.Char, 255);
            columns[7].Property = "_constantvalue";
            columns[7].IsPrimary = false;
            columns[7].IsIdentity = false;
            columns[7].MaxNumKey = 0;
            columns[8] = new ColumnDefinition("vbscriptnum", DataType.Integer);
            columns[8].Property = "_vbscriptnum";
            columns[8].IsPrimary = false;
            columns[8].IsIdentity = false;
            columns[8].MaxNumKey = 0;
            columns[9] = new ColumnDefinition("seqnum", DataType.Integer);
            columns[9].Property = "_seqnum";
            // seqnum is part of the key, so two details of the same source cannot share an order
            // value, even where order does not matter.
            columns[9].IsPrimary = true;
            columns[9].IsIdentity = false;
            columns[9].MaxNumKey = 0;
            columns[10] = new ColumnDefinition("edioperation", DataType.Integer);
            columns[10].Property = "_edioperation";
            columns[10].IsPrimary = false;
            columns[10].IsIdentity = false;
            columns[10].MaxNumKey = 0;
            columns[11] = new ColumnDefinition("parenvalue", DataType.Integer);
            columns[11].Property = "_parenvalue";
            columns[11].IsPrimary = false;
            columns[11].IsIdentity = false;
            columns[11].MaxNumKey = 0;
            columns[12] = new ColumnDefinition("ediaggregate", DataType.Integer);
            columns[12].Property = "_ediaggregate";
            columns[12].IsPrimary = false;
            columns[12].IsIdentity = false;
            columns[12].MaxNumKey = 0;
            IndexDefinition[] indexes = new IndexDefinition[1];
            // The index covers only the source number and serves loading all details of one
            // source.
            indexes[0] = new IndexDefinition("rcmedisourcedetail1", new ColumnDefinition[] { columns[0] }, DbSpace.Default);
            return new TableDefinition("rcmedisourcedetail", columns, indexes, DbSpace.Default, typeof(rcmedisourcedetail), "dranerel");
        }
        /// <summary>
        /// The rcmedisourcedetail constructor default. Used only for class Activation.
        /// </summary>
        public rcmedisourcedetail() : base()
        {
        }

        #region Class Columns
        /// <summary>
        /// Provides quick type-safe access to columns in the rcmedisourcedetail table for query-related methods.
        /// </summary>
        public static class Columns
        {
            /// <summary>
            /// The rcmedisourcenum column is a foreign key relationship to a rcmedisource record that identifies the type of 835 information.
            /// </summary>
            public static readonly IntegerColumn RCMEDISOURCENUM = DatabaseColumn.Create<IntegerColumn>("rcmedisourcenum", _tableDef);
            /// <summary>
            /// The edisourcetype column is an enumerated list identifying the types of entry/columns to which this detail line relates.
            /// </summary>
            public static readonly IntegerColumn EDISOURCETYPE = DatabaseColumn.Create<IntegerColumn>("edisourcetype", _tableDef);
            /// <summary>
            /// The remarkcodetypenum column is an optional code that specifies the remark type (in combination with a source as above) that is used to populate the [rcmedisourcedetail] with its contents.
            /// </summary>
            public static readonly IntegerColumn REMARKCODETYPENUM = DatabaseColumn.Create<IntegerColumn>("remarkcodetypenum", _tableDef);
            /// <summary>
            /// The x12n835field column determines which specific field, on a specific column, should be tested by the source.
            /// </summary>
            public static readonly IntegerColumn X12N835FIELD = DatabaseColumn.Create<IntegerColumn>("x12n835field", _tableDef);
            /// <summary>
            /// The rcmedisourcexref column defines which data definition this source detail checks for/against.
            /// </summary>
            public static readonly IntegerColumn RCMEDISOURCEXREF = DatabaseColumn.Create<IntegerColumn>("rcmedisourcexref", _tableDef);
            /// <summary>
            /// The rcmdepsegmentnum column defines which the foreign-key relationship to [ediemcsegment], representing the item that this specific detail record impacts.
            /// </summary>
            public static readonly IntegerColumn RCMDEPSEGMENTNUM = DatabaseColumn.Create<IntegerColumn>("rcmdepsegmentnum", _tableDef);
            /// <summary>
            /// The customfunction column specifies the custom function to use to determine the value of the EMC segment property.
            /// </summary>
            public static readonly IntegerColumn CUSTOMFUNCTION = DatabaseColumn.Create<IntegerColumn>("customfunction", _tableDef);
            /// <summary>
            /// The constantvalue column is a constant value, such as an amount in a monetary field, that is used by the custom function.
            /// </summary>
            public static readonly CharColumn CONSTANTVALUE = DatabaseColumn.Create<CharColumn>("constantvalue", _tableDef);
            /// <summary>
            /// The vbscriptnum column is in the foreign-key relationship to the VBScript, which calculates the value for the EMC segment, as an alternative to using a custom function and constant value.
            /// </summary>
            public static readonly IntegerColumn VBSCRIPTNUM = DatabaseColumn.Create<IntegerColumn>("vbscriptnum", _tableDef);
            /// <summary>
            /// The seqnum column represents the order in which the source components should be tested/applied when ordered priority is applicable.
            /// </summary>
            public static readonly IntegerColumn SEQNUM = DatabaseColumn.Create<IntegerColumn>("seqnum", _tableDef);
            /// <summary>
            /// The edioperation column identifies the operation that is applied to the source detail.
            /// </summary>
            public static readonly IntegerColumn EDIOPERATION = DatabaseColumn.Create<IntegerColumn>("edioperation", _tableDef);
            /// <summary>
            /// The parenvalue column identifies which foreign key rcmedisourcedetail data is to be operated on.
            /// </summary>
            public static readonly IntegerColumn PARENVALUE = DatabaseColumn.Create<IntegerColumn>("parenvalue", _tableDef);
            /// <summary>
            /// The ediaggregate column specifies how the source detail should interact with other components in the same remark code when multiple components exist per remark code.
            /// </summary>
            public static readonly IntegerColumn EDIAGGREGATE = DatabaseColumn.Create<IntegerColumn>("ediaggregate", _tableDef);

            /// <summary>
            /// The All columns of the table.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(RCMEDISOURCENUM, EDISOURCETYPE, REMARKCODETYPENUM, X12N835FIELD, RCMEDISOURCEXREF, RCMDEPSEGMENTNUM, CUSTOMFUNCTION, CONSTANTVALUE, VBSCRIPTNUM, SEQNUM, EDIOPERATION, PARENVALUE, EDIAGGREGATE);

        }
        /// <summary>
        /// Provides quick access to column names in the rcmedisourcedetail table for query-related methods.
        /// </summary>
        public static class ColumnNames
        {
            /// <summary>
            /// The rcmedisourcenum column is a foreign key relationship to a rcmedisource record that identifies the type of 835 information.
            /// </summary>
            public const string RCMEDISOURCENUM = "rcmedisourcenum";
            /// <summary>
            /// The edisourcetype column is an enumerated list identifying the types of entry/columns to which this detail line relates.
            /// </summary>
            public const string EDISOURCETYPE = "edisourcetype";
            /// <summary>
            /// The remarkcodetypenum column is an optional code that specifies the remark type (in combination with a source as above) that is used to populate the [rcmedisourcedetail] with its contents.
            /// </summary>
            public const string REMARKCODETYPENUM = "remarkcodetypenum";
            /// <summary>
            /// The x12n835field column determines which specific field, on a specific column, should be tested by the source.
            /// </summary>
            public const string X12N835FIELD = "x12n835field";
            /// <summary>
            /// The rcmedisourcexref column defines which data definition this source detail checks for/against.
            /// </summary>
            public const string RCMEDISOURCEXREF = "rcmedisourcexref";
            /// <summary>
            /// The rcmdepsegmentnum column defines which the foreign-key relationship to [ediemcsegment], representing the item that this specific detail record impacts.
            /// </summary>
            public const string RCMDEPSEGMENTNUM = "rcmdepsegmentnum";
            /// <summary>
            /// The customfunction column specifies the custom function to use to determine the value of the EMC segment property.
            /// </summary>
            public const string CUSTOMFUNCTION = "customfunction";
            /// <summary>
            /// The constantvalue column is a constant value, such as an amount in a monetary field, that is used by the custom function.
            /// </summary>
            public const string CONSTANTVALUE = "constantvalue";
            /// <summary>
            /// The vbscriptnum column is in the foreign-key relationship to the VBScript, which calculates the value for the EMC segment, as an alternative to using a custom function and constant value.
            /// </summary>
            public const string VBSCRIPTNUM = "vbscriptnum";
            /// <summary>
            /// The seqnum column represents the order in which the source components should be tested/applied when ordered priority is applicable.
            /// </summary>
            public const string SEQNUM = "seqnum";
            /// <summary>
            /// The edioperation column identifies the operation that is applied to the source detail.
            /// </summary>
            public const string EDIOPERATION = "edioperation";
            /// <summary>
            /// The parenvalue column identifies which foreign key rcmedisourcedetail data is to be operated on.
            /// </summary>
            public const string PARENVALUE = "parenvalue";
            /// <summary>
            /// The ediaggregate column specifies how the source detail should interact with other components in the same remark code when multiple components exist per remark code.
            /// </summary>
            public const string EDIAGGREGATE = "ediaggregate";

        }
        #endregion
    }
}
