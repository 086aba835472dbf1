using System;
using System.Collections.Specialized;
using System.Linq;

using Meldanix.Common.Core.Canvas;
using Meldanix.Common.Core;
using Meldanix.Common.Core.Keywords;
using Meldanix.Common.Core.Keywords.Exceptions;
using Meldanix.Core;
using Meldanix.Core.Canvas.CustomQueries;
using Meldanix.Core.Data;
using Meldanix.Core.HTML;
using Meldanix.Core.Text;
using Meldanix.Data;
using Meldanix.Keywords;
using Meldanix.Public;
using Meldanix.Public.Generic;
using Meldanix.Types;
using Keyword = Meldanix.Common.Core.Keywords.Keyword;

namespace Meldanix.Core.Canvas.Tiles
{
    /// <summary>
    /// This is the class definition for the additional/alternate of ListTile case "Custom Query Link: Execute".
    /// </summary>
    public class CustomQuerySearchResultsListTile : ListTile
    {
        // Constants
        private const string STANDARD_CUSTOM_QUERY = "standard";
        /// <summary>
        /// The "type" property of the customization element is compared against these two values
        /// exactly, so any other value makes the tile add no items at all.
        /// </summary>
        private const string HTML_CUSTOM_QUERY = "html";

        /// <summary>
        /// Initializes a new instance of the CustomQuerySearchResultsListTile class.
        /// </summary>
        /// <param name="data">The ITile source to create this from.</param>
        public CustomQuerySearchResultsListTile(ITile data)
            : base(data)
        {
        }

        /// <summary>
        /// The name (including namespace) that is used to find this class when loading the XML.
        /// </summary>
        /// <remarks>
        /// This will be called behind the scenes in order to construct the class from the XML. Custom
        /// Tiles need to return their namespace qualified class name here.
        /// </remarks>
        protected override string ClassName
        {
            get
            {
                // This string has to match the class name stored in the tile XML, otherwise the
                // tile cannot be rebuilt from it.
                return "Meldanix.Canvas.Tiles.CustomQuerySearchResultsListTile";
            }
        }

        /// <summary>
        /// Initialization the ListTile with the values from the session.
        /// </summary>
        /// <remarks>
        /// All initialization work can take place in here. If all you need to do is populate the title
        /// and the icon then you do not need to override <see cref="TileBase.RegisterActions"/>.
        /// </remarks>
        /// <param name="session">The Session associated with the current operation.</param>
        internal override void Initialize(Session session)
        {
            base.Initialize(session);
            DefaultColor = TileColor.Blue;

            // Both values are required. The customization string holds the XML for the search
            // criteria, which is read into an Element named "searchCriteria".
            long customQueryID = GetRequiredValue<long>("customqueryid");
            string customQueryString = GetRequiredValue<string>("customization");
            Element element = new Element("searchCriteria");
            element.ReadXml(customQueryString);

            string cqType = element["type"] as string;
            ElementList keywordsList = element["keywords"] as ElementList;
            // Only custom queries that the UI callback lets through are searched, so an ID the
            // user cannot see here is treated as missing.
            CustomQueryList cqList = CustomQuery.GetCustomQueries(session, CustomQueryModule.UnityClientUICustomQueryCallbackDelegate);
            CustomQuery cq = cqList.Find(customQueryID);

            //Make sure we found the custom query
            if (cq == null)
            {
                // The icon and the items are never set when the query is missing; the tile only
                // carries the invalid message.
                this.MarkInvalid("STR_UC_TILE_INVALID_CUSTOM_QUERY");
                return;
            }

            this.TileData.IconId = cq.IconID;

            // Any type other than the two constants leaves the tile valid but empty.
            if (cqType == STANDARD_CUSTOM_QUERY)
            {
                initializeStandardQuery(session, element, cq, keywordsList);
            }
            else if (cqType == HTML_CUSTOM_QUERY)
            {
                initializeHtmlQuery(session, element, cq);
            }
        }

        /// <summary>
        /// Keeps the items in the order returned by the query.
        /// </summary>
        /// <param name="elementList">The items of the tile.</param>
        internal override void SortTiles(ElementList elementList)
        {
        }

