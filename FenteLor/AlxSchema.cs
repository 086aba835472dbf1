/*
 * Describes five database tables as sealed DataObject subclasses: obmacrostep, observationlab,
 * observationview, obslabdata and obslabfields. Each class pairs private backing fields with
 * public properties, and every property setter hands its field by reference to the base helper
 * setFieldIfDifferent along with the column name. A static TableDefinition is built once per class
 * by initTableDef. The nested Columns class then derives typed column objects from it.
 * InitializeColumns binds each backing field to its Columns entry, so the same column list has to
 * agree in the fields, the definition, Columns, ColumnNames and the map action. Three of the
 * classes fill a zero key through KeyGenerator in SetMaxnumKey.
 */
using System;
using Meldanix.Data;
namespace FenteLor
{
    /// <summary>
    /// org module definition
    /// defines Onbase Database Maintainence Utility (ADCU) table : obmacrostep
    /// </summary>
    [System.Serializable()]
    public sealed class obmacrostep : global::Meldanix.Data.DataObject {

        #region Member variables
            /// <summary>
            /// First half of the composite primary key. Both obmacronum and seqnum carry IsPrimary
            /// in initTableDef, and together they form the unique index obmacrostep1, so neither
            /// one alone identifies a row.
            /// </summary>
            private long _obmacronum; // key
            private long _action;
            private long _virtkey;
            /// <summary>
            /// Second half of the composite key. The same name seqnum appears in obslabfields as an
            /// ordinary non-key column, so the role of seqnum differs between the two tables.
            /// </summary>
            private long _seqnum; // key

            /// <summary>
            /// Plain long that is stored in an Integer column. Nothing in this class reads or
            /// interprets its bits; it is only mapped and persisted.
            /// </summary>
            private long _flags;
        
        #endregion
        #region Properties
            /// <summary>
            /// Table name
            /// </summary>
            static private string _tableName;

            /// <summary>
            /// Get table definition
            /// </summary>
            /// <returns></returns>
            protected internal override TableDefinition GetTableDefinition()
            {
                // Every instance returns the one static _tableDef built when the type is
                // initialized, so changes made to the definition at run time would be seen by all
                // obmacrostep objects.
                return _tableDef;
            }
            /// <summary>
            /// implicit constructor for TypeDescriptor
            /// </summary>
            public obmacrostep()
            {
            }


            /// <summary>
            /// key column, make member public and this will no longer be needed
            /// </summary>
            public long obmacronum
            {
                get
                {
                        return _obmacronum;
                }
                set        
                {
                        // Writes go through setFieldIfDifferent with the literal "obmacronum",
                        // which is the same text as ColumnNames.OBMACRONUM and the column
                        // definition name. A rename has to change all three together.
                        this.setFieldIfDifferent(ref _obmacronum, value, "obmacronum");
                }
            }

            /// <summary>
            /// Ordinary Integer column. It is not part of any index, and its setter follows the
            /// same setFieldIfDifferent pattern as the key columns.
            /// </summary>
            public long action
            {
                get
                {
                        return _action;
                }
                set        
                {
                        this.setFieldIfDifferent(ref _action, value, "action");
                }
            }

            /// <summary>
            /// Ordinary Integer column mapped in the same way as action, with no index and no key
            /// role.
            /// </summary>
            public long virtkey
            {
                get
                {
                        return _virtkey;
                }
                set        
                {
                        this.setFieldIfDifferent(ref _virtkey, value, "virtkey");
                }
            }

            /// <summary>
            /// key column, make member public and this will no longer be needed
            /// </summary>
            public long seqnum
            {
                get
                {
                        return _seqnum;
                }
                set        
                {
                        // Because seqnum is one of the two primary columns, assigning a new value
                        // here changes the composite key carried by the object, not just a data
                        // value.
                        this.setFieldIfDifferent(ref _seqnum, value, "seqnum");
                }
            }

            /// <summary>
            /// Setter uses the column name "flags", which matches ColumnNames.FLAGS. No validation
            /// is applied, so any long value is accepted.
            /// </summary>
            public long flags
            {
                get
                {
                        return _flags;
                }
                set        
                {
                        this.setFieldIfDifferent(ref _flags, value, "flags");
                }
            }

            /// <summary>
            /// property is a convenience method to get string value of table name
            /// </summary>
            static public string TableName
            {
                get
                {
                    // Lazy fill on first read; later reads return the cached string. There is no
                    // lock, so two threads reading at once may both assign, but they assign the
                    // same value.
                    if (_tableName == null)

                    {
                        // The type name is "obmacrostep", the same text passed as the table name
                        // to TableDefinition in initTableDef. Renaming the class would change
                        // TableName but not the defined table name.
                        _tableName = typeof(obmacrostep).Name;
                    }

                    return _tableName;
                }
            }

            /// <summary>
            /// Initialize columns to their object properties via builder parameter.
            /// This method is called by the base class when the object is reloaded.
            /// </summary>
            /// <param name="builder"></param>
            protected override void InitializeColumns(DatabaseColumnBuilder builder)
            {
                // Only the lambda is registered here. It captures this instance, and each
                // MapColumn gets a ref to a backing field plus the matching Columns entry. The map
                // must list a field for each column in initTableDef, or that column is not bound
                // to this object.
                builder.SetMapAction(objectMapper =>
                {
                    // Order follows the column definition array: obmacronum, action, virtkey,
                    // seqnum, flags. Keeping the same order makes a missing entry easy to spot
                    // when comparing against initTableDef.
                    objectMapper.MapColumn(ref _obmacronum, Columns.OBMACRONUM);
                    objectMapper.MapColumn(ref _action, Columns.ACTION);
                    objectMapper.MapColumn(ref _virtkey, Columns.VIRTKEY);
                    objectMapper.MapColumn(ref _seqnum, Columns.SEQNUM);
                    objectMapper.MapColumn(ref _flags, Columns.FLAGS);
                });
            }

            /// <summary>
            /// SetMaxnum
            /// in base class, defaults to doing nothing
            /// </summary>
            /// <param name="dataSourceName"></param>
            public override void SetMaxnumKey(string dataSourceName){
                // No key is generated for this table. All its columns have MaxNumKey 0, so callers
                // must set both obmacronum and seqnum themselves before the row is stored.
                return;
            }

            /// <summary>
            /// UseNonStandardKeyGeneration
            /// </summary>
            public override bool UseNonStandardKeyGeneration
            {
                get
            {
                    // Returns false, so this class reports that it uses standard key generation.
                    return false;
                }
            }

