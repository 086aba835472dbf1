/*
 * Holds one eismsgitemblob row. It has three fields whose properties read directly and write
 * through setFieldIfDifferent, and they are mapped to the columns declared in
 * eismsgitemblob.TableDefinition.cs. No key is generated for it.
 */
using System;
using Meldanix.Data;
using Meldanix.Types;

namespace FenteLor
{
    // tableName: eismsgitemblob

    [Serializable()]
    public sealed partial class eismsgitemblob : DataObject
    {
        private long _obblobnum;
        private long _seqnum;
        /// <summary>
        /// initTableDef declares this column as Varchar with a length of 64000.
        /// </summary>
        private string _obblobdata = Common.Default.ONBASE_DEFAULT_STRING;
        private static string _tableName;

        public eismsgitemblob() : base()
        {
        }

        public long obblobnum
        {
            get { return _obblobnum; }
            set { base.setFieldIfDifferent(ref _obblobnum, value, "obblobnum"); }
        }

        public long seqnum
        {
            get { return _seqnum; }
            set { base.setFieldIfDifferent(ref _seqnum, value, "seqnum"); }
        }

        public string obblobdata
        {
            get { return _obblobdata; }
            set { base.setFieldIfDifferent(ref _obblobdata, value, "obblobdata"); }
        }

        public static string TableName
        {
            get
            {
                if (_tableName == null)
                {
                    // Computed on first read and then cached. It gives "eismsgitemblob", the same
                    // name passed to TableDefinition in initTableDef.
                    _tableName = typeof(eismsgitemblob).Name;
                }
                return _tableName;
            }
        }

        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            builder.SetMapAction(objectMapper =>
            {
                // The ref arguments let the mapper use the fields directly, and the three calls
                // match the three columns in Columns.All.
                objectMapper.MapColumn(ref _obblobnum, Columns.OBBLOBNUM);
                objectMapper.MapColumn(ref _seqnum, Columns.SEQNUM);
                objectMapper.MapColumn(ref _obblobdata, Columns.OBBLOBDATA);
            });
        }

        /// <summary>
        /// Does nothing, so obblobnum and seqnum keep whatever values the caller assigns.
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
    }
}
