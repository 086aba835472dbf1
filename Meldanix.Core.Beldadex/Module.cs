using System;

using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.Configuration;
using Meldanix.Core.Security;


//Don't remove this usings section!

namespace Meldanix.Core.Beldadex
{
  public class Module : Core.Module
  {
    private Session _session;

    public Module(Session session)
    {
      _session = session;
    }

    /// <summary>
    /// Returns false when the id is not positive or no document has that id; otherwise purges it
    /// together with its transfers and returns true.
    /// </summary>
    internal bool PurgeDocument(DocumentContextData context)
    {
      bool result = true;

      if (context.ID > 0)
      {
        Document doc = Document.FromID(this.Session, context.ID);
        if (doc != null)
        {
          // The privileges carried in the context replace the usual checks only inside this using
          // block.
          using (Session.Security.OverrideDocumentPrivilegeChecks(context.ID, context.DocumentPrivileges))
          {
            Document.Purge(this.Session, doc, PurgeFlags.PurgeTransfers);
          }
        }
        else
        {
          result = false;
        }
      }
      else
      {
        result = false;
      }
      return result;
    }

      /// <summary>
      /// Creates a Base 64 access token, based on the given docId, revision, and renditionId.
      /// This access token is single use with an expiration of 10 minutes to avoid potentional abuse.
      /// </summary>
      /// <param name="docId">the id of the document to retrieve</param>
      /// <param name="revisionID">the revision of the document to retrieve</param>
      /// <param name="renditionID">the rendition of the document to retrieve</param>
      internal string CreateBase64AccessToken(long docId, long revisionID, long renditionID)
      {
          // The token grants View only on the given revision and rendition, may be used once and
          // expires after 10 minutes.
          const CoreAccessTokenProduct product = CoreAccessTokenProduct.Services;
          const CoreAccessTokenType type = CoreAccessTokenType.Document;
          const CoreAccessTokenFlags usage = CoreAccessTokenFlags.SingleUse;
          var contextData = new DocumentContextData(null)
          {
              ID = docId,
              RevisionID = revisionID,
              RenditionID = renditionID,
              DocumentPrivileges = DocumentPrivilege.View
          };
          return CoreAccessTokenManager.CreateToken(this.Session, TimeSpan.FromMinutes(10), product, type, usage, contextData);
      }

    public Session Session { get { return _session; } }
  }
}
