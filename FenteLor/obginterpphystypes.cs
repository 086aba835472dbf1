/*
 * Maps one row of the obginterpphystypes table, with four backing fields and interpphystypenum as
 * its primary key, using the same pattern of static definition, column handles, name constants and
 * setFieldIfDifferent properties as the other two tables. SetMaxnumKey draws a legacy key when
 * interpphystypenum is 0. Besides the unique key index, initTableDef declares a second, non-unique
 * index on flags followed by priority.
 */
using Meldanix.Data;
using FenteLor.Common;
using System;

namespace FenteLor
{
    [Serializable()]
    public sealed class obginterpphystypes : Meldanix.Data.DataObject
    {
        /// <summary>
        /// Built once by initTableDef and shared by every instance and by Columns.
        /// </summary>
        [NonSerialized()]
        private static TableDefinition _tableDef = initTableDef();
        private long _interpphystypenum;
        private long _priority;
        /// <summary>
        /// The only string column. It starts at Default.ONBASE_DEFAULT_STRING and is declared with
        /// a length of 255.
        /// </summary>
        private string _caption = Default.ONBASE_DEFAULT_STRING;
        private long _flags;
        private static string _tableName;
        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        public static class Columns
        {
            public static readonly IntegerColumn INTERPPHYSTYPENUM = DatabaseColumn.Create<IntegerColumn>("interpphystypenum", _tableDef);

            public static readonly IntegerColumn PRIORITY = DatabaseColumn.Create<IntegerColumn>("priority", _tableDef);

            public static readonly CharColumn CAPTION = DatabaseColumn.Create<CharColumn>("caption", _tableDef);

            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);

            /// <summary>
            /// Four handles, in table column order. This order differs from the second index, which
            /// lists flags before priority.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[]
            {
                INTERPPHYSTYPENUM,
                PRIORITY,
                CAPTION,
                FLAGS
            });
        }

        public static class ColumnNames
        {
            public const string INTERPPHYSTYPENUM = "interpphystypenum";

            public const string PRIORITY = "priority";

            public const string CAPTION = "caption";

            public const string FLAGS = "flags";
        }

        public long interpphystypenum
        {
            get
            {
                return this._interpphystypenum;
            }
            set
            {
                this.setFieldIfDifferent(ref this._interpphystypenum, value, "interpphystypenum");
            }
        }

        public long priority
        {
            get
            {
                return this._priority;
            }
            set
            {
                this.setFieldIfDifferent(ref this._priority, value, "priority");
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
                this.setFieldIfDifferent(ref this._caption, value, "caption");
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

        /// <summary>
        /// Lazily caches the class name, which equals the table name "obginterpphystypes".
        /// </summary>
        public static string TableName
        {
            get
            {
                if (obginterpphystypes._tableName == null)
                {
                    obginterpphystypes._tableName = typeof(obginterpphystypes).Name;
                }
                return obginterpphystypes._tableName;
            }
        }

        /// <summary>
        /// Binds each field by reference to its column, so values read through it do not pass
        /// through the property setters.
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            builder.SetMapAction(delegate (IDataObjectMapper objectMapper)
            {
                objectMapper.MapColumn(ref this._interpphystypenum, Columns.INTERPPHYSTYPENUM);
                objectMapper.MapColumn(ref this._priority, Columns.PRIORITY);
                objectMapper.MapColumn(ref this._caption, Columns.CAPTION);
                objectMapper.MapColumn(ref this._flags, Columns.FLAGS);
            });
        }

        /// <summary>
        /// Generates a key only when interpphystypenum is 0. For example, a new object with 0
        /// receives the next legacy key, while one holding 12 keeps 12 and draws nothing.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
            if (this.interpphystypenum == 0L)
            {
                // The key comes from the legacy key source for InterpretingPhysicianTypeNum in the
                // named data source.
                // Set through the property so the base class sees the generated key.
                this.interpphystypenum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.InterpretingPhysicianTypeNum);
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
        /// Only the primary column gets a nonzero MaxNumKey, 1118. Every column is non-identity,
        /// and all definitions go to DbSpace.DefaultSegment.
        /// </summary>
        internal static TableDefinition initTableDef()
        {
            ColumnDefinition columnDefinition = new ColumnDefinition("interpphystypenum", DataType.Integer);
            columnDefinition.Property = "_interpphystypenum";
            columnDefinition.IsPrimary = true;
            columnDefinition.IsIdentity = false;
            columnDefinition.MaxNumKey = unchecked(1118);
            ColumnDefinition columnDefinition2 = new ColumnDefinition("priority", DataType.Integer);
            columnDefinition2.Property = "_priority";
            columnDefinition2.IsPrimary = false;
            columnDefinition2.IsIdentity = false;
            columnDefinition2.MaxNumKey = unchecked(0);
            ColumnDefinition columnDefinition3 = new ColumnDefinition("caption", DataType.CharVar, 255L);
            columnDefinition3.Property = "_caption";
            columnDefinition3.IsPrimary = false;
            columnDefinition3.IsIdentity = false;
            columnDefinition3.MaxNumKey = unchecked(0);
            ColumnDefinition columnDefinition4 = new ColumnDefinition("flags", DataType.Integer);
            columnDefinition4.Property = "_flags";
            columnDefinition4.IsPrimary = false;
            columnDefinition4.IsIdentity = false;
            columnDefinition4.MaxNumKey = unchecked(0);
            // obginterpphystypes1 is unique on the key alone. obginterpphystypes2 is not marked
            // unique and lists flags, then priority, so duplicate pairs are allowed and its column
            // order is not the table's.
            IndexDefinition[] indices = new IndexDefinition[]
            {
                new IndexDefinition("obginterpphystypes1", new ColumnDefinition[]
                {
                    columnDefinition
                }, DbSpace.DefaultSegment)
                {
                    IsUnique = true
                },
                new IndexDefinition("obginterpphystypes2", new ColumnDefinition[]
                {
                    columnDefinition4,
                    columnDefinition2
                }, DbSpace.DefaultSegment)
            };
            // The column array fixes the table order: key, priority, caption, flags.
            return new TableDefinition("obginterpphystypes", new ColumnDefinition[]
            {
                columnDefinition,
                columnDefinition2,
                columnDefinition3,
                columnDefinition4
            }, indices, DbSpace.DefaultSegment, typeof(obginterpphystypes), "dranerel");
        }

        /// <summary>
        /// Only chains to the base constructor. caption already holds its Default value from the
        /// field initializer.
        /// </summary>
        public obginterpphystypes() : base()
        {
        }

    }
}