        #region Initializations
        /// <summary>
        /// Builds a document or folder query from the saved query, its keywords and an optional
        /// date range. A document query with a text search element lists at most 100 distinct
        /// documents from the external text search. Otherwise it lists the first 100 documents or
        /// every folder.
        /// </summary>
        private void initializeStandardQuery(Session session, Element cqElement, CustomQuery query, ElementList keywords)
        {
            // Every query type other than Folder and FolderSearch is treated as a document query.
            bool bDocumentCQ = query.Type != CustomQueryType.Folder && query.Type != CustomQueryType.FolderSearch;
            IQueryWithConstraints itemQuery = createItemQueryObject(bDocumentCQ, session);
            itemQuery.AddCustomQuery(query);
            addKeywordsToQuery(session, itemQuery, keywords);

            // A date range is applied only when both ends are present; if either one is missing,
            // the range is ignored.
            if (cqElement.ContainsProperty("fromDate") && cqElement.ContainsProperty("toDate"))
            {
                DateTime fromDate = Utility.EpochToDateTime(Convert.ToInt64(cqElement["fromDate"]));
                DateTime toDate = Utility.EpochToDateTime(Convert.ToInt64(cqElement["toDate"]));
                addDatesToQuery(itemQuery, fromDate, toDate);
            }

            // The dynamic reference lets Execute bind to the runtime query type's own method, so
            // the call returns DocumentResults for a document query.
            dynamic queryObject = itemQuery;
            if (bDocumentCQ)
            {
                DocumentQuery documentQuery = queryObject as DocumentQuery;
                Element textSearchElement = cqElement["textSearchElement"] as Element;

                if (textSearchElement != null && documentQuery != null)
                {
                    TextSearchProperties tspProperties = new TextSearchProperties();
                    // Enum.Parse is case-sensitive here and throws on an unknown search type,
                    // which stops the whole tile from initializing.
                    tspProperties.SearchType = (SearchType) Enum.Parse(typeof (SearchType), textSearchElement["searchType"].ToString());
                    tspProperties.SearchString = textSearchElement["searchString"].ToString();
                    tspProperties.CaseSensitive = Convert.ToBoolean(textSearchElement["matchCase"]);
                    tspProperties.WildcardSearch = Convert.ToBoolean(textSearchElement["useWildCards"]);
                    tspProperties.UseColumnSearch = Convert.ToBoolean(textSearchElement["columnSearch"]);
                    tspProperties.ColumnStart = Convert.ToInt64(textSearchElement["columnFrom"]);
                    tspProperties.ColumnEnd = Convert.ToInt64(textSearchElement["columnTo"]);

                    var externalTextQuery = new Core.Text.ExternalTextQuery(session, tspProperties, documentQuery);
                    Element currentItem = null;
                    long count = 0;
                    using (Core.Text.ExternalTextQueryResults queryResults = externalTextQuery.Execute())
                    {
                        foreach (ExternalTextQueryItem item in queryResults)
                        {
                            // One document can produce several hits in a row, so an item is added
                            // only when the document ID changes from the previous hit.
                            if (IsHitOnNextDocument(item, currentItem))
                            {
                                // The post-increment tests the count before adding. Counts 0 to 99
                                // add 100 documents, and the 101st distinct document breaks out of
                                // the loop.
                                if(count++ == 100)
                                    break;
                                NameValueCollection valueMap = new NameValueCollection();
                                valueMap["Name"] = item.Document.NameLocalized;
                                valueMap["ItemId"] = item.Document.ID.ToString();
                                valueMap["ItemType"] = "Document";
                                this.AddItem("Meldanix.Canvas.Tiles.CustomQuerySearchResultsListTileLinkItem", valueMap);
                                currentItem = CreateDocumentElement(item);
                            }
                        }
                    }
                    // Returning here skips the plain document search, so a text search replaces
                    // the keyword results rather than adding to them.
                    return;
                }

                using (DocumentResults results = queryObject.Execute())
                {
                    foreach (Document doc in results.MoveNext(100))
                    {
                        NameValueCollection valueMap = new NameValueCollection();
                        valueMap["Name"] = doc.NameLocalized;
                        valueMap["ItemId"] = doc.ID.ToString();
                        valueMap["ItemType"] = "Document";
                        this.AddItem("Meldanix.Canvas.Tiles.CustomQuerySearchResultsListTileLinkItem", valueMap);
                    }
                }
            }

            // For a document query this cast yields null, so the folder branch runs only for
            // folder queries. Folder results are not capped at 100 here.
            FolderQuery folderQuery = queryObject as FolderQuery;
            if (folderQuery != null)
            {
                using (FolderResults results = folderQuery.Execute())
                {
                    foreach (Folder folder in results)
                    {
                        NameValueCollection valueMap = new NameValueCollection();
                        valueMap["Name"] = folder.NameLocalized;
                        valueMap["ItemId"] = folder.ID.ToString();
                        valueMap["ItemType"] = "Folder";
                        this.AddItem("Meldanix.Canvas.Tiles.CustomQuerySearchResultsListTileLinkItem", valueMap);
                    }
                }
            }
        }

