/*
 * Maps one row of the notificationversion table to an object with seven typed fields, each exposed
 * through a property whose setter passes changes to the base class's setFieldIfDifferent. A static
 * TableDefinition, built once by initTableDef, describes the columns, the primary key and two
 * indexes. The nested Columns class creates its column objects from that same definition, and
 * InitializeColumns binds each private field to its column for the base class's mapper.
 * SetMaxnumKey fills the primary key from KeyGenerator only while it is still zero, so a key the
 * caller has already set is kept.
 */
using Meldanix.Data;

using System;
using System.Collections.Generic;
using FenteLor.Common;

namespace FenteLor
{
    /// <summary>
    /// Data object for the 'notificationversion' table.
    /// </summary>
    [Serializable]    
    public sealed class notificationversion : DataObject
    {
        /// <summary>
        /// Only the string and DateTime fields get explicit defaults here; the long fields start at
        /// 0, which is the value SetMaxnumKey treats as having no key yet.
        /// </summary>
        public notificationversion() : base()
        {       
        
            // Set Default Values.         
            this._vercomment = Default.ONBASE_DEFAULT_STRING;            
            this._lastmodified = Default.ONBASE_DEFAULT_DATETIME;            
                    
        }

        /// <summary>
        /// TableDefinition for the 'notificationversion' table.
        /// </summary>
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();

        /// <summary>
        /// Returns the shared static definition, so every instance reports the same object rather
        /// than building its own.
        /// </summary>
        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }
    
        /// <summary>
        /// The mapper in InitializeColumns writes these fields directly, and the setters write them
        /// otherwise; initTableDef spells out these field names as Property strings, which the
        /// compiler does not check, so a rename must be repeated there by hand.
        /// </summary>
        private long _notivernum;        
        private long _notilistnum;        
        private long _notiversion;        
        private long _flags;        
        private string _vercomment;        
        private long _usernum;        
        private DateTime _lastmodified;        

        public long notivernum 
        {
            get 
            {
                return _notivernum;
            }
            set 
            {
                // Each setter passes the field by reference with the new value and the column
                // name, leaving the store to the base class; the name string has to stay equal to
                // the matching ColumnNames entry.
                this.setFieldIfDifferent<long>(ref _notivernum, value, "notivernum");                  
            }
        }

        public long notilistnum 
        {
            get 
            {
                return _notilistnum;
            }
            set 
            {
                this.setFieldIfDifferent<long>(ref _notilistnum, value, "notilistnum");                  
            }
        }

        public long notiversion 
        {
            get 
            {
                return _notiversion;
            }
            set 
            {
                this.setFieldIfDifferent<long>(ref _notiversion, value, "notiversion");                  
            }
        }

        public long flags 
        {
            get 
            {
                return _flags;
            }
            set 
            {
                this.setFieldIfDifferent<long>(ref _flags, value, "flags");                  
            }
        }

        public string vercomment 
        {
            get 
            {
                return _vercomment;
            }
            set 
            {
                this.setFieldIfDifferent<string>(ref _vercomment, value, "vercomment");                  
            }
        }

        public long usernum 
        {
            get 
            {
                return _usernum;
            }
            set 
            {
                this.setFieldIfDifferent<long>(ref _usernum, value, "usernum");                  
            }
        }

        public DateTime lastmodified 
        {
            get 
            {
                return _lastmodified;
            }
            set 
            {
                this.setFieldIfDifferent<DateTime>(ref _lastmodified, value, "lastmodified");                  
            }
        }
    
        private static string _tableName;
        /// <summary>
        /// Caches typeof(notificationversion).Name on first read, which today equals the table name
        /// given to TableDefinition; renaming the class would change this value but not the
        /// definition. Concurrent first reads simply compute the same string.
        /// </summary>
        public static string TableName 
        {
            get 
            {
                if (_tableName == null)
                {
                    _tableName = typeof(notificationversion).Name;
                }
                return _tableName;
            }
        }   

