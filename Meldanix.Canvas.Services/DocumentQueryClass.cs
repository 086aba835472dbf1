/*
 * Serves the document-search operations of a client, where every query is built in two steps. A
 * prepare method turns request parameters into a query: keywords and keyword records, document
 * types and groups, document and note dates, note filters, handle ranges, or text-search settings.
 * It stores the query in the session cache under a fresh GUID token and may attach a warning
 * prompt. Execute methods look the token up and check result counts against thresholds read from
 * app settings. They then serialize documents and display columns into the response. The same
 * tokens feed the PDF list report and the CSV export, so a prepare call must come first in the
 * same session.
 */
#pragma warning disable CS1723

using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Security.AccessControl;
using System.Security.Principal;

using App = Meldanix.Core.Applications;
using Core = Meldanix.Core;
using Audit = Meldanix.Core.Audit;
using Meldanix.Core.Reporting;

using Meldanix;
using Meldanix.Keywords;
using Meldanix.Services;
using Meldanix.Types;

using Meldanix.Canvas;
using Meldanix.Common.Canvas;

using SearchException = Meldanix.Common.Core.IDOL.SearchException;

using Meldanix.Localization;
using Meldanix.Logging;
using Meldanix.Types.Serialization;
using Meldanix.Applications.Web.ConfigSections;
using Meldanix.Canvas.Services.IDOL;
using System.Configuration;

using static Meldanix.Core.LocalizedConfigItemExtensionMethods;

namespace Meldanix.Canvas.Services
{
	/// <summary>
	/// Registers the class as the "Core\DocumentQuery" service of the canvas provider. Each private
	/// method marked ServiceMethod is reached by name, with its inputs and outputs declared by the
	/// ServiceParameter attributes above it.
	/// </summary>
	[ServiceClass(typeof(CanvasProvider), "Core\\DocumentQuery")]
	public class DocumentQueryClass : ServiceClassBase
	{
		// How many documents the integration UI's query returns at once; no source gives the number,
		// so it takes the chunk the other integration paths read.
		private const long IntegrationUIResultsChunk = 100;

		/// <summary>
		/// Cached warning threshold, where 0 means "not loaded yet". The first read of the property
		/// fills it from app settings. A configured value of 0 cannot be told apart from unloaded,
		/// so in that case the getter reads the configuration on every access.
		/// </summary>
		private static long _documentQueryWarningThreshold = 0;

		/// <summary>
		/// Result count above which Execute asks the user to confirm before running (500 when the
		/// setting is absent). It is static, so one value is shared by every session in the process
		/// once loaded.
		/// </summary>
		public static long DocumentQueryWarningThreshold
		{
			get 
			{
				if (_documentQueryWarningThreshold == 0)
				{
					_documentQueryWarningThreshold = getDocumentQueryWarningThreshold();
				}

				return _documentQueryWarningThreshold; 
			}
		}

		/// <summary>
		/// Cached cancel threshold, with the same lazy-load rule as the warning threshold: 0
		/// triggers a reload from configuration.
		/// </summary>
		private static long _documentQueryCancelThreshold = 0;

		/// <summary>
		/// Result count above which Execute refuses to return results at all (2000 when the setting
		/// is absent). It is also used as the fetch size limit when rows are pulled back.
		/// </summary>
		public static long DocumentQueryCancelThreshold
		{
			get 
			{
				if (_documentQueryCancelThreshold == 0)
				{
					_documentQueryCancelThreshold = getDocumentQueryCancelThreshold();
				}

				return _documentQueryCancelThreshold; 
			}
		}

		/// <summary>
		/// Upper cap on the configured cancel threshold. For example, a DocumentQueryLimit of
		/// 250000 yields a threshold of 100000, while 3000 stays 3000.
		/// </summary>
		private const long _documentQueryHardLimit = 100000;

		/// <summary>
		/// Default document serializer, used when query results carry no display items. It must
		/// stay declared before _externalTextQueryItemSerializer, because static initializers run
		/// in textual order and that serializer reuses this one.
		/// </summary>
		private static readonly ElementSerializer<IDocument> _documentQuerySerializer = DocumentDisplayColumns.Default.Serializer;

		#region Service Methods

		[ServiceParameter("docTypeIdList", ServiceParameterDirection.Input, IsOptional = false)]
		[ServiceParameter("docTypeGroupIdList", ServiceParameterDirection.Input, IsOptional = false)]
		[ServiceParameter("customQueryId", ServiceParameterDirection.Input, IsOptional = false)]
		[ServiceParameter("postdata", ServiceParameterDirection.Input, IsOptional = false)]
		[ServiceParameter("fromdate", ServiceParameterDirection.Input, IsOptional = false)]
		[ServiceParameter("todate", ServiceParameterDirection.Input, IsOptional = false)]
		[ServiceParameter("keywordlist", ServiceParameterDirection.Input, IsOptional = false)]
		[ServiceParameter("searchstring", ServiceParameterDirection.Input, IsOptional = false)]
		[ServiceParameter("noteText", ServiceParameterDirection.Input, IsOptional = false)]
		[ServiceParameter("noteTypeID", ServiceParameterDirection.Input, IsOptional = false)]
		[ServiceParameter("noteOwnerID", ServiceParameterDirection.Input, IsOptional = false)]
		[ServiceParameter("noteCreationBeginDate", ServiceParameterDirection.Input, IsOptional = false)]
		[ServiceParameter("noteCreationEndDate", ServiceParameterDirection.Input, IsOptional = false)]
		[ServiceParameter("sortField", ServiceParameterDirection.Input, IsOptional = false)]
		[ServiceParameter("sortAscending", ServiceParameterDirection.Input, IsOptional = false)]
		[ServiceParameter("pagesWithHits", ServiceParameterDirection.Input, IsOptional = false)]
		[ServiceParameter("querytoken", ServiceParameterDirection.Output, IsOptional = true)]
		[ServiceParameter("isIDOLQuery", ServiceParameterDirection.Output, IsOptional = true)]
		[ServiceParameter("warnPrompt", ServiceParameterDirection.Output, IsOptional = false)]
		[ServiceMethod("PrepareIDOLQuery")]
		[RequiredClientPrivilege(ClientPrivilege.RUN_QUERY)]
		private void PrepareIDOLQuery()
		{
			// Parsing, query building and caching for the IDOL path all happen in the shared
			// utility, which writes querytoken, isIDOLQuery and warnPrompt straight into the
			// response.
			ClientServicesUtil.PrepareIDOLQuery(this.Session, this.SoaRequest, this.SoaResponse);
		}

		[ServiceParameter("querytoken", ServiceParameterDirection.Input, IsOptional = true)]
		[ServiceParameter("client", ServiceParameterDirection.Input, IsOptional = false)]
		[ServiceParameter("displaycolumns", ServiceParameterDirection.Output)]
		[ServiceParameter("documents", ServiceParameterDirection.Output)]
		[ServiceParameter("prompt", ServiceParameterDirection.Output)]
		[ServiceParameter("hasdocuments", ServiceParameterDirection.Output)]
		[ServiceParameter("MoreResultsPossible", ServiceParameterDirection.Output)]
		[ServiceMethod("ExecuteIDOLQuerySearch")]
		[RequiredClientPrivilege(ClientPrivilege.RUN_QUERY)]
		private void ExecuteIDOLQuerySearch()
		{
			// Only SearchException is handled here; any other exception leaves the method and
			// fails the service call.
			try
			{
				ClientServicesUtil.ExecuteIDOLQuerySearch(this.Session, this.SoaRequest, this.SoaResponse);
			}
			catch (SearchException se)
			{
				// The failure is logged under the request's GUID so the log entry can be matched
				// to this call.
				ErrorViewerWriter.Write(se, this.SoaRequest.Guid.ToString(), Microsoft.Extensions.Logging.LogLevel.Error);
				// The search error is turned into a ServiceError on the response, carrying
				// message, type, source, stack trace and target site. The client therefore
				// receives the failure as data rather than as a thrown call.
				this.SoaResponse.Error = new ServiceError(se.Message, se.Type.ToString(), se.Source, se.StackTrace, se.TargetSite.ToString());
			}
		}

		#region Save Service Method Keys

		[ServiceParameter("CustomQueryId", ServiceParameterDirection.Input, IsOptional = true)]
		[ServiceParameter("DisplayColumns", ServiceParameterDirection.Input, IsOptional = true)]
		[ServiceMethod("SaveIDOLColumnWidths")]
		private void SaveIDOLColumnWidth()
		{
			// A missing or zero CustomQueryId makes the method do nothing, since the save below
			// requires an ID above 0.
			long customID = GetRequestProperty("CustomQueryId", 0L);

			ElementList displayColumns = GetRequestElementList("displayColumns");
			// Widths are saved only when a positive ID and at least one column element are
			// present. An empty or absent column list is ignored without error.
			if (customID > 0 && displayColumns != null && displayColumns.Count > 0)
			{
				// Only full-text custom queries visible to the session are searched. An ID that
				// isn't among them gives null, and nothing is saved.
				Core.CustomQuery customQuery = Core.CustomQuery.GetCustomQueries(Session, Core.CustomQuery.FullTextCustomQueriesCallbackDelegate).Find(customID);

				if (customQuery != null)
				{
					foreach (Element e in displayColumns)
					{
						// Each column element must carry displayOrder and width values convertible
						// to Int64. One save call is made per column, keyed by its display order.
						customQuery.SaveUserColumns(Session, Convert.ToInt64(e["displayOrder"]), Convert.ToInt64(e["width"]));
					}
				}
			}
		}

		#endregion

