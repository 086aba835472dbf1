using System;
using System.Web.UI;
using System.Web.UI.WebControls;
using Meldanix.Controls.Web.DataSources;

namespace Meldanix.Controls.Web.DocumentSelectList
{
  /// <summary>
  /// Document Select List data source
  /// </summary>
  public class DocumentSelectDataSource : SoaDataSource
  {
    /// <summary>Constructor
    /// </summary>
    public DocumentSelectDataSource()
    {
      // The view is created in the constructor so its parameter names are set before OnInit reads
      // them in getInput.
      Provider = "OnBase\\ElementQuery";
      Method = "DoQueryForWebDataSourceControl";
      EnsureView();

      // Only a DocumentSelectListDataSourceView receives these method and parameter names; any
      // other view keeps its own.
      if (__View is DocumentSelectListDataSourceView tempView)
      {
        tempView.CountMethod = "DoExecuteCount";
        tempView.CloseMethod = "CloseElementResults";
        tempView.RefreshMethod = "RefreshElementResults";
        tempView.QueryXmlParameterName = "queryXML";
        tempView.StartIndexParameterName = "resultIndex";
        tempView.MaximumRowsParameterName = "pageSize";
        tempView.SortAscendingParameterName = "sortAscending";
        tempView.SortColumnParameterName = "sortingColumnName";
        tempView.ResultsKeyParameterName = "resultsKey";
        tempView.ResultsCountParameterName = "resultsCount";
        tempView.ResultsXmlParameterName = "resultsXML";
      }
    }

    /// <summary>
    /// Custom OnLoad to ensure the view, or on PostBack to take over the closed results key
    /// </summary>
    protected override void OnLoad(EventArgs e)
    {
      base.OnLoad(e);
      //on Postback, don't lookup the queryXML as it won't create another results instance
      if(!Page.IsPostBack)
      {
        EnsureView();
      }
      //Need to update ResultsKey with closed Results Key in PostBack
      else
      {
        //*** PostBack catch (used in DocumentList._close_elements_handler)
        string eventString = Context.Request.Form["__EVENTARGUMENT"];
        if (!String.IsNullOrEmpty(eventString))
        {
          // A "close" argument must hold at least five '='-separated parts; the fifth is taken as
          // the new results key, and fewer parts throw.
          string[] eventArray = eventString.Split('=');
          if (eventArray[0] == "close")
          {
            string resultsKey = eventArray[4];
            ResultsKey = resultsKey;              
          }
        }
      }
    }

    /// <summary>
    /// Custom OnInit to check if queryXml is empty; if so then look for queryXML in session
    /// </summary>
    protected override void OnInit(EventArgs e)
    {
      base.OnInit(e);
      // Input parameters are added only on the first request; postbacks rely on ResultsKey and
      // QueryXml held in control state.
      if (!Page.IsPostBack)
      {
        Parameter input = getInput();
        if (input != null)
        {
          Parameters.Add(input);
        }
        // The displaySingleDP parameter comes from viewerOnlyIfSingle, whose value may be null
        // when only dpQueryXmlKey is given.
        if (!string.IsNullOrEmpty(Context.Request.Params["dpQueryXmlKey"]))
        {
          Parameters.Add("displaySingleDP", Context.Request.Params["viewerOnlyIfSingle"]);
        }
      }
    }

