/*
 * Maps rows of the obgsyscommenttypes table. Each row has a generated syscommenttypenum key, a
 * category, a sequence number, flags, two text fields of length 255 and a customcommenttype value.
 * Values live in backing fields written through setFieldIfDifferent. The static definition from
 * initTableDef is shared by all instances and by the Columns handles, and InitializeColumns binds
 * those handles to the fields. For a new row, SetMaxnumKey fills a zero key from a counter, and
 * the constructor starts both text fields at a shared default string instead of null.
 */
namespace FenteLor
{
    using System;
    using Meldanix.Data;
    
    
    [System.Serializable()]
    public sealed class obgsyscommenttypes : Meldanix.Data.DataObject
    {
        #region Private Fields

        /// <summary>
        /// The numeric fields start at 0; the two strings are the only fields the constructor sets.
        /// </summary>
        private long _syscommenttypenum;
        private long _obgsyscmntcategory;
        private long _seqnum;
        private long _flags;
        private string _description;
        private string _caption;
        private long _customcommenttype;

        #endregion
        #region Table Definition and Override GetTableDefinition

        /// <summary>
        /// Created once per type by initTableDef and returned to the base class for every instance.
        /// Columns builds its handles from this same object.
        /// </summary>
        [NonSerialized()]
        private static Meldanix.Data.TableDefinition _tableDef = initTableDef();

        protected internal override Meldanix.Data.TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        #endregion
        #region Public Properties

        /// <summary>
        /// Each setter hands its field by reference, with the column name, to setFieldIfDifferent.
        /// When a column changes, that name must be kept equal to the name in initTableDef.
        /// </summary>
        public long syscommenttypenum
        {
            get
            {
                return this._syscommenttypenum;
            }
            set
            {
                base.setFieldIfDifferent(ref this._syscommenttypenum, value, "syscommenttypenum");
            }
        }
        
        public long obgsyscmntcategory
        {
            get
            {
                return this._obgsyscmntcategory;
            }
            set
            {
                base.setFieldIfDifferent(ref this._obgsyscmntcategory, value, "obgsyscmntcategory");
            }
        }
        
        public long seqnum
        {
            get
            {
                return this._seqnum;
            }
            set
            {
                base.setFieldIfDifferent(ref this._seqnum, value, "seqnum");
            }
        }
        
        public long flags
        {
            get
            {
                return this._flags;
            }
            set
            {
                base.setFieldIfDifferent(ref this._flags, value, "flags");
            }
        }
        
        /// <summary>
        /// The text properties accept any string; the setter does not check the length of 255 given
        /// in initTableDef.
        /// </summary>
        public string description
        {
            get
            {
                return this._description;
            }
            set
            {
                base.setFieldIfDifferent(ref this._description, value, "description");
            }
        }
        
        public string caption
        {
            get
            {
                return this._caption;
            }
            set
            {
                base.setFieldIfDifferent(ref this._caption, value, "caption");
            }
        }
        
        public long customcommenttype
        {
            get
            {
                return this._customcommenttype;
            }
            set
            {
                base.setFieldIfDifferent(ref this._customcommenttype, value, "customcommenttype");
            }
        }

        #endregion
        #region TableName

        private static string _tableName;

        /// <summary>
        /// Filled from the class name on first read, which equals the table name
        /// "obgsyscommenttypes" given in initTableDef.
        /// </summary>
        public static string TableName
        {
            get
            {
                if (_tableName == null)
                {
                    _tableName = typeof(obgsyscommenttypes).Name;
                }
                return _tableName;
            }
        }

        #endregion

        #region InitializeColumns and internal initTableDef

        /// <summary>
        /// Registers the mapping but does not run it. Each call pairs a field, passed by reference,
        /// with its typed column, covering all seven columns in table order. The captured this
        /// means the action works on this object.
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            builder.SetMapAction( (IDataObjectMapper objectMapper) =>
            {
                objectMapper.MapColumn(ref _syscommenttypenum, obgsyscommenttypes.Columns.SYSCOMMENTTYPENUM);
                objectMapper.MapColumn(ref _obgsyscmntcategory, obgsyscommenttypes.Columns.OBGSYSCMNTCATEGORY);
                objectMapper.MapColumn(ref _seqnum, obgsyscommenttypes.Columns.SEQNUM);
                objectMapper.MapColumn(ref _flags, obgsyscommenttypes.Columns.FLAGS);
                objectMapper.MapColumn(ref _description, obgsyscommenttypes.Columns.DESCRIPTION);
                objectMapper.MapColumn(ref _caption, obgsyscommenttypes.Columns.CAPTION);
                objectMapper.MapColumn(ref _customcommenttype, obgsyscommenttypes.Columns.CUSTOMCOMMENTTYPE);
            });
        }

