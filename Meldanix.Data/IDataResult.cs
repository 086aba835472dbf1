using System;

namespace Meldanix.Data
{
   /// <summary>
   /// Provides data access methods on raw result values from a database query.
   /// </summary>
   /// <remarks>
   /// These methods will throw an exception if there is a type mismatch between a requested ordinal and
   /// the resulting field type as defined by the database.
   /// </remarks>
   public interface IDataResult
   {
      /// <summary>
      /// Get the column <see cref="DateTime"/> value by the column ordinal.
      /// </summary>
      /// <param name="ordinal">The column ordinal.</param>
      DateTime GetDateTime(int ordinal);

      /// <summary>
      /// Get the column <see cref="DateTimeOffset"/> value by the column ordinal.
      /// </summary>
      /// <param name="ordinal">The column ordinal.</param>
      DateTimeOffset GetDateTimeOffset(int ordinal);

      /// <summary>
      /// Get the column <see cref="decimal"/> value by the column ordinal.
      /// </summary>
      /// <param name="ordinal">The column ordinal.</param>
      decimal GetDecimal(int ordinal);

      /// <summary>
      /// Get the column <see cref="double"/> value by the column ordinal.
      /// </summary>
      /// <param name="ordinal">The column ordinal.</param>
      double GetDouble(int ordinal);

      /// <summary>
      /// Get the column <see cref="long"/> value by the column ordinal.
      /// </summary>
      /// <param name="ordinal">The column ordinal.</param>
      long GetInt64(int ordinal);

      /// <summary>
      /// Get the column <see cref="string"/> value by the column ordinal.
      /// </summary>
      /// <param name="ordinal">The column ordinal.</param>
      string GetString(int ordinal);

      /// <summary>
      /// Get the raw column value by the column ordinal.
      /// </summary>
      /// <param name="column">The database column.</param>
      object GetValue(DatabaseColumn column);

      /// <summary>
      /// Get the raw column value by the column ordinal.
      /// </summary>
      /// <param name="ordinal">The column ordinal.</param>
      object GetValue(int ordinal);
   }
}
