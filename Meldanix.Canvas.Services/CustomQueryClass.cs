/*
 * Serves custom-query operations to a client: it lists queries, describes one query with its
 * rendered HTML form, and turns keywords, dates, text-search settings or HTML post data into a
 * query object. That object is cached in the session under a new GUID token, and a later Execute
 * call reads it back to return the first page of documents. Before a query is cached, its keyword
 * values are checked against the data source's leading and trailing wildcard restrictions, and a
 * warnPrompt element may be built from the query warning level of its document types. The CacheMap
 * stored under CacheKey.QueryList is the state these calls share, so a token must be issued before
 * Execute can find it.
 */
using System;
using Meldanix.Common.Core.Keywords;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using System.Text;
using Meldanix.Services;
using Meldanix.Services.Attributes;
using Meldanix.Core;
using Meldanix.Core.Canvas.CustomQueries;
using Meldanix.Core.FullText;
using Meldanix.Core.HTML;
using Meldanix.Core.Text;
using Meldanix.Data.Legacy;
using Meldanix.Types;
using Meldanix.Common.Core;
using Meldanix.Common.Core.Forms;
using Meldanix.Types.Serialization;
using QueryRecord = Meldanix.Core.QueryRecord;
using QueryKeyword = Meldanix.Core.QueryKeyword;
using KeyQueryType = Meldanix.Keywords.KeyQueryType;

namespace Meldanix.Canvas.Services
{
	/// <summary>
	/// Each ServiceMethod attribute carries a string name that can differ from the C# method name:
	/// "GetKeywordsFromHtml", for example, is implemented by getKeywordsFromHtml. Parameters are
	/// read by the names given in the ServiceParameter attributes.
	/// </summary>
	[ServiceClass(typeof(CanvasProvider), "Core\\CustomQuery")]
	public class CustomQueryClass : ServiceClassBase
	{
		/// <summary>
		/// Builds the layout sent with the query list: an icon column 30 wide with an empty header,
		/// then a name column 200 wide with a localized header. A new list is built on every call.
		/// </summary>
		Meldanix.Common.Canvas.DisplayColumnList getDisplayColumns()
		{
			var dispcols = new Meldanix.Common.Canvas.DisplayColumnList
			{
				new Meldanix.Common.Canvas.DisplayColumn("icon", "", 30, false, false, true),
				new Meldanix.Common.Canvas.DisplayColumn("name", Meldanix.Localization.Strings.GetString("STR_RC_NAME"), 200)
			};
			return dispcols;
		}

		/// <summary>
		/// Serializer for each entry of the query list, built once when the class is loaded. isFT
		/// is true only for HtmlTemplateFolder and FolderTypeList, which is the same folder test
		/// that decides between a folder query and a document query elsewhere in this class.
		/// </summary>
		[ServiceParameterSerializer("GetCustomQueries", "queries")]
		private readonly static ElementSerializer<Meldanix.Core.CustomQuery> _customQuerySerializer =
			ElementSerializerFactory.BuildSerializer<CustomQuery>()
				.AddValue("id", cq => cq.ID)
				.AddValue("name", cq => cq.NameLocalized)
				.AddValue("icon", cq => cq.IconID)
				.AddValue("isFT", cq => cq.Type == CustomQueryType.HtmlTemplateFolder || cq.Type == CustomQueryType.FolderTypeList)
				.CreateSerializer();

		[ServiceMethod("GetCustomQueries")]
		[ServiceParameter("queries", true, Meldanix.Services.ServiceParameterDirection.Out)]
		[ServiceParameter("displaycolumns", true, Meldanix.Services.ServiceParameterDirection.Out)]
		private void GetCustomQueries()
		{
			// Loads every custom query the session can see, through the client UI callback
			// delegate. The filter below then drops workflow-only and folder-filter queries from
			// the serialized list.
			var cqList = CustomQuery.GetCustomQueries(this.Session, CustomQueryModule.UnityClientUICustomQueryCallbackDelegate);

			//filter any that has workflow or folder filters only
			this.SoaResponse.AddParameter("queries", _customQuerySerializer.CreateElementList(cqList,
							null, new Predicate<CustomQuery>(x => !x.WorkflowFilterOnly && !x.FolderFilter)));
			// The display columns are rebuilt for each response rather than shared between calls.
			this.SoaResponse.AddParameter("displaycolumns", getDisplayColumns());
		}

		/// <summary>
		/// Serializer for a single query. Several of its values take a state object, which must be
		/// a Tuple&lt;Session, string&gt; whose second item is the decoded post-data HTML;
		/// GetCustomQuery supplies this. With any other state type the "as" cast yields null, the
		/// lambdas throw, and the caller reports an HResult instead.
		/// </summary>
		[ServiceParameterSerializer("GetCustomQuery", "customquery")]
		private readonly static ElementSerializer<Meldanix.Core.CustomQuery> _singleCustomQuerySerializer =
			ElementSerializerFactory.BuildSerializer<CustomQuery>()
				.AddValue("id", cq => cq.ID)
				.AddValue("iconid", cq => cq.IconID)
				.AddValue("name", cq => cq.NameLocalized)
				.AddValue("instructions", cq => getInstructions(cq))
				.AddValue("dateoptions", cq => cq.DateOptions.ToString())
				.AddValue("todate", (cq, state) =>
				{
					var session = (state as Tuple<Session, string>).Item1;
					// When the query has no default range end, a fixed fallback date is sent, so
					// the client always receives a date and never null.
					return cq.GetDefaultDateRangeEnd() ?? new DateTime(1964, 1, 1);
				})

				.AddValue("fromdate", (cq, state) =>
				{
					var session = (state as Tuple<Session, string>).Item1;
					// Same fallback as todate: a missing default range start is replaced by the
					// same fixed date.
					return cq.GetDefaultDateRangeStart() ?? new DateTime(1964, 1, 1);
				})
				.AddValue("usetextsearch", cq => cq.AllowTextSearch)
				.AddValue("usefulltextsearch", cq => cq.Type == CustomQueryType.FullText || cq.Type == CustomQueryType.FullTextList)
				.AddValue("ishtml", cq => cq.Type == CustomQueryType.HtmlTemplateList ||
											cq.Type == CustomQueryType.HtmlTemplateOne ||
											cq.Type == CustomQueryType.HtmlTemplateFT ||
											cq.Type == CustomQueryType.FullTextList ||
											cq.Type == CustomQueryType.HtmlTemplateFolder)
				.AddValue("html",
							(cq, state) =>
							{
								// Query types outside the switch below keep this empty string, so
								// the html value is present but empty instead of missing.
								string renderedHtml = "";

								var encodeStatePacket = state as Tuple<Session, string>;
								Session session = encodeStatePacket.Item1;

								// The five cases are the same five types that make ishtml true, so
								// html can be non-empty only when ishtml is true.
								switch (cq.Type)
								{
									case CustomQueryType.HtmlTemplateList:
									case CustomQueryType.HtmlTemplateOne:
									case CustomQueryType.HtmlTemplateFolder:
									case CustomQueryType.FullTextList:
									case CustomQueryType.HtmlTemplateFT:
										{
											// The decoded post-data string is turned back into
											// UTF-8 bytes and handed to the renderer as a stream.
											// The rendered page is then Base64-encoded so it
											// travels as a plain string value. The using blocks
											// dispose both the input stream and the page data.
											using (var temphtmlstream = new System.IO.MemoryStream(UTF8Encoding.UTF8.GetBytes(encodeStatePacket.Item2)))
											using (var pageData = HtmlFormRenderer.RenderHtmlForUnityPersonalsCustomQuery(session, cq, temphtmlstream, null, null, UTF8Encoding.UTF8))
											{
												renderedHtml = Convert.ToBase64String(pageData.Stream.CopyStreamToByteArray());
												// The break leaves the switch only after both using
												// blocks have disposed their resources.
												break;
											}
										}
								}

								return renderedHtml;
							})
				.AddValue("isfoldertype", cq => cq.Type == CustomQueryType.HtmlTemplateFolder || cq.Type == CustomQueryType.FolderTypeList)
				.AddValue("showOperators", cq => cq.UnaryOperator)
				.AddValue("showConnectors", cq => cq.BinaryOperator)
				.AddValue("isKeywordOnlyCQ", cq => cq.Type == CustomQueryType.KeywordRequiredBrowse)
				.CreateSerializer();


