/*
 * Maps one row of the mrsysnotification table onto an object through the DataObject base class.
 * initTableDef builds one static TableDefinition that describes the nine columns, the
 * single-column primary key and its unique index. GetTableDefinition hands that same instance to
 * the base class, and the nested Columns class builds typed column handles against it.
 * InitializeColumns binds each private backing field by reference to its handle, while each public
 * setter sends a change through setFieldIfDifferent together with the column's name. SetMaxnumKey
 * fills in a generated key only while the key field is still zero.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Meldanix.Data;
using FenteLor.Common;
 
namespace FenteLor
{
    [Serializable]
    public sealed class mrsysnotification: DataObject
    {
        /// <summary>
        /// Returns the one static definition that every instance shares, so no per-object
        /// definition is built; the field is filled during type initialization.
        /// </summary>
        override protected internal TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }
        
        /// <summary>
        /// Key value of the row; it stays 0 until a caller sets it or SetMaxnumKey generates one,
        /// and 0 is exactly what SetMaxnumKey reads as having no key yet.
        /// </summary>
        private long _mrsysnotifynum;
        public long mrsysnotifynum
        {
            get
            {
                return _mrsysnotifynum;
            }
            set
            {
                // Passes the backing field by reference along with the column name as plain text,
                // the same text as ColumnNames.MRSYSNOTIFYNUM; the compiler cannot catch a
                // mismatch in that string. Every setter below follows this pattern.
                setFieldIfDifferent(ref _mrsysnotifynum, value, "mrsysnotifynum");
            }
            
        }
        /// <summary>
        /// Date fields start from the shared default date in Default rather than the DateTime
        /// default, so a new, unloaded object carries that value.
        /// </summary>
        private DateTime _startdate = Default.ONBASE_DEFAULT_DATETIME;
        public DateTime startdate
        {
            get
            {
                return _startdate;
            }
            set
            {
                setFieldIfDifferent(ref _startdate, value, "startdate");
            }
            
        }
        private DateTime _enddate = Default.ONBASE_DEFAULT_DATETIME;
        public DateTime enddate
        {
            get
            {
                return _enddate;
            }
            set
            {
                setFieldIfDifferent(ref _enddate, value, "enddate");
            }
            
        }
        /// <summary>
        /// Strings start from the shared default string in Default rather than null; initTableDef
        /// gives this column a length of 64000.
        /// </summary>
        private string _notificationtext = Default.ONBASE_DEFAULT_STRING;
        public string notificationtext
        {
            get
            {
                return _notificationtext;
            }
            set
            {
                setFieldIfDifferent(ref _notificationtext, value, "notificationtext");
            }
            
        }
        private long _creatorusernum;
        public long creatorusernum
        {
            get
            {
                return _creatorusernum;
            }
            set
            {
                setFieldIfDifferent(ref _creatorusernum, value, "creatorusernum");
            }
            
        }
        private long _clientflags;
        public long clientflags
        {
            get
            {
                return _clientflags;
            }
            set
            {
                setFieldIfDifferent(ref _clientflags, value, "clientflags");
            }
            
        }
        private string _mrsysnotifyname = Default.ONBASE_DEFAULT_STRING;
        public string mrsysnotifyname
        {
            get
            {
                return _mrsysnotifyname;
            }
            set
            {
                setFieldIfDifferent(ref _mrsysnotifyname, value, "mrsysnotifyname");
            }
            
        }
        private long _notificationtype;
        public long notificationtype
        {
            get
            {
                return _notificationtype;
            }
            set
            {
                setFieldIfDifferent(ref _notificationtype, value, "notificationtype");
            }
            
        }
        private string _notificationurl = Default.ONBASE_DEFAULT_STRING;
        public string notificationurl
        {
            get
            {
                return _notificationurl;
            }
            set
            {
                setFieldIfDifferent(ref _notificationurl, value, "notificationurl");
            }
            
        }
        
        /// <summary>
        /// Cache for TableName, filled on the first read.
        /// </summary>
        private static String _tableName;
        /// <summary>
        /// Derived from the class name on first read, so it yields the same text as the table name
        /// passed to TableDefinition; renaming the class would change this value but not that
        /// literal.
        /// </summary>
        public static String TableName
        {
            get
            {
                if (_tableName == null)
                    _tableName = typeof(mrsysnotification).Name;
                    
                return _tableName;
            }
        }
        
        /// <summary>
        /// The lambda captures this, so whenever the mapper runs it works on this instance's
        /// backing fields by reference rather than through the property setters. Each field must be
        /// paired with a handle of the matching kind, for example the long _creatorusernum with the
        /// IntegerColumn CREATORUSERNUM.
        /// </summary>
        override protected void InitializeColumns(DatabaseColumnBuilder builder)
        {
            builder.SetMapAction((objectMapper) =>
                {
                    objectMapper.MapColumn(ref this._mrsysnotifynum, Columns.MRSYSNOTIFYNUM);
                    objectMapper.MapColumn(ref this._startdate, Columns.STARTDATE);
                    objectMapper.MapColumn(ref this._enddate, Columns.ENDDATE);
                    objectMapper.MapColumn(ref this._notificationtext, Columns.NOTIFICATIONTEXT);
                    objectMapper.MapColumn(ref this._creatorusernum, Columns.CREATORUSERNUM);
                    objectMapper.MapColumn(ref this._clientflags, Columns.CLIENTFLAGS);
                    objectMapper.MapColumn(ref this._mrsysnotifyname, Columns.MRSYSNOTIFYNAME);
                    objectMapper.MapColumn(ref this._notificationtype, Columns.NOTIFICATIONTYPE);
                    objectMapper.MapColumn(ref this._notificationurl, Columns.NOTIFICATIONURL);               
                });
        }

        /// <summary>
        /// Zero means no key yet. A new object with mrsysnotifynum 0 gets a key from KeyGenerator
        /// for the given data source under LegacyKeys.MRSysNotifyNum, while an object that already
        /// holds 17 keeps 17. The assignment goes through the property setter, so
        /// setFieldIfDifferent sees the change.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
            if (this.mrsysnotifynum == 0)
            {
                this.mrsysnotifynum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.MRSysNotifyNum);
            }

        }
        
        public override bool UseNonStandardKeyGeneration
        {
            get
            {
                return false;
            }
        }
        
#pragma warning disable 0169
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();
#pragma warning restore 0169
        
   
        /// <summary>
        /// Reading _tableDef from here triggers the outer class's type initialization first, so
        /// every handle is created against the finished definition.
        /// </summary>
        public static class Columns
        {
            public readonly static IntegerColumn MRSYSNOTIFYNUM = DatabaseColumn.Create<IntegerColumn>("mrsysnotifynum", _tableDef);
            public readonly static DateTimeColumn STARTDATE = DatabaseColumn.Create<DateTimeColumn>("startdate", _tableDef);
            public readonly static DateTimeColumn ENDDATE = DatabaseColumn.Create<DateTimeColumn>("enddate", _tableDef);
            /// <summary>
            /// VarcharColumn matches DataType.String in initTableDef, just as CharColumn matches
            /// DataType.CHAR; a change to one needs the same change in the other.
            /// </summary>
            public readonly static VarcharColumn NOTIFICATIONTEXT = DatabaseColumn.Create<VarcharColumn>("notificationtext", _tableDef);
            public readonly static IntegerColumn CREATORUSERNUM = DatabaseColumn.Create<IntegerColumn>("creatorusernum", _tableDef);
            public readonly static IntegerColumn CLIENTFLAGS = DatabaseColumn.Create<IntegerColumn>("clientflags", _tableDef);
            public readonly static CharColumn MRSYSNOTIFYNAME = DatabaseColumn.Create<CharColumn>("mrsysnotifyname", _tableDef);
            public readonly static IntegerColumn NOTIFICATIONTYPE = DatabaseColumn.Create<IntegerColumn>("notificationtype", _tableDef);
            public readonly static CharColumn NOTIFICATIONURL = DatabaseColumn.Create<CharColumn>("notificationurl", _tableDef);           
            
            /// <summary>
            /// Lists the handles in the same order as the cols array in initTableDef.
            /// </summary>
            public readonly static AllColumns All = Meldanix.Data.DatabaseColumn.Create(new List<Meldanix.Data.DatabaseColumn>{MRSYSNOTIFYNUM, STARTDATE, ENDDATE, NOTIFICATIONTEXT, CREATORUSERNUM, CLIENTFLAGS, MRSYSNOTIFYNAME, NOTIFICATIONTYPE, NOTIFICATIONURL});
        }
        
        /// <summary>
        /// Compile-time copies of the column names, usable where a constant is required. They are
        /// not linked to Columns, so a renamed column must be changed here, in Columns, in
        /// initTableDef and in the setter strings.
        /// </summary>
        public static class ColumnNames
        {
            public const string MRSYSNOTIFYNUM = "mrsysnotifynum";
            public const string STARTDATE = "startdate";
            public const string ENDDATE = "enddate";
            public const string NOTIFICATIONTEXT = "notificationtext";
            public const string CREATORUSERNUM = "creatorusernum";
            public const string CLIENTFLAGS = "clientflags";
            public const string MRSYSNOTIFYNAME = "mrsysnotifyname";
            public const string NOTIFICATIONTYPE = "notificationtype";
            public const string NOTIFICATIONURL = "notificationurl";           
        }

        /// <summary>
        /// Property holds each private field's name as a string, so renaming a field does not
        /// update it. Only the key column has IsPrimary set and a nonzero MaxNumKey.
        /// </summary>
        internal static TableDefinition initTableDef()       
        {
            ColumnDefinition[] cols = new ColumnDefinition [] {
                new ColumnDefinition("mrsysnotifynum", DataType.SIGNED_INT)
                {
                    Property = "_mrsysnotifynum",
	                IsPrimary = true,
	                IsIdentity = false,
	                MaxNumKey = 492
                    }
                ,
                new ColumnDefinition("startdate", DataType.DATETIME)
                {
                    Property = "_startdate",
	                IsPrimary = false,
	                IsIdentity = false,
	                MaxNumKey = 0
                    }
                ,
                new ColumnDefinition("enddate", DataType.DATETIME)
                {
                    Property = "_enddate",
	                IsPrimary = false,
	                IsIdentity = false,
	                MaxNumKey = 0
                    }
                ,
                new ColumnDefinition("notificationtext", DataType.String, columnLength: 64000)
                {
                    Property = "_notificationtext",
	                IsPrimary = false,
	                IsIdentity = false,
	                MaxNumKey = 0
                    }
                ,
                new ColumnDefinition("creatorusernum", DataType.SIGNED_INT)
                {
                    Property = "_creatorusernum",
	                IsPrimary = false,
	                IsIdentity = false,
	                MaxNumKey = 0
                    }
                ,
                new ColumnDefinition("clientflags", DataType.SIGNED_INT)
                {
                    Property = "_clientflags",
	                IsPrimary = false,
	                IsIdentity = false,
	                MaxNumKey = 0
                    }
                ,
                new ColumnDefinition("mrsysnotifyname", DataType.CHAR, columnLength: 100)
                {
                    Property = "_mrsysnotifyname",
	                IsPrimary = false,
	                IsIdentity = false,
	                MaxNumKey = 0
                    }
                ,
                new ColumnDefinition("notificationtype", DataType.SIGNED_INT)
                {
                    Property = "_notificationtype",
	                IsPrimary = false,
	                IsIdentity = false,
	                MaxNumKey = 0
                    }
                ,
                new ColumnDefinition("notificationurl", DataType.CHAR, columnLength: 255)
                {
                    Property = "_notificationurl",
	                IsPrimary = false,
	                IsIdentity = false,
	                MaxNumKey = 0
                    }    
            };

                
            // The index names the key column by position as cols[0]; reordering the array above
            // would move the index onto another column.
            IndexDefinition[] indexes = new IndexDefinition[] {
                new IndexDefinition(
                    "mrsysnotification1",
                    new ColumnDefinition[]{ cols[0] },
                    DbSpace.DatabaseUserTable
                ) {
                    IsUnique = true
                }
            };                     
                
            // Placed in the user table space, owned by the dranerel schema.
            return new TableDefinition(
                 "mrsysnotification",
                 cols, 
                 indexes, 
                 DbSpace.DatabaseUserTable,
                 typeof(mrsysnotification),
                 "dranerel"
                );
        }
    }
}
