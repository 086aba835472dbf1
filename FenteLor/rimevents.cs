/*
 * Describes one row of the rimevents table and lets the data layer read and write it, holding
 * twelve columns: eleven integer columns and two fixed-width text columns for name and
 * description. initTableDef builds the table's column and index definitions once, when the type is
 * initialized. The Columns typed handles, GetTableDefinition and the InitializeColumns field
 * mapping all share that single static definition. Property setters route each change through
 * setFieldIfDifferent. Before a new row is stored, SetMaxnumKey fills an empty eventtypenum with a
 * generated key, so a caller-supplied non-zero key survives untouched.
 */
using System;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;
using Meldanix.Data;
using FenteLor.Common;

namespace FenteLor
{
    /// <summary>
    /// Only instance fields take part in serialization; the static table definition and cached
    /// table name belong to the type, not to a serialized row.
    /// </summary>
    [Serializable()]
    public sealed class rimevents : Meldanix.Data.DataObject
    {
        /// <summary>
        /// Compile-time constants, so initTableDef and Columns can both use them without triggering
        /// any type initialization; each value is the column name stored in the table definition.
        /// </summary>
        public static class ColumnNames
        {
            public const string EVENTTYPENUM = "eventtypenum";
            public const string EVENTSETNUM = "eventsetnum";
            public const string EVENTTYPENAME = "eventtypename";
            public const string EVENTTYPEDESC = "eventtypedesc";
            public const string DESTSTATUS = "deststatus";
            public const string DELAYINTERVAL = "delayinterval";
            public const string DELAYUNITS = "delayunits";
            public const string FLAGS = "flags";
            public const string DESTRUCTIONFLAGS = "destructionflags";
            public const string EVENTINTERVAL = "eventinterval";
            public const string EVENTUNITS = "eventunits";
            public const string EVENTSYSINTERVAL = "eventsysinterval";
        }

        /// <summary>
        /// Each handle is created from the outer class's _tableDef, so touching Columns first
        /// forces rimevents' static setup to run. initTableDef must therefore keep using
        /// ColumnNames, never Columns: otherwise Columns would be initialized while _tableDef is
        /// still null.
        /// </summary>
        public static class Columns
        {
            /// <summary>
            /// Column kinds here must agree with initTableDef: IntegerColumn for INTEGER columns,
            /// CharColumn for CHAR columns.
            /// </summary>
            public static readonly Meldanix.Data.IntegerColumn EVENTTYPENUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>(ColumnNames.EVENTTYPENUM, _tableDef);
            public static readonly Meldanix.Data.IntegerColumn EVENTSETNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>(ColumnNames.EVENTSETNUM, _tableDef);
            public static readonly Meldanix.Data.CharColumn EVENTTYPENAME = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>(ColumnNames.EVENTTYPENAME, _tableDef);
            public static readonly Meldanix.Data.CharColumn EVENTTYPEDESC = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>(ColumnNames.EVENTTYPEDESC, _tableDef);
            public static readonly Meldanix.Data.IntegerColumn DESTSTATUS = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>(ColumnNames.DESTSTATUS, _tableDef);
            public static readonly Meldanix.Data.IntegerColumn DELAYINTERVAL = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>(ColumnNames.DELAYINTERVAL, _tableDef);
            public static readonly Meldanix.Data.IntegerColumn DELAYUNITS = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>(ColumnNames.DELAYUNITS, _tableDef);
            public static readonly Meldanix.Data.IntegerColumn FLAGS = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>(ColumnNames.FLAGS, _tableDef);
            public static readonly Meldanix.Data.IntegerColumn DESTRUCTIONFLAGS = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>(ColumnNames.DESTRUCTIONFLAGS, _tableDef);
            public static readonly Meldanix.Data.IntegerColumn EVENTINTERVAL = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>(ColumnNames.EVENTINTERVAL, _tableDef);
            public static readonly Meldanix.Data.IntegerColumn EVENTUNITS = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>(ColumnNames.EVENTUNITS, _tableDef);
            public static readonly Meldanix.Data.IntegerColumn EVENTSYSINTERVAL = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>(ColumnNames.EVENTSYSINTERVAL, _tableDef);
             /// <summary>
             /// Lists all twelve handles in the same order as the cols array in initTableDef.
             /// </summary>
             public static readonly Meldanix.Data.AllColumns All = Meldanix.Data.DatabaseColumn.Create(
                 EVENTTYPENUM,
                 EVENTSETNUM,
                 EVENTTYPENAME,
                 EVENTTYPEDESC,
                 DESTSTATUS,
                 DELAYINTERVAL,
                 DELAYUNITS,
                 FLAGS,
                 DESTRUCTIONFLAGS,
                 EVENTINTERVAL,
                 EVENTUNITS,
                 EVENTSYSINTERVAL
            );
        }

