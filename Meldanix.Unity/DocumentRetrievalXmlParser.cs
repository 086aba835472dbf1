/*
 * Turns a query written as XML into a DocumentQuery bound to the given Application. GetQuery makes
 * one forward pass of an XmlReader over the stored string. FromXml checks the QueryToken root and
 * passes each element to ProcessXmlElement, which sends the QueryCategories, QueryConstraints and
 * QueryKeywords sections to loaders that each move the same reader to their own closing tag.
 * Categories, keywords and keyword records are looked up in the Application's Core collections as
 * they are read. Date and document-ID constraints are gathered in a ConstraintRanges and applied
 * only when their section ends. Start-element checks are case-sensitive, while closing-tag checks
 * ignore case.
 */
namespace Meldanix.Unity
{
    using System;
    using System.Globalization;
    using System.IO;
    using System.Xml;

    /// <summary>
    /// Each instance holds one fixed XML string, and every call to GetQuery parses it again into a
    /// new DocumentQuery.
    /// </summary>
    internal class DocumentRetrievalXmlParser
    {
        /// <summary>
        /// Used only to construct the DocumentQuery; all lookups go through query.Application.Core
        /// rather than through this field.
        /// </summary>
        private readonly Application _app;
        private readonly string _inputXml;

        public DocumentRetrievalXmlParser(Application app, string inputXml)
        {
            _app = app;
            _inputXml = inputXml;
        }

        /// <summary>
        /// Throws InvalidOperationException for a wrong root element, an unsupported QueryItem or a
        /// customquery category. XmlException from malformed XML and FormatException from
        /// unparsable values pass through to the caller.
        /// </summary>
        public DocumentQuery GetQuery()
        {
            return FromXml();
        }

        /// <summary>
        /// Resolves one QueryObject through Core and adds the result to the query. An ID takes
        /// precedence, so when both are present the name is ignored. A category name that matches
        /// none of the cases falls through the switch, and the object is dropped without error.
        /// </summary>
        private static void AddCategoryItem(string category, long? id, string name, DocumentQuery query)
        {
            Core core = query.Application.Core;

            // Lower-casing makes the category match case-insensitive, so NAME="DocumentType"
            // reaches the documenttype case.
            switch (category.ToLowerInvariant())
            {
                case "documenttype":
                    DocumentType foundType;
                    if (id == null)
                    {
                        foundType = core.DocumentTypes.Find(name);
                    }
                    else
                    {
                        foundType = core.DocumentTypes.Find(id.Value);
                    }
                    query.AddDocumentType(foundType);
                    break;

                case "documenttypegroup":
                    DocumentTypeGroup foundTypeGroup;
                    if (id == null)
                    {
                        foundTypeGroup = core.DocumentTypeGroups.Find(name);
                    }
                    else
                    {
                        foundTypeGroup = core.DocumentTypeGroups.Find(id.Value);
                    }
                    query.AddDocumentTypeGroup(foundTypeGroup);
                    break;

                // A custom-query category stops the whole parse instead of being skipped, so one
                // such entry makes GetQuery fail.
                case "customquery":
                    throw new InvalidOperationException("Custom queries are not supported");

                case "notetype":
                    NoteType noteType;
                    if (id == null)
                    {
                        noteType = core.NoteTypes.Find(name);
                    }
                    else
                    {
                        noteType = core.NoteTypes.Find(id.Value);
                    }
                    query.AddNoteType(noteType);
                    break;
            }
        }