		/// <summary>
		/// Replies with either the serialized query or an HResult. The request is read under the
		/// key "customQueryid", while the parameter is declared as "customQueryId".
		/// </summary>
		[ServiceMethod("GetCustomQuery")]
		[ServiceParameter("customQueryId", true, Meldanix.Services.ServiceParameterDirection.In)]
        [ServiceParameter("postDataString", false, Meldanix.Services.ServiceParameterDirection.In)]
        [ServiceParameter("customquery", false, Meldanix.Services.ServiceParameterDirection.Out)]
		[ServiceParameter("HResult", false, Meldanix.Services.ServiceParameterDirection.Out)]
		private void GetCustomQuery()
		{
			// Convert.ToInt64 returns 0 for a null value and throws on text that is not a number.
			var id = Convert.ToInt64(SoaRequest["customQueryid"]);
			// A missing postDataString defaults to empty, which decodes to an empty string.
			// Malformed Base64 throws a FormatException here, before the try block is entered.
			string encodedString = GetRequestProperty("postDataString", string.Empty);
			string actualString = UTF8Encoding.UTF8.GetString(Convert.FromBase64String(encodedString));

			// Carries the session and the decoded HTML into the serializer lambdas that take a
			// state argument.
			Tuple<Session, string> stateObj = new Tuple<Session, string>(Session, actualString);
			var customQuery = CustomQuery.GetCustomQueries(Session, CustomQueryModule.UnityClientUICustomQueryCallbackDelegate).Find(id);

			Element customquery = null;
			// Any exception raised while serializing, including a render failure, is reported as
			// the InvalidCustomQueryError HRESULT and does not propagate. customquery then stays
			// null.
			try
			{
				customquery = _singleCustomQuerySerializer.CreateElement(customQuery, stateObj);
			}
			catch (Exception)
			{
				SoaResponse.AddParameter("HResult", (long)MeldanixErrorCodes.GetHRESULT(MeldanixErrorCodeIndexes.InvalidCustomQueryError));
			}
			finally
			{
				// The element is added only when serialization finished, so a failed call returns
				// HResult on its own.
				if (customquery != null)
					SoaResponse.AddParameter("customquery", customquery);
			}
		}

		/// <summary>
		/// Builds a query from the client's keyword list, date range and optional text-search
		/// settings, and adds warnPrompt when one is needed. The query, or its text-search wrapper,
		/// is cached under a new GUID that is returned as querytoken.
		/// </summary>
		[ServiceMethod("ProcessStandardCustomQuery")]
		[ServiceParameter("customQueryId", true, Meldanix.Services.ServiceParameterDirection.In)]
		[ServiceParameter("keywords", false, Meldanix.Services.ServiceParameterDirection.In)]
		[ServiceParameter("fromdate", false, Meldanix.Services.ServiceParameterDirection.In)]
		[ServiceParameter("todate", false, Meldanix.Services.ServiceParameterDirection.In)]
        [ServiceParameter("textSearchSettings", false, Meldanix.Services.ServiceParameterDirection.In)]
		[ServiceParameter("querytoken", true, Meldanix.Services.ServiceParameterDirection.Out)]
		[ServiceParameter("warnPrompt", false, Meldanix.Services.ServiceParameterDirection.Out)]
		void ProcessStandardCustomQuery()
		{
			var customQueryId = Convert.ToInt64(SoaRequest["customQueryId"]);
			// Missing dates default to DateTime.MinValue and DateTime.MaxValue, which
			// addDatesToQuery treats as meaning no range.
			DateTime fromDate = SoaRequest.GetParameter<DateTime>("fromdate", DateTime.MinValue);
			DateTime toDate = SoaRequest.GetParameter<DateTime>("todate", DateTime.MaxValue);

			// keywords stays null when the parameter is absent. Every helper below treats null as
			// an empty keyword list.
			ElementList keywords = null;

			if (SoaRequest["keywords"] != null)
			{
				keywords = SoaRequest.Parameters.AccessList("keywords") as ElementList;
			}

			var cq = CustomQuery.GetCustomQueries(Session, CustomQueryModule.UnityClientUICustomQueryCallbackDelegate).Find(customQueryId);
			// Only FolderTypeList and HtmlTemplateFolder produce a FolderQuery; every other type
			// produces a DocumentQuery.
			bool bDocumentCQ = cq.Type != CustomQueryType.FolderTypeList && cq.Type != CustomQueryType.HtmlTemplateFolder;
			IQueryWithConstraints query = createItemQueryObject(bDocumentCQ, Session);

			// The custom query's own constraints are added first, then the client's keywords and
			// date range.
			query.AddCustomQuery(cq);

			// Each helper returns true only if it actually added a constraint. The two results
			// feed the warning prompt as its date and keyword flags.
			var dateAdded = addKeywordsToQuery(query, keywords);
			var keywordsAdded = addDatesToQuery(query, fromDate, toDate);

			// Collects the wildcard error text for every keyword. It is used only when at least
			// one error was found.
			StringBuilder imageIDStringBuilder = new StringBuilder(32);
			var wildCardErrsPresentInKeywordSearch = performWildcardChecks(keywords, imageIDStringBuilder);



			Element warnPrompt = null;

			// The wildcard variant always returns an element. The plain variant returns null when
			// the warning level is satisfied or is None.
			if (wildCardErrsPresentInKeywordSearch)
			{
				 warnPrompt = SetupPromptIfUnrestrictedQueryOptionsWithAnyWildCardErrors(Session, cq, keywordsAdded, dateAdded, imageIDStringBuilder.ToString());
			}
			else
			{
				 warnPrompt = SetupPromptIfUnrestrictedQueryOptions(Session, cq, keywordsAdded, dateAdded);
			}


			if (warnPrompt != null)
				SoaResponse.AddParameter("warnPrompt", warnPrompt);

			// The token is the query itself unless text-search settings replace it with an
			// ExternalTextQuery that wraps the document query.
			object token = query;

			if (bDocumentCQ)
			{
				
				var documentQuery = query as DocumentQuery;
				var textSearchSettings = GetRequestElement("textSearchSettings");

				// createItemQueryObject returns a DocumentQuery whenever bDocumentCQ is true, so
				// in practice the test depends on textSearchSettings.
				if (textSearchSettings != null && documentQuery != null)
				{
					TextSearchProperties properties = new TextSearchProperties();
					// Enum.Parse is case-sensitive here and throws on a name it does not know. The
					// Convert calls turn a null value into false or 0 and throw on text they
					// cannot parse.
					properties.SearchType = (SearchType)Enum.Parse(typeof(SearchType), textSearchSettings["searchType"].ToString());
					properties.SearchString = textSearchSettings["searchString"].ToString();
					properties.CaseSensitive = Convert.ToBoolean(textSearchSettings["matchCase"]);
					properties.WildcardSearch = Convert.ToBoolean(textSearchSettings["useWildCards"]);
					properties.UseColumnSearch = Convert.ToBoolean(textSearchSettings["columnSearch"]);
					properties.ColumnStart = Convert.ToInt64(textSearchSettings["columnFrom"]);
					properties.ColumnEnd = Convert.ToInt64(textSearchSettings["columnTo"]);

					var ftQuery = new ExternalTextQuery(Session, properties, documentQuery);
					token = ftQuery;
				}
			}

			// A random GUID string is used both as the cache key and as the token returned to the
			// client.
			var hexString = Guid.NewGuid().ToString();

			CacheMap cm = null;
			// The CacheMap is created on first use and stored in the session cache. Later calls
			// add to the same map, so tokens from earlier calls stay retrievable.
			if (Session.Cache.TryGetItem(CacheKey.QueryList, out cm))
			{
				// AddOrUpdate stores the token whether or not the key already exists; the update
				// lambda simply returns the new token.
				cm.AddOrUpdate(hexString, token, (key, value) => token);
			}
			else
			{
				cm = new CacheMap();
				// The map was just created, so the key cannot already be present.
				cm.TryAdd(hexString, token);
				Session.Cache.AddItem(CacheKey.QueryList, cm);
			}
			SoaResponse.AddParameter("querytoken", hexString);
		}