		[ServiceParameter("docTypeIdList", ServiceParameterDirection.Input, IsOptional = true)]
		[ServiceParameter("docTypeGroupIdList", ServiceParameterDirection.Input, IsOptional = false)]
		[ServiceParameter("fromdate", ServiceParameterDirection.Input, IsOptional = false)]
		[ServiceParameter("todate", ServiceParameterDirection.Input, IsOptional = false)]
		[ServiceParameter("keywordlist", ServiceParameterDirection.Input, IsOptional = true)]
		[ServiceParameter("noteText", ServiceParameterDirection.Input, IsOptional = false)]
		[ServiceParameter("noteTypeID", ServiceParameterDirection.Input, IsOptional = false)]
		[ServiceParameter("noteOwnerID", ServiceParameterDirection.Input, IsOptional = false)]
		[ServiceParameter("noteCreationBeginDate", ServiceParameterDirection.Input, IsOptional = false)]
		[ServiceParameter("noteCreationEndDate", ServiceParameterDirection.Input, IsOptional = false)]
		[ServiceParameter("textSearchSettings", ServiceParameterDirection.Input, IsOptional = false)]
		[ServiceParameter("handleFrom", ServiceParameterDirection.Input, IsOptional = false)]
		[ServiceParameter("handleTo", ServiceParameterDirection.Input, IsOptional = false)]
		[ServiceParameter("addSort", ServiceParameterDirection.Input, IsOptional = false)]
		[ServiceParameter("querytoken", ServiceParameterDirection.Output, IsOptional = true)]
		[ServiceParameter("warnPrompt", ServiceParameterDirection.Output)]
		[ServiceMethod("PrepareQuery")]
		private void PrepareQuery()
		{
			// The three lists are read as ElementList. If a parameter holds another type, the "as"
			// cast yields null and the loops below will fail on it.
			var docTypeIdList = SoaRequest.Parameters.AccessList("docTypeIdList") as ElementList;
			var docTypeGroupIdList = SoaRequest.Parameters.AccessList("docTypeGroupIdList") as ElementList;
			var keywordList = SoaRequest.Parameters.AccessList("keywordlist") as ElementList;

			// DateTime.MinValue and MaxValue act as "no bound" sentinels for the document date
			// range checked further down.
			var fromDate = GetRequestProperty("fromdate", DateTime.MinValue);
			var toDate = GetRequestProperty("todate", DateTime.MaxValue);

			var docQuery = new Core.DocumentQuery(Session);

			// These two flags record whether the query got a real date restriction or at least one
			// non-empty keyword value. The prompt builders compare them with the document types'
			// warning level.
			var hasDateBeenAdded = false;
			var hasKeywordAdded = false;

			var wildCardQueryErrors = false;
			var wildCardErrorMessage = string.Empty;
			var allWildCardErrorMessages = new StringBuilder();

			// Collects every document type the query touches, both direct and through groups. Its
			// combined QueryWarningLevel decides which prompt, if any, is sent back.
			var docTypes = new Core.DocumentTypeList();

			// The wildcard pass runs only when a system property forbids leading or trailing
			// wildcards. It first asks the cheap yes/no question and builds the full message list
			// only if some keyword fails.
			if (ShouldQueryBeCheckedForWildCardErrors())
			{
				wildCardQueryErrors = AreAnyWildCardErrorsPresentInKeywords(keywordList);
				if (wildCardQueryErrors)
				{
					// Each entry is either a keyword record (it has a "keywords" list) or a single
					// keyword. Per-entry messages are concatenated in request order into one text
					// for the prompt.
					foreach (Element keywordElement in keywordList)
					{
						var wildCardErrorRec = string.Empty;
						var wildCardErrorNonRec = string.Empty;
						if (keywordElement.ContainsProperty("keywords"))
						{
							checkKeywordRecordForWildCardErrors(keywordElement, out wildCardErrorRec);
							allWildCardErrorMessages.Append(wildCardErrorRec);
						}
						else
						{
							checkKeywordForWildCardErrors(keywordElement, out wildCardErrorNonRec);
							allWildCardErrorMessages.Append(wildCardErrorNonRec);
						}
					}

					wildCardErrorMessage = allWildCardErrorMessages.ToString();
				}
			}

			// Keywords are added to the query whether or not wildcard errors were found. The query
			// is still cached, and the prompt alone tells the client whether it may run.
			foreach (Element keyword in keywordList)
			{
				var addKeyword = false;

				if (keyword.ContainsProperty("keywords"))
				{
					addKeywordRecordToQuery(keyword, docQuery, out addKeyword);
				}
				else
				{
					addKeywordToQuery(keyword, docQuery, out addKeyword);
				}

				// OR-accumulation means one keyword with a value anywhere in the list is enough to
				// count the query as keyword-restricted.
				hasKeywordAdded |= addKeyword;
			}

			// Directly requested types go both onto the query and into the warning-level list.
			foreach (Core.DocumentType docType in GetDocumentTypesFromListOfIds(docTypeIdList))
			{
				docQuery.AddDocumentType(docType);
				docTypes.Add(docType);
			}

			var docTypeGroups = GetDocumentTypeGroupsFromListOfIds(docTypeGroupIdList);

			foreach (Core.DocumentTypeGroup docTypeGroup in docTypeGroups)
			{
				// Groups with group search enabled are added as a whole. Other groups are expanded
				// into their individual types.
				if (docTypeGroup.GroupSearchEnabled)
				{
					// need to preserve the sort order in the doc type group list after the query executes
					// and the only way to do that is to pass the doc type group into the doc query so that
					// later, when the query gets executed, we actually have the group and can build up a list
					// that complies with the group's sort order when we display the results.
					docQuery.AddDocumentTypeGroup(docTypeGroup);
				}
				else
				{
					foreach (Core.DocumentType docType in docTypeGroup.GetDocumentTypes(Session))
					{
						docQuery.AddDocumentType(docType);
					}
				}
			}
			// A second pass adds every group's types to the warning-level list, including
			// group-search groups whose types were not added to the query one by one. The warning
			// level therefore reflects all types the search can reach.
			foreach (Core.DocumentTypeGroup docTypeGroup in docTypeGroups)
			{
				foreach (Core.DocumentType docType in docTypeGroup.GetDocumentTypes(Session))
				{
					docTypes.Add(docType);
				}
			}

			// Either bound alone is enough to add a date range. For example, only a fromdate gives
			// the range (fromdate, DateTime.MaxValue), and the query counts as date-restricted.
			if (fromDate != DateTime.MinValue || toDate != DateTime.MaxValue)
			{
				docQuery.AddDateRange(fromDate, toDate);
				hasDateBeenAdded = true;
			}

			// Users with OVERRIDE_QUERY_RESTRICTIONS have cancel prompts turned into run prompts
			// by both prompt builders.
			var overrideQueryRestrictions = Core.User.AccessPermissions(Session, ClientPrivilege.OVERRIDE_QUERY_RESTRICTIONS);
			// Exactly one builder runs: the wildcard builder always sends a warnPrompt, while the
			// other sends one only when the warning level applies and its requirement is not met.
			if (wildCardQueryErrors)
			{
				SetupPromptIfUnrestrictedQueryOptionsWhenWildCardQueryErrorsExist(hasDateBeenAdded, hasKeywordAdded, docTypes, overrideQueryRestrictions, wildCardErrorMessage);
			}
			else
			{
				SetupPromptIfUnrestrictedQueryOptions(hasDateBeenAdded, hasKeywordAdded, docTypes, overrideQueryRestrictions);
			}

			var queryNoteText = GetRequestProperty("noteText", string.Empty);
			// The query is marked Distinct only when note text is searched. Other note filters
			// below leave the flag unchanged.
			if (!string.IsNullOrEmpty(queryNoteText))
			{
				docQuery.AddNoteText(queryNoteText);
				docQuery.Distinct = true;
			}

			// -1 is the "no note type filter" sentinel, and it is also the default when the
			// parameter is missing.
			var noteType = GetRequestProperty("noteTypeID", -1L);
			if (noteType != -1)
			{
				docQuery.AddNoteType(noteType);
			}

			var noteOwnerID = GetRequestProperty("noteOwnerID", -1L);
			// -1 means no owner filter, and -2 is a sentinel replaced by the current session
			// user's ID.
			if (noteOwnerID != -1)
			{
				if (noteOwnerID == -2)
				{
					noteOwnerID = Session.User.ID;
				}

				docQuery.AddNoteOwner(noteOwnerID);
			}

			var noteBeginDate = GetRequestProperty("noteCreationBeginDate", DateTime.MinValue);
			var noteEndDate = GetRequestProperty("noteCreationEndDate", DateTime.MaxValue);
			// Unlike the document date range, the note creation range needs both bounds. A request
			// with only a begin date adds no note date filter.
			if (noteBeginDate != DateTime.MinValue && noteEndDate != DateTime.MaxValue)
			{
				docQuery.AddNoteCreationDateRange(noteBeginDate, noteEndDate);
			}

			var handleFrom = GetRequestProperty("handleFrom", 0L);
			var handleTo = GetRequestProperty("handleTo", 0L);
			// A handle search applies if either bound is positive. With handleTo left at 0 it
			// becomes a single-handle range: handleFrom 500 and handleTo 0 give AddIDRange(500,
			// 500), while 0 and 800 give AddIDRange(0, 800).
			if (handleFrom > 0 || handleTo > 0)
			{
				// When you search by handle, you need to query for all documents, both
				// active and latest. Otherwise, you can end up in the situation where you've searched
				// for the original document and hit a database error because the new revision has
				// a lower document handle than the original, resulting in a Store revision error
				// if there is also a latest revision returned by the query (which happens if the
				// range encompasses both revisions)
				docQuery.DocumentStatus = Core.DocumentQuery.DocumentStatusOption.None;

				if (handleTo == 0)
				{
					docQuery.AddIDRange(handleFrom, handleFrom);
				}
				else
				{
					docQuery.AddIDRange(handleFrom, handleTo);
				}
				
				// Sorting by handle is more efficient than using a handle range.
				docQuery.AddSortAttribute(DisplayItemAttribute.Handle);
			}

			// If a handle range was also given, this appends a second handle sort attribute after
			// the one added above, this time with an explicit ascending order.
			if (GetRequestProperty("addSort", false))  // We add a handle sort attribute, so searches are returned in the same order.
			{
				docQuery.AddSortAttribute(DisplayItemAttribute.Handle, DisplayItemOrder.Ascending);
			}


			// The object stored under the token is normally the DocumentQuery. Execute,
			// ExecuteCookie and GenerateCSVFile read it back as a DocumentQuery.
			object queryObjectToCache = docQuery;

			var textSearch = GetRequestElement("textSearchSettings");

			// When text-search settings are present, the document query is wrapped in an
			// ExternalTextQuery and that wrapper is cached instead. Such a token must then be run
			// through ExecuteExternalTextSearchQuery or the list report.
			if (textSearch != null)
			{
				var textSearchProperties = new Core.TextSearchProperties();

				// Enum.Parse throws on a searchType name that is not a member of Core.SearchType.
				// The Convert calls below throw on values they cannot convert, so the settings
				// element must carry every key read here.
				textSearchProperties.SearchType = (Core.SearchType)Enum.Parse(typeof(Core.SearchType), textSearch["searchType"].ToString());
				textSearchProperties.SearchString = textSearch["searchString"].ToString();
				textSearchProperties.CaseSensitive = Convert.ToBoolean(textSearch["matchCase"]);
				textSearchProperties.WildcardSearch = Convert.ToBoolean(textSearch["useWildCards"]);
				textSearchProperties.UseColumnSearch = Convert.ToBoolean(textSearch["columnSearch"]);
				textSearchProperties.ColumnStart = Convert.ToInt64(textSearch["columnFrom"]);
				textSearchProperties.ColumnEnd = Convert.ToInt64(textSearch["columnTo"]);
				textSearchProperties.WholeWordMatch = Convert.ToBoolean(textSearch["wholeWordMatch"]);
				textSearchProperties.FindFirst = Convert.ToBoolean(textSearch["findFirst"]);

				// The base query is passed in so the text search runs only over documents matching
				// the keyword, type, date and note filters built above.
				queryObjectToCache = new Core.Text.ExternalTextQuery(Session, textSearchProperties, docQuery);
			}

			// The token goes back to the client, which passes it to an execute or report method
			// later. Any warnPrompt was already added to the response above.
			var token = addQueryToCacheMap(queryObjectToCache);
			SoaResponse.AddParameter("querytoken", token);
		}

		[ServiceParameter("docIdList", ServiceParameterDirection.Input, IsOptional = false)]
		[ServiceParameter("querytoken", ServiceParameterDirection.Output, IsOptional = true)]
		[ServiceParameter("warnPrompt", ServiceParameterDirection.Output)]
		[ServiceMethod("PrepareQueryByHandle")]
		private void PrepareQueryByHandle()
		{			
			// Builds a query that matches an explicit list of document IDs, with no type, date or
			// status options and no warning prompt.
			var docIDList = SoaRequest.Parameters.AccessList("docIdList") as ElementList;
			
			var docQuery = new Core.DocumentQuery(Session);	
			
			foreach (Element docElement in docIDList)
			{
				// Each element must carry a docID convertible to Int64. One AddID call is made per
				// element, so duplicates are passed through as given.
				docQuery.AddID(Convert.ToInt64(docElement["docID"]));
			}
			
			var token = addQueryToCacheMap(docQuery);
			SoaResponse.AddParameter("querytoken", token);
		}

