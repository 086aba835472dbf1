/*
 * Maps rows of the rcmscanqueueconfig table onto a data object holding a scan queue number and two
 * string settings. initTableDef builds the static definition that the Columns handles are created
 * from. The properties write through the base class helper, and InitializeColumns binds each
 * backing field to its column. No column is primary and no index is defined, so no key is
 * generated before a save.
 */
using System;
using Meldanix.Data;
using Meldanix.Data.SqlServer;
using Meldanix.Types;



namespace FenteLor {
    /// <summary>
    /// Table rcmscanqueueconfig
    /// </summary>
    [Serializable]
    public sealed class rcmscanqueueconfig : DataObject
    {
        /// <summary>
        /// Static table definition, do not modify.
        /// </summary>
        [NonSerialized]
        private static Meldanix.Data.TableDefinition _tableDef = initTableDef();

        private static string _tableName;

        public static class Columns
        {
            /// <summary>
            /// Building these handles reads _tableDef, which makes the outer type's static
            /// initializer run first.
            /// </summary>
            public static readonly Meldanix.Data.IntegerColumn SCANQUEUENUM = DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("scanqueuenum", _tableDef);
            public static readonly Meldanix.Data.CharColumn RCMOCROUTPUTFOLDER = DatabaseColumn.Create<Meldanix.Data.CharColumn>("rcmocroutputfolder", _tableDef);
            public static readonly Meldanix.Data.CharColumn RCMOCRTEMPLATEFILE = DatabaseColumn.Create<Meldanix.Data.CharColumn>("rcmocrtemplatefile", _tableDef);

            /// <summary>
            /// Must stay below the three handles it lists, because static initializers run in
            /// textual order.
            /// </summary>
            public static readonly Meldanix.Data.AllColumns All = DatabaseColumn.Create(new DatabaseColumn[]
            {
                SCANQUEUENUM,
                RCMOCROUTPUTFOLDER,
                RCMOCRTEMPLATEFILE
            });
        }

        /// <summary>
        /// These strings are not linked to Columns or initTableDef by the compiler, so they must be
        /// kept equal to those names by hand.
        /// </summary>
        public static class ColumnNames
        {
            public const string SCANQUEUENUM = "scanqueuenum";
            public const string RCMOCROUTPUTFOLDER = "rcmocroutputfolder";
            public const string RCMOCRTEMPLATEFILE = "rcmocrtemplatefile";
        }
        #region fields
        /// <summary>
        /// The queue number starts at zero, and the two strings start from the shared default
        /// string.
        /// </summary>
        private long _scanqueuenum;
        private string _rcmocroutputfolder = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        private string _rcmocrtemplatefile = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        #endregion

        /// <summary>
        /// Left empty because the table has no primary or counter-backed column to fill.
        /// </summary>
        public override void SetMaxnumKey(String dataSourceName)
        {}


        public override bool UseNonStandardKeyGeneration
        {
           get { return false;}
        }

        #region Structural settings
        /// <summary>
        /// Get the static table definition object.
        /// </summary>
        protected internal override Meldanix.Data.TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }
        /// <summary>
        /// Initializes the TableDefinition object.
        /// </summary>
        /// <remarks>
        /// Do not modify this generated list without the express consent from the schema team.
        /// </remarks>
        internal static TableDefinition initTableDef()
        {
            // The Property strings must match the backing field names. The output folder is
            // declared Char of width 255 and the template file Char of width 50.
            var  columnList = new ColumnDefinition[]
            {
                new ColumnDefinition("scanqueuenum",DataType.Integer) { Property = "_scanqueuenum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                new ColumnDefinition("rcmocroutputfolder",DataType.Char, 255) { Property = "_rcmocroutputfolder", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                new ColumnDefinition("rcmocrtemplatefile",DataType.Char, 50) { Property = "_rcmocrtemplatefile", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
            };

            // Left empty because the table defines no index.
            var indexList = new IndexDefinition[]
            {
                //no unique indexes defined.
            };

            // The table name here equals the class name that TableName returns.
            return new TableDefinition("rcmscanqueueconfig", columnList, indexList, Meldanix.Data.DbSpace.Document, typeof(rcmscanqueueconfig), "dranerel" );
        }
        #endregion

        #region properties
        /// <summary>
        /// Gets or sets the value for scanqueuenum.
        /// </summary>
        public long scanqueuenum
        {
            get {
                return _scanqueuenum;
            }
            set {
                // The field is passed by reference so the base helper performs the write.
                setFieldIfDifferent(ref _scanqueuenum, value);
            }
        }
        /// <summary>
        /// Gets or sets the value for rcmocroutputfolder.
        /// </summary>
        public string rcmocroutputfolder
        {
            get {
                return _rcmocroutputfolder;
            }
            set {
                setFieldIfDifferent(ref _rcmocroutputfolder, value);
            }
        }
        /// <summary>
        /// Gets or sets the value for rcmocrtemplatefile.
        /// </summary>
        public string rcmocrtemplatefile
        {
            get {
                return _rcmocrtemplatefile;
            }
            set {
                setFieldIfDifferent(ref _rcmocrtemplatefile, value);
            }
        }
        /// <summary>
        /// Returns the name of the database table used to store this DataObject.
        /// </summary>
        public static new string TableName
        {
            get
            {
                // Filled once without a lock; any racing first reads store the same class name.
                if (_tableName == null)
                {
                    _tableName = typeof(rcmscanqueueconfig).Name;
                }

                return _tableName;
            }
        }

        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            builder.SetMapAction( objectMapper =>
            {
                // Each backing field is bound by reference to its column handle; a field missing
                // here would not be mapped.
                objectMapper.MapColumn( ref _scanqueuenum, Columns.SCANQUEUENUM );
                objectMapper.MapColumn( ref _rcmocroutputfolder, Columns.RCMOCROUTPUTFOLDER );
                objectMapper.MapColumn( ref _rcmocrtemplatefile, Columns.RCMOCRTEMPLATEFILE );
            } );
        }
        #endregion
    }
}
