/*
 * Publishes a saved custom query as a web-service operation. It describes the request and response
 * messages as XML schemas and runs the query against an incoming request. The constructor loads
 * the custom query by the operation's object ID. The schema builders and the executor all read
 * that one query object, so the keyword and date elements offered in the request schema are the
 * ones the executor looks for. Execution parses the request, builds a keyword list and a start/end
 * date range, checks that required keywords were supplied, fetches the results and writes them in
 * the element order the response schema declares. Only the two ExecuteCustomQuery action types are
 * handled; any other action type throws.
 */
using Meldanix.Common.Core.Integrations.Exceptions;
using Meldanix.Core;
using Meldanix.Data.Legacy;
using Meldanix.Integrations.EISWorkflowMessaging;
using Meldanix.Integrations.Server;
using Meldanix.Types;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Text;
using System.Xml;
using System.Xml.Schema;
using KeywordList = Meldanix.Common.Core.Keywords.KeywordList;
using KeywordType = Meldanix.Common.Core.Keywords.KeywordType;

namespace Meldanix.Integrations.WebServicesPublishing.Core
{
    /// <summary>
    /// CustomQueryHandlerBase class extends attributes from CategoryHandlerBase class.
    /// CustomQuery object is initialized from category handler attributes. This object is
    /// used to render response xml.
    /// 
    /// Provides methods to generate request and response schemas.
    /// </summary>
    internal class CustomQueryHandlerBase : CategoryHandlerBase
    {
        /// <summary>
        /// Constants
        /// </summary>
        public const string CustomQueryData = "CustomQueryData";
        /// <summary>
        /// These names are shared by the schema builders and the response writer, but the XPath
        /// queries in executeCustomQuery spell DocumentDates, Date, FromDate and ToDate as literal
        /// text. Renaming a constant here changes the schema without changing what execution looks
        /// for.
        /// </summary>
        public const string DateRange = "DocumentDates";
        public const string FromDate = "FromDate";
        public const string ToDate = "ToDate";
        public const string Date = "Date";
        public const string DocumentResults = "DocumentResults";
        public const string DisplayColumns = "DisplayColumns";

        /// <summary>
        /// CustomQuery object associated with the given operation
        /// </summary>
        private CustomQuery _customQuery;

        /// <summary>
        /// CustomQueryHandlerBase constructor.
        /// </summary>
        /// <param name="session"></param>
        /// <param name="operation"></param>
        /// <param name="projectNamespace"></param>
        public CustomQueryHandlerBase(Session session, EISGatewayOperation operation, string projectNamespace)
            : base(session, operation, projectNamespace)
        {
            // CustomQuery conforming to the current operation
            _customQuery = CustomQuery.FromID(_session, CurrentOperation.ObjectID);
        }

        /// <summary>
        /// Build the Custom Query request schema for ExecuteCustomQueryXXXX operation
        /// </summary>
        /// <returns>the request schema for ExecuteCustomQueryXXXX operation</returns>
        public override XmlSchema GetRequestSchema()
        {
            // Both supported action types share one request shape. The action type matters here
            // only for rejecting operations outside this category.
            EISActionType actionType = CurrentOperation.ActionType;

            XmlSchema requestSchema = new XmlSchema();
            // setup schema namespace
            requestSchema.TargetNamespace = ProjectNamespace;
            // With qualified form, every local element in a request must carry ProjectNamespace.
            // executeCustomQuery depends on this when it resolves its ns0-prefixed XPath queries.
            requestSchema.ElementFormDefault = XmlSchemaForm.Qualified;

            XmlSchemaElement requestElement = new XmlSchemaElement();

            // setup operation canonical name for request schema element
            requestElement.Name = CurrentOperation.CanonicalName;

            XmlSchemaComplexType requestType = new XmlSchemaComplexType();
            XmlSchemaSequence requestSequence = null;

            // generate sequence depending on operation type
            if (actionType == EISActionType.ExecuteCustomQueryDocuments || actionType == EISActionType.ExecuteCustomQueryDocumentsAndDisplayColumns)
            {
                // The request shape is CanonicalName > CustomQueryData > Keywords, followed by an
                // optional DocumentDates element.
                requestSequence = generateSequenceForCustomQuery();
            }
            else
            {
                // This throws before anything is added to the schema, so a caller never receives a
                // partial schema.
                throw new Exception(String.Format("Operation {0} not supported in CustomQuery category.", actionType));
            }
            requestType.Particle = requestSequence;
            requestElement.SchemaType = requestType;
            requestSchema.Items.Add(requestElement);
            return requestSchema;
        }

