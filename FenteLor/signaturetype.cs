/*
 * Maps rows of the signaturetype table, each holding a key, a name and a flags value, onto
 * objects. initTableDef builds the three-column layout once and gives it a single unique index on
 * the key. Columns, InitializeColumns and the properties all follow the same field-to-column
 * binding as the other mapped classes, and SetMaxnumKey generates signaturetypenum when it is
 * zero.
 */
using System;
using Meldanix.Data;

namespace FenteLor
{
    [Serializable]
    public sealed class signaturetype : DataObject
    {
        // Table Info //
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();

        /// <summary>
        /// Every instance returns the same statically built layout.
        /// </summary>
        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        // Column Info //
        public static class Columns
        {
            /// <summary>
            /// Creating these handles reads _tableDef, which runs the outer type's initialization
            /// first.
            /// </summary>
            public static readonly IntegerColumn SIGNATURETYPENUM =
                DatabaseColumn.Create<IntegerColumn>("signaturetypenum", _tableDef); 
            public static readonly CharColumn SIGTYPENAME =
                DatabaseColumn.Create<CharColumn>("sigtypename", _tableDef); 
            public static readonly IntegerColumn FLAGS =
                DatabaseColumn.Create<IntegerColumn>("flags", _tableDef); 
        
            public static readonly AllColumns All = DatabaseColumn.Create(SIGNATURETYPENUM, SIGTYPENAME, FLAGS);
        }

        /// <summary>
        /// Literal name copies, kept separately from Columns.
        /// </summary>
        public static class ColumnNames
        {
            public const string SIGNATURETYPENUM = "signaturetypenum";
            public const string SIGTYPENAME = "sigtypename";
            public const string FLAGS = "flags";
        }
        // Properties //

        private long _signaturetypenum;
        /// <summary>
        /// Primary key; 0 means unassigned.
        /// </summary>
        public long signaturetypenum
        { 
			get  { return _signaturetypenum; } 
			set  { setFieldIfDifferent<long>(ref _signaturetypenum, value, "signaturetypenum"); } 
		}

        /// <summary>
        /// Starts at the shared default string constant; the column is CHAR of length 255.
        /// </summary>
        private string _sigtypename = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        public string sigtypename
        { 
			get  { return _sigtypename; } 
			set  { setFieldIfDifferent<string>(ref _sigtypename, value, "sigtypename"); } 
		}

        private long _flags;
        public long flags
        { 
			get  { return _flags; } 
			set  { setFieldIfDifferent<long>(ref _flags, value, "flags"); } 
		}

        private static string _tableName;
        public static string TableName
        {
            get 
            {
                if (_tableName == null)
                {
                    _tableName = typeof(signaturetype).Name;
                }
                return _tableName;
            }
        }

        // Other Functions //

        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // Binds the three fields to their columns by reference, bypassing the setters.
            builder.SetMapAction((IDataObjectMapper objectMapper) =>
            {
                objectMapper.MapColumn(ref _signaturetypenum, Columns.SIGNATURETYPENUM); 
                objectMapper.MapColumn(ref _sigtypename, Columns.SIGTYPENAME); 
                objectMapper.MapColumn(ref _flags, Columns.FLAGS); 
            });
        }

        /// <summary>
        /// Leaves a nonzero signaturetypenum untouched and asks KeyGenerator for a key only when it
        /// is 0.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
            if (signaturetypenum == 0)
            {
                signaturetypenum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.SignatureTypeNum); 
            }
        }

        public override bool UseNonStandardKeyGeneration { get { return false; } }

        // Constructor //
        public signaturetype()
        {

        } // End of constructor

        internal static TableDefinition initTableDef()
        {
            // The index below refers to columns[0] by position, so signaturetypenum must stay
            // first in this array.
            ColumnDefinition[] columns =
            { 

                #region signaturetypenum Column
                new ColumnDefinition("signaturetypenum", DataType.INTEGER) 
                {
                    Property = "_signaturetypenum",
                    IsPrimary = true, 
                    IsIdentity = false,
                    MaxNumKey = 663,
                },
                #endregion

                #region sigtypename Column
                new ColumnDefinition("sigtypename", DataType.CHAR, 255) 
                {
                    Property = "_sigtypename",
                    IsPrimary = false, 
                    IsIdentity = false,
                    MaxNumKey = 0,
                },
                #endregion

                #region flags Column
                new ColumnDefinition("flags", DataType.INTEGER) 
                {
                    Property = "_flags",
                    IsPrimary = false, 
                    IsIdentity = false,
                    MaxNumKey = 0,
                },
                #endregion
            };

            // Only one index is defined, a unique one on signaturetypenum; lookups by sigtypename
            // have no index in this layout.
            IndexDefinition[] indices =
            {
                new IndexDefinition("signaturetype1", new ColumnDefinition[] { columns[0] }, DbSpace.DOCIMG) 
                {
                    IsUnique = true,
                },
            };

            // Places the table and its index in DbSpace.DOCIMG under the same name as the class.
            return new TableDefinition("signaturetype", columns, indices, DbSpace.DOCIMG, typeof(signaturetype), "dranerel");
        }
    }
}
