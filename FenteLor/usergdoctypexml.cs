/*
 * Describes the usergdoctypexml table to the Meldanix.Data layer and carries one row of it as two
 * long fields. initTableDef builds a static TableDefinition once, when the class is first touched.
 * GetTableDefinition hands that definition to the base class, and the nested Columns class builds
 * its typed column handles from the same object, so the definition must exist before Columns is
 * read. InitializeColumns ties the private fields to those handles, while property setters route
 * changes through the base class's setFieldIfDifferent.
 */
namespace FenteLor
{
    using Meldanix.Data;
    using System;

    [Serializable]
    public sealed class usergdoctypexml : DataObject
    {
        [NonSerialized]
        private static Meldanix.Data.TableDefinition _tableDef = initTableDef();
        private long _usergroupnum;
        private long _xmlstylenum;
        private static string _tableName;

        protected internal override global::Meldanix.Data.TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        // Properties
        public long usergroupnum
        {
            get
            {
                return this._usergroupnum;
            }
            set
            {
                // Passes the backing field by reference together with a name string that matches
                // the column name in initTableDef and ColumnNames.
                this.setFieldIfDifferent<long>(ref this._usergroupnum, value, "usergroupnum");
            }
        }

        public long xmlstylenum
        {
            get
            {
                return this._xmlstylenum;
            }
            set
            {
                this.setFieldIfDifferent<long>(ref this._xmlstylenum, value, "xmlstylenum");
            }
        }

        public static string TableName
        {
            get
            {
                // Lazily caches the class name, which is the same text as the table name given to
                // TableDefinition. Renaming the class would change this value but not the table
                // name string.
                if (_tableName == null)
                {
                    _tableName = typeof(usergdoctypexml).Name;
                }
                return _tableName;
            }
        }

        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // Registers a delegate rather than mapping at once. The delegate binds each field by
            // reference, in the same order as the column definitions.
            builder.SetMapAction(delegate (IDataObjectMapper objectMapper)
            {
                objectMapper.MapColumn(ref this._usergroupnum, Columns.USERGROUPNUM);
                objectMapper.MapColumn(ref this._xmlstylenum, Columns.XMLSTYLENUM);
            }
          );
        }

        /// <summary>
        /// Left empty because no column takes a generated key: every MaxNumKey is 0 and IsIdentity
        /// is false.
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

        internal static TableDefinition initTableDef()
        {
            ColumnDefinition[] columns = new ColumnDefinition[] { new ColumnDefinition("usergroupnum", DataType.Integer), new ColumnDefinition("xmlstylenum", DataType.Integer) };
            columns[0].Property = "_usergroupnum";
            // Both columns are marked primary, so the key is the pair, such as (2, 9). No separate
            // index is declared, hence the empty IndexDefinition array.
            columns[0].IsPrimary = true;
            columns[0].IsIdentity = false;
            columns[0].MaxNumKey = 0;
            columns[1].Property = "_xmlstylenum";
            columns[1].IsPrimary = true;
            columns[1].IsIdentity = false;
            columns[1].MaxNumKey = 0;
            return new TableDefinition("usergdoctypexml", columns, new IndexDefinition[0], Meldanix.Data.DbSpace.GENERAL, typeof(usergdoctypexml), "dranerel");
        }

        // Nested Types
        public static class Columns
        {
            public static readonly IntegerColumn USERGROUPNUM = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("usergroupnum", _tableDef);
            public static readonly IntegerColumn XMLSTYLENUM = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("xmlstylenum", _tableDef);
            public static readonly AllColumns All = Meldanix.Data.DatabaseColumn.Create(new DatabaseColumn[] { USERGROUPNUM, XMLSTYLENUM });
        }

        public static class ColumnNames
        {
            public const string USERGROUPNUM = "usergroupnum";
            public const string XMLSTYLENUM = "xmlstylenum";
        }
    }
}