        /// <summary>
        /// Builds a keyword constraint from the QueryKeyword element under the reader. It reads the
        /// OPERATOR, CONNECTOR, ID or NAME, and CURRENCYFORMAT attributes, then moves the reader
        /// forward one node to read the value text. It returns null when no keyword type is found,
        /// and both callers then skip the element.
        /// </summary>
        private static XmlQueryKeyword GetQueryKeywordFromXmlElement(XmlReader reader, Core core)
        {
            // first get the operator
            KeywordOperator kwdOperator = KeywordOperator.Equal;
            // OPERATOR is matched exactly and case-sensitively, so a missing or unrecognized value
            // such as "==" keeps the default Equal.
            string attrValue = reader.GetAttribute("OPERATOR");
            if (!string.IsNullOrEmpty(attrValue))
            {
                if (string.Equals(attrValue, "=", StringComparison.Ordinal))
                {
                    kwdOperator = KeywordOperator.Equal;
                }
                else if (string.Equals(attrValue, ">", StringComparison.Ordinal))
                {
                    kwdOperator = KeywordOperator.GreaterThan;
                }
                else if (string.Equals(attrValue, ">=", StringComparison.Ordinal))
                {
                    kwdOperator = KeywordOperator.GreaterThanEqual;
                }
                else if (string.Equals(attrValue, "<", StringComparison.Ordinal))
                {
                    kwdOperator = KeywordOperator.LessThan;
                }
                else if (string.Equals(attrValue, "<=", StringComparison.Ordinal))
                {
                    kwdOperator = KeywordOperator.LessThanEqual;
                }
                else if (string.Equals(attrValue, "<>", StringComparison.Ordinal))
                {
                    kwdOperator = KeywordOperator.NotEqual;
                }
                else if (string.Equals(attrValue, "\" \"", StringComparison.Ordinal))
                {
                    // The literal operator is chosen by a three-character attribute value: a
                    // double quote, a space and a double quote.
                    kwdOperator = KeywordOperator.Literal;
                }
            }

            // next, get the keyword relation
            KeywordRelation kwdRelation = KeywordRelation.And;
            // CONNECTOR is matched ignoring case, so "or" and "Or" both give Or; any other value
            // keeps And.
            attrValue = reader.GetAttribute("CONNECTOR");
            if (!string.IsNullOrEmpty(attrValue))
            {
                if (string.Compare(attrValue, "AND", true, CultureInfo.InvariantCulture) == 0)
                {
                    kwdRelation = KeywordRelation.And;
                }
                else if (string.Compare(attrValue, "OR", true, CultureInfo.InvariantCulture) == 0)
                {
                    kwdRelation = KeywordRelation.Or;
                }
                else if (string.Compare(attrValue, "TO", true, CultureInfo.InvariantCulture) == 0)
                {
                    kwdRelation = KeywordRelation.To;
                }
            }

            KeywordType kwdType = null;
            // ID takes precedence over NAME, and NAME is read only when ID is missing or empty. A
            // non-numeric ID such as "abc" finds no type and the keyword is skipped, because NAME
            // is not tried in that case.
            string keywordID = reader.GetAttribute("ID");
            if (string.IsNullOrEmpty(keywordID))
            {
                keywordID = reader.GetAttribute("NAME");
                if (!string.IsNullOrEmpty(keywordID))
                {
                    kwdType = core.KeywordTypes.Find(keywordID);
                }
            }
            else
            {
                long id;
                if (long.TryParse(keywordID, out id))
                {
                    kwdType = core.KeywordTypes.Find(id);
                }
            }

            // next, get the currency format if this is a specific currency data type keyword
            string currencyID = reader.GetAttribute("CURRENCYFORMAT");

            // The value is parsed only after the type is known, because the type's DataType
            // decides which parser is used.
            if (kwdType != null)
            {
                Keyword keyword = null;
                // Moves from the start tag to its first child, which is normally the text node
                // whose Value holds the keyword value. If the next node is already this element's
                // closing tag, the element had no text.
                reader.Read();
                if (reader.NodeType != XmlNodeType.EndElement || string.Compare(reader.LocalName, "QueryKeyword", true, CultureInfo.InvariantCulture) != 0)
                {
                    switch (kwdType.DataType)
                    {
                        case KeywordDataType.AlphaNumeric:
                            keyword = kwdType.CreateKeyword(reader.Value);
                            break;
                        case KeywordDataType.Numeric9:
                            // long.Parse and the other Parse calls below use the current culture.
                            // They throw on text they cannot convert, which ends the whole parse.
                            keyword = kwdType.CreateKeyword(long.Parse(reader.Value));
                            break;
                        case KeywordDataType.Numeric20:
                        case KeywordDataType.Currency:
                            keyword = kwdType.CreateKeyword(decimal.Parse(reader.Value));
                            break;
                        case KeywordDataType.SpecificCurrency:
                            string currencyValue = reader.Value;
                            CurrencyFormat currencyFmt = null;
                            if (!string.IsNullOrEmpty(currencyID))
                            {
                                // CURRENCYFORMAT must be a numeric format ID, because long.Parse
                                // throws on other text. An unknown ID gives null, and the value is
                                // then parsed unchanged.
                                currencyFmt = core.CurrencyFormats.Find(long.Parse(currencyID));
                                if (currencyFmt != null)
                                {
                                    // Removes the format's own currency and group symbols and
                                    // swaps its decimal symbol for the current culture's, so
                                    // decimal.Parse can read the result. For example, with symbol
                                    // "$", group "," and decimal "." under a culture whose
                                    // separator is ",", the text "$1,234.50" becomes "1,234.50",
                                    // then "1234.50", then "1234,50".
                                    currencyValue = currencyValue.Replace(currencyFmt.CurrencySymbol, string.Empty)
                                        .Replace(currencyFmt.GroupSymbol, string.Empty)
                                        .Replace(currencyFmt.DecimalSymbol, CultureInfo.CurrentCulture.NumberFormat.CurrencyDecimalSeparator);
                                }
                            }

                            keyword = kwdType.CreateKeyword(decimal.Parse(currencyValue));
                            if (currencyFmt != null)
                            {
                                // The format is attached only when it was found; otherwise the
                                // keyword's format is not touched.
                                keyword.CurrencyFormat = currencyFmt;
                            }

                            break;
                        case KeywordDataType.FloatingPoint:
                            keyword = kwdType.CreateKeyword(double.Parse(reader.Value));
                            break;
                        case KeywordDataType.Date:
                        case KeywordDataType.DateTime:
                            // Date and DateTime keywords both go through DateTime.Parse with the
                            // current culture, so the order of day and month in the text must
                            // match that culture.
                            keyword = kwdType.CreateKeyword(DateTime.Parse(reader.Value));
                            break;
                        default:
                            // Any DataType without a case here stops the parse.
                            throw new InvalidOperationException(string.Format("Unexpected data type: {0}", kwdType.DataType));
                    }
                }
                else
                {
                    // An element with no text gives a blank keyword, as CreateKeyword does for
                    // empty alphanumeric text.
                    keyword = kwdType.CreateBlankKeyword();
                }

                // The wrapper returns the keyword together with its operator and relation, and the
                // caller decides whether it goes on the query itself or on a keyword record.
                return new XmlQueryKeyword(keyword, kwdOperator, kwdRelation);
            }

            return null;
        }

