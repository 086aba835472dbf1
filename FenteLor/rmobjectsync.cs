/*
 * Maps one row of a sync table, which pairs an internal object id with external sync strings, to a
 * serializable data object. The static table definition from initTableDef is built once and shared
 * by all instances and by the Columns entries. InitializeColumns binds each field to its column,
 * and each setter passes the new value and the column name to base.setFieldIfDifferent.
 */
using System;
using System.Collections.Generic;
using Meldanix.Data;
using Meldanix.ADCU;
using FenteLor.Common;

namespace FenteLor
{
    [Serializable]
    public sealed class rmobjectsync : DataObject
    {
        /// <summary>
        /// Primary key of the table; it is the only column marked IsPrimary and the only column in
        /// the index.
        /// </summary>
        long _objectsyncid;
        long _objectid;
        /// <summary>
        /// Both string fields start at Default.ONBASE_DEFAULT_STRING, not null, so a new object
        /// that is never assigned still has that value in these fields.
        /// </summary>
        string _synclastmodified = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        string _syncobjectid = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;

        private static string _tableName;

        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }
        public long objectsyncid
        {
            get { return _objectsyncid; }
            set { base.setFieldIfDifferent<long>(ref _objectsyncid, value, "objectsyncid"); }
        }
        public long objectid
        {
            get { return _objectid; }
            set { base.setFieldIfDifferent<long>(ref _objectid, value, "objectid"); }
        }
        public string synclastmodified
        {
            get { return _synclastmodified; }
            // Strings go through the same generic base call as the long fields, with string as the
            // type argument.
            set { base.setFieldIfDifferent<string>(ref _synclastmodified, value, "synclastmodified"); }
        }
        public string syncobjectid
        {
            get { return _syncobjectid; }
            set { base.setFieldIfDifferent<string>(ref _syncobjectid, value, "syncobjectid"); }
        }

        public static string TableName
        {
            get
            {
                // The first call stores "rmobjectsync", the type name, which matches the table
                // name passed to TableDefinition below.
                if (_tableName == null)
                {
                    _tableName = typeof(rmobjectsync).Name;
                }
                return _tableName;
            }
        }

        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // The field order here matches the column order in initTableDef and in Columns.All.
            builder.SetMapAction((objectMapper) =>
            {
                objectMapper.MapColumn(ref this._objectsyncid, Columns.OBJECTSYNCID);
                objectMapper.MapColumn(ref this._objectid, Columns.OBJECTID);
                objectMapper.MapColumn(ref this._synclastmodified, Columns.SYNCLASTMODIFIED);
                objectMapper.MapColumn(ref this._syncobjectid, Columns.SYNCOBJECTID);
            });
        }

        /// <summary>
        /// Has no body, so no key is set here even though objectsyncid is the primary column.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
        }

        /// <summary>
        /// Returns true in every case.
        /// </summary>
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
                new ColumnDefinition("objectsyncid", Meldanix.Data.DataType.Integer) { Property = "_objectsyncid", IsPrimary = true },
                new ColumnDefinition("objectid", Meldanix.Data.DataType.Integer) { Property = "_objectid" },
                new ColumnDefinition("synclastmodified", Meldanix.Data.DataType.Character,255) { Property = "_synclastmodified" },
                new ColumnDefinition("syncobjectid", Meldanix.Data.DataType.Character,255) { Property = "_syncobjectid" }
            };

            IndexDefinition[] indexes = new IndexDefinition[]
            {
                new IndexDefinition("rmobjectsync1",new ColumnDefinition[]{ columns[0] },DbSpace.Index)
            };
            // The table and its index both use DbSpace.Index, whereas rmobjectinstitution uses
            // DbSpace.Data.
            return new TableDefinition("rmobjectsync", columns, indexes, DbSpace.Index, typeof(rmobjectsync), "dranerel");
        }

        [NonSerialized]
        static TableDefinition _tableDef = initTableDef();
        public static class Columns
        {
            public static readonly Meldanix.Data.IntegerColumn OBJECTSYNCID = DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("objectsyncid", _tableDef);
            public static readonly Meldanix.Data.IntegerColumn OBJECTID = DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("objectid", _tableDef);
            public static readonly Meldanix.Data.CharColumn SYNCLASTMODIFIED = DatabaseColumn.Create<Meldanix.Data.CharColumn>("synclastmodified", _tableDef);
            public static readonly Meldanix.Data.CharColumn SYNCOBJECTID = DatabaseColumn.Create<Meldanix.Data.CharColumn>("syncobjectid", _tableDef);
            /// <summary>
            /// Groups all four columns in the same order as the mapping, so code that needs every
            /// column can use All.
            /// </summary>
            public static readonly Meldanix.Data.AllColumns All = DatabaseColumn.Create((IEnumerable<DatabaseColumn>)new DatabaseColumn[] { OBJECTSYNCID, OBJECTID, SYNCLASTMODIFIED, SYNCOBJECTID });
        }

        public static class ColumnNames
        {
            public const string OBJECTSYNCID = "objectsyncid";
            public const string OBJECTID = "objectid";
            public const string SYNCLASTMODIFIED = "synclastmodified";
            public const string SYNCOBJECTID = "syncobjectid";
        }
    }
}
