/*
 * Maps one row of the obgexamtypes table, with examtypenum as its primary key, onto an object with
 * five backing fields, using the same arrangement of static definition, column handles, name
 * constants and setFieldIfDifferent properties as obgexamobonly. It differs in key handling:
 * SetMaxnumKey fills a zero examtypenum from a legacy key source. Its table and unique key index
 * are also placed in DbSpace.DefaultSegment instead of DranerelKeys.
 */
using Meldanix.Data;
using FenteLor.Common;
using System;

namespace FenteLor
{
    [Serializable()]
    public sealed class obgexamtypes : Meldanix.Data.DataObject
    {
        /// <summary>
        /// Built once by initTableDef in the static initializer and shared by every instance and by
        /// the Columns handles.
        /// </summary>
        [NonSerialized()]
        private static TableDefinition _tableDef = initTableDef();
        private long _examtypenum;
        /// <summary>
        /// reportheader and description start at Default.ONBASE_DEFAULT_STRING. initTableDef gives
        /// them lengths of 50 and 255.
        /// </summary>
        private string _reportheader = Default.ONBASE_DEFAULT_STRING;
        private long _flags;
        private string _description = Default.ONBASE_DEFAULT_STRING;
        /// <summary>
        /// Held as a long to match its Integer column. Nothing in this class limits it to 0 or 1.
        /// </summary>
        private long _isobexamtype;
        private static string _tableName;
        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        public static class Columns
        {
            public static readonly IntegerColumn EXAMTYPENUM = DatabaseColumn.Create<IntegerColumn>("examtypenum", _tableDef);

            public static readonly CharColumn REPORTHEADER = DatabaseColumn.Create<CharColumn>("reportheader", _tableDef);

            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);

            public static readonly CharColumn DESCRIPTION = DatabaseColumn.Create<CharColumn>("description", _tableDef);

            public static readonly IntegerColumn ISOBEXAMTYPE = DatabaseColumn.Create<IntegerColumn>("isobexamtype", _tableDef);

