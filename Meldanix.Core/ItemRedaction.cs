using Meldanix.Common;
using Meldanix.Core.Data;
using Meldanix.Data.Legacy;
using FenteLor;
using Meldanix.Types.Emit;
using System;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.Core
{
  /// <summary>
  /// Redaction record detailing how source document was redacted
  /// </summary>  
  [ElementClass(ElementSerialization.DataContractXmlAndJson)]
  public class ItemRedaction : DataObjectContainer<itemredaction>
  {
    /// <summary>
    /// Get Redactions for Document
    /// </summary>
    /// <param name="session">Session</param>
    /// <param name="docID">Document ID to get ItemRedactions for</param>
    /// <param name="revisionID">Revision ID of Document to get ItemRedactions for</param>
    /// <returns>List of ItemRedactions</returns>
    public static ItemRedactionList GetRedactionsForDocument(Session session,
        long docID, long revisionID)
    {
      // Only session is checked. docID and revisionID are passed through without validation.
      Guard.VerifyArgumentNotNull(session, "session");
      DocumentDataAccess documentDataAccess = new DocumentDataAccess(session);
      return documentDataAccess.GetRedactionsForDocument(docID, revisionID);
    }

    /// <summary>
    /// ID of the item that was redacted.
    /// </summary>
    public long SourceItemNum
    {
      get { return dataObject.sourceitemnum; }
    }

    /// <summary>
    /// ID of the source document's revision that was redacted.
    /// </summary>
    public long SourceRevNum
    {
      get { return dataObject.sourcedocrevnum; }
    }

    /// <summary>
    /// ID of the item that the redaction file was saved against.
    /// </summary>
    public long DestinationItemNum
    {
      get { return dataObject.destitemnum; }
    }

    /// <summary>
    /// ID of the user that performed the redaction.
    /// </summary>
    public long UserID
    {
      get { return dataObject.usernum; }
    }

    /// <summary>
    /// Date that the redaction operation was performed.
    /// </summary>
    public DateTime Date
    {
      get { return dataObject.redactiondate; }
    }

    /// <summary>
    /// Get the User Name of the user that performed the redaction
    /// </summary>
    /// <param name="session">Session</param>
    /// <returns>User Name</returns>
    public string GetUserName(Session session)
    {
      // This relies on Find returning a user for UserID. If no cached user matches, reading
      // DisplayName fails.
      return CachedUserInfoProvider.GetCachedUserInfo
          (session.DataSourceName).Find(UserID).DisplayName;
    }
  }

  /// <summary>
  /// List of redactions
  /// </summary>
  public class ItemRedactionList : DataObjectList<ItemRedaction>
  {
  }
}