        /// <summary>
        /// Returns the IDs of those requested keyword types that are encrypted and drops the rest.
        /// When keywordTypes is absent, an empty list is returned.
        /// </summary>
        [ServiceMethod("GetUpopExcludedData")]
        [ServiceParameter("keywordTypes", true, Meldanix.Services.ServiceParameterDirection.In)]
        [ServiceParameter("keywordTypes", true, Meldanix.Services.ServiceParameterDirection.Out)]
        void GetUpopExcludedData()
        {
            var resultsKeywordTypes = new ElementList();

            if (SoaRequest["keywordTypes"] != null)
            {
                var elementList = SoaRequest.Parameters.AccessList("keywordTypes") as ElementList;
                // The keyword-type list is loaded once and searched for each requested element's
                // ID.
                var keywordTypeList = KeywordType.GetKeywordTypes(Session.DataSourceName);

                foreach (Element ktElement in elementList)
                {
                    var keywordType = keywordTypeList.Find(Convert.ToInt64(ktElement["ID"]));

                    // Example: for requested IDs 3 and 7 where only type 7 is encrypted, the
                    // response holds a single element with ID 7.
                    if (keywordType.IsEncrypted)
                    {
                        var resEl = new Element();
                        resEl["ID"] = keywordType.ID;
                        resultsKeywordTypes.Add(resEl);
                    }
                }
            }

            SoaResponse.AddParameter("keywordTypes", resultsKeywordTypes);
        }

        /// <summary>
        /// Folder custom queries get a FolderQuery and all others a DocumentQuery. Both are
        /// returned through the shared constraint interface, so callers add keywords and dates
        /// without knowing which one they hold.
        /// </summary>
        private static IQueryWithConstraints createItemQueryObject(bool bDocumentCQ, Session session)
		{
			IQueryWithConstraints query = null;
			if (bDocumentCQ)
			{
				query = new DocumentQuery(session);
			}
			else
			{
				query = new FolderQuery(session);
			}

			return query;
		}

		/// <summary>
		/// Adds one keyword constraint for each element whose value is not empty, reading the
		/// lowercase properties id, value, operator and connector plus an optional CurrencyFormat.
		/// Returns true if at least one keyword was added. Example: for the values "" and "ABC",
		/// the first is skipped, the second is added, and the result is true.
		/// </summary>
		private bool addKeywordsToQuery(IQueryWithConstraints query, ElementList keywords)
		{
			bool result = false;
			if (keywords != null)
			{
				foreach (Element keyword in keywords)
				{
					bool qualifiedAdded = false;
					// The keyword-type list is fetched again for every element.
					var ktype = KeywordType.GetKeywordTypes(Session.DataSourceName).Find(Convert.ToInt64(keyword["id"]));
					string value = Convert.ToString(keyword["value"]);
					if (!String.IsNullOrEmpty(value))
					{
						var newKeyword = KeywordType.CreateKeyword(Session, ktype);
						newKeyword.SetNormalizedString(value);
                        long currencyFormatId;
                        // TryParse leaves currencyFormatId at 0 when the property is missing or
                        // not numeric. A value of 0 keeps the keyword's own currency format.
                        long.TryParse(keyword["CurrencyFormat"]?.ToString(), out currencyFormatId);

                        // The format is replaced only for currency keywords, and only when the
                        // requested format differs from the one the keyword already has.
                        if (ktype.DataType == Meldanix.Keywords.KeywordDataType.Currency && currencyFormatId != 0 && currencyFormatId != newKeyword.CurrencyFormatID)
                        {
                            var currencyFormat = (CurrencyFormat)Session.CurrencyFormatProvider.GetCurrencyFormatByID(currencyFormatId);
                            newKeyword.CurrencyFormat = currencyFormat;
                        }

						string operatorType = Convert.ToString(keyword["operator"]);

						// Enum.Parse with ignoreCase true accepts any casing of a member name, and
						// also accepts a numeric string. An unknown name throws.
						Meldanix.Keywords.KeywordOperator op = (Meldanix.Keywords.KeywordOperator)Enum.Parse(typeof(Meldanix.Keywords.KeywordOperator), operatorType, true);

						string relationType = Convert.ToString(keyword["connector"]);

						Meldanix.Keywords.KeywordRelation relation = (Meldanix.Keywords.KeywordRelation)Enum.Parse(typeof(Meldanix.Keywords.KeywordRelation), relationType, true);

						query.AddKeyword(newKeyword, op, relation);

						qualifiedAdded = true;
					}

					result |= qualifiedAdded;
				}
			}

			return result;
		}

		/// <summary>
		/// Adds a range whenever either bound differs from its default. A range given only by a
		/// from date is added with toDate still at DateTime.MaxValue, which leaves it open-ended.
		/// </summary>
		private bool addDatesToQuery(IQueryWithConstraints query, DateTime fromDate, DateTime toDate)
		{
			if (fromDate != DateTime.MinValue || toDate != DateTime.MaxValue)
			{
				query.AddDateRange(fromDate, toDate);
				return true;
			}
			else
			{
				return false;
			}
		}

		/// <summary>
		/// Works in two passes. The first asks whether any error exists and stops at the first one.
		/// Only if one does are all elements walked again to collect every message into sb.
		/// Elements that have a "keywords" property are keyword records and go to the record
		/// checker; all others are single keywords.
		/// </summary>
		private bool performWildcardChecks( ElementList keywords, StringBuilder sb)
		{
			bool wildCardErrsPresentInKeywordSearch = false;
			if (keywords != null && ShouldQueryBeCheckedForWildCardErrors(Session))
			{
				wildCardErrsPresentInKeywordSearch = AreAnyWildCardErrorsPresentInKeywords(keywords);
				if (wildCardErrsPresentInKeywordSearch)
				{
					foreach (Element kwElement in keywords)
					{
						string kwWildCardErrorMsg =string.Empty;
						string kwRecWildCardErrorMsg = string.Empty;
						if (kwElement.ContainsProperty("keywords"))
						{
							//kwSetup string
							checkKeywordRecordForWildCardErrors(kwElement, out kwWildCardErrorMsg);
							sb.Append(kwWildCardErrorMsg);
						}
						else
						{
							//query keyword
							checkKeywordForWildCardErrors(kwElement, out kwRecWildCardErrorMsg);
							sb.Append(kwRecWildCardErrorMsg);
						}
					}
				}
			}

			return wildCardErrsPresentInKeywordSearch;
		}

		/// <summary>
		/// Unlike addKeywordsToQuery, this reads the capitalized properties ID, Operator and
		/// Connector. Both enum values are parsed case-sensitively before the value check, so they
		/// must name members exactly even when the value is empty.
		/// </summary>
		private void checkKeywordForWildCardErrors(Element keyword, out string wildCardErrorMessage)
		{
			StringBuilder imageIDStringBuilder = new StringBuilder(32);
			var ktID = Convert.ToInt64(keyword["ID"]);
			var value = keyword["value"] as string;
			Meldanix.Keywords.KeywordOperator operType = (Meldanix.Keywords.KeywordOperator)Enum.Parse(typeof(Meldanix.Keywords.KeywordOperator), keyword["Operator"] as string);
			Meldanix.Keywords.KeywordRelation conType = (Meldanix.Keywords.KeywordRelation)Enum.Parse(typeof(Meldanix.Keywords.KeywordRelation), keyword["Connector"] as string);
			if (!string.IsNullOrEmpty(value))
			{
				var kwType = KeywordType.GetKeywordTypes(Session.DataSourceName).Find(ktID);
				var newKeyword = KeywordType.CreateKeyword(Session, kwType);
				newKeyword.SetNormalizedString(value);

				// Keywords that are excluded from checking (information-only, not alphanumeric, or
				// using the IsEmpty operator) add no text.
				if (ShouldKeywordBeCheckedForWildCardErrors(kwType, newKeyword, operType))
				{
					var wildCardQueryRestrictionMessage = string.Empty;
					var wildCardErrFnd = DoesKeywordValueHaveWildCardErrors(Session, value, out wildCardQueryRestrictionMessage);
					if (wildCardErrFnd)
					{
						var errMsg = string.Format(Meldanix.Localization.Strings.GetString("STR_RC_WILDCARD_ERRMSG"), value, kwType.GetLocalizedName());

						// Each error contributes two lines: the localized template filled with the
						// value and the type name, then the restriction message.
						imageIDStringBuilder.Append(errMsg).Append(Environment.NewLine).Append(wildCardQueryRestrictionMessage).Append(Environment.NewLine);
					}
				}

			}


			wildCardErrorMessage = imageIDStringBuilder.ToString();
		}