		[ServiceParameter("handle", ServiceParameterDirection.Input, IsOptional = true)]
		[ServiceParameter("querytoken", ServiceParameterDirection.Output, IsOptional = true)]
		[ServiceMethod("PreparePs880Query")]
		private void PreparePs880Query()
		{
			// The compliance flag is read from the system properties of the session's data source.
			// Without it the call fails before any input is read.
			if(!Core.SystemProperties.GetSystemProperties(Session.DataSourceName).IsPS880Compliance)
			{
				throw new NotSupportedException("Not supported without PS880 Compliance licensed.");
			}
			
			var handle = GetRequestProperty("handle", 0L);
			// Zero, negative or missing handles are rejected, because 0 is the default returned
			// when the parameter is absent.
			if(handle <= 0)
			{
				throw new NotSupportedException("A valid handle is required.");
			}
			
			var docQuery = new Core.DocumentQuery(Session);	
			// A single-handle range combined with OnlyLatestRevision restricts the result to the
			// latest revision matching that handle.
			docQuery.AddIDRange(handle, handle);
			docQuery.DocumentStatus = Core.DocumentQuery.DocumentStatusOption.OnlyLatestRevision;
			
			var token = addQueryToCacheMap(docQuery);
			SoaResponse.AddParameter("querytoken", token);
		}

		/// <summary>
		/// Adds a query object to the cache map, returning a new token for the query.
		/// </summary>
		/// <param name="token">The query object (DocumentQuery, ExternalTextQuery, or Run Results Query).</param>
		private string addQueryToCacheMap(object token)
		{
			// A new GUID per call means every prepare creates a separate cache entry, even for an
			// identical query.
			var tokenString = Guid.NewGuid().ToString();
			Core.CacheMap cachedQueries;
			// One CacheMap per session, stored under CacheKey.DocumentQuery, holds every prepared
			// query. The first prepare in a session creates and registers it.
			if (Session.Cache.TryGetItem(Core.CacheKey.DocumentQuery, out cachedQueries))
			{
				// AddOrUpdate replaces any existing entry with the same token, so the call always
				// ends with this object stored.
				cachedQueries.AddOrUpdate(tokenString, token, (key, value) => token);
			}
			else
			{
				cachedQueries = new Core.CacheMap();
				cachedQueries.TryAdd(tokenString, token);
				Session.Cache.AddItem(Core.CacheKey.DocumentQuery, cachedQueries);
			}

			return tokenString;
		}

		/// <summary>
		/// Constructs a list of Document Type Groups from a list of Document Type Group IDs.
		/// Does not return groups in the same order as passed in.
		/// </summary>
		/// <returns></returns>
		private Core.DocumentTypeGroupList GetDocumentTypeGroupsFromListOfIds(ElementList docTypeGroupsIdList)
		{
			// Each element must carry an "ID" convertible to Int64. The list is then used only for
			// membership tests.
			var docTypeGroupIds = new List<long>();
			foreach (Element group in docTypeGroupsIdList)
				docTypeGroupIds.Add(Convert.ToInt64(group["ID"]));
			var docTypeGroups = new Core.DocumentTypeGroupList();
			// Groups are taken from the session's group list and filtered by ID. The result
			// follows that list's order, IDs with no matching group are dropped, and repeated IDs
			// produce one group.
			docTypeGroups.AddRange(
				Core.DocumentTypeGroup.GetDocumentTypeGroups(Session).Where(
					dtg => docTypeGroupIds.Contains(dtg.ID)));
			return docTypeGroups;
		}

		/// <summary>
		/// Constructs a list of Document Types from a list of Document Types IDs.
		/// Does not return groups in the same order as passed in.
		/// </summary>
		/// <returns></returns>
		private Core.DocumentTypeList GetDocumentTypesFromListOfIds(ElementList docTypeIdList)
		{
			// Unlike the group lookup, each ID is resolved by its own FromID call, so the result
			// follows input order and keeps duplicates.
			var documentTypes = new Core.DocumentTypeList();
			foreach (Element docType in docTypeIdList)
				documentTypes.Add(Core.DocumentType.FromID(Session, Convert.ToInt64(docType["docTypeID"])));
			return documentTypes;
		}

		private Core.CustomQuery GetFullTextCustomQueryFromID(long fullTextCustomQueryID)
		{
			Core.CustomQuery customQuery = null;

			// Any ID of -1 or below returns null without a lookup. ID 0 and above is searched
			// among full-text custom queries.
			if (fullTextCustomQueryID > -1)
			{
				customQuery = Core.CustomQuery.GetCustomQueries(Session, Core.CustomQuery.FullTextCustomQueriesCallbackDelegate).Find(fullTextCustomQueryID);
			}

			return customQuery;
		}

		/// <summary>
		/// Sets up a prompt to be displayed to the user, if there are restrictions on the query.
		/// This function handles the case if there are no wildcard query restriction errors.
		/// The prompt will be sent back on the SoaResponse.
		/// </summary>
		/// <param name="hasDateBeenAdded">States if a date has been added to the query</param>
		/// <param name="hasKeywordBeenAdded">States if a keyword has been added to the query</param>
		/// <param name="docTypes">List of Document Types</param>
		/// <param name="overrideQueryRestrictions"> Determines if the user has access to the OVERRIDE_QUERY_RESTRICTIONS Client Privilege</param>
		private void SetupPromptIfUnrestrictedQueryOptions(bool hasDateBeenAdded, bool hasKeywordBeenAdded, Core.DocumentTypeList docTypes, bool overrideQueryRestrictions)
		{
			//Despite its name, all this does is check if any of the the Document Types are configured to show a prompt.
			//If this value is equal to NONE, then there are no restrictions on the Query and nothing gets displayed as a restriction.
			if (docTypes.QueryWarningLevel != Core.DocumentType.QueryWarningLevel.None)
			{

				var warnPrompt = new Element("warnPrompt");
				switch (docTypes.QueryWarningLevel)
				{
					case Core.DocumentType.QueryWarningLevel.DateOnlyWarn:
						if (hasDateBeenAdded) //if a date has been added to the query then there are no restrictions, so we can skip the prompt construction
						{
							return;
						}
						warnPrompt["type"] = "WARN_AND_RUN";
						warnPrompt["message"] = Meldanix.Localization.Strings.GetString("STR_RC_RUNQUERYWITHWARNINGDATEREQUIRED");
						break;
					case Core.DocumentType.QueryWarningLevel.KeywordOnlyWarn:
						if (hasKeywordBeenAdded)
						{
							return;
						}
						warnPrompt["type"] = "WARN_AND_RUN";
						warnPrompt["message"] = Meldanix.Localization.Strings.GetString("STR_RC_RUNQUERYWITHWARNINGKEYWORDREQUIRED");
						break;
					case Core.DocumentType.QueryWarningLevel.EitherWarn:
						if (hasDateBeenAdded || hasKeywordBeenAdded)
						{
							return;
						}
						warnPrompt["type"] = "WARN_AND_RUN";
						warnPrompt["message"] = Meldanix.Localization.Strings.GetString("STR_RC_RUNQUERYWITHWARNINGEITHERDATEORKEYWORD");
						break;
					case Core.DocumentType.QueryWarningLevel.BothWarn:
						if (hasDateBeenAdded && hasKeywordBeenAdded)
						{
							return;
						}
						warnPrompt["type"] = "WARN_AND_RUN";
						warnPrompt["message"] = Meldanix.Localization.Strings.GetString("STR_RC_RUNQUERYWITHWARNINGBOTHDATEANDKEYWORD");
						break;
					case Core.DocumentType.QueryWarningLevel.DateOnlyCancel:
						if (hasDateBeenAdded)
						{
							return;
						}
						warnPrompt["type"] = "WARN_AND_CANCEL";
						warnPrompt["message"] = Meldanix.Localization.Strings.GetString("STR_RC_CANCELQUERYWITHWARNINGDATEREQUIRED");
						break;
					case Core.DocumentType.QueryWarningLevel.KeywordOnlyCancel:
						if (hasKeywordBeenAdded)
						{
							return;
						}
						warnPrompt["type"] = "WARN_AND_CANCEL";
						warnPrompt["message"] = Meldanix.Localization.Strings.GetString("STR_RC_CANCELQUERYWITHWARNINGKEYWORDREQUIRED");
						break;
					case Core.DocumentType.QueryWarningLevel.EitherCancel:
						if (hasDateBeenAdded || hasKeywordBeenAdded)
						{
							return;
						}
						warnPrompt["type"] = "WARN_AND_CANCEL";
						warnPrompt["message"] = Meldanix.Localization.Strings.GetString("STR_RC_CANCELQUERYWITHWARNINGEITHERDATEORKEYWORD");
						break;
					case Core.DocumentType.QueryWarningLevel.BothCancel:
						if (hasDateBeenAdded && hasKeywordBeenAdded)
						{
							return;
						}
						warnPrompt["type"] = "WARN_AND_CANCEL";
						warnPrompt["message"] = Meldanix.Localization.Strings.GetString("STR_RC_CANCELQUERYWITHWARNINGBOTHDATEANDKEYWORD");
						break;
				}

				// Check to see if query overrides are set.  If so, then the Warn Messages will have a WARN_AND_RUN type regardless of the Document Type Query Warning Level selected.
				if (overrideQueryRestrictions && Convert.ToString(warnPrompt["type"]).Equals("WARN_AND_CANCEL"))
				{
					warnPrompt["type"] = "WARN_AND_RUN";
				}

				// Reached only when a case did not return early, so a warnPrompt in the response
				// means an unmet requirement.
				SoaResponse.AddParameter("warnPrompt", warnPrompt);
			}

		}


