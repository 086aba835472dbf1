namespace Meldanix.ReportingDashboards.CoreAbstractions.Meldanix.Common.Core
{
   /// <summary>
   /// Types used to store a document via <code>IStorage.Store</code>
   /// </summary>
   /// <remarks><para>
   /// Use <c>New</c> when (1) creating a document under the same document type
   /// but (2) with a different set of keywords. Storage.Store returns a document
   /// with version zero. If you specify either <c>Update</c> or <c>Detect</c>
   /// for storage type, then Storage.Store will throw an exception the second
   /// time it is called because your document would not be new.
   /// </para><para>
   /// Use <c>Update</c> when (1) creating a new version for an existing document
   /// under the same document type. In other words, you want the version number
   /// to change, but the document type is the same. If you know the document ID,
   /// specify that in the Document's NameValues property. Storage.Store returns a
   /// document with version one.
   /// </para><para>
   /// Use <c>Detect</c> for storing a temporary storage item (TSI). If you are
   /// using FileConnector, your storage request will include the document ID. In
   /// that case, we will store a new version of the existing document. If you are
   /// using the OnBase Other Source Feed, you won't know the document ID. In
   /// that case, we will detect if your TSI matches an existing document. If so,
   /// we store a new version of that existing document. If not, we store a new
   /// document of the right type. Storage.Store returns a document with
   /// version zero or one depending on whether a matching document was detected.
   /// </para><para>
   /// Use <c>Move</c> when (1) converting one or more document pages into
   /// a new document with a new document type.   Storage.Store returns a
   /// document with version zero.
   /// </para></remarks>
   public enum CoreAbsStorageType : long
   {
        /// <summary>
        /// Values are implicit (New is 0, Move is 3), so adding or reordering members changes the
        /// stored numbers.
        /// </summary>
        New,
        Update,
        Detect,
      /// <summary>
      /// Move turns pages into a new document of another type and returns version zero, as New
      /// does.
      /// </summary>
      Move,
   }
}
