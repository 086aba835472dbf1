namespace FenteLor
{
    using System;
    using System.Collections.Generic;
    using Meldanix.Data;

    /// <summary>
    /// An object to represent the information in the database table ihecertificate.
    /// </summary>
    [Serializable]
    public sealed partial class ihecertificate : DataObject
    {
      #region Fields
      /// <summary>
      /// Zero marks a certificate that has not yet been given a key; SetMaxnumKey fills the key in
      /// only while it is 0.
      /// </summary>
      private long _ihecertificatenum;
      private long _ihecommunitynum;
      /// <summary>
      /// Starts at the shared default string, so a new row never writes null into the CHAR(200)
      /// column.
      /// </summary>
      private string _ihecertthumbprint = Common.Default.ONBASE_DEFAULT_STRING;
      private long _ihecerttype;
      /// <summary>
      /// Filled lazily by TableName and shared across all instances.
      /// </summary>
      private static string _tableName;
      /// <summary>
      /// Built once when the type initializes; not serialized with instances.
      /// </summary>
      [NonSerialized]
      private static TableDefinition _tableDef = initTableDef();
      #endregion

      #region Properties
      /// <summary>
      /// Gets or sets the ihecertificatenum property.
      /// </summary>
      /// <remarks><para>Type on database: <c>INTEGER</c></para></remarks>
      /// <value>The ihecertificatenum the object property.</value>
      public long ihecertificatenum
      {
        get { return _ihecertificatenum; }
        // setFieldIfDifferent is used so that assigning the current value changes nothing.
        set { this.setFieldIfDifferent(ref _ihecertificatenum, value, "ihecertificatenum"); }
      }

      /// <summary>
      /// Gets or sets the ihecommunitynum property.
      /// </summary>
      /// <remarks><para>Type on database: <c>INTEGER</c></para></remarks>
      /// <value>The ihecommunitynum the object property.</value>
      public long ihecommunitynum
      {
        get { return _ihecommunitynum; }
        set { this.setFieldIfDifferent(ref _ihecommunitynum, value, "ihecommunitynum"); }
      }

      /// <summary>
      /// Gets or sets the ihecertthumbprint property.
      /// </summary>
      /// <remarks><para>Type on database: <c>CHAR(200)</c></para></remarks>
      /// <value>The ihecertthumbprint the object property.</value>
      public string ihecertthumbprint
      {
        get { return _ihecertthumbprint; }
        set { this.setFieldIfDifferent(ref _ihecertthumbprint, value, "ihecertthumbprint"); }
      }

      /// <summary>
      /// Gets or sets the ihecerttype property.
      /// </summary>
      /// <remarks><para>Type on database: <c>INTEGER</c></para></remarks>
      /// <value>The ihecerttype the object property.</value>
      public long ihecerttype
      {
        get { return _ihecerttype; }
        set { this.setFieldIfDifferent(ref _ihecerttype, value, "ihecerttype"); }
      }

      #endregion

      /// <summary>
      /// The table name of the DataObject's underlying table in the database.
      /// </summary>
      public static string TableName
      {
        get
        {
          // This lazy fill is unsynchronized, but every thread would store the same type name.
          if (_tableName == null)
            _tableName = typeof(ihecertificate).Name;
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
        // Each backing field is bound by reference to its column. A column that is left out here
        // is neither read nor written.
        builder.SetMapAction(
          objectMapper =>
          {
            objectMapper.MapColumn(ref _ihecertificatenum, Columns.IHECERTIFICATENUM);
            objectMapper.MapColumn(ref _ihecommunitynum, Columns.IHECOMMUNITYNUM);
            objectMapper.MapColumn(ref _ihecertthumbprint, Columns.IHECERTTHUMBPRINT);
            objectMapper.MapColumn(ref _ihecerttype, Columns.IHECERTTYPE);
          });
      }

      /// <summary>
      /// Sets the ihecertificatenum MaxNum key based on <paramref name="dataSourceName"/>.
      /// </summary>
      /// <remarks>Only applies to DataObjects with auto-generated keys.</remarks>
      /// <param name="dataSourceName">The data source identifier to use for key generation.</param>
      public override void SetMaxnumKey(string dataSourceName)
      {
        // An existing key is never replaced, so calling this again on a saved row leaves its
        // identity as it is.
        if (this.ihecertificatenum == 0)
        {
          // The key is drawn from the legacy counter for certificates in the given data source.
          this.ihecertificatenum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.IHECertificateNum);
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
        /// ihecertificatenum column
        /// </summary>
        public static readonly IntegerColumn IHECERTIFICATENUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.IHECERTIFICATENUM, _tableDef);
        /// <summary>
        /// ihecommunitynum column
        /// </summary>
        public static readonly IntegerColumn IHECOMMUNITYNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.IHECOMMUNITYNUM, _tableDef);
        /// <summary>
        /// ihecertthumbprint column
        /// </summary>
        public static readonly CharColumn IHECERTTHUMBPRINT = DatabaseColumn.Create<CharColumn>(ColumnNames.IHECERTTHUMBPRINT, _tableDef);
        /// <summary>
        /// ihecerttype column
        /// </summary>
        public static readonly IntegerColumn IHECERTTYPE = DatabaseColumn.Create<IntegerColumn>(ColumnNames.IHECERTTYPE, _tableDef);

        /// <summary>
        /// All Columns
        /// </summary>
        public static readonly AllColumns All = DatabaseColumn.Create((IEnumerable<DatabaseColumn>)new DatabaseColumn[] {
          IHECERTIFICATENUM,
          IHECOMMUNITYNUM,
          IHECERTTHUMBPRINT,
          IHECERTTYPE });
      }

      /// <summary>
      /// Common Column Name Strings
      /// </summary>
      public static class ColumnNames
      {
        /// <summary>
        /// ihecertificatenum column
        /// </summary>
        public const string IHECERTIFICATENUM = "ihecertificatenum";
        /// <summary>
        /// ihecommunitynum column
        /// </summary>
        public const string IHECOMMUNITYNUM = "ihecommunitynum";
        /// <summary>
        /// ihecertthumbprint column
        /// </summary>
        public const string IHECERTTHUMBPRINT = "ihecertthumbprint";
        /// <summary>
        /// ihecerttype column
        /// </summary>
        public const string IHECERTTYPE = "ihecerttype";
      }
    }
}
