/*
 * Describes one table row that ties an approval user rule number to a user number, a user group
 * number and a role number, with flags as the only non-key value. All four numbers are marked
 * primary, so they identify a row only together. initTableDef builds the shared static definition,
 * with a single index on the rule number. The Columns objects and GetTableDefinition hand that
 * definition to the base DataObject. InitializeColumns binds each backing field to its column for
 * the mapper, and SetMaxnumKey generates no key.
 */
using System;
using System.Collections.Generic;
using Meldanix;
using Meldanix.Data;
using FenteLor;

namespace FenteLor
{
    [Serializable()]
    public sealed class approvuserrulexapprover : DataObject
    {
        /// <summary>
        /// The table as the query builder's From and Join take it.
        /// </summary>
        public static approvuserrulexapprover TABLE_NAME => new approvuserrulexapprover();

        /// <summary>
        /// Five typed columns bound to _tableDef; All holds them in definition order, with FLAGS
        /// last.
        /// </summary>
        public static class Columns
        {
            public static readonly IntegerColumn APPROVUSERRULENUM = DatabaseColumn.Create<IntegerColumn>("approvuserrulenum", _tableDef);
            public static readonly IntegerColumn APPROVALUSERNUM = DatabaseColumn.Create<IntegerColumn>("approvalusernum", _tableDef);
            public static readonly IntegerColumn APPROVALUSERGROUPNUM = DatabaseColumn.Create<IntegerColumn>("approvalusergroupnum", _tableDef);
            public static readonly IntegerColumn APPROVALROLENUM = DatabaseColumn.Create<IntegerColumn>("approvalrolenum", _tableDef);
            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
            public static readonly AllColumns All = DatabaseColumn.Create((IEnumerable<DatabaseColumn>)new DatabaseColumn[] { APPROVUSERRULENUM, APPROVALUSERNUM, APPROVALUSERGROUPNUM, APPROVALROLENUM, FLAGS });
        }

        public static class ColumnNames
        {
            public const string APPROVUSERRULENUM = "approvuserrulenum";
            public const string APPROVALUSERNUM = "approvalusernum";
            public const string APPROVALUSERGROUPNUM = "approvalusergroupnum";
            public const string APPROVALROLENUM = "approvalrolenum";
            public const string FLAGS = "flags";
        }
        /// <summary>
        /// Static and created on first use of the class; initTableDef does not touch Columns, so
        /// the nested fields always see it already set.
        /// </summary>
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();

        private long _approvuserrulenum;

        private long _approvalusernum;

        private long _approvalusergroupnum;

        private long _approvalrolenum;

        private long _flags;


        private static string _tableName;

        /// <summary>
        /// Property strings such as "_approvalrolenum" must spell the field exactly as declared,
        /// and nothing checks this at compile time.
        /// </summary>
        internal static TableDefinition initTableDef()
        {
            ColumnDefinition[] columns = new ColumnDefinition[]
            {
                new ColumnDefinition("approvuserrulenum", DataType.Integer)
                {
                    // Four primary columns make the key the whole tuple. For example, rule 5 with
                    // user 7, group 0 and role 0, and rule 5 with user 0, group 3 and role 0, are
                    // two distinct keys. A value of 0 is still a valid key part here.
                    Property = "_approvuserrulenum",
                    IsPrimary = true,
                    IsIdentity = false,
                    MaxNumKey = 0,                    
                },

                new ColumnDefinition("approvalusernum", DataType.Integer)
                {
                    Property = "_approvalusernum",
                    IsPrimary = true,
                    IsIdentity = false,
                    MaxNumKey = 0,                    
                },

                new ColumnDefinition("approvalusergroupnum", DataType.Integer)
                {
                    Property = "_approvalusergroupnum",
                    IsPrimary = true,
                    IsIdentity = false,
                    MaxNumKey = 0,                    
                },

                new ColumnDefinition("approvalrolenum", DataType.Integer)
                {
                    Property = "_approvalrolenum",
                    IsPrimary = true,
                    IsIdentity = false,
                    MaxNumKey = 0,                    
                },

                new ColumnDefinition("flags", DataType.Integer)
                {
                    Property = "_flags",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0,                    
                },

            };
            
            // The one index covers only approvuserrulenum, at position 0 of the columns array. It
            // is not unique, since many approver rows can share a rule number.
            IndexDefinition[] indexes = new IndexDefinition[]
            {
                new IndexDefinition("approvuserrulexapprover1",
                new ColumnDefinition[] { columns[0] }, DbSpace.DRANEREL)
            };
  
            return new TableDefinition("approvuserrulexapprover", columns, indexes, DbSpace.DRANEREL, typeof(approvuserrulexapprover), "dranerel");
        }

        ///<summary>
        ///The constructor. Create a new instance of the approvuserrulexapprover class.
        ///</summary>
        public approvuserrulexapprover():base()
        {
        }

        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }
        
        /// <summary>
        /// Each setter forwards the field by reference, with the column name literal, to the base
        /// setFieldIfDifferent.
        /// </summary>
        public long approvuserrulenum
        {
            get { return _approvuserrulenum;  }
            set { setFieldIfDifferent(ref _approvuserrulenum, value, "approvuserrulenum"); }
        }


        public long approvalusernum
        {
            get { return _approvalusernum;  }
            set { setFieldIfDifferent(ref _approvalusernum, value, "approvalusernum"); }
        }


        public long approvalusergroupnum
        {
            get { return _approvalusergroupnum;  }
            set { setFieldIfDifferent(ref _approvalusergroupnum, value, "approvalusergroupnum"); }
        }


        /// <summary>
        /// Every number defaults to 0, so an unset role number stays 0 in the key.
        /// </summary>
        public long approvalrolenum
        {
            get { return _approvalrolenum;  }
            set { setFieldIfDifferent(ref _approvalrolenum, value, "approvalrolenum"); }
        }


        public long flags
        {
            get { return _flags;  }
            set { setFieldIfDifferent(ref _flags, value, "flags"); }
        }

        /// <summary>
        /// The name of the table for the approvuserrulexapprover class.
        /// </summary>
        public static string TableName
        {
            get
            {
                // Lazily fills the cache with the class name on the first read and returns the
                // cached value afterward.
                if (_tableName == null)
                {
                    _tableName = typeof(approvuserrulexapprover).Name;
                }

                return _tableName;
            }
        }

        /// <summary>
        /// The mapper receives direct references to all five fields, in the same order as
        /// Columns.All.
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            builder.SetMapAction(objectMapper =>
            {
                objectMapper.MapColumn(ref _approvuserrulenum, Columns.APPROVUSERRULENUM);                
                objectMapper.MapColumn(ref _approvalusernum, Columns.APPROVALUSERNUM);                
                objectMapper.MapColumn(ref _approvalusergroupnum, Columns.APPROVALUSERGROUPNUM);                
                objectMapper.MapColumn(ref _approvalrolenum, Columns.APPROVALROLENUM);                
                objectMapper.MapColumn(ref _flags, Columns.FLAGS);                
            });
        }
        
        /// <summary>
        /// No key is generated, so all four key parts must be set through the properties before
        /// this definition's key means anything.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
        }

        public override bool UseNonStandardKeyGeneration { get { return false; } }
    }
}
