/*
 * Holds the search criteria that IDOLQueryRequest sends, built either from a full-text string or
 * by Parse from query XML. Parse reads QueryConstraint elements by NAME for text and dates,
 * QueryCategory and QueryObject elements for document types, groups, note type and custom query
 * IDs, and QueryKeyword elements for keyword conditions. List properties start as empty
 * ElementLists named with the parameter names the request uses. Dates that are absent or fail to
 * parse stay null, while numeric IDs go through Convert.ToInt64 and throw on bad text.
 */
using System;
using System.Linq;
using System.Xml.Linq;
using System.Xml.XPath;
using Meldanix.Types; using Meldanix.Public;

namespace Meldanix.Controls.Web.IDOL
{
    public class QueryConstraints
    {
        public ElementList DocumentTypeGroups { get; set; }
        public ElementList DocumentTypes { get; set; }
        public DateTime? FromDate { get; set; }
        public DateTime? ToDate { get; set; }
        public ElementList Keywords { get; set; }
        public string FullTextSearchString { get; set; }
        public String NoteText { get; set; }
        public long? NoteTypeID { get; set; }
        public long? NoteOwnerID { get; set; }
        public DateTime? NoteCreationBeginDate { get; set; }
        public DateTime? NoteCreationEndDate { get; set; }
        public String SortField { get; set; }
        public bool SortAscending { get; set; }
        public long? CustomQueryID { get; set; }
        
        /// <summary>
        /// Starting the lists empty lets the request's emptiness checks skip them without null
        /// handling, unless a caller later assigns null.
        /// </summary>
        private QueryConstraints()
        {
            DocumentTypeGroups = new ElementList("docTypeGroupIdList");
            DocumentTypes = new ElementList("docTypeIdList");
            Keywords = new ElementList("keywordlist");
        }

        /// <summary>
        /// SortField stays null and SortAscending false unless set afterwards.
        /// </summary>
        public QueryConstraints(string fullTextSearchString) : this() 
        {
            FullTextSearchString = fullTextSearchString;
        }

        /// <summary>
        /// XDocument.Parse throws on malformed XML. Every property except SortField and
        /// SortAscending is replaced from the XML; those two are never read here and keep their
        /// defaults.
        /// </summary>
        public static QueryConstraints Parse(string queryXml)
        {
			XDocument document = XDocument.Parse(queryXml);

			QueryConstraints constraints = new QueryConstraints();
            constraints.DocumentTypes = ParseDocumentTypes(document);
            constraints.DocumentTypeGroups = ParseDocumentTypeGroups(document);
            constraints.FromDate = ParseDateConstraint("FromDate", document);
            constraints.ToDate = ParseDateConstraint("ToDate", document);
            constraints.Keywords = ParseKeywords(document);
            constraints.FullTextSearchString = ParseFullTextSearchString(document);
            constraints.CustomQueryID = ParseCustomQueryID(document);            
            constraints.NoteText = ParseNoteText(document);
            constraints.NoteOwnerID = ParseNoteOwnerID(document);
            constraints.NoteTypeID = ParseNoteTypeID(document);
            constraints.NoteCreationBeginDate = ParseDateConstraint("NoteFromDate", document);
            constraints.NoteCreationEndDate = ParseDateConstraint("NoteToDate", document);        
            return constraints;
        }

        /// <summary>
        /// Only the first QueryCategory named "CustomQuery" counts, and only its first child is
        /// read. A child without an ID gives a null string, which Convert.ToInt64 turns into 0;
        /// ID="42" gives 42.
        /// </summary>
        private static long? ParseCustomQueryID(XDocument document)
        {
            XElement customQueryElement = document.Descendants("QueryCategory").FirstOrDefault(category => (string)category.Attribute("NAME") == "CustomQuery");
            if(customQueryElement != null)
            {
                XElement firstNode = (XElement)customQueryElement.FirstNode;
                return Convert.ToInt64((string)firstNode.Attribute("ID"));
            }
            return null;
        }

        /// <summary>
        /// Same lookup as ParseCustomQueryID, for the category named "NoteType".
        /// </summary>
        private static long? ParseNoteTypeID(XDocument document)
        {
            XElement noteTypeElement = document.Descendants("QueryCategory").FirstOrDefault(category => (string)category.Attribute("NAME") == "NoteType");
            if (noteTypeElement != null)
            {
                XElement firstNode = (XElement)noteTypeElement.FirstNode;
                return Convert.ToInt64((string)firstNode.Attribute("ID"));
            }
            return null;           
        }

        /// <summary>
        /// Missing or empty NoteOwner text gives null; "15" gives 15.
        /// </summary>
        private static long? ParseNoteOwnerID(XDocument document)
        {
            string noteOwnerID = ParseQueryConstraint("NoteOwner", document);
            if (StringUtils.IsNotNullOrEmpty(noteOwnerID))
            {
                return Convert.ToInt64(noteOwnerID);
            }
            return null;
        }

        /// <summary>
        /// Trimming only happens when there is text, so a whitespace-only value becomes "" and is
        /// then not sent by the request.
        /// </summary>
        private static string ParseNoteText(XDocument document)
        {
            string noteText = ParseQueryConstraint("NoteText", document);
            if (StringUtils.IsNotNullOrEmpty(noteText))
            {
                noteText = noteText.Trim();
            }
            return noteText;
        }

