/*
 * Maps one row of the prosarsetting table to an object holding ocrtypenum, four path strings of up
 * to 255 characters and a flags value. A static table definition, built once by initTableDef when
 * the type is first used, lists the six columns and one index. GetTableDefinition hands that
 * definition to the DataObject base, and the nested Columns set is created from the same
 * definition. InitializeColumns then binds each private field to its column by reference, while
 * the public setters route changes through setFieldIfDifferent.
 */
using System;

using Meldanix.Data;

namespace FenteLor
{
    [Serializable]
    public sealed class prosarsetting : DataObject
    {
        /// <summary>
        /// This is the only indexed column (prosarsetting1), but nothing shown marks it primary or
        /// generates a value for it.
        /// </summary>
        private long _ocrtypenum;
        /// <summary>
        /// The four path fields start at the shared default string rather than null, so a new
        /// object has a value for each CHAR column before any setter runs.
        /// </summary>
        private string _executablepath = Common.Default.ONBASE_DEFAULT_STRING;
        private string _initpath = Common.Default.ONBASE_DEFAULT_STRING;
        private string _optionpath = Common.Default.ONBASE_DEFAULT_STRING;
        private string _ruletreepath = Common.Default.ONBASE_DEFAULT_STRING;
        private long _flags;

        /// <summary>
        /// This is set by the static initializer, and Columns reads it through
        /// prosarsetting._tableDef. initTableDef must not use Columns, or Columns would see this
        /// field still null during type setup.
        /// </summary>
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();

        private static string _tableName = null;

        protected internal override TableDefinition GetTableDefinition() { return _tableDef; }
        public long ocrtypenum
        {
            get { return _ocrtypenum; }
            set { setFieldIfDifferent(ref _ocrtypenum, value, "ocrtypenum"); }
        }
        public string executablepath
        {
            get { return _executablepath; }
            set { setFieldIfDifferent(ref _executablepath, value, "executablepath"); }
        }
        public string initpath
        {
            get { return _initpath; }
            set { setFieldIfDifferent(ref _initpath, value, "initpath"); }
        }
        public string optionpath
        {
            get { return _optionpath; }
            set { setFieldIfDifferent(ref _optionpath, value, "optionpath"); }
        }
        public string ruletreepath
        {
            get { return _ruletreepath; }
            set { setFieldIfDifferent(ref _ruletreepath, value, "ruletreepath"); }
        }
        public long flags
        {
            get { return _flags; }
            set { setFieldIfDifferent(ref _flags, value, "flags"); }
        }
		/// <summary>
		/// This caches the CLR type name on first read. It matches the table name given to
		/// TableDefinition only while the class keeps its current name.
		/// </summary>
		public static string TableName
		{
            get
			{
				if (_tableName == null)
				{
				    _tableName = typeof(prosarsetting).Name;
				}
				return _tableName;
			}
		}
		
		/// <summary>
		/// Each field is paired with the Columns entry of the same name, in colDefs order. A new
		/// column needs a field, a property, a ColumnDefinition, a Columns entry, a ColumnNames
		/// constant and a line here, all spelled alike.
		/// </summary>
		protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            builder.SetMapAction(objectMapper =>
            {
                objectMapper.MapColumn(ref this._ocrtypenum, Columns.OCRTYPENUM);
                objectMapper.MapColumn(ref this._executablepath, Columns.EXECUTABLEPATH);
                objectMapper.MapColumn(ref this._initpath, Columns.INITPATH);
                objectMapper.MapColumn(ref this._optionpath, Columns.OPTIONPATH);
                objectMapper.MapColumn(ref this._ruletreepath, Columns.RULETREEPATH);
                objectMapper.MapColumn(ref this._flags, Columns.FLAGS);
            });
        }
		/// <summary>
		/// This is left empty because no column is primary and every MaxNumKey is 0, so no key
		/// value is assigned for this table.
		/// </summary>
		public override void SetMaxnumKey(string dataSourceName)
		{
		}
		public override bool UseNonStandardKeyGeneration { get { return false; } }
				
