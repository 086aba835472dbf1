/*
 * Holds one row of the envelopexitem table as a serializable DataObject. Each row pairs a docnum
 * with an envelopenum and carries a doctype and docrevnum. A single static TableDefinition, built
 * once by initTableDef, declares four integer columns, makes docnum and envelopenum together the
 * primary key, and adds one index. The nested Columns class creates typed column handles from that
 * same definition. InitializeColumns pairs each backing field with its handle, so the mapper reads
 * and writes the fields directly. Property setters pass the field by reference and the column name
 * to setFieldIfDifferent.
 */
namespace FenteLor
{
    using System;
    using Meldanix.Data;
    ///<Summary>envelopexitem</Summary>
    [Serializable()]
    public sealed class envelopexitem : DataObject
    {
        private long _docnum;
        private long _envelopenum;
        private long _doctype;
        private long _docrevnum;
        [NonSerialized()]
        private static TableDefinition _tableDef = initTableDef();
        private static string _tableName;

        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        /// <summary>
        /// This is one half of the composite primary key with envelopenum. A row is identified only
        /// when both hold the intended values.
        /// </summary>
        public long docnum
        {
            get { return _docnum; }
            set
            {
                this.setFieldIfDifferent(ref this._docnum, value, "docnum");
            }
        }

        public long envelopenum
        {
            get { return _envelopenum; }
            set
            {
                this.setFieldIfDifferent(ref this._envelopenum, value, "envelopenum");
            }
        }

        public long doctype
        {
            get { return _doctype; }
            set
            {
                this.setFieldIfDifferent(ref this._doctype, value, "doctype");
            }
        }

        public long docrevnum
        {
            get { return _docrevnum; }
            set
            {
                this.setFieldIfDifferent(ref this._docrevnum, value, "docrevnum");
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
                    // The name comes from the class name. It matches the literal passed to
                    // TableDefinition only while the two are kept the same. If two threads make
                    // the first call together, both store the same string.
                    _tableName = typeof(envelopexitem).Name;
                }

                return _tableName;
            }
        }

        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            builder.SetMapAction(delegate(IDataObjectMapper objectMapper)
            {
                // The mapper gets each field by reference, so the same delegate can fill the
                // object from a row or read values out of it. The order follows the column array
                // in initTableDef.
                objectMapper.MapColumn(ref _docnum, Columns.DOCNUM);
                objectMapper.MapColumn(ref _envelopenum, Columns.ENVELOPENUM);
                objectMapper.MapColumn(ref _doctype, Columns.DOCTYPE);
                objectMapper.MapColumn(ref _docrevnum, Columns.DOCREVNUM);
            });
        }

        /// <summary>
        /// This is empty because no column is an identity or has a nonzero MaxNumKey. Callers must
        /// supply both key values themselves.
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
            // Code below refers to columns by position, so reordering this array changes which
            // column the index uses. For example, cols[1] is envelopenum.
            ColumnDefinition[] cols = new ColumnDefinition[4];
            cols[0]=new ColumnDefinition("docnum",DataType.Integer);
            cols[0].Property="_docnum";
            cols[0].IsPrimary=true;
            cols[0].IsIdentity=false;
            cols[0].MaxNumKey=0;
            cols[1]=new ColumnDefinition("envelopenum",DataType.Integer);
            cols[1].Property="_envelopenum";
            cols[1].IsPrimary=true;
            cols[1].IsIdentity=false;
            cols[1].MaxNumKey=0;
            cols[2]=new ColumnDefinition("doctype",DataType.Integer);
            cols[2].Property="_doctype";
            cols[2].IsPrimary=false;
            cols[2].IsIdentity=false;
            cols[2].MaxNumKey=0;
            cols[3]=new ColumnDefinition("docrevnum",DataType.Integer);
            cols[3].Property="_docrevnum";
            cols[3].IsPrimary=false;
            cols[3].IsIdentity=false;
            cols[3].MaxNumKey=0;
            IndexDefinition[] indexes =new IndexDefinition[1]; 
                        // This index covers only envelopenum, the second key column. Lookups by
                        // envelope alone get an index of their own.
                        indexes[0]=new IndexDefinition("envelopexitem1",new ColumnDefinition[] {cols[1]},DbSpace.Metadata);
            return new TableDefinition("envelopexitem",cols,indexes,DbSpace.Metadata,typeof(envelopexitem),"dranerel");
        }
        /// <summary>
        ///  Supplies database column names backing the properties of this object.
        /// </summary>
        public static class ColumnNames
        {
            public const string DOCNUM = "docnum";
            public const string ENVELOPENUM = "envelopenum";
            public const string DOCTYPE = "doctype";
            public const string DOCREVNUM = "docrevnum";
        }

        /// <summary>
        ///  Provides DatabaseColumn objects for interacting with a Database.
        /// </summary>
        public static class Columns
        {

            public static readonly IntegerColumn DOCNUM = DatabaseColumn.Create<IntegerColumn>("docnum", _tableDef);
            public static readonly IntegerColumn ENVELOPENUM = DatabaseColumn.Create<IntegerColumn>("envelopenum", _tableDef);
            public static readonly IntegerColumn DOCTYPE = DatabaseColumn.Create<IntegerColumn>("doctype", _tableDef);
            public static readonly IntegerColumn DOCREVNUM = DatabaseColumn.Create<IntegerColumn>("docrevnum", _tableDef);

            /// <summary>
            /// The handles are listed in the same order as the columns in the table definition.
            /// </summary>
            public static readonly Meldanix.Data.AllColumns All = Meldanix.Data.DatabaseColumn.Create(new Meldanix.Data.DatabaseColumn[] { DOCNUM, ENVELOPENUM, DOCTYPE, DOCREVNUM });
        }
    }
}