        /// <summary>
        /// Only QueryObjects whose parent is named "DocumentTypeGroup" and whose ID is positive are
        /// kept: IDs 0 and 5 give one element, 5, stored under "dtgID".
        /// </summary>
        private static ElementList ParseDocumentTypeGroups(XDocument document)
        {
            var keywords = from keyword in document.Descendants("QueryObject")
                           where (string)keyword.Parent.Attribute("NAME") == "DocumentTypeGroup" && (long)keyword.Attribute("ID") > 0 select Convert.ToInt64(keyword.Attribute("ID").Value);
            var keywordsElementList = new ElementList("docTypeGroupIdList");
            foreach (var keyword in keywords)
            {
                var element = new Element();
                element.Properties.Add("dtgID", keyword);
                keywordsElementList.Add(element);
            }

            return keywordsElementList;
        }
        
        /// <summary>
        /// Unlike the group parser, there is no positive-ID filter here, so an ID of 0 is kept;
        /// each ID is stored under "docTypeID".
        /// </summary>
        private static ElementList ParseDocumentTypes(XDocument document)
        {
            var keywords = from keyword in document.Descendants("QueryObject")
                           where (string)keyword.Parent.Attribute("NAME") == "DocumentType"
                           select Convert.ToInt64(keyword.Attribute("ID").Value);
            var keywordsElementList = new ElementList("docTypeIdList");
            foreach (var keyword in keywords)
            {
                var element = new Element();
                element.Properties.Add("docTypeID", keyword);
                keywordsElementList.Add(element);
            }

            return keywordsElementList;
        }

        private static string ParseFullTextSearchString(XDocument document)
        {
            string fullTextSearchString = ParseQueryConstraint("FullText", document);
            if (StringUtils.IsNotNullOrEmpty(fullTextSearchString))
            {
                fullTextSearchString = fullTextSearchString.Trim();
            }
            return fullTextSearchString;
        }

        /// <summary>
        /// Keywords are read from every QueryKeyword in document order. ID, OPERATOR and CONNECTOR
        /// must all be present: the query runs lazily, so a missing attribute throws inside the
        /// foreach. The value is the element's full text content.
        /// </summary>
        private static ElementList ParseKeywords(XDocument document)
        {
            ElementList keywordsElementList = new ElementList("keywordlist");
            var keywords = from keyword in document.Descendants("QueryKeyword")
                           select new
                           {
                               Id = Convert.ToInt64(keyword.Attribute("ID").Value),
                               Operator = keyword.Attribute("OPERATOR").Value,
                               Connector = keyword.Attribute("CONNECTOR").Value,
                               Value = keyword.Value
                           };
                           
            foreach (var keyword in keywords)
            {
                var element = new Element();
				element.Properties.Add("ID", keyword.Id);
				element.Properties.Add("value", keyword.Value);
				element.Properties.Add("Operator", GetOperatorString(keyword.Operator));
				element.Properties.Add("Connector", GetConnectorString(keyword.Connector));
				keywordsElementList.Add(element);
            }

            return keywordsElementList;
        }

        /// <summary>
        /// A missing constraint and text that DateTime.TryParse rejects both give null instead of
        /// an exception; parsing uses the current culture.
        /// </summary>
        private static DateTime? ParseDateConstraint(string dateConstraintName, XDocument document)
        {
            string constraint = ParseQueryConstraint(dateConstraintName, document);

            if (constraint != null)
            {
                DateTime dateConstraint;
                var success = DateTime.TryParse(constraint, out dateConstraint);
                if (success)
                {
                    return dateConstraint;
                }
            }
            return null;
        }

        /// <summary>
        /// The first matching QueryConstraint anywhere in the document wins and later duplicates
        /// are ignored; Value joins the text of all its descendants.
        /// </summary>
        private static string ParseQueryConstraint(string constraintName, XDocument document)
        {
            XElement constraint = document.Descendants("QueryConstraint").FirstOrDefault(c => (string)c.Attribute("NAME") == constraintName);

            if (constraint != null)
            {
                return constraint.Value;
            }
            return null;
        }

        /// <summary>
        /// Only exact symbols map: "&lt;=" gives LessThanEqual, while "=&lt;" or any other text
        /// falls to Literal.
        /// </summary>
        private static string GetOperatorString(string value)
        {
            string label = null;
			switch (value)
			{
				case "=":
					label = "Equal";
					break;
				case "<": 
					label = "LessThan";
					break;
				case ">":
					label = "GreaterThan";
					break;
				case "<=":
					label = "LessThanEqual";
					break;
				case ">=":
					label = "GreaterThanEqual";
					break;
				case "<>":
					label = "NotEqual";
					break;
				default:
					label = "Literal";
					break;
			}
			return label;
        }

        /// <summary>
        /// Matching ignores case, so "OR" gives "Or"; an unrecognized connector leaves the label
        /// null, and null is stored on the keyword.
        /// </summary>
        private static string GetConnectorString(string value)
        {
            string label = null;
            switch (value.ToLower())
            {
                case "and":
                    label = "And";
                    break;
                case "or":
                    label = "Or";
                    break;
                case "to":
                    label = "To";
                    break;

            }
            return label;
        }
    }
}
