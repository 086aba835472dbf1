/*
 * Holds prepared data as a list of document queries and aggregate event data grouped by a long
 * key.
 */
using Meldanix.Core.ERS.Data;
using System.Collections.Generic;
using Meldanix.Data.StaticQuery;

namespace Meldanix.Core.ERS
{
  public class ERSDefaultPreparedData : IERSPreparedData
  {
    public List<DocumentQuery> DocumentQueries;
    
    public Dictionary<long, List<AggregateDataObject>> UrlToEventData;
  }
}
