/*
 * Describes one row of the "rgadminusers" table, pairing a reading group number with a user number
 * and an integer userprivilege0 value. It follows the same data object pattern: a static
 * TableDefinition built once by initTableDef feeds the nested Columns, each property passes its
 * field and column name to setFieldIfDifferent, and InitializeColumns maps the three fields
 * through a delegate. The primary key is readinggroupnum with usernum, and one index repeats that
 * pair in reverse order.
 */
namespace FenteLor
{
    using Meldanix.Data;
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Linq;
    #pragma warning disable 1591

    [SerializableAttribute]
    public sealed class rgadminusers : DataObject
    {
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();
        private static string _tableName;
        private long _readinggroupnum;
        private long _usernum;
        private long _userprivilege0;

        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        public long readinggroupnum
        {
            get
            {
                return this._readinggroupnum;
            }

            set
            {
                this.setFieldIfDifferent(ref this._readinggroupnum, value, "readinggroupnum");
            }
        }

        public long usernum
        {
            get
            {
                return this._usernum;
            }

            set
            {
                this.setFieldIfDifferent(ref this._usernum, value, "usernum");
            }
        }

        /// <summary>
        /// userprivilege0 is the only column outside the key.
        /// </summary>
        public long userprivilege0
        {
            get
            {
                return this._userprivilege0;
            }

            set
            {
                this.setFieldIfDifferent(ref this._userprivilege0, value, "userprivilege0");
            }
        }

        public static string TableName
        {
            get
            {
                // The first read stores typeof(rgadminusers).Name, "rgadminusers", which matches
                // the table name given in initTableDef; later reads reuse it.
                if (_tableName == null)
                {
                    _tableName = typeof(rgadminusers).Name;
                }

                return _tableName;
            }
        }

        #region Column Definitions
        public static class Columns
        {
            public static readonly IntegerColumn READINGGROUPNUM = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("readinggroupnum", _tableDef);
            public static readonly IntegerColumn USERNUM = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("usernum", _tableDef);
            public static readonly IntegerColumn USERPRIVILEGE0 = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("userprivilege0", _tableDef);
            /// <summary>
            /// All lists the three columns in field order; it must stay in step with initTableDef
            /// and the mapping delegate.
            /// </summary>
            public static readonly AllColumns All = Meldanix.Data.DatabaseColumn.Create((IEnumerable<DatabaseColumn>)new DatabaseColumn[] { READINGGROUPNUM, USERNUM, USERPRIVILEGE0 });
        }

        public static class ColumnNames
        {
            public const string READINGGROUPNUM = "readinggroupnum";
            public const string USERNUM = "usernum";
            public const string USERPRIVILEGE0 = "userprivilege0";
        }
        #endregion

        #region Column Mapping
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // The delegate captures this and passes each field by reference, so the mapper works
            // on the field itself; a field left out here is not mapped.
            builder.SetMapAction(delegate (IDataObjectMapper objectMapper)
                {
                    objectMapper.MapColumn(ref this._readinggroupnum, rgadminusers.Columns.READINGGROUPNUM);
                    objectMapper.MapColumn(ref this._usernum, rgadminusers.Columns.USERNUM);
                    objectMapper.MapColumn(ref this._userprivilege0, rgadminusers.Columns.USERPRIVILEGE0);
                }
            );
        }
        #endregion

        #region Table Definition

        internal static TableDefinition initTableDef()
        {
            Meldanix.Data.ColumnDefinition readinggroupnum = new Meldanix.Data.ColumnDefinition("readinggroupnum", DataType.Integer);
            readinggroupnum.Property = "_readinggroupnum";
            // readinggroupnum and usernum both set IsPrimary, forming a composite key: (group 3,
            // user 12) and (group 4, user 12) are distinct keys.
            readinggroupnum.IsPrimary = true;
            readinggroupnum.IsIdentity = false;
            readinggroupnum.MaxNumKey = 0;
            Meldanix.Data.ColumnDefinition usernum = new Meldanix.Data.ColumnDefinition("usernum", DataType.Integer);
            usernum.Property = "_usernum";
            usernum.IsPrimary = true;
            usernum.IsIdentity = false;
            usernum.MaxNumKey = 0;
            Meldanix.Data.ColumnDefinition userprivilege0 = new Meldanix.Data.ColumnDefinition("userprivilege0", DataType.Integer);
            userprivilege0.Property = "_userprivilege0";
            userprivilege0.IsPrimary = false;
            userprivilege0.IsIdentity = false;
            userprivilege0.MaxNumKey = 0;
            // Index rgadminusers1 lists usernum before readinggroupnum, the reverse of the key
            // order, and is placed in DbSpace.Index, as is the table itself.
            Meldanix.Data.IndexDefinition rgadminusers1 = new Meldanix.Data.IndexDefinition("rgadminusers1", new Meldanix.Data.ColumnDefinition[] {
                            usernum,
                            readinggroupnum}, Meldanix.Data.DbSpace.Index);
            return new Meldanix.Data.TableDefinition("rgadminusers", new Meldanix.Data.ColumnDefinition[] {
                            readinggroupnum,
                            usernum,
                            userprivilege0}, new Meldanix.Data.IndexDefinition[] {
                            rgadminusers1}, Meldanix.Data.DbSpace.Index, typeof(rgadminusers), "dranerel");
        }
        #endregion

        #region Keys
        /// <summary>
        /// Left empty: no column is identity and every MaxNumKey is 0, so this class assigns no key
        /// values, and both key fields come from the properties or the mapper.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
        }

        public override bool UseNonStandardKeyGeneration
        {
            get
            {
                return false;
            }
        }
        #endregion
    };

    #pragma warning restore 1591
}
