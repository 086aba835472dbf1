/*
 * Wraps a GetItems response and reads results from its "QueryResults" element. The constructor
 * also stores the response in the shared results cache of GetItemsRequest when the response
 * carries a CacheKey value. Several getters fall back to 0, an empty string or null when the
 * element they read is absent.
 */
using Meldanix.Public;
using Meldanix.Types;
using Meldanix.Public.Generic;
using Meldanix.Applications.Web.Entity;
using Utility = Meldanix.Applications.Web.Entity.Utility;

namespace Meldanix.Canvas.Controls.Entity
{
  // wrapper for easy access to response results
  public class GetItemsResponse
  {
    Element _results;
    IResponse _response;

    public GetItemsResponse(IResponse response)
    {
      // we want to store this response in the hash so that unchanged queries can be re-executed
      object key = response.Parameters.Values["CacheKey"];
      if (key != null)
      {
        // Keys already cached are left alone, so building a wrapper from a cached response does
        // not replace the stored entry.
        GetItemsRequest.CheckAddResultsToCache(key.ToString(), response);
      }

      _results = response.Parameters.AccessElement("QueryResults") as Element;

      _response = response;
    }

    public long Count
    {
      get { return Utility.GetNumericProperty(_results, "Count"); }
    }

    public Element Class
    {
      get { return _results["Class"] as Element; }
    }

    public long ResultsClassID
    {
      get
      {
        long id = 0;
        var classElement = _results["Class"] as Element;
        if (classElement != null)
        {
          // Stays 0 when there is no "Class" element; Convert.ToInt64 also accepts a numeric
          // string here.
          id = System.Convert.ToInt64(classElement["ClassID"]);
        }
        return id;
      }
    }

    public string SQL
    {
      get
      {
        // Returns an empty string when the response has no "SQL" value.
        if (_response.Parameters.Values.ContainsKey("SQL"))
          return _response.Parameters.Values["SQL"].ToString();
        return "";
      }
    }

    public string ResultsClassName
    {
      get
      {
        var id = "";
        var classElement = _results["Class"] as Element;
        if (classElement != null)
        {
          id = classElement["ClassName"].ToString();
        }
        return id;
      }
    }

    public ElementList DisplayColumns
    {
      get { return _results["DisplayColumns"] as ElementList; }
    }

    public ElementList ItemResults
    {
      get 
      { 
        return _results["Results"] as ElementList; 
      }
    }

    public Element SingleItemResult
    {
      get 
      {
        // Returns only the first row, or null when there is no "Results" list or it is empty.
        var itemResults = _results["Results"] as ElementList;
        if (itemResults != null && itemResults.Count > 0)
        {
          return itemResults[0] as Element;
        }
        return null;
      }
    }

    public IResponse Response
    {
      get { return _response; }
    }

    public Element Results
    {
      get { return _results; }
    }
  }
}