        /// <summary>
        /// Reads the QueryCategories section, starting with the reader on its start tag and ending
        /// on its closing tag. Each QueryCategory's NAME is read once and passed with every
        /// QueryObject inside it, so all objects in one category are resolved through the same
        /// lookup collection.
        /// </summary>
        private static void LoadCategoriesFromXml(XmlReader reader, DocumentQuery query)
        {
            // A self-closing QueryCategories element has no closing tag for the loop below to stop
            // at, so the method has to return here.
            if (reader.IsEmptyElement)
            {
                // empty categories node, so nothing to do
                return;
            }

            // we need to load the name of the category first
            do
            {
                if (reader.IsStartElement("QueryCategory"))
                {
                    string catName = reader.GetAttribute("NAME");

                    // Steps inside the category so that the inner loop does not see the
                    // QueryCategory start tag again.
                    reader.Read();

                    while (reader.NodeType != XmlNodeType.EndElement || string.Compare(reader.LocalName, "QueryCategory", true, CultureInfo.InvariantCulture) != 0)
                    {
                        if (reader.IsStartElement("QueryObject"))
                        {
                            string objIdString = reader.GetAttribute("ID");
                            string objName = reader.GetAttribute("NAME");
                            long? objId = null;
                            if (!string.IsNullOrEmpty(objIdString))
                            {
                                // Convert.ToInt64 throws FormatException on a non-numeric ID, so a
                                // bad object ID fails the whole parse, unlike a bad keyword ID. An
                                // empty ID leaves objId null, and the lookup then uses NAME.
                                objId = Convert.ToInt64(objIdString);
                            }

                            AddCategoryItem(catName, objId, objName, query);
                        }

                        reader.Read();
                    }
                }

                // Moves past each node, including each QueryCategory closing tag, until the
                // QueryCategories closing tag ends the loop.
                reader.Read();
            }
            while (reader.NodeType != XmlNodeType.EndElement || string.Compare(reader.LocalName, "QueryCategories", true, CultureInfo.InvariantCulture) != 0);
        }

