/*
 * Maps the modulecategory table onto an object: a 36-character categoryid serves as the key, with
 * a 100-character categoryname. The static definition is built once, Columns binds typed columns
 * to it, and InitializeColumns pairs the two fields with those columns by reference. Every
 * property write goes through setFieldIfDifferent with the property's name.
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
    public sealed class modulecategory : Meldanix.Data.DataObject
    {
        /// <summary>
        /// This must be assigned before Columns is read, because Columns builds its column objects
        /// from this definition.
        /// </summary>
        [NonSerialized]
        private static Meldanix.Data.TableDefinition _tableDef = initTableDef();
        /// <summary>
        /// The key starts at the shared default string, not at null.
        /// </summary>
        private string _categoryid = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        private string _categoryname = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        private static string _tableName = null;
        protected internal override Meldanix.Data.TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }
        public static class Columns
        {
            /// <summary>
            /// Creates the column from the ColumnNames constant, so that string must match the name
            /// used in initTableDef.
            /// </summary>
            public readonly static Meldanix.Data.CharColumn CATEGORYID = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>(ColumnNames.CATEGORYID, _tableDef);
            public readonly static Meldanix.Data.CharColumn CATEGORYNAME = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>(ColumnNames.CATEGORYNAME, _tableDef);
            public readonly static Meldanix.Data.AllColumns All = Meldanix.Data.DatabaseColumn.Create(new Meldanix.Data.DatabaseColumn[] { CATEGORYID,CATEGORYNAME });
        }
        public static class ColumnNames
        {
            public const string CATEGORYID = "categoryid";
            public const string CATEGORYNAME = "categoryname";
        }
        public string categoryid
        {
            get { return _categoryid; }
            set
            {
                setFieldIfDifferent(ref _categoryid, value, nameof(categoryid));
            }
        }
        public string categoryname
        {
            get { return _categoryname; }
            set
            {
                setFieldIfDifferent(ref _categoryname, value, nameof(categoryname));
            }
        }

        /// <summary>
        /// Caches the class name, which matches the table name given in initTableDef.
        /// </summary>
        public static string TableName
        {
            get
            {
                if (_tableName == null)
                    _tableName = typeof(modulecategory).Name;
                return _tableName;
            }
        }

        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            builder.SetMapAction(objectMapper =>
            {
                objectMapper.MapColumn(ref _categoryid, Columns.CATEGORYID);
                objectMapper.MapColumn(ref _categoryname, Columns.CATEGORYNAME);
            });
        }
        /// <summary>
        /// Generates nothing. Unlike the numeric key of mobilepacketlog, categoryid is a string
        /// that keeps whatever the caller assigned, starting from the default string.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
        }
        
        public override bool UseNonStandardKeyGeneration { get { return false; } }
        internal static Meldanix.Data.TableDefinition initTableDef()
        {
            ColumnDefinition[] columns = {
                new ColumnDefinition("categoryid", DataType.Char, 36) { Property = "_categoryid", IsPrimary = true, IsIdentity = false, MaxNumKey = 0 },
                new ColumnDefinition("categoryname", DataType.Char, 100) { Property = "_categoryname", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }
            };
            // A unique index covers categoryid only and sits in DbSpace.Mobility like the table,
            // so each category id can appear in one row at most.
            IndexDefinition[] indexes =
            {
               new IndexDefinition("modulecategory1", new ColumnDefinition[] { columns[0] }, DbSpace.Mobility) { IsUnique = true }
               };
            return new TableDefinition("modulecategory", columns, indexes, DbSpace.Mobility, typeof(modulecategory), "dranerel");
        }
        public modulecategory()
        {}
    } // class modulecategory
}
