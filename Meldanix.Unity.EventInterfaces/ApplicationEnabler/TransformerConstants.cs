namespace Meldanix.Unity.EventInterfaces.ApplicationEnabler
{
	/// <summary>
	/// Built-in Transformer Application Enablers
	/// </summary>
	internal static class TransformerConstants
	{
		/// <summary>
		/// Context of the scrape button
		/// </summary>
		internal const string ContextScrape = "/SCRAPE/CONTEXT";

		/// <summary>
		/// Filedate in a multipage file
		/// </summary>
		internal const long DocDateId = -1L;

		/// <summary>
		/// The start page in multipage redact
		/// </summary>
		internal const long DocHandleFromId = -6L;

		/// <summary>
		/// The end page in a multipage redact
		/// </summary>
		internal const long DocHandleToId = -7L;

		/// <summary>
		/// The document type scrape
		/// </summary>
		internal const string DocTypeScrape = "/SCRAPE/DOCTYPE";

		/// <summary>
		/// The value of the scrape starting date range
		/// </summary>
		internal const long FromDateId = -2L;

		/// <summary>
		/// As of 6.5 this value is deprecated and no longer
		/// supported by Unity Applications.
		/// 
		/// In addition to querying keyword values via /SCRAPE/KEYWORD, Unity
		/// also allows querying of the extended "keyword" fields that
		/// are actually stored in the hyper record in OBTUT.
		/// </summary>
		internal const string KeywordExScrape = "/SCRAPE/KEYWORD_EX";

		/// <summary>
		/// Queries for one of more keyword objects off the workflow or
		/// document node requested.
		/// </summary>
		internal const string KeywordScrape = "/SCRAPE/KEYWORD";

		/// <summary>
		/// The server date and not a date keyword
		/// </summary>
		internal const string SystemDateScrape = "/SCRAPE/SYSTEMDATE";

		/// <summary>
		/// The value of the scrape ending date range
		/// </summary>
		internal const long ToDateId = -3L;

		/// <summary>
		/// Gets or sets the value of the Unity Form field
		/// </summary>
		internal const string UnityFormFieldScrape = "/SCRAPE/UNITYFORMFIELD";

		/// <summary>
		/// Allows for the scrape of a workview column from a workview
		/// proxy object.  For instance this can be used on the node
		/// WorkView_Run_Row_Element or the context
		/// /DOCUMENT/RUN_WORKVIEW/SELECTED_ROW to get the value of the
		/// column supplied based on the supplied node or parameter.
		/// 
		/// This is intended to allow for a selected or focused query
		/// result to allow the data to be scraped by the client.
		/// </summary>
		internal const string WorkViewAttributeScrape = "/SCRAPE/WORKVIEWATTRIBUTE";

		/// <summary>
		/// Scrapes the data for either the current workflow or document
		/// being viewed by the client.
		/// </summary>
		internal const string WorkviewScrape = "/SCRAPE/WORKVIEW";
	}
}
