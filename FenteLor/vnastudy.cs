/*
 * Maps one row of the vnastudy table onto a DataObject and describes that table's schema. The
 * schema is built once by initTableDef into the static _tableDef, which also fixes the table's
 * column types, widths, primary-key flags and indexes. The nested Columns entries are created
 * against _tableDef. InitializeColumns binds each private field to its Columns entry so the mapper
 * can read and write the fields by reference. The public properties read those fields directly and
 * write through the base class's setFieldIfDifferent together with the column name. A column has
 * to be kept in step across ColumnNames, Columns, the fields, the map action and initTableDef.
 */
using System;

using Meldanix.Data;

namespace FenteLor
{
    /// <summary>
    /// This is a DataObject class for the vnastudy table.
    /// </summary>
    [Serializable()]
    public sealed class vnastudy : DataObject
    {
        /// <summary>
        /// Typed column objects for query building, each created from _tableDef by column name. The
        /// first use of Columns reads vnastudy._tableDef, which runs the outer type's static
        /// initializer, so initTableDef has finished before any entry here is created.
        /// </summary>
        public static class Columns
        {
            public static readonly IntegerColumn VNASTUDYNUM = DatabaseColumn.Create<IntegerColumn>("vnastudynum", _tableDef);

            public static readonly CharColumn STUDYINSTANCEUID = DatabaseColumn.Create<CharColumn>("studyinstanceuid", _tableDef);

            public static readonly IntegerColumn ITEMNUM = DatabaseColumn.Create<IntegerColumn>("itemnum", _tableDef);

            public static readonly IntegerColumn VIEWTEMPLATENUM = DatabaseColumn.Create<IntegerColumn>("viewtemplatenum", _tableDef);

            public static readonly IntegerColumn EXTERNALAENUM = DatabaseColumn.Create<IntegerColumn>("externalaenum", _tableDef);

            public static readonly DateTimeColumn STUDYDATE = DatabaseColumn.Create<DateTimeColumn>("studydate", _tableDef);

            public static readonly CharColumn ACCESSIONNUMBER = DatabaseColumn.Create<CharColumn>("accessionnumber", _tableDef);

            public static readonly CharColumn STUDYID = DatabaseColumn.Create<CharColumn>("studyid", _tableDef);

            public static readonly CharColumn STUDYHASH = DatabaseColumn.Create<CharColumn>("studyhash", _tableDef);

            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);

            public static readonly CharColumn STUDYDESCRIPTION = DatabaseColumn.Create<CharColumn>("studydescription", _tableDef);

            public static readonly IntegerColumn VNAREVNUM = DatabaseColumn.Create<IntegerColumn>("vnarevnum", _tableDef);

            public static readonly IntegerColumn VNAREVSTATUS = DatabaseColumn.Create<IntegerColumn>("vnarevstatus", _tableDef);

            public static readonly IntegerColumn VNAREVREASON = DatabaseColumn.Create<IntegerColumn>("vnarevreason", _tableDef);

            public static readonly DateTimeColumn CREATEDATE = DatabaseColumn.Create<DateTimeColumn>("createdate", _tableDef);

            /// <summary>
            /// Lists all 15 columns in the same order as the columnDefinitions array in
            /// initTableDef. A new column has to be added here as well as in the definition.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { VNASTUDYNUM, STUDYINSTANCEUID, ITEMNUM, VIEWTEMPLATENUM, EXTERNALAENUM, STUDYDATE, ACCESSIONNUMBER, STUDYID, STUDYHASH, FLAGS, STUDYDESCRIPTION, VNAREVNUM, VNAREVSTATUS, VNAREVREASON, CREATEDATE });
        }
        /// <summary>
        /// Plain string constants for code that needs a column name without a column object. They
        /// repeat the names passed to DatabaseColumn.Create, ColumnDefinition and
        /// setFieldIfDifferent, so renaming a column means changing all of them.
        /// </summary>
        public static class ColumnNames
        {
            public const string VNASTUDYNUM = "vnastudynum";
            public const string STUDYINSTANCEUID = "studyinstanceuid";
            public const string ITEMNUM = "itemnum";
            public const string VIEWTEMPLATENUM = "viewtemplatenum";
            public const string EXTERNALAENUM = "externalaenum";
            public const string STUDYDATE = "studydate";
            public const string ACCESSIONNUMBER = "accessionnumber";
            public const string STUDYID = "studyid";
            public const string STUDYHASH = "studyhash";
            public const string FLAGS = "flags";
            public const string STUDYDESCRIPTION = "studydescription";
            public const string VNAREVNUM = "vnarevnum";
            public const string VNAREVSTATUS = "vnarevstatus";
            public const string VNAREVREASON = "vnarevreason";
            public const string CREATEDATE = "createdate";
        }

