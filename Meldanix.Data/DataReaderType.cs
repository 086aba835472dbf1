namespace Meldanix.Data
{
   /// <summary>
   /// The kind of reader used to read query results.
   /// </summary>
   public enum DataReaderType
   {
      /// <summary>
      /// Plain ADO.NET data reader.
      /// </summary>
      ADO = 0,
      /// <summary>
      /// Reader that fetches results in pages.
      /// </summary>
      PagedDataReader = 1,
      /// <summary>
      /// Reader that fetches results in pages at low priority.
      /// </summary>
      LowPriorityPagedDataReader = 2,
   }
}