        /// <summary>
        /// Example: a new comment type with syscommenttypenum 0 receives the next counter value.
        /// Once the key is set, further calls keep it, and a non-zero key assigned by a caller is
        /// never replaced.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
            if ((syscommenttypenum == 0))
            {
                // Takes the next value from the SystemCommentTypeNum legacy counter for this data
                // source. Each call can use up a number.
                // Goes through the property so the new key is recorded as a changed value.
                this.syscommenttypenum = KeyGenerator.GenerateLegacyKey(dataSourceName, FenteLor.LegacyKeys.SystemCommentTypeNum);
            }
        }

        /// <summary>
        /// Fixed at false for every instance.
        /// </summary>
        public override bool UseNonStandardKeyGeneration
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Seven columns: five INTEGER and two CHARACTER of length 255. Only syscommenttypenum is
        /// primary and carries a non-zero MaxNumKey.
        /// </summary>
        internal static Meldanix.Data.TableDefinition initTableDef()
        {
            ColumnDefinition syscommenttypenum_column = new ColumnDefinition("syscommenttypenum", (Meldanix.Data.DataType.INTEGER))
            {
                Property = "_syscommenttypenum",
                IsPrimary = true,
                IsIdentity = false,
                MaxNumKey = 1120,
            };

            ColumnDefinition obgsyscmntcategory_column = new ColumnDefinition("obgsyscmntcategory", (Meldanix.Data.DataType.INTEGER))
            {
                Property = "_obgsyscmntcategory",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0,
            };

            ColumnDefinition seqnum_column = new ColumnDefinition("seqnum", (Meldanix.Data.DataType.INTEGER))
            {
                Property = "_seqnum",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0,
            };

            ColumnDefinition flags_column = new ColumnDefinition("flags", (Meldanix.Data.DataType.INTEGER))
            {
                Property = "_flags",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0,
            };

            ColumnDefinition description_column = new ColumnDefinition("description", (Meldanix.Data.DataType.CHARACTER), 255)
            {
                Property = "_description",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0,
            };

            ColumnDefinition caption_column = new ColumnDefinition("caption", (Meldanix.Data.DataType.CHARACTER), 255)
            {
                Property = "_caption",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0,
            };

            ColumnDefinition customcommenttype_column = new ColumnDefinition("customcommenttype", (Meldanix.Data.DataType.INTEGER))
            {
                Property = "_customcommenttype",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0,
            };

            #region IndexDefinition

            // Declared unique on the key column, so each syscommenttypenum may appear once.
            IndexDefinition obgsyscommenttypes1_idx = new IndexDefinition("obgsyscommenttypes1", new ColumnDefinition[] {
                 syscommenttypenum_column}, ((Meldanix.Data.DbSpace.TYPE_NORM)))
            {
                IsUnique = true
            };
            // A non-unique composite index in the order flags, obgsyscmntcategory, seqnum. The
            // array order sets the column order of the index, so reordering it defines a different
            // index.
            IndexDefinition obgsyscommenttypes2_idx = new IndexDefinition("obgsyscommenttypes2", new ColumnDefinition[] {
                 flags_column,
                 obgsyscmntcategory_column,
                 seqnum_column}, ((Meldanix.Data.DbSpace.TYPE_NORM)));
            #endregion
            return new TableDefinition("obgsyscommenttypes", new ColumnDefinition[] {
                    syscommenttypenum_column,
                    obgsyscmntcategory_column,
                    seqnum_column,
                    flags_column,
                    description_column,
                    caption_column,
                    customcommenttype_column}, new IndexDefinition[] {
                    obgsyscommenttypes1_idx,
                    obgsyscommenttypes2_idx}, ((Meldanix.Data.DbSpace.TYPE_NORM)), typeof(obgsyscommenttypes), "dranerel");
        }

        #endregion
        #region Constructors

        public obgsyscommenttypes()
        {

            // Both text fields start at the shared default string, so a fresh object does not hold
            // null in them unless a caller assigns null.
            _description = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
            _caption = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        }

        #endregion

        #region Columns and ColumnNames

        /// <summary>
        /// Typed handles, each looked up by column name in _tableDef. description and caption use
        /// CharColumn, to match their CHARACTER type.
        /// </summary>
        public static class Columns
        {
            public static readonly IntegerColumn SYSCOMMENTTYPENUM = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("syscommenttypenum", _tableDef);
            public static readonly IntegerColumn OBGSYSCMNTCATEGORY = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("obgsyscmntcategory", _tableDef);
            public static readonly IntegerColumn SEQNUM = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("seqnum", _tableDef);
            public static readonly IntegerColumn FLAGS = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
            public static readonly CharColumn DESCRIPTION = Meldanix.Data.DatabaseColumn.Create<CharColumn>("description", _tableDef);
            public static readonly CharColumn CAPTION = Meldanix.Data.DatabaseColumn.Create<CharColumn>("caption", _tableDef);
            public static readonly IntegerColumn CUSTOMCOMMENTTYPE = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("customcommenttype", _tableDef);

            /// <summary>
            /// Lists all seven handles in table order. It must come after them, because static
            /// readonly fields initialize in declaration order and any handle declared later would
            /// be null here.
            /// </summary>
            public static readonly Meldanix.Data.AllColumns All = Meldanix.Data.DatabaseColumn.Create(new Meldanix.Data.DatabaseColumn[] {
                    Columns.SYSCOMMENTTYPENUM,
                    Columns.OBGSYSCMNTCATEGORY,
                    Columns.SEQNUM,
                    Columns.FLAGS,
                    Columns.DESCRIPTION,
                    Columns.CAPTION,
                    Columns.CUSTOMCOMMENTTYPE});
        }

        /// <summary>
        /// String constants with the same column names, for code that needs plain text.
        /// </summary>
        public static class ColumnNames
        {
            public const string SYSCOMMENTTYPENUM = "syscommenttypenum";
            public const string OBGSYSCMNTCATEGORY = "obgsyscmntcategory";
            public const string SEQNUM = "seqnum";
            public const string FLAGS = "flags";
            public const string DESCRIPTION = "description";
            public const string CAPTION = "caption";
            public const string CUSTOMCOMMENTTYPE = "customcommenttype";
        }
        #endregion
    }
}
