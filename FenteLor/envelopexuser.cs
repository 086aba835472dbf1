/*
 * Holds one row of the envelopexuser table as a serializable DataObject. Each row pairs an
 * envelopenum with a usernum and stores a flags value. A static TableDefinition from initTableDef
 * declares three integer columns, with envelopenum and usernum together as the primary key, plus
 * an index on usernum. The nested Columns class builds its handles from that definition.
 * InitializeColumns maps each field to its handle by reference. Setters send changes through
 * setFieldIfDifferent with the matching column name.
 */
namespace FenteLor
{
    using System;
    using Meldanix.Data;
    ///<Summary>envelopexuser</Summary>
    [Serializable()]
    public sealed class envelopexuser : DataObject
    {
        private long _envelopenum;
        private long _usernum;
        private long _flags;
        [NonSerialized()]
        private static TableDefinition _tableDef = initTableDef();
        private static string _tableName;

        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        public long envelopenum
        {
            get { return _envelopenum; }
            set
            {
                this.setFieldIfDifferent(ref this._envelopenum, value, "envelopenum");
            }
        }

        /// <summary>
        /// Together with envelopenum this forms the primary key, so one user appears at most once
        /// per envelope.
        /// </summary>
        public long usernum
        {
            get { return _usernum; }
            set
            {
                this.setFieldIfDifferent(ref this._usernum, value, "usernum");
            }
        }

        /// <summary>
        /// This is stored as a plain integer. The class neither interprets nor checks its bits.
        /// </summary>
        public long flags
        {
            get { return _flags; }
            set
            {
                this.setFieldIfDifferent(ref this._flags, value, "flags");
            }
        }

        /// <summary>
        ///  Refers to the backing table for this DataObject.
        /// </summary>
        public static string TableName
        {
            get
            {
                if (_tableName == null)
                {
                    // The class name is used here. Renaming the class changes this value but not
                    // the literal "envelopexuser" given to TableDefinition.
                    _tableName = typeof(envelopexuser).Name;
                }

                return _tableName;
            }
        }

        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            builder.SetMapAction(delegate(IDataObjectMapper objectMapper)
            {
                // The mapping order matches the column array, and each field is passed by
                // reference so the mapper can read or assign it.
                objectMapper.MapColumn(ref _envelopenum, Columns.ENVELOPENUM);
                objectMapper.MapColumn(ref _usernum, Columns.USERNUM);
                objectMapper.MapColumn(ref _flags, Columns.FLAGS);
            });
        }
        /// <summary>
        /// This stays empty because both key values are supplied by the caller. No column has an
        /// identity or MaxNumKey setting.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
        }
        /// <summary>
        /// This flag denotes whether we shouldn't use the standard key generation algorithm available in the DataObject class.
        /// </summary>
        public override bool UseNonStandardKeyGeneration{get{return false;}}
       internal static TableDefinition initTableDef()
        {
            ColumnDefinition[] cols = new ColumnDefinition[3];
            cols[0]=new ColumnDefinition("envelopenum",DataType.Integer);
            cols[0].Property="_envelopenum";
            cols[0].IsPrimary=true;
            cols[0].IsIdentity=false;
            cols[0].MaxNumKey=0;
            cols[1]=new ColumnDefinition("usernum",DataType.Integer);
            cols[1].Property="_usernum";
            cols[1].IsPrimary=true;
            cols[1].IsIdentity=false;
            cols[1].MaxNumKey=0;
            cols[2]=new ColumnDefinition("flags",DataType.Integer);
            cols[2].Property="_flags";
            cols[2].IsPrimary=false;
            cols[2].IsIdentity=false;
            cols[2].MaxNumKey=0;
            IndexDefinition[] indexes =new IndexDefinition[1]; 
                        // This index is on usernum, the second key column, so queries by user
                        // alone are covered.
                        indexes[0]=new IndexDefinition("envelopexuser1",new ColumnDefinition[] {cols[1]},DbSpace.Metadata);
            return new TableDefinition("envelopexuser",cols,indexes,DbSpace.Metadata,typeof(envelopexuser),"dranerel");
        }
        /// <summary>
        ///  Supplies database column names backing the properties of this object.
        /// </summary>
        public static class ColumnNames
        {
            public const string ENVELOPENUM = "envelopenum";
            public const string USERNUM = "usernum";
            public const string FLAGS = "flags";
        }

        /// <summary>
        ///  Provides DatabaseColumn objects for interacting with a Database.
        /// </summary>
        public static class Columns
        {

            public static readonly IntegerColumn ENVELOPENUM = DatabaseColumn.Create<IntegerColumn>("envelopenum", _tableDef);
            public static readonly IntegerColumn USERNUM = DatabaseColumn.Create<IntegerColumn>("usernum", _tableDef);
            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);

            /// <summary>
            /// The All set keeps the same column order as the definition.
            /// </summary>
            public static readonly Meldanix.Data.AllColumns All = Meldanix.Data.DatabaseColumn.Create(new Meldanix.Data.DatabaseColumn[] { ENVELOPENUM, USERNUM, FLAGS });
        }
    }
}
