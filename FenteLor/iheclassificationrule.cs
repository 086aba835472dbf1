namespace FenteLor
{
    using System;
    using System.Collections.Generic;
    using Meldanix.Data;

    /// <summary>
    /// An object to represent the information in the database table iheclassificationrule.
    /// </summary>
    [Serializable]
    public sealed partial class iheclassificationrule : DataObject
    {
      #region Fields
      /// <summary>
      /// A rule with key 0 is treated as new, and SetMaxnumKey assigns its key.
      /// </summary>
      private long _iherulenum;
      private long _methodtype;
      private long _keywordnum;
      /// <summary>
      /// This and keywordnum are plain INTEGER columns with no index or constraint in this
      /// definition.
      /// </summary>
      private long _ihecodedvaluenum;
      private long _flags;
      /// <summary>
      /// Filled lazily by TableName and shared by every instance.
      /// </summary>
      private static string _tableName;
      /// <summary>
      /// Built once per type; left out of serialization because it is static.
      /// </summary>
      [NonSerialized]
      private static TableDefinition _tableDef = initTableDef();
      #endregion

      #region Properties
      /// <summary>
      /// Gets or sets the iherulenum property.
      /// </summary>
      /// <remarks><para>Type on database: <c>INTEGER</c></para></remarks>
      /// <value>The iherulenum the object property.</value>
      public long iherulenum
      {
        get { return _iherulenum; }
        // Setting a field to the value it already holds changes nothing, because
        // setFieldIfDifferent is used.
        set { this.setFieldIfDifferent(ref _iherulenum, value, "iherulenum"); }
      }

      /// <summary>
      /// Gets or sets the methodtype property.
      /// </summary>
      /// <remarks><para>Type on database: <c>INTEGER</c></para></remarks>
      /// <value>The methodtype the object property.</value>
      public long methodtype
      {
        get { return _methodtype; }
        set { this.setFieldIfDifferent(ref _methodtype, value, "methodtype"); }
      }

      /// <summary>
      /// Gets or sets the keywordnum property.
      /// </summary>
      /// <remarks><para>Type on database: <c>INTEGER</c></para></remarks>
      /// <value>The keywordnum the object property.</value>
      public long keywordnum
      {
        get { return _keywordnum; }
        set { this.setFieldIfDifferent(ref _keywordnum, value, "keywordnum"); }
      }

      /// <summary>
      /// Gets or sets the ihecodedvaluenum property.
      /// </summary>
      /// <remarks><para>Type on database: <c>INTEGER</c></para></remarks>
      /// <value>The ihecodedvaluenum the object property.</value>
      public long ihecodedvaluenum
      {
        get { return _ihecodedvaluenum; }
        set { this.setFieldIfDifferent(ref _ihecodedvaluenum, value, "ihecodedvaluenum"); }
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

      #endregion

      /// <summary>
      /// The table name of the DataObject's underlying table in the database.
      /// </summary>
      public static string TableName
      {
        get
        {
          // This lazy fill is unlocked, but any race stores the same type name.
          if (_tableName == null)
            _tableName = typeof(iheclassificationrule).Name;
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
        // The mapper binds fields by reference. Each column in initTableDef needs a line here for
        // its value to be loaded and saved.
        builder.SetMapAction(
          objectMapper =>
          {
            objectMapper.MapColumn(ref _iherulenum, Columns.IHERULENUM);
            objectMapper.MapColumn(ref _methodtype, Columns.METHODTYPE);
            objectMapper.MapColumn(ref _keywordnum, Columns.KEYWORDNUM);
            objectMapper.MapColumn(ref _ihecodedvaluenum, Columns.IHECODEDVALUENUM);
            objectMapper.MapColumn(ref _flags, Columns.FLAGS);
          });
      }

      /// <summary>
      /// Sets the iherulenum MaxNum key based on <paramref name="dataSourceName"/>.
      /// </summary>
      /// <remarks>Only applies to DataObjects with auto-generated keys.</remarks>
      /// <param name="dataSourceName">The data source identifier to use for key generation.</param>
      public override void SetMaxnumKey(string dataSourceName)
      {
        // The key is generated only for a new rule, one whose key is still 0. Repeated calls keep
        // the first key.
        if (this.iherulenum == 0)
        {
          // The key is drawn from the legacy counter for classification rules in this data source.
          this.iherulenum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.IHERuleNum);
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
        /// iherulenum column
        /// </summary>
        public static readonly IntegerColumn IHERULENUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.IHERULENUM, _tableDef);
        /// <summary>
        /// methodtype column
        /// </summary>
        public static readonly IntegerColumn METHODTYPE = DatabaseColumn.Create<IntegerColumn>(ColumnNames.METHODTYPE, _tableDef);
        /// <summary>
        /// keywordnum column
        /// </summary>
        public static readonly IntegerColumn KEYWORDNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.KEYWORDNUM, _tableDef);
        /// <summary>
        /// ihecodedvaluenum column
        /// </summary>
        public static readonly IntegerColumn IHECODEDVALUENUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.IHECODEDVALUENUM, _tableDef);
        /// <summary>
        /// flags column
        /// </summary>
        public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>(ColumnNames.FLAGS, _tableDef);

        /// <summary>
        /// All Columns
        /// </summary>
        public static readonly AllColumns All = DatabaseColumn.Create((IEnumerable<DatabaseColumn>)new DatabaseColumn[] {
          IHERULENUM,
          METHODTYPE,
          KEYWORDNUM,
          IHECODEDVALUENUM,
          FLAGS });
      }

      /// <summary>
      /// Common Column Name Strings
      /// </summary>
      public static class ColumnNames
      {
        /// <summary>
        /// iherulenum column
        /// </summary>
        public const string IHERULENUM = "iherulenum";
        /// <summary>
        /// methodtype column
        /// </summary>
        public const string METHODTYPE = "methodtype";
        /// <summary>
        /// keywordnum column
        /// </summary>
        public const string KEYWORDNUM = "keywordnum";
        /// <summary>
        /// ihecodedvaluenum column
        /// </summary>
        public const string IHECODEDVALUENUM = "ihecodedvaluenum";
        /// <summary>
        /// flags column
        /// </summary>
        public const string FLAGS = "flags";
      }
    }
}