		/// <summary>
		/// Sets up a prompt to be displayed to the user, if there are restrictions on the query.
		/// This function handles the case when there are wildcard query restriction errors.
		/// The prompt will be sent back on the SoaResponse.
		/// </summary>
		/// <param name="hasDateBeenAdded">States if a date has been added to the query</param>
		/// <param name="hasKeywordBeenAdded">States if a keyword has been added to the query</param>
		/// <param name="docTypes">List of Document Types</param>
		/// <param name="overrideQueryRestrictions">Determines if the user has access to the OVERRIDE_QUERY_RESTRICTIONS Client Privilege</param>
		/// <param name="wildCardErrorMessage">String representing the Combined Wildcard Error Message</param>
		private void SetupPromptIfUnrestrictedQueryOptionsWhenWildCardQueryErrorsExist(bool hasDateBeenAdded, bool hasKeywordBeenAdded, Core.DocumentTypeList docTypes, bool overrideQueryRestrictions, string wildCardErrorMessage)
		{
			// This builder always ends by adding a warnPrompt. Its message always includes the
			// wildcard error list, either behind a header or after a date-required notice.
			Element warnPrompt = new Element("warnPrompt");
			// The header string is followed by a newline and the per-keyword error list built in
			// PrepareQuery.
			var sysAdminWildCardMessage = Meldanix.Localization.Strings.GetString("STR_RC_QUERY_WILDCARDS_NOT_PERMITTED") + Environment.NewLine + wildCardErrorMessage;

			// No restrictions were placed but wildcards are not permitted either, so we still need to display a warning about that
			if (docTypes.QueryWarningLevel == Core.DocumentType.QueryWarningLevel.None)
			{
				// With no type restrictions, only the wildcard problem is reported. Override
				// holders can still run (with a warning that the query may take long); others get
				// a cancel prompt.
				if (overrideQueryRestrictions)
				{
					warnPrompt["type"] = "WARN_AND_RUN";
					warnPrompt["message"] = sysAdminWildCardMessage + Environment.NewLine + Meldanix.Localization.Strings.GetString("STR_RC_QUERY_MAY_TAKE_LONG");
				}
				else
				{
					warnPrompt["type"] = "WARN_AND_CANCEL";
					warnPrompt["message"] = sysAdminWildCardMessage + Environment.NewLine + Meldanix.Localization.Strings.GetString("STR_RC_RUN_UNRESTRICTED_QRY");
				}

				SoaResponse.AddParameter("warnPrompt", warnPrompt);
				return;
			}


			var warnAndCancelMessageBuffer = new StringBuilder();

			// The type set inside each case is overwritten after the switch, so the cases only
			// choose the message text. Keyword and either levels always use the wildcard header
			// message. Date and both levels use it only when a date was added; otherwise they show
			// the date-required notice followed by the raw error list.
			switch (docTypes.QueryWarningLevel)
			{
				// First cases are WARN and CANCEL - these deal with specific query restriction requirements:
				// - DATE
				// - KEYWORD
				// - EITHER
				// - BOTH
				// When a date is required but has not been added, the message holds both the date requirement and the wildcard error listing.
				case Core.DocumentType.QueryWarningLevel.DateOnlyWarn:
					warnPrompt["type"] = "WARN_AND_CANCEL";
					if (hasDateBeenAdded)
					{
						warnAndCancelMessageBuffer.Append(sysAdminWildCardMessage);
						
					}
					else
					{
						// The date-required string is formatted with a newline as argument {0}, so
						// any line break inside the localized text comes from the current
						// environment.
						var _date_Message = string.Format(Meldanix.Localization.Strings.GetString("STR_RC_RUNQRY_WITHDATEREQUIREDWARN"), Environment.NewLine);
						warnAndCancelMessageBuffer.Append(_date_Message).Append(Environment.NewLine).Append(wildCardErrorMessage);
					}
					break;
				case Core.DocumentType.QueryWarningLevel.KeywordOnlyWarn:
					warnPrompt["type"] = "WARN_AND_CANCEL";
					warnAndCancelMessageBuffer.Append(sysAdminWildCardMessage);
					break;
				case Core.DocumentType.QueryWarningLevel.EitherWarn:
					warnPrompt["type"] = "WARN_AND_CANCEL";
					warnAndCancelMessageBuffer.Append(sysAdminWildCardMessage);
					break;
				case Core.DocumentType.QueryWarningLevel.BothWarn:
					warnPrompt["type"] = "WARN_AND_CANCEL";
					if (hasDateBeenAdded)
					{
						warnAndCancelMessageBuffer.Append(sysAdminWildCardMessage);
					}
					else
					{
						var _date_Message = string.Format(Meldanix.Localization.Strings.GetString("STR_RC_RUNQRY_WITHDATEREQUIREDWARN"), Environment.NewLine);
						// This case appends one more trailing newline than the other date-required
						// branches, so its final text has an empty line before the closing
						// sentence.
						warnAndCancelMessageBuffer.Append(_date_Message).Append(Environment.NewLine).Append(wildCardErrorMessage).Append(Environment.NewLine);
					}
					break;
				case Core.DocumentType.QueryWarningLevel.DateOnlyCancel:
					warnPrompt["type"] = "WARN_AND_CANCEL";
					if (hasDateBeenAdded)
					{
						warnAndCancelMessageBuffer.Append(sysAdminWildCardMessage);
					}
					else
					{
						var _date_Message = string.Format(Meldanix.Localization.Strings.GetString("STR_RC_RUNQRY_WITHDATEREQUIREDWARN"), Environment.NewLine);
						warnAndCancelMessageBuffer.Append(_date_Message).Append(Environment.NewLine).Append(wildCardErrorMessage);
					}
					break;
				case Core.DocumentType.QueryWarningLevel.KeywordOnlyCancel:
					warnPrompt["type"] = "WARN_AND_CANCEL";
					warnAndCancelMessageBuffer.Append(sysAdminWildCardMessage);
					break;
				case Core.DocumentType.QueryWarningLevel.EitherCancel:
					warnPrompt["type"] = "WARN_AND_CANCEL";
					warnAndCancelMessageBuffer.Append(sysAdminWildCardMessage);
					break;
				case Core.DocumentType.QueryWarningLevel.BothCancel:
					warnPrompt["type"] = "WARN_AND_CANCEL";
					if (hasDateBeenAdded)
					{
						warnAndCancelMessageBuffer.Append(sysAdminWildCardMessage);
					}
					else
					{
						var _date_Message = string.Format(Meldanix.Localization.Strings.GetString("STR_RC_RUNQRY_WITHDATEREQUIREDWARN"), Environment.NewLine);
						warnAndCancelMessageBuffer.Append(_date_Message).Append(Environment.NewLine).Append(wildCardErrorMessage);
					}
					break;
			}

			// Check to see if query overrides are set.  If so, then the Warn Messages will have a WARN_AND_RUN type regardless of the Document Type Query Warning Level selected.
			if (overrideQueryRestrictions)
			{
				warnPrompt["type"] = "WARN_AND_RUN";
				warnAndCancelMessageBuffer.Append(Environment.NewLine);
				warnAndCancelMessageBuffer.Append(Meldanix.Localization.Strings.GetString("STR_RC_QUERY_MAY_TAKE_LONG"));
			}
			else
			{
				warnPrompt["type"] = "WARN_AND_CANCEL";
				warnAndCancelMessageBuffer.Append(Environment.NewLine);
				warnAndCancelMessageBuffer.Append(Meldanix.Localization.Strings.GetString("STR_RC_RUN_UNRESTRICTED_QRY"));
			}

			warnPrompt["message"] = warnAndCancelMessageBuffer.ToString();

			SoaResponse.AddParameter("warnPrompt", warnPrompt);
		}

		/// <summary>
		/// Adds a keyword to the input document query
		/// </summary>
		/// <param name="keyword">The keyword to add</param>
		/// <param name="docQuery">The document query to which the keyword is to be added to.</param>
		private void addKeywordToQuery(Element keyword, Core.DocumentQuery docQuery, out bool keywordAdded)
		{
			// Starts false, so an empty value leaves the keyword out of the query and out of the
			// keyword-restricted count.
			keywordAdded = false;
			var keywordID = Convert.ToInt64(keyword["ID"]);
			var keywordValue = keyword.GetProperty("value") as string;
			// Operator and Connector must be names of their enum types. Enum.Parse throws for
			// names it does not know, and also when the property is missing and the cast gives
			// null.
			var keywordOparator = (Meldanix.Keywords.KeywordOperator)Enum.Parse(typeof(Meldanix.Keywords.KeywordOperator), keyword.GetProperty("Operator") as string);
			var keywordConnector = (Meldanix.Keywords.KeywordRelation)Enum.Parse(typeof(Meldanix.Keywords.KeywordRelation), keyword.GetProperty("Connector") as string);
			// CurrencyFormat must be present and convertible. 0 means "use the keyword's own
			// format".
			var currencyFormatId = Convert.ToInt64(keyword["CurrencyFormat"]);
			// The null test and IsNullOrEmpty overlap. Together they skip both missing and empty
			// values, while a value of spaces passes and is added.
			if (keywordValue != null && !string.IsNullOrEmpty(keywordValue))
			{
				// The keyword type is found by ID among the data source's types. The value is set
				// through SetNormalizedString, so the query holds the normalized form of what the
				// user typed.
				var keywordType = Meldanix.Common.Core.Keywords.KeywordType.GetKeywordTypes(Session.DataSourceName).Find(keywordID);

				Meldanix.Common.Core.Keywords.Keyword mappedKeyword = (Meldanix.Common.Core.Keywords.Keyword)Meldanix.Common.Core.Keywords.KeywordType.CreateKeyword(Session, keywordType);
				mappedKeyword.SetNormalizedString(keywordValue);

				//THIS SECTION WILL APPLY A SPECIFIED CURRENCY FORMAT IF DATATYPE IS 11

				if (keywordType.DataType == KeywordDataType.Currency && currencyFormatId != 0)
				{
					if (!(currencyFormatId == mappedKeyword.CurrencyFormatID))
					{
						var currencyFormat = (Meldanix.Common.Core.CurrencyFormat)Session.CurrencyFormatProvider.GetCurrencyFormatByID(currencyFormatId);

						mappedKeyword.CurrencyFormat = currencyFormat;
					}
				}

				// Operator and connector travel with the keyword, so each keyword carries how it
				// compares and how it joins its neighbours.
				docQuery.AddKeyword(mappedKeyword, keywordOparator, keywordConnector);

				keywordAdded = true;
			}
		}

		/// <summary>
		/// Builds the same keyword as addKeywordToQuery without touching a query. It returns an
		/// empty string when the value is empty, the keyword is exempt, or no wildcard rule is
		/// broken.
		/// </summary>
		private void checkKeywordForWildCardErrors(Element keyword, out string wildCardErrorMessage)
		{
			var wildCardErrors = new StringBuilder();

			var keywordID = Convert.ToInt64(keyword["ID"]);
			var keywordValue = keyword.GetProperty("value") as string;
			var keywordOparator = (Meldanix.Keywords.KeywordOperator)Enum.Parse(typeof(Meldanix.Keywords.KeywordOperator), keyword.GetProperty("Operator") as string);
			var keywordConnector = (Meldanix.Keywords.KeywordRelation)Enum.Parse(typeof(Meldanix.Keywords.KeywordRelation), keyword.GetProperty("Connector") as string);
			if (keywordValue != null && !string.IsNullOrEmpty(keywordValue))
			{
				var keywordType = Meldanix.Common.Core.Keywords.KeywordType.GetKeywordTypes(Session.DataSourceName).Find(keywordID);
				Meldanix.Common.Core.Keywords.Keyword mappedKeyword = (Meldanix.Common.Core.Keywords.Keyword)Meldanix.Common.Core.Keywords.KeywordType.CreateKeyword(Session, keywordType);
				mappedKeyword.SetNormalizedString(keywordValue);

				if (ShouldKeywordBeCheckedForWildCardErrors(keywordType, mappedKeyword, keywordOparator))
				{
					string wildCardQueryRestrictionTypeMessage = string.Empty;
					if (DoesKeywordValueHaveWildCardErrors(keywordValue, out wildCardQueryRestrictionTypeMessage))
					{
						// Each failing keyword gives two lines: the localized error with value and
						// type name filled in, then the rule it broke (any, leading or trailing
						// wildcards).
						var errorMessage = string.Format(Meldanix.Localization.Strings.GetString("STR_RC_WILDCARD_ERRMSG"), keywordValue, keywordType.GetLocalizedName());
						wildCardErrors.Append(errorMessage).Append(Environment.NewLine).Append(wildCardQueryRestrictionTypeMessage).Append(Environment.NewLine);
					}
				}
			}

			wildCardErrorMessage = wildCardErrors.ToString();
		}

		/// <summary>
		/// Adds a Keyword Record to a document query
		/// </summary>
		/// <param name="keywordRecord">The keyword record to be added</param>
		/// <param name="docQuery">The Document Query to which the keyword record should be added to</param>
		private void addKeywordRecordToQuery(Element keywordRecord, Core.DocumentQuery docQuery, out bool keywordAdded)
		{
			keywordAdded = false;

			// A keyword record is a group of keywords tied to one keyword group ID. The
			// record-level Connector says how the whole record joins the rest of the query.
			var kwGroupID = Convert.ToInt64(keywordRecord["groupID"]);
			var recordLevelOperator = (Meldanix.Keywords.KeywordRelation)Enum.Parse(typeof(Meldanix.Keywords.KeywordRelation), keywordRecord.GetProperty("Connector") as string);

			// One QueryRecord collects every keyword of the record, and the record is added to the
			// document query once after the loop.
			var qRecord = new Core.QueryRecord(Session, kwGroupID);
			foreach (Element keywordKey in keywordRecord.GetProperty("keywords") as ElementList)
			{
				var keywordID = Convert.ToInt64(keywordKey["ID"]);
				var keywordValue = keywordKey.GetProperty("value") as string;
				var keywordOparator = (Meldanix.Keywords.KeywordOperator)Enum.Parse(typeof(Meldanix.Keywords.KeywordOperator), keywordKey.GetProperty("Operator") as string);
				var keywordConnector = (Meldanix.Keywords.KeywordRelation)Enum.Parse(typeof(Meldanix.Keywords.KeywordRelation), keywordKey.GetProperty("Connector") as string);
				var currencyFormatId = Convert.ToInt64(keywordKey["CurrencyFormat"]);
				if (keywordValue != null && !string.IsNullOrEmpty(keywordValue))
				{
					var keywordType = Meldanix.Common.Core.Keywords.KeywordType.GetKeywordTypes(Session.DataSourceName).Find(keywordID);

					Meldanix.Common.Core.Keywords.Keyword mappedKeyword = (Meldanix.Common.Core.Keywords.Keyword)Meldanix.Common.Core.Keywords.KeywordType.CreateKeyword(Session, keywordType);
					mappedKeyword.SetNormalizedString(keywordValue);

					//THIS SECTION WILL APPLY A SPECIFIED CURRENCY FORMAT IF DATATYPE IS 11

					if (keywordType.DataType == KeywordDataType.Currency && currencyFormatId != 0)
					{
						if (!(currencyFormatId == mappedKeyword.CurrencyFormatID))
						{
							var currencyFormat = (Meldanix.Common.Core.CurrencyFormat)Session.CurrencyFormatProvider.GetCurrencyFormatByID(currencyFormatId);

							mappedKeyword.CurrencyFormat = currencyFormat;
						}
					}

					qRecord.AddKeyword(mappedKeyword, keywordOparator, keywordConnector);
					// keywordAdded turns true once any keyword in the record has a value. The
					// record is attached below whatever its contents.
					keywordAdded = true;
				}
			}

			docQuery.AddKeywordRecord(qRecord, recordLevelOperator);
		}