        /// <summary>
        /// Gathers FromDate, ToDate, IdFrom and IdTo into one ConstraintRanges. When the closing
        /// QueryConstraints tag is reached, it turns them into at most one date range and one
        /// document range on the query. A later value with the same name overwrites an earlier one.
        /// </summary>
        private static void LoadQueryConstraintsFromXml(XmlReader reader, DocumentQuery query)
        {
            if (reader.IsEmptyElement)
            {
                // empty query constraints, so nothing to do
                return;
            }

            ConstraintRanges ranges = new ConstraintRanges();
            do
            {
                if (reader.IsStartElement("QueryConstraint"))
                {
                    string attName = reader.GetAttribute("NAME");
                    // ReadString returns an empty string for an element with no text, and the
                    // check below treats that as absent except for NoteText.
                    string nodeValue = reader.ReadString();
                    if ((!string.IsNullOrEmpty(attName) && !string.IsNullOrEmpty(nodeValue)) ||
                        string.Compare(attName, "NoteText", true, CultureInfo.InvariantCulture) == 0)
                    {
                        // even though NoteText may have an empty value, we need to process it if
                        // it is there since an empty NoteText search constraint is valid
                        LoadConstraint(attName, nodeValue, ranges);
                    }
                }

                reader.Read();

            } while (reader.NodeType != XmlNodeType.EndElement || string.Compare(reader.LocalName, "QueryConstraints", true, CultureInfo.InvariantCulture) != 0);

            // Each date starts at its sentinel value, so a range is added when either date was
            // given, and the missing side stays open. For example, a FromDate alone gives
            // AddDateRange(from, DateTime.MaxValue).
            if (ranges.FromDate != DateTime.MinValue || ranges.ToDate != DateTime.MaxValue)
            {
                query.AddDateRange(ranges.FromDate, ranges.ToDate);
            }

            // The value -1 marks an unset ID, so zero and above count as given. With both IDs set
            // the range is used as written: IdFrom 10 and IdTo 20 give AddDocumentRange(10, 20).
            if (ranges.FromId > -1 && ranges.ToId > -1)
            {
                query.AddDocumentRange(ranges.FromId, ranges.ToId);
            }
            else
            {
                // This branch runs when only one ID was given, or none. Math.Max picks the given
                // one because the unset side is -1: IdFrom 42 alone gives 42 and
                // AddDocumentRange(42, 42). With neither given, max is -1 and no range is added.
                var max = Math.Max(ranges.FromId, ranges.ToId);
                if (max > -1)
                {
                    query.AddDocumentRange(max, max);
                }
            }
        }

        /// <summary>
        /// Stores one named constraint value in the ranges, matching names ignoring case. Text that
        /// fails TryParse, or a name without a case, leaves the ranges unchanged and raises no
        /// error.
        /// </summary>
        private static void LoadConstraint(string constraintName, string nodeValue, ConstraintRanges ranges)
        {
            switch (constraintName.ToLowerInvariant())
            {
                case "fromdate":
                    DateTime fromDateTime;
                    if (DateTime.TryParse(nodeValue, out fromDateTime))
                    {
                        ranges.FromDate = fromDateTime;
                    }

                    break;

                case "todate":
                    DateTime toDateTime;
                    if (DateTime.TryParse(nodeValue, out toDateTime))
                    {
                        ranges.ToDate = toDateTime;
                    }

                    break;

                case "idfrom":
                    long fromId;
                    if (long.TryParse(nodeValue, out fromId))
                    {
                        ranges.FromId = fromId;
                    }

                    break;

                case "idto":
                    long toId;
                    if (long.TryParse(nodeValue, out toId))
                    {
                        ranges.ToId = toId;
                    }

                    break;
            }
        }

