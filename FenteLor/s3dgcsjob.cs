/*
 * Maps rows of the s3dgcsjob table onto a DataObject. Each row holds a generated key, a
 * diskgroupnum, a startcriteria/endcriteria pair, a processingstatus, and jobstarted and
 * lastactivity times. The schema from initTableDef is built once during static initialization; the
 * Columns fields, GetTableDefinition and InitializeColumns all refer to it. Property setters pass
 * the backing field and its column name to the base helper, and InitializeColumns binds the same
 * fields for reading and writing rows. SetMaxnumKey takes a key from the legacy generator only
 * while s3dgcsjobnum is still 0.
 */
using System;
using Meldanix.Data;
using FenteLor;
using FenteLor.Common;

namespace FenteLor
{
    
    [Serializable]
    public sealed class s3dgcsjob : DataObject
    {
        #region Columns
        public static class Columns
        {
            /// <summary>
            /// Reading _tableDef from this nested class runs the outer static initializer first, so
            /// these columns are always created against a built schema.
            /// </summary>
            public static readonly IntegerColumn S3DGCSJOBNUM = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("s3dgcsjobnum", _tableDef);
            /// <summary>
            /// This is the column indexed, without the unique flag, by s3dgcsjob2, which serves
            /// lookups of jobs by disk group.
            /// </summary>
            public static readonly IntegerColumn DISKGROUPNUM = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("diskgroupnum", _tableDef);
            public static readonly DateTimeColumn STARTCRITERIA = Meldanix.Data.DatabaseColumn.Create<DateTimeColumn>("startcriteria", _tableDef);
            public static readonly DateTimeColumn ENDCRITERIA = Meldanix.Data.DatabaseColumn.Create<DateTimeColumn>("endcriteria", _tableDef);
            public static readonly IntegerColumn PROCESSINGSTATUS = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("processingstatus", _tableDef);
            public static readonly DateTimeColumn JOBSTARTED = Meldanix.Data.DatabaseColumn.Create<DateTimeColumn>("jobstarted", _tableDef);
            public static readonly DateTimeColumn LASTACTIVITY = Meldanix.Data.DatabaseColumn.Create<DateTimeColumn>("lastactivity", _tableDef);
            /// <summary>
            /// All lists the seven columns in schema order, matching the cols array.
            /// </summary>
            public static readonly AllColumns All = Meldanix.Data.DatabaseColumn.Create(new DatabaseColumn[] { S3DGCSJOBNUM, DISKGROUPNUM, STARTCRITERIA, ENDCRITERIA, PROCESSINGSTATUS, JOBSTARTED, LASTACTIVITY });
        }
        #endregion
        
        #region Column Names
        public static class ColumnNames
        {
            public const string S3DGCSJOBNUM = "s3dgcsjobnum";
            public const string DISKGROUPNUM = "diskgroupnum";
            public const string STARTCRITERIA = "startcriteria";
            public const string ENDCRITERIA = "endcriteria";
            public const string PROCESSINGSTATUS = "processingstatus";
            public const string JOBSTARTED = "jobstarted";
            public const string LASTACTIVITY = "lastactivity";
        }
        #endregion

        /// <summary>
        /// Shared by all instances; it is created once per type, not once per row object.
        /// </summary>
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();
        /// <summary>
        /// The numeric fields start at 0. A zero s3dgcsjobnum is what SetMaxnumKey treats as no key
        /// yet.
        /// </summary>
        private long _s3dgcsjobnum = 0;
        private long _diskgroupnum = 0;
        /// <summary>
        /// Each of the four date fields starts at the shared default from FenteLor.Common.Default,
        /// so an unset date reads as that value rather than null.
        /// </summary>
        private DateTime _startcriteria = FenteLor.Common.Default.ONBASE_DEFAULT_DATETIME;
        private DateTime _endcriteria = FenteLor.Common.Default.ONBASE_DEFAULT_DATETIME;
        private long _processingstatus = 0;
        private DateTime _jobstarted = FenteLor.Common.Default.ONBASE_DEFAULT_DATETIME;
        private DateTime _lastactivity = FenteLor.Common.Default.ONBASE_DEFAULT_DATETIME;
        private static String _tableName;

        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        public long s3dgcsjobnum
        {
            get
            {
                return _s3dgcsjobnum;
            }
            set
            {
                // Hands the field by reference to the base helper with the column name, so it can
                // compare the old and new values against that column.
                setFieldIfDifferent(ref _s3dgcsjobnum, value, "s3dgcsjobnum");
            }
        }

        public long diskgroupnum
        {
            get
            {
                return _diskgroupnum;
            }
            set
            {
                setFieldIfDifferent(ref _diskgroupnum, value, "diskgroupnum");
            }
        }

        public DateTime startcriteria
        {
            get
            {
                return _startcriteria;
            }
            set
            {
                setFieldIfDifferent(ref _startcriteria, value, "startcriteria");
            }
        }

        public DateTime endcriteria
        {
            get
            {
                return _endcriteria;
            }
            set
            {
                setFieldIfDifferent(ref _endcriteria, value, "endcriteria");
            }
        }

        public long processingstatus
        {
            get
            {
                return _processingstatus;
            }
            set
            {
                // Stored as a plain long; this class gives the status values no meaning and checks
                // no range.
                setFieldIfDifferent(ref _processingstatus, value, "processingstatus");
            }
        }

        public DateTime jobstarted
        {
            get
            {
                return _jobstarted;
            }
            set
            {
                setFieldIfDifferent(ref _jobstarted, value, "jobstarted");
            }
        }