        /// <summary>
        /// Build the Custom Query response schema for ExecuteCustomQueryXXXX operation 
        /// </summary>
        /// <returns>the response schema for ExecuteCustomQueryXXXX operation </returns>
        public override XmlSchema GetResponseSchema()
        {
            // The action type decides whether each Document entry in the response also declares a
            // DisplayColumns block.
            EISActionType actionType = CurrentOperation.ActionType;

            XmlSchema responseSchema = new XmlSchema();
            // setup schema namespace
            responseSchema.TargetNamespace = ProjectNamespace;
            responseSchema.ElementFormDefault = XmlSchemaForm.Qualified;

            XmlSchemaElement responseElement = new XmlSchemaElement();

            // setup operation canonical name for response schema element
            responseElement.Name = CurrentOperation.CanonicalName + "Response";

            XmlSchemaComplexType responseType = new XmlSchemaComplexType();
            XmlSchemaSequence responseSequence = null;

            // depending on operation type, generate sequence
            if (actionType == EISActionType.ExecuteCustomQueryDocuments)
            {
                responseSequence = generateResponseSequenceForCustomQuery();
            }
            else if (actionType == EISActionType.ExecuteCustomQueryDocumentsAndDisplayColumns)
            {
                // Passing true adds the DisplayColumns block. The same flag is passed to
                // executeCustomQuery so the output matches this schema.
                responseSequence = generateResponseSequenceForCustomQuery(true);
            }
            else
            {
                throw new Exception(String.Format("Operation {0} not supported in CustomQuery category.", actionType));
            }
            responseType.Particle = responseSequence;
            responseElement.SchemaType = responseType;
            responseSchema.Items.Add(responseElement);
            return responseSchema;
        }

        /// <summary>
        /// Generates XmlSchemaSequence for Custom Query Request schema
        /// Child element CustomQueryData is added to the sequence.
        /// </summary>
        /// <returns>XmlSchemaSequence</returns>
        private XmlSchemaSequence generateSequenceForCustomQuery()
        {
            // Builds the nested CustomQueryData element. Inside it is a Keywords element with one
            // string child per published keyword, then DocumentDates when the query has a date
            // option.
            XmlSchemaSequence retSeq = new XmlSchemaSequence();
            XmlSchemaElement customQueryData = new XmlSchemaElement();
            customQueryData.Name = CustomQueryData;
            XmlSchemaComplexType customQueryDataType = new XmlSchemaComplexType();
            XmlSchemaSequence customQueryDataSeq = new XmlSchemaSequence();

            // if keyword is mapped and exists within custom query, add it to schema
            XmlSchemaElement keywordParent = new XmlSchemaElement();
            keywordParent.Name = CategoryHandlerBase.Keywords;
            XmlSchemaComplexType keywordParentType = new XmlSchemaComplexType();
            XmlSchemaSequence keywordParentSeq = new XmlSchemaSequence();
            // Only top-level keyword items, those with ParentObjectID 0, are considered. An item
            // is published only if the custom query also uses that keyword type, so a keyword
            // mapped on the operation but absent from the query produces no element. If nothing
            // matches, Keywords is still emitted as an empty sequence. This matters because
            // executeCustomQuery rejects any request without a Keywords element.
            foreach (var keywordOpItem in CurrentOperation.GetOpItems(_session).Filter(opitem => { return opitem.ObjectType == EISFieldType.Keyword && opitem.ParentObjectID == 0; }))
            {
                if (_customQuery.GetKeywordTypes().Find(keywordOpItem.ObjectID) != null)
                {
                    // Keyword values are declared as plain strings. The executor converts them
                    // later through SetNormalizedString on a keyword of the mapped type.
                    keywordParentSeq.Items.Add(new XmlSchemaElement { Name = keywordOpItem.CanonicalName, SchemaTypeName = new XmlQualifiedName(StringType, XmlNamespace) });
                }
            }
            keywordParentType.Particle = keywordParentSeq;

            keywordParent.SchemaType = keywordParentType;
            customQueryDataSeq.Items.Add(keywordParent);

            // add date filter options for the custom query
            if (_customQuery.DateOptions != CustomQuery.CQDateConstant.NONE)
            {
                // With NONE, DocumentDates is left out entirely. The executor then searches the
                // full MinValue to MaxValue range.
                addDateOptions(customQueryDataSeq);
            }
            customQueryDataType.Particle = customQueryDataSeq;
            customQueryData.SchemaType = customQueryDataType;
            retSeq.Items.Add(customQueryData);
            return retSeq;
        }