        /// <summary>
        /// Reads the QueryKeywords section from its start tag to its closing tag. A QueryKeyword
        /// directly inside the section is added to the query itself. A QueryRecord collects its
        /// nested QueryKeyword elements into a QueryKeywordRecord, which is added to the query as a
        /// single unit.
        /// </summary>
        private static void LoadQueryKeywordsFromXml(XmlReader reader, DocumentQuery query)
        {
            if (reader.IsEmptyElement)
            {
                // empty keywords node, so nothing to do
                return;
            }

            do
            {
                if (reader.IsStartElement("QueryKeyword"))
                {
                    XmlQueryKeyword xmlKeyword = GetQueryKeywordFromXmlElement(reader, query.Application.Core);
                    if (xmlKeyword != null)
                    {
                        query.AddKeyword(xmlKeyword.Key, xmlKeyword.Operator, xmlKeyword.Relation);
                    }
                }
                else if (reader.IsStartElement("QueryRecord"))
                {
                    KeywordRecordType recordType = null;
                    // Record types follow the same rule as keyword types: a non-empty ID is parsed
                    // as a number, and NAME is read only when ID is empty.
                    string recordID = reader.GetAttribute("ID");
                    if (string.IsNullOrEmpty(recordID))
                    {
                        recordID = reader.GetAttribute("NAME");
                        if (!string.IsNullOrEmpty(recordID))
                        {
                            recordType = query.Application.Core.KeywordRecordTypes.Find(recordID);
                        }
                    }
                    else
                    {
                        long id;
                        if (long.TryParse(recordID, out id))
                        {
                            recordType = query.Application.Core.KeywordRecordTypes.Find(id);
                        }
                    }

                    if (recordType != null)
                    {
                        QueryKeywordRecord record = recordType.CreateQueryKeywordRecord();
                        // The record's CONNECTOR relates the whole record to the rest of the query
                        // and is matched the same way as a keyword's connector. Any other value
                        // leaves the relation as the new record already has it.
                        string attrValue = reader.GetAttribute("CONNECTOR");
                        if (!string.IsNullOrEmpty(attrValue))
                        {
                            if (string.Compare(attrValue, "AND", true, CultureInfo.InvariantCulture) == 0)
                           {
                                record.Relation = KeywordRelation.And;
                            }
                            else if (string.Compare(attrValue, "OR", true, CultureInfo.InvariantCulture) == 0)
                            {
                                record.Relation = KeywordRelation.Or;
                            }
                            else if (string.Compare(attrValue, "TO", true, CultureInfo.InvariantCulture) == 0)
                            {
                                record.Relation = KeywordRelation.To;
                            }
                        }

                        // Moves inside the record so that the loop below scans only its children,
                        // up to the closing QueryRecord tag.
                        reader.Read();

                        while (reader.NodeType != XmlNodeType.EndElement || string.Compare(reader.LocalName, "QueryRecord", true, CultureInfo.InvariantCulture) != 0)
                        {
                            if (reader.IsStartElement("QueryKeyword"))
                            {
                                XmlQueryKeyword xmlKeyword = GetQueryKeywordFromXmlElement(reader, query.Application.Core);
                                if (xmlKeyword != null)
                                {
                                    // QueryKeywordRecord.AddKeyword throws
                                    // InvalidOperationException when the keyword's type is not one
                                    // of this record type's keyword types, and that exception ends
                                    // the parse.
                                    record.AddKeyword(xmlKeyword.Key, xmlKeyword.Operator, xmlKeyword.Relation);
                                }
                            }

                            reader.Read();
                        }

                        // A record with no keywords is not added to the query; for example, this
                        // happens when every nested keyword type was unknown.
                        if (record.Keywords.Count > 0)
                        {
                            query.AddQueryKeywordRecord(record, record.Relation);
                        }
                    }
                }

                reader.Read();

            } while (reader.NodeType != XmlNodeType.EndElement || string.Compare(reader.LocalName, "QueryKeywords", true, CultureInfo.InvariantCulture) != 0);
        }