		/// <summary>
		/// Applies the single-keyword check to each nested keyword of a record and joins all their
		/// messages in order. The record must have a Connector name that parses exactly, and its
		/// keywords property must be an ElementList.
		/// </summary>
		private void checkKeywordRecordForWildCardErrors(Element keywordRecord, out string wildCardErrorMessage)
		{


			var kwRecID = Convert.ToInt64(keywordRecord["groupID"]);

			Meldanix.Keywords.KeywordRelation relation = (Meldanix.Keywords.KeywordRelation)Enum.Parse(typeof(Meldanix.Keywords.KeywordRelation), keywordRecord["Connector"] as string);

			var keywordRecordObj = new QueryRecord(Session, kwRecID);

			ElementList kwSetupKeywords = keywordRecord["keywords"] as ElementList;

			StringBuilder imageIDStringBuilder = new StringBuilder(32);

			foreach (Element kw in kwSetupKeywords)
			{
				var ktID = Convert.ToInt64(kw["ID"]);
				var value = kw["value"] as string;
				Meldanix.Keywords.KeywordOperator operType = (Meldanix.Keywords.KeywordOperator)Enum.Parse(typeof(Meldanix.Keywords.KeywordOperator), kw["Operator"] as string);
				Meldanix.Keywords.KeywordRelation conType = (Meldanix.Keywords.KeywordRelation)Enum.Parse(typeof(Meldanix.Keywords.KeywordRelation), kw["Connector"] as string);

				if (!string.IsNullOrEmpty(value))
				{
					var kwType = KeywordType.GetKeywordTypes(Session.DataSourceName).Find(ktID);
					var newKeyword = KeywordType.CreateKeyword(Session, kwType);
					newKeyword.SetNormalizedString(value);

					if (ShouldKeywordBeCheckedForWildCardErrors(kwType, newKeyword, operType))
					{
						var wildCardQueryRestrictionMessage = string.Empty;
						var wildCardErrFnd = DoesKeywordValueHaveWildCardErrors(Session, value, out wildCardQueryRestrictionMessage);
						if (wildCardErrFnd)
						{
							var errMsg = string.Format(Meldanix.Localization.Strings.GetString("STR_RC_WILDCARD_ERRMSG"), value, kwType.GetLocalizedName());

							imageIDStringBuilder.Append(errMsg).Append(Environment.NewLine).Append(wildCardQueryRestrictionMessage).Append(Environment.NewLine);
						}
					}

				}
			}

			wildCardErrorMessage = imageIDStringBuilder.ToString();
		}

		/// <summary>
		/// Checking is needed when either restriction is switched on in the data source's system
		/// properties.
		/// </summary>
		private static bool ShouldQueryBeCheckedForWildCardErrors(Session session)
		{
			var properties = SystemProperties.GetSystemProperties(session.DataSourceName);

			var trailWildCardRestr = properties.PreventTrailingWildcardsInKeywordQueries;
			var leadWildCardRestr = properties.PreventLeadingWildcardsInKeywordQueries;
            return (leadWildCardRestr || trailWildCardRestr);
        }

		/// <summary>
		/// A keyword is checked only when its type is not information-only, its data type is one of
		/// the four alphanumeric kinds, and its operator is not IsEmpty, since that operator
		/// ignores the value.
		/// </summary>
		private bool ShouldKeywordBeCheckedForWildCardErrors(KeywordType keywordType, Meldanix.Common.Core.Keywords.Keyword keyword, Meldanix.Keywords.KeywordOperator op)
		{
			if (keywordType.InformationOnly ||
				!IsAlphaNumeric(keyword) ||
				op == Meldanix.Keywords.KeywordOperator.IsEmpty)
			{
				return false;
			}
			else
			{
				return true;
			}
		}

		/// <summary>
		/// Trims the value and tests it against whichever restrictions are on. The message is set
		/// in every branch, even when no error is found. Examples: with both restrictions on, "A?B"
		/// fails. With leading only, "*ABC" fails but "AB*C" passes. With trailing only, "ABC*"
		/// fails but a lone "*" passes.
		/// </summary>
		private static bool DoesKeywordValueHaveWildCardErrors(Session session, string value, out string wildCardQueryRestrictionTypeMessage)
		{
			var keywordValue = value.Trim();
			var properties = SystemProperties.GetSystemProperties(session.DataSourceName);

			var trailingWildCardRestriction = properties.PreventTrailingWildcardsInKeywordQueries;
			var leadingWildCardRestriction = properties.PreventLeadingWildcardsInKeywordQueries;

			if (leadingWildCardRestriction && trailingWildCardRestriction)
			{
				wildCardQueryRestrictionTypeMessage = Meldanix.Localization.Strings.GetString("STR_RC_VALCANTHAVE_WILDCARDS");
				// With both restrictions on, a wildcard in any position counts as an error, not
				// only at the ends.
				return (keywordValue.Contains("*") || keywordValue.Contains("?"));

			}
			else if (leadingWildCardRestriction)
			{
				wildCardQueryRestrictionTypeMessage = Meldanix.Localization.Strings.GetString("STR_RC_VALCANTHAVE_LEADINGWILDCRDS");
				return (keywordValue.StartsWith("*") || keywordValue.StartsWith("?"));
			}
			else if (trailingWildCardRestriction)
			{
				wildCardQueryRestrictionTypeMessage = Meldanix.Localization.Strings.GetString("STR_RC_VALCANTHAVE_TRAILINGWILDCARD");
				// A value made of a single wildcard is exempt from the trailing rule alone. With
				// both rules on, the first branch already rejects it.
				if (string.Compare(keywordValue, "*") == 0 || string.Compare(keywordValue, "?") == 0)
				{
					return false;
				}

				return (keywordValue.EndsWith("*") || keywordValue.EndsWith("?"));

			}
			else
			{
				wildCardQueryRestrictionTypeMessage = string.Empty;
				return false;
			}

		}

		/// <summary>
		/// Returns true as soon as any keyword or any nested record keyword has an error; a null
		/// list gives false. performWildcardChecks relies on this quick test before it spends time
		/// collecting messages.
		/// </summary>
		private bool AreAnyWildCardErrorsPresentInKeywords(ElementList keywordList)
		{

			if (keywordList != null)
			{
				foreach (Element kwElement in keywordList)
				{
					if (kwElement.ContainsProperty("keywords"))
					{
						//kwSetup string
						if (!checkIfKeywordRecordContainsWildCardErrors(kwElement))
						{
							continue;
						}
						else
						{
							return true;
						}
					}
					else
					{
						//query keyword
						if (checkIfKeywordContainsWildCardErrors(kwElement))
						{
							return true;
						}
					}
				}
			}

			return false;
		}

		/// <summary>
		/// Boolean counterpart of checkKeywordRecordForWildCardErrors, with the same property and
		/// parsing rules. It stops at the first nested keyword that has an error.
		/// </summary>
		private bool checkIfKeywordRecordContainsWildCardErrors(Element keywordRecord)
		{

			var kwRecID = Convert.ToInt64(keywordRecord["groupID"]);

			Meldanix.Keywords.KeywordRelation relation = (Meldanix.Keywords.KeywordRelation)Enum.Parse(typeof(Meldanix.Keywords.KeywordRelation), keywordRecord["Connector"] as string);

			var keywordRecordObj = new QueryRecord(Session, kwRecID);

			ElementList kwSetupKeywords = keywordRecord["keywords"] as ElementList;

			foreach (Element kw in kwSetupKeywords)
			{
				var ktID = Convert.ToInt64(kw["ID"]);
				var value = kw["value"] as string;
				Meldanix.Keywords.KeywordOperator operType = (Meldanix.Keywords.KeywordOperator)Enum.Parse(typeof(Meldanix.Keywords.KeywordOperator), kw["Operator"] as string);
				Meldanix.Keywords.KeywordRelation conType = (Meldanix.Keywords.KeywordRelation)Enum.Parse(typeof(Meldanix.Keywords.KeywordRelation), kw["Connector"] as string);

				if (!string.IsNullOrEmpty(value))
				{
					var kwType = KeywordType.GetKeywordTypes(Session.DataSourceName).Find(ktID);
					var newKeyword = KeywordType.CreateKeyword(Session, kwType);
					newKeyword.SetNormalizedString(value);

					if (ShouldKeywordBeCheckedForWildCardErrors(kwType, newKeyword, operType))
					{
						var wildCardQueryRestrictionMessage = string.Empty;
						var wildCardErrFnd = DoesKeywordValueHaveWildCardErrors(Session, value, out wildCardQueryRestrictionMessage);
						if (wildCardErrFnd)
						{
							return true;
						}
					}

				}
			}

			return false;
		}

