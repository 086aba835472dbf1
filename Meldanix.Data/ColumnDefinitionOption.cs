namespace Meldanix.Data
{
   /// <summary>
   /// Indicates which properties of a <see cref="DatabaseColumn"/> to include or exclude in a SQL statement.
   /// </summary>
   [System.Flags]
   public enum ColumnDefinitionOption
   {
      /// <summary>
      /// Includes all column properties.
      /// </summary>
      All = ColumnName | ColumnDataType | ColumnLength | ColumnPrecision | ColumnScale | ColumnIndexSortDirection,
      /// <summary>
      /// Includes column name.
      /// </summary>
      ColumnName = 0x01,
      /// <summary>
      /// Includes column name and column data type.
      /// </summary>
      ColumnDataType = 0x02,
      /// <summary>
      /// Includes column name and column length.
      /// </summary>
      ColumnLength = 0x04,
      /// <summary>
      /// Includes column name and column precision.
      /// </summary>
      ColumnPrecision = 0x08,
      /// <summary>
      /// Includes column name and column scale.
      /// </summary>
      ColumnScale = 0x10,
      /// <summary>
      /// Includes column name and column index sort direction.
      /// </summary>
      ColumnIndexSortDirection = 0x20,
      /// <summary>
      /// No column property.
      /// </summary>
      None = 0,
      /// <summary>
      /// Includes whether the column is an identity column.
      /// </summary>
      IdIdentity = 0x40,
      /// <summary>
      /// Includes whether the column is part of the primary key.
      /// </summary>
      IsPrimary = 0x80,
      // Other names callers give the properties above.
      IdName = ColumnName,
      IdDataType = ColumnDataType,
      IdPrecision = ColumnPrecision,
      IdScale = ColumnScale,
      IdIndexSortDirection = ColumnIndexSortDirection,
      SortOrder = ColumnIndexSortDirection,
   }
}