        /// <summary>
        /// Adds custom query date options in the specified schema
        /// </summary>
        /// <param name="docDataSequence"></param>
        private void addDateOptions(XmlSchemaSequence docDataSequence)
        {
            // BETWEEN yields FromDate and ToDate, and ON yields a single Date. Any other option
            // that is not NONE produces an empty DocumentDates element.
            XmlSchemaElement dateOptions = new XmlSchemaElement();
            dateOptions.Name = DateRange;
            XmlSchemaComplexType dateRangeType = new XmlSchemaComplexType();
            XmlSchemaSequence dateRangeSeq = new XmlSchemaSequence();
            // Date search component type
            if (_customQuery.DateOptions == CustomQuery.CQDateConstant.BETWEEN)
            {
                // Dates are declared as strings rather than a schema date type. executeCustomQuery
                // parses them with DateTimeConverter, so their format is checked only at execution
                // time.
                dateRangeSeq.Items.Add(new XmlSchemaElement { Name = FromDate, SchemaTypeName = new XmlQualifiedName(StringType, XmlNamespace) });
                dateRangeSeq.Items.Add(new XmlSchemaElement { Name = ToDate, SchemaTypeName = new XmlQualifiedName(StringType, XmlNamespace) });
            }
            else if (_customQuery.DateOptions == CustomQuery.CQDateConstant.ON)
            {
                dateRangeSeq.Items.Add(new XmlSchemaElement { Name = Date, SchemaTypeName = new XmlQualifiedName(StringType, XmlNamespace) });
            }
            dateRangeType.Particle = dateRangeSeq;
            dateOptions.SchemaType = dateRangeType;
            docDataSequence.Items.Add(dateOptions);
        }