		/// <summary>
		/// Boolean counterpart of checkKeywordForWildCardErrors. It parses Operator and Connector
		/// the same way, so bad enum names throw here first.
		/// </summary>
		private bool checkIfKeywordContainsWildCardErrors(Element keyword)
		{

			var ktID = Convert.ToInt64(keyword["ID"]);
			var value = keyword["value"] as string;
			Meldanix.Keywords.KeywordOperator operType = (Meldanix.Keywords.KeywordOperator)Enum.Parse(typeof(Meldanix.Keywords.KeywordOperator), keyword["Operator"] as string);
			Meldanix.Keywords.KeywordRelation conType = (Meldanix.Keywords.KeywordRelation)Enum.Parse(typeof(Meldanix.Keywords.KeywordRelation), keyword["Connector"] as string);
			if (!string.IsNullOrEmpty(value))
			{
				var kwType = KeywordType.GetKeywordTypes(Session.DataSourceName).Find(ktID);
				var newKeyword = KeywordType.CreateKeyword(Session, kwType);
				newKeyword.SetNormalizedString(value);

				if (ShouldKeywordBeCheckedForWildCardErrors(kwType, newKeyword, operType))
				{
					var wildCardQueryRestrictionMessage = string.Empty;
					var wildCardErrFnd = DoesKeywordValueHaveWildCardErrors(Session, value, out wildCardQueryRestrictionMessage);
					if (wildCardErrFnd)
					{
						return true;
					}
				}

			}

			return false;

		}

		/// <summary>
		/// The same four data types are tested inline on the keyword type in
		/// InitializeQueryForHTMLCustomQuery, so a change to one list should be matched in the
		/// other.
		/// </summary>
		private bool IsAlphaNumeric(Meldanix.Common.Core.Keywords.Keyword keyword)
		{
			return keyword.DataType == Meldanix.Keywords.KeywordDataType.AlphaNumeric ||
				keyword.DataType == Meldanix.Keywords.KeywordDataType.MixedAlphaNumeric ||
				keyword.DataType == Meldanix.Keywords.KeywordDataType.OCR ||
				keyword.DataType == Meldanix.Keywords.KeywordDataType.VariableLengthAlphaNumeric;
		}

		[ServiceMethod("GetKeywordsFromHtml")]
		[ServiceParameter("customQueryId", true, Meldanix.Services.ServiceParameterDirection.In)]
		[ServiceParameter("postdata", true, Meldanix.Services.ServiceParameterDirection.In)]
		[ServiceParameter("keywords", true, Meldanix.Services.ServiceParameterDirection.Out)]
		[ServiceParameter("FromDate", false, Meldanix.Services.ServiceParameterDirection.Out)]
		[ServiceParameter("ToDate", false, Meldanix.Services.ServiceParameterDirection.Out)]
		[ServiceParameter("fts", false, Meldanix.Services.ServiceParameterDirection.Out)]
		[ServiceParameter("excluded", true, Meldanix.Services.ServiceParameterDirection.Out)]
		void getKeywordsFromHtml()
		{
			// Parses HTML form post data for a custom query and returns the keywords, dates and
			// full-text string it contains, ready for the client to show.
			var customQueryId = Convert.ToInt64(SoaRequest["customQueryId"]);
			var data = PostData.FromElementList(SoaRequest.Parameters.AccessList("postdata"));

			// This lookup uses the data-source overload of GetCustomQueries rather than the
			// session-and-callback overload used elsewhere in this class.
			var cq = CustomQuery.GetCustomQueries(Session.DataSourceName).Find(customQueryId);
			var workResult = new ElementList();

			HTMLServices.PostDataInfo info = null;
			if (cq != null && !data.IsEmpty)
			{
				info = HTMLServices.GetPostDataInfoForHTMLCustomQuery(Session, data, cq);
			}

			// When the query is not found or the post data is empty, both lists are returned empty
			// and no date or fts parameter is sent.
			if (info == null)
			{
				SoaResponse.AddParameter("keywords", workResult);
				SoaResponse.AddParameter("excluded", new ElementList());
				return;
			}

			// Dates are sent as epoch values, and only when they differ from the MinValue and
			// MaxValue that mean unset.
			if (info.FromDate != DateTime.MinValue)
			{
				SoaResponse.AddParameter("FromDate", Meldanix.Public.Utility.DateTimeToEpoch(info.FromDate));
			}

			if (info.ToDate != DateTime.MaxValue)
			{
				SoaResponse.AddParameter("ToDate", Meldanix.Public.Utility.DateTimeToEpoch(info.ToDate));
			}

			if (!String.IsNullOrEmpty(info.SearchString))
			{
				SoaResponse.AddParameter("fts", info.SearchString);
			}

			List<QueryKeyword> keywordsAdded = info.KeywordList;

			var excluded = new ElementList();

			foreach (var queryKeyword in keywordsAdded)
			{
				// Keywords of encrypted types are left out entirely; they appear in neither the
				// keywords list nor the excluded list.
				if (!queryKeyword.KeywordType.IsEncrypted)
				{
					var normalizedString = queryKeyword.Keyword.NormalizedString;

					// A keyword with an empty normalized value goes to excluded as an element that
					// holds only Value. Example: an empty field of a non-encrypted type adds one
					// element to excluded and nothing to keywords.
					if (String.IsNullOrEmpty(normalizedString))
					{
                        var element = new Element();
                        element.Properties.Add("Value", normalizedString);
                        excluded.Add(element);
					}
					else
					{
						var qualifiedElement = new Element();
						qualifiedElement.Properties.Add("ID", queryKeyword.KeywordType.ID);
						// Connector and Operator are sent as the numeric values of their enums,
						// not as names.
						qualifiedElement.Properties.Add("Connector", (long)queryKeyword.Relation);
						qualifiedElement.Properties.Add("Operator", (long)queryKeyword.Operator);
						qualifiedElement.Properties.Add("Value", normalizedString);

						if (queryKeyword.Keyword.HasCurrencyFormat)
                        {
                            qualifiedElement.Properties.Add("CurrencyFormat", queryKeyword.Keyword.CurrencyFormatID);
                        }

						qualifiedElement.Properties.Add("TypeName", queryKeyword.KeywordType.Name);

						workResult.Add(qualifiedElement);
					}
				}
			}

			SoaResponse.AddParameter("keywords", workResult);
			SoaResponse.AddParameter("excluded", excluded);
		}

		[ServiceMethod("ProcessHtmlCustomQuery")]
		[ServiceParameter("customQueryId", true, Meldanix.Services.ServiceParameterDirection.In)]
		[ServiceParameter("postdata", true, Meldanix.Services.ServiceParameterDirection.In)]
		[ServiceParameter("postdataFromEform", false, Meldanix.Services.ServiceParameterDirection.In)]
		[ServiceParameter("useOnlyCQKeywords", false, ServiceParameterDirection.In)]
		[ServiceParameter("querytoken", true, Meldanix.Services.ServiceParameterDirection.Out)]
		[ServiceParameter("customQueryName", true, Meldanix.Services.ServiceParameterDirection.Out)]
		[ServiceParameter("isfoldertype", true, Meldanix.Services.ServiceParameterDirection.Out)]
		[ServiceParameter("warnPrompt", false, Meldanix.Services.ServiceParameterDirection.Out)]
		void ProcessHtmlCustomQuery()
		{
			// Builds a query from HTML post data, caches it under a new GUID token, and returns
			// the token with the query's name and its folder flag.
			var customQueryId = Convert.ToInt64(SoaRequest["customQueryId"]);
			var data = PostData.FromElementList(SoaRequest.Parameters.AccessList("postdata"));
			var postdataFromEform = GetRequestProperty("postdataFromEform", false);
			var useOnlyCQKeywords = GetRequestProperty("useOnlyCQKeywords", false);
			var query = CustomQuery.GetCustomQueries(Session, CustomQueryModule.UnityClientUICustomQueryCallbackDelegate).Find(customQueryId);
			// Any exception from query initialization, such as the missing-keyword error,
			// propagates from here, so nothing is cached or returned.
			var toke = InitializeQueryForHTMLCustomQuery(Session, query, data, postdataFromEform, useOnlyCQKeywords, SoaResponse);

			var hexString = Guid.NewGuid().ToString();

			CacheMap cm = null;
			if (Session.Cache.TryGetItem(CacheKey.QueryList, out cm))
			{
				cm.AddOrUpdate(hexString, toke, (key, value) => toke);
			}
			else
			{
				cm = new CacheMap();
				// The map was just created, so Add cannot meet an existing key.
				cm.Add(hexString, toke);
				Session.Cache.AddItem(CacheKey.QueryList, cm);
			}

			SoaResponse.AddParameter("querytoken", hexString);
			SoaResponse.AddParameter("customQueryName", query.NameLocalized);
			// isfoldertype uses the same two folder types that make the built query a FolderQuery.
			SoaResponse.AddParameter("isfoldertype", ((query.Type == CustomQueryType.HtmlTemplateFolder) ||
				 query.Type == CustomQueryType.FolderTypeList) ? true : false);

		}

