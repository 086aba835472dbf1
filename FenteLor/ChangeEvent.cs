/*
 * Maps one row of the changeevent table to an object with five fields, one per column. A static
 * TableDefinition built once by initTableDef describes the columns, their types and sizes, the
 * primary key and the indexes. The nested Columns class creates typed column objects against that
 * definition. InitializeColumns binds each backing field to its column so the mapper can load and
 * save rows, and each property setter passes edits with its ColumnNames string to the base class
 * helper. SetMaxnumKey fills the primary key from the legacy key generator, but only while the key
 * is still zero.
 */
#region Auto Generated Code
using System;
using Meldanix.ADCU;
using Meldanix.Data;
using Microsoft.Extensions.Logging;

namespace FenteLor
{
    /// <summary>
    /// changeevent
    /// </summary>	
    [Serializable()]
    public sealed class changeevent : DataObject
    {      
        #region DataObject
        /// <summary>
        /// Hands the base class the one static definition shared by every instance, so no instance
        /// builds its own.
        /// </summary>
        protected internal override TableDefinition GetTableDefinition() => _tableDef;
        #endregion DataObject

        #region Column Names
        #region ColumnNames Class
        /// <summary>
        /// Plain name strings used by the property setters. Each must match the name given in
        /// Columns and in the ColumnDefinition in initTableDef, because the three lists are kept in
        /// step by hand.
        /// </summary>
        public static class ColumnNames
        {
            public const string CHANGEEVENTNUM = "changeeventnum";
            public const string DATECHANGED = "datechanged";
            public const string USERNUM = "usernum";
            public const string EVENTSOURCE = "eventsource";
            public const string DESCRIPTION = "description";
        }
        #endregion ColumnNames Class
        #endregion Column Names

        #region Columns
        #region Columns Class
        public static class Columns
        {
            /// <summary>
            /// Each column is created against _tableDef, so the outer class's static fields must be
            /// set first. For that reason initTableDef builds its columns from strings and must not
            /// read Columns, or these columns would be created while _tableDef is still null.
            /// </summary>
            public static readonly IntegerColumn CHANGEEVENTNUM = DatabaseColumn.Create<IntegerColumn>("changeeventnum", _tableDef);
            public static readonly DateTimeColumn DATECHANGED = DatabaseColumn.Create<DateTimeColumn>("datechanged", _tableDef);
            public static readonly IntegerColumn USERNUM = DatabaseColumn.Create<IntegerColumn>("usernum", _tableDef);
            public static readonly IntegerColumn EVENTSOURCE = DatabaseColumn.Create<IntegerColumn>("eventsource", _tableDef);
            public static readonly CharColumn DESCRIPTION = DatabaseColumn.Create<CharColumn>("description", _tableDef);
            /// <summary>
            /// All lists the five columns in table order.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(CHANGEEVENTNUM, DATECHANGED, USERNUM, EVENTSOURCE, DESCRIPTION);
        }
        #endregion Columns Class
        #endregion Columns

        #region Class

        #region Constructors

        #endregion Constructors

        #region Fields
        private long _changeeventnum;
        /// <summary>
        /// String and DateTime fields start from shared defaults in Common.Default. The long fields
        /// start at zero, which SetMaxnumKey reads as an unset key.
        /// </summary>
        private DateTime _datechanged = Common.Default.ONBASE_DEFAULT_DATETIME;
        private long _usernum;
        private long _eventsource;
        private string _description = Common.Default.ONBASE_DEFAULT_STRING;
        [NonSerialized()]
        private static TableDefinition _tableDef = initTableDef();
        #endregion Fields