        #region Private Fields

        /// <summary>
        /// Numeric fields have no initializer and hold 0 until a row is mapped in or a property is
        /// set.
        /// </summary>
        private long _vnastudynum;
        /// <summary>
        /// String and DateTime fields start at the shared defaults in Common.Default rather than at
        /// null or DateTime.MinValue.
        /// </summary>
        private string _studyinstanceuid = Common.Default.ONBASE_DEFAULT_STRING;
        private long _itemnum;
        private long _viewtemplatenum;
        private long _externalaenum;
        private DateTime _studydate = Common.Default.ONBASE_DEFAULT_DATETIME;
        private string _accessionnumber = Common.Default.ONBASE_DEFAULT_STRING;
        private string _studyid = Common.Default.ONBASE_DEFAULT_STRING;
        private string _studyhash = Common.Default.ONBASE_DEFAULT_STRING;
        private long _flags;
        private string _studydescription = Common.Default.ONBASE_DEFAULT_STRING;
        private long _vnarevnum;
        private long _vnarevstatus;
        private long _vnarevreason;
        private DateTime _createdate = Common.Default.ONBASE_DEFAULT_DATETIME;

        #endregion

        #region Constructors

/// <summary>
/// Does nothing itself, so a new instance holds only the field initializer values and is not tied
/// to any row.
/// </summary>
public vnastudy()
        {
        }

        #endregion

        #region Data Object interface

        /// <summary>
        /// Every instance returns the same static definition, so the schema is built once per type
        /// and not once per object.
        /// </summary>
        protected internal override TableDefinition GetTableDefinition()
        {
            return vnastudy._tableDef;
        }

        #region Private Things

        #region Primary Key Properties and Member Variables

        /// <summary>
        /// DataObject implementation of primary key property
        /// </summary>
        public long vnastudynum
        {
            get
            {
                return _vnastudynum;
            }
            set
            {
                // Passes the backing field by reference with the column name "vnastudynum". The
                // string must match the name used in initTableDef and Columns.
                base.setFieldIfDifferent(ref _vnastudynum, value, "vnastudynum");
            }
        }

        #endregion

        /// <summary>
        /// Stored in an 80-character varying column that has its own index, vnastudy7.
        /// </summary>
        public string studyinstanceuid
        {
            get
            {
                return _studyinstanceuid;
            }
            set
            {
                base.setFieldIfDifferent(ref _studyinstanceuid, value, "studyinstanceuid");
            }
        }

        /// <summary>
        /// Backed by a 4-byte integer column that has its own index, vnastudy3.
        /// </summary>
        public long itemnum
        {
            get
            {
                return _itemnum;
            }
            set
            {
                base.setFieldIfDifferent(ref _itemnum, value, "itemnum");
            }
        }

        public long viewtemplatenum
        {
            get
            {
                return _viewtemplatenum;
            }
            set
            {
                base.setFieldIfDifferent(ref _viewtemplatenum, value, "viewtemplatenum");
            }
        }

        public long externalaenum
        {
            get
            {
                return _externalaenum;
            }
            set
            {
                base.setFieldIfDifferent(ref _externalaenum, value, "externalaenum");
            }
        }

        /// <summary>
        /// Stored as a TIMESTAMP and indexed by vnastudy4.
        /// </summary>
        public DateTime studydate
        {
            get
            {
                return _studydate;
            }
            set
            {
                base.setFieldIfDifferent(ref _studydate, value, "studydate");
            }
        }

        /// <summary>
        /// Held in a 16-character varying column and indexed by vnastudy5.
        /// </summary>
        public string accessionnumber
        {
            get
            {
                return _accessionnumber;
            }
            set
            {
                base.setFieldIfDifferent(ref _accessionnumber, value, "accessionnumber");
            }
        }

        /// <summary>
        /// Held in a 16-character varying column and indexed by vnastudy6.
        /// </summary>
        public string studyid
        {
            get
            {
                return _studyid;
            }
            set
            {
                base.setFieldIfDifferent(ref _studyid, value, "studyid");
            }
        }