            #region Table Definition

                /// <summary>
                /// define table
                /// </summary>
                /// <returns></returns>
                internal static global::Meldanix.Data.TableDefinition initTableDef()
                {
                // Array position matters: the index below picks columns by position, so inserting
                // a column before seqnum would shift columns[3] onto a different column.
                global::Meldanix.Data.ColumnDefinition[] columnDefinitions = 
                {
                        new global::Meldanix.Data.ColumnDefinition("obmacronum", Meldanix.Data.DataType.Integer)
                        {

                            // Property holds the private field name "_obmacronum", not the public
                            // property name, so it has to track the field if the field is renamed.
                            Property = "_obmacronum",
                            IsPrimary = true,
                            IsIdentity = false,
                            MaxNumKey = 0
                        },
                        new global::Meldanix.Data.ColumnDefinition("action", Meldanix.Data.DataType.Integer)
                        {

                            Property = "_action",
                            IsPrimary = false,
                            IsIdentity = false,
                            MaxNumKey = 0
                        },
                        new global::Meldanix.Data.ColumnDefinition("virtkey", Meldanix.Data.DataType.Integer)
                        {

                            Property = "_virtkey",
                            IsPrimary = false,
                            IsIdentity = false,
                            MaxNumKey = 0
                        },
                        new global::Meldanix.Data.ColumnDefinition("seqnum", Meldanix.Data.DataType.Integer)
                        {

                            // Marking seqnum primary alongside obmacronum gives a two-column key.
                            // For example, rows (5, 1) and (5, 2) may coexist, but a second (5, 1)
                            // may not, because of the unique index.
                            Property = "_seqnum",
                            IsPrimary = true,
                            IsIdentity = false,
                            MaxNumKey = 0
                        },
                        new global::Meldanix.Data.ColumnDefinition("flags", Meldanix.Data.DataType.Integer)
                        {

                            Property = "_flags",
                            IsPrimary = false,
                            IsIdentity = false,
                            MaxNumKey = 0
                        }
                    };

                    var columns = columnDefinitions;

                    // A single index, obmacrostep1, built from columns[0] and columns[3], which
                    // are obmacronum and seqnum, in that order.
                    global::Meldanix.Data.IndexDefinition[] indexDefinitions =
                    {
                        new global::Meldanix.Data.IndexDefinition("obmacrostep1",
                            new global::Meldanix.Data.ColumnDefinition[] {
                                columns[0],
                                columns[3],
                            }, Meldanix.Data.DbSpace.Primary)
                        {
                            // Unique, matching the two IsPrimary columns, so the pair must not
                            // repeat.
                            IsUnique = true
                        }
                    };

                    // The table name, the column array, the index array, the Primary space, the
                    // mapped type and a final string are passed together. The table name here is
                    // what TableName also yields.
                    return new global::Meldanix.Data.TableDefinition("obmacrostep", columnDefinitions, indexDefinitions, Meldanix.Data.DbSpace.Primary, typeof(FenteLor.obmacrostep), "dranerel");

                }

                #endregion

            #region Table definition
                /// <summary>
                /// static object for table definition
                /// </summary>
                [NonSerialized]
                static private TableDefinition _tableDef = initTableDef();

                #region Column Info
                    /// <summary>
                    /// Column static table definitions
                    /// </summary>
                    public static class Columns
                    {
                        /// <summary>
                        /// Columns is a separate nested type, so its static fields are set up on
                        /// first use and read obmacrostep._tableDef then. If initTableDef ever
                        /// touched Columns, those fields would be created while _tableDef was still
                        /// null.
                        /// </summary>
                        public static readonly global::Meldanix.Data.IntegerColumn OBMACRONUM =
                            DatabaseColumn.Create<global::Meldanix.Data.IntegerColumn>(
                                "obmacronum",obmacrostep._tableDef);

                        /// <summary>
                        /// IntegerColumn, matching the Integer data type given to "action" in the
                        /// definition. The name string must be one that exists in _tableDef.
                        /// </summary>
                        public static readonly global::Meldanix.Data.IntegerColumn ACTION =
                            DatabaseColumn.Create<global::Meldanix.Data.IntegerColumn>(
                                "action",obmacrostep._tableDef);

                        public static readonly global::Meldanix.Data.IntegerColumn VIRTKEY =
                            DatabaseColumn.Create<global::Meldanix.Data.IntegerColumn>(
                                "virtkey",obmacrostep._tableDef);

                        public static readonly global::Meldanix.Data.IntegerColumn SEQNUM =
                            DatabaseColumn.Create<global::Meldanix.Data.IntegerColumn>(
                                "seqnum",obmacrostep._tableDef);

                        /// <summary>
                        /// Last single column. The literal "flags" must equal the definition name,
                        /// since the lookup is by name against _tableDef.
                        /// </summary>
                        public static readonly global::Meldanix.Data.IntegerColumn FLAGS =
                            DatabaseColumn.Create<global::Meldanix.Data.IntegerColumn>(
                                "flags",obmacrostep._tableDef);

                
                
                        /// <summary>
                        /// All bundles the five columns in definition order. It references the
                        /// fields declared above it, which C# initializes in text order, so All
                        /// must stay after them.
                        /// </summary>
                        public static readonly AllColumns All =  DatabaseColumn.Create(
                        OBMACRONUM, ACTION, VIRTKEY, SEQNUM, FLAGS);
                    }

                    /// <summary>
                    /// "columnsList" Only the hard-coded column names
                    /// </summary>
                    public static class ColumnNames
                    {

                        /// <summary>
                        /// Plain const strings, with no link to _tableDef. They are copied into
                        /// calling code when it is built, so a change here needs callers to be
                        /// rebuilt too.
                        /// </summary>
                        public const string OBMACRONUM = "obmacronum";

                        public const string ACTION = "action";

                        public const string VIRTKEY = "virtkey";

                        public const string SEQNUM = "seqnum";

                        public const string FLAGS = "flags";
                    }
                #endregion 

            #endregion
        #endregion
    }
}
namespace FenteLor
{
    /// <summary>
    /// org module definition
    /// defines Onbase Database Maintainence Utility (ADCU) table : observationlab
    /// </summary>
    [System.Serializable()]
    public sealed class observationlab : global::Meldanix.Data.DataObject {

        #region Member variables
            /// <summary>
            /// Sole primary key of observationlab. It starts at 0, which is the value SetMaxnumKey
            /// treats as "not yet assigned".
            /// </summary>
            private long _obslabnum; // key