		/// <summary>
		/// Looks the query up by ID through the session-and-callback list, then delegates to the
		/// overload that takes the query object.
		/// </summary>
		public static IQueryWithConstraints InitializeQueryForHTMLCustomQuery(Session session, long customQueryId, PostData postData,
			bool postdataFromEform, bool useOnlyCQKeywords, Response response)
		{
			var query = CustomQuery.GetCustomQueries(session, CustomQueryModule.UnityClientUICustomQueryCallbackDelegate).Find(customQueryId);

			return InitializeQueryForHTMLCustomQuery(session, query, postData, postdataFromEform, useOnlyCQKeywords, response);
		}

		public static IQueryWithConstraints InitializeQueryForHTMLCustomQuery(Session session, CustomQuery query, PostData postData,
			bool postdataFromEform, bool useOnlyCQKeywords, Response response)
		{
			Meldanix.Core.HTML.HTMLServices.PostDataInfo info = null;
			try
			{
				// InvalidKeywordValueException propagates to the caller unchanged; other
				// exceptions are not caught here either.
				info = HTMLServices.GetPostDataInfoForHTMLCustomQuery(session, postData, query);
			}
			catch (Meldanix.Common.Core.Keywords.Exceptions.InvalidKeywordValueException)
			{
				throw;
			}

			// The query is refused when post data yields no valid keyword and the query requires
			// one. That applies to an HtmlTemplateFT query in every case, and to a
			// KeywordRequiredBrowse query only when the post data came from an eform.
			if (!info.HasValidKeyword)
			{
				if ((postdataFromEform && query.Type == CustomQueryType.KeywordRequiredBrowse) ||
						query.Type == CustomQueryType.HtmlTemplateFT)
				{
					throw new InvalidOperationException("HTMLCUSTOMQUERY_MUSTHAVEKEYWORDS");
				}
			}

			var bDocumentCQ = query.Type != CustomQueryType.HtmlTemplateFolder && query.Type != CustomQueryType.FolderTypeList ? true : false;
			var createdQuery = createItemQueryObject(bDocumentCQ, session);
			// The query is added by ID here, whereas the standard path adds the CustomQuery
			// object.
			createdQuery.AddCustomQuery(query.ID);

			// Post-data keywords are added by the HTML services. The query's UseOrForDuplicates
			// setting and the caller's useOnlyCQKeywords flag are passed through to them.
			Meldanix.Core.HTML.HTMLServices.AddPostDataKeywordsToQuery(session, postData, createdQuery, query.UseOrForDuplicates, false,
				useOnlyCQKeywords, query);




			// Keywords are read from the post data a second time, only for wildcard checking,
			// apart from what was added to the query above.
			var kwHotNames = HTMLUtil.GetKeywordsFromPostData(session, postData);

			bool wildCardErrsPresentInKeywordSearch = false;
			string wildCardErrorMessage = string.Empty;

			StringBuilder imageIDStringBuilder = new StringBuilder(32);

			if (ShouldQueryBeCheckedForWildCardErrors(session))
			{
				foreach (Meldanix.Common.Core.Keywords.Keyword keyword in kwHotNames)
				{
					var keywordType = keyword.KeywordType;
					// Only the data type is tested here. Unlike
					// ShouldKeywordBeCheckedForWildCardErrors, the information-only flag and the
					// operator are not considered.
					if (keywordType.DataType == Meldanix.Keywords.KeywordDataType.AlphaNumeric ||
						keywordType.DataType == Meldanix.Keywords.KeywordDataType.MixedAlphaNumeric ||
						keywordType.DataType == Meldanix.Keywords.KeywordDataType.OCR ||
						keywordType.DataType == Meldanix.Keywords.KeywordDataType.VariableLengthAlphaNumeric)
					{
						var value = keyword.GetNormalizedString();
						string wildCardQueryRestrictionMessage = string.Empty;
						var wildCardErrFnd = DoesKeywordValueHaveWildCardErrors(session, value, out wildCardQueryRestrictionMessage);
						if (wildCardErrFnd)
						{
							// The flag is set on the first error, and the messages for all
							// keywords keep accumulating in the builder.
							if (wildCardErrsPresentInKeywordSearch == false)
							{
								wildCardErrsPresentInKeywordSearch = true;
							}
							var errMsg = string.Format(Meldanix.Localization.Strings.GetString("STR_RC_WILDCARD_ERRMSG"), value, keywordType.GetLocalizedName());

							imageIDStringBuilder.Append(errMsg).Append(Environment.NewLine).Append(wildCardQueryRestrictionMessage).Append(Environment.NewLine);
						};
					}
				}

				wildCardErrorMessage = imageIDStringBuilder.ToString();
			}


			Element warnPrompt = null;

			if (wildCardErrsPresentInKeywordSearch)
			{
				// The date and keyword flags come from what the post-data parser found valid, not
				// from what was added to the query.
				warnPrompt = SetupPromptIfUnrestrictedQueryOptionsWithAnyWildCardErrors(session, query, info.HasValidDate, info.HasValidKeyword, wildCardErrorMessage);
			}
			else
			{
				warnPrompt = SetupPromptIfUnrestrictedQueryOptions(session, query, info.HasValidDate, info.HasValidKeyword);
			}


			if (warnPrompt != null)
				response.AddParameter("warnPrompt", warnPrompt);

			return createdQuery;
		}

		[ServiceMethod("Execute")]
		[ServiceParameter("querytoken", true, Meldanix.Services.ServiceParameterDirection.In)]
		[ServiceParameter("displaycolumns", true, Meldanix.Services.ServiceParameterDirection.Out)]
		[ServiceParameter("documents", true, Meldanix.Services.ServiceParameterDirection.Out)]
		void Execute()
		{
			// Runs the query cached under the given token and returns the display columns plus at
			// most the first page of documents.
			var queryToken = Convert.ToString(SoaRequest["querytoken"]);

			CacheMap cm = null;
			DocumentQuery query = null;
			if (Session.Cache.TryGetItem(CacheKey.QueryList, out cm))
			{
				// The entry is read as a DocumentQuery; when the map or the token is missing,
				// query stays null.
				cm.TryGetValue(queryToken, out query);
			}

			//add it to history
			query.AddToHistory = true;
			//limiting results to 100:
			using (var results = query.Execute())
			{
				// Only the first 100 documents are taken. results is disposed when the using block
				// ends, after serialization has finished.
				DocumentList documentList = results.MoveNext(100);

				// The column layout and its serializer are derived from the results themselves, so
				// they match the documents returned.
				var displayColumnData = DocumentDisplayColumnsHelper.FromResults(results);

				DisplayItemIndexer displayItemIndexer = null;
				// Without display items no indexer is built, and the null-conditional call passes
				// a null enumerator to the serializer.
				if (results.DisplayItems != null)
				{
					displayItemIndexer = new DisplayItemIndexer(results.DisplayItems);
				}
				SoaResponse.AddParameter("displaycolumns", displayColumnData.DisplayColumns);
				SoaResponse.AddParameter("documents",
					displayColumnData.Serializer.CreateElementList(documentList, displayItemIndexer?.GetEnumerator()));
			}
		}

