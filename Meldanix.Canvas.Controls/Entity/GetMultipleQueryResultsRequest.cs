/*
 * Sends a "Client\GetMultipleQueryResults" call using only the base request's parameters and
 * execution.
 */
using Meldanix.Applications.Web.SOA;
using Meldanix.Applications.Web.Entity;
using Meldanix.Types;

namespace Meldanix.Canvas.Controls.Entity
{
  public class GetMultipleQueryResultsRequest : EntityRequest
  {
    public GetMultipleQueryResultsRequest()
    {
      Request.Name = "Client\\GetMultipleQueryResults";
    }
  }
}
