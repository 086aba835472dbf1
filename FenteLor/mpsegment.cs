/*
 * Maps one row of the mpsegment table onto a serializable DataObject with six fields, none of them
 * a primary key. initTableDef builds the static definition kept in _tableDef; GetTableDefinition
 * hands it to the base class, and the nested Columns class reads it to create typed column
 * objects. InitializeColumns registers a delegate that binds each private field by reference to
 * its Columns entry. The public setters send every write through setFieldIfDifferent. SetMaxnumKey
 * does nothing, so callers supply every value themselves.
 */
namespace FenteLor
{
    using System;
    using System.Collections.Generic;
    using Meldanix.Data;
    using FenteLor.Common;

    [Serializable]
    public sealed class mpsegment : DataObject
    {
        private long _mpsegmentsetnum;
        private long _actiontype;
        /// <summary>
        /// Both date fields start from the shared default date in Default rather than
        /// default(DateTime), so an object never given a date holds that value.
        /// </summary>
        private System.DateTime _starttime = Default.ONBASE_DEFAULT_DATETIME;
        private System.DateTime _endtime = Default.ONBASE_DEFAULT_DATETIME;
        private long _seqnum;
        private long _flags;
        private static string _tableName;

        /// <summary>
        /// Returns the one static definition, so every mpsegment instance describes the same table.
        /// </summary>
        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }
        
        public long mpsegmentsetnum 
        {
            get { return this._mpsegmentsetnum; }
            // Each setter passes the field by reference together with nameof the property, so the
            // name stays correct if the property is renamed; every property below follows the same
            // pattern.
            set { this.setFieldIfDifferent<long>(ref this._mpsegmentsetnum, value, nameof(mpsegmentsetnum)); }
        }

        public long actiontype 
        {
            get { return this._actiontype; }
            set { this.setFieldIfDifferent<long>(ref this._actiontype, value, nameof(actiontype)); }
        }

        public System.DateTime starttime
        {
            get { return this._starttime; }
            set { this.setFieldIfDifferent<System.DateTime>(ref _starttime, value, nameof(starttime)); }
        }

        public System.DateTime endtime
        {
            get { return this._endtime; }
            set { this.setFieldIfDifferent<System.DateTime>(ref _endtime, value, nameof(endtime)); }
        }

        public long seqnum 
        {
            get { return this._seqnum; }
            set { this.setFieldIfDifferent<long>(ref this._seqnum, value, nameof(seqnum)); }
        }

        public long flags 
        {
            get { return this._flags; }
            set { this.setFieldIfDifferent<long>(ref this._flags, value, nameof(flags)); }
        }

