using System;
using System.Collections.Generic;
using System.Data.Common;
using Meldanix.Data;

namespace FenteLor
{
    /// <summary>Represents a row in the 'schedlogprocinst' table, and
    /// stores information about a particular logged instance of a procedure. Each scheduling
    /// processing thread can generate zero or more log sessions, corresponding to the zero
    /// or more items the thread picks up to process and log.</summary>
    /// <seealso cref="Meldanix.Data.DataObject"/>
    [Serializable]
    public sealed class schedlogprocinst
        : Meldanix.Data.DataObject
    {
        #region Table Column Definitions

        /// <summary>Provides enumerated access to all columns that
        ///  exist in this table.</summary>
        /// <remarks>
        /// <para>This class groups all columns that are direct
        /// members of the 'schedlogprocinst' table.</para>
        /// </remarks>
        /// <seealso cref="Meldanix.Data.AllColumns"/>
        public static class Columns
        {
            /// <summary>Represents the physical column in the
            /// database named 'procinstnum'.</summary>
            public static readonly IntegerColumn PROCINSTNUM =
                DatabaseColumn.Create<IntegerColumn>(ColumnNames.PROCINSTNUM, _tableDef);

            /// <summary>Represents the physical column in the
            /// database named 'wkstninstnum'.</summary>
            public static readonly IntegerColumn WKSTNINSTNUM =
                DatabaseColumn.Create<IntegerColumn>(ColumnNames.WKSTNINSTNUM, _tableDef);

            /// <summary>Represents the physical column in the
            /// database named 'registernum'.</summary>
            public static readonly IntegerColumn REGISTERNUM =
                DatabaseColumn.Create<IntegerColumn>(ColumnNames.REGISTERNUM, _tableDef);

            /// <summary>Represents the physical column in the
            /// database named 'logtype'.</summary>
            public static readonly IntegerColumn LOGTYPE =
                DatabaseColumn.Create<IntegerColumn>(ColumnNames.LOGTYPE, _tableDef);

            /// <summary>Represents the physical column in the
            /// database named 'schedprocname'.</summary>
            public static readonly CharColumn SCHEDPROCNAME =
                DatabaseColumn.Create<CharColumn>(ColumnNames.SCHEDPROCNAME, _tableDef);

            /// <summary>Represents the physical column in the
            /// database named 'schedprocnum'.</summary>
            public static readonly IntegerColumn SCHEDPROCNUM =
                DatabaseColumn.Create<IntegerColumn>(ColumnNames.SCHEDPROCNUM, _tableDef);

            /// <summary>Represents the physical column in the
            /// database named 'starttime'.</summary>
            public static readonly DateTimeColumn STARTTIME =
                DatabaseColumn.Create<DateTimeColumn>(ColumnNames.STARTTIME, _tableDef);

            /// <summary>Represents the physical column in the
            /// database named 'endtime'.</summary>
            public static readonly DateTimeColumn ENDTIME =
                DatabaseColumn.Create<DateTimeColumn>(ColumnNames.ENDTIME, _tableDef);

            /// <summary>Represents the physical column in the
            /// database named 'detaillevel'.</summary>
            public static readonly IntegerColumn DETAILLEVEL =
                DatabaseColumn.Create<IntegerColumn>(ColumnNames.DETAILLEVEL, _tableDef);

            /// <summary>Represents the physical column in the
            /// database named 'peakseverity'.</summary>
            public static readonly IntegerColumn PEAKSEVERITY =
                DatabaseColumn.Create<IntegerColumn>(ColumnNames.PEAKSEVERITY, _tableDef);

            /// <summary>Represents the physical column in the
            /// database named 'status'.</summary>
            public static readonly IntegerColumn STATUS =
                DatabaseColumn.Create<IntegerColumn>(ColumnNames.STATUS, _tableDef);

            /// <summary>Represents the physical column in the
            /// database named 'flags'.</summary>
            public static readonly IntegerColumn FLAGS =
                DatabaseColumn.Create<IntegerColumn>(ColumnNames.FLAGS, _tableDef);

            /// <summary>Represents the physical column in the
            /// database named 'itemcount'.</summary>
            public static readonly IntegerColumn ITEMCOUNT =
                DatabaseColumn.Create<IntegerColumn>(ColumnNames.ITEMCOUNT, _tableDef);


            /// <summary>Represents the expression used to select all
            /// columns in the table.</summary>
            /// <remarks>This column is identified by the '*' text, where the
            /// specific semantics are determined by the issuing database.</remarks>
            public static readonly AllColumns All =
                DatabaseColumn.Create((IEnumerable<DatabaseColumn>)new DatabaseColumn[]
                    {
                        PROCINSTNUM,
                        WKSTNINSTNUM,
                        REGISTERNUM,
                        LOGTYPE,
                        SCHEDPROCNAME,
                        SCHEDPROCNUM,
                        STARTTIME,
                        ENDTIME,
                        DETAILLEVEL,
                        PEAKSEVERITY,
                        STATUS,
                        FLAGS,
                        ITEMCOUNT
                    });
        }

        /// <summary>Provides the logical column names for the table.</summary>
        /// <remarks>This class provides constant values that can be used in places
        /// where column names are required. Using string literals, or raw strings throughout
        /// the code can lead to runtime errors.</remarks>
        public static class ColumnNames
        {
            /// <summary>This constant represents the name of the column
            /// in the table (also known as the logical database
            /// column name).</summary>
            public const string PROCINSTNUM =   "procinstnum";

            /// <summary>This constant represents the name of the column
            /// in the table (also known as the logical database
            /// column name).</summary>
            public const string WKSTNINSTNUM =   "wkstninstnum";

            /// <summary>This constant represents the name of the column
            /// in the table (also known as the logical database
            /// column name).</summary>
            public const string REGISTERNUM =   "registernum";

            /// <summary>This constant represents the name of the column
            /// in the table (also known as the logical database
            /// column name).</summary>
            public const string LOGTYPE =   "logtype";

            /// <summary>This constant represents the name of the column
            /// in the table (also known as the logical database
            /// column name).</summary>
            public const string SCHEDPROCNAME =   "schedprocname";

            /// <summary>This constant represents the name of the column
            /// in the table (also known as the logical database
            /// column name).</summary>
            public const string SCHEDPROCNUM =   "schedprocnum";

            /// <summary>This constant represents the name of the column
            /// in the table (also known as the logical database
            /// column name).</summary>
            public const string STARTTIME =   "starttime";

            /// <summary>This constant represents the name of the column
            /// in the table (also known as the logical database
            /// column name).</summary>
            public const string ENDTIME =   "endtime";

            /// <summary>This constant represents the name of the column
            /// in the table (also known as the logical database
            /// column name).</summary>
            public const string DETAILLEVEL =   "detaillevel";

            /// <summary>This constant represents the name of the column
            /// in the table (also known as the logical database
            /// column name).</summary>
            public const string PEAKSEVERITY =   "peakseverity";

            /// <summary>This constant represents the name of the column
            /// in the table (also known as the logical database
            /// column name).</summary>
            public const string STATUS =   "status";

            /// <summary>This constant represents the name of the column
            /// in the table (also known as the logical database
            /// column name).</summary>
            public const string FLAGS =   "flags";

            /// <summary>This constant represents the name of the column
            /// in the table (also known as the logical database
            /// column name).</summary>
            public const string ITEMCOUNT =   "itemcount";

        }

        #endregion
        #region Properties
        /// <summary>Gets or sets the value of the database field 'procinstnum'.</summary>
        public long procinstnum
        {
            get
            {
                return _procinstnum;
            }
            set
            {
                // Assignment goes through setFieldIfDifferent so the base class records
                // procinstnum as changed; writing the field directly would leave the change
                // untracked.
                base.setFieldIfDifferent(ref _procinstnum, value, ColumnNames.PROCINSTNUM);
            }
        }
        /// <summary>Gets or sets the value of the database field 'wkstninstnum'.</summary>
        public long wkstninstnum
        {
            get
            {
                return _wkstninstnum;
            }
            set
            {
                base.setFieldIfDifferent(ref _wkstninstnum, value, ColumnNames.WKSTNINSTNUM);
            }
        }
        /// <summary>Gets or sets the value of the database field 'registernum'.</summary>
        public long registernum
        {
            get
            {
                return _registernum;
            }
            set
            {
                base.setFieldIfDifferent(ref _registernum, value, ColumnNames.REGISTERNUM);
            }
        }
        /// <summary>Gets or sets the value of the database field 'logtype'.</summary>
        public long logtype
        {
            get
            {
                return _logtype;
            }
            set
            {
                base.setFieldIfDifferent(ref _logtype, value, ColumnNames.LOGTYPE);
            }
        }
        /// <summary>Gets or sets the value of the database field 'schedprocname'.</summary>
        public string schedprocname
        {
            get
            {
                return _schedprocname;
            }
            set
            {
                base.setFieldIfDifferent(ref _schedprocname, value, ColumnNames.SCHEDPROCNAME);
            }
        }
        /// <summary>Gets or sets the value of the database field 'schedprocnum'.</summary>
        public long schedprocnum
        {
            get
            {
                return _schedprocnum;
            }
            set
            {
                base.setFieldIfDifferent(ref _schedprocnum, value, ColumnNames.SCHEDPROCNUM);
            }
        }
        /// <summary>Gets or sets the value of the database field 'starttime'.</summary>
        public DateTime starttime
        {
            get
            {
                return _starttime;
            }
            set
            {
                base.setFieldIfDifferent(ref _starttime, value, ColumnNames.STARTTIME);
            }
        }
        /// <summary>Gets or sets the value of the database field 'endtime'.</summary>
        public DateTime endtime
        {
            get
            {
                return _endtime;
            }
            set
            {
                base.setFieldIfDifferent(ref _endtime, value, ColumnNames.ENDTIME);
            }
        }
        /// <summary>Gets or sets the value of the database field 'detaillevel'.</summary>
        public long detaillevel
        {
            get
            {
                return _detaillevel;
            }
            set
            {
                base.setFieldIfDifferent(ref _detaillevel, value, ColumnNames.DETAILLEVEL);
            }
        }
        /// <summary>Gets or sets the value of the database field 'peakseverity'.</summary>
        public long peakseverity
        {
            get
            {
                return _peakseverity;
            }
            set
            {
                base.setFieldIfDifferent(ref _peakseverity, value, ColumnNames.PEAKSEVERITY);
            }
        }
        /// <summary>Gets or sets the value of the database field 'status'.</summary>
        public long status
        {
            get
            {
                return _status;
            }
            set
            {
                base.setFieldIfDifferent(ref _status, value, ColumnNames.STATUS);
            }
        }
        /// <summary>Gets or sets the value of the database field 'flags'.</summary>
        public long flags
        {
            get
            {
                return _flags;
            }
            set
            {
                base.setFieldIfDifferent(ref _flags, value, ColumnNames.FLAGS);
            }
        }
        /// <summary>Gets or sets the value of the database field 'itemcount'.</summary>
        public long itemcount
        {
            get
            {
                return _itemcount;
            }
            set
            {
                base.setFieldIfDifferent(ref _itemcount, value, ColumnNames.ITEMCOUNT);
            }
        }
        #endregion

        #region Table Definition

        /// <summary>
        /// The numeric fields start at zero; zero in _procinstnum is what makes SetMaxnumKey draw a
        /// new key.
        /// </summary>
        private long _procinstnum;
        private long _wkstninstnum;
        private long _registernum;
        private long _logtype;
        /// <summary>
        /// The string and both date fields start from the shared Common.Default values, so an unset
        /// starttime or endtime holds that default, not DateTime.MinValue.
        /// </summary>
        private string _schedprocname = Common.Default.ONBASE_DEFAULT_STRING;
        private long _schedprocnum;
        private DateTime _starttime = Common.Default.ONBASE_DEFAULT_DATETIME;
        private DateTime _endtime = Common.Default.ONBASE_DEFAULT_DATETIME;
        private long _detaillevel;
        private long _peakseverity;
        private long _status;
        private long _flags;
        private long _itemcount;

        /// <summary>
        /// TableName comes from the class name, not from the "schedlogprocinst" literal given to
        /// the TableDefinition below, so the two only agree while the class keeps this name.
        /// </summary>
        private static string _tableName;
        /// <summary>
        /// One table definition is built per type when the static initializers run and is shared by
        /// all instances; being static, it is never part of an instance's serialized state.
        /// </summary>
        [NonSerialized]
        private static Meldanix.Data.TableDefinition _tableDef = initTableDef();

        /// <summary>
        /// Returns the table definition for the underlying
        /// table. All tables in the DRANEREL are defined as a static member that
        /// is initalized via the static constructor if the class.
        /// </summary>
        /// <returns>The table definition.</returns>
        protected internal override Meldanix.Data.TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        /// <summary>Represents the name of the table in the database.</summary>
        public static string TableName
        { 
            get
            {
                if (_tableName == null)
                {
                    // A concurrent first read can assign twice, but each thread stores the same
                    // name.
                    _tableName = typeof(schedlogprocinst).Name;
                }
                return _tableName;
            }
        }

        /// <summary>Initialize the columns used by the object relational mapping framework.</summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // Each backing field must be mapped here by reference, once per column; an unmapped
            // field is never loaded or saved.
            builder.SetMapAction(
               delegate(IDataObjectMapper objectMapper)
                {
                    // The mapper writes the private fields directly, so loading a row does not
                    // pass through setFieldIfDifferent.
                    objectMapper.MapColumn(ref _procinstnum, Columns.PROCINSTNUM);
                    objectMapper.MapColumn(ref _wkstninstnum, Columns.WKSTNINSTNUM);
                    objectMapper.MapColumn(ref _registernum, Columns.REGISTERNUM);
                    objectMapper.MapColumn(ref _logtype, Columns.LOGTYPE);
                    objectMapper.MapColumn(ref _schedprocname, Columns.SCHEDPROCNAME);
                    objectMapper.MapColumn(ref _schedprocnum, Columns.SCHEDPROCNUM);
                    objectMapper.MapColumn(ref _starttime, Columns.STARTTIME);
                    objectMapper.MapColumn(ref _endtime, Columns.ENDTIME);
                    objectMapper.MapColumn(ref _detaillevel, Columns.DETAILLEVEL);
                    objectMapper.MapColumn(ref _peakseverity, Columns.PEAKSEVERITY);
                    objectMapper.MapColumn(ref _status, Columns.STATUS);
                    objectMapper.MapColumn(ref _flags, Columns.FLAGS);
                    objectMapper.MapColumn(ref _itemcount, Columns.ITEMCOUNT);

                }
            );
        }
        #endregion

