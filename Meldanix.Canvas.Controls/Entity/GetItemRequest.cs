/*
 * Fetches one entity item by type and ID through the "Client\GetItem" service call. Each
 * write-only property adds a request parameter. The results methods execute the request at most
 * once, keep the response in _response and pull a named element out of it: "Item",
 * "RelatedCollections" or "PerformActionResults". Static helpers build, execute and read a request
 * in a single call.
 */
using Meldanix.Applications.Web;
using Meldanix.Applications.Web.SOA;
using Meldanix.Public;
using Meldanix.Public.Generic;
using Meldanix.Types;

namespace Meldanix.Canvas.Controls.Entity
{
  public class GetItemRequest : EntityRequest
  {
    // static conveniences 
    public static Element GetResults(string typeName, long id)
    {
      GetItemRequest request = new GetItemRequest();
      request.Type = typeName;
      request.ID = id;
      return request.GetResults();
    }

    /// <summary>
    /// Executes directly and unwraps two levels: the response's "Item" element, then its "item"
    /// child.
    /// </summary>
    public static Element GetItem(string typeName, long id, bool recordAsView)
    {
      return GetItemFromResponse(new GetItemRequest
          {
            Type = typeName,
            RecordAsItemView = recordAsView,
            ID = id
          }.Execute());
    }

    public static Element GetItem(string typeName, long id)
    {
      return GetItem(typeName, id, false);
    }

    public GetItemRequest()
    {
      this.Name = "Client\\GetItem";
    }

    public string Type
    {
      set { this.AddParameter("Type", value); }
    }

    public long ID
    {
      set { this.AddParameter("ID", value); }
    }

    public bool RecordAsItemView
    {
      set { this.AddParameter("RecordAsItemView", value); }
    }

    public bool AdjustTimeStampsForClient
    {
      set { this.AddParameter("AdjustTimeStampsForClient", value); }
    }

    public bool FormatDatesForLocale
    {
      set { this.AddParameter("FormatDatesForLocale", value); }
    }

    public bool ExtendedColumnsOnly
    {
      set { this.AddParameter("ExtendedColumnsOnly", value); }
    }

    public string Columns
    {
      set { this.AddParameter("Columns", value); }
    }

    public string RelatedCollections
    {
      set { this.AddParameter("RelatedCollections", value); }
    }

    public string PerformActionName
    {
      set { this.AddParameter("PerformActionName", value); }
    }

    public Element PerformActionParameters
    {
      set { this.AddParameter("PerformActionParameters", value); }
    }

    /// <summary>
    /// Executes only when no response is stored, so repeated calls, mixed with
    /// GetRelatedCollections or GetPerformActionResults, share one service call; parameters set
    /// after that call do not change the stored result.
    /// </summary>
    public Element GetResults(IServiceClient requestManager)
    {
      if (_response == null)
      {
        _response = this.Execute(requestManager);
      }
      return GetItemResultsFromResponse(_response);
    }

    public Element GetResults()
    {
      return this.GetResults(DefaultRequestManager);
    }

    /// <summary>
    /// Uses the default client when a call is needed; returns null when the response has no
    /// "RelatedCollections" element.
    /// </summary>
    public Element GetRelatedCollections()
    {
      if (_response == null)
      {
        _response = this.Execute();
      }
      return _response.Parameters.AccessElement("RelatedCollections") as Element;
    }

    public Element GetPerformActionResults()
    {
      if (_response == null)
      {
        _response = this.Execute();
      }
      return _response.Parameters.AccessElement("PerformActionResults") as Element;
    }

    public static Element GetItemResultsFromResponse(IResponse response)
    {
      return response.Parameters.AccessElement("Item") as Element;
    }

    public static Element GetRelatedCollectionsFromResponse(IResponse response)
    {
      return response.Parameters.AccessElement("RelatedCollections") as Element;
    }

    public static Element GetPerformActionResultsFromResponse(IResponse response)
    {
      return response.Parameters.AccessElement("PerformActionResults") as Element;
    }

    public static Element GetItemFromResponse(IResponse response)
    {
      // The child is cast with as, so this returns null when "item" is missing or is not an
      // Element.
      return GetItemResultsFromResponse(response)["item"] as Element;
    }
  }
}