		/// <summary>
		/// A query's own instructions take priority. Otherwise, for document-type,
		/// document-type-group and folder-type queries, the text is a localized "search for" line
		/// that lists type names separated by ", ". Any other type gets an empty string.
		/// </summary>
		private static string getInstructions(CustomQuery cq)
		{
			string instructions = cq.Instructions;
			// IsNullOrEmpty is an extension method, so calling it on a null value is permitted and
			// yields true.
			if (instructions.IsNullOrEmpty())
			{
				switch (cq.Type)
				{
					case CustomQueryType.DocumentTypes:
						{
							instructions = Meldanix.Localization.Strings.GetString("STR_RC_SEARCHFOR_NOSPACING", String.Join(", ", cq.GetDocumentTypes().Select(dt => dt.NameLocalized).ToArray()));
							break;
						}
					case CustomQueryType.DocumentTypeGroups:
						{
							var documentTypes = new List<DocumentType>();
							foreach (var dtg in cq.GetDocumentTypeGroups())
							{
								// Groups can share document types, so the combined list may hold
								// duplicates at this point.
								documentTypes.AddRange(dtg.GetDocumentTypes());
							}
							instructions =
							   Meldanix.Localization.Strings.GetString("STR_RC_SEARCHFOR_NOSPACING",
													String.Join(", ",
											   documentTypes.OrderBy(dt => dt.ID).Distinct().Select(dt => dt.NameLocalized).ToArray()));

							break;
						}

					case CustomQueryType.FolderTypeList:
						{
							instructions = Meldanix.Localization.Strings.GetString("STR_RC_SEARCHFOR_NOSPACING", String.Join(", ", cq.GetFolderTypes().Select(ft => ft.NameLocalized).ToArray()));
							break;
						}
					default:
						instructions = string.Empty;
						break;
				}
			}

			return instructions;
		}

		/// <summary>
		/// Returns null when the query needs no warning. Otherwise it returns a warnPrompt whose
		/// type is WARN_AND_RUN for Warn levels and WARN_AND_CANCEL for Cancel levels. Example: at
		/// CancelEitherKeywordOrDate with neither a date nor a keyword, the result is
		/// WARN_AND_CANCEL with its message; a user with the Service privilege gets WARN_AND_RUN
		/// with the same message.
		/// </summary>
		internal static Element SetupPromptIfUnrestrictedQueryOptions(Session session, CustomQuery query, bool hasDateBeenAdded, bool hasKeywordBeenAdded)
		{
			DocumentTypeList dtl = new DocumentTypeList();
			var dtExists = false;
			//retrieve the doc type/doc type groups associated to the CQ
			switch (query.Type)
			{
				case CustomQueryType.DocumentTypes:
				case CustomQueryType.HtmlTemplateOne:
					{
						dtl = query.GetDocumentTypes(session);
						break;
					}
				case CustomQueryType.DocumentTypeGroups:
				case CustomQueryType.HtmlTemplateList:
					{
						foreach (var dtg in query.GetDocumentTypeGroups())
						{
							foreach (var dt in dtg.GetDocumentTypes(session))
							{
								dtl.Add(dt);
							}
						}

						break;
					}
				case CustomQueryType.FullText:
				case CustomQueryType.FullTextList:
					{
						dtl = query.GetDocumentTypes(session);
						// A full-text query with no document types sets dtExists, which forces the
						// level to CancelKeywordRequired below and keeps the Service-privilege
						// relaxation from applying.
						if (dtl.Count == 0)
							dtExists = true;
						break;
					}
				default:
					break;
			}

			// Types that no case above handles leave the list empty, and the warning level then
			// comes from that empty list.
			var qwl = dtl.QueryWarningLevel;
			if (qwl == DocumentType.QueryWarningLevel.None &&
			  !dtExists)
				return null;
			else if (qwl == DocumentType.QueryWarningLevel.None && dtExists)
				qwl = DocumentType.QueryWarningLevel.CancelKeywordRequired;

			var warnPrompt = new Element("warnPrompt");

			switch (qwl)
			{
				case DocumentType.QueryWarningLevel.WarnDateRequired:
					if (hasDateBeenAdded)
						return null;
					else
					{
						warnPrompt["type"] = "WARN_AND_RUN";
						warnPrompt["message"] = Meldanix.Localization.Strings.GetString("STR_RC_RUNQUERYWITHWARNINGDATEREQUIRED");
					}
					break;
				case DocumentType.QueryWarningLevel.WarnKeywordRequired:
					if (hasKeywordBeenAdded)
						return null;
					else
					{
						warnPrompt["type"] = "WARN_AND_RUN";
						warnPrompt["message"] = Meldanix.Localization.Strings.GetString("STR_RC_RUNQUERYWITHWARNINGKEYWORDREQUIRED");
					}
					break;
				case DocumentType.QueryWarningLevel.WarnEitherKeywordOrDate:
					if (hasDateBeenAdded || hasKeywordBeenAdded)
						return null;
					else
					{
						warnPrompt["type"] = "WARN_AND_RUN";
						warnPrompt["message"] = Meldanix.Localization.Strings.GetString("STR_RC_RUNQUERYWITHWARNINGEITHERDATEORKEYWORD");
					}
					break;
				case DocumentType.QueryWarningLevel.WarnKeywordAndDateRequired:
					if (hasDateBeenAdded && hasKeywordBeenAdded)
						return null;
					else
					{
						warnPrompt["type"] = "WARN_AND_RUN";
						warnPrompt["message"] = Meldanix.Localization.Strings.GetString("STR_RC_RUNQUERYWITHWARNINGBOTHDATEANDKEYWORD");
					}
					break;

				case DocumentType.QueryWarningLevel.CancelDateRequired:
					if (hasDateBeenAdded)
						return null;
					else
					{
						warnPrompt["type"] = "WARN_AND_CANCEL";
						warnPrompt["message"] = Meldanix.Localization.Strings.GetString("STR_RC_CANCELQUERYWITHWARNINGDATEREQUIRED");
					}
					break;
				case DocumentType.QueryWarningLevel.CancelKeywordRequired:
					if (hasKeywordBeenAdded)
						return null;
					else
					{
						warnPrompt["type"] = "WARN_AND_CANCEL";
						warnPrompt["message"] = Meldanix.Localization.Strings.GetString("STR_RC_CANCELQUERYWITHWARNINGKEYWORDREQUIRED");
					}
					break;
				case DocumentType.QueryWarningLevel.CancelEitherKeywordOrDate:
					if (hasDateBeenAdded || hasKeywordBeenAdded)
						return null;
					else
					{
						warnPrompt["type"] = "WARN_AND_CANCEL";
						warnPrompt["message"] = Meldanix.Localization.Strings.GetString("STR_RC_CANCELQUERYWITHWARNINGEITHERDATEORKEYWORD");
					}
					break;

				case DocumentType.QueryWarningLevel.CancelKeywordAndDateRequired:
					if (hasDateBeenAdded && hasKeywordBeenAdded)
						return null;
					else
					{
						warnPrompt["type"] = "WARN_AND_CANCEL";
						warnPrompt["message"] = Meldanix.Localization.Strings.GetString("STR_RC_CANCELQUERYWITHWARNINGBOTHDATEANDKEYWORD");
					}
					break;
				// An unrecognized level leaves the element without a type or message, and it is
				// still returned.
				default:
					break;
			}

			// Service-privileged users have a cancelling prompt relaxed to one that allows
			// running, except in the full-text case with no document types.
			if (Meldanix.Core.User.AccessPermissions(session, ClientPrivilege.Service) &&
			  dtExists == false &&
			  String.Equals(Convert.ToString(warnPrompt["type"]), "WARN_AND_CANCEL"))
			{
				warnPrompt["type"] = "WARN_AND_RUN";
			}

			return warnPrompt;
		}