        /// <summary>
        /// Every instance returns the same static definition, built once by initTableDef at type
        /// initialization.
        /// </summary>
        protected internal override Meldanix.Data.TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        /// <summary>
        /// Long fields start at 0. For _eventtypenum, 0 is the marker SetMaxnumKey reads as 'no key
        /// assigned yet'.
        /// </summary>
        private long _eventtypenum;
        private long _eventsetnum;
        /// <summary>
        /// Text fields start from the shared default string rather than null, so a freshly
        /// constructed row already has a value in each text column.
        /// </summary>
        private string _eventtypename = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        private string _eventtypedesc = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        private long _deststatus;
        private long _delayinterval;
        private long _delayunits;
        private long _flags;
        private long _destructionflags;
        private long _eventinterval;
        private long _eventunits;
        private long _eventsysinterval;
        /// <summary>
        /// Filled lazily by TableName; null only until its first read.
        /// </summary>
        private static string _tableName;

        public long eventtypenum
        {
            get { return _eventtypenum; }
            // The setter does not assign the field directly; it passes the field by reference,
            // together with the property's name, to setFieldIfDifferent.
            set { setFieldIfDifferent<long>(ref _eventtypenum, value, nameof(rimevents.eventtypenum)); }
        }

        public long eventsetnum
        {
            get { return _eventsetnum; }
            set { setFieldIfDifferent<long>(ref _eventsetnum, value, nameof(rimevents.eventsetnum)); }
        }

        public string eventtypename
        {
            get { return _eventtypename; }
            // Writes go through the same helper as the numeric setters; the definition caps this
            // column at 100 characters.
            set { setFieldIfDifferent<string>(ref _eventtypename, value, nameof(rimevents.eventtypename)); }
        }

        public string eventtypedesc
        {
            get { return _eventtypedesc; }
            // The definition sets this column's width at 255 characters.
            set { setFieldIfDifferent<string>(ref _eventtypedesc, value, nameof(rimevents.eventtypedesc)); }
        }

        public long deststatus
        {
            get { return _deststatus; }
            set { setFieldIfDifferent<long>(ref _deststatus, value, nameof(rimevents.deststatus)); }
        }

        public long delayinterval
        {
            get { return _delayinterval; }
            set { setFieldIfDifferent<long>(ref _delayinterval, value, nameof(rimevents.delayinterval)); }
        }

        public long delayunits
        {
            get { return _delayunits; }
            set { setFieldIfDifferent<long>(ref _delayunits, value, nameof(rimevents.delayunits)); }
        }

        public long flags
        {
            get { return _flags; }
            set { setFieldIfDifferent<long>(ref _flags, value, nameof(rimevents.flags)); }
        }

        public long destructionflags
        {
            get { return _destructionflags; }
            set { setFieldIfDifferent<long>(ref _destructionflags, value, nameof(rimevents.destructionflags)); }
        }

        public long eventinterval
        {
            get { return _eventinterval; }
            set { setFieldIfDifferent<long>(ref _eventinterval, value, nameof(rimevents.eventinterval)); }
        }

        public long eventunits
        {
            get { return _eventunits; }
            set { setFieldIfDifferent<long>(ref _eventunits, value, nameof(rimevents.eventunits)); }
        }

        public long eventsysinterval
        {
            get { return _eventsysinterval; }
            set { setFieldIfDifferent<long>(ref _eventsysinterval, value, nameof(rimevents.eventsysinterval)); }
        }

        /// <summary>
        /// Returns the class name, which is the same text as the table name passed to
        /// TableDefinition in initTableDef.
        /// </summary>
        public static string TableName
        {
            get
            {
                // Two threads that both see null compute and store the same string, so the cached
                // value does not depend on which one wins.
                if (_tableName == null)
                {
                    _tableName = typeof(rimevents).Name;
                }
                return _tableName;
            }
        }

