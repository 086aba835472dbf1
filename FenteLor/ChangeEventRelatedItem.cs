/*
 * Maps one row of the changeeventrelateditem table to an object with four long fields, all stored
 * as integer columns. initTableDef builds a static TableDefinition with no primary column and two
 * non-unique indexes. The nested Columns class creates typed columns against that definition, and
 * InitializeColumns binds the fields for the mapper. Setters pass each edit and its column name to
 * the base class helper. SetMaxnumKey is empty, so the caller must set every value, including
 * changeeventnum.
 */
#region Auto Generated Code
using System;
using Meldanix.ADCU;
using Meldanix.Data;
using Microsoft.Extensions.Logging;

namespace FenteLor
{
    /// <summary>
    /// changeeventrelateditem
    /// </summary>	
    [Serializable()]
    public sealed class changeeventrelateditem : DataObject
    {      
        #region DataObject
        /// <summary>
        /// Every instance shares the single static definition built by initTableDef.
        /// </summary>
        protected internal override TableDefinition GetTableDefinition() => _tableDef;
        #endregion DataObject

        #region Column Names
        #region ColumnNames Class
        /// <summary>
        /// Must stay in step with Columns and with initTableDef, since the names are repeated there
        /// as plain strings.
        /// </summary>
        public static class ColumnNames
        {
            public const string CHANGEEVENTNUM = "changeeventnum";
            public const string RELATEDITEMTYPE = "relateditemtype";
            public const string RELATEDITEMID = "relateditemid";
            public const string RELATIONSHIPTYPE = "relationshiptype";
        }
        #endregion ColumnNames Class
        #endregion Column Names

        #region Columns
        #region Columns Class
        public static class Columns
        {
            /// <summary>
            /// These columns read _tableDef during static initialization, so initTableDef must
            /// build its columns from strings and never refer to Columns, or they would see a null
            /// definition.
            /// </summary>
            public static readonly IntegerColumn CHANGEEVENTNUM = DatabaseColumn.Create<IntegerColumn>("changeeventnum", _tableDef);
            public static readonly IntegerColumn RELATEDITEMTYPE = DatabaseColumn.Create<IntegerColumn>("relateditemtype", _tableDef);
            public static readonly IntegerColumn RELATEDITEMID = DatabaseColumn.Create<IntegerColumn>("relateditemid", _tableDef);
            public static readonly IntegerColumn RELATIONSHIPTYPE = DatabaseColumn.Create<IntegerColumn>("relationshiptype", _tableDef);
            public static readonly AllColumns All = DatabaseColumn.Create(CHANGEEVENTNUM, RELATEDITEMTYPE, RELATEDITEMID, RELATIONSHIPTYPE);
        }
        #endregion Columns Class
        #endregion Columns

        #region Class

        #region Constructors

        #endregion Constructors

        #region Fields
        /// <summary>
        /// All four fields start at zero and nothing in this class fills them, so a zero is written
        /// as-is unless the caller assigns a value.
        /// </summary>
        private long _changeeventnum;
        private long _relateditemtype;
        private long _relateditemid;
        private long _relationshiptype;
        [NonSerialized()]
        private static TableDefinition _tableDef = initTableDef();
        #endregion Fields

        #region Properties
        public long changeeventnum 
        {
            get{ return _changeeventnum; }
            set 
            {
                // Passes the field by reference and its column name so the base class helper can
                // work on the stored value for that column.
                setFieldIfDifferent(ref _changeeventnum, value, ColumnNames.CHANGEEVENTNUM);
            }
        }
        public long relateditemtype 
        {
            get{ return _relateditemtype; }
            set 
            {
                setFieldIfDifferent(ref _relateditemtype, value, ColumnNames.RELATEDITEMTYPE);
            }
        }
        public long relateditemid 
        {
            get{ return _relateditemid; }
            set 
            {
                setFieldIfDifferent(ref _relateditemid, value, ColumnNames.RELATEDITEMID);
            }
        }
        public long relationshiptype 
        {
            get{ return _relationshiptype; }
            set 
            {
                setFieldIfDifferent(ref _relationshiptype, value, ColumnNames.RELATIONSHIPTYPE);
            }
        }
        #endregion Properties


        #region Table Definition and Column Mapping
        private static string _tableName = null;
        public static string TableName
        {
            get { 
                if (_tableName == null)
                {
                    // Computed once and cached. It returns the class name, which equals the table
                    // name only while the two are kept the same by hand.
                    _tableName = typeof(changeeventrelateditem).Name;
                }
                return _tableName; 
            }
        }

        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // The mapper fills the fields directly by reference, so loaded values bypass the
            // property setters.
            builder.SetMapAction(objectMapper =>
            {
                objectMapper.MapColumn(ref _changeeventnum, Columns.CHANGEEVENTNUM);
                objectMapper.MapColumn(ref _relateditemtype, Columns.RELATEDITEMTYPE);
                objectMapper.MapColumn(ref _relateditemid, Columns.RELATEDITEMID);
                objectMapper.MapColumn(ref _relationshiptype, Columns.RELATIONSHIPTYPE);
            });
        }

        /// <summary>
        /// Set the primary key using the method defined by the table, in this case MaxNum
        /// </summary>
        /// <param name="dataSourceName"></param>
        public override void SetMaxnumKey(string dataSourceName)
        {
        }

        /// <summary>
        /// If table primary key uses non-standard key generation method define here
        /// </summary>
        public override bool UseNonStandardKeyGeneration
        {
            // Standard key generation is reported, yet no column is primary, so this class
            // produces no key itself.
            get { return false; }
        }

        #region Table Definition
        internal static TableDefinition initTableDef()
        {
            // The Property strings must name the backing fields exactly. The compiler does not
            // check them, so renaming a field requires editing the string too.
            var columns = new[]
            {
                new ColumnDefinition("changeeventnum", DataType.Int){ Property="_changeeventnum", IsPrimary=false, IsIdentity=false, MaxNumKey=0} ,
                new ColumnDefinition("relateditemtype", DataType.Int){ Property="_relateditemtype", IsPrimary=false, IsIdentity=false, MaxNumKey=0} ,
                new ColumnDefinition("relateditemid", DataType.Int){ Property="_relateditemid", IsPrimary=false, IsIdentity=false, MaxNumKey=0} ,
                new ColumnDefinition("relationshiptype", DataType.Int){ Property="_relationshiptype", IsPrimary=false, IsIdentity=false, MaxNumKey=0} };

            // changeeventrelateditem2 is a composite index on relateditemtype followed by
            // relateditemid (columns[1], columns[2]), so relateditemtype is its leading column.
            // Both indexes refer to positions in columns, so reordering that array changes what
            // they cover.
            var indexes = new[]
            {
                new IndexDefinition("changeeventrelateditem1", new[] {columns[0]}),
                new IndexDefinition("changeeventrelateditem2", new[] {columns[1], columns[2]})};

            return new TableDefinition("changeeventrelateditem", columns, indexes, DbSpace.Data, typeof(changeeventrelateditem), "dranerel" );
        }
        #endregion Table Definition

        #endregion Table Definition and Column Mapping

        #endregion Class
    }
}
#endregion Auto Generated Code
