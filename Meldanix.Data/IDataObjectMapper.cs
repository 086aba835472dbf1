namespace Meldanix.Data
{
   /// <summary>
   /// Provides a strongly typed set of methods for mapping and loading database
   /// column data into a DataObject.
   /// </summary>
   /// <remarks>
   /// These methods will throw an exception if there is a type mismatch between a requested ordinal and
   /// the resulting field type as defined by the database.
   /// </remarks>
   public interface IDataObjectMapper
   {
      /// <summary>
      /// Maps the database value to the <see cref="long"/> variable provided.
      /// </summary>
      /// <param name="dbValue">Database value.</param>
      /// <param name="column">Column whose alias needs to be queried for results.</param>
      void MapColumn(ref long dbValue, IntegerColumn column);

      /// <summary>
      /// Maps the database value to the <see cref="DateTime"/> variable provided.
      /// </summary>
      /// <param name="dbValue">Database value.</param>
      /// <param name="column">Column whose alias needs to be queried for results.</param>
      void MapColumn(ref System.DateTime dbValue, DateTimeColumn column);

      /// <summary>
      /// Maps the database value to the <see cref="string"/> variable provided.
      /// </summary>
      /// <param name="dbValue">Database value.</param>
      /// <param name="column">Column whose alias needs to be queried for results.</param>
      void MapColumn(ref string dbValue, CharColumn column);

      /// <summary>
      /// Maps the database value to the <see cref="decimal"/> variable provided.
      /// </summary>
      /// <param name="dbValue">Database value.</param>
      /// <param name="column">Column whose alias needs to be queried for results.</param>
      void MapColumn(ref decimal dbValue, CurrencyColumn column);

      /// <summary>
      /// Maps the database value to the <see cref="decimal"/> variable provided.
      /// </summary>
      /// <param name="dbValue">Database value.</param>
      /// <param name="column">Column whose alias needs to be queried for results.</param>
      void MapColumn(ref decimal dbValue, NumericColumn column);

      /// <summary>
      /// Maps the database value to the <see cref="decimal"/> variable provided.
      /// </summary>
      /// <param name="dbValue">Database value.</param>
      /// <param name="column">Column whose alias needs to be queried for results.</param>
      void MapColumn(ref decimal dbValue, DecimalColumn column);

      /// <summary>
      /// Maps the database value to the <see cref="double"/> variable provided.
      /// </summary>
      /// <param name="dbValue">Database value.</param>
      /// <param name="column">Column whose alias needs to be queried for results.</param>
      void MapColumn(ref double dbValue, FloatColumn column);

      /// <summary>
      /// Maps the database value to the <see cref="DateTime"/> variable provided.
      /// </summary>
      /// <param name="dbValue">Database value.</param>
      /// <param name="column">Column whose alias needs to be queried for results.</param>
      void MapColumn(ref System.DateTime dbValue, DateColumn column);

      /// <summary>
      /// Maps the database value to the <see cref="DateTimeOffset"/> variable provided.
      /// </summary>
      /// <param name="dbValue">Database value.</param>
      /// <param name="column">Column whose alias needs to be queried for results.</param>
      void MapColumn(ref System.DateTimeOffset dbValue, DateTimeOffsetColumn column);

      /// <summary>
      /// Maps the database value to the <see cref="string"/> variable provided.
      /// </summary>
      /// <param name="dbValue">Database value.</param>
      /// <param name="column">Column whose alias needs to be queried for results.</param>
      void MapColumn(ref string dbValue, VarcharColumn column);
   }
}
