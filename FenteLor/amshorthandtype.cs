/*
 * Maps the amshorthandtype table onto a serializable DataObject whose rows pair a short value with
 * its replacement text, keyed by an integer number. A static TableDefinition marks that number as
 * the primary column and gives it a unique index. Nested Columns handles and InitializeColumns
 * bind the fields to the data layer. When a row still has key zero, SetMaxnumKey asks KeyGenerator
 * for a key under the AMShorthandTypNum legacy key.
 */
using System;
using Meldanix.Data;

namespace FenteLor 
{
    [Serializable()]
    public sealed class amshorthandtype : DataObject
    {
        /// <summary>
        /// Built by the static initializer on first use. The Columns handles read it, which makes
        /// it run first.
        /// </summary>
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();

        /// <summary>
        /// Primary key. A value of zero means no key has been assigned yet; see SetMaxnumKey.
        /// </summary>
        public long amshorthandtypnum 
        { 
            get
            {
                return _amshorthandtypnum;
            }
            set
            {
                setFieldIfDifferent(ref _amshorthandtypnum, value, "amshorthandtypnum");
            }
        }

        public string amshorthandvalue 
        { 
            get
            {
                return _amshorthandvalue;
            }
            set
            {
                // The column name string must match initTableDef, because the helper receives the
                // field by reference along with that name.
                setFieldIfDifferent(ref _amshorthandvalue, value, "amshorthandvalue");
            }
        }

        public string amshorthandreplace 
        { 
            get
            {
                return _amshorthandreplace;
            }
            set
            {
                setFieldIfDifferent(ref _amshorthandreplace, value, "amshorthandreplace");
            }
        }

        /// <summary>
        /// Lazily caches the class name, which equals the table name given to TableDefinition.
        /// </summary>
        public static string TableName
        {
            get
            {
                if (null == _tableName)
                {
                    _tableName = typeof(amshorthandtype).Name;
                }

                return _tableName;
            }
        }

        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // Binds the three private fields, declared at the end of the class, to their typed
            // handles.
            builder.SetMapAction(
                objectMapper =>
                {
                    objectMapper.MapColumn(ref _amshorthandtypnum, Columns.AMSHORTHANDTYPNUM);
                    objectMapper.MapColumn(ref _amshorthandvalue, Columns.AMSHORTHANDVALUE);
                    objectMapper.MapColumn(ref _amshorthandreplace, Columns.AMSHORTHANDREPLACE);
                }
            );
        }
        public override void SetMaxnumKey(string dataSourceName)
        {
            // Only a zero key is replaced, so a row that already has a key keeps it when this is
            // called again.
            if (amshorthandtypnum == 0L) 
                        {
                            // Assigns through the property rather than the field, so the new key
                            // goes through the same setter path as any other change.
                            amshorthandtypnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.AMShorthandTypNum);
                         }
        }

        public override bool UseNonStandardKeyGeneration
        {
            get
            {
                return false;
            }
        }

        internal static TableDefinition initTableDef()
        {
            var colsNchars = new ColumnDefinition[]
            {

                new ColumnDefinition("amshorthandtypnum", DataType.Integer)
                {
                    // The only primary column in the table and the only one with a nonzero
                    // MaxNumKey. The other columns are text, 10 and 255 long.
                    Property = nameof(_amshorthandtypnum),
                    IsPrimary = true,
                    IsIdentity = false,
                    MaxNumKey = 841
                },

                new ColumnDefinition("amshorthandvalue", DataType.Char, 10L)
                {
                    Property = nameof(_amshorthandvalue),
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },

                new ColumnDefinition("amshorthandreplace", DataType.Char, 255L)
                {
                    Property = nameof(_amshorthandreplace),
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
            };        var idxsNchars = new IndexDefinition[]
                    {
                        new IndexDefinition("amshorthandtype1", new ColumnDefinition[] { colsNchars[0] }, DbSpace.Default)
                        {
                            // Unique index on colsNints[0], the key column. Reordering the column
                            // array would move this index to another column.
                            IsUnique = true
                        },
                    };        var tableDef = new TableDefinition(
                            "amshorthandtype",
                            colsNchars,
                            idxsNchars,
                            DbSpace.Default,
                            typeof(amshorthandtype),
                            "dranerel");

            return tableDef;
        }

        /// <summary>
        /// Typed handles from _tableDef by name. The generic type must agree with each column's
        /// DataType.
        /// </summary>
        public static class Columns
        {
            public static readonly IntegerColumn AMSHORTHANDTYPNUM = DatabaseColumn.Create<IntegerColumn>("amshorthandtypnum", _tableDef);

            public static readonly CharColumn AMSHORTHANDVALUE = DatabaseColumn.Create<CharColumn>("amshorthandvalue", _tableDef);

            public static readonly CharColumn AMSHORTHANDREPLACE = DatabaseColumn.Create<CharColumn>("amshorthandreplace", _tableDef);

            public static readonly AllColumns All =
                DatabaseColumn.Create(
                    AMSHORTHANDTYPNUM,
                    AMSHORTHANDVALUE,
                    AMSHORTHANDREPLACE);
        }

        /// <summary>
        /// Constant copies of the column names, kept in step with the definition by hand.
        /// </summary>
        public static class ColumnNames
        {
            public const string AMSHORTHANDTYPNUM = "amshorthandtypnum";
            
            public const string AMSHORTHANDVALUE = "amshorthandvalue";
            
            public const string AMSHORTHANDREPLACE = "amshorthandreplace";
            
        }


        private long _amshorthandtypnum;

        /// <summary>
        /// Text fields start from the shared default string constant instead of null.
        /// </summary>
        private string _amshorthandvalue = Common.Default.ONBASE_DEFAULT_STRING;

        private string _amshorthandreplace = Common.Default.ONBASE_DEFAULT_STRING;

        /// <summary>
        /// Cache for TableName. Its initializer runs after _tableDef's, which does not read it.
        /// </summary>
        private static string _tableName = null;
        
        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }
    }
}
