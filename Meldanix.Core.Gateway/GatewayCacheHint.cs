namespace Meldanix.Core.Gateway
{
  public class GatewayCacheHint
  {
    /// <summary>
    /// Returns a new cache hint object from the given document entry.
    /// </summary>
    /// <param name="session">The current Genesis session.</param>
    /// <param name="doc">The document entry that exists on the logging table.</param>
    /// <returns>The resulting cache hint object.</returns>
    public static GatewayCacheHint FromDocument(Session session, GatewayDocument doc)
    {
      // A missing row reports Caching; ShouldCache is true in every case.
      var ret = new GatewayCacheHint { Status = (doc != null) ? doc.Status : GatewayCacheStatus.Caching, ShouldCache = true };

      if (doc != null)
      {
        // The document lookup skips query security checks only inside this block.
        using (session.Security.OverrideDocumentQuerySecurityChecks())
        {
          if (Document.FromID(session, doc.DocumentId) != null)
          {
            ret.ShouldCache = true;
          }
        }
      }

      return ret;
    }

    public GatewayCacheStatus Status { get; private set; }
    public bool ShouldCache { get; private set; }
  }
}
