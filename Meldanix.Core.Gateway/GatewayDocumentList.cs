/*
 * Typed DataObjectList container for GatewayDocument cache-status records.
 */
using Meldanix.Data.Legacy;

namespace Meldanix.Core.Gateway
{

  #region Nested classses
  public class GatewayDocumentList : DataObjectList<GatewayDocument>
  {
    public GatewayDocumentList()
    {
    }
  }
  #endregion // Nested classes
}