		/// <summary>
		/// Message-building counterpart of checkIfKeywordRecordContainsWildCardErrors. Both must
		/// apply the same rules per keyword, or the gate in PrepareQuery and the message shown
		/// would disagree.
		/// </summary>
		private void checkKeywordRecordForWildCardErrors(Element keywordRecord, out string wildCardErrorMessage)
		{
			var kwGroupID = Convert.ToInt64(keywordRecord["groupID"]);
			var recordLevelOperator = (Meldanix.Keywords.KeywordRelation)Enum.Parse(typeof(Meldanix.Keywords.KeywordRelation), keywordRecord.GetProperty("Connector") as string);

			var qRecord = new Core.QueryRecord(Session, kwGroupID);
			var keywordsToAdd = (keywordRecord.GetProperty("keywords") as ElementList);
			var wildCardErrors = new StringBuilder();

			// Errors from every keyword in the record are gathered, unlike the yes/no check, which
			// stops at the first one.
			foreach (Element keywordKey in keywordsToAdd)
			{
				var keywordID = Convert.ToInt64(keywordKey["ID"]);
				var keywordValue = keywordKey.GetProperty("value") as string;
				var keywordOparator = (Meldanix.Keywords.KeywordOperator)Enum.Parse(typeof(Meldanix.Keywords.KeywordOperator), keywordKey.GetProperty("Operator") as string);
				var keywordConnector = (Meldanix.Keywords.KeywordRelation)Enum.Parse(typeof(Meldanix.Keywords.KeywordRelation), keywordKey.GetProperty("Connector") as string);
				if (keywordValue != null && !string.IsNullOrEmpty(keywordValue))
				{
					var keywordType = Meldanix.Common.Core.Keywords.KeywordType.GetKeywordTypes(Session.DataSourceName).Find(keywordID);
					Meldanix.Common.Core.Keywords.Keyword mappedKeyword = (Meldanix.Common.Core.Keywords.Keyword)Meldanix.Common.Core.Keywords.KeywordType.CreateKeyword(Session, keywordType);
					mappedKeyword.SetNormalizedString(keywordValue);

					if (ShouldKeywordBeCheckedForWildCardErrors(keywordType, mappedKeyword, keywordOparator))
					{
						string wildCardQueryRestrictionTypeMessage = string.Empty;
						if (DoesKeywordValueHaveWildCardErrors(keywordValue, out wildCardQueryRestrictionTypeMessage))
						{
							var errorMessage = string.Format(Meldanix.Localization.Strings.GetString("STR_RC_WILDCARD_ERRMSG"), keywordValue, keywordType.GetLocalizedName());
							wildCardErrors.Append(errorMessage).Append(Environment.NewLine).Append(wildCardQueryRestrictionTypeMessage).Append(Environment.NewLine);
						}
					}
				}
			}

			wildCardErrorMessage = wildCardErrors.ToString();
		}

		/// <summary>
		/// Returns whether or not wild card queries should be checked.
		/// 
		/// RETURN: bool
		///		the wildcard errors to check
		///		if true, the user should be heading down the Wildcard error checking path
		///		if false, the user should be heading down the regular path
		/// </summary>
		private bool ShouldQueryBeCheckedForWildCardErrors()
		{
			// System properties are read per data source. Either prevention flag enables the
			// wildcard pass in PrepareQuery.
			var sysProp = Meldanix.Core.SystemProperties.GetSystemProperties(Session.DataSourceName);
			var trailingWildCardCheck = sysProp.PreventTrailingWildcardsInKeywordQueries;
			var leadingWildCardCheck = sysProp.PreventLeadingWildcardsInKeywordQueries;

			return (leadingWildCardCheck || trailingWildCardCheck);
		}


		/// <summary>
		/// Check to see if the keyword should be checked for wildcard errors
		/// </summary>
		/// <param name="keywordType">The keyword type</param>
		/// <param name="keyword">The keyword with which the query data is to be stored in the query</param>
		/// <param name="op">The keywords operator</param>
		/// <returns></returns>
		private bool ShouldKeywordBeCheckedForWildCardErrors(Meldanix.Common.Core.Keywords.KeywordType keywordType, Meldanix.Common.Core.Keywords.Keyword keyword, Meldanix.Keywords.KeywordOperator op)
		{
			var shouldCheck = true;

			// Three kinds of keyword are exempt: information-only keyword types, non-text data
			// types (see IsAlphaNumeric), and keywords compared with the Binary operator.
			if (keywordType.InformationOnly || (!IsAlphaNumeric(keyword)) || (op == Meldanix.Keywords.KeywordOperator.Binary))
			{
				shouldCheck = false;
			}

			return shouldCheck;
		}

		/// <summary>
		/// Check to see if there is an error in the keyword values
		/// 
		/// PARAMS: string value - the keyword's value
		///			string& wildCardQueryRestrictionTypeMessage - the error output (if any) 
		///
		/// RETURN: bool
		///		Returns true if there is at least one error
		///		Returns false otherwise	
		/// </summary>
		/// <param name="value">Keyword's value</param>
		/// <param name="wildCardQueryRestrictionTypeMessage">error output</param>
		/// <returns></returns>
		private bool DoesKeywordValueHaveWildCardErrors(string value, out string wildCardQueryRestrictionTypeMessage)
		{
			// Leading and trailing spaces are removed first, so " ab*" is judged as "ab*".
			value = value.Trim();

			var restrictions = Meldanix.Core.SystemProperties.GetSystemProperties(Session.DataSourceName);
			var trailingWildCardCheck = restrictions.PreventTrailingWildcardsInKeywordQueries;
			var leadingWildCardCheck = restrictions.PreventLeadingWildcardsInKeywordQueries;

			// When both flags are set, any * or ? anywhere fails. For example, "a?b" is an error
			// here, though neither the leading nor the trailing rule alone would reject it.
			if ((leadingWildCardCheck && trailingWildCardCheck))
			{
				// The message names the active rule and is set even when the method returns false.
				// Callers use it only on a true result.
				wildCardQueryRestrictionTypeMessage = Meldanix.Localization.Strings.GetString("STR_RC_VALCANTHAVE_WILDCARDS");
				return ((value.Contains("*")) || (value.Contains("?")));
			}
			else if (leadingWildCardCheck)
			{
				wildCardQueryRestrictionTypeMessage = Meldanix.Localization.Strings.GetString("STR_RC_VALCANTHAVE_LEADINGWILDCRDS");
				// Only the first character matters: "*ab" fails and "ab*" passes.
				return ((value.StartsWith("*")) || (value.StartsWith("?")));
			}
			else if (trailingWildCardCheck)
			{
				wildCardQueryRestrictionTypeMessage = Meldanix.Localization.Strings.GetString("STR_RC_VALCANTHAVE_TRAILINGWILDCARD");

				// A lone "*" or "?" is allowed under the trailing rule, so a search on just a
				// wildcard is not rejected here. "ab*" or "ab?" fail.
				if (String.Compare(value, "*") == 0 || String.Compare(value, "?") == 0)
				{
					return false;
				}
				return ((value.EndsWith("*")) || (value.EndsWith("?")));
			}

			// With neither flag set, nothing counts as an error and the message is empty.
			wildCardQueryRestrictionTypeMessage = string.Empty;
			return false;
		}

		/// <summary>
		/// Check to see if any wildcard errors are present in the list of keywords
		/// </summary>
		/// <param name="keywordList">List of keywords</param>
		/// <returns></returns>
		private bool AreAnyWildCardErrorsPresentInKeywords(ElementList keywordList)
		{
			// Returns at the first failing entry, so a long keyword list is only fully checked
			// when it is clean.
			foreach (Element keywordElement in keywordList)
			{
				// Entries with a "keywords" property are records and are checked keyword by
				// keyword. The others are single keywords.
				if (keywordElement.ContainsProperty("keywords"))
				{
					var result = checkIfKeywordRecordContainsWildCardErrors(keywordElement);
					if (result)
					{
						return true;
					}
				}
				else
				{
					var result = checkIfKeywordContainsWildCardErrors(keywordElement);
					if (result)
					{
						return true;
					}
				}
			}

			return false;
		}

		/// <summary>
		/// Checks to see if there are any wildcard errors in the keyword record
		/// </summary>
		/// <param name="keywordRecord">The keyword record to be checked</param>
		/// <returns></returns>
		private bool checkIfKeywordRecordContainsWildCardErrors(Element keywordRecord)
		{
			// The record's group ID and connector are parsed as in the query-building path, so bad
			// connector names throw here too, before any keyword is checked.
			var kwGroupID = Convert.ToInt64(keywordRecord["groupID"]);
			var recordLevelOperator = (Meldanix.Keywords.KeywordRelation)Enum.Parse(typeof(Meldanix.Keywords.KeywordRelation), keywordRecord.GetProperty("Connector") as string);

			var qRecord = new Core.QueryRecord(Session, kwGroupID);
			var keywordsToAdd = (keywordRecord.GetProperty("keywords") as ElementList);

			// Returns true at the first keyword of the record that breaks a wildcard rule.
			foreach (Element keywordKey in keywordsToAdd)
			{
				var keywordID = Convert.ToInt64(keywordKey["ID"]);
				var keywordValue = keywordKey.GetProperty("value") as string;
				var keywordOparator = (Meldanix.Keywords.KeywordOperator)Enum.Parse(typeof(Meldanix.Keywords.KeywordOperator), keywordKey.GetProperty("Operator") as string);
				var keywordConnector = (Meldanix.Keywords.KeywordRelation)Enum.Parse(typeof(Meldanix.Keywords.KeywordRelation), keywordKey.GetProperty("Connector") as string);
				if (keywordValue != null && !string.IsNullOrEmpty(keywordValue))
				{
					var keywordType = Meldanix.Common.Core.Keywords.KeywordType.GetKeywordTypes(Session.DataSourceName).Find(keywordID);
					Meldanix.Common.Core.Keywords.Keyword mappedKeyword = (Meldanix.Common.Core.Keywords.Keyword)Meldanix.Common.Core.Keywords.KeywordType.CreateKeyword(Session, keywordType);
					mappedKeyword.SetNormalizedString(keywordValue);

					if (ShouldKeywordBeCheckedForWildCardErrors(keywordType, mappedKeyword, keywordOparator))
					{
						string wildCardQueryRestrictionTypeMessage = string.Empty;
						if (DoesKeywordValueHaveWildCardErrors(keywordValue, out wildCardQueryRestrictionTypeMessage))
						{
							return true;
						}
					}
				}
			}

			return false;
		}

