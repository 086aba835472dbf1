/*
 * Maps one row of the storagealias table onto a serializable DataObject with four columns: a
 * storage number, a copy number, an email number and a text alias. The static TableDefinition from
 * initTableDef declares no primary column and one index on emailnum, and GetTableDefinition hands
 * that definition to the base class. InitializeColumns binds the private fields by reference to
 * the Columns objects, and the properties write through setFieldIfDifferent. SetMaxnumKey is
 * empty, so no key value is ever generated for this row.
 */
using System;
using System.Data.Common;

using Meldanix.Types;
using Meldanix.Data;
using Meldanix.ADCU;
namespace FenteLor
{
	/// <summary>
	/// Every instance shares the single static _tableDef; column changes belong in initTableDef and
	/// InitializeColumns together.
	/// </summary>
	[Serializable]
	public sealed class storagealias: DataObject
	{
		#region Base Class Members
		protected internal override Meldanix.Data.TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}

		#endregion
		#region Public Properties:

        public long storagenum
        {
            get
            {
                return _storagenum;
            }
            set
            {
                // The field is passed by reference with the property name, leaving the base
                // class's setFieldIfDifferent to decide on the write.
                setFieldIfDifferent(ref _storagenum, value, nameof(storagenum));
            }
        }
		
        public long copynumber
        {
            get
            {
                return _copynumber;
            }
            set
            {
                setFieldIfDifferent(ref _copynumber, value, nameof(copynumber));
            }
        }
		
        public long emailnum
        {
            get
            {
                return _emailnum;
            }
            set
            {
                setFieldIfDifferent(ref _emailnum, value, nameof(emailnum));
            }
        }
		
        public string storealias
        {
            get
            {
                return _storealias;
            }
            set
            {
                setFieldIfDifferent(ref _storealias, value, nameof(storealias));
            }
        }
		
		#endregion
        #region Table And Column Name Statics

        /// <summary>
        /// Cached after first use; the class name gives "storagealias", the same table name passed
        /// to TableDefinition in initTableDef.
        /// </summary>
        public static string TableName
        {
            get
            {
                if (_tableName == null)
                {
                    _tableName = typeof(storagealias).Name;
                }

                return _tableName;
            }
        }

        /// <summary>
        /// These names must stay identical to the names used in Columns and initTableDef.
        /// </summary>
        public static class ColumnNames
        {
            public const string STORAGENUM = "storagenum";
            public const string COPYNUMBER = "copynumber";
            public const string EMAILNUM = "emailnum";
            public const string STOREALIAS = "storealias";
        }

        #endregion
        #region Column Builder

        /// <summary>
        /// Referencing _tableDef here forces storagealias's static initialization first, so the
        /// definition exists before these column objects are created.
        /// </summary>
        public static class Columns
        {
            public static readonly Meldanix.Data.IntegerColumn STORAGENUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("storagenum", _tableDef);
            public static readonly Meldanix.Data.IntegerColumn COPYNUMBER = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("copynumber", _tableDef);
            public static readonly Meldanix.Data.IntegerColumn EMAILNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("emailnum", _tableDef);
            public static readonly Meldanix.Data.CharColumn STOREALIAS = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("storealias", _tableDef);
            public static readonly Meldanix.Data.AllColumns All = Meldanix.Data.DatabaseColumn.Create(STORAGENUM, COPYNUMBER, EMAILNUM, STOREALIAS);
        }

        #endregion
        #region DataObject Base Functions
        /// <summary>
        /// The mapper gets the four backing fields by reference, so loading and saving touch the
        /// fields directly rather than the properties.
        /// </summary>
        protected override void InitializeColumns(Meldanix.Data.DatabaseColumnBuilder builder)
        {
            builder.SetMapAction(objectMapper =>
            {
                objectMapper.MapColumn(ref _storagenum, Columns.STORAGENUM);
                objectMapper.MapColumn(ref _copynumber, Columns.COPYNUMBER);
                objectMapper.MapColumn(ref _emailnum, Columns.EMAILNUM);
                objectMapper.MapColumn(ref _storealias, Columns.STOREALIAS);});
        }

        
        /// <summary>
        /// Set the maximum key values
        /// </summary>
        /// <param name="dataSourceName">Data source name</param>
        public override void SetMaxnumKey(string dataSourceName)
        {
            
			
		}
		/// <summary>
		///  Allows derived classes to override the standard key generation rules 
		/// </summary>
		public override bool UseNonStandardKeyGeneration
		{
			get {return false;}
		}
        #endregion
        #region Table Definition

        /// <summary>
        /// Runs once, from the _tableDef static initializer.
        /// </summary>
        internal static Meldanix.Data.TableDefinition initTableDef()
        {
            // All four columns have IsPrimary false and MaxNumKey 0; the only text column,
            // storealias, is limited to 255 characters, and each Property string names a private
            // field.
            ColumnDefinition[] colList = new ColumnDefinition[4]
            {
				new ColumnDefinition("storagenum", DataType.Integer){Property="_storagenum",IsPrimary=false, IsIdentity=false, MaxNumKey=0 },
				new ColumnDefinition("copynumber", DataType.Integer){Property="_copynumber",IsPrimary=false, IsIdentity=false, MaxNumKey=0 },
				new ColumnDefinition("emailnum", DataType.Integer){Property="_emailnum",IsPrimary=false, IsIdentity=false, MaxNumKey=0 },
				new ColumnDefinition("storealias", DataType.Char, 255){Property="_storealias",IsPrimary=false, IsIdentity=false, MaxNumKey=0 }};
            // The single index, storagealias1, covers colList[2], which is emailnum, not
            // storagenum, and uses the same DbSpace as the table.
            IndexDefinition[] indexList = new IndexDefinition[] { new IndexDefinition("storagealias1", new ColumnDefinition[] { colList[2] }, DbSpace.Space1) };

            return new TableDefinition("storagealias", colList, indexList, DbSpace.Space1, typeof(storagealias), "dranerel");
        }
        #endregion

        public storagealias() { } // Blank Constructor
        #region Class Members

        /// <summary>
        /// Numeric fields start at 0; the alias starts from the shared Common.Default string rather
        /// than null.
        /// </summary>
        long _storagenum;
        long _copynumber;
        long _emailnum;
        string _storealias = Common.Default.ONBASE_DEFAULT_STRING;
        #endregion
        #region Static Class Members
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();
        private static string _tableName;
        #endregion
    }
}
