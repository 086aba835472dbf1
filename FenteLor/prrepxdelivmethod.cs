/*
 * Maps the prrepxdelivmethod table, whose rows each hold a repositorynum and a delivmethodnum as
 * two integer columns. The definition built by initTableDef has no primary column and no index.
 * InitializeColumns binds both fields to the Columns entries created from that definition.
 */
using System;

using Meldanix.Data;

namespace FenteLor
{
    [Serializable]
    public sealed class prrepxdelivmethod : DataObject
    {
        /// <summary>
        /// Both fields default to 0, and nothing in this class generates them, so the caller sets
        /// each value.
        /// </summary>
        private long _repositorynum;
        private long _delivmethodnum;

        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();

        private static string _tableName = null;

        protected internal override TableDefinition GetTableDefinition() { return _tableDef; }
        public long repositorynum
        {
            get { return _repositorynum; }
            set { setFieldIfDifferent(ref _repositorynum, value, "repositorynum"); }
        }
        public long delivmethodnum
        {
            get { return _delivmethodnum; }
            set { setFieldIfDifferent(ref _delivmethodnum, value, "delivmethodnum"); }
        }
		/// <summary>
		/// This caches the type name on first read, matching the table name given to
		/// TableDefinition.
		/// </summary>
		public static string TableName
		{
            get
			{
				if (_tableName == null)
				{
				    _tableName = typeof(prrepxdelivmethod).Name;
				}
				return _tableName;
			}
		}
		
		protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            builder.SetMapAction(objectMapper =>
            {
                objectMapper.MapColumn(ref this._repositorynum, Columns.REPOSITORYNUM);
                objectMapper.MapColumn(ref this._delivmethodnum, Columns.DELIVMETHODNUM);
            });
        }
		/// <summary>
		/// This is empty because neither column is primary or has a nonzero MaxNumKey, so no key is
		/// assigned.
		/// </summary>
		public override void SetMaxnumKey(string dataSourceName)
		{
		}
		public override bool UseNonStandardKeyGeneration { get { return false; } }
				
		internal static TableDefinition initTableDef()
        {
            var colDefs = new ColumnDefinition[2];
            colDefs[0] = new ColumnDefinition("repositorynum", DataType.INTEGER)
            {
                 Property = ("_repositorynum"),
                 IsPrimary = (false),
                 IsIdentity = (false),
                 MaxNumKey = (long)0 };
            colDefs[1] = new ColumnDefinition("delivmethodnum", DataType.INTEGER)
            {
                 Property = ("_delivmethodnum"),
                 IsPrimary = (false),
                 IsIdentity = (false),
                 MaxNumKey = (long)0 };
            // An empty IndexDefinition array is passed rather than null, so the table is defined
            // with no indexes at all.
            return new TableDefinition("prrepxdelivmethod", colDefs, new IndexDefinition[0], DbSpace.DbSpace8, typeof(prrepxdelivmethod), "dranerel");
        }


        /// <summary>
        /// All lists both columns in the order they are defined above.
        /// </summary>
        public static class Columns
        {
            public static readonly IntegerColumn REPOSITORYNUM = DatabaseColumn.Create<IntegerColumn>("repositorynum", prrepxdelivmethod._tableDef);
            public static readonly IntegerColumn DELIVMETHODNUM = DatabaseColumn.Create<IntegerColumn>("delivmethodnum", prrepxdelivmethod._tableDef);
            public static readonly AllColumns All = DatabaseColumn.Create(REPOSITORYNUM, DELIVMETHODNUM);
        }

        public static class ColumnNames
        {
            public const string REPOSITORYNUM = "repositorynum";
            public const string DELIVMETHODNUM = "delivmethodnum";
        }
    }
}