        /// <summary>
        /// Handles one element node from the main loop. QueryItem only checks the query kind and
        /// adds nothing to the query. The three section elements go to loaders that consume their
        /// whole section, so on return the reader sits on that section's closing tag and the main
        /// loop's Read moves past it. Other element names, including QueryToken itself, are
        /// ignored.
        /// </summary>
        private static void ProcessXmlElement(XmlReader reader, DocumentQuery query)
        {
            if (reader.IsStartElement("QueryItem"))
            {
                // MoveToAttribute leaves the reader on the NAME attribute, so reader.Value below
                // is that attribute's value. A QueryItem without NAME is passed over, and the
                // parse continues.
                if (!reader.MoveToAttribute("NAME"))
                {
                    // cannot continue because this is an invalid XML file
                    return;
                }

                // retrieve the attribute and check what kind of item this is
                switch (reader.Value.ToLowerInvariant())
                {
                    // Document and note queries are both accepted and change nothing further; the
                    // name is matched ignoring case.
                    case "document":    // Meldanix Document query
                    case "note": // Meldanix Notes query
                        break;
                    case "externaltext":
                        throw new InvalidOperationException("Invalid QueryItem: External text searches are not supported.");
                    default:    // unknown?
                        throw new InvalidOperationException("Invalid QueryItem: " + reader.Value);
                }
            }
            else if (reader.IsStartElement("QueryCategories"))
            {
                LoadCategoriesFromXml(reader, query);
            }
            else if (reader.IsStartElement("QueryConstraints"))
            {
                LoadQueryConstraintsFromXml(reader, query);
            }
            else if (reader.IsStartElement("QueryKeywords"))
            {
                LoadQueryKeywordsFromXml(reader, query);
            }
        }

        /// <summary>
        /// The query is created first, so an empty QueryToken still returns an empty, usable query.
        /// The loop sends every element node to ProcessXmlElement and ends when Read reaches the
        /// end of the input.
        /// </summary>
        private DocumentQuery FromXml()
        {
            DocumentQuery docQry = new DocumentQuery(_app);
            using (StringReader sr = new StringReader(_inputXml))
            {
                // Limits how many characters entity expansion may produce; input that expands to
                // more than 10,000 characters makes the reader throw XmlException.
                XmlReaderSettings rdrSettings = new XmlReaderSettings { MaxCharactersFromEntities = 10000 };
                using (XmlReader reader = XmlReader.Create(sr, rdrSettings))
                {
                    // The very first node must be the QueryToken element. An XML declaration or a
                    // comment placed first is read as its own node and fails the name check below.
                    reader.Read();

                    // Exit because there is no QueryToken to pull info from
                    if (reader.IsEmptyElement)
                    {
                        // A self-closing QueryToken returns the query with nothing added to it.
                        return docQry;
                    }

                    // if node is not of type QueryToken, fail
                    if (string.Compare(reader.LocalName, "QueryToken", true, CultureInfo.InvariantCulture) != 0)
                    {
                        throw new InvalidOperationException("xml node is not of type QueryToken, it is type: " + reader.LocalName);
                    }

                    do
                    {
                        switch (reader.NodeType)
                        {
                            case XmlNodeType.Element:
                                ProcessXmlElement(reader, docQry);
                                break;

                            case XmlNodeType.EndElement:
                            default:
                                break;
                        }

                    } while (reader.Read());
                }
            }

            return docQry;
        }

        /// <summary>
        /// Holds constraint values while a QueryConstraints section is read. The defaults act as
        /// markers meaning "unset": MinValue and MaxValue for the dates and -1 for the IDs.
        /// LoadQueryConstraintsFromXml compares against these values before adding any range.
        /// </summary>
        private class ConstraintRanges
        {
            internal ConstraintRanges()
            {
                FromDate = DateTime.MinValue;
                ToDate = DateTime.MaxValue;
                FromId = -1;
                ToId = -1;
            }

            internal DateTime FromDate { get; set; }

            internal long FromId { get; set; }

            internal DateTime ToDate { get; set; }

            internal long ToId { get; set; }
        }

        /// <summary>
        /// A read-only holder for one parsed keyword with its operator and relation. It lets
        /// GetQueryKeywordFromXmlElement return all three, so the caller can add them to either the
        /// query or a keyword record.
        /// </summary>
        private class XmlQueryKeyword
        {
            internal XmlQueryKeyword(Keyword key, KeywordOperator op, KeywordRelation rel)
            {
                Key = key;
                Operator = op;
                Relation = rel;
            }

            internal Keyword Key { get; }

            internal KeywordOperator Operator { get; }

            internal KeywordRelation Relation { get; }
        }
    }
}
