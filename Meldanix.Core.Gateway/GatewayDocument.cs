using Meldanix.Core.Data;
using Meldanix.Data.Legacy;
using FenteLor;
using System;

namespace Meldanix.Core.Gateway
{
  /// <summary>
  /// Log row recording the cache state of one document revision and rendition on one gateway
  /// server.
  /// </summary>
  public class GatewayDocument : CoreDataObjectContainerDataSourceBased<asgdocs>
  {
    public long DocumentId
    {
      get { return base.dataObject.itemnum; }
      set { base.dataObject.itemnum = value; }
    }

    public long RevisionId
    {
      get { return base.dataObject.docrevnum; }
      set { base.dataObject.docrevnum = value; }
    }

    public long RenditionId
    {
      get { return base.dataObject.filetypenum; }
      set { base.dataObject.filetypenum = value; }
    }

    public long GatewayId
    {
      get { return base.dataObject.appservgatewaynum; }
      set { base.dataObject.appservgatewaynum = value; }
    }

    public DateTime DateModified
    {
      get { return base.dataObject.datemodified; }
      set { base.dataObject.datemodified = value; }
    }

    public GatewayCacheStatus Status
    {
      // The stored long is narrowed to int before the enum cast.
      get { return (GatewayCacheStatus)(int)base.dataObject.cachestatus; }
      set { base.dataObject.cachestatus = (long)value; }
    }

    /// <summary>
    /// Determines whether or not the given DocRev should be cached based on a list of document revisions
    /// that have been successfully cached in the past for this particular appserver gateway.
    /// </summary>
    /// <param name="session">The current Genesis session.</param>
    /// <param name="docid">The ID of the document.</param>
    /// <param name="revisionid">The ID of the revision.</param>
    /// <param name="filetypeid">The ID of the rendition.</param>
    /// <param name="targetgatewayid">The ID of the appserver gateway (the current server).</param>
    /// <returns>A new <see cref="GatewayCacheHint"/> object describing the caching status of the given document.</returns>
    public static GatewayCacheHint GetHint(Session session, long docid, long revisionid, long filetypeid, long targetgatewayid)
    {
      var da = GatewayDataAccessRegistry.Instance.GetService().Create((session).DataSourceName);
      GatewayDocument doc = da.GetDocument(docid, revisionid, filetypeid, targetgatewayid);
      return GatewayCacheHint.FromDocument(session, doc);
    }

    /// <summary>
    /// Commits a file syncing transaction to the logging table by either creating a new file syncing
    /// transaction record or updating the cache status on the current file syncing transaction record
    /// from Caching to Cached.
    /// </summary>
    /// <param name="session">The current Genesis session.</param>
    /// <param name="docid">The ID of the document.</param>
    /// <param name="revisionid">The ID of the revision.</param>
    /// <param name="filetypeid">The ID of the rendition.</param>
    /// <param name="targetgatewayid">The ID of the appserver gateway (the current server).</param>
    public static void CommitTransfer(Session session, long docid, long revisionid, long filetypeid, long targetgatewayid)
    {
      IGatewayDataAccess da = GatewayDataAccessRegistry.Instance.GetService().Create(session.DataSourceName);
      GatewayDocument doc;

      // One row per document, revision, rendition and gateway: an existing row is updated,
      // otherwise a new Cached row is inserted.
      if (DocumentEntryExists(da, docid, revisionid, filetypeid, targetgatewayid, out doc))
      {
        // The document exists, update its cache status.
        UpdateStatus(da, doc);
      }
      else
      {
        // The document does not exist yet, add a new document entry for it.
        InsertNewEntry(session, da, docid, revisionid, filetypeid, targetgatewayid);
      }
    }

    /// <summary>
    /// Updates the cache status of the given file syncing transaction entry from Caching to Cached.
    /// </summary>
    /// <param name="da">A data access object that can run queries on Genesis database.</param>
    /// <param name="doc">The file syncing transaction entry.</param>
    public static void UpdateStatus(IGatewayDataAccess da, GatewayDocument doc)
    {
      // A row flagged Removed is deleted rather than moved to Cached, so a transfer finishing
      // after its removal does not bring the row back.
      if (doc.Status == GatewayCacheStatus.Removed)
      {
        da.RemoveDeletedDocument(doc);
      }
      else
      {
        doc.Status = GatewayCacheStatus.Cached;
        da.UpdateCacheStatus(doc);
      }
    }

    /// <summary>
    /// Creates a new cache status entry for the given document. The cache status is set to Cached
    /// implying that the document exists and has been cached successfully.
    /// </summary>
    /// <param name="session">The current Genesis session.</param>
    /// <param name="da">A data access object that can run queries on Genesis database.</param>
    /// <param name="docid">The ID of the document.</param>
    /// <param name="revisionid">The ID of the revision.</param>
    /// <param name="filetypeid">The ID of the rendition.</param>
    /// <param name="gatewayid">The ID of the appserver gateway (the current server).</param>
    public static void InsertNewEntry(Session session, IGatewayDataAccess da, long docid, long revisionid, long filetypeid, long gatewayid)
    {
      var doc = new GatewayDocument
      {
        DocumentId = docid,
        RevisionId = revisionid,
        RenditionId = filetypeid,
        GatewayId = gatewayid,
        DateModified = DataSource.GetDataSourceTime(session.DataSourceName),
        Status = GatewayCacheStatus.Cached
      };
      da.Insert(doc);
    }

    /// <summary>
    /// Determines whether or not the given document entry exists on the logging table.
    /// </summary>
    /// <param name="da">A data access object that can run queries on Genesis database.</param>
    /// <param name="docid">The ID of the document.</param>
    /// <param name="revision">The ID of the revision.</param>
    /// <param name="rendition">The ID of the rendition.</param>
    /// <param name="gatewayid">The ID of the appserver gateway (the current server).</param>
    /// <param name="doc">Returns the document that exists on the logging table; returns null otherwise.</param>
    /// <returns>True if a document entry was found on the logging table; false otherwise.</returns>
    public static bool DocumentEntryExists(IGatewayDataAccess da, long docid, long revision, long rendition, long gatewayid, out GatewayDocument doc)
    {
      doc = da.GetDocument(docid, revision, rendition, gatewayid);
      return doc != null;
    }
  }
}