            /// <summary>
            /// Starts from the shared constant FenteLor.Common.Default.ONBASE_DEFAULT_STRING rather
            /// than the language default, so a new object already carries that value before any
            /// load or assignment.
            /// </summary>
            private string _obslabname=FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        
        #endregion
        #region Properties
            /// <summary>
            /// Table name
            /// </summary>
            static private string _tableName;

            /// <summary>
            /// Get table definition
            /// </summary>
            /// <returns></returns>
            protected internal override TableDefinition GetTableDefinition()
            {
                // Returns the shared static definition, the same object read by the Columns fields
                // of this class.
                return _tableDef;
            }
            /// <summary>
            /// implicit constructor for TypeDescriptor
            /// </summary>
            public observationlab()
            {
            }

            /// <summary>
            /// key column, make member public and this will no longer be needed
            /// </summary>
            public long obslabnum
            {
                get
                {
                        return _obslabnum;
                }
                set        
                {
                        // Assignment goes through setFieldIfDifferent. SetMaxnumKey also writes
                        // through this property rather than the field, so a generated key follows
                        // the same path.
                        this.setFieldIfDifferent(ref _obslabnum, value, "obslabnum");
                }
            }

            /// <summary>
            /// String property for the fixed-length column of 255 characters. The setter does not
            /// trim or check the length itself.
            /// </summary>
            public string obslabname
            {
                get
                {
                        return _obslabname;
                }
                set        
                {
                        // The column name "obslabname" passed here must match
                        // ColumnNames.OBSLABNAME and the definition name.
                        this.setFieldIfDifferent(ref _obslabname, value, "obslabname");
                }
            }

            /// <summary>
            /// property is a convenience method to get string value of table name
            /// </summary>
            static public string TableName
            {
                get
                {
                    if (_tableName == null)

                    {
                        // Yields "observationlab", identical to the table name used in
                        // initTableDef for this class.
                        _tableName = typeof(observationlab).Name;
                    }

                    return _tableName;
                }
            }

            /// <summary>
            /// Initialize columns to their object properties via builder parameter.
            /// This method is called by the base class when the object is reloaded.
            /// </summary>
            /// <param name="builder"></param>
            protected override void InitializeColumns(DatabaseColumnBuilder builder)
            {
                // Binds the two backing fields to their typed columns. A field left out of this
                // lambda would not be bound to its column.
                builder.SetMapAction(objectMapper =>
                {
                    objectMapper.MapColumn(ref _obslabnum, Columns.OBSLABNUM);
                    objectMapper.MapColumn(ref _obslabname, Columns.OBSLABNAME);
                });
            }

            /// <summary>
            /// SetMaxnum
            /// in base class, defaults to doing nothing
            /// </summary>
            /// <param name="dataSourceName"></param>
            public override void SetMaxnumKey(string dataSourceName){
                    // Zero means "no key yet". For example, a new object with obslabnum 0 gets a
                    // generated value, while one loaded with obslabnum 17 keeps 17 and no counter
                    // is read.
                    if(this.obslabnum==0){
                        // dataSourceName is passed straight through and selects which database the
                        // legacy key counter is read from.
                        // Assigned through the property rather than the field, so the same
                        // setFieldIfDifferent path runs as for any other change.
                        this.obslabnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.ObsLabNum);
                    }
            }

            /// <summary>
            /// UseNonStandardKeyGeneration
            /// </summary>
            public override bool UseNonStandardKeyGeneration
            {
                get
            {
                    return false;
                }
            }

            #region Table Definition

                /// <summary>
                /// define table
                /// </summary>
                /// <returns></returns>
                internal static global::Meldanix.Data.TableDefinition initTableDef()
                {
                // Two columns: the key at position 0 and the name at position 1. The index below
                // depends on position 0 being the key.
                global::Meldanix.Data.ColumnDefinition[] columnDefinitions = 
                {
                        new global::Meldanix.Data.ColumnDefinition("obslabnum", Meldanix.Data.DataType.Integer)
                        {

                            // MaxNumKey is nonzero only on this key column. The value is kept as
                            // given, and SetMaxnumKey pairs the same column with
                            // LegacyKeys.ObsLabNum.
                            Property = "_obslabnum",
                            IsPrimary = true,
                            IsIdentity = false,
                            MaxNumKey = 352
                        },
                        new global::Meldanix.Data.ColumnDefinition("obslabname", Meldanix.Data.DataType.StringFixedLength, 255)
                        {

                            // Fixed-length string of 255, surfaced as a CharColumn in Columns, so
                            // the definition type and the column class have to agree.
                            Property = "_obslabname",
                            IsPrimary = false,
                            IsIdentity = false,
                            MaxNumKey = 0
                        }
                    };

                    var columns = columnDefinitions;

                    // One unique index, observationlab1, on the key column alone, in the Primary
                    // space.
                    global::Meldanix.Data.IndexDefinition[] indexDefinitions =
                    {
                        new global::Meldanix.Data.IndexDefinition("observationlab1",
                            new global::Meldanix.Data.ColumnDefinition[] {
                                columns[0],
                            }, Meldanix.Data.DbSpace.Primary)
                        {
                            IsUnique = true
                        }
                    };

                    // Same constructor shape as the other tables, with the table name
                    // "observationlab" and the mapped type observationlab.
                    return new global::Meldanix.Data.TableDefinition("observationlab", columnDefinitions, indexDefinitions, Meldanix.Data.DbSpace.Primary, typeof(FenteLor.observationlab), "dranerel");

                }

                #endregion

            #region Table definition
                /// <summary>
                /// static object for table definition
                /// </summary>
                [NonSerialized]
                static private TableDefinition _tableDef = initTableDef();

                #region Column Info
                    /// <summary>
                    /// Column static table definitions
                    /// </summary>
                    public static class Columns
                    {
                        /// <summary>
                        /// IntegerColumn created by name from _tableDef, so the string "obslabnum"
                        /// must exist there or the lookup has nothing to find.
                        /// </summary>
                        public static readonly global::Meldanix.Data.IntegerColumn OBSLABNUM =
                            DatabaseColumn.Create<global::Meldanix.Data.IntegerColumn>(
                                "obslabnum",observationlab._tableDef);

                        /// <summary>
                        /// CharColumn, matching the StringFixedLength type of obslabname in the
                        /// definition.
                        /// </summary>
                        public static readonly global::Meldanix.Data.CharColumn OBSLABNAME =
                            DatabaseColumn.Create<global::Meldanix.Data.CharColumn>(
                                "obslabname",observationlab._tableDef);

                
                