        #region Properties
        public long changeeventnum 
        {
            get{ return _changeeventnum; }
            set 
            {
                // Passes the field by reference together with its column name, so the base class
                // helper works on the field itself and knows which column the value belongs to.
                setFieldIfDifferent(ref _changeeventnum, value, ColumnNames.CHANGEEVENTNUM);
            }
        }
        public DateTime datechanged 
        {
            get{ return _datechanged; }
            set 
            {
                setFieldIfDifferent(ref _datechanged, value, ColumnNames.DATECHANGED);
            }
        }
        public long usernum 
        {
            get{ return _usernum; }
            set 
            {
                setFieldIfDifferent(ref _usernum, value, ColumnNames.USERNUM);
            }
        }
        public long eventsource 
        {
            get{ return _eventsource; }
            set 
            {
                setFieldIfDifferent(ref _eventsource, value, ColumnNames.EVENTSOURCE);
            }
        }
        public string description 
        {
            get{ return _description; }
            set 
            {
                setFieldIfDifferent(ref _description, value, ColumnNames.DESCRIPTION);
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
                    // Computed on first read and then cached. It yields the class name
                    // "changeevent", the same text passed to TableDefinition, so renaming the
                    // class would change this value but not the table name.
                    _tableName = typeof(changeevent).Name;
                }
                return _tableName; 
            }
        }

        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // The mapper writes straight into the backing fields by reference, not through the
            // property setters, so the setter helper is not called for values loaded here.
            builder.SetMapAction(objectMapper =>
            {
                objectMapper.MapColumn(ref _changeeventnum, Columns.CHANGEEVENTNUM);
                objectMapper.MapColumn(ref _datechanged, Columns.DATECHANGED);
                objectMapper.MapColumn(ref _usernum, Columns.USERNUM);
                objectMapper.MapColumn(ref _eventsource, Columns.EVENTSOURCE);
                objectMapper.MapColumn(ref _description, Columns.DESCRIPTION);
            });
        }

        /// <summary>
        /// Set the primary key using the method defined by the table, in this case MaxNum
        /// </summary>
        /// <param name="dataSourceName"></param>
        public override void SetMaxnumKey(string dataSourceName)
        {
            // Zero is what a new object holds, so only an unset key is filled: a fresh object gets
            // a generated key, while one already holding 42 keeps 42. The key is assigned through
            // the property, so it passes through the same setter helper as any other edit.
            if (this.changeeventnum == 0)
            {
                this.changeeventnum = FenteLor.KeyGenerator.GenerateLegacyKey(dataSourceName, FenteLor.LegacyKeys.ChangeEventNum);
            }
        }

        /// <summary>
        /// If table primary key uses non-standard key generation method define here
        /// </summary>
        public override bool UseNonStandardKeyGeneration
        {
            get { return false; }
        }

        #region Table Definition
        internal static TableDefinition initTableDef()
        {
            // Property names each backing field as a string the compiler does not check, so
            // renaming a field means editing it here too. changeeventnum is the only primary
            // column and the only one with a non-zero MaxNumKey.
            var columns = new[]
            {
                new ColumnDefinition("changeeventnum", DataType.Int){ Property="_changeeventnum", IsPrimary=true, IsIdentity=false, MaxNumKey=1388} ,
                new ColumnDefinition("datechanged", DataType.DateTime){ Property="_datechanged", IsPrimary=false, IsIdentity=false, MaxNumKey=0} ,
                new ColumnDefinition("usernum", DataType.Int){ Property="_usernum", IsPrimary=false, IsIdentity=false, MaxNumKey=0} ,
                new ColumnDefinition("eventsource", DataType.Int){ Property="_eventsource", IsPrimary=false, IsIdentity=false, MaxNumKey=0} ,
                new ColumnDefinition("description", DataType.Char, 255){ Property="_description", IsPrimary=false, IsIdentity=false, MaxNumKey=0} };

            // Indexes refer to columns by array position, so reordering the columns changes what
            // is indexed. changeevent1 is unique on changeeventnum, and changeevent2 is a
            // non-unique index on datechanged.
            var indexes = new[]
            {
                new IndexDefinition("changeevent1", new[] {columns[0]}) {IsUnique = true },
                new IndexDefinition("changeevent2", new[] {columns[1]})};

            return new TableDefinition("changeevent", columns, indexes, DbSpace.Data, typeof(changeevent), "dranerel" );
        }
        #endregion Table Definition

        #endregion Table Definition and Column Mapping

        #endregion Class
    }
}
#endregion Auto Generated Code