        /// <summary>
        /// Generates XmlSchemaSequence for Document data.
        /// </summary>
        /// <returns></returns>
        private XmlSchemaSequence generateResponseSequenceForCustomQuery(bool includeDisplayColumns = false)
        {
            // Builds CanonicalName plus "Result" > DocumentResults > Document (repeating) > fixed
            // fields, plus an optional DisplayColumns block. The wrapper names match the elements
            // that executeCustomQuery and writeResponse write.
            XmlSchemaSequence retSeq = new XmlSchemaSequence();
            XmlSchemaElement customQueryResult = new XmlSchemaElement();
            customQueryResult.Name = CurrentOperation.CanonicalName + "Result";
            XmlSchemaComplexType customQueryResultType = new XmlSchemaComplexType();
            XmlSchemaSequence customQueryResultSeq = new XmlSchemaSequence();

            XmlSchemaElement documentResults = new XmlSchemaElement();
            documentResults.Name = DocumentResults;
            XmlSchemaComplexType documentResultsType = new XmlSchemaComplexType();
            XmlSchemaSequence documentResultsSeq = new XmlSchemaSequence();

            documentResultsType.Particle = documentResultsSeq;
            documentResults.SchemaType = documentResultsType;
            // writeResponse always writes DocumentResults, so an empty result set still produces
            // an empty DocumentResults element.
            documentResults.MinOccurs = 0;

            XmlSchemaElement document = EISServiceUtil.CreateUnboundedNode(Document);
            XmlSchemaComplexType documentType = new XmlSchemaComplexType();
            XmlSchemaSequence documentSeq = new XmlSchemaSequence();
            // An XML Schema sequence fixes element order. These eight fields must stay in the same
            // order as the CreateXmlNode calls in writeResponse.
            documentSeq.Items.Add(new XmlSchemaElement { Name = DocumentHandle, SchemaTypeName = new XmlQualifiedName(StringType, XmlNamespace) });
            documentSeq.Items.Add(new XmlSchemaElement { Name = DocTypeNumber, SchemaTypeName = new XmlQualifiedName(StringType, XmlNamespace) });
            documentSeq.Items.Add(new XmlSchemaElement { Name = DocTypeName, SchemaTypeName = new XmlQualifiedName(StringType, XmlNamespace) });
            documentSeq.Items.Add(new XmlSchemaElement { Name = Name, SchemaTypeName = new XmlQualifiedName(StringType, XmlNamespace) });
            documentSeq.Items.Add(new XmlSchemaElement { Name = DateStored, SchemaTypeName = new XmlQualifiedName(StringType, XmlNamespace) });
            documentSeq.Items.Add(new XmlSchemaElement { Name = DocumentDate, SchemaTypeName = new XmlQualifiedName(StringType, XmlNamespace) });
            documentSeq.Items.Add(new XmlSchemaElement { Name = CategoryHandlerBase.DocumentStatus, SchemaTypeName = new XmlQualifiedName(StringType, XmlNamespace) });
            documentSeq.Items.Add(new XmlSchemaElement { Name = CreatedByUser, SchemaTypeName = new XmlQualifiedName(StringType, XmlNamespace) });

            if (includeDisplayColumns)
            {
                XmlSchemaElement displayColumns = new XmlSchemaElement { Name = DisplayColumns };
                XmlSchemaComplexType displayColumnsCT = new XmlSchemaComplexType();
                XmlSchemaSequence displayColumnsSeq = new XmlSchemaSequence();

                // A document data-field item is declared only if one of the query's display tokens
                // has a Value equal to its ObjectName. writeResponse matches each runtime column
                // Heading against that same ObjectName, so both sides key on it.
                foreach (EISGatewayOpItem opItem in CurrentOperation.OpItems.Where(opItem => { return opItem.ObjectType == EISFieldType.DocumentDataField; }))
                {
                    // Find the display columns marked for inclusion in the response
                    if (_customQuery.GetDisplayTokens(_session).Find(dc => { return dc.Value == opItem.ObjectName; }) != null)
                    {
                        displayColumnsSeq.Items.Add(new XmlSchemaElement { Name = opItem.CanonicalName, SchemaTypeName = new XmlQualifiedName(StringType, XmlNamespace) });
                    }
                }

                displayColumnsCT.Particle = displayColumnsSeq;
                displayColumns.SchemaType = displayColumnsCT;
                // DisplayColumns is placed after CreatedByUser, which is the same position
                // writeResponse writes it in.
                documentSeq.Items.Add(displayColumns);
            }

            documentType.Particle = documentSeq;
            document.SchemaType = documentType;
            documentResultsSeq.Items.Add(document);

            customQueryResultSeq.Items.Add(documentResults);

            customQueryResultType.Particle = customQueryResultSeq;
            customQueryResult.SchemaType = customQueryResultType;
            retSeq.Items.Add(customQueryResult);
            return retSeq;
        }

        /// <summary>
        /// Execute the custom query and returns the specified documents in given response format.
        /// </summary>
        /// <param name="inputMessage"></param>
        /// <returns>response xml string</returns>
        /// <exception cref="Exception"></exception>
        public override string ExecuteOperation(string inputMessage)
        {
            string retString = string.Empty;
            // When there is no current operation, nothing runs and an empty string is returned
            // instead of an error.
            if (CurrentOperation != null)
            {
                EISActionType actionType = CurrentOperation.ActionType;
                if (actionType == EISActionType.ExecuteCustomQueryDocuments)
                {
                    retString = executeCustomQuery(inputMessage);
                }
                else if (actionType == EISActionType.ExecuteCustomQueryDocumentsAndDisplayColumns)
                {
                    // The flag makes each Document in the output carry a DisplayColumns block,
                    // matching the schema that GetResponseSchema builds for this action type.
                    retString = executeCustomQuery(inputMessage, true);
                }
                else
                {
                    throw new Exception(String.Format("Operation {0} not supported in CustomQuery category.", actionType));
                }
            }
            return retString;
        }