                        /// <summary>
                        /// All bundles both columns in definition order.
                        /// </summary>
                        public static readonly AllColumns All =  DatabaseColumn.Create(
                        OBSLABNUM, OBSLABNAME);
                    }

                    /// <summary>
                    /// "columnsList" Only the hard-coded column names
                    /// </summary>
                    public static class ColumnNames
                    {

                        /// <summary>
                        /// Hard-coded names that are independent of the TableDefinition and must be
                        /// kept equal to the definition strings by hand.
                        /// </summary>
                        public const string OBSLABNUM = "obslabnum";

                        public const string OBSLABNAME = "obslabname";
                    }
                #endregion 

            #endregion
        #endregion
    }
}
namespace FenteLor
{
    /// <summary>
    /// org module definition
    /// defines Onbase Database Maintainence Utility (ADCU) table : observationview
    /// </summary>
    [System.Serializable()]
    public sealed class observationview : global::Meldanix.Data.DataObject {

        #region Member variables
            /// <summary>
            /// Sole primary key of observationview. The value 0 marks it as unassigned for
            /// SetMaxnumKey.
            /// </summary>
            private long _obsviewnum; // key

            /// <summary>
            /// Same shared default string constant as the other string fields, applied at
            /// construction.
            /// </summary>
            private string _obsviewname=FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        
        #endregion
        #region Properties
            /// <summary>
            /// Table name
            /// </summary>
            static private string _tableName;

            /// <summary>
            /// Get table definition
            /// </summary>
            /// <returns></returns>
            protected internal override TableDefinition GetTableDefinition()
            {
                // Returns the one static definition shared by every observationview instance.
                return _tableDef;
            }
            /// <summary>
            /// implicit constructor for TypeDescriptor
            /// </summary>
            public observationview()
            {
            }

            /// <summary>
            /// key column, make member public and this will no longer be needed
            /// </summary>
            public long obsviewnum
            {
                get
                {
                        return _obsviewnum;
                }
                set        
                {
                        // Writes through setFieldIfDifferent with "obsviewnum", which matches
                        // ColumnNames.OBSVIEWNUM.
                        this.setFieldIfDifferent(ref _obsviewnum, value, "obsviewnum");
                }
            }

            /// <summary>
            /// String property backed by a fixed-length column of 255.
            /// </summary>
            public string obsviewname
            {
                get
                {
                        return _obsviewname;
                }
                set        
                {
                        this.setFieldIfDifferent(ref _obsviewname, value, "obsviewname");
                }
            }

            /// <summary>
            /// property is a convenience method to get string value of table name
            /// </summary>
            static public string TableName
            {
                get
                {
                    if (_tableName == null)

                    {
                        // Yields "observationview", which matches the table name given to
                        // TableDefinition below.
                        _tableName = typeof(observationview).Name;
                    }

                    return _tableName;
                }
            }

            /// <summary>
            /// Initialize columns to their object properties via builder parameter.
            /// This method is called by the base class when the object is reloaded.
            /// </summary>
            /// <param name="builder"></param>
            protected override void InitializeColumns(DatabaseColumnBuilder builder)
            {
                // Registers the mapping between the two fields and their column objects. The
                // lambda captures this instance.
                builder.SetMapAction(objectMapper =>
                {
                    objectMapper.MapColumn(ref _obsviewnum, Columns.OBSVIEWNUM);
                    objectMapper.MapColumn(ref _obsviewname, Columns.OBSVIEWNAME);
                });
            }

            /// <summary>
            /// SetMaxnum
            /// in base class, defaults to doing nothing
            /// </summary>
            /// <param name="dataSourceName"></param>
            public override void SetMaxnumKey(string dataSourceName){
                    // Only a zero key is replaced. For example, obsviewnum 0 is filled from the
                    // counter, while 42 stays 42 and no counter is read.
                    if(this.obsviewnum==0){
                        // Assigns through the property, as in observationlab, with the counter
                        // chosen by LegacyKeys.ObsViewNum and the database chosen by
                        // dataSourceName.
                        this.obsviewnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.ObsViewNum);
                    }
            }

            /// <summary>
            /// UseNonStandardKeyGeneration
            /// </summary>
            public override bool UseNonStandardKeyGeneration
            {
                get
            {
                    return false;
                }
            }

            #region Table Definition

                /// <summary>
                /// define table
                /// </summary>
                /// <returns></returns>
                internal static global::Meldanix.Data.TableDefinition initTableDef()
                {
                global::Meldanix.Data.ColumnDefinition[] columnDefinitions = 
                {
                        new global::Meldanix.Data.ColumnDefinition("obsviewnum", Meldanix.Data.DataType.Integer)
                        {

                            // The only column with a nonzero MaxNumKey in this table, kept as
                            // given. SetMaxnumKey fills this same column.
                            Property = "_obsviewnum",
                            IsPrimary = true,
                            IsIdentity = false,
                            MaxNumKey = 351
                        },
                        new global::Meldanix.Data.ColumnDefinition("obsviewname", Meldanix.Data.DataType.StringFixedLength, 255)
                        {

                            // Fixed-length string of 255 characters, exposed as a CharColumn.
                            Property = "_obsviewname",
                            IsPrimary = false,
                            IsIdentity = false,
                            MaxNumKey = 0
                        }
                    };

                    var columns = columnDefinitions;

                    // A single unique index, observationview1, on position 0, which is the key
                    // column.
                    global::Meldanix.Data.IndexDefinition[] indexDefinitions =
                    {
                        new global::Meldanix.Data.IndexDefinition("observationview1",
                            new global::Meldanix.Data.ColumnDefinition[] {
                                columns[0],
                            }, Meldanix.Data.DbSpace.Primary)
                        {
                            IsUnique = true
                        }
                    };

                    // Builds the definition for the table "observationview" in the Primary space
                    // and ties it to this type.
                    return new global::Meldanix.Data.TableDefinition("observationview", columnDefinitions, indexDefinitions, Meldanix.Data.DbSpace.Primary, typeof(FenteLor.observationview), "dranerel");

                }

                #endregion

            #region Table definition
                /// <summary>
                /// static object for table definition
                /// </summary>
                [NonSerialized]
                static private TableDefinition _tableDef = initTableDef();

                #region Column Info
                    /// <summary>
                    /// Column static table definitions
                    /// </summary>
                    public static class Columns
                    {
                        /// <summary>
                        /// Looked up by the name "obsviewnum" in _tableDef. Reading it first forces
                        /// observationview's static setup, if that has not run yet.
                        /// </summary>
                        public static readonly global::Meldanix.Data.IntegerColumn OBSVIEWNUM =
                            DatabaseColumn.Create<global::Meldanix.Data.IntegerColumn>(
                                "obsviewnum",observationview._tableDef);