        /// <summary>
        /// The widest text column (250 characters), and it has no index.
        /// </summary>
        public string studyhash
        {
            get
            {
                return _studyhash;
            }
            set
            {
                base.setFieldIfDifferent(ref _studyhash, value, "studyhash");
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
                base.setFieldIfDifferent(ref _flags, value, "flags");
            }
        }

        /// <summary>
        /// Limited to 64 characters by its column definition, and it has no index.
        /// </summary>
        public string studydescription
        {
            get
            {
                return _studydescription;
            }
            set
            {
                base.setFieldIfDifferent(ref _studydescription, value, "studydescription");
            }
        }

        /// <summary>
        /// initTableDef marks this column as primary as well as vnastudynum, so the table key is
        /// the pair. The unique index vnastudy8 covers the same pair.
        /// </summary>
        public long vnarevnum
        {
            get
            {
                return _vnarevnum;
            }
            set
            {
                base.setFieldIfDifferent(ref _vnarevnum, value, "vnarevnum");
            }
        }

        public long vnarevstatus
        {
            get
            {
                return _vnarevstatus;
            }
            set
            {
                base.setFieldIfDifferent(ref _vnarevstatus, value, "vnarevstatus");
            }
        }

        public long vnarevreason
        {
            get
            {
                return _vnarevreason;
            }
            set
            {
                base.setFieldIfDifferent(ref _vnarevreason, value, "vnarevreason");
            }
        }

        public DateTime createdate
        {
            get
            {
                return _createdate;
            }
            set
            {
                base.setFieldIfDifferent(ref _createdate, value, "createdate");
            }
        }

        #endregion

        /// <summary>
        /// Cache for TableName, filled the first time that property is read.
        /// </summary>
        private static string _tableName;

        /// <summary>
        /// The name of the associated table in FenteLor
        /// </summary>
        public static string TableName
        {
            get
            {
                // The class name is used as the table name. It gives "vnastudy", the same string
                // passed to the TableDefinition in initTableDef, and it stays the same only while
                // the class keeps that name.
                if (_tableName is null)
                {
                    _tableName = typeof(vnastudy).Name;
                }

                return _tableName;
            }
        }