        /// <summary>
        /// Runs an HTML custom query using the posted form values stored in the customization. It
        /// lists at most 100 documents or 100 folders.
        /// </summary>
        private void initializeHtmlQuery(Session session, Element cqElement, CustomQuery query)
        {
            PostData postData = PostData.FromElementList(cqElement["postdata"] as ElementList);
            
            //Default false keeps the CQ's original behavior assuming a missing element
            bool postdataFromEForm = false;
            //Deafult false as we don't want to drastically change the query search results
            bool useOnlyCQKeywords = false;
            // Each flag keeps its false default unless the customization contains the property.
            if (cqElement.ContainsProperty("postdataFromEform"))
            {
                postdataFromEForm = Convert.ToBoolean(cqElement["postdataFromEform"]);
            }

            if (cqElement.ContainsProperty("useOnlyCQKeywords"))
            {
                useOnlyCQKeywords = Convert.ToBoolean(cqElement["useOnlyCQKeywords"]);
            }

            // Time to finally perform the search
            IQueryWithConstraints query2 = initializeQueryForHTMLCustomQuery(session, query, postData, postdataFromEForm, useOnlyCQKeywords);
            dynamic queryObject = query2;
            DocumentQuery documentQuery = queryObject as DocumentQuery;
            FolderQuery folderQuery = queryObject as FolderQuery;

            // Add documents
            if (documentQuery != null)
            {
                using (DocumentResults results = documentQuery.Execute())
                {
                    foreach (Document doc in results.MoveNext(100))
                    {
                        NameValueCollection valueMap = new NameValueCollection();
                        valueMap["Name"] = doc.NameLocalized;
                        valueMap["ItemId"] = doc.ID.ToString();
                        valueMap["ItemType"] = "Document";
                        this.AddItem("Meldanix.Canvas.Tiles.CustomQuerySearchResultsListTileLinkItem", valueMap);
                    }
                }
            }
            else if (folderQuery != null)
            {
                using (FolderResults results = folderQuery.Execute())
                {
                    foreach (Folder folder in results.MoveNext<FolderList>(100))
                    {
                        NameValueCollection valueMap = new NameValueCollection();
                        valueMap["Name"] = folder.NameLocalized;
                        valueMap["ItemId"] = folder.ID.ToString();
                        valueMap["ItemType"] = "Folder";
                        this.AddItem("Meldanix.Canvas.Tiles.CustomQuerySearchResultsListTileLinkItem", valueMap);
                    }
                }
            }
        }
        #endregion

        #region Helpers
        /// <summary>
        /// Folder and FolderSearch queries become FolderQuery objects, and every other type becomes
        /// a DocumentQuery.
        /// </summary>
        private static IQueryWithConstraints createItemQueryObject(bool bDocumentCQ, Session session)
        {
            return bDocumentCQ ? new DocumentQuery(session) : (IQueryWithConstraints)new FolderQuery(session);
        }