                        /// <summary>
                        /// CharColumn, to match the StringFixedLength definition.
                        /// </summary>
                        public static readonly global::Meldanix.Data.CharColumn OBSVIEWNAME =
                            DatabaseColumn.Create<global::Meldanix.Data.CharColumn>(
                                "obsviewname",observationview._tableDef);

                
                
                        /// <summary>
                        /// Groups both columns in the same order as the definition array.
                        /// </summary>
                        public static readonly AllColumns All =  DatabaseColumn.Create(
                        OBSVIEWNUM, OBSVIEWNAME);
                    }

                    /// <summary>
                    /// "columnsList" Only the hard-coded column names
                    /// </summary>
                    public static class ColumnNames
                    {

                        /// <summary>
                        /// Constants only; they are not checked against _tableDef.
                        /// </summary>
                        public const string OBSVIEWNUM = "obsviewnum";

                        public const string OBSVIEWNAME = "obsviewname";
                    }
                #endregion 

            #endregion
        #endregion
    }
}
namespace FenteLor
{
    /// <summary>
    /// org module definition
    /// defines Onbase Database Maintainence Utility (ADCU) table : obslabdata
    /// </summary>
    [System.Serializable()]
    public sealed class obslabdata : global::Meldanix.Data.DataObject {

        #region Member variables
            /// <summary>
            /// No column in this table is marked IsPrimary, and itemnum is the only column indexed,
            /// by a non-unique index.
            /// </summary>
            private long _itemnum;

            /// <summary>
            /// Holds the same column name as the key of observationlab. No constraint linking the
            /// two tables is declared here.
            /// </summary>
            private long _obslabnum;

            /// <summary>
            /// Holds the same column name as the key of obslabfields. Like obslabnum, it is stored
            /// as a plain Integer.
            /// </summary>
            private long _obslabfieldnum;

            /// <summary>
            /// String data value, defaulted to the shared constant and stored in a fixed-length
            /// column of 255.
            /// </summary>
            private string _obslabdatavalue=FenteLor.Common.Default.ONBASE_DEFAULT_STRING;

            /// <summary>
            /// decimal, because the column type is Numeric with precision 20 and scale 0, so only
            /// whole numbers up to 20 digits fit the column.
            /// </summary>
            private decimal _emrviewid;

            private decimal _emrtermid;

            /// <summary>
            /// Stored as a long in an Integer column. Nothing here restricts it to 0 or 1.
            /// </summary>
            private long _iscompleted;

            /// <summary>
            /// Starts at the shared default DateTime constant, not the language default for
            /// DateTime, so a fresh row carries that value until it is set.
            /// </summary>
            private System.DateTime _datecompleted=FenteLor.Common.Default.ONBASE_DEFAULT_DATETIME;
        
        #endregion
        #region Properties
            /// <summary>
            /// Table name
            /// </summary>
            static private string _tableName;

            /// <summary>
            /// Get table definition
            /// </summary>
            /// <returns></returns>
            protected internal override TableDefinition GetTableDefinition()
            {
                // Returns the shared static definition, whose index and table use DataSpace rather
                // than Primary.
                return _tableDef;
            }
            /// <summary>
            /// implicit constructor for TypeDescriptor
            /// </summary>
            public obslabdata()
            {
            }


            public long itemnum
            {
                get
                {
                        return _itemnum;
                }
                set        
                {
                        this.setFieldIfDifferent(ref _itemnum, value, "itemnum");
                }
            }

            public long obslabnum
            {
                get
                {
                        return _obslabnum;
                }
                set        
                {
                        this.setFieldIfDifferent(ref _obslabnum, value, "obslabnum");
                }
            }

            public long obslabfieldnum
            {
                get
                {
                        return _obslabfieldnum;
                }
                set        
                {
                        this.setFieldIfDifferent(ref _obslabfieldnum, value, "obslabfieldnum");
                }
            }

            public string obslabdatavalue
            {
                get
                {
                        return _obslabdatavalue;
                }
                set        
                {
                        this.setFieldIfDifferent(ref _obslabdatavalue, value, "obslabdatavalue");
                }
            }

            public decimal emrviewid
            {
                get
                {
                        return _emrviewid;
                }
                set        
                {
                        // The decimal goes through setFieldIfDifferent like the long and string
                        // fields, with the column name "emrviewid".
                        this.setFieldIfDifferent(ref _emrviewid, value, "emrviewid");
                }
            }

            public decimal emrtermid
            {
                get
                {
                        return _emrtermid;
                }
                set        
                {
                        this.setFieldIfDifferent(ref _emrtermid, value, "emrtermid");
                }
            }

            public long iscompleted
            {
                get
                {
                        return _iscompleted;
                }
                set        
                {
                        this.setFieldIfDifferent(ref _iscompleted, value, "iscompleted");
                }
            }

            /// <summary>
            /// The DateTime property maps to a DateTimeColumn. The setter does not adjust time
            /// zones itself.
            /// </summary>
            public System.DateTime datecompleted
            {
                get
                {
                        return _datecompleted;
                }
                set        
                {
                        this.setFieldIfDifferent(ref _datecompleted, value, "datecompleted");
                }
            }

            /// <summary>
            /// property is a convenience method to get string value of table name
            /// </summary>
            static public string TableName
            {
                get
                {
                    if (_tableName == null)

                    {
                        // Yields "obslabdata", the same name given to TableDefinition.
                        _tableName = typeof(obslabdata).Name;
                    }

                    return _tableName;
                }
            }

            /// <summary>
            /// Initialize columns to their object properties via builder parameter.
            /// This method is called by the base class when the object is reloaded.
            /// </summary>
            /// <param name="builder"></param>
            protected override void InitializeColumns(DatabaseColumnBuilder builder)
            {
                // Maps all eight fields. The decimal and DateTime fields use the same MapColumn
                // call shape as the long and string ones.
                builder.SetMapAction(objectMapper =>
                {
                    objectMapper.MapColumn(ref _itemnum, Columns.ITEMNUM);
                    objectMapper.MapColumn(ref _obslabnum, Columns.OBSLABNUM);
                    objectMapper.MapColumn(ref _obslabfieldnum, Columns.OBSLABFIELDNUM);
                    objectMapper.MapColumn(ref _obslabdatavalue, Columns.OBSLABDATAVALUE);
                    objectMapper.MapColumn(ref _emrviewid, Columns.EMRVIEWID);
                    objectMapper.MapColumn(ref _emrtermid, Columns.EMRTERMID);
                    objectMapper.MapColumn(ref _iscompleted, Columns.ISCOMPLETED);
                    objectMapper.MapColumn(ref _datecompleted, Columns.DATECOMPLETED);
                });
            }

