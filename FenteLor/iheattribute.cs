namespace FenteLor
{
    using System;
    using System.Collections.Generic;
    using Meldanix.Data;

    /// <summary>
    /// An object to represent the information in the database table iheattribute.
    /// </summary>
    [Serializable]
    public sealed partial class iheattribute : DataObject
    {
      #region Fields
      /// <summary>
      /// Zero is the marker for an unsaved row: SetMaxnumKey only draws a new key while this field
      /// still holds its default of 0.
      /// </summary>
      private long _iheattributenum;
      /// <summary>
      /// String fields start at the shared default string rather than null, so a new object maps a
      /// defined value into each CHAR column.
      /// </summary>
      private string _iheattributedisplayname = Common.Default.ONBASE_DEFAULT_STRING;
      private string _iheattributename = Common.Default.ONBASE_DEFAULT_STRING;
      /// <summary>
      /// Holds another row's iheattributenum when the attribute has a parent; the column is a plain
      /// INTEGER with no index or constraint here.
      /// </summary>
      private long _iheparentattribute;
      private long _ihecontext;
      private long _iheattributetype;
      private long _flags;
      private string _iheattributevalue = Common.Default.ONBASE_DEFAULT_STRING;
      /// <summary>
      /// Filled lazily by TableName; the field is static, so the name is shared by every instance.
      /// </summary>
      private static string _tableName;
      /// <summary>
      /// The definition is built once per type by initTableDef. It is excluded from serialization
      /// because static state is not part of an instance.
      /// </summary>
      [NonSerialized]
      private static TableDefinition _tableDef = initTableDef();
      #endregion

      #region Properties
      /// <summary>
      /// Gets or sets the iheattributenum property.
      /// </summary>
      /// <remarks><para>Type on database: <c>INTEGER</c></para></remarks>
      /// <value>The iheattributenum the object property.</value>
      public long iheattributenum
      {
        get { return _iheattributenum; }
        // The setter writes through setFieldIfDifferent, so assigning the value a field already
        // holds changes nothing.
        set { this.setFieldIfDifferent(ref _iheattributenum, value, "iheattributenum"); }
      }

      /// <summary>
      /// Gets or sets the iheattributedisplayname property.
      /// </summary>
      /// <remarks><para>Type on database: <c>CHAR(80)</c></para></remarks>
      /// <value>The iheattributedisplayname the object property.</value>
      public string iheattributedisplayname
      {
        get { return _iheattributedisplayname; }
        set { this.setFieldIfDifferent(ref _iheattributedisplayname, value, "iheattributedisplayname"); }
      }

      /// <summary>
      /// Gets or sets the iheattributename property.
      /// </summary>
      /// <remarks><para>Type on database: <c>CHAR(80)</c></para></remarks>
      /// <value>The iheattributename the object property.</value>
      public string iheattributename
      {
        get { return _iheattributename; }
        set { this.setFieldIfDifferent(ref _iheattributename, value, "iheattributename"); }
      }

      /// <summary>
      /// Gets or sets the iheparentattribute property.
      /// </summary>
      /// <remarks><para>Type on database: <c>INTEGER</c></para></remarks>
      /// <value>The iheparentattribute the object property.</value>
      public long iheparentattribute
      {
        get { return _iheparentattribute; }
        set { this.setFieldIfDifferent(ref _iheparentattribute, value, "iheparentattribute"); }
      }

      /// <summary>
      /// Gets or sets the ihecontext property.
      /// </summary>
      /// <remarks><para>Type on database: <c>INTEGER</c></para></remarks>
      /// <value>The ihecontext the object property.</value>
      public long ihecontext
      {
        get { return _ihecontext; }
        set { this.setFieldIfDifferent(ref _ihecontext, value, "ihecontext"); }
      }

      /// <summary>
      /// Gets or sets the iheattributetype property.
      /// </summary>
      /// <remarks><para>Type on database: <c>INTEGER</c></para></remarks>
      /// <value>The iheattributetype the object property.</value>
      public long iheattributetype
      {
        get { return _iheattributetype; }
        set { this.setFieldIfDifferent(ref _iheattributetype, value, "iheattributetype"); }
      }

      /// <summary>
      /// Gets or sets the flags property.
      /// </summary>
      /// <remarks><para>Type on database: <c>INTEGER</c></para></remarks>
      /// <value>The flags the object property.</value>
      public long flags
      {
        get { return _flags; }
        set { this.setFieldIfDifferent(ref _flags, value, "flags"); }
      }

      /// <summary>
      /// Gets or sets the iheattributevalue property.
      /// </summary>
      /// <remarks><para>Type on database: <c>CHAR(255)</c></para></remarks>
      /// <value>The iheattributevalue the object property.</value>
      public string iheattributevalue
      {
        get { return _iheattributevalue; }
        set { this.setFieldIfDifferent(ref _iheattributevalue, value, "iheattributevalue"); }
      }

      #endregion

      /// <summary>
      /// The table name of the DataObject's underlying table in the database.
      /// </summary>
      public static string TableName
      {
        // The name is the CLR type name, so renaming the class changes the table this property
        // reports.
        get
        {
          // The check and the assignment are not locked. Two threads can race here, but both write
          // the same string, so the outcome is the same.
          if (_tableName == null)
            _tableName = typeof(iheattribute).Name;
          return _tableName;
        }
      }

      /// <summary>
      /// Gets the table definition.
      /// </summary>
      /// <returns>The DataObject's table definition</returns>
      protected internal override TableDefinition GetTableDefinition()
      {
        // Every instance returns the same static definition, so changes made to the returned
        // object are seen by all instances.
        return _tableDef;
      }

      /// <summary>
      /// Initializes the columns.
      /// </summary>
      protected override void InitializeColumns(DatabaseColumnBuilder builder)
      {
        // Each MapColumn call pairs a backing field, passed by reference, with its column, so the
        // mapper reads and writes the field itself. A column added to the table needs a matching
        // line here, or its value is never loaded or saved.
        builder.SetMapAction(
          objectMapper =>
          {
            objectMapper.MapColumn(ref _iheattributenum, Columns.IHEATTRIBUTENUM);
            objectMapper.MapColumn(ref _iheattributedisplayname, Columns.IHEATTRIBUTEDISPLAYNAME);
            objectMapper.MapColumn(ref _iheattributename, Columns.IHEATTRIBUTENAME);
            objectMapper.MapColumn(ref _iheparentattribute, Columns.IHEPARENTATTRIBUTE);
            objectMapper.MapColumn(ref _ihecontext, Columns.IHECONTEXT);
            objectMapper.MapColumn(ref _iheattributetype, Columns.IHEATTRIBUTETYPE);
            objectMapper.MapColumn(ref _flags, Columns.FLAGS);
            objectMapper.MapColumn(ref _iheattributevalue, Columns.IHEATTRIBUTEVALUE);
          });
      }

      /// <summary>
      /// Sets the iheattributenum MaxNum key based on <paramref name="dataSourceName"/>.
      /// </summary>
      /// <remarks>Only applies to DataObjects with auto-generated keys.</remarks>
      /// <param name="dataSourceName">The data source identifier to use for key generation.</param>
      public override void SetMaxnumKey(string dataSourceName)
      {
        // The key is drawn only while the key is 0. A key set by the caller, or loaded from the
        // database, is kept, so calling this twice does not use up a second key.
        if (this.iheattributenum == 0)
        {
          // Keys come from the legacy counter named by LegacyKeys.IHEAttributeNum for this data
          // source, not from a database identity column.
          this.iheattributenum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.IHEAttributeNum);
        }
      }

      /// <summary>
      /// Indicates whether or not the DataObject use a non-standard key generation for its keys not
      /// handled by the KeyGenerator. For example, ApplicationFields keys can only be 4 bytes, so this
      /// property would be true for ApplicationFields.
      /// </summary>
      /// <value>True if the primary key uses non-standard key generation; false, otherwise</value>
      public override bool UseNonStandardKeyGeneration { get { return false; } }

      /// <summary>
      /// Common DatabaseColumns
      /// </summary>
      public static class Columns
      {
        /// <summary>
        /// iheattributenum column
        /// </summary>
        public static readonly IntegerColumn IHEATTRIBUTENUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.IHEATTRIBUTENUM, _tableDef);
        /// <summary>
        /// iheattributedisplayname column
        /// </summary>
        public static readonly CharColumn IHEATTRIBUTEDISPLAYNAME = DatabaseColumn.Create<CharColumn>(ColumnNames.IHEATTRIBUTEDISPLAYNAME, _tableDef);
        /// <summary>
        /// iheattributename column
        /// </summary>
        public static readonly CharColumn IHEATTRIBUTENAME = DatabaseColumn.Create<CharColumn>(ColumnNames.IHEATTRIBUTENAME, _tableDef);
        /// <summary>
        /// iheparentattribute column
        /// </summary>
        public static readonly IntegerColumn IHEPARENTATTRIBUTE = DatabaseColumn.Create<IntegerColumn>(ColumnNames.IHEPARENTATTRIBUTE, _tableDef);
        /// <summary>
        /// ihecontext column
        /// </summary>
        public static readonly IntegerColumn IHECONTEXT = DatabaseColumn.Create<IntegerColumn>(ColumnNames.IHECONTEXT, _tableDef);
        /// <summary>
        /// iheattributetype column
        /// </summary>
        public static readonly IntegerColumn IHEATTRIBUTETYPE = DatabaseColumn.Create<IntegerColumn>(ColumnNames.IHEATTRIBUTETYPE, _tableDef);
        /// <summary>
        /// flags column
        /// </summary>
        public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>(ColumnNames.FLAGS, _tableDef);
        /// <summary>
        /// iheattributevalue column
        /// </summary>
        public static readonly CharColumn IHEATTRIBUTEVALUE = DatabaseColumn.Create<CharColumn>(ColumnNames.IHEATTRIBUTEVALUE, _tableDef);

        /// <summary>
        /// All Columns
        /// </summary>
        public static readonly AllColumns All = DatabaseColumn.Create((IEnumerable<DatabaseColumn>)new DatabaseColumn[] {
          IHEATTRIBUTENUM,
          IHEATTRIBUTEDISPLAYNAME,
          IHEATTRIBUTENAME,
          IHEPARENTATTRIBUTE,
          IHECONTEXT,
          IHEATTRIBUTETYPE,
          FLAGS,
          IHEATTRIBUTEVALUE });
      }

      /// <summary>
      /// Common Column Name Strings
      /// </summary>
      public static class ColumnNames
      {
        /// <summary>
        /// iheattributenum column
        /// </summary>
        public const string IHEATTRIBUTENUM = "iheattributenum";
        /// <summary>
        /// iheattributedisplayname column
        /// </summary>
        public const string IHEATTRIBUTEDISPLAYNAME = "iheattributedisplayname";
        /// <summary>
        /// iheattributename column
        /// </summary>
        public const string IHEATTRIBUTENAME = "iheattributename";
        /// <summary>
        /// iheparentattribute column
        /// </summary>
        public const string IHEPARENTATTRIBUTE = "iheparentattribute";
        /// <summary>
        /// ihecontext column
        /// </summary>
        public const string IHECONTEXT = "ihecontext";
        /// <summary>
        /// iheattributetype column
        /// </summary>
        public const string IHEATTRIBUTETYPE = "iheattributetype";
        /// <summary>
        /// flags column
        /// </summary>
        public const string FLAGS = "flags";
        /// <summary>
        /// iheattributevalue column
        /// </summary>
        public const string IHEATTRIBUTEVALUE = "iheattributevalue";
      }
    }
}
