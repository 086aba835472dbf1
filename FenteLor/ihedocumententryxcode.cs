/*
 * Maps rows of a three-column table of long integers onto a DataObject, with no primary key and no
 * generated key. The static table definition built by initTableDef is shared by GetTableDefinition
 * and by the Columns class, which creates its column objects from names and that definition.
 * InitializeColumns binds each backing field by reference to its column so the mapper can read and
 * write it. Property setters hand every change to the base class together with the column name.
 */
using System;
using Meldanix.Data;
using Meldanix.Providers;

namespace FenteLor
{
    [Serializable]
    public sealed class ihedocumententryxcode : DataObject
    {
        /// <summary>
        /// None of these three backing fields is marked IsPrimary in initTableDef, so the table
        /// definition declares no key column at all.
        /// </summary>
        private long _iheregistryobjnum;
        private long _ihecodedvaluenum;
        private long _iheattributenum;

        #region Non-Persisted Fields
		
		/// <summary>
		/// Built once by the static initializer; because Columns reads it through the outer class,
		/// touching Columns first runs this class's static initializers, so the definition exists
		/// before any column object is created.
		/// </summary>
		[NonSerialized]
        private static TableDefinition _tableDef = initTableDef();

        private static string _tableName;
        #endregion


        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        #region Properties
        public long iheregistryobjnum
        {
            get
            {
                return _iheregistryobjnum;
            }
            set
            {
                // The setter passes the field by reference plus its column name, and that name
                // must match both ColumnNames and the definition in initTableDef.
                base.setFieldIfDifferent<long>(ref _iheregistryobjnum, value, "iheregistryobjnum");
            }
        }

        public long ihecodedvaluenum
        {
            get
            {
                return _ihecodedvaluenum;
            }
            set
            {
                base.setFieldIfDifferent<long>(ref _ihecodedvaluenum, value, "ihecodedvaluenum");
            }
        }

        public long iheattributenum
        {
            get
            {
                return _iheattributenum;
            }
            set
            {
                base.setFieldIfDifferent<long>(ref _iheattributenum, value, "iheattributenum");
            }
        }

        public static string TableName
        {
            get
            {
                // Cached on first use; typeof(...).Name yields "ihedocumententryxcode", the same
                // text given as the table name in initTableDef, so renaming the class would make
                // the two differ.
                if (_tableName == null)
                {
                    _tableName = typeof(ihedocumententryxcode).Name;
                }
                return _tableName;
            }
        }
        #endregion

        public static class Columns
        {
			public static readonly IntegerColumn IHEREGISTRYOBJNUM = DatabaseColumn.Create<IntegerColumn>("iheregistryobjnum", _tableDef);
			public static readonly IntegerColumn IHECODEDVALUENUM = DatabaseColumn.Create<IntegerColumn>("ihecodedvaluenum", _tableDef);
			public static readonly IntegerColumn IHEATTRIBUTENUM = DatabaseColumn.Create<IntegerColumn>("iheattributenum", _tableDef);

            public static readonly AllColumns All = DatabaseColumn.Create(
				IHEREGISTRYOBJNUM,
				IHECODEDVALUENUM,
				IHEATTRIBUTENUM
            );
		}

        public static class ColumnNames
        {
            public const string IHEREGISTRYOBJNUM = "iheregistryobjnum";
            public const string IHECODEDVALUENUM = "ihecodedvaluenum";
            public const string IHEATTRIBUTENUM = "iheattributenum";
        }

        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // Only the fields listed in this action are bound to columns, and they follow the same
            // order as the column definitions.
            builder.SetMapAction((IDataObjectMapper objectMapper) =>
            {
                objectMapper.MapColumn(ref _iheregistryobjnum, Columns.IHEREGISTRYOBJNUM);
                objectMapper.MapColumn(ref _ihecodedvaluenum, Columns.IHECODEDVALUENUM);
                objectMapper.MapColumn(ref _iheattributenum, Columns.IHEATTRIBUTENUM);
            });
        }

        /// <summary>
        /// Left empty because no column here carries a generated key, so no number is assigned to
        /// the object.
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
            ColumnDefinition[] columns = new[]
                {
                    new ColumnDefinition( "iheregistryobjnum", DataType.INTEGER ) { Property = "_iheregistryobjnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                    new ColumnDefinition( "ihecodedvaluenum", DataType.INTEGER ) { Property = "_ihecodedvaluenum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                    new ColumnDefinition( "iheattributenum", DataType.INTEGER ) { Property = "_iheattributenum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }
                };
            // The only index covers columns[0], iheregistryobjnum, and unlike iheendpoint1 it sets
            // no IsUnique flag.
            return new TableDefinition(
				"ihedocumententryxcode",
				columns,
				new[]
                {
                    new IndexDefinition("ihedocumententryxcode1", new [] { columns[0] }, DbSpace.WORK )
                },
				DbSpace.WORK,
				typeof(ihedocumententryxcode),
				"dranerel"
			);
        }
    }
}