		/// <summary>
		/// Chekcs to see if the keyword has any wildcard errors
		/// </summary>
		/// <param name="keyword">The keword element to be checked.</param>
		/// <returns></returns>
		private bool checkIfKeywordContainsWildCardErrors(Element keyword)
		{
			// Yes/no twin of checkKeywordForWildCardErrors. Parsing and filters must match that
			// method so the gate and the message agree.
			var keywordID = Convert.ToInt64(keyword["ID"]);
			var keywordValue = keyword.GetProperty("value") as string;
			var keywordOparator = (Meldanix.Keywords.KeywordOperator)Enum.Parse(typeof(Meldanix.Keywords.KeywordOperator), keyword.GetProperty("Operator") as string);
			var keywordConnector = (Meldanix.Keywords.KeywordRelation)Enum.Parse(typeof(Meldanix.Keywords.KeywordRelation), keyword.GetProperty("Connector") as string);
			if (keywordValue != null && !string.IsNullOrEmpty(keywordValue))
			{
				var keywordType = Meldanix.Common.Core.Keywords.KeywordType.GetKeywordTypes(Session.DataSourceName).Find(keywordID);
				Meldanix.Common.Core.Keywords.Keyword mappedKeyword = (Meldanix.Common.Core.Keywords.Keyword)Meldanix.Common.Core.Keywords.KeywordType.CreateKeyword(Session, keywordType);
				mappedKeyword.SetNormalizedString(keywordValue);

				if (ShouldKeywordBeCheckedForWildCardErrors(keywordType, mappedKeyword, keywordOparator))
				{
					string wildCardQueryRestrictionTypeMessage = string.Empty;
					if (DoesKeywordValueHaveWildCardErrors(keywordValue, out wildCardQueryRestrictionTypeMessage))
					{
						return true;
					}
				}
			}

			return false;
		}

		/// <summary>
		/// Checks to see if the keyword is alphanumeric
		/// </summary>
		/// <param name="keyword">The keyword in question</param>
		/// <returns></returns>
		private bool IsAlphaNumeric(Meldanix.Common.Core.Keywords.Keyword keyword)
		{
			// Four data types count as text for wildcard checking, including the user data type.
			// Others such as currency or dates are never checked.
			return (
				(keyword.DataType == KeywordDataType.AlphaNumeric) ||
				(keyword.DataType == KeywordDataType.MediumText) ||
				(keyword.DataType == KeywordDataType.LargeText) ||
				(keyword.DataType == KeywordDataType.User)
			);
		}


		#endregion

		#region Execute Query Service Methods

		[ServiceParameter("querytoken", ServiceParameterDirection.Input, IsOptional = true)]
		[ServiceParameter("displaycolumns", ServiceParameterDirection.Output)]
		[ServiceParameter("documents", ServiceParameterDirection.Output)]
		[ServiceParameter("prompt", ServiceParameterDirection.Output)]
		[ServiceParameter("hasdocuments", ServiceParameterDirection.Output)]
		[ServiceMethod("ExecuteExternalTextSearchQuery")]
		private void ExecuteExternalTextSearchQuery()
		{
			// Runs a cached ExternalTextQuery prepared with textSearchSettings. No count
			// thresholds or history flag apply on this path.
			var cookie = Convert.ToString(SoaRequest["querytoken"]);

			Core.CacheMap cachedObjects;
			Core.Text.ExternalTextQuery query = null;
			// The lookup only fills the query when the session has a cache map and the token maps
			// to an ExternalTextQuery.
			if (Session.Cache.TryGetItem(Core.CacheKey.DocumentQuery, out cachedObjects))
			{
				cachedObjects.TryGetValue(cookie, out query);
			}
			var documentResults = ExecuteAndBuildDocumentResults(query);
			SetupResponse(documentResults);
		}

		private void SetupResponse(ElementList documents)
		{
			// With no hits the response gets only the information prompt, without display columns
			// or documents.
			if (documents.Count == 0)
			{
				SetupNoDocumentsPrompt();
				return;
			}

			SetupDisplayColumns();

			SoaResponse.AddParameter("documents", documents);
		}

		private ElementList ExecuteAndBuildDocumentResults(Core.Text.ExternalTextQuery query)
		{
			// The hit list is fully built inside the using block, so disposing the results
			// afterwards leaves the returned elements intact.
			using (var results = query.Execute())
			{
				return BuildTextSearchHitList(results);
			}
		}

		private ElementList BuildTextSearchHitList(Core.Text.ExternalTextQueryResults results)
		{
			// Walks hits in result order and opens a new document element each time the document
			// ID changes. For example, hits on documents 7, 7, 9 give two document elements, the
			// first holding two hits. Hits for one document must therefore arrive together: 7, 9,
			// 7 would list document 7 twice.
			var hitList = new ElementList(Strings.GetString("STR_RC_DOCUMENTS"));
			Element currentDocument = null;
			ElementList currentHits = null;
			foreach (Core.ITextSearchItem textSearchItem in results)
			{
				var searchItem = (Core.Text.ExternalTextQueryItem)textSearchItem;
				if (IsHitOnNextDocument(searchItem, currentDocument))
				{
					// The hits list is attached to the document before filling, so later hits
					// added through currentHits appear under that document.
					currentHits = new ElementList("hits");
					currentDocument = CreateDocumentElement(searchItem);
					currentDocument["hits"] = currentHits;
					currentHits.Add(CreateHitElement(searchItem));
					hitList.Add(currentDocument);
				}
				else
				{
					// Reached only after the first item, because the first item always opens a
					// document and sets currentHits.
					currentHits.Add(CreateHitElement(searchItem));
				}
			}

			return hitList;
		}

		private bool IsHitOnNextDocument(Core.Text.ExternalTextQueryItem item, Element document)
		{
			// The first item (no current document) and any change of document ID both start a new
			// document element.
			return (IsDocumentNull(document) || IsItemANewDocument(item, document));
		}

		private bool IsDocumentNull(Element document)
		{
			return document == null;
		}

		private bool IsItemANewDocument(Core.Text.ExternalTextQueryItem item, Element document)
		{
			// The element's "ID" holds the document ID written by CreateDocumentElement, so the
			// comparison is between document IDs.
			return (item.Document.ID != Convert.ToInt64(document["ID"]));
		}

		private Element CreateDocumentElement(Core.Text.ExternalTextQueryItem item)
		{
			// The keys name, DocumentType and DocumentDate match the column keys set up in
			// SetupDisplayColumns.
			var documentElement = new Element("document");
			documentElement["ID"] = item.Document.ID;
			documentElement["name"] = item.Document.Name;
			documentElement["DocumentType"] = item.Document.DocumentType;
			documentElement["DocumentDate"] = item.Document.DocumentDate;
			return documentElement;
		}

		private Element CreateHitElement(Core.Text.ExternalTextQueryItem item)
		{
			var hitElement = new Element("hit");
			hitElement["ID"] = item.Document.ID;
			// Edit and text-view privilege checks are overridden only while the file type of the
			// latest revision's default rendition is read. The using block ends the override right
			// after.
			using (
				Session.Security.OverrideDocumentTypePrivilegeChecks(new[]
				{DocumentPrivilege.DOC_PRIV_EDIT, DocumentPrivilege.DOC_PRIV_TEXT_VIEW}))
			{
				hitElement["filetypeid"] = item.Document.DefaultRenditionOfLatestRevision.FileTypeID;
			}
			hitElement["line"] = item.Line;
			// Page numbers are shown one-based, so page 0 becomes 1. If Page is nullable, a null
			// page stays null under lifted arithmetic.
			hitElement["page"] = item.Page + 1;
			hitElement["linetext"] = item.LineText;
			return hitElement;
		}

		private void SetupNoDocumentsPrompt()
		{
			// An information prompt with a single Ok button, used by both execute paths when
			// nothing was found.
			var promptResponse = new Prompt();
			promptResponse.Buttons = "Ok";
			promptResponse.Image = "Information";
			promptResponse.Text = Strings.GetString("STR_RC_NODOCUMENTSFOUND");
			SoaResponse.AddParameter("prompt", promptResponse);
		}

		private void SetupDisplayColumns()
		{
			// Columns are fixed for text-search results. Their keys must match the keys written by
			// CreateDocumentElement and CreateHitElement so the client can bind them.
			var columns = new DisplayColumnList();
			columns.Add(new DisplayColumn("name", Strings.GetString("STR_RC_NAME"), 400));
			columns.Add(new DisplayColumn("DocumentType", Strings.GetString("STR_RC_DOCUMENTTYPE"), 170));
			columns.Add(new DisplayColumn("DocumentDate", Strings.GetString("STR_RC_DOCUMENTDATE"), 130));
			columns.Add(new DisplayColumn("hits", Strings.GetString("STR_RC_HITS"), 150, false, false, false, false));
			columns.Add(new DisplayColumn("line", Strings.GetString("STR_RC_LINENUMBER"), 100, false, false, false, false,true));
			columns.Add(new DisplayColumn("page", Strings.GetString("STR_RC_PAGENUMBER"), 100, false, false, false, false, true));
			columns.Add(new DisplayColumn("linetext", Strings.GetString("STR_RC_LINETEXT"), 480, false, false, false, false, true, true));
			SoaResponse.AddParameter("displaycolumns", columns);
		}

		[ServiceParameter("querytoken", ServiceParameterDirection.Input, IsOptional = true)]
		[ServiceParameter("bypassWarning", ServiceParameterDirection.Input, IsOptional = false, DefaultValue = "false")]
		[ServiceParameter("displaycolumns", ServiceParameterDirection.Output)]
		[ServiceParameter("documents", ServiceParameterDirection.Output)]
		[ServiceParameter("prompt", ServiceParameterDirection.Output)]
		[ServiceParameter("hasdocuments", ServiceParameterDirection.Output)]
		[ServiceMethod("Execute")]
		private void Execute()
		{
			// Runs a cached DocumentQuery in two phases: a count checked against the thresholds,
			// then a fetch capped at one more than the cancel threshold.
			var cookie = Convert.ToString(SoaRequest["querytoken"]);

			Core.CacheMap cacheMap;
			Core.DocumentQuery cachedQuery = null;
			Core.DocumentQuery docQuery = null;

			if (Session.Cache.TryGetItem(Core.CacheKey.DocumentQuery, out cacheMap))
			{
				cacheMap.TryGetValue(cookie, out cachedQuery);

				// Each DocumentQuery from the cache session needs to be cloned
				// before it can be executed. A CloningException occurs if multiple
				// sessions try to concurrently execute the same DocumentQuery instance.
				// The issue is exacerbated when the application (instance) session cache
				// is used because the query can now be shared across sessions.
				// By cloning, we resolve cloning exceptions being thrown.
				docQuery = cachedQuery.Clone() as Core.DocumentQuery;;
			}

			// bypassWarning is the client's "yes" to an earlier warning prompt. It skips only the
			// warning check; the cancel limit still applies.
			var bypassWarning = Convert.ToBoolean(SoaRequest["bypassWarning"]);

			// The count is taken on the cached instance, and only the clone is executed below.
			// With defaults (500 and 2000), a count of 750 without bypass returns a YesNo warning,
			// and 2500 returns a stop prompt.
			var queryCount = cachedQuery.ExecuteCount();
			if (!PassesThresholdChecks(queryCount, bypassWarning))
				return;

			var hasDocuments = queryCount > 0;
			// An empty count ends the call early for internal queries only. External queries go on
			// to execute even when the count is 0.
			if (!hasDocuments && !cachedQuery.IsExternal)
			{
				SoaResponse.AddParameter("hasdocuments", hasDocuments);
				SetupNoDocumentsPrompt();
				return;
			}

			// Set on the clone so only this run is recorded in history, and the cached query stays
			// unchanged.
			docQuery.AddToHistory = true;

			using (var results = docQuery.Execute())
			{
				// Fetching cancel threshold + 1 rows is enough to tell whether the real result
				// exceeds the limit. With 2000, up to 2001 rows are read, and 2001 fails the
				// recheck below.
				var docs = results.MoveNext(DocumentQueryCancelThreshold + 1);

				// Checking number of items we actually got back in the results
				if (!PassesThresholdChecks(docs.Count, true))
					return;

				var displayColumns = DocumentDisplayColumnsHelper.FromResults(results);
				
				DisplayItemIndexer displayItemIndexer = null;
				ElementList documentsMap = null;
				
				// Results with display items are serialized with the query's own column
				// serializer, indexed item by item. Otherwise the default document serializer is
				// used.
				if (results.DisplayItems != null)
				{
					displayItemIndexer = new DisplayItemIndexer(results.DisplayItems);
					
					documentsMap = displayColumns.Serializer.CreateElementList(docs, displayItemIndexer.GetEnumerator());
				}
				else
				{
					documentsMap = _documentQuerySerializer.CreateElementList(docs);
				}

				// hasdocuments is recomputed from the fetched rows, since they are what the client
				// receives.
				hasDocuments = docs.Count > 0;
				SoaResponse.AddParameter("hasdocuments", hasDocuments);

				if (!hasDocuments)
				{
					SetupNoDocumentsPrompt();
					return;
				}

				SoaResponse.AddParameter("documents", documentsMap);
				SoaResponse.AddParameter("displaycolumns", displayColumns.DisplayColumns);
			}
		}