        /// <summary>
        /// Registers a map action that pairs every backing field with its Columns entry, in the
        /// same order as Columns.All.
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            builder.SetMapAction(
                objectMapper =>
                {
                    // The mapper receives the fields by reference. Values it writes go straight
                    // into the fields and do not pass through the property setters or
                    // setFieldIfDifferent.
                    objectMapper.MapColumn(ref _vnastudynum, vnastudy.Columns.VNASTUDYNUM);
                    objectMapper.MapColumn(ref _studyinstanceuid, vnastudy.Columns.STUDYINSTANCEUID);
                    objectMapper.MapColumn(ref _itemnum, vnastudy.Columns.ITEMNUM);
                    objectMapper.MapColumn(ref _viewtemplatenum, vnastudy.Columns.VIEWTEMPLATENUM);
                    objectMapper.MapColumn(ref _externalaenum, vnastudy.Columns.EXTERNALAENUM);
                    objectMapper.MapColumn(ref _studydate, vnastudy.Columns.STUDYDATE);
                    objectMapper.MapColumn(ref _accessionnumber, vnastudy.Columns.ACCESSIONNUMBER);
                    objectMapper.MapColumn(ref _studyid, vnastudy.Columns.STUDYID);
                    objectMapper.MapColumn(ref _studyhash, vnastudy.Columns.STUDYHASH);
                    objectMapper.MapColumn(ref _flags, vnastudy.Columns.FLAGS);
                    objectMapper.MapColumn(ref _studydescription, vnastudy.Columns.STUDYDESCRIPTION);
                    objectMapper.MapColumn(ref _vnarevnum, vnastudy.Columns.VNAREVNUM);
                    objectMapper.MapColumn(ref _vnarevstatus, vnastudy.Columns.VNAREVSTATUS);
                    objectMapper.MapColumn(ref _vnarevreason, vnastudy.Columns.VNAREVREASON);
                    objectMapper.MapColumn(ref _createdate, vnastudy.Columns.CREATEDATE);
                } );
        }
        #endregion

        /// <summary>
        /// Built by initTableDef when the type is initialized. GetTableDefinition and every Columns
        /// entry read this instance.
        /// </summary>
        [NonSerialized()]
        private static TableDefinition _tableDef = initTableDef();

        #region Descriptions Functions

        /// <summary>
        /// The body is empty, so calling it with any data source name has no effect on this object.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
        }

        /// <summary>
        /// Returns false for every instance of this type.
        /// </summary>
        public override bool UseNonStandardKeyGeneration => false;

        /// <summary>
        /// Builds the column list and then the indexes over it. The result is wrapped in a
        /// TableDefinition that names the table, its DbSpace and the owning type.
        /// </summary>
        internal static TableDefinition initTableDef()
        {
            ColumnDefinition[] columnDefinitions = new ColumnDefinition[]
            {
                new ColumnDefinition("vnastudynum", DataType.INTEGER_4)
                {
                    // The Property value names the private field, not the public property.
                    Property = "_vnastudynum",
                    IsPrimary = true
                },
                new ColumnDefinition("studyinstanceuid", DataType.CHARACTER_VAR, 80)
                {
                    Property = "_studyinstanceuid"
                },
                new ColumnDefinition("itemnum", DataType.INTEGER_4)
                {
                    Property = "_itemnum"
                },
                new ColumnDefinition("viewtemplatenum", DataType.INTEGER_4)
                {
                    Property = "_viewtemplatenum"
                },
                new ColumnDefinition("externalaenum", DataType.INTEGER_4)
                {
                    Property = "_externalaenum"
                },
                new ColumnDefinition("studydate", DataType.TIMESTAMP)
                {
                    Property = "_studydate"
                },
                new ColumnDefinition("accessionnumber", DataType.CHARACTER_VAR, 16)
                {
                    Property = "_accessionnumber"
                },
                new ColumnDefinition("studyid", DataType.CHARACTER_VAR, 16)
                {
                    Property = "_studyid"
                },
                new ColumnDefinition("studyhash", DataType.CHARACTER_VAR, 250)
                {
                    Property = "_studyhash"
                },
                new ColumnDefinition("flags", DataType.INTEGER_4)
                {
                    Property = "_flags"
                },
                new ColumnDefinition("studydescription", DataType.CHARACTER_VAR, 64)
                {
                    Property = "_studydescription"
                },
                new ColumnDefinition("vnarevnum", DataType.INTEGER_4)
                {
                    Property = "_vnarevnum",
                    IsPrimary = true
                },
                new ColumnDefinition("vnarevstatus", DataType.INTEGER_4)
                {
                    Property = "_vnarevstatus"
                },
                new ColumnDefinition("vnarevreason", DataType.INTEGER_4)
                {
                    Property = "_vnarevreason"
                },
                new ColumnDefinition("createdate", DataType.TIMESTAMP)
                {
                    Property = "_createdate"
                }
            };

            // Indexes refer to columns by their position in columnDefinitions. For example, index
            // 11 is vnarevnum and index 2 is itemnum. Inserting or reordering a column above
            // shifts which columns these indexes cover.
            IndexDefinition[] indexDefinitions = new IndexDefinition[]
            {
                new IndexDefinition("vnastudy3", new ColumnDefinition[]
                {
                    columnDefinitions[2]
                }, DbSpace.DICOM_DEFAULT),
                new IndexDefinition("vnastudy4", new ColumnDefinition[]
                {
                    columnDefinitions[5]
                }, DbSpace.DICOM_DEFAULT),
                new IndexDefinition("vnastudy5", new ColumnDefinition[]
                {
                    columnDefinitions[6]
                }, DbSpace.DICOM_DEFAULT),
                new IndexDefinition("vnastudy6", new ColumnDefinition[]
                {
                    columnDefinitions[7]
                }, DbSpace.DICOM_DEFAULT),
                new IndexDefinition("vnastudy7", new ColumnDefinition[]
                {
                    columnDefinitions[1]
                }, DbSpace.DICOM_DEFAULT),
                new IndexDefinition("vnastudy8", new ColumnDefinition[]
                {
                    columnDefinitions[0],
                    columnDefinitions[11]
                }, DbSpace.DICOM_DEFAULT)
                {
                    // Uniqueness applies to the pair vnastudynum and vnarevnum. Rows that share
                    // vnastudynum but differ in vnarevnum are allowed, while a repeated pair
                    // breaks the index.
                    IsUnique = true
                }
            };

            // The table is placed in DbSpace.DICOM_DEFAULT, the same space given to each of its
            // indexes.
            return new TableDefinition("vnastudy", columnDefinitions, indexDefinitions, DbSpace.DICOM_DEFAULT, typeof(vnastudy), "dranerel");
        }
        #endregion
    }
}