        /// <summary>
        /// Adds one keyword constraint per element that has a non-empty value. Elements with an
        /// empty value are skipped, and the method returns whether any keyword was added.
        /// </summary>
        private bool addKeywordsToQuery(Session session, IQueryWithConstraints query, ElementList keywords)
        {
            // Specifically store if any keywords were added
            bool bSomeKeywordsAdded = false;

            if (keywords != null)
            {
                // Iterate through all of our keywords
                foreach (Element keywordElement in keywords)
                {
                    // Specifically store if the keyword was added in this iteration
                    bool keywordAdded = false;

                    // Find the keyword type
                    KeywordType keywordType = KeywordType.GetKeywordTypes(
                        session.DataSourceName).Find(Convert.ToInt64(keywordElement["id"]));

                    string keywordValue = Convert.ToString(keywordElement["value"]);

                    if (string.IsNullOrEmpty(keywordValue) == false)
                    {
                        Keyword keyword = KeywordType.CreateKeyword(session, keywordType);
                        keyword.SetNormalizedString(keywordValue);

                        string keywordOperatorString = Convert.ToString(keywordElement["operator"]);
                        KeywordOperator keywordOperator =
                            (KeywordOperator)Enum.Parse(typeof(KeywordOperator), keywordOperatorString, true);

                        // Verified in the client as storing the connector of the previous keyword, but it's actually
                        // this keyword's connector.
                        string keywordConnectorString = Convert.ToString(keywordElement["connector"]);
                        KeywordRelation keywordConnector = 
                            (KeywordRelation)Enum.Parse(typeof(KeywordRelation), keywordConnectorString, true);

                        query.AddKeyword(keyword, keywordOperator, keywordConnector);
                        keywordAdded = true;
                    }

                    bSomeKeywordsAdded = bSomeKeywordsAdded || keywordAdded;
                }
            }

            return bSomeKeywordsAdded;
        }

        private bool addDatesToQuery(IQueryWithConstraints query, DateTime fromDate, DateTime toDate)
        {
            // Specifically store if any dates were added
            bool bSomeDatesAdded = false;
            // MinValue to MaxValue counts as no date limit, so that range is not added. If either
            // end differs from these bounds, both dates are applied.
            if (fromDate != System.DateTime.MinValue || toDate != System.DateTime.MaxValue)
            {
                query.AddDateRange(fromDate, toDate);
                bSomeDatesAdded = true;
            }

            return bSomeDatesAdded;
        }

        private IQueryWithConstraints initializeQueryForHTMLCustomQuery(Session session,
            CustomQuery query, PostData postData, bool postdataFromEform, bool useOnlyCQKeywords)
        {
            HTMLServices.PostDataInfo postDataInfo = null;
            try
            {
                // InvalidKeywordValueException is rethrown unchanged so that the caller sees it.
                postDataInfo = HTMLServices.GetPostDataInfoForHTMLCustomQuery(session, postData, query);
            }
            catch (InvalidKeywordValueException)
            {
                throw;
            }

            // Internal presentation checks first, before proceeding with anything
            // Check to make sure that a keyword was added that can be used in the search
            if (!postDataInfo.HasValidKeyword)
            {
                // && binds more tightly than ||. A FolderKeywordSearch therefore always throws
                // without a valid keyword, while a KeywordSearch throws only when the post data
                // came from an eForm.
                if (postdataFromEform && query.Type == CustomQueryType.KeywordSearch || query.Type == CustomQueryType.FolderKeywordSearch)
                {
                    // We are returning an unloadable web page, regardless of what the user might see
                    throw new System.InvalidOperationException("HTMLCUSTOMQUERY_MUSTHAVEKEYWORDS");
                }
            }

            bool bDocumentCQ = query.Type != CustomQueryType.Folder && query.Type != CustomQueryType.FolderSearch;
            IQueryWithConstraints itemQuery = createItemQueryObject(bDocumentCQ, session);
            // Be SURE to add the custom query using the ID, otherwise hits on keyword values will not be scored correctly.
            itemQuery.AddCustomQuery(query.ID);

            // Add the post data keywords to the search query
            HTMLServices.AddPostDataKeywordsToQuery(session, postData, itemQuery, query.UseOrForDuplicates, false, useOnlyCQKeywords, query);

            // The keywords added from the post data go onto the new item query, so the caller only
            // needs to execute it.
            return itemQuery;
        }
        #endregion

        #region External Text Search
        /// <summary>
        /// A null previous element means this is the first hit, so it always counts as a new
        /// document.
        /// </summary>
        private bool IsHitOnNextDocument(ExternalTextQueryItem item, Element document)
        {
            return IsDocumentNull(document) || IsItemANewDocument(item, document);
        }

        private bool IsDocumentNull(Element document)
        {
            return document == null;
        }

        private bool IsItemANewDocument(ExternalTextQueryItem item, Element document)
        {
            return item.Document.ID != Convert.ToInt64(document["ID"]);
        }

        /// <summary>
        /// Only the document ID is kept, since that is all the comparison with the next hit reads.
        /// </summary>
        private Element CreateDocumentElement(ExternalTextQueryItem item)
        {
            var document = new Element("document");
            document["ID"] = item.Document.ID;
            return document;
        }
        #endregion
    }
}