        /// <summary>
        /// Pairs each backing field, by reference, with its typed column handle, so the mapper
        /// works on the fields themselves rather than on the property setters. Each field's type
        /// must match its handle: long with IntegerColumn, string with CharColumn. All twelve
        /// columns are mapped.
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            builder.SetMapAction(objectMapper =>
            {
                objectMapper.MapColumn(ref _eventtypenum, Columns.EVENTTYPENUM);
                objectMapper.MapColumn(ref _eventsetnum, Columns.EVENTSETNUM);
                objectMapper.MapColumn(ref _eventtypename, Columns.EVENTTYPENAME);
                objectMapper.MapColumn(ref _eventtypedesc, Columns.EVENTTYPEDESC);
                objectMapper.MapColumn(ref _deststatus, Columns.DESTSTATUS);
                objectMapper.MapColumn(ref _delayinterval, Columns.DELAYINTERVAL);
                objectMapper.MapColumn(ref _delayunits, Columns.DELAYUNITS);
                objectMapper.MapColumn(ref _flags, Columns.FLAGS);
                objectMapper.MapColumn(ref _destructionflags, Columns.DESTRUCTIONFLAGS);
                objectMapper.MapColumn(ref _eventinterval, Columns.EVENTINTERVAL);
                objectMapper.MapColumn(ref _eventunits, Columns.EVENTUNITS);
                objectMapper.MapColumn(ref _eventsysinterval, Columns.EVENTSYSINTERVAL);
            });
        }

        /// <summary>
        /// Only a zero key is replaced. With eventtypenum 0, a key is generated for dataSourceName
        /// under LegacyKeys.EventTypeNum and stored through the property setter. With eventtypenum
        /// 37, the method changes nothing. Calling it twice is harmless, because the first call
        /// leaves a non-zero key.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
            if (eventtypenum == 0)
            {
                eventtypenum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.EventTypeNum);
            }
        }

        /// <summary>
        /// Fixed at false for every instance of this table.
        /// </summary>
        public override bool UseNonStandardKeyGeneration
        {
            get { return false; }
        }

        /// <summary>
        /// Builds the definition in column order; index 0 is the primary key, which the unique
        /// index below refers to by position. Apart from this primary key, which carries a non-zero
        /// MaxNumKey, every column is neither primary nor identity and has MaxNumKey 0.
        /// </summary>
        internal static Meldanix.Data.TableDefinition initTableDef()
        {
            ColumnDefinition[] cols = new ColumnDefinition[] 
            {
                new ColumnDefinition(ColumnNames.EVENTTYPENUM, DataType.INTEGER)
                {
                    // Property names the private backing field as a plain string; nameof is not
                    // used, so renaming the field will not update this text.
                    Property = "_eventtypenum",
                    IsPrimary = true,
                    IsIdentity = false,
                    MaxNumKey = 216,
                },
                new ColumnDefinition(ColumnNames.EVENTSETNUM, DataType.INTEGER)
                {
                    Property = "_eventsetnum",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0,
                },
                new ColumnDefinition(ColumnNames.EVENTTYPENAME, DataType.CHAR, 100)
                {
                    Property = "_eventtypename",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0,
                },
                new ColumnDefinition(ColumnNames.EVENTTYPEDESC, DataType.CHAR, 255)
                {
                    Property = "_eventtypedesc",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0,
                },
                new ColumnDefinition(ColumnNames.DESTSTATUS, DataType.INTEGER)
                {
                    Property = "_deststatus",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0,
                },
                new ColumnDefinition(ColumnNames.DELAYINTERVAL, DataType.INTEGER)
                {
                    Property = "_delayinterval",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0,
                },
                new ColumnDefinition(ColumnNames.DELAYUNITS, DataType.INTEGER)
                {
                    Property = "_delayunits",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0,
                },
                new ColumnDefinition(ColumnNames.FLAGS, DataType.INTEGER)
                {
                    Property = "_flags",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0,
                },
                new ColumnDefinition(ColumnNames.DESTRUCTIONFLAGS, DataType.INTEGER)
                {
                    Property = "_destructionflags",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0,
                },
                new ColumnDefinition(ColumnNames.EVENTINTERVAL, DataType.INTEGER)
                {
                    Property = "_eventinterval",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0,
                },
                new ColumnDefinition(ColumnNames.EVENTUNITS, DataType.INTEGER)
                {
                    Property = "_eventunits",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0,
                },
                new ColumnDefinition(ColumnNames.EVENTSYSINTERVAL, DataType.INTEGER)
                {
                    Property = "_eventsysinterval",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0,
                },
                };

            // A single unique index, over cols[0] only. Reordering the cols array would silently
            // move the index to another column.
            IndexDefinition[] indexes = new IndexDefinition[]
            {
                new IndexDefinition("rimevents1", new ColumnDefinition[] { cols[0] }, DbSpace.INDEX) { IsUnique = true, },
                };

            // Table data goes to DbSpace.DATA while the index above goes to DbSpace.INDEX. The CLR
            // type is passed so the definition is tied back to this class.
            return new TableDefinition("rimevents", cols, indexes, DbSpace.DATA, typeof(FenteLor.rimevents), "dranerel");
        }
        /// <summary>
        /// Runs once during type initialization, before any Columns handle reads it.
        /// </summary>
        [NonSerialized()]
        private static TableDefinition _tableDef = initTableDef();

    }
}