        /// <summary>
        /// Executes custom query operation and reads document info from custom query.
        /// </summary>
        /// <param name="inputXml"></param>
        /// <returns>xml responsestring</returns>
        private string executeCustomQuery(string inputXml, bool includeDisplayColumns = false)
        {
            XmlDocument customQueryExecuteRequest = new XmlDocument();
            SecureXmlDocument.SecureLoadXml(customQueryExecuteRequest, inputXml);
            XmlNamespaceManager nsmgr = new XmlNamespaceManager(customQueryExecuteRequest.NameTable);
            // The ns0 prefix is bound to ProjectNamespace, so the queries below match only
            // elements in the project's namespace. A request in another namespace finds no
            // Keywords node and is rejected as a bad request.
            nsmgr.AddNamespace("ns0", ProjectNamespace);

            // Get keyword dictionary from request message
            KeywordList kwList = new KeywordList();
            // The leading "//" finds the operation element at any depth. The path hardcodes
            // CustomQueryData and Keywords as literal text, so it must be kept in step with the
            // constants the request schema uses.
            XmlNode kwNodeList = customQueryExecuteRequest.SelectSingleNode("//ns0:" + CurrentOperation.CanonicalName + "/ns0:CustomQueryData/ns0:Keywords", nsmgr);
            if (kwNodeList != null)
            {
                foreach (XmlNode keywordNode in kwNodeList.ChildNodes)
                {
                    // Empty elements, and elements holding BlankDateFormat, count as not supplied.
                    // They are skipped without being marked available, so a required keyword sent
                    // blank still fails validateParameters.
                    if (!string.IsNullOrEmpty(keywordNode.InnerText) && keywordNode.InnerText != BlankDateFormat)
                    {
                        // update missing dictionary
                        var opItem = CurrentOperation.OpItems.Find(it => it.CanonicalName == keywordNode.LocalName);
                        // Elements whose local name matches no op item's CanonicalName are ignored
                        // without error. The lookup does not filter on ObjectType, so it takes the
                        // first op item with that canonical name.
                        if (opItem != null)
                        {
                            // Marking the keyword as supplied is what lets validateParameters pass
                            // later. It must happen before that call.
                            markOpItemAsAvailable(keywordNode.LocalName, EISFieldType.Keyword);
                            // A keyword is created from the op item's keyword type ID and loaded
                            // from the raw element text. Several keywords can be collected into
                            // one list.
                            Meldanix.Common.Core.Keywords.Keyword kw = KeywordType.FromID(_session.DataSourceName, opItem.ObjectID).CreateKeyword(_session);
                            kw.SetNormalizedString(keywordNode.InnerText);
                            kwList.Add(kw);
                        }
                    }
                }
            }
            else
            {
                // A request without the Keywords path is rejected even when the query has no
                // keywords. For that case the request schema still declares an empty Keywords
                // element.
                throw new BadRequestException("CustomQuery execute request is not well formed.");
            }

            // parse dates
            TypeConverter converter = new DateTimeConverter();
            // The defaults cover all time. A query with no date option, or a date element left
            // blank, is therefore not limited by date. For example, BETWEEN with only FromDate
            // supplied searches from that date up to DateTime.MaxValue.
            System.DateTime? startDate = System.DateTime.MinValue;
            System.DateTime? endDate = System.DateTime.MaxValue;

            if (_customQuery.DateOptions == CustomQuery.CQDateConstant.ON)
            {
                XmlNode dateNode = customQueryExecuteRequest.SelectSingleNode("//ns0:" + CurrentOperation.CanonicalName + "/ns0:CustomQueryData/ns0:DocumentDates/ns0:Date", nsmgr);
                if (dateNode != null && !string.IsNullOrEmpty(dateNode.InnerText) && dateNode.InnerText != BlankDateFormat)
                {
                    // ON collapses the range to a single point: both ends hold the same parsed
                    // value.
                    startDate = endDate = (System.DateTime?)converter.ConvertFromString(dateNode.InnerText);
                }
            }
            else if (_customQuery.DateOptions == CustomQuery.CQDateConstant.BETWEEN)
            {
                XmlNode fromDateNode = customQueryExecuteRequest.SelectSingleNode("//ns0:" + CurrentOperation.CanonicalName + "/ns0:CustomQueryData/ns0:DocumentDates/ns0:FromDate", nsmgr);
                XmlNode toDateNode = customQueryExecuteRequest.SelectSingleNode("//ns0:" + CurrentOperation.CanonicalName + "/ns0:CustomQueryData/ns0:DocumentDates/ns0:ToDate", nsmgr);

                if (fromDateNode != null && !string.IsNullOrEmpty(fromDateNode.InnerText) && fromDateNode.InnerText != BlankDateFormat)
                {
                    // ConvertFromString parses with the current culture. A string it cannot parse
                    // throws, rather than adding a validation message.
                    startDate = (System.DateTime?)converter.ConvertFromString(fromDateNode.InnerText);
                }

                if (toDateNode != null && !string.IsNullOrEmpty(toDateNode.InnerText) && toDateNode.InnerText != BlankDateFormat)
                {
                    endDate = (System.DateTime?)converter.ConvertFromString(toDateNode.InnerText);
                }

                // Equal ends are allowed; only a FromDate later than ToDate is rejected. The check
                // applies only to BETWEEN, since ON always sets both ends to the same value.
                if (startDate.HasValue && endDate.HasValue)
                {
                    if (startDate > endDate)
                    {
                        throw new MissingRequiredValueException("The specified date range is invalid.");
                    }
                }
            }

            // Required-keyword validation runs after date parsing. A bad date is therefore
            // reported before a missing keyword is.
            validateParameters();
            StringBuilder responseMessage = new StringBuilder();

            // Both ends hold values here, either parsed dates or the MinValue/MaxValue defaults,
            // so .Value is read directly. The results object is disposed when this block exits,
            // after the whole response has been written.
            using (DocumentResults results = WSPCustomQueryUtility.GetCustomQueryResults(_session, _customQuery, startDate.Value, endDate.Value, kwList))
            {
                // The returned string starts directly with the Response element and has no XML
                // declaration in front of it.
                using (XmlWriter xmlWriter = XmlWriter.Create(responseMessage, new XmlWriterSettings { OmitXmlDeclaration = true }))
                {
                    // The Response and Result wrappers carry ProjectNamespace and mirror the
                    // element names declared by GetResponseSchema and
                    // generateResponseSequenceForCustomQuery.
                    xmlWriter.WriteStartElement(CurrentOperation.CanonicalName + "Response", ProjectNamespace);
                    xmlWriter.WriteStartElement(CurrentOperation.CanonicalName + "Result", ProjectNamespace);
                    writeResponse(xmlWriter, results, includeDisplayColumns);
                    xmlWriter.WriteEndElement();
                    xmlWriter.WriteEndElement();
                }
            }
            return responseMessage.ToString();
        }

