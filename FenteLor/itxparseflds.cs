/*
 * Maps the itxparseflds table, which pairs parsefieldnum with itemtypenum, onto an object. Its
 * properties write through setFieldIfDifferent, while the mapper registered in InitializeColumns
 * fills the fields by reference. The table definition is built once statically, before the Columns
 * descriptors that read it. It declares both columns as a composite primary key and adds two
 * unique indexes.
 */
using System;
using System.Data.SqlTypes;
using System.Xml.Serialization;

using Meldanix.Data;
using Meldanix.Data.SqlServer;
using Meldanix.Data.Oracle;

namespace FenteLor
{
	/// <summary>
	/// ItxParseFlds data schema.
	/// </summary>
	[System.Serializable]
	public sealed class itxparseflds : Meldanix.Data.DataObject
	{
        #region Fields -

        /// <summary>
        /// Both fields are primary-key parts; a row holds no other data.
        /// </summary>
        private long _parsefieldnum;
        private long _itemtypenum;

        #endregion
        #region Methods +

        protected internal override Meldanix.Data.TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        #endregion
        #region Properties +

        public long parsefieldnum
        {
            get
            {
                return this._parsefieldnum;
            }
            set
            {
                // Like the itemtypenum setter below, this routes the change through
                // setFieldIfDifferent with the column's Name instead of assigning the field
                // directly.
                base.setFieldIfDifferent( ref this._parsefieldnum, value, Columns.PARSEFIELDNUM.Name );
            }
        }

        public long itemtypenum
        {
            get
            {
                return this._itemtypenum;
            }
            set
            {
                base.setFieldIfDifferent( ref this._itemtypenum, value, Columns.ITEMTYPENUM.Name );
            }
        }

        private static string _tableName = null;
        /// <summary>
        /// Cached on first read; the class name equals the "itxparseflds" table name passed in
        /// initTableDef.
        /// </summary>
        public static string TableName
        {
            get
            {
                if (_tableName == null)
                {
                    _tableName = typeof(FenteLor.itxparseflds).Name;
                }
                return _tableName;
            }
        }

        #endregion
        #region Column Information +

        /// <summary>
        /// Created from _tableDef, which the outer type's static initialization builds before these
        /// initializers run.
        /// </summary>
        public static class Columns
		{
            public readonly static IntegerColumn PARSEFIELDNUM = DatabaseColumn.Create<Meldanix.Data.IntegerColumn>( ColumnNames.PARSEFIELDNUM, _tableDef );
            public readonly static IntegerColumn ITEMTYPENUM = DatabaseColumn.Create<Meldanix.Data.IntegerColumn>( ColumnNames.ITEMTYPENUM, _tableDef );
            public readonly static AllColumns All = DatabaseColumn.Create( new DatabaseColumn[] {
                PARSEFIELDNUM,
                ITEMTYPENUM
            } );
		}

        public static class ColumnNames
        {
            public const string PARSEFIELDNUM = "parsefieldnum";
            public const string ITEMTYPENUM = "itemtypenum";
        }
        #endregion
        #region Column Mapping +

        protected override void InitializeColumns (DatabaseColumnBuilder builder)
        {
            // Gives the mapper references to the private fields, so loaded values bypass the
            // property setters.
            builder.SetMapAction(objectMapper =>
            {
                objectMapper.MapColumn(ref this._parsefieldnum, Columns.PARSEFIELDNUM);
                objectMapper.MapColumn(ref this._itemtypenum, Columns.ITEMTYPENUM);
            });
        }

        #endregion
        #region Database Definition +

        /// <summary>
        /// initTableDef must not reference Columns, or Columns' initializers would read _tableDef
        /// while it is still null.
        /// </summary>
        [NonSerialized()]
        private static Meldanix.Data.TableDefinition _tableDef = initTableDef();
        internal static Meldanix.Data.TableDefinition initTableDef()
        {
            ColumnDefinition[] columns = {
                new Meldanix.Data.ColumnDefinition("parsefieldnum", Meldanix.Data.DataType.AU4)
                {
                    Property = "_parsefieldnum",
                    IsPrimary = true,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new Meldanix.Data.ColumnDefinition("itemtypenum", Meldanix.Data.DataType.AU4)
                {
                    Property = "_itemtypenum",
                    IsPrimary = true,
                    IsIdentity = false,
                    MaxNumKey = 0
                }
            };
            // Indexes refer to columns by array position: columns[1] is itemtypenum and columns[0]
            // is parsefieldnum, so reordering the array above changes what they cover.
            // itxparseflds1 is unique on (itemtypenum, parsefieldnum). itxparseflds2 is unique on
            // parsefieldnum alone, so a parsefieldnum value may appear in only one row; for
            // example, parse field 7 cannot be linked to both item type 2 and item type 3.
            Meldanix.Data.IndexDefinition[] indexes = {
                new Meldanix.Data.IndexDefinition("itxparseflds1", new ColumnDefinition[]{
                    columns[1],
                    columns[0]
                }, Meldanix.Data.DbSpace.DbOne ) { IsUnique = true },
                new Meldanix.Data.IndexDefinition("itxparseflds2", new ColumnDefinition[]{
                    columns[0]
                }, Meldanix.Data.DbSpace.DbOne ) { IsUnique = true }
            };
            return new Meldanix.Data.TableDefinition(
                "itxparseflds",
                columns,
                indexes,
                Meldanix.Data.DbSpace.DbOne,
                typeof(FenteLor.itxparseflds),
                "dranerel");
        }

        #endregion
        #region Events +


        #endregion
        #region Key +

        /// <summary>
        /// Non-legacy method for populating maxnum key.
        /// The supplied SetMaxNumKey(string dataSourceName) is recommended and can be used for getting a maxnum key.
        /// Every dranerelDatabase must define this method.
        /// </summary>
        /// <param name="dataSourceName">A data source name from which to retrieve the keys.</param>
        public override void SetMaxnumKey(string dataSourceName)
        {
        }

        /// <summary>
        /// Always false for this type; SetMaxnumKey above is also empty, so this class itself
        /// produces no key value.
        /// </summary>
        public override bool UseNonStandardKeyGeneration
        {
            get
            {
                return false;
            }
        }

        #endregion
    }
}