		[ServiceParameter("doctypegroups", ServiceParameterDirection.Output, IsOptional = true)]
		[ServiceMethod("GetDocumentTypeGroups")]
		private void GetDocumentTypeGroups()
		{
			// Lists all document type groups available to the session, each as id, localized name
			// and whether group search is enabled.
			var typeGroups = Core.DocumentTypeGroup.GetDocumentTypeGroups(Session);
			SoaResponse.AddParameter("doctypegroups", _docTypeGroupsSerializer.CreateElementList(typeGroups));
		}

		/// <summary>
		/// Ties this serializer to the doctypegroups output of GetDocumentTypeGroups, so the
		/// parameter's element shape is declared alongside the method.
		/// </summary>
		[ServiceParameterSerializer("GetDocumentTypeGroups", "doctypegroups")]
		private static readonly ElementSerializer<Core.DocumentTypeGroup> _docTypeGroupsSerializer =
						ElementSerializerFactory.BuildSerializer<Core.DocumentTypeGroup>()
							.AddValue("id", d => d.ID)
							.AddValue("name", d => d.NameLocalized)
							.AddValue("isGSE", d => d.GroupSearchEnabled)
							.CreateSerializer();

		[ServiceParameter("doctypegroupid", ServiceParameterDirection.Input)]
		[ServiceParameter("doctypes", ServiceParameterDirection.Output, IsOptional = true)]
		[ServiceMethod("GetDocumentTypes")]
		private void GetDocumentTypes()
		{
			// A missing or zero group ID selects all document types of the session, and any other
			// value selects that group's types.
			var groupID = Convert.ToInt64(SoaRequest["doctypegroupid"]);
			
			var resultItems = default(Core.DocumentTypeList);

			if (groupID != 0)
			{
				// The group is looked up among the session's groups, and its GetDocumentTypes
				// result is used as the list.
				var typeGroup = Core.DocumentTypeGroup.GetDocumentTypeGroups(Session).Find(groupID);
				resultItems = typeGroup.GetDocumentTypes(Session);
			}
			else
			{
				resultItems = Core.DocumentType.GetDocumentTypes(Session);
			}

			var docTypeArray = new ElementList("doctypes");
			foreach (Core.DocumentType docType in resultItems)
			{
				Element docTypeElement = new Element();
				docTypeElement["ID"] = docType.ID;
				docTypeElement["Name"] = docType.NameLocalized;
				// The icon ID comes from the document type's properties, read separately for each
				// type in the loop.
				docTypeElement["IconID"] = Core.DocumentTypeProperties.GetDocumentTypeProperties(docType).IconID;
				docTypeElement["DocumentTypeGroupID"] = docType.DocumentTypeGroupID;
				docTypeArray.Add(docTypeElement);
			}

			SoaResponse.AddParameter("doctypes", docTypeArray);
		}

		/// <summary>
		/// Serializes a document type as id and localized name only.
		/// </summary>
		private static readonly ElementSerializer<Core.DocumentType> _docTypeSerializer =
						ElementSerializerFactory.BuildSerializer<Core.DocumentType>()
							.AddValue("id", d => d.ID)
							.AddValue("name", d => d.NameLocalized)
							.CreateSerializer();

		[ServiceParameter("doctypeid", ServiceParameterDirection.Input)]
		[ServiceParameter("keywordtypes", ServiceParameterDirection.Output, IsOptional = true)]
		[ServiceMethod("GetKeywordTypes")]
		private void GetKeywordTypes()
		{
			var docTypeID = Convert.ToInt64(SoaRequest["doctypeid"]);

			// All keyword types of the session's data source are listed, each as ID and localized
			// name.
			var keywordTypes = Meldanix.Common.Core.Keywords.KeywordType.GetKeywordTypes(Session.DataSourceName);

			var keytypeArray = new ElementList("keytypes");
			foreach (Meldanix.Common.Core.Keywords.KeywordType keyType in keywordTypes)
			{
				Element kElement = new Element();
				kElement["ID"] = keyType.ID;
				kElement["Name"] = keyType.NameLocalized;
				keytypeArray.Add(kElement);
			}

			SoaResponse.AddParameter("keywordtypes", keytypeArray);
		}

		[ServiceParameter("noteTypes", ServiceParameterDirection.Output, IsOptional = true)]
		[ServiceMethod("GetNoteTypes")]
		private void GetNoteTypes()
		{
			// Note types are serialized as ID and localized name, matching the shape declared on
			// _noteTypeSerializer.
			Core.NoteTypeList resultItems = Core.NoteType.GetNoteTypes(Session);

			SoaResponse.AddParameter("noteTypes", _noteTypeSerializer.CreateElementList(resultItems));
		}

		[ServiceParameterSerializer("GetNoteTypes", "noteTypes")]
		private static readonly ElementSerializer<Core.NoteType> _noteTypeSerializer =
			ElementSerializerFactory.BuildSerializer<Core.NoteType>()
				.AddProperty("ID")
				.AddValue("name", d => d.NameLocalized)
				.CreateSerializer();

		[ServiceParameter("users", ServiceParameterDirection.Output, IsOptional = true)]
		[ServiceMethod("GetUsers")]
		private void GetUsers()
		{
			// Users come from the per-data-source cached user info, filtered to those allowed for
			// this session, and are serialized as ID and display name.
			Core.UserInfoList resultItems = Core.CachedUserInfoProvider.GetCachedUserInfo(Session.DataSourceName).GetAllowedUsers(Session);

			SoaResponse.AddParameter("users", _userInfoSerializer.CreateElementList(resultItems));
		}

		[ServiceParameterSerializer("GetUsers", "users")]
		private static readonly ElementSerializer<Core.UserInfo> _userInfoSerializer =
			ElementSerializerFactory.BuildSerializer<Core.UserInfo>()
				.AddProperty("ID")
				.AddValue("Name", d => d.DisplayName)
				.CreateSerializer();

		[ServiceParameter("cookie", ServiceParameterDirection.Input, IsOptional = true)]
		[ServiceParameter("displaycolumns", ServiceParameterDirection.Output, IsOptional = true)]
		[ServiceParameter("documents", ServiceParameterDirection.Output, IsOptional = true)]
		[ServiceMethod("ExecuteCookie")]
		private void ExecuteCookie()
		{
			// Integration entry point. It runs the cached DocumentQuery directly, without
			// threshold checks, cloning or history, and returns at most one chunk of results.
			var cookie = Convert.ToString(SoaRequest["cookie"]);

			Core.DocumentQuery cachedQuery = null;
			Core.CacheMap cacheMap;
			if (Session.Cache.TryGetItem(Core.CacheKey.DocumentQuery, out cacheMap))
			{
				cacheMap.TryGetValue(cookie, out cachedQuery);
			}

			// Unlike Execute, a missing token or cache map raises an exception naming the cookie.
			if (cachedQuery == null)
			{
				throw new Exception(string.Format("Query for cookie {0} not found in session cache.", cookie));
			}

			using (var results = cachedQuery.Execute())
			{
				// Only the first IntegrationUIResultsChunk (100) documents are read, whatever the
				// total result size.
				var docs = results.MoveNext(IntegrationUIResultsChunk);
				var displayColumns = DocumentDisplayColumnsHelper.FromResults(results);
				
				DisplayItemIndexer displayItemIndexer = null;
				ElementList documentsMap = null;
				
				if (results.DisplayItems != null)
				{
					displayItemIndexer = new DisplayItemIndexer(results.DisplayItems);
					
					documentsMap = displayColumns.Serializer.CreateElementList(docs, displayItemIndexer.GetEnumerator());
				}
				else
				{
					documentsMap = _documentQuerySerializer.CreateElementList(docs);
				}

				SoaResponse.AddParameter("documents", documentsMap);
				SoaResponse.AddParameter("displaycolumns", displayColumns.DisplayColumns);
			}
		}

		#region List Report Service Methods

		[ServiceParameter("documentIDs", ServiceParameterDirection.Input, IsOptional = false, DefaultValue = "")]
		[ServiceParameter("token", ServiceParameterDirection.Input, IsOptional = false, DefaultValue = "")]
		[ServiceParameter("addPageHeaders", ServiceParameterDirection.Input, IsOptional = false, DefaultValue = "false")]
		[ServiceParameter("addSummary", ServiceParameterDirection.Input, IsOptional = false, DefaultValue = "false")]
		[ServiceParameter("summary", ServiceParameterDirection.Input, IsOptional = false, DefaultValue = "")]
		[ServiceParameter("reportResult", ServiceParameterDirection.Output, IsOptional = true)]
		[ServiceParameter("hasAccessToListReportDocType", ServiceParameterDirection.Output)]
		[ServiceMethod("GenerateListReport")]
		private void GenerateListReport()
		{
			// The list report is disposed when the block ends, after documents are added, the
			// report is generated and the access flag is set.
			using (var listReport = SetupListReport())
			{
				AddDocumentsToReport(listReport);

				GenerateReport(listReport);
				
				AddPermissionsToResponse();
			}
		}

		private void AddPermissionsToResponse()
		{
			// The flag reports only whether the document type with this handle is among the types
			// available to the session.
			const long listReportDocumentTypeHandle = 55;
			var listReportDocumentType = Core.DocumentType.GetDocumentTypes(Session).Find(listReportDocumentTypeHandle);
			SoaResponse.AddParameter("hasAccessToListReportDocType", listReportDocumentType != null);
		}