            /// <summary>
            /// All five handles, in the same order as the column array in initTableDef.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[]
            {
                EXAMTYPENUM,
                REPORTHEADER,
                FLAGS,
                DESCRIPTION,
                ISOBEXAMTYPE
            });
        }

        public static class ColumnNames
        {
            public const string EXAMTYPENUM = "examtypenum";

            public const string REPORTHEADER = "reportheader";

            public const string FLAGS = "flags";

            public const string DESCRIPTION = "description";

            public const string ISOBEXAMTYPE = "isobexamtype";
        }

        public long examtypenum
        {
            get
            {
                return this._examtypenum;
            }
            set
            {
                this.setFieldIfDifferent(ref this._examtypenum, value, "examtypenum");
            }
        }

        public string reportheader
        {
            get
            {
                return this._reportheader;
            }
            set
            {
                this.setFieldIfDifferent(ref this._reportheader, value, "reportheader");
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
                this.setFieldIfDifferent(ref this._flags, value, "flags");
            }
        }

        public string description
        {
            get
            {
                return this._description;
            }
            set
            {
                this.setFieldIfDifferent(ref this._description, value, "description");
            }
        }

        public long isobexamtype
        {
            get
            {
                return this._isobexamtype;
            }
            set
            {
                this.setFieldIfDifferent(ref this._isobexamtype, value, "isobexamtype");
            }
        }

        /// <summary>
        /// Lazily caches the class name, which equals the "obgexamtypes" table name. Concurrent
        /// first reads store the same string.
        /// </summary>
        public static string TableName
        {
            get
            {
                if (obgexamtypes._tableName == null)
                {
                    obgexamtypes._tableName = typeof(obgexamtypes).Name;
                }
                return obgexamtypes._tableName;
            }
        }

        /// <summary>
        /// Binds each field by reference to its column. Values moved through this delegate bypass
        /// setFieldIfDifferent.
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            builder.SetMapAction(delegate (IDataObjectMapper objectMapper)
            {
                objectMapper.MapColumn(ref this._examtypenum, Columns.EXAMTYPENUM);
                objectMapper.MapColumn(ref this._reportheader, Columns.REPORTHEADER);
                objectMapper.MapColumn(ref this._flags, Columns.FLAGS);
                objectMapper.MapColumn(ref this._description, Columns.DESCRIPTION);
                objectMapper.MapColumn(ref this._isobexamtype, Columns.ISOBEXAMTYPE);
            });
        }

        /// <summary>
        /// Assigns a key only while examtypenum is still 0. A nonzero key is left untouched, so
        /// calling this again after a key exists draws nothing.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
            // Example: a new object with examtypenum 0 receives the generated key, while one
            // already holding 57 keeps 57.
            if (this.examtypenum == 0L)
            {
                // The key comes from the legacy key source for ExamTypeNum in the given data
                // source. Calling this once per new row avoids drawing extra keys.
                // Assigned through the property so the base class sees the new key field.
                this.examtypenum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.ExamTypeNum);
            }
        }

        public override bool UseNonStandardKeyGeneration
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// examtypenum is the only primary column and the only one given a nonzero MaxNumKey, 1119.
        /// The unique index obgexamtypes1 covers it alone, and both the index and the table are
        /// placed in DbSpace.DefaultSegment.
        /// </summary>
        internal static TableDefinition initTableDef()
        {
            ColumnDefinition columnDefinition = new ColumnDefinition("examtypenum", DataType.Integer);
            columnDefinition.Property = "_examtypenum";
            columnDefinition.IsPrimary = true;
            columnDefinition.IsIdentity = false;
            columnDefinition.MaxNumKey = unchecked(1119);
            // reportheader is limited to 50 characters, and description below to 255.
            ColumnDefinition columnDefinition2 = new ColumnDefinition("reportheader", DataType.CharVar, 50L);
            columnDefinition2.Property = "_reportheader";
            columnDefinition2.IsPrimary = false;
            columnDefinition2.IsIdentity = false;
            columnDefinition2.MaxNumKey = unchecked(0);
            ColumnDefinition columnDefinition3 = new ColumnDefinition("flags", DataType.Integer);
            columnDefinition3.Property = "_flags";
            columnDefinition3.IsPrimary = false;
            columnDefinition3.IsIdentity = false;
            columnDefinition3.MaxNumKey = unchecked(0);
            ColumnDefinition columnDefinition4 = new ColumnDefinition("description", DataType.CharVar, 255L);
            columnDefinition4.Property = "_description";
            columnDefinition4.IsPrimary = false;
            columnDefinition4.IsIdentity = false;
            columnDefinition4.MaxNumKey = unchecked(0);
            ColumnDefinition columnDefinition5 = new ColumnDefinition("isobexamtype", DataType.Integer);
            columnDefinition5.Property = "_isobexamtype";
            columnDefinition5.IsPrimary = false;
            columnDefinition5.IsIdentity = false;
            columnDefinition5.MaxNumKey = unchecked(0);
            IndexDefinition[] indices = new IndexDefinition[]
            {
                new IndexDefinition("obgexamtypes1", new ColumnDefinition[]
                {
                    columnDefinition
                }, DbSpace.DefaultSegment)
                {
                    IsUnique = true
                }
            };
            // This column order matches Columns.All and the map delegate. The final "dranerel"
            // argument matches the other two tables in this document.
            return new TableDefinition("obgexamtypes", new ColumnDefinition[]
            {
                columnDefinition,
                columnDefinition2,
                columnDefinition3,
                columnDefinition4,
                columnDefinition5
            }, indices, DbSpace.DefaultSegment, typeof(obgexamtypes), "dranerel");
        }

        /// <summary>
        /// Only chains to the base constructor. The field initializers have already set both
        /// strings to the Default value.
        /// </summary>
        public obgexamtypes() : base()
        {
        }

    }
}
