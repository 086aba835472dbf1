using System;

namespace Meldanix.WorkView.FullText
{
  /// <summary>
  /// Interface used by the DocTypeFullTextProvider to retrive object data from the
  /// appropriate data source.
  /// </summary>
  public interface IDTLoadClassDataSource
  {
    /// <summary>
    /// notify the data source that the load is complete.
    /// </summary>
    void Complete();

    /// <summary>
    /// Retrieve all available document data. Each call should retrieve the next block of
    /// documents to add to the index.
    /// </summary>
    /// <returns></returns>
    bool GetNextDoc();

    /// <summary>
    /// Used to move back to the beginning of the object data.
    /// </summary>
    /// <returns></returns>
    bool Rewind();

    /// <summary>
    /// Gets the total amount of objects to be added to the index.
    /// </summary>
    long Total { get; }

    /// <summary>
    /// Gets total amount of time the document data sources has taken to retrieve
    /// </summary>
    TimeSpan ElapsedTime { get; }
  }
}
