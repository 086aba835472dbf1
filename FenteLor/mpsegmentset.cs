/*
 * Maps the two-column mpsegmentset table, whose mpsegmentsetnum is the only primary column and
 * carries a unique index. Callers set the fields, and SetMaxnumKey then fills the key from the
 * legacy key generator, but only while the key is still zero. InitializeColumns binds both private
 * fields to the Columns entries, which are built from the same static _tableDef.
 */
namespace FenteLor
{
    using System;
    using System.Collections.Generic;
    using Meldanix.Data;
    using FenteLor.Common;

    [Serializable]
    public sealed class mpsegmentset : DataObject
    {
        private long _mpsegmentsetnum;
        private long _mediaformat;
        private static string _tableName;

        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }
        
        public long mpsegmentsetnum 
        {
            get { return this._mpsegmentsetnum; }
            set { this.setFieldIfDifferent<long>(ref this._mpsegmentsetnum, value, nameof(mpsegmentsetnum)); }
        }

        public long mediaformat 
        {
            get { return this._mediaformat; }
            set { this.setFieldIfDifferent<long>(ref this._mediaformat, value, nameof(mediaformat)); }
        }

        public static string TableName
        {
            get
            {
                if (_tableName == null)
                {
                    // Computes "mpsegmentset" once and caches it in _tableName.
                    _tableName = typeof(mpsegmentset).Name;
                }
                return _tableName;
            }
        }

        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            builder.SetMapAction(delegate (IDataObjectMapper objectMapper)
            {
                objectMapper.MapColumn(ref _mpsegmentsetnum, Columns.MPSEGMENTSETNUM);
                objectMapper.MapColumn(ref _mediaformat, Columns.MEDIAFORMAT);
            });
        }

        /// <summary>
        /// Only a zero key is replaced. A new object with mpsegmentsetnum 0 gets
        /// GenerateLegacyKey's value for dataSourceName, while one already set to 42 keeps 42, so a
        /// second call after a nonzero key is assigned changes nothing.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
            if (this.mpsegmentsetnum == 0)
            {
                // Written through the property rather than the field, so the generated key goes
                // through setFieldIfDifferent like any caller's assignment.
                this.mpsegmentsetnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.MPSegmentSetNum);
            }
        }

        public override bool UseNonStandardKeyGeneration
        {
            get { return false; }
        }

        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();
        internal static Meldanix.Data.TableDefinition initTableDef()
        {
            #region Initialization
            // The key column is the sole IsPrimary entry and the only one with a nonzero
            // MaxNumKey; SetMaxnumKey is what fills it.
            ColumnDefinition[] columns = new ColumnDefinition[]
            {
            new ColumnDefinition("mpsegmentsetnum", Meldanix.Data.DataType.NumUint4) { Property="_mpsegmentsetnum", IsPrimary=true, IsIdentity=false, MaxNumKey=854 }, 
            new ColumnDefinition("mediaformat", Meldanix.Data.DataType.NumUint4) { Property="_mediaformat", IsPrimary=false, IsIdentity=false, MaxNumKey=0 }, 
            };

            IndexDefinition[] indexes = new IndexDefinition[]
            {
            new IndexDefinition("mpsegmentset1", new ColumnDefinition[] { columns[0] }, DbSpace.PUBLIC) { IsUnique=true }, 
            };

            return new Meldanix.Data.TableDefinition("mpsegmentset", columns, indexes, DbSpace.PUBLIC, typeof(mpsegmentset), "dranerel");
            #endregion
        }

        public mpsegmentset()
        {
            #region Initialize Non-Default Fields
            #endregion
        }
        public static class Columns
        {
            public static readonly Meldanix.Data.IntegerColumn MPSEGMENTSETNUM = DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("mpsegmentsetnum", _tableDef);
            public static readonly Meldanix.Data.IntegerColumn MEDIAFORMAT = DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("mediaformat", _tableDef);
            /// <summary>
            /// Static initializers run top to bottom, so MPSEGMENTSETNUM and MEDIAFORMAT are set
            /// before All collects them.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create
            ((IEnumerable<DatabaseColumn>)new DatabaseColumn[] {
				mpsegmentset.Columns.MPSEGMENTSETNUM            /* 0*/,
				mpsegmentset.Columns.MEDIAFORMAT                /* 1*/
            });
        }
        public static class ColumnNames
        {
            public const string MPSEGMENTSETNUM = "mpsegmentsetnum";
            public const string MEDIAFORMAT = "mediaformat";
        }
    }
}
