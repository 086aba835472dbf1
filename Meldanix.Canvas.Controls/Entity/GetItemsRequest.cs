/*
 * Runs item queries through the "Client\GetItems" service call and can reuse responses from a
 * static cache shared by every instance. GetResults uses CacheResults, and whether QueryName was
 * set, to decide whether to look up a key built by GenerateQueryCacheName. On a miss it may ask
 * the service to cache by adding a CacheKey parameter. The response is wrapped in a
 * GetItemsResponse, which stores it in the cache when it carries a CacheKey value, and the
 * read-only properties all go through that wrapper, running the query on first access.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Meldanix.Applications.Web.SOA;
using Meldanix.Applications.Web.Entity;
using Meldanix.Types;
using Meldanix.Public.Generic;
using Meldanix.Public;

namespace Meldanix.Canvas.Controls.Entity
{
  public class GetItemsRequest : EntityConstrainedRequest
  {
    public GetItemsRequest()
    {
      Request.Name = "Client\\GetItems";
    }

    /// <summary>
    /// true looks up and fills the cache, null looks up only when QueryName was set, and false
    /// skips the cache.
    /// </summary>
    public bool? CacheResults { get; set; }

    private bool _queryNameSet;

    public string QueryName
    {
      internal get { return Request.Parameters.Values["QueryName"].ToString(); }
      set { Request.AddParameter("QueryName", value); _queryNameSet = true; }
    }

    public string PerformActionName
    {
      set { this.Request.AddParameter("PerformActionName", value); }
    }

    public bool ForCount
    {
      set { this.Request.AddParameter("ForCount", value); }
    }

    public bool ForDisplay
    {
      set { this.Request.AddParameter("ForDisplay", value); }
    }

    public bool FormatDatesForLocale
    {
      set { this.Request.AddParameter("FormatDatesForLocale", value); }
    }

    public long MaxItems
    {
      set { this.Request.AddParameter("MaxItems", value); }
    }

    public bool SecureQuery
    {
      set { this.Request.AddParameter("SecureQuery", value); }
    }

    public QueryCollection QueryList
    {
      set { this.Request.AddParameter("QueryList", value.ToElementList()); }
    }

    // this is a stripped down version of AddConstraint with limited functionality since Sorts must be on a Query
    private ElementList _sorts;
    public void AddSort(string fieldAddress, bool ascending)
    {
      // Here we undo the work of the infrastructure and really create a Sort Element list
      // this is to be used to compute a hash of the query for caching purposes
      // we do not worry about the ordering of the sorts for hash purposes
      if (_sorts == null)
      {
        _sorts = new ElementList("Sorts");
      }

      var sort = new Element("Sort");
      sort["fieldaddress"] = fieldAddress;
      sort["ascending"] = ascending;

      _sorts.Add(sort);

      RemoveExistingParameter("Sorts");

      // The Sorts parameter is replaced so the request holds one list with every sort added so
      // far.
      Request.AddParameter("Sorts", _sorts);
    }

    public void AddSort(string fieldAddress)
    {
      AddSort(fieldAddress, true);
    }

    public bool ForSummary
    {
      set { this.Request.AddParameter("ForSummary", value); }
    }

    public string SummarizeByDataAddress
    {
      set { this.Request.AddParameter("SummarizeByDataAddress", value); }
    }

    // static convenience
    private static Dictionary<string, IResponse> _resultsCache = new Dictionary<string, IResponse>();

    public ElementList GetResults(IServiceClient requestManager)
    {
      IResponse response = null;
      // On a miss with CacheResults null, response is reset to null and the query runs without a
      // CacheKey parameter; with CacheResults true the CacheKey parameter is added before the
      // query runs.
      if (CacheResults == true || (CacheResults == null && _queryNameSet)) // could be true or null
      {
        string key = GenerateQueryCacheName();
        if (!_resultsCache.TryGetValue(key, out response))
        {
          // not in cache - execute the query
          if (CacheResults == true)
          {
            // make sure the service caches the results for this first time
            this.Request.AddParameter("CacheKey", key);
          }
          else
          {
            response = null;
          }
        }
      }

      if (response != null)
      {
        // gets results from the cache
        _getItemsResponse = new GetItemsResponse(response);
        // A hit builds the wrapper from the stored response without any service call.
        _results = response.Parameters.AccessElement("QueryResults") as Element;

        return ItemResults;
      }

      // executes the query on the server
      response = Execute(requestManager);

      _getItemsResponse = new GetItemsResponse(response);
      _results = response.Parameters.AccessElement("QueryResults") as Element;

      return ItemResults;
    }

    public ElementList GetResults()
    {
      return GetResults(DefaultRequestManager);
    }

    public Element GetSingleResult(IServiceClient requestManager)
    {
      GetResults(requestManager);
      return GetItemsResponse.SingleItemResult;
    }

    public Element GetSingleResult()
    {
      return GetSingleResult(DefaultRequestManager);
    }

    public long Count
    {
      get { return GetItemsResponse.Count; }
    }

    public Element Class
    {
      get { return GetItemsResponse.Class; }
    }

    public long ResultsClassID
    {
      get { return GetItemsResponse.ResultsClassID; }
    }

    public string ResultsClassName
    {
      get { return GetItemsResponse.ResultsClassName; }
    }

    public ElementList DisplayColumns
    {
      get { return GetItemsResponse.DisplayColumns; }
    }

    public ElementList ItemResults
    {
      get { return GetItemsResponse.ItemResults; }
    }

    public Element SingleItemResult
    {
      get { return GetItemsResponse.SingleItemResult; }
    }

    /// <summary>
    /// ForCount is added before Count first runs the query; if results were already fetched, Count
    /// reads them without a new call.
    /// </summary>
    public long ExecuteForCount()
    {
      ForCount = true;
      return Count;
    }

    private Element _results;
    // result cache to prevent re-execution of same query
    private GetItemsResponse _getItemsResponse;

    public GetItemsResponse GetItemsResponse
    {
      get
      {
        if (_getItemsResponse == null)
        {
          // Runs the query with the default client on first access, so Count, ItemResults and the
          // other properties can each trigger the service call.
          GetResults();
        }
        return _getItemsResponse;
      }
    }

    // generates the cache key for this query
    internal string GenerateQueryCacheName()
    {
      // Key format is QueryName, then "=field:value" per constraint and "!field:ascending" per
      // sort; query "Orders" with Status = "Open" and an ascending Date sort gives
      // "Orders=Status:Open!Date:True". Operators, and-mode and parentheses are not part of the
      // key.
      StringBuilder queryName = new StringBuilder();
      queryName.Append(QueryName);

      if (_constraints != null)
      {
        foreach (QueryConstraint constraint in _constraints)
        {
          queryName.AppendFormat("={0}:{1}", constraint.FieldAddress, constraint.Value);
        }
      }

      if (_sorts != null)
      {
        foreach (Element sort in _sorts)
        {
          queryName.AppendFormat("!{0}:{1}", sort["fieldaddress"].ToString(), sort["ascending"].ToString());
        }
      }

      return queryName.ToString();
    }

    internal string GenerateQueryCacheName(Request request)
    {
      // Builds a different format from a request's parameters, joining field, operator and value
      // after "&", e.g. "Orders&Status=Open!Date:True".
      StringBuilder queryName = new StringBuilder();
      string queryType = request.Parameters.Values["QueryName"].ToString();
      queryName.Append(queryType);
      var constraintsList = request.Parameters.AccessList("Constraints") as ElementList;
      if (constraintsList != null)
      {
        foreach (var constraint in constraintsList)
        {
          queryName.AppendFormat("&{0}{1}{2}", constraint["fieldaddress"].ToString(), constraint["operator"].ToString(), constraint["value"].ToString());
        }
      }

      var sortsList = request.Parameters.AccessList("Sorts") as ElementList;
      if (sortsList != null)
      {
        foreach (var sort in sortsList)
        {
          queryName.AppendFormat("!{0}:{1}", sort["fieldaddress"].ToString(), sort["ascending"].ToString());
        }
      }

      return queryName.ToString();
    }

    // adds the GetItems results to cache
    internal static void CheckAddResultsToCache(string key, IResponse response)
    {
      // The first response stored under a key stays until that key is cleared; later ones are
      // ignored.
      if (!_resultsCache.ContainsKey(key))
      {
        _resultsCache.Add(key, response);
      }
      // else do not store because the old result exists in cache
    }

    public static ElementList GetAllItems(string type)
    {
      var request = new GetItemsRequest();
      request.ForDisplay = false;
      // Type "Order" gives the query name "@Order:*"; reading ItemResults runs the query, and with
      // QueryName set and CacheResults null a cached response is reused when one exists.
      request.QueryName = string.Format("@{0}:*", type);
      return request.ItemResults;
    }

    public static void ClearResultsCache()
    {
      // clear the cache
      _resultsCache.Clear();
    }

    /// <summary>
    /// Returns true only when the key was present and removed.
    /// </summary>
    public static bool ClearResultsCache(string key)
    {
      // clear the cache
      return _resultsCache.Remove(key);
    }
  }
}
