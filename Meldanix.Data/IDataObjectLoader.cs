using System.Collections.Generic;

namespace Meldanix.Data
{
   /// <summary>
   /// Loader type.
   /// </summary>
   public enum DataObjectLoaderType
   {
      /// <summary>
      /// Aggregate query loader, the loader from the core query.
      /// </summary>
      Core,
      /// <summary>
      /// Aggregate query loader, the loader from the disconnected query.
      /// </summary>
      Disconnected,
      /// <summary>
      /// The data object loads itself from the loader.
      /// </summary>
      Single,
      /// <summary>
      /// The loader loads the data object.
      /// </summary>
      Multiple,
      /// <summary>
      /// Loader over a data table's rows.
      /// </summary>
      Standard,
      /// <summary>
      /// Loader over a plain data reader.
      /// </summary>
      Basic,
      /// <summary>
      /// Loader of the disconnected core's pre-fetched rows, validated as they are read.
      /// </summary>
      PreFollowedByValidated,
   }

   /// <summary>
   /// Object that can load a data object.
   /// </summary>
   /// <remarks>
   /// This interface acts as a wrapper for <see cref="System.Data.IDataReader"/> because
   /// different <see cref="Database"/> types have pager and non-pager implementations that
   /// re-use existing SQL query infrastructure (e.g. <see cref="System.Data.SqlClient.SqlCommand"/>
   /// and <see cref="System.Data.SqlClient.SqlDataReader"/>).
   /// </remarks>
   public interface IDataObjectLoader : System.IDisposable, IDataResult
   {
      /// <summary>
      /// Gets the columns explicitly requested by the query, each paired with its ordinal.
      /// </summary>
      IEnumerable<System.Tuple<DatabaseColumn, int>> SpecifiedColumns { get; }

      /// <summary>
      /// Load the data resulting from the database query into the data object. This should be called
      /// after a successful call to <see cref="Read"/> returns so that any
      /// loaded data can be read.
      /// </summary>
      /// <remarks>
      /// While this is generic, the expectation is that <see cref="DatabaseColumn"/> properties
      /// (data object loadable properties) are loaded. Any other information may not be
      /// properly loaded as <see cref="DatabaseColumn"/> properties will typically be used to query
      /// the database result.
      /// </remarks>
      /// <typeparam name="T">The type of data object to load with data from the database query result.</typeparam>
      /// <param name="dataObject">The data object to load the query data into.</param>
      void Load<T>(T dataObject) where T : class;

      /// <summary>
      /// Gets the column ordinal given the column name.
      /// </summary>
      /// <param name="columnName">The column name.</param>
      /// <returns>The column ordinal position.</returns>
      int GetOrdinal(string columnName);

      /// <summary>
      /// Get the column name given the ordinal.
      /// </summary>
      /// <param name="ordinal">The column ordinal to look up.</param>
      /// <returns>The column name.</returns>
      string GetName(int ordinal);

      /// <summary>
      /// Gets the field count.
      /// </summary>
      int FieldCount { get; }

      /// <summary>
      /// Advances the data reader to the next record.
      /// </summary>
      /// <returns>True when there are records to read, otherwise false.</returns>
      /// <remarks>
      /// The default state of the data reader is before the first record. In other words,
      /// the initial call to <see cref="Read"/> will advance the data reader to the first
      /// record, if any records exist. When <see cref="Read"/> returns false, no more
      /// records are available.
      /// </remarks>
      bool Read();

      /// <summary>
      /// Access to the underlying data reader.
      /// </summary>
      /// <remarks>
      /// Provided for a few situations where product code requires it for integration with other areas.
      /// In any other cases, this should be treated as an internal-only implementation detail and not
      /// used by product code.
      /// </remarks>
      System.Data.IDataReader DataReader { get; }

      /// <summary>
      /// Additional information to pass along with the loader. This is used to
      /// store additional information provided by the caller to the loader
      /// to be used when loading the result of the query.
      /// </summary>
      /// <remarks>
      /// For instance, <see cref="Meldanix.Data.DataObjectLoader.Tag"/> is used to store an array of <see cref="DataObject"/>
      /// instances to be populated when calling <see cref="Load{T}(T)"/>.
      /// </remarks>
      object Tag { get; }

      /// <summary>
      /// The type of the loader.
      /// </summary>
      DataObjectLoaderType LoaderType { get; }

      /// <summary>
      /// Gets the columns that will be returned by the underlying query, in ordinal order
      /// </summary>
      IEnumerable<DatabaseColumn> Fields { get; }
   }
}
