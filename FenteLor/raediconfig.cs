/*
 * Maps the two-column raediconfig table, a sequence number and one integer setting, to an object.
 * It follows the same pattern as the other mapped tables: a static schema from initTableDef, typed
 * handles in Columns, field bindings in InitializeColumns, and setters that route through
 * setFieldIfDifferent. The schema declares no index and no primary column, and SetMaxnumKey is
 * empty, so seqnum keeps whatever value the caller assigns.
 */
namespace FenteLor
{
    using Meldanix.Data;
    using FenteLor.Common;
    using System;

    [global::System.Serializable]
    public sealed class raediconfig : Meldanix.Data.DataObject
    {
        public static class Columns
        {
            /// <summary>
            /// Primary key constrained to unique value of 1.  Allows for singleton style edit.
            /// </summary>
            public static readonly Meldanix.Data.IntegerColumn SEQNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("seqnum", _tableDef);
            /// <summary>
            /// The Patient Billing Column Setting
            /// </summary>
            public static readonly Meldanix.Data.IntegerColumn RAPATIENTBILLCOL = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("rapatientbillcol", _tableDef);
            /// <summary>
            /// All Columns for raediconfig table
            /// </summary>
            public static readonly Meldanix.Data.AllColumns All = Meldanix.Data.DatabaseColumn.Create(
                                                                         SEQNUM, 
                                                                         RAPATIENTBILLCOL);
        }
        public static class ColumnNames
        {
            public const string SEQNUM = "seqnum";
            public const string RAPATIENTBILLCOL = "rapatientbillcol";
        }

        [NonSerialized]
        private static Meldanix.Data.TableDefinition _tableDef = initTableDef();
        internal static Meldanix.Data.TableDefinition initTableDef() {
            Meldanix.Data.ColumnDefinition[] cols = new Meldanix.Data.ColumnDefinition[] {
                new Meldanix.Data.ColumnDefinition("seqnum", Meldanix.Data.DataType.Integer)
                {
                    Property = "_seqnum",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new Meldanix.Data.ColumnDefinition("rapatientbillcol", Meldanix.Data.DataType.Integer)
                {
                    Property = "_rapatientbillcol",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                }};
            // When the table has no indexes, an empty array is passed rather than null.
            Meldanix.Data.IndexDefinition[] idxs = new Meldanix.Data.IndexDefinition[] {
            };
            // Uses the same table-name text that TableName derives from the class name. The last
            // string argument is identical across all of these tables.
            return new Meldanix.Data.TableDefinition("raediconfig", cols, idxs, Meldanix.Data.DbSpace.DATA, typeof(raediconfig), "dranerel");
        }
        protected internal override TableDefinition GetTableDefinition() {
            return _tableDef;
        }

        /// <summary>
        /// Primary key constrained to unique value of 1.  Allows for singleton style edit.
        /// </summary>
        public long seqnum {
            get {
                return _seqnum;
            }
            set {
                // A new object holds 0 here. The class assigns no value itself, so any fixed value
                // such as the 1 in the summary has to come from the caller.
                setFieldIfDifferent(ref _seqnum, value, "seqnum");
            }
        }

        /// <summary>
        /// The Patient Billing Column Setting
        /// </summary>
        public long rapatientbillcol {
            get {
                return _rapatientbillcol;
            }
            set {
                setFieldIfDifferent(ref _rapatientbillcol, value, "rapatientbillcol");
            }
        }
        private long _seqnum;
        /// <summary>
        /// Both fields are longs that start at 0. The table has no string column, so the shared
        /// default string is not used here.
        /// </summary>
        private long _rapatientbillcol;

        private static string _tableName;
        public static string TableName { 
            get {
                // Computed once, on first read, from typeof(raediconfig).Name. A race between
                // threads only recomputes the same string.
                if (_tableName == null)
                    _tableName = typeof(raediconfig).Name;
                return _tableName; 
            }
        }
         
        protected override void InitializeColumns(DatabaseColumnBuilder builder) {
            // Binds the two fields in the same order as Columns.All, each by reference to this
            // instance's field.
            builder.SetMapAction(objectMapper =>
            {
                objectMapper.MapColumn(ref _seqnum, Columns.SEQNUM);
                objectMapper.MapColumn(ref _rapatientbillcol, Columns.RAPATIENTBILLCOL);
            });
        }

        /// <summary>
        /// Empty: no column is primary and none has a nonzero MaxNumKey, so there is no counter to
        /// draw a key from.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName) {
        }
        /// <summary>
        /// Fixed false, the same as in the other tables of this set.
        /// </summary>
        public override bool UseNonStandardKeyGeneration {
            get {
                return false;
            }
        }
    }
}
