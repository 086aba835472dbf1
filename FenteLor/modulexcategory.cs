/*
 * Maps the modulexcategory table, which pairs a moduleid with a categoryid, onto an object. Both
 * 36-character columns together form the primary key. The static definition, typed Columns, field
 * mapping and property setters work the same way as in the other two table classes.
 */
using System;
using System.Security.Cryptography;
using System.Data.Common;
using System.IO;
using System.ComponentModel;
using Meldanix.Data;
using Meldanix.Types;
using Meldanix.ADCU;


namespace FenteLor
{
	[Serializable]
    public sealed class modulexcategory : Meldanix.Data.DataObject
    {
        /// <summary>
        /// The static initializer builds this, and Columns reads it, so initTableDef must not
        /// reference Columns.
        /// </summary>
        [NonSerialized]
        private static Meldanix.Data.TableDefinition _tableDef = initTableDef();
        private string _moduleid = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        /// <summary>
        /// This has the same column name and width, 36 characters, as the key column of
        /// modulecategory.
        /// </summary>
        private string _categoryid = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        private static string _tableName = null;
        protected internal override Meldanix.Data.TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }
        public static class Columns
        {
            public readonly static Meldanix.Data.CharColumn MODULEID = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>(ColumnNames.MODULEID, _tableDef);
            public readonly static Meldanix.Data.CharColumn CATEGORYID = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>(ColumnNames.CATEGORYID, _tableDef);
            /// <summary>
            /// All must stay after the two columns it lists, since static initializers run in order
            /// and would otherwise capture nulls.
            /// </summary>
            public readonly static Meldanix.Data.AllColumns All = Meldanix.Data.DatabaseColumn.Create(new Meldanix.Data.DatabaseColumn[] { MODULEID,CATEGORYID });
        }
        public static class ColumnNames
        {
            public const string MODULEID = "moduleid";
            public const string CATEGORYID = "categoryid";
        }
        public string moduleid
        {
            get { return _moduleid; }
            set
            {
                setFieldIfDifferent(ref _moduleid, value, nameof(moduleid));
            }
        }
        public string categoryid
        {
            get { return _categoryid; }
            set
            {
                setFieldIfDifferent(ref _categoryid, value, nameof(categoryid));
            }
        }

        public static string TableName
        {
            get
            {
                if (_tableName == null)
                    _tableName = typeof(modulexcategory).Name;
                return _tableName;
            }
        }

        /// <summary>
        /// Pairs both key fields with their columns by reference. Adding a column means updating
        /// this method, initTableDef, ColumnNames and Columns together.
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            builder.SetMapAction(objectMapper =>
            {
                objectMapper.MapColumn(ref _moduleid, Columns.MODULEID);
                objectMapper.MapColumn(ref _categoryid, Columns.CATEGORYID);
            });
        }
        /// <summary>
        /// Both key parts are strings set by the caller, so nothing is generated here.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
        }
        
        public override bool UseNonStandardKeyGeneration { get { return false; } }
        internal static Meldanix.Data.TableDefinition initTableDef()
        {
            // Both columns are marked primary, which gives a composite key. Module A with
            // categories X and Y makes two valid rows, while a second row for A and X would repeat
            // the key.
            ColumnDefinition[] columns = {
                new ColumnDefinition("moduleid", DataType.Char, 36) { Property = "_moduleid", IsPrimary = true, IsIdentity = false, MaxNumKey = 0 },
                new ColumnDefinition("categoryid", DataType.Char, 36) { Property = "_categoryid", IsPrimary = true, IsIdentity = false, MaxNumKey = 0 }
            };
            // The unique index spans both columns in key order, matching the composite key, so
            // uniqueness applies to the pair rather than to either id alone.
            IndexDefinition[] indexes =
            {
                new IndexDefinition("modulexcategory1", new ColumnDefinition[] { columns[0], columns[1] }, DbSpace.Mobility) { IsUnique = true }
                };
            return new TableDefinition("modulexcategory", columns, indexes, DbSpace.Mobility, typeof(modulexcategory), "dranerel");
        }
        public modulexcategory()
        {}
    } // class modulexcategory
}