            /// <summary>
            /// SetMaxnum
            /// in base class, defaults to doing nothing
            /// </summary>
            /// <param name="dataSourceName"></param>
            public override void SetMaxnumKey(string dataSourceName){
                // No key generation here. All MaxNumKey values are 0, and itemnum is supplied by
                // the caller.
                return;
            }

            /// <summary>
            /// UseNonStandardKeyGeneration
            /// </summary>
            public override bool UseNonStandardKeyGeneration
            {
                get
            {
                    // false, as in the other four classes.
                    return false;
                }
            }

            #region Table Definition

                /// <summary>
                /// define table
                /// </summary>
                /// <returns></returns>
                internal static global::Meldanix.Data.TableDefinition initTableDef()
                {
                // Eight columns in a fixed order. The precision calls and the index below address
                // them by position.
                global::Meldanix.Data.ColumnDefinition[] columnDefinitions = 
                {
                        new global::Meldanix.Data.ColumnDefinition("itemnum", Meldanix.Data.DataType.Integer)
                        {

                            Property = "_itemnum",
                            IsPrimary = false,
                            IsIdentity = false,
                            MaxNumKey = 0
                        },
                        new global::Meldanix.Data.ColumnDefinition("obslabnum", Meldanix.Data.DataType.Integer)
                        {

                            Property = "_obslabnum",
                            IsPrimary = false,
                            IsIdentity = false,
                            MaxNumKey = 0
                        },
                        new global::Meldanix.Data.ColumnDefinition("obslabfieldnum", Meldanix.Data.DataType.Integer)
                        {

                            Property = "_obslabfieldnum",
                            IsPrimary = false,
                            IsIdentity = false,
                            MaxNumKey = 0
                        },
                        new global::Meldanix.Data.ColumnDefinition("obslabdatavalue", Meldanix.Data.DataType.StringFixedLength, 255)
                        {

                            Property = "_obslabdatavalue",
                            IsPrimary = false,
                            IsIdentity = false,
                            MaxNumKey = 0
                        },
                        new global::Meldanix.Data.ColumnDefinition("emrviewid", Meldanix.Data.DataType.Numeric)
                        {

                            Property = "_emrviewid",
                            IsPrimary = false,
                            IsIdentity = false,
                            MaxNumKey = 0
                        },
                        new global::Meldanix.Data.ColumnDefinition("emrtermid", Meldanix.Data.DataType.Numeric)
                        {

                            Property = "_emrtermid",
                            IsPrimary = false,
                            IsIdentity = false,
                            MaxNumKey = 0
                        },
                        new global::Meldanix.Data.ColumnDefinition("iscompleted", Meldanix.Data.DataType.Integer)
                        {

                            Property = "_iscompleted",
                            IsPrimary = false,
                            IsIdentity = false,
                            MaxNumKey = 0
                        },
                        new global::Meldanix.Data.ColumnDefinition("datecompleted", Meldanix.Data.DataType.DateTime)
                        {

                            Property = "_datecompleted",
                            IsPrimary = false,
                            IsIdentity = false,
                            MaxNumKey = 0
                        }
                    };

                    // Position 4 is emrviewid. Precision 20 with scale 0 allows whole numbers of
                    // up to 20 digits, which the decimal field can hold. Moving columns would make
                    // this call hit a different one.
                    columnDefinitions[4].SetPrecisionAndScale(20, 0);
                    // Position 5 is emrtermid, given the same precision and scale as emrviewid.
                    columnDefinitions[5].SetPrecisionAndScale(20, 0);

                    var columns = columnDefinitions;

                    // obslabdata1 covers itemnum only and sets no IsUnique, unlike the key indexes
                    // of the other tables, so an itemnum value may appear on many rows.
                    global::Meldanix.Data.IndexDefinition[] indexDefinitions =
                    {
                        new global::Meldanix.Data.IndexDefinition("obslabdata1",
                            new global::Meldanix.Data.ColumnDefinition[] {
                                columns[0],
                            }, Meldanix.Data.DbSpace.DataSpace)
                    };

                    // The table itself is also placed in DataSpace, matching its index.
                    return new global::Meldanix.Data.TableDefinition("obslabdata", columnDefinitions, indexDefinitions, Meldanix.Data.DbSpace.DataSpace, typeof(FenteLor.obslabdata), "dranerel");

                }

                #endregion

            #region Table definition
                /// <summary>
                /// static object for table definition
                /// </summary>
                [NonSerialized]
                static private TableDefinition _tableDef = initTableDef();

                #region Column Info
                    /// <summary>
                    /// Column static table definitions
                    /// </summary>
                    public static class Columns
                    {
                        public static readonly global::Meldanix.Data.IntegerColumn ITEMNUM =
                            DatabaseColumn.Create<global::Meldanix.Data.IntegerColumn>(
                                "itemnum",obslabdata._tableDef);

                        public static readonly global::Meldanix.Data.IntegerColumn OBSLABNUM =
                            DatabaseColumn.Create<global::Meldanix.Data.IntegerColumn>(
                                "obslabnum",obslabdata._tableDef);

                        public static readonly global::Meldanix.Data.IntegerColumn OBSLABFIELDNUM =
                            DatabaseColumn.Create<global::Meldanix.Data.IntegerColumn>(
                                "obslabfieldnum",obslabdata._tableDef);

                        public static readonly global::Meldanix.Data.CharColumn OBSLABDATAVALUE =
                            DatabaseColumn.Create<global::Meldanix.Data.CharColumn>(
                                "obslabdatavalue",obslabdata._tableDef);

                        /// <summary>
                        /// NumericColumn, to match DataType.Numeric. The backing field is a
                        /// decimal, not a long.
                        /// </summary>
                        public static readonly global::Meldanix.Data.NumericColumn EMRVIEWID =
                            DatabaseColumn.Create<global::Meldanix.Data.NumericColumn>(
                                "emrviewid",obslabdata._tableDef);

                        public static readonly global::Meldanix.Data.NumericColumn EMRTERMID =
                            DatabaseColumn.Create<global::Meldanix.Data.NumericColumn>(
                                "emrtermid",obslabdata._tableDef);