        /// <summary>
        /// Writes all the results as response XML
        /// </summary>
        /// <param name="cqResults"></param>
        /// <param name="xmlWriter"></param>
        private void writeResponse(XmlWriter xmlWriter, DocumentResults cqResults, bool includeDisplayColumns)
        {
            // DocumentResults, Document and DisplayColumns are written with no explicit namespace.
            // They take the default namespace that the enclosing Result element put in scope.
            xmlWriter.WriteStartElement(DocumentResults);
            foreach (Meldanix.Core.Document doc in cqResults)
            {
                xmlWriter.WriteStartElement(Document);
                // Each value becomes text through Convert.ToString. The two date fields come out
                // in the current culture's default date and time format.
                string handle = Convert.ToString(doc.ID);
                string docTypeID = Convert.ToString(doc.DocumentTypeID);
                string name = Convert.ToString(doc.NameLocalized);
                string dateStored = Convert.ToString(doc.DateStored);
                string docmtDate = Convert.ToString(doc.DocumentDate);
                string docTypeName = Convert.ToString(doc.DocumentType.NameLocalized);
                string status = Convert.ToString(doc.Status);
                // The creator's name is looked up by the document's UserID in the cached user list
                // for the session's data source.
                string createdBy = Convert.ToString(UserInfoList.GetCachedUserInfo(_session.DataSourceName).Find(doc.UserID).Name);
                // The calls must follow the order of the Document sequence in the response schema.
                CreateXmlNode(xmlWriter, DocumentHandle, handle, ProjectNamespace);
                CreateXmlNode(xmlWriter, DocTypeNumber, docTypeID, ProjectNamespace);
                CreateXmlNode(xmlWriter, DocTypeName, docTypeName, ProjectNamespace);
                CreateXmlNode(xmlWriter, Name, name, ProjectNamespace);
                CreateXmlNode(xmlWriter, DateStored, dateStored, ProjectNamespace);
                CreateXmlNode(xmlWriter, DocumentDate, docmtDate, ProjectNamespace);
                CreateXmlNode(xmlWriter, CategoryHandlerBase.DocumentStatus, status, ProjectNamespace);
                CreateXmlNode(xmlWriter, CreatedByUser, createdBy, ProjectNamespace);

                if (includeDisplayColumns)
                {
                    xmlWriter.WriteStartElement(DisplayColumns);
                    foreach (DocumentDisplayItem dispCol in doc.DisplayItems)
                    {
                        // Display items are matched to document data-field op items by exact,
                        // culture-invariant, case-sensitive heading text. A column with no
                        // matching op item is dropped, so only mapped columns appear, each under
                        // its op item's canonical name.
                        EISGatewayOpItem opItem = CurrentOperation.OpItems.Find(item => item.ObjectType == EISFieldType.DocumentDataField && string.Equals(item.ObjectName, dispCol.Heading, StringComparison.InvariantCulture));
                        if (opItem != null)
                        {
                            CreateXmlNode(xmlWriter, opItem.CanonicalName, dispCol.Value, ProjectNamespace);
                        }
                    }
                    xmlWriter.WriteEndElement();
                }
                xmlWriter.WriteEndElement();
            }
            xmlWriter.WriteEndElement();
        }