		/// <summary>
		/// Never returns null, because a wildcard error always produces a prompt. The final block
		/// overwrites every type set inside the switch: the type ends as WARN_AND_RUN only for
		/// Service-privileged users when dtExists is false, and as WARN_AND_CANCEL otherwise.
		/// </summary>
		internal static Element SetupPromptIfUnrestrictedQueryOptionsWithAnyWildCardErrors(Session session, CustomQuery query, bool hasDateBeenAdded, bool hasKeywordBeenAdded,
			string wildCardErrorMessage)
		{

			DocumentTypeList dtl = new DocumentTypeList();
			var dtExists = false;
			//retrieve the doc type/doc type groups associated to the CQ
			switch (query.Type)
			{
				case CustomQueryType.DocumentTypes:
				case CustomQueryType.HtmlTemplateOne:
					{
						dtl = query.GetDocumentTypes(session);
						break;
					}
				case CustomQueryType.DocumentTypeGroups:
				case CustomQueryType.HtmlTemplateList:
					{
						foreach (var dtg in query.GetDocumentTypeGroups())
						{
							foreach (var dt in dtg.GetDocumentTypes(session))
							{
								dtl.Add(dt);
							}
						}

						break;
					}
				case CustomQueryType.FullText:
				case CustomQueryType.FullTextList:
					{
						dtl = query.GetDocumentTypes(session);
						if (dtl.Count == 0)
							dtExists = true;
						break;
					}
				default:
					break;
			}
			var qwl = dtl.QueryWarningLevel;

			var warnPrompt = new Element("warnPrompt");

			// The base message is the localized "wildcards not permitted" line followed by the
			// collected per-keyword errors.
			var msgText = Meldanix.Localization.Strings.GetString("STR_RC_QUERY_WILDCARDS_NOT_PERMITTED") + Environment.NewLine + wildCardErrorMessage;

			StringBuilder sb = new StringBuilder(32);
			// At level None the base message is appended here; the switch below then falls to its
			// default case and adds nothing.
			if (qwl == DocumentType.QueryWarningLevel.None &&
				  !dtExists)
			{
				sb.Append(msgText);

			}
			else if (qwl == DocumentType.QueryWarningLevel.None && dtExists)
				qwl = DocumentType.QueryWarningLevel.CancelKeywordRequired;
				

			switch (qwl)
			{

				case DocumentType.QueryWarningLevel.WarnDateRequired:
					{
						warnPrompt["type"] = "WARN_AND_CANCEL";
						if (hasDateBeenAdded)
							sb.Append(msgText);
						else
						{
							// For levels that need a date when none was given, a date-warning
							// preface formatted with a line break replaces the base message
							// heading, and the wildcard errors follow it.
							var kwBeginMsgText = string.Format(Meldanix.Localization.Strings.GetString("STR_RC_RUNQRY_WITHDATEREQUIREDWARN"), Environment.NewLine);
							sb.Append(kwBeginMsgText).Append(Environment.NewLine).Append(wildCardErrorMessage);
							
						}
						break;
					}
				case DocumentType.QueryWarningLevel.WarnKeywordRequired:
					warnPrompt["type"] = "WARN_AND_CANCEL";
					sb.Append(msgText);
					break;

				case DocumentType.QueryWarningLevel.WarnEitherKeywordOrDate:
					warnPrompt["type"] = "WARN_AND_CANCEL";
					sb.Append(msgText);
					break;
				case DocumentType.QueryWarningLevel.WarnKeywordAndDateRequired:
					{
						warnPrompt["type"] = "WARN_AND_CANCEL";
						if (hasDateBeenAdded)
							sb.Append(msgText);
						else
						{
							var kwBeginMsgText = string.Format(Meldanix.Localization.Strings.GetString("STR_RC_RUNQRY_WITHDATEREQUIREDWARN"), Environment.NewLine);
							sb.Append(kwBeginMsgText).Append(Environment.NewLine).Append(wildCardErrorMessage).Append(Environment.NewLine);
						}
						break;
					}

				case DocumentType.QueryWarningLevel.CancelDateRequired:
					{
						warnPrompt["type"] = "WARN_AND_CANCEL";
						if (hasDateBeenAdded)
							sb.Append(msgText);
						else
						{
							var kwBeginMsgText = string.Format(Meldanix.Localization.Strings.GetString("STR_RC_RUNQRY_WITHDATEREQUIREDWARN"), Environment.NewLine);
							sb.Append(kwBeginMsgText).Append(Environment.NewLine).Append(wildCardErrorMessage);
						}
						break;
					}
				case DocumentType.QueryWarningLevel.CancelKeywordRequired:
					warnPrompt["type"] = "WARN_AND_CANCEL";
					sb.Append(msgText);
					break;
				case DocumentType.QueryWarningLevel.CancelEitherKeywordOrDate:
					warnPrompt["type"] = "WARN_AND_CANCEL";
					sb.Append(msgText);
					break;

				case DocumentType.QueryWarningLevel.CancelKeywordAndDateRequired:
					warnPrompt["type"] = "WARN_AND_CANCEL";
					if (hasDateBeenAdded)
						sb.Append(msgText);
					else
					{
						var kwBeginMsgText = string.Format(Meldanix.Localization.Strings.GetString("STR_RC_RUNQRY_WITHDATEREQUIREDWARN"), Environment.NewLine);
						sb.Append(kwBeginMsgText).Append(Environment.NewLine).Append(wildCardErrorMessage);
					}
					break;
				default:
					break;

			}

			// Example: at level None with dtExists false, a user without the privilege gets
			// WARN_AND_CANCEL. The message is the base text, a line break, and the localized
			// run-unrestricted line.
			if (Meldanix.Core.User.AccessPermissions(session, ClientPrivilege.Service) &&
			  dtExists == false)
			{
				warnPrompt["type"] = "WARN_AND_RUN";
				sb.Append(Environment.NewLine);
				sb.Append(Meldanix.Localization.Strings.GetString("STR_RC_QUERY_MAY_TAKE_LONG"));
			}
			else
			{
				warnPrompt["type"] = "WARN_AND_CANCEL";
				sb.Append(Environment.NewLine);
				sb.Append(Meldanix.Localization.Strings.GetString("STR_RC_RUN_UNRESTRICTED_QRY"));
			}

			// The message is set only once the whole text has been built.
			warnPrompt["message"] = sb.ToString();

			return warnPrompt;
		}

		[ServiceMethod("GetHistory")]
		[ServiceParameter("history", true, ServiceParameterDirection.Out)]
		void GetHistory()
		{
			// Lists the session's query history. Each entry's id is the string form of the history
			// item's hash code.
			var history = new ElementList("Q");
			foreach (var historyItem in QueryHistory.GetHistory(Session))
			{
				var entry = new Element("Q");
				entry["id"] = historyItem.GetHashCode().ToString();
				entry["name"] = historyItem.Name;
				entry["icon"] = historyItem.IconID;
				entry["isFT"] = historyItem.QueryType == KeyQueryType.FullText;
				entry["isCQ"] = historyItem.IsCQ;
				history.Add(entry);
			}
			SoaResponse.AddParameter("history", history);
		}

		[ServiceMethod("GetHistoryQueryCookie")]
		[ServiceParameter("historyid", true, ServiceParameterDirection.In)]
		[ServiceParameter("cookie", true, ServiceParameterDirection.Out)]
		[ServiceParameter("IsDT", true, ServiceParameterDirection.Out)]
		void GetHistoryQueryCookie()
		{
			// Looks up a history item and caches it under a new GUID cookie, in the same session
			// map used for query tokens. IsDT is false unless the item is a DocumentType query.
			var historyHashcode = Convert.ToString(this.SoaRequest[ "historyid" ] );
			IQueryHistory found = null;

			foreach (var historyItem in QueryHistory.GetHistory(Session))
			{
				// The supplied historyid is compared with each item's Name, ignoring case, and the
				// first match wins.
				if (String.Compare(historyItem.Name, historyHashcode, true) == 0)
				{
					found = historyItem;
					break;
				}
			}

			var cookie = "";
			bool IsDT = true;

			if (found != null)
			{
				cookie = Guid.NewGuid().ToString();
				CacheMap cm = null;
				if (Session.Cache.TryGetItem(CacheKey.QueryList, out cm))
				{
					cm.AddOrUpdate(cookie, found, (key, value) => found );
				}
				else
				{
					cm = new CacheMap();
					cm.Add(cookie, found);
					Session.Cache.AddItem(CacheKey.QueryList, cm);
				}

				if (found.QueryType != KeyQueryType.DocumentType)
				{
					IsDT = false;
				}
			}
			else
			{
				// An unmatched id throws, so a response is never sent with an empty cookie.
				throw new Exception(String.Format("History for hashcode {0} not found.", historyHashcode));
			}

			SoaResponse.AddParameter("cookie", cookie);
			SoaResponse.AddParameter("IsDT", IsDT);
		}

	}
}