		private void AddDocumentsToReport(Core.ListReport listReport)
		{
			// Get the appropriate documents list from the cache based on the query token.
			var token = GetRequestProperty("token", string.Empty);
			// A non-empty token reports on a cached query. An empty one reports on the
			// comma-separated documentIDs parameter.
			if (ShouldReportOnAllDocuments(token))
			{
				// set the document IDs on the list report.
				Core.CacheMap cachedObjects;
				object cachedQueryObject = null;
				// If the session has no cache map, no documents are added and no error is raised.
				// A missing token inside an existing map raises NotSupportedException below.
				if (Session.Cache.TryGetItem(Core.CacheKey.DocumentQuery, out cachedObjects))
				{
					cachedObjects.TryGetValue(token, out cachedQueryObject);

					if (cachedQueryObject is Core.DocumentQuery)
					{
						var query = cachedQueryObject as Core.DocumentQuery;
						// The open results of a document query are handed to the report as its
						// source.
						listReport.DocumentResults = query.Execute();
					}
					else if (cachedQueryObject is Core.Text.ExternalTextQuery)
					{
						using (var results = (cachedQueryObject as Core.Text.ExternalTextQuery).Execute())
						{
							// One AddDocumentID call is made per text hit, so a document with
							// several hits is passed several times.
							foreach (Core.ITextSearchItem textSearchItem in results)
							{
								var searchItem = (Core.Text.ExternalTextQueryItem) textSearchItem;
								listReport.AddDocumentID(searchItem.Document.ID);
							}
						}
					}
					else
					{
						// Any other cached type, or a token absent from the map, ends the call
						// with a message naming the type when one is known.
						var message = cachedQueryObject != null ? 
							"Cannot generate a List Report from queries of type " + cachedQueryObject.GetType().Name : 
							"Cannot generate a List Report - query not found.";
						throw new NotSupportedException(message);
					}
				}
			}
			else
			{
				foreach (var id in GetDocuments())
				{
					listReport.AddDocumentID(id);
				}
			}
		}

		private void GenerateReport(Core.ListReport report)
		{
			// The report is generated first. The ID of the document it produces is then returned
			// as reportResult.
			report.GenerateReport();
			SoaResponse.AddParameter("reportResult", report.GeneratedDocumentID);
		}

		private IEnumerable<long> GetDocuments()
		{
			// A lazy iterator, so conversion errors surface in the caller's loop. "12,15" yields
			// 12 and 15, while an empty string splits into one empty entry and Convert.ToInt64
			// throws FormatException on it.
			var docs = GetRequestProperty("documentIDs", string.Empty);
			var docIDs = docs.Split(',');
			for (var i = 0; i < docIDs.Length; i++)
			{
				yield return Convert.ToInt64(docIDs[i]);
			}
		}

		private Core.ListReport SetupListReport()
		{
			var pageData = GetRequestProperty("addPageHeaders", false);
			var summaryData = GetRequestProperty("addSummary", false);
			var summary = GetRequestProperty("summary", string.Empty);

			// Ownership pattern: the local is set to null once the report is ready to hand over.
			// The finally block disposes it only if a setter threw first, and otherwise the caller
			// owns it.
			Core.ListReport listReport = null;
			try
			{
				listReport = new Core.ListReport(Session, Core.Reporting.ReportFormat.Pdf);
				listReport.ShowPageHeaders = pageData;
				listReport.ShowSummaryInfo = summaryData;
				listReport.ReportSummaryText = summary;
				// The report is archived after creation, which is where the generated document ID
				// returned by GenerateReport comes from.
				listReport.ArchiveReportAfterCreation = true;

				var result = listReport;
				listReport = null;
				return result;
			}
			finally
			{
				if (listReport != null)
				{
					listReport.Dispose();
				}
			}
		}

		private bool ShouldReportOnAllDocuments(string token)
		{
			// Any non-empty token, even one that is not in the cache, selects the cached-query
			// path.
			return !string.IsNullOrEmpty(token);
		}

		#endregion

		#region CSV Report Methods

		[ServiceParameter("documentIDs", ServiceParameterDirection.Input, IsOptional = false)]
		[ServiceParameter("queryToken", ServiceParameterDirection.Input, IsOptional = false)]
		[ServiceParameter("options", ServiceParameterDirection.Input, IsOptional = false)]
		[ServiceParameter("streamedFileId", ServiceParameterDirection.Output)]
		[ServiceParameter("mikgNotSupported", ServiceParameterDirection.Output)]
		[ServiceMethod("GenerateCSVFile")]
		private void GenerateCSVFile()
		{
			// Without BULK_EXPORT the call logs an error and returns with no output parameters at
			// all.
			if (!Core.User.AccessPermissions(Session, ClientPrivilege.BULK_EXPORT))
			{
                ErrorViewerWriter.Write(
                    0,
                    "User does not have access to generate csv files",
                    Microsoft.Extensions.Logging.LogLevel.Error);
				return;
			}

			// treats as default doc level parameters
			// action parameters are deprecated in 19.2
			// (we do not need any action parameter now...)
			// we need keeping this code to 
			// readIndexData, contentLink, separator setting
			Element requestOptions = GetRequestProperty("options", new Element("options"));
			// An empty queryToken builds the query from documentIDs. Otherwise the cached query
			// for the token is used.
			var queryToken = GetRequestProperty("queryToken", string.Empty);

			// When checksums are enabled in the app server configuration, the flag and key are
			// added to the writer options. A blank key throws before any export work.
			if (GetConfigPopEnableChecksum())
			{
				requestOptions["enableDocPopChecksum"] = true;
				requestOptions["docPopChecksumKey"] = GetConfigPopChecksumKey();
			}

			Core.DocumentQuery query = null;

			if (string.IsNullOrEmpty(queryToken))
			{
				//filling query with documents ids
				query = new Core.DocumentQuery(Session);
				query.ConsumeQuery = false;
				foreach (var id in GetDocuments())
				{
					query.AddIDRange(id, id);
				}
			}
			else
			{
				// filling query with cachemap by token
				Core.CacheMap cachedObjects;
				// The cached query object is used directly, not cloned.
				if (Session.Cache.TryGetItem(Core.CacheKey.DocumentQuery, out cachedObjects))
				{
					cachedObjects.TryGetValue(queryToken, out query);
				}
			}

			// Requires latest document.
			query.DocumentStatus = Core.DocumentQuery.DocumentStatusOption.Both;

			var tempFileStorage = Core.CoreUtility.GetTempFileStorage(Session);
			var tempFile = tempFileStorage.CreateNewTempFile();

			using (var docResults = query.Execute())
			{
				// list of doctypes
				var docTypes = docResults.Cast<Core.Document>().Select(d => d.DocumentTypeID).Distinct().ToList();

				//NB. this.Session is accessed by reference, so the session will be released after service method execution
				var csvWriter = new App.Reports.DocumentCsvWriter(this.Session, requestOptions, docTypes);

				// Results containing the types flagged by ContainsMikg always set the flag. If
				// SkipMikgs is false, the temp file is discarded and the call returns with only
				// that flag.
				if (csvWriter.ContainsMikg)
				{
					SoaResponse.AddParameter("mikgNotSupported", true);
					if (!csvWriter.SkipMikgs)
					{
						tempFile.Dispose();

						return;
					}
				}

				using (Stream stream = tempFile.GetStream(false))
				{
					using (StreamWriter sw = new StreamWriter(stream, Encoding.UTF8))
					{
						csvWriter.WriteHeader(sw);

						// Refresh is called between the document-type pass and the row pass over
						// the same results.
						docResults.Refresh();

						while (docResults.MoveNext())
						{
							csvWriter.WriteLine(sw, docResults.Current);

							// One audit entry is saved per exported document, right after its CSV
							// line is written.
							var defaultXLog = Audit.AuditEntry.NewEntry<Audit.LogTransactionItem.DocumentProcessGenerateCSVFile>(Session);
							defaultXLog.Document = docResults.Current;
							defaultXLog.Save();
						}
					}
				}
			}

			// The file is reopened after the writer and stream are closed, so the streamed copy
			// includes everything flushed above. The returned ID lets the client download it
			// through the stream service.
			StreamedFile stFile = new StreamedFile(tempFile.GetStream(false));
			StreamService.AddStreamedFileToPool(stFile);

			SoaResponse.AddParameter("streamedFileId", stFile.Id.ToString());
		}

#endregion

#endregion Service Methods
		private static long getDocumentQueryWarningThreshold()
		{
			// A missing or empty setting gives 500. A non-numeric value makes Convert.ToInt64
			// throw when the property is first read.
			var configThreshold = System.Configuration.ConfigurationManager.AppSettings["DocumentQueryWarningThreshold"];
			if (string.IsNullOrEmpty(configThreshold))
				return 500;
			
			return Convert.ToInt64(configThreshold);
		}

		private static long getDocumentQueryCancelThreshold()
		{
			// The cancel limit is read from the DocumentQueryLimit key. Missing or empty gives
			// 2000, and larger values are capped at the hard limit.
			var configThreshold = System.Configuration.ConfigurationManager.AppSettings["DocumentQueryLimit"];
			if (string.IsNullOrEmpty(configThreshold))
				return 2000;
			
			var dbConfigValue = Convert.ToInt64(configThreshold);

			// For example, 150000 becomes 100000 and 1500 stays 1500.
			return dbConfigValue > _documentQueryHardLimit ? _documentQueryHardLimit : dbConfigValue;
		}
		
		private bool GetConfigPopEnableChecksum()
		{
			// Reads the EnableChecksum flag from the app server pop configuration section.
			return AppServerPopConfigSection.GetAppServerPopConfigSectionSettings().EnableChecksum.Value;
		}

		private string GetConfigPopChecksumKey()
		{
			string checkSumKey = AppServerPopConfigSection.GetAppServerPopConfigSectionSettings().ChecksumKey.Value;
			// Whitespace-only keys count as missing, and the configuration exception stops the CSV
			// export before any file is created.
			if (string.IsNullOrWhiteSpace(checkSumKey))
			{
				throw new ConfigurationErrorsException("ChecksumKey is not configured, please add the appropriate key for Pop Integrations.");
			}
			return checkSumKey;
		}

		/// <summary>
		/// Serializes a text hit with its document (through the default document serializer),
		/// one-based page, line and position values. A null page becomes -1 and then 0, and page 4
		/// becomes 5.
		/// </summary>
		private static readonly ElementSerializer<Core.Text.ExternalTextQueryItem> _externalTextQueryItemSerializer =
			ElementSerializerFactory.BuildSerializer<Core.Text.ExternalTextQueryItem>()
				.AddProperty("Document")
				.WithCustomSerializer(_documentQuerySerializer)
				.AddValue("Page", d => (d.Page ?? -1) + 1)
				.AddProperty("Line")
				.AddProperty("LineIndex")
				.AddProperty("XPos")
				.AddProperty("YPos")
				.AddProperty("SizeX")
				.AddProperty("SizeY")
				.CreateSerializer();
		
		private bool PassesThresholdChecks(long resultCount, bool bypassWarning)
		{
			// The cancel check comes first, so no bypass can get past it. A count above the cancel
			// threshold returns a Stop prompt with an Ok button and hasdocuments true.
			if (resultCount > DocumentQueryCancelThreshold)
			{
				var promptResponse = new Prompt();
				promptResponse.Buttons = "Ok";
				promptResponse.Image = "Stop";
				promptResponse.Text = Strings.GetString("STR_RC_UNRESTRICTED_SEARCH_CANCELLED");
				SoaResponse.AddParameter("hasdocuments", resultCount > 0);
				SoaResponse.AddParameter("prompt", promptResponse);
				return false;
			}

			// Above the warning threshold and without bypass, a YesNo prompt showing the count is
			// returned. The client re-calls Execute with bypassWarning true to accept.
			if (!bypassWarning && resultCount > DocumentQueryWarningThreshold)
			{
				var prompt = new Prompt();
				prompt.Buttons = "YesNo";
				prompt.Image = "Warning";
				prompt.Text = Strings.GetString("STR_RC_CONFIRM_UNRESTRICTED_SEARCH2", resultCount);
				SoaResponse.AddParameter("hasdocuments", resultCount > 0);
				SoaResponse.AddParameter("prompt", prompt);
				return false;
			}

			// True means the count is at or below both limits, or above only the warning limit
			// with bypass set.
			return true;
		}
	}
}