		internal static TableDefinition initTableDef()
        {
            var colDefs = new ColumnDefinition[6];
            // Property names the private field as a string, so renaming _ocrtypenum without
            // changing this text breaks the link between column and field.
            colDefs[0] = new ColumnDefinition("ocrtypenum", DataType.INTEGER)
            {
                 Property = ("_ocrtypenum"),
                 IsPrimary = (false),
                 IsIdentity = (false),
                 MaxNumKey = (long)0 };
            // CHAR with width 255; all four path columns use this same width.
            colDefs[1] = new ColumnDefinition("executablepath", DataType.CHAR, 255)
            {
                 Property = ("_executablepath"),
                 IsPrimary = (false),
                 IsIdentity = (false),
                 MaxNumKey = (long)0 };
            colDefs[2] = new ColumnDefinition("initpath", DataType.CHAR, 255)
            {
                 Property = ("_initpath"),
                 IsPrimary = (false),
                 IsIdentity = (false),
                 MaxNumKey = (long)0 };
            colDefs[3] = new ColumnDefinition("optionpath", DataType.CHAR, 255)
            {
                 Property = ("_optionpath"),
                 IsPrimary = (false),
                 IsIdentity = (false),
                 MaxNumKey = (long)0 };
            colDefs[4] = new ColumnDefinition("ruletreepath", DataType.CHAR, 255)
            {
                 Property = ("_ruletreepath"),
                 IsPrimary = (false),
                 IsIdentity = (false),
                 MaxNumKey = (long)0 };
            colDefs[5] = new ColumnDefinition("flags", DataType.INTEGER)
            {
                 Property = ("_flags"),
                 IsPrimary = (false),
                 IsIdentity = (false),
                 MaxNumKey = (long)0 };
            var idxDef = new IndexDefinition[1];
            // The single index covers ocrtypenum alone.
            idxDef[0] = new IndexDefinition("prosarsetting1", new[] { colDefs[0], }, DbSpace.DbSpace8);
            return new TableDefinition("prosarsetting", colDefs, idxDef, DbSpace.DbSpace8, typeof(prosarsetting), "dranerel");
        }


        /// <summary>
        /// Each column object is created from _tableDef by name, so every string here must match a
        /// ColumnDefinition name above. All lists the six columns in definition order.
        /// </summary>
        public static class Columns
        {
            public static readonly IntegerColumn OCRTYPENUM = DatabaseColumn.Create<IntegerColumn>("ocrtypenum", prosarsetting._tableDef);
            public static readonly CharColumn EXECUTABLEPATH = DatabaseColumn.Create<CharColumn>("executablepath", prosarsetting._tableDef);
            public static readonly CharColumn INITPATH = DatabaseColumn.Create<CharColumn>("initpath", prosarsetting._tableDef);
            public static readonly CharColumn OPTIONPATH = DatabaseColumn.Create<CharColumn>("optionpath", prosarsetting._tableDef);
            public static readonly CharColumn RULETREEPATH = DatabaseColumn.Create<CharColumn>("ruletreepath", prosarsetting._tableDef);
            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", prosarsetting._tableDef);
            public static readonly AllColumns All = DatabaseColumn.Create(OCRTYPENUM, EXECUTABLEPATH, INITPATH, OPTIONPATH, RULETREEPATH, FLAGS);
        }

        /// <summary>
        /// These are compile-time constants for the same six names and must stay in step with the
        /// definitions above.
        /// </summary>
        public static class ColumnNames
        {
            public const string OCRTYPENUM = "ocrtypenum";
            public const string EXECUTABLEPATH = "executablepath";
            public const string INITPATH = "initpath";
            public const string OPTIONPATH = "optionpath";
            public const string RULETREEPATH = "ruletreepath";
            public const string FLAGS = "flags";
        }
    }
}