        /// <summary>
        /// Validate if inputXml has required keywords mapped
        /// </summary>
        /// <exception cref="Exception"></exception>
        private void validateParameters()
        {
            // After the dictionary is refreshed, any keyword entry whose value is still false is
            // reported as missing. Other field types are not checked here.
            updateRequiredItemDictionary();
            List<string> requestValidationErrors = new List<string>();

            // If two required keyword items were never supplied, two messages are collected.
            // CheckForErrors then throws a single exception that lists both.
            AppendValidationErrorMessages(_requiredItemsDictionary.Where((kvp) => kvp.Key.ObjectType == EISFieldType.Keyword && kvp.Value == false).Select(kv => kv.Key), Keyword, requestValidationErrors);
            CheckForErrors(requestValidationErrors);
        }

        public static void AppendValidationErrorMessages(IEnumerable<EISGatewayOpItem> missingOpItems, string missingType, List<string> validationErrors)
        {
            if (missingOpItems != null)
            {
                // Each missing item yields one line of the form "missingType 'CanonicalName' is
                // required.". A null sequence adds nothing.
                validationErrors.AddRange(missingOpItems.Select(opitem => { return string.Format("{0} '{1}' is required.", missingType, opitem.CanonicalName); }));
            }
        }

        private IEnumerable<EISGatewayOpItem> GetMissingItems(EISFieldType fieldType)
        {
            // Makes the same missing-item selection that validateParameters builds inline, but for
            // any field type. The query is deferred, so it reads the dictionary as it stands when
            // enumerated.
            return _requiredItemsDictionary.Where((kvp) => kvp.Key.ObjectType == fieldType && kvp.Value == false).Select(kv => kv.Key);
        }

        public static void CheckForErrors(List<string> requestvalidationErrors)
        {
            // An empty list returns normally. Otherwise every message goes into one exception.
            if (requestvalidationErrors.Count > 0)
            {
                StringBuilder errorMsgs = new StringBuilder();
                // The format string has no placeholders, so the header text is used as written.
                errorMsgs.AppendLine(string.Format("Failed to execute operation.", new object[0]));
                errorMsgs.AppendLine(string.Join(Environment.NewLine, requestvalidationErrors));
                // A general Exception is thrown here, unlike the BadRequestException used when the
                // Keywords element is missing.
                throw new Exception(errorMsgs.ToString());
            }
        }
    }
}
