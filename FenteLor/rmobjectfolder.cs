/*
 * Maps a row of rmobjectfolder onto a DataObject; each row pairs a foldernum with an objectid
 * under the key objectfolderid. initTableDef builds one static TableDefinition holding the three
 * Long columns and a single index on the key. The Columns handles, GetTableDefinition and the
 * by-reference mapping in InitializeColumns all read that definition. Setters pass each change to
 * setFieldIfDifferent with its column name, and no code here generates keys.
 */
using System;

namespace FenteLor
{
    [Serializable()]
    public sealed class rmobjectfolder : Meldanix.Data.DataObject
    {
        /// <summary>
        /// All three fields are long and start at 0, matching the DataType.Long definitions in
        /// initTableDef.
        /// </summary>
        private long _objectfolderid;
        private long _foldernum;
        private long _objectid;

        /// <summary>
        /// Declared before Columns so the column handles see a built definition rather than null.
        /// </summary>
        [NonSerialized()] private static Meldanix.Data.TableDefinition _tableDef = initTableDef();
        private static string _tableName;

        public static class Columns
        {
            public static readonly Meldanix.Data.IntegerColumn OBJECTFOLDERID = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>(ColumnNames.OBJECTFOLDERID, _tableDef);
            public static readonly Meldanix.Data.IntegerColumn FOLDERNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>(ColumnNames.FOLDERNUM, _tableDef);
            public static readonly Meldanix.Data.IntegerColumn OBJECTID = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>(ColumnNames.OBJECTID, _tableDef);
            /// <summary>
            /// All lists the three handles in the same order as the definition array, where
            /// _columns[0] is objectfolderid.
            /// </summary>
            public static readonly Meldanix.Data.AllColumns All = Meldanix.Data.DatabaseColumn.Create(OBJECTFOLDERID, FOLDERNUM, OBJECTID);
        }

        public static class ColumnNames
        {
            public const string OBJECTFOLDERID = "objectfolderid";
            public const string FOLDERNUM = "foldernum";
            public const string OBJECTID = "objectid";
        }

        protected internal override Meldanix.Data.TableDefinition GetTableDefinition()
        {
            // Every instance returns the same static definition, so it must not be changed for a
            // single object.
            return _tableDef;
        }

        public rmobjectfolder()
        {
        }


        /// <summary>
        /// objectfolderid is the primary key and must be set by the caller, since no identity or
        /// counter supplies it.
        /// </summary>
        public long objectfolderid
        {
            get
            {
                return _objectfolderid;
            }
            set
            {
                setFieldIfDifferent(ref _objectfolderid, value, "objectfolderid");
            }
        }
        public long foldernum
        {
            get
            {
                return _foldernum;
            }
            set
            {
                setFieldIfDifferent(ref _foldernum, value, "foldernum");
            }
        }
        public long objectid
        {
            get
            {
                return _objectid;
            }
            set
            {
                setFieldIfDifferent(ref _objectid, value, "objectid");
            }
        }
        public static string TableName
        {
            get
            {
                // Cached on the first read; typeof(rmobjectfolder).Name gives "rmobjectfolder",
                // which matches the name passed to the TableDefinition below.
                if (_tableName == null)
                {
                    _tableName = typeof(rmobjectfolder).Name;
                }
                return _tableName;
            }
        }
        protected override void InitializeColumns(Meldanix.Data.DatabaseColumnBuilder builder)
        {
            // Fields are passed by ref, so any value the mapper stores goes straight into the
            // field and bypasses the property setters.
            builder.SetMapAction(objectMapper =>
            {
                objectMapper.MapColumn(ref _objectfolderid, Columns.OBJECTFOLDERID);
                objectMapper.MapColumn(ref _foldernum, Columns.FOLDERNUM);
                objectMapper.MapColumn(ref _objectid, Columns.OBJECTID);
            });

        }

        /// <summary>
        /// Nothing to prepare; key generation is non-standard for this table.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
        }

        /// <summary>
        /// Returns true as the other tables here do. With IsIdentity false and MaxNumKey 0 on all
        /// three columns, objectfolderid gets no automatic value from this class.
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
            // Each Property string names a backing field, such as "_foldernum", so renaming a
            // field means updating the matching text here too.
            var _columns = new Meldanix.Data.ColumnDefinition[]
            {
                new Meldanix.Data.ColumnDefinition("objectfolderid", Meldanix.Data.DataType.Long) {Property = "_objectfolderid", IsPrimary=true, IsIdentity=false, MaxNumKey=0},
                new Meldanix.Data.ColumnDefinition("foldernum", Meldanix.Data.DataType.Long) {Property = "_foldernum", IsPrimary=false, IsIdentity=false, MaxNumKey=0},
                new Meldanix.Data.ColumnDefinition("objectid", Meldanix.Data.DataType.Long) {Property = "_objectid", IsPrimary=false, IsIdentity=false, MaxNumKey=0}
            };
            // Unlike the other tables, this index on the key is not marked unique, and objectid
            // has no index of its own.
            var _indexes = new Meldanix.Data.IndexDefinition[]
            {
                new Meldanix.Data.IndexDefinition("rmobjectfolder1", new[] { _columns[0] }, Meldanix.Data.DbSpace.Index)
            };
            // The table goes to DbSpace.Data and its single index to DbSpace.Index, the same split
            // rmobjectdocuments uses.
            return new Meldanix.Data.TableDefinition("rmobjectfolder", _columns, _indexes, Meldanix.Data.DbSpace.Data,
                 typeof(rmobjectfolder), "dranerel");
        }
    }
}