                        public static readonly global::Meldanix.Data.IntegerColumn ISCOMPLETED =
                            DatabaseColumn.Create<global::Meldanix.Data.IntegerColumn>(
                                "iscompleted",obslabdata._tableDef);

                        /// <summary>
                        /// DateTimeColumn, paired with the DateTime field _datecompleted in the map
                        /// action.
                        /// </summary>
                        public static readonly global::Meldanix.Data.DateTimeColumn DATECOMPLETED =
                            DatabaseColumn.Create<global::Meldanix.Data.DateTimeColumn>(
                                "datecompleted",obslabdata._tableDef);

                
                
                        /// <summary>
                        /// Eight columns in definition order. Adding a column means adding it here
                        /// as well as in the field, the property, the definition, Columns,
                        /// ColumnNames and the map.
                        /// </summary>
                        public static readonly AllColumns All =  DatabaseColumn.Create(
                        ITEMNUM, OBSLABNUM, OBSLABFIELDNUM, OBSLABDATAVALUE, EMRVIEWID, 
                            EMRTERMID, ISCOMPLETED, DATECOMPLETED);
                    }

                    /// <summary>
                    /// "columnsList" Only the hard-coded column names
                    /// </summary>
                    public static class ColumnNames
                    {

                        /// <summary>
                        /// Name constants, kept by hand in line with the definition strings.
                        /// </summary>
                        public const string ITEMNUM = "itemnum";

                        public const string OBSLABNUM = "obslabnum";

                        public const string OBSLABFIELDNUM = "obslabfieldnum";

                        public const string OBSLABDATAVALUE = "obslabdatavalue";

                        public const string EMRVIEWID = "emrviewid";

                        public const string EMRTERMID = "emrtermid";

                        public const string ISCOMPLETED = "iscompleted";

                        public const string DATECOMPLETED = "datecompleted";
                    }
                #endregion 

            #endregion
        #endregion
    }
}
namespace FenteLor
{
    /// <summary>
    /// org module definition
    /// defines Onbase Database Maintainence Utility (ADCU) table : obslabfields
    /// </summary>
    [System.Serializable()]
    public sealed class obslabfields : global::Meldanix.Data.DataObject {

        #region Member variables
            /// <summary>
            /// Sole primary key of obslabfields. A zero value is filled by SetMaxnumKey.
            /// </summary>
            private long _obslabfieldnum; // key

            /// <summary>
            /// Indexed by the non-unique obslabfields2, so many field rows can share one obslabnum.
            /// </summary>
            private long _obslabnum;

            /// <summary>
            /// Field label stored as a fixed-length string of 255, defaulted to the shared
            /// constant.
            /// </summary>
            private string _obslabfield=FenteLor.Common.Default.ONBASE_DEFAULT_STRING;

            /// <summary>
            /// Units text. Its column is shorter than the others, at 100 characters.
            /// </summary>
            private string _obslabunits=FenteLor.Common.Default.ONBASE_DEFAULT_STRING;

            /// <summary>
            /// Not a key here, unlike seqnum in obmacrostep. It is an ordinary Integer with no
            /// index.
            /// </summary>
            private long _seqnum;

            private long _flags;

        
        #endregion
        #region Properties
            /// <summary>
            /// Table name
            /// </summary>
            static private string _tableName;

            /// <summary>
            /// Get table definition
            /// </summary>
            /// <returns></returns>
            protected internal override TableDefinition GetTableDefinition()
            {
                // Returns the static definition shared across all obslabfields instances.
                return _tableDef;
            }
            /// <summary>
            /// implicit constructor for TypeDescriptor
            /// </summary>
            public obslabfields()
            {
            }

            /// <summary>
            /// key column, make member public and this will no longer be needed
            /// </summary>
            public long obslabfieldnum
            {
                get
                {
                        return _obslabfieldnum;
                }
                set        
                {
                        // Writes go through setFieldIfDifferent. SetMaxnumKey uses this same
                        // setter.
                        this.setFieldIfDifferent(ref _obslabfieldnum, value, "obslabfieldnum");
                }
            }

            public long obslabnum
            {
                get
                {
                        return _obslabnum;
                }
                set        
                {
                        this.setFieldIfDifferent(ref _obslabnum, value, "obslabnum");
                }
            }

            public string obslabfield
            {
                get
                {
                        return _obslabfield;
                }
                set        
                {
                        this.setFieldIfDifferent(ref _obslabfield, value, "obslabfield");
                }
            }

            public string obslabunits
            {
                get
                {
                        return _obslabunits;
                }
                set        
                {
                        this.setFieldIfDifferent(ref _obslabunits, value, "obslabunits");
                }
            }

            public long seqnum
            {
                get
                {
                        return _seqnum;
                }
                set        
                {
                        this.setFieldIfDifferent(ref _seqnum, value, "seqnum");
                }
            }

            public long flags
            {
                get
                {
                        return _flags;
                }
                set        
                {
                        this.setFieldIfDifferent(ref _flags, value, "flags");
                }
            }

            /// <summary>
            /// property is a convenience method to get string value of table name
            /// </summary>
            static public string TableName
            {
                get
                {
                    if (_tableName == null)

                    {
                        // Yields "obslabfields", the table name used below.
                        _tableName = typeof(obslabfields).Name;
                    }

                    return _tableName;
                }
            }

            /// <summary>
            /// Initialize columns to their object properties via builder parameter.
            /// This method is called by the base class when the object is reloaded.
            /// </summary>
            /// <param name="builder"></param>
            protected override void InitializeColumns(DatabaseColumnBuilder builder)
            {
                // Six fields mapped in definition order. Each must pair with the Columns entry of
                // the same name.
                builder.SetMapAction(objectMapper =>
                {
                    objectMapper.MapColumn(ref _obslabfieldnum, Columns.OBSLABFIELDNUM);
                    objectMapper.MapColumn(ref _obslabnum, Columns.OBSLABNUM);
                    objectMapper.MapColumn(ref _obslabfield, Columns.OBSLABFIELD);
                    objectMapper.MapColumn(ref _obslabunits, Columns.OBSLABUNITS);
                    objectMapper.MapColumn(ref _seqnum, Columns.SEQNUM);
                    objectMapper.MapColumn(ref _flags, Columns.FLAGS);
                });
            }

            /// <summary>
            /// SetMaxnum
            /// in base class, defaults to doing nothing
            /// </summary>
            /// <param name="dataSourceName"></param>
            public override void SetMaxnumKey(string dataSourceName){
                    // Zero means unassigned. For example, a new row with obslabfieldnum 0 receives
                    // a key read for dataSourceName, while a loaded row keeps its existing value.
                    if(this.obslabfieldnum==0){
                        // Assigns through the property with LegacyKeys.ObsLabFieldNum, matching
                        // the column that carries a nonzero MaxNumKey.
                        this.obslabfieldnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.ObsLabFieldNum);
                    }
            }

