namespace FenteLor
{
    using System;
    using System.Collections.Generic;
    using Meldanix.Data;

    /// <summary>
    /// An object to represent the information in the database table iheclassscheme.
    /// </summary>
    [Serializable]
    public sealed partial class iheclassscheme : DataObject
    {
      #region Fields
      /// <summary>
      /// Zero means no key has been assigned yet; SetMaxnumKey fills it only then.
      /// </summary>
      private long _iheclassschemenum;
      /// <summary>
      /// The property over this field is iheclassscheme_ with a trailing underscore, because a
      /// member cannot share its class's name. The column and the field keep the name without it.
      /// </summary>
      private string _iheclassscheme = Common.Default.ONBASE_DEFAULT_STRING;
      private string _description = Common.Default.ONBASE_DEFAULT_STRING;
      private long _flags;
      private long _iheclasstype;
      /// <summary>
      /// Filled lazily by TableName and shared across instances.
      /// </summary>
      private static string _tableName;
      /// <summary>
      /// Built once when the type initializes; not serialized.
      /// </summary>
      [NonSerialized]
      private static TableDefinition _tableDef = initTableDef();
      #endregion

      #region Properties
      /// <summary>
      /// Gets or sets the iheclassschemenum property.
      /// </summary>
      /// <remarks><para>Type on database: <c>INTEGER</c></para></remarks>
      /// <value>The iheclassschemenum the object property.</value>
      public long iheclassschemenum
      {
        get { return _iheclassschemenum; }
        set { this.setFieldIfDifferent(ref _iheclassschemenum, value, "iheclassschemenum"); }
      }

      /// <summary>
      /// Gets or sets the iheclassscheme property.
      /// </summary>
      /// <remarks><para>Type on database: <c>CHAR(80)</c></para></remarks>
      /// <value>The iheclassscheme the object property.</value>
      public string iheclassscheme_
      {
        get { return _iheclassscheme; }
        set { this.setFieldIfDifferent(ref _iheclassscheme, value, "iheclassscheme"); }
      }

      /// <summary>
      /// Gets or sets the description property.
      /// </summary>
      /// <remarks><para>Type on database: <c>CHAR(255)</c></para></remarks>
      /// <value>The description the object property.</value>
      public string description
      {
        get { return _description; }
        set { this.setFieldIfDifferent(ref _description, value, "description"); }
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
      /// Gets or sets the iheclasstype property.
      /// </summary>
      /// <remarks><para>Type on database: <c>INTEGER</c></para></remarks>
      /// <value>The iheclasstype the object property.</value>
      public long iheclasstype
      {
        get { return _iheclasstype; }
        set { this.setFieldIfDifferent(ref _iheclasstype, value, "iheclasstype"); }
      }

      #endregion

      /// <summary>
      /// The table name of the DataObject's underlying table in the database.
      /// </summary>
      public static string TableName
      {
        get
        {
          // This lazy fill is unsynchronized, but every writer stores the same type name.
          if (_tableName == null)
            _tableName = typeof(iheclassscheme).Name;
          return _tableName;
        }
      }

      /// <summary>
      /// Gets the table definition.
      /// </summary>
      /// <returns>The DataObject's table definition</returns>
      protected internal override TableDefinition GetTableDefinition()
      {
        return _tableDef;
      }

      /// <summary>
      /// Initializes the columns.
      /// </summary>
      protected override void InitializeColumns(DatabaseColumnBuilder builder)
      {
        // The field _iheclassscheme is mapped to the column IHECLASSSCHEME, even though its
        // property name differs.
        builder.SetMapAction(
          objectMapper =>
          {
            objectMapper.MapColumn(ref _iheclassschemenum, Columns.IHECLASSSCHEMENUM);
            objectMapper.MapColumn(ref _iheclassscheme, Columns.IHECLASSSCHEME);
            objectMapper.MapColumn(ref _description, Columns.DESCRIPTION);
            objectMapper.MapColumn(ref _flags, Columns.FLAGS);
            objectMapper.MapColumn(ref _iheclasstype, Columns.IHECLASSTYPE);
          });
      }

      /// <summary>
      /// Sets the iheclassschemenum MaxNum key based on <paramref name="dataSourceName"/>.
      /// </summary>
      /// <remarks>Only applies to DataObjects with auto-generated keys.</remarks>
      /// <param name="dataSourceName">The data source identifier to use for key generation.</param>
      public override void SetMaxnumKey(string dataSourceName)
      {
        // Only a scheme that has no key yet gets one, so keys that are already assigned stay
        // stable.
        if (this.iheclassschemenum == 0)
        {
          // The key is drawn from the legacy counter for classification schemes in the given data
          // source.
          this.iheclassschemenum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.IHEClassSchemeNum);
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
        /// iheclassschemenum column
        /// </summary>
        public static readonly IntegerColumn IHECLASSSCHEMENUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.IHECLASSSCHEMENUM, _tableDef);
        /// <summary>
        /// iheclassscheme column
        /// </summary>
        public static readonly CharColumn IHECLASSSCHEME = DatabaseColumn.Create<CharColumn>(ColumnNames.IHECLASSSCHEME, _tableDef);
        /// <summary>
        /// description column
        /// </summary>
        public static readonly CharColumn DESCRIPTION = DatabaseColumn.Create<CharColumn>(ColumnNames.DESCRIPTION, _tableDef);
        /// <summary>
        /// flags column
        /// </summary>
        public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>(ColumnNames.FLAGS, _tableDef);
        /// <summary>
        /// iheclasstype column
        /// </summary>
        public static readonly IntegerColumn IHECLASSTYPE = DatabaseColumn.Create<IntegerColumn>(ColumnNames.IHECLASSTYPE, _tableDef);

        /// <summary>
        /// All Columns
        /// </summary>
        public static readonly AllColumns All = DatabaseColumn.Create((IEnumerable<DatabaseColumn>)new DatabaseColumn[] {
          IHECLASSSCHEMENUM,
          IHECLASSSCHEME,
          DESCRIPTION,
          FLAGS,
          IHECLASSTYPE });
      }

      /// <summary>
      /// Common Column Name Strings
      /// </summary>
      public static class ColumnNames
      {
        /// <summary>
        /// iheclassschemenum column
        /// </summary>
        public const string IHECLASSSCHEMENUM = "iheclassschemenum";
        /// <summary>
        /// iheclassscheme column
        /// </summary>
        public const string IHECLASSSCHEME = "iheclassscheme";
        /// <summary>
        /// description column
        /// </summary>
        public const string DESCRIPTION = "description";
        /// <summary>
        /// flags column
        /// </summary>
        public const string FLAGS = "flags";
        /// <summary>
        /// iheclasstype column
        /// </summary>
        public const string IHECLASSTYPE = "iheclasstype";
      }
    }
}