        //
        // These are the primary/identifier key's implementations. The data layer uses
        // this implementation to emit new keys in the columns that are marked as primary
        // keys when an Insert event occurs.
        //
        public override void SetMaxnumKey(string dataSourceName)
        {
                    // This block handles the production of a new key using the OnBase key generation
        // facility - this method is deprecated, but may be required if old versions of the software
        // are still using VKG/MAXNUM
        if (this.procinstnum == 0)
        {
        
            // A key is generated only while procinstnum is zero, so a key assigned by the caller
            // is kept. LegacyKeys.SchedulingProcessingInstanceNum selects the counter used for
            // this table.
            // The property setter is used so the newly drawn key is marked as changed and written
            // on insert.
            procinstnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.SchedulingProcessingInstanceNum);
        } 

        }

        // Indicate if we should use the DAOBase default mechanism, or the derived class implementation
        public override bool UseNonStandardKeyGeneration
        {
            // False leaves key generation on the data layer's default mechanism.
            get { return false; }
        }
        //
        // End of generated primary key implementation
        //

        internal static Meldanix.Data.TableDefinition initTableDef()
        {
            // Index definitions below pick columns by array position: 0 procinstnum, 1
            // wkstninstnum, 2 registernum, 3 logtype, 10 status. Reordering or inserting columns
            // changes which columns are indexed.
            var columns = new ColumnDefinition[]
            {
                new ColumnDefinition(
                "procinstnum",
                DataType.Integer)
                {
                    // Only the primary key carries a nonzero MaxNumKey; Property must equal the
                    // backing field name.
                    Property = "_procinstnum",
                    IsPrimary = true,
                    IsIdentity = false,
                    MaxNumKey = 1051
                },
                new ColumnDefinition(
                "wkstninstnum",
                DataType.Integer)
                {
                    Property = "_wkstninstnum",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new ColumnDefinition(
                "registernum",
                DataType.Integer)
                {
                    Property = "_registernum",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new ColumnDefinition(
                "logtype",
                DataType.Integer)
                {
                    Property = "_logtype",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new ColumnDefinition(
                "schedprocname",
                DataType.Char, 80L)
                {
                    Property = "_schedprocname",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new ColumnDefinition(
                "schedprocnum",
                DataType.Integer)
                {
                    Property = "_schedprocnum",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new ColumnDefinition(
                "starttime",
                DataType.DateTime)
                {
                    Property = "_starttime",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new ColumnDefinition(
                "endtime",
                DataType.DateTime)
                {
                    Property = "_endtime",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new ColumnDefinition(
                "detaillevel",
                DataType.Integer)
                {
                    Property = "_detaillevel",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new ColumnDefinition(
                "peakseverity",
                DataType.Integer)
                {
                    Property = "_peakseverity",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new ColumnDefinition(
                "status",
                DataType.Integer)
                {
                    Property = "_status",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new ColumnDefinition(
                "flags",
                DataType.Integer)
                {
                    Property = "_flags",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new ColumnDefinition(
                "itemcount",
                DataType.Integer)
                {
                    Property = "_itemcount",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                }
            };
            // Index 2 is a composite of registernum, logtype and status, in that order, so it only
            // serves lookups that lead with registernum. Index 1 is unique on the key, and index 3
            // covers wkstninstnum.
            var indicies = new IndexDefinition[]
            {
new IndexDefinition("schedlogprocinst1", new ColumnDefinition[] { columns[0] }, DbSpace.ObjectIndex) { IsUnique = true },
new IndexDefinition("schedlogprocinst2", new ColumnDefinition[] { columns[2], columns[3], columns[10] }, DbSpace.ObjectIndex),
new IndexDefinition("schedlogprocinst3", new ColumnDefinition[] { columns[1] }, DbSpace.ObjectIndex)

            };
            // The table is placed in the "dranerel" schema with the ObjectIndex space, which is also
            // the space used for its indexes.
            return new Meldanix.Data.TableDefinition("schedlogprocinst", columns, indicies, DbSpace.ObjectIndex, typeof(schedlogprocinst), "dranerel");
        }
    }
}