        /// <summary>
        /// Each column is created from the outer _tableDef, so reading any of them first forces the
        /// outer class's static initialization and with it the table definition.
        /// </summary>
        public static class Columns
        {
            public static readonly IntegerColumn NOTIVERNUM = DatabaseColumn.Create<IntegerColumn>("notivernum", _tableDef);
            public static readonly IntegerColumn NOTILISTNUM = DatabaseColumn.Create<IntegerColumn>("notilistnum", _tableDef);
            public static readonly IntegerColumn NOTIVERSION = DatabaseColumn.Create<IntegerColumn>("notiversion", _tableDef);
            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
            public static readonly CharColumn VERCOMMENT = DatabaseColumn.Create<CharColumn>("vercomment", _tableDef);
            public static readonly IntegerColumn USERNUM = DatabaseColumn.Create<IntegerColumn>("usernum", _tableDef);
            public static readonly DateTimeColumn LASTMODIFIED = DatabaseColumn.Create<DateTimeColumn>("lastmodified", _tableDef);
            /// <summary>
            /// Static initializers run in textual order, so All must stay below the seven fields it
            /// lists; moved above them, it would capture null entries.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create((IEnumerable<DatabaseColumn>)new DatabaseColumn[] { NOTIVERNUM, NOTILISTNUM, NOTIVERSION, FLAGS, VERCOMMENT, USERNUM, LASTMODIFIED });
        }

        /// <summary>
        /// Plain constants for naming columns as text; they must stay in step with the strings used
        /// in Columns, the setters and initTableDef.
        /// </summary>
        public static class ColumnNames
        {
            public const string NOTIVERNUM = "notivernum";
            public const string NOTILISTNUM = "notilistnum";
            public const string NOTIVERSION = "notiversion";
            public const string FLAGS = "flags";
            public const string VERCOMMENT = "vercomment";
            public const string USERNUM = "usernum";
            public const string LASTMODIFIED = "lastmodified";
        }
        /// <summary>
        /// The mapper receives each backing field by reference, so loaded values land in the fields
        /// directly and do not pass through the property setters.
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            builder.SetMapAction((objectMapper) =>
            {
                objectMapper.MapColumn(ref _notivernum, Columns.NOTIVERNUM);
                objectMapper.MapColumn(ref _notilistnum, Columns.NOTILISTNUM);
                objectMapper.MapColumn(ref _notiversion, Columns.NOTIVERSION);
                objectMapper.MapColumn(ref _flags, Columns.FLAGS);
                objectMapper.MapColumn(ref _vercomment, Columns.VERCOMMENT);
                objectMapper.MapColumn(ref _usernum, Columns.USERNUM);
                objectMapper.MapColumn(ref _lastmodified, Columns.LASTMODIFIED);
            });
        }
        /// <summary>
        /// Assigns a generated key only while notivernum is still 0. A key set by the caller is
        /// therefore kept, and a second call does not draw another key. The assignment goes through
        /// the property, so it is stored like any other change.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {            
            if (this.notivernum == 0)
            {
                this.notivernum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.NotificationVersionNum);
            }        
        }

        public override bool UseNonStandardKeyGeneration
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Builds the schema for the static field. It has seven columns in the same order as the
        /// backing fields, notivernum as the only primary key and vercomment as a Char column of
        /// length 250.
        /// </summary>
        internal static TableDefinition initTableDef()
        {

            ColumnDefinition[] columns = {
                new ColumnDefinition("notivernum", DataType.Integer) {Property = "_notivernum", IsPrimary = true, IsIdentity = false, MaxNumKey = 1109}
                , new ColumnDefinition("notilistnum", DataType.Integer) {Property = "_notilistnum", IsPrimary = false, IsIdentity = false}
                , new ColumnDefinition("notiversion", DataType.Integer) {Property = "_notiversion", IsPrimary = false, IsIdentity = false}
                , new ColumnDefinition("flags", DataType.Integer) {Property = "_flags", IsPrimary = false, IsIdentity = false}
                , new ColumnDefinition("vercomment", DataType.Char, 250) {Property = "_vercomment", IsPrimary = false, IsIdentity = false}
                , new ColumnDefinition("usernum", DataType.Integer) {Property = "_usernum", IsPrimary = false, IsIdentity = false}
                , new ColumnDefinition("lastmodified", DataType.DateTime) {Property = "_lastmodified", IsPrimary = false, IsIdentity = false}            
            };

            // The indexes pick columns by array position: notificationversion1 is unique on
            // columns[0] (notivernum), and notificationversion2 is non-unique on columns[1]
            // (notilistnum). Inserting or reordering columns above would change what they cover.
            IndexDefinition[] indexes = 
            {
                 new IndexDefinition("notificationversion1", new ColumnDefinition[] { columns[0] }, DbSpace.DRANEREL) {IsUnique = true}
                , new IndexDefinition("notificationversion2", new ColumnDefinition[] { columns[1] }, DbSpace.DRANEREL)
            };
            
            // The table and both indexes share DbSpace.DRANEREL, and the type argument links the
            // definition back to this class.
            return new TableDefinition("notificationversion", columns, indexes, DbSpace.DRANEREL, typeof(notificationversion), "dranerel");
        }
    }
}
