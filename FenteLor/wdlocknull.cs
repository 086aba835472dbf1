/*
 * Maps rows of the wdlocknull table to three fields: a 100-character handler name, a 255-character
 * new object name and a parent id. Setters route changes through the base DataObject, and
 * InitializeColumns hands the mapper direct references to the fields. The static initTableDef
 * builds the single shared definition from which the typed Columns objects are created. No column
 * is primary and no key is generated.
 */
using System;
using Meldanix.Data;

namespace FenteLor
{
    [Serializable()]
    public sealed class wdlocknull : Meldanix.Data.DataObject
    {
        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        /// <summary>
        /// The string fields start at the shared default string; parentid starts at 0.
        /// </summary>
        private string _wdhandlername = Common.Default.ONBASE_DEFAULT_STRING;

        public string wdhandlername
        {
            // The ColumnNames constant passed here must match the column that the map action ties
            // to this field; the other setters follow the same pattern.
            set {base.setFieldIfDifferent(ref _wdhandlername, value, ColumnNames.WDHANDLERNAME);}
            get {return _wdhandlername;}
        }

        private string _newobjectname = Common.Default.ONBASE_DEFAULT_STRING;

        public string newobjectname
        {
            set {base.setFieldIfDifferent(ref _newobjectname, value, ColumnNames.NEWOBJECTNAME);}
            get {return _newobjectname;}
        }

        private long _parentid;

        public long parentid
        {
            set {base.setFieldIfDifferent(ref _parentid, value, ColumnNames.PARENTID);}
            get {return _parentid;}
        }

        private static string _tableName = null;

        public static string TableName
        {
            get
            {
                // Set on first use to the class name, "wdlocknull". initTableDef calls this during
                // static setup.
                if (_tableName == null)
                {
                    _tableName = typeof(wdlocknull).Name;
                }
                return _tableName;
            }
        }

        public static class ColumnNames
        {
            public const string WDHANDLERNAME = "wdhandlername";
            public const string NEWOBJECTNAME = "newobjectname";
            public const string PARENTID = "parentid";
        }

        /// <summary>
        /// Creating these reads _tableDef, which forces the outer class's static setup to run
        /// first. initTableDef must not use Columns, or these objects would see a null definition.
        /// </summary>
        public static class Columns
        {
            public static readonly CharColumn WDHANDLERNAME = DatabaseColumn.Create<CharColumn>(ColumnNames.WDHANDLERNAME, _tableDef);
            public static readonly CharColumn NEWOBJECTNAME = DatabaseColumn.Create<CharColumn>(ColumnNames.NEWOBJECTNAME, _tableDef);
            public static readonly IntegerColumn PARENTID = DatabaseColumn.Create<IntegerColumn>(ColumnNames.PARENTID, _tableDef);
            /// <summary>
            /// Keeps the same column order as columnDefinitions. A new column belongs here, in
            /// ColumnNames, in the fields, in the map action and in initTableDef.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { WDHANDLERNAME, NEWOBJECTNAME, PARENTID });
        }

        [NonSerialized()]
        private static TableDefinition _tableDef = initTableDef();

        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // The fields are passed by reference, so the mapper sets them without using the
            // property setters.
            builder.SetMapAction(objectMapper =>
            {
                objectMapper.MapColumn(ref _wdhandlername, Columns.WDHANDLERNAME);
                objectMapper.MapColumn(ref _newobjectname, Columns.NEWOBJECTNAME);
                objectMapper.MapColumn(ref _parentid, Columns.PARENTID);
            });
        }
        /// <summary>
        /// Assigns no key; none of the three columns is marked primary.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
        }

        public override bool UseNonStandardKeyGeneration
        {
            get
            {
                return false;
            }
        }

        internal static TableDefinition initTableDef()
        {
            ColumnDefinition[] columnDefinitions = new ColumnDefinition[] {
                          			new ColumnDefinition(ColumnNames.WDHANDLERNAME,
                            Meldanix.Data.DataType.StringFixedLength, 100)
                        	{
                            // Property names the private field the column maps to and must follow
                            // any rename of that field.
                            Property = "_wdhandlername",
                            IsPrimary = false,
                            IsIdentity = false,
                            MaxNumKey = (long)0,
                        	},
                          			new ColumnDefinition(ColumnNames.NEWOBJECTNAME,
                            Meldanix.Data.DataType.StringFixedLength, 255)
                        	{
                            Property = "_newobjectname",
                            IsPrimary = false,
                            IsIdentity = false,
                            MaxNumKey = (long)0,
                        	},
                          			new ColumnDefinition(ColumnNames.PARENTID,
                            Meldanix.Data.DataType.Integer)
                        	{
                            Property = "_parentid",
                            IsPrimary = false,
                            IsIdentity = false,
                            MaxNumKey = (long)0,
                        	},
                        };
            // The only index, wdlocknull1, covers positions 0 and 1, which are wdhandlername and
            // then newobjectname. Reordering columnDefinitions would change which columns it
            // covers.
            IndexDefinition[] indexDefinitions = new IndexDefinition[] {
                          				new IndexDefinition("wdlocknull1", new ColumnDefinition[]
                                                    { 
                                                      columnDefinitions[0],columnDefinitions[1], 
                                                    }, DbSpace.DbSpace1),
                        };
            // The table, named "wdlocknull", and its index both sit in DbSpace1.
            return new TableDefinition(TableName,
                            columnDefinitions, indexDefinitions,	Meldanix.Data.DbSpace.DbSpace1, typeof(wdlocknull), "dranerel");
        }
    }
}