    /// <summary>
    /// Sources are tried in a fixed order: control state, then session and query string results
    /// keys, then query XML. Session entries are removed once read so a later request does not
    /// reuse them. Returns null when nothing is found.
    /// </summary>
    private Parameter getInput()
    {
      string QueryXmlParameterName = ((IQueryableWithXmlDataSourceView)(__View)).QueryXmlParameterName;
      string ResultsKeyParameterName = ((ICacheableResultsDataSourceView)(__View)).ResultsKeyParameterName;
      //*** ResultsKey path  
      if (StringUtils.IsNotNullOrEmpty(ResultsKey))
      {
        return new Parameter(ResultsKeyParameterName, TypeCode.String, ResultsKey);        
      }
      //*** QueryXml paths (lower-case queryXML matching results)
      else if (StringUtils.IsNotNullOrEmpty(QueryXml))
      {
        return new Parameter(QueryXmlParameterName, TypeCode.String, QueryXml);        
      }
      else if (!String.IsNullOrEmpty(Context.Session["resultsCookie"] as string))
      {
        ResultsKey = Context.Session["resultsCookie"].ToString();
        Context.Session.Remove("resultsCookie");
        return new Parameter(ResultsKeyParameterName, TypeCode.String, ResultsKey);        
      }
      else if (!String.IsNullOrEmpty(Context.Request.QueryString["resultsCookie"]))
      {
        ResultsKey = Context.Request.QueryString["resultsCookie"]; 
        // Here the parameter reads "resultsCookie" from the query string at select time rather
        // than using the stored value.
        return new QueryStringParameter(ResultsKeyParameterName, "resultsCookie");        
      }
      else if (!String.IsNullOrEmpty(Context.Session["resultsKey"] as string))
      {
        ResultsKey = Context.Session["resultsKey"].ToString();
        Context.Session.Remove("resultsKey");
        return new Parameter(ResultsKeyParameterName, TypeCode.String, ResultsKey);        
      }
      else if (!String.IsNullOrEmpty(Context.Request.QueryString["resultsKey"]))
      {
        ResultsKey = Context.Request.QueryString["resultsKey"];
        // This QueryStringParameter reads "resultsKey" from the query string that was checked, at
        // select time.
        return new QueryStringParameter(ResultsKeyParameterName, "resultsKey");        
      }
      // A session key for a queryXml, created by the Document Processing API
      else if (!String.IsNullOrEmpty(Context.Request.QueryString["dpQueryXmlKey"]))
      {
        string key = Context.Request.QueryString["dpQueryXmlKey"];
        // Missing session entry converts to an empty string, which is still passed on as the query
        // XML.
        QueryXml = Convert.ToString(Context.Session[$"DPQueryXML_{key}"]);
        Context.Session.Remove($"DPQueryXML_{key}");
        return new Parameter(QueryXmlParameterName, TypeCode.String, QueryXml);
      }

        //*** PostBack catch (used in DocumentList._search_elements_callback)
        else if (!String.IsNullOrEmpty(Context.Session["queryXML"] as string))          
      {
        QueryXml = Context.Session["queryXML"].ToString();
        Context.Session.Remove("queryXML");
        return new Parameter(QueryXmlParameterName, TypeCode.String, QueryXml);
      }
      //*** QueryXml path
      else if (!String.IsNullOrEmpty(Context.Request.QueryString["queryXML"]))
      {
        QueryXml = Context.Request.QueryString["queryXML"];
        return new QueryStringParameter(QueryXmlParameterName, "queryXML");
      }
      return null;
    }

    /// <summary>
    /// Query the appropriate view for the results count
    /// </summary>
    /// <returns>The count</returns>
    /// <remarks>ResultsKey should be set in casted View only if Query was successful</remarks>
    //******************************************
    //* DocumentSelectList -- ResultsCount
    //******************************************
    public virtual long ResultsCount()
    {
      // Returns the count for the current query XML; the executed count is stored only when it is
      // positive, so zero or negative leaves the previous value.
      long count = ((IResultsCountDataSourceView)(__View)).ResultsCount(QueryXml);
      
      Parameters.Add("resultsCount", count.ToString());
      if (0 < count)
      {
        ExecutedResultsCount = Convert.ToString(count);
      }

      return count;
    }

    /// <summary>
    /// Instantiate __View to appropriate view if needed
    /// </summary>
    //******************************************
    //* DocumentSelectList -- EnsureView
    //******************************************
    protected override void EnsureView()
    {
      if (__View == null)
      {
        // Only created when absent, so a view assigned earlier is kept.
        __View = new DocumentSelectListDataSourceView(this, Context, String.Empty);        
      }
      base.EnsureView();
    }

    /// <summary>
    /// XML Query
    /// </summary>
    public string QueryXml
    {
      // Query XML, results key and executed count live in control state so they survive postbacks.
      get
      {
        return ControlState["queryXML"] as string;        
      }
      set
      {
        ControlState["queryXML"] = value;
      }
    }
    /// <summary>
    /// Results key 
    /// </summary>
    public string ResultsKey
    {
      get
      {
        return ControlState["resultsKey"] as string;
      }
      set
      {
        ControlState["resultsKey"] = value;
      }
    }

    public string ExecutedResultsCount
    {
      get
      {
        return ControlState["executedResultsCount"] as string;
      }
      set
      {
        ControlState["executedResultsCount"] = value;
      }
    }

    /// <summary>
    /// Re-sends the stored query XML and last positive count, which may be null if no count was
    /// ever executed.
    /// </summary>
    public void AddQueryXMLParameter()
    {
      if (__View is DocumentSelectListDataSourceView view)
      {
        Parameters.Add(view.QueryXmlParameterName, QueryXml);
        Parameters.Add(view.ResultsCountParameterName, ExecutedResultsCount);
      }
    }
  }
}
