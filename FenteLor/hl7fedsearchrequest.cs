/*
 * Maps one row of the two-column hl7fedsearchrequest table onto a serializable DataObject, pairing
 * an hl7recvqueuenum value with an mpinum value. initTableDef builds the static definition at type
 * initialization, and the Columns objects and every instance share it. No column is a key, so
 * SetMaxnumKey does nothing.
 */
using System;
using Meldanix.Data;

namespace FenteLor
{
    [Serializable]
    public sealed class hl7fedsearchrequest : DataObject
    {
        #region definition

        #region Column name constants
        /// <summary>
        /// Creating these reads _tableDef, which runs the outer static initializer first, so the
        /// definition is already built here.
        /// </summary>
        public static class Columns
        {
            public static readonly IntegerColumn HL7RECVQUEUENUM = DatabaseColumn.Create<IntegerColumn>("hl7recvqueuenum", _tableDef);
            public static readonly IntegerColumn MPINUM = DatabaseColumn.Create<IntegerColumn>("mpinum", _tableDef);
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { HL7RECVQUEUENUM, MPINUM });
        }
        public static class ColumnNames
        {
            public const string HL7RECVQUEUENUM = "hl7recvqueuenum";
            public const string MPINUM = "mpinum";
        }
        #endregion

        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();
        private long _hl7recvqueuenum;
        private long _mpinum;

        #region Contructors
        public hl7fedsearchrequest()
        { }
        #endregion

        #region Public Access

        #region Type specifc access
        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        public long hl7recvqueuenum
        {
            get { return _hl7recvqueuenum; }
            // Both setters go through setFieldIfDifferent under names spelled exactly as the
            // columns in initTableDef.
            set { base.setFieldIfDifferent(ref _hl7recvqueuenum, value, "hl7recvqueuenum"); }
        }
        public long mpinum
        {
            get { return _mpinum; }
            set { base.setFieldIfDifferent(ref _mpinum, value, "mpinum"); }
        }
        #region TableName
        private static String _tableName;
        public static String TableName
        {
            get
            {
                if (_tableName == null)
                    _tableName = typeof(hl7fedsearchrequest).Name;
                return _tableName;
            }
        }
        #endregion

        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // Refs to both backing fields, in column order, let the mapper fill them directly
            // without the setters.
            builder.SetMapAction((objectMapper) =>
            {
                objectMapper.MapColumn(ref _hl7recvqueuenum, Columns.HL7RECVQUEUENUM);
                objectMapper.MapColumn(ref _mpinum, Columns.MPINUM);
            });
        }
        #endregion

        /// <summary>
        /// Empty because neither column declares a MaxNumKey, so both values come from the caller
        /// and stay zero if never set.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {}

        public override Boolean UseNonStandardKeyGeneration
        { get { return false; } }

        #region Initialization
        internal static TableDefinition initTableDef()
        {
            ColumnDefinition[] columns = new ColumnDefinition[2];
            columns[0] = new ColumnDefinition("hl7recvqueuenum", DataType.Integer)
            {
                Property = "_hl7recvqueuenum",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0
            };
            columns[1] = new ColumnDefinition("mpinum", DataType.Integer)
            {
                Property = "_mpinum",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0
            };

        
            // Each column gets its own single-column index in the DRANEREL space, and neither
            // index sets IsUnique.
            IndexDefinition[] indexes = new IndexDefinition[2];
            indexes[0] = new IndexDefinition("hl7fedsearchrequest1",
            new ColumnDefinition[] { 
            columns[0] }, DbSpace.DRANEREL);
            indexes[1] = new IndexDefinition("hl7fedsearchrequest2",
            new ColumnDefinition[] { 
            columns[1] }, DbSpace.DRANEREL);

            // The table sits in DRANEREL like its indexes and carries the same "dranerel" string
            // as the hl7eventlogmsg table.
            return new TableDefinition("hl7fedsearchrequest", columns, indexes,
            DbSpace.DRANEREL, typeof(hl7fedsearchrequest), "dranerel");
        }
        #endregion
        #endregion
        #endregion
    }
}