        public static string TableName
        {
            get
            {
                if (_tableName == null)
                {
                    // typeof(mpsegment).Name yields "mpsegment", the same string initTableDef
                    // passes to TableDefinition; renaming the class would change this value but
                    // not that literal.
                    _tableName = typeof(mpsegment).Name;
                }
                return _tableName;
            }
        }

        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // The delegate captures this instance, so each object maps its own private fields; the
            // six calls cover the six entries of Columns.All.
            builder.SetMapAction(delegate (IDataObjectMapper objectMapper)
            {
                objectMapper.MapColumn(ref _mpsegmentsetnum, Columns.MPSEGMENTSETNUM);
                objectMapper.MapColumn(ref _actiontype, Columns.ACTIONTYPE);
                objectMapper.MapColumn(ref _starttime, Columns.STARTTIME);
                objectMapper.MapColumn(ref _endtime, Columns.ENDTIME);
                objectMapper.MapColumn(ref _seqnum, Columns.SEQNUM);
                objectMapper.MapColumn(ref _flags, Columns.FLAGS);
            });
        }

        /// <summary>
        /// Left empty because every ColumnDefinition has IsPrimary=false and MaxNumKey=0, so there
        /// is no key to fill.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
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
            // Property names the backing field as a plain string that the compiler does not check,
            // so a renamed field needs its entry here updated by hand.
            ColumnDefinition[] columns = new ColumnDefinition[]
            {
            new ColumnDefinition("mpsegmentsetnum", Meldanix.Data.DataType.NumUint4) { Property="_mpsegmentsetnum", IsPrimary=false, IsIdentity=false, MaxNumKey=0 }, 
            new ColumnDefinition("actiontype", Meldanix.Data.DataType.NumUint4) { Property="_actiontype", IsPrimary=false, IsIdentity=false, MaxNumKey=0 }, 
            new ColumnDefinition("starttime", Meldanix.Data.DataType.DateTime) { Property="_starttime", IsPrimary=false, IsIdentity=false, MaxNumKey=0 }, 
            new ColumnDefinition("endtime", Meldanix.Data.DataType.DateTime) { Property="_endtime", IsPrimary=false, IsIdentity=false, MaxNumKey=0 }, 
            new ColumnDefinition("seqnum", Meldanix.Data.DataType.NumUint4) { Property="_seqnum", IsPrimary=false, IsIdentity=false, MaxNumKey=0 }, 
            new ColumnDefinition("flags", Meldanix.Data.DataType.NumUint4) { Property="_flags", IsPrimary=false, IsIdentity=false, MaxNumKey=0 }, 
            };

            // columns[0] is mpsegmentsetnum, the same column name as the key of mpsegmentset. The
            // index depends on array position, so reordering the array above would move it to
            // another column.
            IndexDefinition[] indexes = new IndexDefinition[]
            {
            new IndexDefinition("mpsegment1", new ColumnDefinition[] { columns[0] }, DbSpace.PUBLIC), 
            };

            return new Meldanix.Data.TableDefinition("mpsegment", columns, indexes, DbSpace.PUBLIC, typeof(mpsegment), "dranerel");
            #endregion
        }

        public mpsegment()
        {
            #region Initialize Non-Default Fields
            #endregion
        }
        public static class Columns
        {
            public static readonly Meldanix.Data.IntegerColumn MPSEGMENTSETNUM = DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("mpsegmentsetnum", _tableDef);
            public static readonly Meldanix.Data.IntegerColumn ACTIONTYPE = DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("actiontype", _tableDef);
            public static readonly Meldanix.Data.DateTimeColumn STARTTIME = DatabaseColumn.Create<Meldanix.Data.DateTimeColumn>("starttime", _tableDef);
            public static readonly Meldanix.Data.DateTimeColumn ENDTIME = DatabaseColumn.Create<Meldanix.Data.DateTimeColumn>("endtime", _tableDef);
            public static readonly Meldanix.Data.IntegerColumn SEQNUM = DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("seqnum", _tableDef);
            public static readonly Meldanix.Data.IntegerColumn FLAGS = DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("flags", _tableDef);
            /// <summary>
            /// Declared after the six fields because static initializers run in textual order;
            /// moved above them, All would collect nulls. The markers give each column's position,
            /// which matches initTableDef.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create
            ((IEnumerable<DatabaseColumn>)new DatabaseColumn[] {
				mpsegment.Columns.MPSEGMENTSETNUM               /* 0*/,
				mpsegment.Columns.ACTIONTYPE                    /* 1*/,
				mpsegment.Columns.STARTTIME                     /* 2*/,
				mpsegment.Columns.ENDTIME                       /* 3*/,
				mpsegment.Columns.SEQNUM                        /* 4*/,
				mpsegment.Columns.FLAGS                         /* 5*/
            });
        }
        /// <summary>
        /// Compile-time constants, usable where a constant is required (attribute arguments, switch
        /// labels), which the readonly Columns fields cannot be.
        /// </summary>
        public static class ColumnNames
        {
            public const string MPSEGMENTSETNUM = "mpsegmentsetnum";
            public const string ACTIONTYPE = "actiontype";
            public const string STARTTIME = "starttime";
            public const string ENDTIME = "endtime";
            public const string SEQNUM = "seqnum";
            public const string FLAGS = "flags";
        }
    }
}