        public DateTime lastactivity
        {
            get
            {
                return _lastactivity;
            }
            set
            {
                // Like the other setters, this one does not write the time itself; callers supply
                // every date value.
                setFieldIfDifferent(ref _lastactivity, value, "lastactivity");
            }
        }

        public static string TableName
        {
            get
            {
                // Lazily set from the type name, which equals the "s3dgcsjob" table name.
                // Concurrent first calls can only write the same value.
                if (_tableName == null)
                {
                    _tableName = typeof(s3dgcsjob).Name;
                }
                return _tableName;
            }
        }

        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // Binds all seven backing fields by reference to their columns. Leaving a field out
            // would leave it at its default whenever a row is loaded.
            builder.SetMapAction(objectMapper =>
            {
                objectMapper.MapColumn(ref _s3dgcsjobnum, Columns.S3DGCSJOBNUM);
                objectMapper.MapColumn(ref _diskgroupnum, Columns.DISKGROUPNUM);
                objectMapper.MapColumn(ref _startcriteria, Columns.STARTCRITERIA);
                objectMapper.MapColumn(ref _endcriteria, Columns.ENDCRITERIA);
                objectMapper.MapColumn(ref _processingstatus, Columns.PROCESSINGSTATUS);
                objectMapper.MapColumn(ref _jobstarted, Columns.JOBSTARTED);
                objectMapper.MapColumn(ref _lastactivity, Columns.LASTACTIVITY);
            });
        }

        public override void SetMaxnumKey(string dataSourceName)
        {
            // Keeps any key the caller set. For example, a new job with s3dgcsjobnum 0 receives
            // the next LegacyKeys.S3DGCSJobNum value from dataSourceName, while a job already
            // numbered 15 is left alone.
            if (this.s3dgcsjobnum == 0)
            {
                this.s3dgcsjobnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.S3DGCSJobNum);
            }
        }

        /// <summary>
        /// Fixed at false, so key assignment for this table runs through SetMaxnumKey.
        /// </summary>
        public override bool UseNonStandardKeyGeneration
        {
            get { return false; }
        }

        internal static TableDefinition initTableDef()
        {
            // The array length must match the seven column blocks below; every index used in
            // cols[...] must stay within it.
            ColumnDefinition[] cols = new ColumnDefinition[7];
            { // Init s3dgcsjobnum Column Definition
                ColumnDefinition col = new ColumnDefinition("s3dgcsjobnum", DataType.Integer);
                col.Property = "_s3dgcsjobnum";
                // The single primary column, and the only one with a nonzero MaxNumKey.
                col.IsPrimary = true;
                col.IsIdentity = false;
                col.MaxNumKey = 1395;
                cols[0] = col;
            }
            { // Init diskgroupnum Column Definition
                ColumnDefinition col = new ColumnDefinition("diskgroupnum", DataType.Integer);
                col.Property = "_diskgroupnum";
                col.IsPrimary = false;
                col.IsIdentity = false;
                col.MaxNumKey = 0;
                cols[1] = col;
            }
            { // Init startcriteria Column Definition
                ColumnDefinition col = new ColumnDefinition("startcriteria", DataType.DateTime);
                col.Property = "_startcriteria";
                col.IsPrimary = false;
                col.IsIdentity = false;
                col.MaxNumKey = 0;
                cols[2] = col;
            }
            { // Init endcriteria Column Definition
                ColumnDefinition col = new ColumnDefinition("endcriteria", DataType.DateTime);
                col.Property = "_endcriteria";
                col.IsPrimary = false;
                col.IsIdentity = false;
                col.MaxNumKey = 0;
                cols[3] = col;
            }
            { // Init processingstatus Column Definition
                ColumnDefinition col = new ColumnDefinition("processingstatus", DataType.Integer);
                col.Property = "_processingstatus";
                col.IsPrimary = false;
                col.IsIdentity = false;
                col.MaxNumKey = 0;
                cols[4] = col;
            }
            { // Init jobstarted Column Definition
                ColumnDefinition col = new ColumnDefinition("jobstarted", DataType.DateTime);
                col.Property = "_jobstarted";
                col.IsPrimary = false;
                col.IsIdentity = false;
                col.MaxNumKey = 0;
                cols[5] = col;
            }
            { // Init lastactivity Column Definition
                ColumnDefinition col = new ColumnDefinition("lastactivity", DataType.DateTime);
                col.Property = "_lastactivity";
                col.IsPrimary = false;
                col.IsIdentity = false;
                col.MaxNumKey = 0;
                cols[6] = col;
            }
            // There are two indexes, so the array length is 2.
            IndexDefinition[] indexes = new IndexDefinition[2];
            { // Init s3dgcsjob1 Index Definition
                // The unique index covers only the key.
                IndexDefinition index = new IndexDefinition("s3dgcsjob1", new ColumnDefinition[] {cols[0]}, DbSpace.Data);
                index.IsUnique = true;
                indexes[0] = index;
            }
            { // Init s3dgcsjob2 Index Definition
                // IsUnique is left unset here, unlike s3dgcsjob1, so this index on diskgroupnum
                // alone does not restrict how many jobs share a disk group.
                IndexDefinition index = new IndexDefinition("s3dgcsjob2", new ColumnDefinition[] {cols[1]}, DbSpace.Data);
                indexes[1] = index;
            }
            // The table and both indexes are placed in DbSpace.Data, as for s3dgcschunk.
            return new TableDefinition("s3dgcsjob", cols, indexes, DbSpace.Data, typeof(s3dgcsjob), "dranerel");
        }
    }
    
}
