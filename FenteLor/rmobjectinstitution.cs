/*
 * Maps one database row that links an object id to an institution id to a serializable data
 * object, with one long field per column. The static table definition is built once by
 * initTableDef and shared by every instance and by the Columns helpers. InitializeColumns binds
 * each private field to its Columns entry, and the property setters route changes through the base
 * class.
 */
using System;
using System.Collections.Generic;
using Meldanix.Data;
using Meldanix.ADCU;
using FenteLor.Common;

namespace FenteLor
{
    [Serializable]
    public sealed class rmobjectinstitution : DataObject
    {
        /// <summary>
        /// Both ids are long and are stored in Integer columns; no column is marked primary, so a
        /// row is known only by its pair of values.
        /// </summary>
        long _objectid;
        long _institution;

        /// <summary>
        /// Starts null and is filled on the first read of TableName.
        /// </summary>
        private static string _tableName;

        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }
        public long objectid
        {
            get { return _objectid; }
            // Passes the field by ref together with its column name, so the base class gets both
            // the storage slot and the name of the changed column.
            set { base.setFieldIfDifferent<long>(ref _objectid, value, "objectid"); }
        }
        public long institution
        {
            get { return _institution; }
            set { base.setFieldIfDifferent<long>(ref _institution, value, "institution"); }
        }

        public static string TableName
        {
            get
            {
                // The first read stores the type's own name, which is the same text as the table
                // name in initTableDef, and later reads reuse it.
                if (_tableName == null)
                {
                    _tableName = typeof(rmobjectinstitution).Name;
                }
                return _tableName;
            }
        }

        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // The map action pairs each field, by ref, with its Columns entry, so the mapper reads
            // and writes the fields directly.
            builder.SetMapAction((objectMapper) =>
            {
                objectMapper.MapColumn(ref this._objectid, Columns.OBJECTID);
                objectMapper.MapColumn(ref this._institution, Columns.INSTITUTION);
            });
        }

        /// <summary>
        /// Left empty, so no key value is set here.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
        }

        public override bool UseNonStandardKeyGeneration
        {
            get
            {
                return true;
            }

        }
        internal static Meldanix.Data.TableDefinition initTableDef()
        {
            ColumnDefinition[] columns = new ColumnDefinition[]
            {
                new ColumnDefinition("objectid", Meldanix.Data.DataType.Integer) { Property = "_objectid" },
                new ColumnDefinition("institution", Meldanix.Data.DataType.Integer) { Property = "_institution" }
            };

            // The index covers both columns and IsUnique is set, so a given object id and
            // institution pair can occur only once.
            IndexDefinition[] indexes = new IndexDefinition[]
            {
                new IndexDefinition("rmobjectinstitution1",new ColumnDefinition[]{ columns[0], columns[1] },DbSpace.Data){ IsUnique = true }
            };
            return new TableDefinition("rmobjectinstitution", columns, indexes, DbSpace.Data, typeof(rmobjectinstitution), "dranerel");
        }

        [NonSerialized]
        static TableDefinition _tableDef = initTableDef();
        public static class Columns
        {
            public static readonly Meldanix.Data.IntegerColumn OBJECTID = DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("objectid", _tableDef);
            public static readonly Meldanix.Data.IntegerColumn INSTITUTION = DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("institution", _tableDef);
            public static readonly Meldanix.Data.AllColumns All = DatabaseColumn.Create((IEnumerable<DatabaseColumn>)new DatabaseColumn[] { OBJECTID, INSTITUTION });
        }

        public static class ColumnNames
        {
            public const string OBJECTID = "objectid";
            public const string INSTITUTION = "institution";
        }
    }
}
