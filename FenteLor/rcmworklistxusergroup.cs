/*
 * Maps a two-column link record that pairs a user group number with a worklist number onto a
 * database table through the DataObject base. A static table definition, built once by
 * initTableDef, feeds the Columns objects, GetTableDefinition and the field mapping set in
 * InitializeColumns. The column names, field names and array order must therefore stay in step
 * across all of them.
 */
using System;
using Meldanix.Data;

namespace FenteLor
{
    [Serializable]
    public sealed class rcmworklistxusergroup : DataObject
    {
        [NonSerialized]
        static private TableDefinition _tableDef = initTableDef();

        private Int64 _usergroupnum;
        private Int64 _rcmworklistnum;

        #region OnBase Data Layer Section

        public static class Columns
        {
            public static readonly IntegerColumn USERGROUPNUM = DatabaseColumn.Create<IntegerColumn>("usergroupnum", _tableDef);
            public static readonly IntegerColumn RCMWORKLISTNUM = DatabaseColumn.Create<IntegerColumn>("rcmworklistnum", _tableDef);

            /// <summary>
            /// Groups both columns in the same order as the definition array.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { USERGROUPNUM, RCMWORKLISTNUM });
        }

        public static class ColumnNames
        {
            /// <summary>
            /// These strings repeat the names used in Columns and initTableDef, so a rename has to
            /// change all of them.
            /// </summary>
            public const string USERGROUPNUM = "usergroupnum";
            public const string RCMWORKLISTNUM = "rcmworklistnum";
        }


        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }
 
        public Int64 usergroupnum
        {
            get
            {
                return _usergroupnum;
            }
            set
            {
                setFieldIfDifferent(ref _usergroupnum, value, "usergroupnum");
            }
        }

        public Int64 rcmworklistnum
        {
            get
            {
                return _rcmworklistnum;
            }
            set
            {
                setFieldIfDifferent(ref _rcmworklistnum, value, "rcmworklistnum");
            }
        }

        private static String _tableName;
        public static String TableName
        {
            get
            {
                // Filled on first read from the type name, which gives the same text as the table
                // name passed in initTableDef. Two threads racing here just store the same string.
                if (_tableName == null)
                {
                    _tableName = typeof(rcmworklistxusergroup).Name;
                }
                return _tableName;
            }
        }

        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            builder.SetMapAction(objectMapper =>
            {
                objectMapper.MapColumn(ref _usergroupnum, Columns.USERGROUPNUM);
                objectMapper.MapColumn(ref _rcmworklistnum, Columns.RCMWORKLISTNUM);
            });
        }

        public override void SetMaxnumKey(string dataSourceName)
        {
            // No maxnum keys in table definition. - No more to do.
        }

        public override bool UseNonStandardKeyGeneration
        {
            get { return false; }
        }

        #endregion

        internal static TableDefinition initTableDef()
        {
            ColumnDefinition[] columnsList = new ColumnDefinition[2];
            // Property holds the private backing field's name as a plain string, so renaming the
            // field will not update it.
            columnsList[0] = new ColumnDefinition("usergroupnum", DataType.Integer)
            {
                Property = "_usergroupnum",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0,
            };

            columnsList[1] = new ColumnDefinition("rcmworklistnum", DataType.Integer)
            {
                Property = "_rcmworklistnum",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0,
            };

            // There are no indexes and no primary key, so duplicate user group and worklist pairs
            // are not prevented here. The table lives in the Temp space and is owned by "dranerel".
            return new TableDefinition("rcmworklistxusergroup", columnsList, new IndexDefinition[0], DbSpace.Temp, typeof(rcmworklistxusergroup), "dranerel");
        }

        public rcmworklistxusergroup()
        {
        }
    }

}
