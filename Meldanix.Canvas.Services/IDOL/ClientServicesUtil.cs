/*
 * Builds full-text search queries from client request parameters, stores each one in a per-session
 * cache map under a new GUID token, and later executes the cached query and converts its hits into
 * response elements. PrepareIDOLQuery must run first in the same session, because
 * ExecuteIDOLQuerySearch only finds queries stored under that token in the IDOLQueryStorage map.
 * Results are grouped per document. The highest-scoring hit fills the document element, and every
 * hit in the group is listed under RevAndRendList. GetIDOLRevisionsAndVersionsInfo and
 * GetIDOLVersionInfo take those hits back from the client and expand them into revision, rendition
 * or version rows for one document.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Meldanix.Common;
using Meldanix.Common.Canvas;
using Meldanix.Common.Core.IDOL;
using Meldanix.Core;
using Meldanix.Core.Canvas;
using Meldanix.Core.IDOL;
using Meldanix.Data;
using Meldanix.FullText;
using Meldanix.Keywords;
using Meldanix.Localization;
using Meldanix.Logging;
using Meldanix.Services;
using static Meldanix.Common.Core.RequestExtensionMethods;
using Element = Meldanix.Types.Element;
using ElementList = Meldanix.Types.ElementList;
using Request = Meldanix.Types.Request;
using Response = Meldanix.Types.Response;
using Keyword = Meldanix.Common.Core.Keywords.Keyword;
using KeywordType = Meldanix.Common.Core.Keywords.KeywordType;

using Microsoft.Extensions.Logging;


namespace Meldanix.Canvas.Services.IDOL
{
	/// <summary>
	/// Summary description for ClientServicesUtil.
	/// </summary>
	public static class ClientServicesUtil
	{
		#region Private IDOL Methods

		/// <summary>
		/// Adds a keywords the IDOL Query Object
		/// </summary>
		/// <param name="session"></param>
		/// <param name="keyword"></param>
		/// <param name="query"></param>
		private static void addKeywordToIDOLQuery(Session session, Element keyword, ILegacyQuery query)
		{
			// The keyword element carries the keyword type ID, the value, optional Operator and
			// Connector names, and a CurrencyFormat ID. An empty value returns early and adds no
			// constraint.
			long keywordTypeID = Convert.ToInt64(keyword["ID"]);
			string keywordValue = keyword["value"] as string;
			if (keywordValue.Equals(string.Empty))
			{
				return;
			}

			// Operator defaults to Equal when absent. When present, Enum.Parse matches the name
			// case-sensitively and throws on an unknown name.
			KeywordOperator operation = KeywordOperator.Equal;
			if (keyword.ContainsProperty("Operator"))
			{
				operation = (KeywordOperator)Enum.Parse(typeof(KeywordOperator), keyword["Operator"] as string);
			}

			// Connector defaults to None, which is how the keyword is joined to the other
			// constraints.
			KeywordRelation relation = KeywordRelation.None;
			if (keyword.ContainsProperty("Connector"))
			{
				relation = (KeywordRelation)Enum.Parse(typeof(KeywordRelation), keyword["Connector"] as string);
			}

			// A CurrencyFormat of 0 means no currency format is applied. Convert.ToInt64 also
			// turns a missing (null) value into 0.
			long currencyID = Convert.ToInt64(keyword["CurrencyFormat"]);

			if (!String.IsNullOrEmpty(keywordValue))
			{
				// An empty keyword of the looked-up type is created so that the value is parsed
				// according to that type's data type.
				KeywordType searchKT = KeywordType.GetKeywordTypes(session.DataSourceName).Find(keywordTypeID);
				Keyword searchKey = KeywordType.CreateKeyword(session, searchKT);

				// DateTime and Time keywords parse the text with DateTime.Parse under the current
				// culture. All other types take the text through SetNormalizedString.
				if (searchKey.DataType == KeywordDataType.DateTime || searchKey.DataType == KeywordDataType.Time)
				{
					searchKey.SetValue(DateTime.Parse(keywordValue));
				}
				else
				{
					searchKey.SetNormalizedString(keywordValue);
				}

				if (currencyID != 0)
				{
					// The as cast leaves the currency format null if the provider returns any
					// other type.
					var currencyFormat = session.CurrencyFormatProvider.GetCurrencyFormatByID(currencyID) as Meldanix.Common.Core.CurrencyFormat;
					searchKey.CurrencyFormat = currencyFormat;
				}

				// Each keyword becomes its own constraint on the query, joined to the previous
				// ones by the relation.
				query.AddKeywordConstraint(searchKey, operation, relation);
			}
		}

		/// <summary>
		/// Adds a keyword record to the IDOL Query Object
		/// </summary>
		/// <param name="session"></param>
		/// <param name="keywordRecord"></param>
		/// <param name="query"></param>
		private static void addKeywordRecordToIDOLQuery(Session session, Element keywordRecord, ILegacyQuery query)
		{
			// A keyword record groups keywords of one keyword group. The record's Connector joins
			// the whole record to the query, while each keyword's own Connector joins it within
			// the record.
			long keywordGroupID = Convert.ToInt64(keywordRecord["groupID"]);

			KeywordRelation relation = KeywordRelation.None;
			if (keywordRecord.ContainsProperty("Connector"))
			{
				relation = (KeywordRelation)Enum.Parse(typeof(KeywordRelation), keywordRecord["Connector"] as string);
			}

			QueryRecord publicKeywordRecord = new QueryRecord(session, keywordGroupID);

			// Each keyword is parsed exactly as in addKeywordToIDOLQuery, but it is added to the
			// record instead of directly to the query.
			foreach (Element keyword in keywordRecord["keywords"] as ElementList)
			{
				long keywordTypeID = Convert.ToInt64(keyword["ID"]);
				string keywordValue = keyword["value"] as string;

				if (keywordValue.Equals(string.Empty))
				{
					continue;
				}

				KeywordOperator operation = KeywordOperator.Equal;
				if (keyword.ContainsProperty("Operator"))
				{
					operation = (KeywordOperator)Enum.Parse(typeof(KeywordOperator), keyword["Operator"] as string);
				}

				KeywordRelation keywordRelation = KeywordRelation.None;
				if (keyword.ContainsProperty("Connector"))
				{
					keywordRelation = (KeywordRelation)Enum.Parse(typeof(KeywordRelation), keyword["Connector"] as string);
				}

				long currencyID = Convert.ToInt64(keyword["CurrencyFormat"]);

				if (!String.IsNullOrEmpty(keywordValue))
				{
					KeywordType searchKT = KeywordType.GetKeywordTypes(session.DataSourceName).Find(keywordTypeID);
					Keyword searchKey = KeywordType.CreateKeyword(session, searchKT);

					if (searchKey.DataType == KeywordDataType.DateTime || searchKey.DataType == KeywordDataType.Time)
					{
						searchKey.SetValue(DateTime.Parse(keywordValue));
					}
					else
					{
						searchKey.SetNormalizedString(keywordValue);
					}

					if (currencyID != 0)
					{
						var currencyFormat = session.CurrencyFormatProvider.GetCurrencyFormatByID(currencyID) as Meldanix.Common.Core.CurrencyFormat;
						searchKey.CurrencyFormat = currencyFormat;
					}

					publicKeywordRecord.AddKeyword(searchKey, operation, keywordRelation);
				}
			}

			// The record is added only if at least one keyword had a value, so a record whose
			// values are all empty adds nothing.
			if (publicKeywordRecord.Keywords.Count > 0)
			{
				query.AddKeywordRecordConstraint(publicKeywordRecord, relation);
			}
		}


		/// <summary>
		/// Converts the IDOL Results of a Standard Query to the proper return format
		/// </summary>
		/// <param name="session"></param>
		/// <param name="results"></param>
		/// <param name="response"></param>
		private static void prepareNormalizedStandardIDOLResults(
            Session session,
            ServerResults results,
            Response response,
            string context)
		{
			// File types are loaded once and shared by every result group. Each group yields one
			// doc element.
			ElementList documents = new ElementList("ftresults");

			var fileTypes = FileType.GetFileTypesForSystem(session.DataSourceName);

			foreach (var hits in results.GetAsList())
			{
				var doc = new Element("doc");

				createResults(session, results.HitText, context, fileTypes, hits, doc);

				documents.Add(doc);
			}

			// On overflow, the more-results flag and prompt are set here even when no documents
			// were built.
			if (results.HitOverflow)
			{
				response.AddParameter("MoreResultsPossible", true);
				setupMoreDocumentsPrompt(response);
			}

			//if there are any results then get ready to show them.
			if (documents.Count > 0)
			{
				// Any client other than thickClient (compared case-insensitively) gets four fixed
				// columns: score, name, file type and summary. thickClient gets no displaycolumns
				// parameter.
				if (string.Compare(context, "thickClient", true) != 0) //select desired columns
				{
					DisplayColumnList customColumns = new DisplayColumnList();

					customColumns.Add(new DisplayColumn("score", Meldanix.Localization.Strings.GetString("STR_RC_SCORE"), 50));
					customColumns.Add(new DisplayColumn("name", Meldanix.Localization.Strings.GetString("STR_RC_NAME"), 400, true));
					customColumns.Add(new DisplayColumn("ftname", Meldanix.Localization.Strings.GetString("STR_RC_FILETYPE"), 100, true));
					customColumns.Add(new DisplayColumn("summary", Meldanix.Localization.Strings.GetString("STR_RC_SUMMARY"), 500, true));

					response.AddParameter("displaycolumns", customColumns);
				}

				// The documents parameter is set only when there is at least one document.
				// ExecuteIDOLQuerySearch already returns before this point when there are no
				// results.
				response.AddParameter("documents", documents);
			}
		}

        /// <summary>
        /// Fills the result element with the highest scoring hit of a result group and its revision and rendition list
        /// </summary>
        /// <param name="session"></param>
        /// <param name="hitText"></param>
        /// <param name="context">Client context that determines which document details are returned</param>
        /// <param name="fileTypes"></param>
        /// <param name="grp"></param>
        /// <param name="doc"></param>
        private static void createResults(Session session, string hitText, string context, FileTypeList fileTypes, ServerResultGroup grp, Element doc)
        {
            // A group holds all hits for one document. Only the highest-scoring hit fills the
            // top-level properties, so the document appears once in the list.
            var hit = grp.HighestScore;

            doc.SetProperty("id", hit.ID);

            if (hit.BypassFullTextRenditionShowLatestAllowed == true)
            {
                // In this instance, pass -1 for the ID of both the revision and rendition
                doc.SetProperty("revid", -1);
                doc.SetProperty("rendid", -1);
            }
            else
            {
                doc.SetProperty("revid", hit.RevisionID);
                doc.SetProperty("rendid", hit.RenditionID);
            }

            // The file type is looked up in the shared list using the hit's RenditionID.
            FileType ft = fileTypes.Find(hit.RenditionID);

            doc.SetProperty("ftname", ft.NameLocalized);
            doc.SetProperty("name", hit.Name);
            doc.SetProperty("score", hit.Score);
            doc.SetProperty("hit", hitText);
            doc.SetProperty("summary", hit.Summary);
            doc.SetProperty("bypassFT", hit.BypassFullText);
            // The unchecked cast keeps the flags' bit pattern even when the value is beyond the
            // int range.
            doc.SetProperty("flags", unchecked((int)hit.Flags));
            doc.SetProperty("page", hit.FirstHit);
            doc.SetProperty("display", hit.DisplayType);

            // Only webClient (case-insensitive) receives the version and privilege details.
            // maxDocumentVersion stays -1 unless versioning is allowed and the versioning
            // privilege level is at most All.
            if (string.Compare(context, "webClient", true) == 0)
            {
                long maxDocumentVersion = -1;

                // The pattern match requires the hit's document to be a Core Document. Otherwise
                // an error is logged and these properties are left unset.
                if (hit.Document is Document ourDocument)
                {
                    if (ourDocument.DocumentType.Options.AllowVersioning && ourDocument.GetVersioningPrivilegeLevel() <= Document.VersionPrivilegeLevel.All)
                    {
                        maxDocumentVersion = ourDocument.HighestVersion;
                    }

                    doc.SetProperty("maxDocumentVersion", maxDocumentVersion);

                    doc.SetProperty("documentPrivileges", (long)DocumentUtility.GetDocumentPrivileges(session, ourDocument));
                    doc.SetProperty("documentTypeEDMOptions", ourDocument.DocumentType.RawRevisionFlags);
                }
                else
                {
                    // "Shouldn't" happen, but this is needed to avoid a NullReferenceException below.
                    ErrorViewerWriter.Write(-1, "Unable to cast IDocument to Core.Document. Unexecpted error.", LogLevel.Error);
                }
            }

            //only return the highest ID so a document only shows up once
            var tabHits = new ElementList("r");
            // Every hit in the group, the highest-scoring one included, gets an r entry. These
            // entries are what the revision and version methods later read back as Hits.
            foreach (ServerResult tabHit in grp)
            {
                Element tab = new Element("r");

                tab.SetProperty("autid", tabHit.AutonomyID);
                tab.SetProperty("page", tabHit.FirstHit);
                // A null VersionID is written as null rather than as a string. Convert.ToInt32 in
                // the revision methods then reads it as 0.
                tab.SetProperty("verid", ((tabHit.VersionID != null) ? tabHit.VersionID.Value.ToString() : null));
                tab.SetProperty("flags", unchecked((int)tabHit.Flags));
                tab.SetProperty("display", tabHit.DisplayType);

                tabHits.Add(tab);
            }

            doc.SetProperty("RevAndRendList", tabHits);
        }

		/// <summary>
		/// Converts the IDOL Results of a Custom Query to the proper return format
		/// </summary>
		/// <param name="session"></param>
		/// <param name="results"></param>
		/// <param name="context">Client context that determines the documents return parameter name</param>
		/// <param name="response"></param>
		private static void prepareCustomQueryIDOLResults(
            Session session,
            ServerResults results,
            object displayColumns,
            Response response,
            string context,
            string sortField = null,
            bool sortAscending = false)
		{
			// Documents are built only when displayColumns is a QueryDisplayItemList. Otherwise
			// the list stays empty and docDisplayColumns stays null.
			ElementList documents = new ElementList("ftresults");
			var fileTypes = FileType.GetFileTypesForSystem(session.DataSourceName);
			DocumentDisplayColumns docDisplayColumns = null;
			if (displayColumns is QueryDisplayItemList queryDisplayItemList)
			{
				// For thickClient, compared case-insensitively, the thick-client column set is
				// used. Every other client goes through the session-aware FromDisplayItems.
				docDisplayColumns = context.Equals("thickClient", StringComparison.OrdinalIgnoreCase)
					? DocumentDisplayColumnsHelper.FromDisplayItemsForTC(queryDisplayItemList)
					: DocumentDisplayColumnsHelper.FromDisplayItems(session, queryDisplayItemList);

				// A fresh enumerator is taken from the indexer for each document, so each element
				// walks the display items from the start.
				DisplayItemIndexer indexer = new DisplayItemIndexer(queryDisplayItemList);

				foreach (var hits in results.GetAsList())
				{
					// The serializer first builds the element from the top hit's document and its
					// display items. createResults then adds the search properties onto that same
					// element.
					var document = docDisplayColumns.Serializer.CreateElement(hits.HighestScore.Document, indexer.GetEnumerator());
					createResults(
						session,
						results.HitText,
						context,
						fileTypes,
						hits,
						document);

					documents.Add(document);
				}
			}

			// Sorting if needed
			if (StringUtils.IsNotNullOrEmpty(sortField))
			{
				// The requested sort field is a column label. It is mapped to the column's name,
				// which is the property key the comparer reads. An empty result means no sorting.
				string getKeywordNameFromColumnNameQueryResults = getSortFieldKeyName(docDisplayColumns, sortField);
				if (StringUtils.IsNotNullOrEmpty(getKeywordNameFromColumnNameQueryResults))
				{
					// List.Sort is not stable, so documents with equal sort values may change
					// order.
					documents.Sort(new documentSortComparer(getKeywordNameFromColumnNameQueryResults, sortAscending));
				}
			}

			// The more-results prompt is shown only when there are documents, because the empty
			// case below writes the no-documents prompt under the same prompt parameter.
			if (results.HitOverflow == true)
			{
				response.AddParameter("MoreResultsPossible", true);
				if (documents.Count > 0)
				{
					setupMoreDocumentsPrompt(response);
				}
			}

			if (documents.Count == 0)
			{
				setupNoDocumentsPrompt(response);
			}
			else
			{
				// The columns come from docDisplayColumns, which is non-null here because
				// documents can only be added inside the QueryDisplayItemList branch.
				response.AddParameter("displaycolumns", docDisplayColumns.DisplayColumns);
				response.AddParameter("documents", documents);
			}
		}

		/// <summary>
		/// The prompt has an Ok button, an Information image and localized no-documents text, and
		/// is written under the prompt parameter.
		/// </summary>
		private static void setupNoDocumentsPrompt(Response response)
		{
			Prompt prompt = new Prompt();
			prompt.Buttons = "Ok";
			prompt.Image = "Information";
			prompt.Text = Meldanix.Localization.Strings.GetString("STR_RC_NODOCUMENTSFOUND");

			response.AddParameter("prompt", prompt);
		}

		/// <summary>
		/// This prompt uses the same shape as the no-documents prompt but the localized
		/// more-results text. Both helpers write the prompt parameter.
		/// </summary>
		private static void setupMoreDocumentsPrompt(Response response)
		{
			Prompt prompt = new Prompt();
			prompt.Buttons = "Ok";
			prompt.Image = "Information";
			prompt.Text = Meldanix.Localization.Strings.GetString("STR_FT_MORE_RESULTS");

			response.AddParameter("prompt", prompt);
		}

		/// <summary>
		/// Returns a list of DocumentType Objects from a list of DocumentType IDs
		/// </summary>
		/// <param name="session"></param>
		/// <param name="docTypeIdList"></param>
		/// <returns></returns>
		private static DocumentTypeList getDocumentTypesFromListOfIds(Session session, ElementList docTypeIdList)
		{
			DocumentTypeList documentTypes = new DocumentTypeList();

			foreach (Element e in docTypeIdList)
			{
				DocumentType documentType = DocumentType.FromID(session, Convert.ToInt64(e["docTypeID"]));
				if (documentType != null)
				{
					documentTypes.Add(documentType);
				}
			}

			return documentTypes;
		}

		/// <summary>
		/// Returns a list of DocumentType Objects from a list of DocumentTypeGroup IDs
		/// </summary>
		/// <param name="session"></param>
		/// <param name="docTypeGroupIdList"></param>
		/// <returns></returns>
		private static DocumentTypeList getDocumentTypesFromListOfGroupIds(Session session, ElementList docTypeGroupIdList)
		{
			DocumentTypeList documentTypes = new DocumentTypeList();

			foreach (Element e in docTypeGroupIdList)
			{
				DocumentTypeGroup groupType = DocumentTypeGroup.GetDocumentTypeGroups(session).Find(Convert.ToInt64(e["dtgID"]));

				foreach (DocumentType documentType in groupType.GetDocumentTypes(session))
				{
					documentTypes.Add(documentType);
				}
			}

			return documentTypes;
		}

		/// <summary>
		/// Determines whether to show a file type in the list
		/// </summary>
		/// <param name="type"></param>
		/// <returns></returns>
		private static bool isSkipType(Meldanix.FileTypes type)
		{
			// Renditions of these four file types are left out of the revision and version lists.
			return (type == Meldanix.FileTypes.Txt
					|| type == Meldanix.FileTypes.xml
					|| type == Meldanix.FileTypes.xdcdoc
					|| type == Meldanix.FileTypes.MDServerData);
		}

		/// <summary>
		/// Returns the session cache map that holds the prepared IDOL queries
		/// </summary>
		/// <param name="session"></param>
		/// <returns></returns>
		private static CacheMap getCacheMap(Session session)
		{
			// Prepared IDOL queries live in the map stored under IDOLQueryStorage. HTML custom
			// queries use XmlCustomQueryStorage instead.
			return getCacheMap(session, CacheKey.IDOLQueryStorage);
		}

		/// <summary>
		/// Returns the session cache map stored under the given key, creating it if needed
		/// </summary>
		/// <param name="session"></param>
		/// <param name="key"></param>
		/// <returns></returns>
		private static CacheMap getCacheMap(Session session, CacheKey key)
		{
			// The map is created on first use and added to the session cache, so later calls in
			// the same session find it there.
			CacheMap cacheMap = null;
			if (!session.Cache.TryGetItem<CacheMap>(key, out cacheMap))
			{
				cacheMap = new CacheMap();
				session.Cache.AddItem(key, cacheMap);
			}

			return cacheMap;
		}

		/// <summary>
		/// Returns the name of the display column whose label matches the sort field
		/// </summary>
		/// <param name="columns"></param>
		/// <param name="sortField"></param>
		/// <returns></returns>
		private static string getSortFieldKeyName(DocumentDisplayColumns columns, string sortField)
		{
			// The first column whose label matches wins, compared with invariant culture ignoring
			// case. For example, sortField "date stored" matches a column labelled "Date Stored"
			// and returns that column's name property.
			foreach (DisplayColumn column in columns.DisplayColumns)
			{
				if (((string)column.Properties["label"]).Equals(sortField, StringComparison.InvariantCultureIgnoreCase))
				{
					return (string)column.Properties["name"];
				}
			}

			return string.Empty;
		}

        /// <summary>
        /// Orders result elements by the property named by the sort field. Values that parse as
        /// long are compared as numbers; all others are compared as strings.
        /// </summary>
        private class documentSortComparer : Comparer<Element>
        {
            #region Public Constructors

            /// <summary>
            /// Initializes a new instance of the SortComparer class.
            /// </summary>
            public documentSortComparer(string sortField, bool sortAscending)
            {
                this._sortField = sortField;
                this._sortAscending = sortAscending;
            }
            #endregion

            #region Public Methods

            public int Compare(long x, long y)
            {
                return x.CompareTo(y);
            }

            public int Compare(string x, string y)
            {
                // string.CompareTo uses the current culture's comparison, not an ordinal one.
                return x.CompareTo(y);
            }

            /// <summary>
            /// Convert.ToString turns a null property into an empty string, which fails the number
            /// parse and is compared as a string.
            /// </summary>
            public override int Compare(Element x, Element y)
            {
                string xS = Convert.ToString(x.Properties[this._sortField]);
                string yS = Convert.ToString(y.Properties[this._sortField]);

                //Check if the strings could be numbers
                long xLong = 0;
                long yLong = 0;
                // Both values must parse as long for a numeric comparison. For example, "10" and
                // "9" compare as 10 > 9, whereas as strings "10" sorts before "9".
                bool areNumbers = long.TryParse(xS, out xLong) && long.TryParse(yS, out yLong);

                // Descending order is produced by negating the comparison result. For example, 10
                // vs 9 gives 1, which becomes -1 when sortAscending is false.
                int multiplier = this._sortAscending ? 1 : -1;
                if (areNumbers)
                {
                    return multiplier * Compare(xLong, yLong);
                }
                return multiplier * Compare(xS, yS);
            }
            #endregion

            #region Data Members

            private bool _sortAscending;
            private string _sortField = string.Empty;
            #endregion
        }
        #endregion

        #region Public IDOL Query methods

        /// <summary>
        /// Builds the IDOL Query, stores it in the session cache and returns a token
        /// which can be used to execute the query.
        /// </summary>
        /// <param name="session"></param>
        /// <param name="request"></param>
        /// <param name="response"></param>
        public static void PrepareIDOLQuery(Session session, Request request, Response response)
        {
            Utilities.ValidateServerInstall(session);

			// PagesWithHits defaults to 1 when the request omits it.
			ILegacyQuery query = new PseudoIDOLQuery(session)
			{
				PagesWithHits = request.GetParameter<long>("pagesWithHits", 1)
			};

			// Each call mints a new token, so every prepared query gets its own cache entry.
			string queryToken = System.Guid.NewGuid().ToString();

			//Version 5+ format
			long customQueryID = request.GetParameter<long>("customQueryId", 0L);

			// A customQueryId of 0 (the default) means no custom query. postdata carries the HTML
			// form values of a custom query.
			PostData postdata = PostData.FromElementList(request.Parameters.AccessList("postdata"));

            //this needs special processing because it no longer uses LEGACY CUSTOM QUERIES.
            Meldanix.Core.CustomQuery query5 = Meldanix.Core.CustomQuery.GetCustomQueries(
                                                                                        session,
                                                                                        Meldanix.Core.CustomQuery.FullTextCustomQueriesCallbackDelegate
                                                                                       ).Find(customQueryID);

            // An ID greater than zero that is not among the full-text custom queries stops
            // preparation with an exception.
            if (customQueryID > 0 && query5 == null)
                throw new System.InvalidOperationException(
                    "The Custom Query ID was either invalid, or not Full-Text Custom Query ID");

            Meldanix.Core.HTML.HTMLServices.PostDataInfo postDataInfo = null;
			// With a custom query and non-empty post data, the form result and the search string
			// decide the path. Everything else falls to the keyword list path below.
			if (query5 != null && !postdata.IsEmpty)
			{
				postDataInfo = Meldanix.Core.HTML.HTMLServices.GetPostDataInfoForHTMLCustomQuery(session, postdata, query5);

				// When the form did not ask to continue and there is no search string, a non-IDOL
				// HTML custom query is built. It is stored in the XML custom query map with
				// isIDOLQuery false, so ExecuteIDOLQuerySearch's map does not hold this token.
				if (postDataInfo != null && postDataInfo.FormResult != Meldanix.Common.Forms.FormResult.Continue && postDataInfo.SearchString.Length == 0)
				{
					IQueryWithConstraints queryHTML = CustomQueryClass
                                                        .InitializeQueryForHTMLCustomQuery(session, customQueryID, postdata, false, false, response);

                    getCacheMap(session, CacheKey.XmlCustomQueryStorage).Add(queryToken, queryHTML);
					response.AddParameter("querytoken", queryToken);
					response.AddParameter("isIDOLQuery", false);
				}

				else if (postDataInfo != null && postDataInfo.FormResult != Meldanix.Common.Forms.FormResult.Continue && postDataInfo.SearchString.Length > 0)
				{
					// Each parsed form keyword is rebuilt into the same element shape that
					// addKeywordToIDOLQuery reads. The enum names written here are what Enum.Parse
					// reads back.
					foreach (QueryKeyword queryKeyword in postDataInfo.KeywordList)
					{
						Element keyword = new Element("Keyword");

						keyword.SetProperty("ID", queryKeyword.Keyword.KeywordType.ID);
						keyword.SetProperty("value", queryKeyword.Keyword.GetLocalizedString() );
						keyword.SetProperty("Operator", Convert.ToString(queryKeyword.Operator));
                        keyword.SetProperty("Connector", Convert.ToString(queryKeyword.Relation));
						keyword.SetProperty("CurrencyFormat", queryKeyword.Keyword.CurrencyFormatID);

                        addKeywordToIDOLQuery(session, keyword, query);
					}

					// A date range is added only if at least one bound differs from its MinValue
					// or MaxValue default.
					if (postDataInfo.FromDate != DateTime.MinValue || postDataInfo.ToDate != DateTime.MaxValue)
						query.AddDateRangeConstraint(postDataInfo.FromDate, postDataInfo.ToDate);

					query.SetSearchTerm(postDataInfo.SearchString);

					query.AddCustomQueryConstraint(query5);

					getCacheMap(session).Add(queryToken, query);
					response.AddParameter("querytoken", queryToken);
					response.AddParameter("isIDOLQuery", true);
				}
				else if (postDataInfo != null && postDataInfo.FormResult == Meldanix.Common.Forms.FormResult.Continue)
				{
					// On Continue, the query is cached with no constraints beyond PagesWithHits.
					getCacheMap(session).Add(queryToken, query);
					response.AddParameter("querytoken", queryToken);
					response.AddParameter("isIDOLQuery", true);
				}
				else
				{
					//should never hit this
					ErrorViewerWriter.Write(-1, "Invalid state detected. Expected html custom query post data ", LogLevel.Error);
				}
			}
			else
			{
				ElementList docTypeIdList = request.Parameters.AccessList("docTypeIdList") as ElementList;
				ElementList docTypeGroupIdList = request.Parameters.AccessList("docTypeGroupIdList") as ElementList;

				// An element with a keywords property is a keyword record. Anything else is a
				// single keyword.
				foreach (Element keyword in request.Parameters.AccessList("keywordlist") as ElementList)
				{
					if (keyword.ContainsProperty("keywords"))
					{
						addKeywordRecordToIDOLQuery(session, keyword, query);
					}
					else
					{
						addKeywordToIDOLQuery(session, keyword, query);
					}
				}

				query.SetSearchTerm(request.GetParameter<string>("searchstring", string.Empty));

				// Omitted dates default to MinValue and MaxValue. The range is added when either
				// bound is given.
				DateTime fromDate = request.GetParameter<DateTime>("fromdate", DateTime.MinValue);
				DateTime toDate = request.GetParameter<DateTime>("todate", DateTime.MaxValue);
				if (fromDate != DateTime.MinValue || toDate != DateTime.MaxValue)
					query.AddDateRangeConstraint(fromDate, toDate);

				// Without a custom query, explicit document type IDs take precedence over group
				// IDs, and the group list is used only when the ID list is missing or empty. A
				// custom query replaces both.
				if (query5 == null)
				{
					if (docTypeIdList != null && docTypeIdList.Count > 0)
					{
						foreach (Element e in docTypeIdList)
						{
							DocumentType documentType = DocumentType.FromID(session, Convert.ToInt64(e["docTypeID"]));
							if (documentType != null)
							{
								query.AddDocumentTypeConstraint(documentType);
							}
						}
					}
					else
					{
						foreach (Element e in docTypeGroupIdList)
						{
							// Group IDs are read from the id property. Groups that are not found
							// are skipped.
							DocumentTypeGroup documentTypeGroup = DocumentTypeGroup.GetDocumentTypeGroups(session).Find(Convert.ToInt64(e["id"]));
							if (documentTypeGroup != null)
							{
								query.AddDocumentTypeGroupConstraint(documentTypeGroup);
							}
						}
					}
				}
				else
				{
					query.AddCustomQueryConstraint(query5);
				}

				// Optional note filters are collected here. The note constraint is added only if
				// at least one of them was supplied.
				NoteConstraint noteConstraint = new NoteConstraint();
				bool hasNoteConstraint = false;

				string noteText = request.GetParameter<string>("noteText", string.Empty);
				if (!string.IsNullOrEmpty(noteText))
				{
					noteConstraint.NoteText = noteText;
					hasNoteConstraint = true;
				}

				// A value of -1 is the default and means no note type filter.
				long noteTypeID = request.GetParameter<long>("noteTypeID", -1L);
				if (noteTypeID != -1)
				{
					noteConstraint.NoteTypeIDs.Add(noteTypeID);
					hasNoteConstraint = true;
				}

				// -1 means no owner filter. For example, -2 is replaced with the current user's ID
				// before it is stored.
				long noteOwnerID = request.GetParameter<long>("noteOwnerID", -1L);
				if (noteOwnerID != -1)
				{
					// -2 stands for the current user
					if (noteOwnerID == -2)
					{
						noteOwnerID = session.User.ID;
					}
					noteConstraint.OwnerID = noteOwnerID;
					hasNoteConstraint = true;
				}

				DateTime noteCreationBeginDate = request.GetParameter<DateTime>("noteCreationBeginDate", DateTime.MinValue);
				DateTime noteCreationEndDate = request.GetParameter<DateTime>("noteCreationEndDate", DateTime.MaxValue);
				// Unlike the document date range, the note creation range is applied only when
				// both ends are given.
				if (noteCreationBeginDate != DateTime.MinValue && noteCreationEndDate != DateTime.MaxValue)
				{
					noteConstraint.StartDate = noteCreationBeginDate;
					noteConstraint.EndDate = noteCreationEndDate;
					hasNoteConstraint = true;
				}

				if (hasNoteConstraint)
				{
					query.AddNoteConstraint(noteConstraint);
				}

				// The sort settings are stored on the query so that ExecuteIDOLQuerySearch can
				// pass them on to the custom-result sorting.
				string sortField = request.GetParameter<string>("sortField", "");
				bool sortAscending = request.GetParameter<bool>("sortAscending", false);
				query.SortField = sortField;
				query.SortAscending = sortAscending;

				getCacheMap(session).Add(queryToken, query);
				response.AddParameter("querytoken", queryToken);
				response.AddParameter("isIDOLQuery", true);
			}
		}

		/// <summary>
		/// Executes the query built in PrepareIDOLQuery using the token provided
		/// </summary>
		/// <param name="session"></param>
		/// <param name="request"></param>
		/// <param name="response"></param>
		public static void ExecuteIDOLQuerySearch(Session session, Request request, Response response)
		{
			Utilities.ValidateServerInstall(session);

			// The token must be one returned by PrepareIDOLQuery in this session, and the lookup
			// uses only the IDOL query map.
			string token = Convert.ToString(request["querytoken"]);
			ILegacyQuery query = getCacheMap(session).Get<ILegacyQuery>(token);

			// Zero results produce only the no-documents prompt, with no documents or columns in
			// the response.
			ServerResults results = query.Execute();
			if (results.Count == 0)
			{
				setupNoDocumentsPrompt(response);
				return;
			}

			string currentClient = request.GetParameter<string>("client", string.Empty);
			// Results without display items use the fixed standard columns. Results with display
			// items come from a custom query and are the only ones sorted.
			if (results.DisplayItems == null)
			{
				prepareNormalizedStandardIDOLResults(session, results, response, currentClient);
			}
			else
			{
				QueryDisplayItemList displayItems = (QueryDisplayItemList)results.DisplayItems;
				prepareCustomQueryIDOLResults(
					session,
					results,
					displayItems,
					response,
					currentClient,
					query.SortField,
					query.SortAscending);
			}
		}
		/// <summary>
		/// Returns a list of revisions and renditions available to the passed in document
		/// </summary>
		/// <param name="session"></param>
		/// <param name="request"></param>
		/// <param name="response"></param>
		public static void GetIDOLRevisionsAndVersionsInfo(Session session, Request request, Response response)
		{
			Utilities.ValidateServerInstall(session);

			// All hits are taken to belong to the first hit's document, whose id selects the
			// document.
			ElementList docHits = request.Parameters.AccessList("Hits") as ElementList;

			long docID = Convert.ToInt64(docHits[0].Properties["id"]);

			// Refresh the item cache before creating our document object 
			// to ensure that we get a new copy of the NotificationState
			Meldanix.Services.ItemCacher.RemoveDocument(session, docID);

			Document doc = DocumentHelper.GetDocument(session, docID, false, false);

			// With versionsOnly set, a document type without versioning returns an empty response.
			bool versionsOnly = request.GetParameter<bool>("versionsOnly", false);

			// If versionsOnly has been requested for a document type without versioning, we are done.
			if (versionsOnly == true && doc.DocumentType.Options.AllowVersioning == false)
			{
				return;
			}

			ElementList revisions = new ElementList("revisionList");

			foreach (Element hit in docHits)
			{
				long renditionID = Convert.ToInt64(hit["rendid"]);
				long revID = Convert.ToInt64(hit["revid"]);
				// The verid written by createResults is a string or null. Convert.ToInt32 turns
				// null into 0, so hits without a version get verID 0.
				int verID = Convert.ToInt32(hit["verid"]);

				Revision revision;
				// The privilege override is disposed at the end of the using block, so it covers
				// only the revision lookup.
				using (session.Security.OverrideDocumentTypePrivilegeChecks(DocumentPrivilege.DeleteRevision))
				{
					revision = doc.Revisions[revID];
				}

				Rendition rendition = null;

				// Without versionsOnly, the revision's rendition is used by rendid. With
				// versionsOnly, only hits with verID > 0 are used, through that version's
				// rendition. Hits with versionsOnly set and verID 0 produce no row.
				if (versionsOnly == false || verID > 0)
				{
					if (versionsOnly == true && verID > 0)
						rendition = doc.Versions[verID].Rendition;
					else
						rendition = revision.Renditions[renditionID];

					if ((isSkipType(rendition.FileType.FileTypeID) == false))
					{

						Element str = new Element("RevisionRendition");

						// User names come from the cached user info. A user that is not found
						// yields an empty name.
						UserInfo versionReleaseUser = CachedUserInfoProvider.GetCachedUserInfo(session.DataSourceName).Find(rendition.ReleaseUserID);
						str["releaseUserName"] = versionReleaseUser != null ? versionReleaseUser.DisplayName : string.Empty;
						str["releaseName"] = rendition.ReleaseName;
						str["releaseDate"] = rendition.ReleaseDate;
						str["noteText"] = rendition.Comment;

						// Renditionable or revisable types report the rendition's user and date,
						// and BelviZaEmptyTime.Value yields an empty user and a null date. Other
						// types report the document's stored user and date.
						if (doc.DocumentType.Options.Renditionable ||
							doc.DocumentType.Options.Revisable)
						{
							if (rendition.Date == BelviZaEmptyTime.Value)
							{
								str["userName"] = string.Empty;
								str["date"] = null;
							}
							else
							{
								UserInfo user = CachedUserInfoProvider.GetCachedUserInfo(session.DataSourceName).Find(rendition.UserID);
								str["userName"] = user != null ? user.DisplayName : string.Empty;
								str["date"] = rendition.Date;
							}
						}
						else
						{
							UserInfo user = CachedUserInfoProvider.GetCachedUserInfo(session.DataSourceName).Find(doc.UserID);
							str["userName"] = user == null ? string.Empty : user.DisplayName;
							str["date"] = doc.DateStored;
						}
						str["fileTypeName"] = rendition.FileType.NameLocalized;
						str["fileTypeID"] = rendition.FileTypeID;
						//Do not localize this.
						//No application parses this number (web services, crc, client, etc.)
						//This number must always be the same value, regardless of client language
						str["documentRevisionID"] = (rendition.RevisionID + 1);
						// A VersionID of 0 is written as an empty string rather than "0".
						str["versionNum"] = rendition.VersionID != 0 ? rendition.VersionID.ToString() : string.Empty;
						str["canVersionStamp"] = DocumentServiceClass.CanVersionStamp(doc, rendition.RevisionID);
						str["allowVersioning"] = DocumentServiceClass.AllowVersioningOrRevisions(session, doc);
						str["hit"] = hit["hit"];

						revisions.Add(str);
					}
				}
			}

			// The column list is built for the document, independent of how many rows passed the
			// filters.
			response.AddParameter("displaycolumns", DocumentServiceClass.BuildRevisionDisplayColumnList(session, doc));
			response.AddParameter("revisionList", revisions);
		}

		/// <summary>
		/// Returns a list of versions available to the passed in document
		/// </summary>
		/// <param name="session"></param>
		/// <param name="request"></param>
		/// <param name="response"></param>
		public static void GetIDOLVersionInfo(Session session, Request request, Response response)
		{
			// Unlike the revision method, this method does not refresh the item cache before
			// loading the document.
			Utilities.ValidateServerInstall(session);

			ElementList docHits = request.Parameters.AccessList("Hits") as ElementList;
			ElementList versions = new ElementList("versionList");

			long docID = Convert.ToInt64(docHits[0].Properties["id"]);

			Document doc = DocumentHelper.GetDocument(session, docID, false, false);

			if (doc.DocumentType.Options.AllowVersioning == false)
			{
				return;
			}

			foreach (Element hit in docHits)
			{
				long renditionID = Convert.ToInt64(hit["rendid"]);
				long revID = Convert.ToInt64(hit["revid"]);
				int verID = Convert.ToInt32(hit["verid"]);

				Revision revision;
				using (session.Security.OverrideDocumentTypePrivilegeChecks(DocumentPrivilege.DeleteRevision))
				{
					revision = doc.Revisions[revID];
				}

				// The version is matched by ID. A verID of 0 or an unmatched ID gives null, and
				// that hit is skipped.
				Rendition rendition = revision.Renditions[renditionID];
				Core.Version version = doc.Versions.Find(v => v.ID == verID);

				if (isSkipType(rendition.FileType.FileTypeID) == false && version != null)
				{
					Element str = new Element("RevisionRendition");

					UserInfo versionReleaseUser = CachedUserInfoProvider.GetCachedUserInfo(session.DataSourceName).Find(version.ReleaseUserID);
					str["releaseUserName"] = versionReleaseUser != null ? versionReleaseUser.DisplayName : string.Empty;
					str["releaseName"] =  version.Name;
					str["releaseDate"] = version.ReleaseDate;
					str["fileTypeID"] = version.Rendition.FileTypeID;
					//Do not localize this.
					//No application parses this number (web services, crc, client, etc.)
					//This number must always be the same value, regardless of client language
					str["documentRevisionID"] = (version.Rendition.RevisionID + 1);
					str["versionNum"] = version.ID != 0 ? version.ID.ToString() : string.Empty;
					// Version rows can never be version-stamped. allowVersioning reflects the
					// DeleteRevision privilege on the document type.
					str["canVersionStamp"] = false;
					str["allowVersioning"] = Meldanix.Core.User.GetDocumentTypePrivileges(session, DocumentPrivilege.DeleteRevision, doc.DocumentTypeID);
					str["hit"] = hit["hit"];

					versions.Add(str);
				}
			}

			response.AddParameter("displaycolumns", DocumentServiceClass.BuildVersionDisplayColumnList(session, doc));
			response.AddParameter("versionList", versions);
		}
		#endregion
	}
}
