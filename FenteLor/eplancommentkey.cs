/*
 * Maps a row of the eplancommentkey table onto three long columns, following the same pattern as
 * eplancomment. Properties write through setFieldIfDifferent, InitializeColumns binds each field
 * to its Columns entry, and initTableDef supplies the static definition that GetTableDefinition
 * returns. No column is primary and none has a nonzero MaxNumKey, so SetMaxnumKey has nothing to
 * generate and is empty. The only index covers project and then department, and it is not unique.
 */
using System;
using Meldanix.Data;

#nullable disable

namespace FenteLor {
    #region class eplancommentkey

    [Serializable]
    public sealed class eplancommentkey : DataObject {

        #region Instance Fields
        private long _epdepartmentnum;
        private long _epprojectnum;
        /// <summary>
        /// Not part of the index; only the project and department columns are indexed.
        /// </summary>
        private long _epkeyvalue;
        private static string _tableName;
        #endregion

        protected internal override TableDefinition GetTableDefinition() => _tableDef;

        public long epdepartmentnum
        {
            get
            {
                return _epdepartmentnum;
            }
            set
            {
                setFieldIfDifferent(ref _epdepartmentnum, value, ColumnNames.EPDEPARTMENTNUM);
            }
        }

        public long epprojectnum
        {
            get
            {
                return _epprojectnum;
            }
            set
            {
                setFieldIfDifferent(ref _epprojectnum, value, ColumnNames.EPPROJECTNUM);
            }
        }

        public long epkeyvalue
        {
            get
            {
                return _epkeyvalue;
            }
            set
            {
                setFieldIfDifferent(ref _epkeyvalue, value, ColumnNames.EPKEYVALUE);
            }
        }

        /// <summary>
        /// As in eplancomment, these entries read _tableDef, which the outer type's static
        /// initializer sets before they are built. initTableDef must not use them.
        /// </summary>
        public static class Columns {
            public readonly static IntegerColumn EPDEPARTMENTNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.EPDEPARTMENTNUM, _tableDef);
            public readonly static IntegerColumn EPPROJECTNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.EPPROJECTNUM, _tableDef);
            public readonly static IntegerColumn EPKEYVALUE = DatabaseColumn.Create<IntegerColumn>(ColumnNames.EPKEYVALUE, _tableDef);

            public readonly static AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { EPDEPARTMENTNUM, EPPROJECTNUM, EPKEYVALUE });
        }

        public static class ColumnNames {
            public const string EPDEPARTMENTNUM = "epdepartmentnum";
            public const string EPPROJECTNUM = "epprojectnum";
            public const string EPKEYVALUE = "epkeyvalue";
        }

        /// <summary>
        /// Returns "eplancommentkey", the class name, cached after the first read.
        /// </summary>
        public static string TableName
        {
            get
            {
                if (_tableName == null)
                {
                    _tableName = typeof(eplancommentkey).Name;
                }
                return _tableName;
            }
        }

        #region Constructor
        /// <summary> Do not call, frameWork use only</summary>
        protected override void InitializeColumns( DatabaseColumnBuilder builder ) {
           
            // Binds the three fields in the same order as initTableDef and Columns.All.
            builder.SetMapAction(delegate ( IDataObjectMapper objectMapper ) {
                objectMapper.MapColumn(ref _epdepartmentnum, Columns.EPDEPARTMENTNUM);
                objectMapper.MapColumn(ref _epprojectnum, Columns.EPPROJECTNUM);
                objectMapper.MapColumn(ref _epkeyvalue, Columns.EPKEYVALUE);
            });
        }

        /// <summary>Generate the 'Next' number for any MAXNUM columns.</summary>
        /// <param name="dataSourceName">Database connection name</param>
        public override void SetMaxnumKey(string dataSourceName) {
        }
        public override bool UseNonStandardKeyGeneration => false;
        #endregion

        [NonSerialized]
        static TableDefinition _tableDef = initTableDef(); 

        #region TableDef
        internal static TableDefinition initTableDef() {
            var columns = new ColumnDefinition[] {
                new ColumnDefinition( @"epdepartmentnum", DataType.Integer ) {
                    // Every column here has IsPrimary false and MaxNumKey 0, which is why
                    // SetMaxnumKey above does nothing and leaves all values, zeros included, as
                    // the caller set them.
                    Property = @"_epdepartmentnum",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new ColumnDefinition( @"epprojectnum", DataType.Integer ) {
                    Property = @"_epprojectnum",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new ColumnDefinition( @"epkeyvalue", DataType.Integer ) {
                    Property = @"_epkeyvalue",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                } };

            // The single index lists epprojectnum (position 1) before epdepartmentnum (position
            // 0). Because it is not marked unique, several rows may share the same project and
            // department pair.
            var indexes = new IndexDefinition[] {
                new IndexDefinition(@"eplancommentkey1", new ColumnDefinition[] { columns[1], columns[0] }, DbSpace.DataDictionary ) };

            return new TableDefinition( @"eplancommentkey", columns, indexes, DbSpace.DataDictionary, typeof(eplancommentkey), @"dranerel" );
        }

        #endregion
    }
    #endregion
}
