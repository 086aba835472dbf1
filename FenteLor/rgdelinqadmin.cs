using System;
using System.Diagnostics.CodeAnalysis;

using Meldanix.Types;
using Meldanix.Data;
using Meldanix.ADCU;

using FenteLor.Common;

namespace FenteLor
{
    /// <summary>
    ///     Represents a rgdelinqadmin row.
    /// </summary>
    [Serializable]
    public sealed class rgdelinqadmin : DataObject
    {
        /// <summary>
        ///     Internal OnBase number for Delinquency Approval Notification.
        /// </summary>
        public long rgnotifnum
        {
            get { return this._rgnotifnum; }
            set { this.setFieldIfDifferent(ref this._rgnotifnum, value, "rgnotifnum"); }
        }

        /// <summary>
        ///     Internal OnBase number for User in the Delinquency Approval Group specified
        ///     by approvalgroupnum in rgnotif row.
        /// </summary>
        public long usernum
        {
            get { return this._usernum; }
            set { this.setFieldIfDifferent(ref this._usernum, value, "usernum"); }
        }

        //------------
        // statics
        //------------
        private static string _tableName = null;

        /// <summary>
        ///     The name of the table.
        /// <summary>
        public static string TableName
        {
            get
            {
                if (_tableName == null)
                {
                    _tableName = typeof(rgdelinqadmin).Name;
                }

                return _tableName;
            }
        }

        /// <summary>
        ///     Prefill eligible columns, along with their table locations.
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            builder.SetMapAction(objectMapper =>
            {
                /* Normal fields */
                objectMapper.MapColumn(ref this._rgnotifnum, Columns.RGNOTIFNUM);
                objectMapper.MapColumn(ref this._usernum, Columns.USERNUM);
            });
        }
        /// <summary>
        ///     Generates the MAXNUM keys for this DataObject,
        ///     which mimics what would happen on insert.
        /// <summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
        }

        /// <summary>
        ///     Now that OnBase offers GUIDs to generate records, non-standard primary keys is
        ///     mostly deprecated, but may still have value in some circumstances.
        /// </summary>        
        public override Boolean UseNonStandardKeyGeneration
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        ///     Defines the table definition.
        /// </summary>
        [SuppressMessage("Microsoft.Maintainability",
                         "CA1502: Avoid excessive complexity",
                         Justification = "Cyclomatic complexity is acceptable for generated table definition methods.")]
        internal static TableDefinition initTableDef()
        {
            ColumnDefinition[] tableCols = null;
            // The key is the pair rgnotifnum and usernum, so each notification can list a given
            // user only once.
            tableCols = new ColumnDefinition[2]{
               new ColumnDefinition("rgnotifnum", DataType.Int)
               {
                    Property = "_rgnotifnum",
                    IsPrimary = true,
                    IsIdentity = false,
                    MaxNumKey = 0
               },
               new ColumnDefinition("usernum", DataType.Int)
               {
                    Property = "_usernum",
                    IsPrimary = true,
                    IsIdentity = false,
                    MaxNumKey = 0
               }};
             IndexDefinition[] idxs = null;
             idxs = new IndexDefinition[1]{
             new IndexDefinition("rgdelinqadmin1", new ColumnDefinition[]{tableCols[0], tableCols[1]}, DbSpace.Table){IsUnique = true}};
             return new TableDefinition("rgdelinqadmin", tableCols, idxs, DbSpace.Table, typeof(rgdelinqadmin), "dranerel");
          }
      /// <summary>
      /// The table definition is built once, by the static initializer, before Columns reads it.
      /// </summary>
      [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();

        private long _rgnotifnum;
        private long _usernum;

        /// <summary>
        /// Neither key column is generated, because SetMaxnumKey is empty, so the caller must set
        /// both values before the row is inserted.
        /// </summary>
        public rgdelinqadmin() { }

        protected internal override TableDefinition GetTableDefinition()
        { return _tableDef; }

        public static class Columns
        {
            public static readonly IntegerColumn RGNOTIFNUM = DatabaseColumn.Create<IntegerColumn>("rgnotifnum", _tableDef);
            public static readonly IntegerColumn USERNUM = DatabaseColumn.Create<IntegerColumn>("usernum", _tableDef);

            public static readonly AllColumns All = DatabaseColumn.Create(RGNOTIFNUM,USERNUM);
        }

        public static class ColumnNames
        {
            public const string RGNOTIFNUM = "rgnotifnum";
            public const string USERNUM = "usernum";
        }
    }
}
