/*
 * Holds one row of the epicintegration table: a numbered setting with a name and a value. Unlike
 * the other tables here, its table and index are placed in DbSpace.Client. initTableDef builds the
 * static definition: an integer primary key, settingnum, and two character columns of length 50
 * and 255. Columns derives typed handles from that definition. InitializeColumns binds the three
 * fields to those handles by reference. Setters route changes through setFieldIfDifferent.
 */
namespace FenteLor
{
    using System;
    using Meldanix.Data;
    ///<Summary>epicintegration</Summary>
    [Serializable()]
    public sealed class epicintegration : DataObject
    {
        private long _settingnum;
        /// <summary>
        /// The two string fields start at the shared default from Common.Default rather than the
        /// CLR default, so a fresh object already holds a defined value.
        /// </summary>
        private string _settingname = Common.Default.ONBASE_DEFAULT_STRING;
        private string _settingvalue = Common.Default.ONBASE_DEFAULT_STRING;
        [NonSerialized()]
        private static TableDefinition _tableDef = initTableDef();
        private static string _tableName;

        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        /// <summary>
        /// This is the only primary-key column. SetMaxnumKey is empty, so the caller must set a
        /// distinct number before saving.
        /// </summary>
        public long settingnum
        {
            get { return _settingnum; }
            set
            {
                this.setFieldIfDifferent(ref this._settingnum, value, "settingnum");
            }
        }

        public string settingname
        {
            get { return _settingname; }
            set
            {
                // Nothing in this class checks the value against the 50-character column length
                // set in initTableDef.
                this.setFieldIfDifferent(ref this._settingname, value, "settingname");
            }
        }

        public string settingvalue
        {
            get { return _settingvalue; }
            set
            {
                // The 255-character limit from initTableDef is not checked in this setter either.
                this.setFieldIfDifferent(ref this._settingvalue, value, "settingvalue");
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
                    // The result matches the table name literal only while the class name and that
                    // literal stay the same.
                    _tableName = typeof(epicintegration).Name;
                }

                return _tableName;
            }
        }

        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            builder.SetMapAction(delegate(IDataObjectMapper objectMapper)
            {
                // Each field is passed by reference next to its handle, in column-array order.
                objectMapper.MapColumn(ref _settingnum, Columns.SETTINGNUM);
                objectMapper.MapColumn(ref _settingname, Columns.SETTINGNAME);
                objectMapper.MapColumn(ref _settingvalue, Columns.SETTINGVALUE);
            });
        }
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
            cols[0]=new ColumnDefinition("settingnum",DataType.Integer);
            cols[0].Property="_settingnum";
            cols[0].IsPrimary=true;
            cols[0].IsIdentity=false;
            cols[0].MaxNumKey=0;
            // The third constructor argument sets the character column length, here 50.
            cols[1]=new ColumnDefinition("settingname",DataType.Char,50);
            cols[1].Property="_settingname";
            cols[1].IsPrimary=false;
            cols[1].IsIdentity=false;
            cols[1].MaxNumKey=0;
            cols[2]=new ColumnDefinition("settingvalue",DataType.Char,255);
            cols[2].Property="_settingvalue";
            cols[2].IsPrimary=false;
            cols[2].IsIdentity=false;
            cols[2].MaxNumKey=0;
            IndexDefinition[] indexes =new IndexDefinition[1]; 
                        // This index covers only the primary-key column and lives in
                        // DbSpace.Client, the same space as the table.
                        indexes[0]=new IndexDefinition("epicintegration1",new ColumnDefinition[] {cols[0]},DbSpace.Client);
            return new TableDefinition("epicintegration",cols,indexes,DbSpace.Client,typeof(epicintegration),"dranerel");
        }
        /// <summary>
        ///  Supplies database column names backing the properties of this object.
        /// </summary>
        public static class ColumnNames
        {
            public const string SETTINGNUM = "settingnum";
            public const string SETTINGNAME = "settingname";
            public const string SETTINGVALUE = "settingvalue";
        }

        /// <summary>
        ///  Provides DatabaseColumn objects for interacting with a Database.
        /// </summary>
        public static class Columns
        {

            public static readonly IntegerColumn SETTINGNUM = DatabaseColumn.Create<IntegerColumn>("settingnum", _tableDef);
            public static readonly CharColumn SETTINGNAME = DatabaseColumn.Create<CharColumn>("settingname", _tableDef);
            public static readonly CharColumn SETTINGVALUE = DatabaseColumn.Create<CharColumn>("settingvalue", _tableDef);

            /// <summary>
            /// The All set lists the three handles in definition order.
            /// </summary>
            public static readonly Meldanix.Data.AllColumns All = Meldanix.Data.DatabaseColumn.Create(new Meldanix.Data.DatabaseColumn[] { SETTINGNUM, SETTINGNAME, SETTINGVALUE });
        }
    }
}