            /// <summary>
            /// UseNonStandardKeyGeneration
            /// </summary>
            public override bool UseNonStandardKeyGeneration
            {
                get
            {
                    return false;
                }
            }

            #region Table Definition

                /// <summary>
                /// define table
                /// </summary>
                /// <returns></returns>
                internal static global::Meldanix.Data.TableDefinition initTableDef()
                {
                global::Meldanix.Data.ColumnDefinition[] columnDefinitions = 
                {
                        new global::Meldanix.Data.ColumnDefinition("obslabfieldnum", Meldanix.Data.DataType.Integer)
                        {

                            // The only nonzero MaxNumKey in this table, kept as given, on the
                            // column that SetMaxnumKey fills.
                            Property = "_obslabfieldnum",
                            IsPrimary = true,
                            IsIdentity = false,
                            MaxNumKey = 353
                        },
                        new global::Meldanix.Data.ColumnDefinition("obslabnum", Meldanix.Data.DataType.Integer)
                        {

                            Property = "_obslabnum",
                            IsPrimary = false,
                            IsIdentity = false,
                            MaxNumKey = 0
                        },
                        new global::Meldanix.Data.ColumnDefinition("obslabfield", Meldanix.Data.DataType.StringFixedLength, 255)
                        {

                            Property = "_obslabfield",
                            IsPrimary = false,
                            IsIdentity = false,
                            MaxNumKey = 0
                        },
                        new global::Meldanix.Data.ColumnDefinition("obslabunits", Meldanix.Data.DataType.StringFixedLength, 100)
                        {

                            // Length 100, against 255 for obslabfield. Whatever writes this column
                            // must fit that smaller width.
                            Property = "_obslabunits",
                            IsPrimary = false,
                            IsIdentity = false,
                            MaxNumKey = 0
                        },
                        new global::Meldanix.Data.ColumnDefinition("seqnum", Meldanix.Data.DataType.Integer)
                        {

                            Property = "_seqnum",
                            IsPrimary = false,
                            IsIdentity = false,
                            MaxNumKey = 0
                        },
                        new global::Meldanix.Data.ColumnDefinition("flags", Meldanix.Data.DataType.Integer)
                        {

                            Property = "_flags",
                            IsPrimary = false,
                            IsIdentity = false,
                            MaxNumKey = 0
                        }
                    };

                    var columns = columnDefinitions;

                    // Two indexes. obslabfields1 is unique on position 0 (obslabfieldnum).
                    // obslabfields2 is non-unique on position 1 (obslabnum), because it sets no
                    // IsUnique.
                    global::Meldanix.Data.IndexDefinition[] indexDefinitions =
                    {
                        new global::Meldanix.Data.IndexDefinition("obslabfields1",
                            new global::Meldanix.Data.ColumnDefinition[] {
                                columns[0],
                            }, Meldanix.Data.DbSpace.Primary)
                        {
                            IsUnique = true
                        },
                        new global::Meldanix.Data.IndexDefinition("obslabfields2",
                            new global::Meldanix.Data.ColumnDefinition[] {
                                columns[1],
                            }, Meldanix.Data.DbSpace.Primary)
                    };

                    // Both indexes and the table sit in the Primary space.
                    return new global::Meldanix.Data.TableDefinition("obslabfields", columnDefinitions, indexDefinitions, Meldanix.Data.DbSpace.Primary, typeof(FenteLor.obslabfields), "dranerel");

                }

                #endregion

            #region Table definition
                /// <summary>
                /// static object for table definition
                /// </summary>
                [NonSerialized]
                static private TableDefinition _tableDef = initTableDef();

                #region Column Info
                    /// <summary>
                    /// Column static table definitions
                    /// </summary>
                    public static class Columns
                    {
                        /// <summary>
                        /// IntegerColumn for the key, looked up by name in obslabfields._tableDef.
                        /// </summary>
                        public static readonly global::Meldanix.Data.IntegerColumn OBSLABFIELDNUM =
                            DatabaseColumn.Create<global::Meldanix.Data.IntegerColumn>(
                                "obslabfieldnum",obslabfields._tableDef);

                        public static readonly global::Meldanix.Data.IntegerColumn OBSLABNUM =
                            DatabaseColumn.Create<global::Meldanix.Data.IntegerColumn>(
                                "obslabnum",obslabfields._tableDef);

                        public static readonly global::Meldanix.Data.CharColumn OBSLABFIELD =
                            DatabaseColumn.Create<global::Meldanix.Data.CharColumn>(
                                "obslabfield",obslabfields._tableDef);

                        /// <summary>
                        /// CharColumn for the units column of length 100.
                        /// </summary>
                        public static readonly global::Meldanix.Data.CharColumn OBSLABUNITS =
                            DatabaseColumn.Create<global::Meldanix.Data.CharColumn>(
                                "obslabunits",obslabfields._tableDef);

                        public static readonly global::Meldanix.Data.IntegerColumn SEQNUM =
                            DatabaseColumn.Create<global::Meldanix.Data.IntegerColumn>(
                                "seqnum",obslabfields._tableDef);

                        public static readonly global::Meldanix.Data.IntegerColumn FLAGS =
                            DatabaseColumn.Create<global::Meldanix.Data.IntegerColumn>(
                                "flags",obslabfields._tableDef);

                
                
                        /// <summary>
                        /// Six columns in definition order.
                        /// </summary>
                        public static readonly AllColumns All =  DatabaseColumn.Create(
                        OBSLABFIELDNUM, OBSLABNUM, OBSLABFIELD, OBSLABUNITS, SEQNUM, 
                            FLAGS);
                    }

                    /// <summary>
                    /// "columnsList" Only the hard-coded column names
                    /// </summary>
                    public static class ColumnNames
                    {

                        /// <summary>
                        /// Const names that must stay equal to the definition strings above.
                        /// </summary>
                        public const string OBSLABFIELDNUM = "obslabfieldnum";

                        public const string OBSLABNUM = "obslabnum";

                        public const string OBSLABFIELD = "obslabfield";

                        public const string OBSLABUNITS = "obslabunits";

                        public const string SEQNUM = "seqnum";

                        public const string FLAGS = "flags";
                    }
                #endregion 

            #endregion
        #endregion
    }
}
