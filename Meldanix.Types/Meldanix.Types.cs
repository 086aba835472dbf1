/*
 * Builds a query description as XML and holds table rows whose values are matched to column names.
 * A QueryToken collects its parts in separate buffers: categories, constraints and sort or display
 * items go into their own XmlTextWriter and StringWriter pairs, while keyword and record objects
 * are kept in a list. WriteXml then puts these parts together in a fixed order inside one root
 * element. The Clear method, which the constructor also calls, creates fresh buffers and a fresh
 * list, so a token can be reused. A RowElement copies an array of values into named entries,
 * taking the names in order from its parent table.
 */
using System;
using System.Xml.Serialization;
using System.Collections;
using System.IO;
using System.Xml;
using System.Globalization;
#region |   Namespaces   |
using Meldanix.Public;
#endregion //Using Statements

namespace Meldanix.Types
{
    /// <summary>
    /// Each Add method appends to one of four stores, and nothing is written out until WriteXml.
    /// The Add methods can be called in any order, because each part has its own buffer.
    /// </summary>
    [Serializable]
    public class QueryToken : ServiceObject, IQueryToken, ISupportCustomXmlFormat, IQueryKeywordCollection, IDisposable
    {
        private string _queryType;
        /// <summary>
        /// Each StringWriter is the text buffer behind the XmlTextWriter of the same section. Clear
        /// replaces each pair together, so a writer never points at a stale buffer.
        /// </summary>
        private StringWriter _queryCategoriesString;
        private StringWriter _queryConstraintsString;
        private StringWriter _querySortString;
        private XmlTextWriter _queryCategoriesXML;
        /// <summary>
        /// Keeps IQueryKeyword, QueryKeyword and IQueryRecord objects in the order they were added.
        /// WriteXml writes them in this same order.
        /// </summary>
        private ArrayList _keywords = new ArrayList();
        private XmlTextWriter _queryConstraintsXML;
        private XmlTextWriter _querySortXML;

        private const string AND = "AND";
        private const string EQUALS = "=";

        public QueryToken()
        {
            Clear();
        }

        private void AddQueryCategory(string item)
        {
            _queryCategoriesXML.WriteStartElement("QueryCategory");
            // Compares against ten fixed category names, ignoring case and using the invariant
            // culture. A match is written exactly as passed, so "documenttype" stays lowercase.
            // Any other value, such as "Folder", gets an empty NAME attribute.
            if (String.Compare(item, "DocumentType", true, System.Globalization.CultureInfo.InvariantCulture) == 0 ||
                String.Compare(item, "DocumentTypeGroup", true, System.Globalization.CultureInfo.InvariantCulture) == 0 ||
                String.Compare(item, "CustomQuery", true, System.Globalization.CultureInfo.InvariantCulture) == 0 ||
                String.Compare(item, "Catalog", true, System.Globalization.CultureInfo.InvariantCulture) == 0 ||
                String.Compare(item, "keywordType", true, System.Globalization.CultureInfo.InvariantCulture) == 0 ||
                String.Compare(item, "Document", true, System.Globalization.CultureInfo.InvariantCulture) == 0 ||
                String.Compare(item, "User", true, System.Globalization.CultureInfo.InvariantCulture) == 0 ||
                String.Compare(item, "Collection", true, System.Globalization.CultureInfo.InvariantCulture) == 0 ||
                String.Compare(item, "UserGroup", true, System.Globalization.CultureInfo.InvariantCulture) == 0 ||
                String.Compare(item, "LogSubAction", true, System.Globalization.CultureInfo.InvariantCulture) == 0)
            {
                _queryCategoriesXML.WriteAttributeString("NAME", item);
            }
            else
            {
                _queryCategoriesXML.WriteAttributeString("NAME", String.Empty);
            }
            // Leaves both QueryCategory and QueryObject open. The caller must add its attribute
            // straight away, before any content, and then close the two elements.
            _queryCategoriesXML.WriteStartElement("QueryObject");
        }
        public void AddQueryItemByID(string item, string id)
        {
            AddQueryCategory(item);
            // The ID attribute goes on the still-open QueryObject, and the two end calls close
            // QueryObject and then QueryCategory.
            _queryCategoriesXML.WriteAttributeString("ID", id);
            _queryCategoriesXML.WriteEndElement();
            _queryCategoriesXML.WriteEndElement();
        }
        public int QueryKeywordCount
        {
            get { return _keywords.Count; }
        }

        /// <summary>
        /// Drops everything added so far: the query type becomes empty and each buffer and the
        /// keyword list are replaced with new, empty ones.
        /// </summary>
        public void Clear()
        {
            _queryType = String.Empty;
            _queryCategoriesString = new StringWriter();
            _queryConstraintsString = new StringWriter();
            _querySortString = new StringWriter();

            _queryCategoriesXML = new XmlTextWriter(_queryCategoriesString);
            _keywords = new ArrayList();
            _queryConstraintsXML = new XmlTextWriter(_queryConstraintsString);
            _querySortXML = new XmlTextWriter(_querySortString);
        }

        /// <summary>
        /// Gets / Sets the Query Type.
        /// </summary>
        public string QueryType
        {
            get { return _queryType; }
            set { _queryType = value; }
        }

        public void AddQueryItemByName(string item, string strName)
        {
            AddQueryCategory(item);
            // This NAME goes on QueryObject. The NAME written by AddQueryCategory belongs to the
            // enclosing QueryCategory.
            _queryCategoriesXML.WriteAttributeString("NAME", strName);
            _queryCategoriesXML.WriteEndElement();
            _queryCategoriesXML.WriteEndElement();

        }

        public void AddQueryItemByID(string itemType, long itemId)
        {
            // Turns the numeric id into a string and uses the string overload, so both overloads
            // produce the same XML.
            AddQueryItemByID(itemType, itemId.ToString());
        }

        public void AddQueryKeyword(IQueryKeyword qk)
        {
            _keywords.Add(qk);
        }

        public void AddQueryKeywordOpByID(long keywordTypeId, string keywordValue, string @operator, string connector)
        {
            // Uses a currency format of 0 when the caller does not give one.
            AddQueryKeywordOpWithCurrencyFormatByID(keywordTypeId, keywordValue, @operator, connector, 0L);
        }

        public void AddQueryKeywordOpByName(string keywordTypeName, string keywordValue, string @operator, string connector)
        {
            AddQueryKeywordOpWithCurrencyFormatByName(keywordTypeName, keywordValue, @operator, connector, 0L);
        }

        /// <summary>
        /// Builds a keyword identified by its type id; the ByName version sets TypeName instead.
        /// Operator, connector and value are stored as given, with no checks.
        /// </summary>
        public void AddQueryKeywordOpWithCurrencyFormatByID(long keywordTypeId, string keywordValue, string @operator, string connector, long currencyFormat)
        {
            QueryKeyword qkw = new QueryKeyword();
            qkw.TypeId = keywordTypeId;
            qkw.Operator = @operator;
            qkw.Connector = connector;
            qkw.Value = keywordValue;
            qkw.CurrencyFormat = currencyFormat;
            _keywords.Add(qkw);
        }

        public void AddQueryKeywordOpWithCurrencyFormatByName(string keywordTypeName, string keywordValue, string @operator, string connector, long currencyFormat)
        {
            QueryKeyword qkw = new QueryKeyword();
            qkw.TypeName = keywordTypeName;
            qkw.Operator = @operator;
            qkw.Connector = connector;
            qkw.Value = keywordValue;
            qkw.CurrencyFormat = currencyFormat;
            _keywords.Add(qkw);
        }

        public void AddQueryKeywordByID(long keywordTypeId, string keywordValue)
        {
            // The plain overloads compare with "=" and join with "AND".
            AddQueryKeywordOpByID(keywordTypeId, keywordValue, EQUALS, AND);
        }

        public void AddQueryKeywordByName(string strName, string val)
        {
            AddQueryKeywordOpByName(strName, val, EQUALS, AND);
        }

        public void AddQueryRecord(Meldanix.Public.IQueryRecord qr)
        {
            _keywords.Add(qr);
        }

        public void AddQueryConstraint(string constraintName, string constraintValue)
        {
            _queryConstraintsXML.WriteStartElement("QueryConstraint");
            _queryConstraintsXML.WriteAttributeString("NAME", constraintName);
            // WriteString escapes the value, so characters like < or & in a constraint value stay
            // text and do not become markup.
            _queryConstraintsXML.WriteString(constraintValue);
            _queryConstraintsXML.WriteEndElement();

        }

        public void AddQuerySortAttribute(string attributeName, bool ascending)
        {
            _querySortXML.WriteStartElement("QuerySortItem");
            _querySortXML.WriteAttributeString("QuerySortType", "Attribute");
            _querySortXML.WriteAttributeString("NAME", attributeName);
            // bool.ToString writes "True" or "False" here. The display methods write "DisplayOnly"
            // set to "TRUE" instead of an Ascending attribute.
            _querySortXML.WriteAttributeString("Ascending", ascending.ToString());
            _querySortXML.WriteEndElement();
        }

        public void AddQuerySortKeywordByID(long keywordTypeID, bool ascending)
        {
            _querySortXML.WriteStartElement("QuerySortItem");
            _querySortXML.WriteAttributeString("QuerySortType", "Keyword");
            _querySortXML.WriteAttributeString("ID", keywordTypeID.ToString());
            _querySortXML.WriteAttributeString("Ascending", ascending.ToString());
            _querySortXML.WriteEndElement();
        }

        public void AddQuerySortKeywordByName(string keywordTypeName, bool ascending)
        {
            _querySortXML.WriteStartElement("QuerySortItem");
            _querySortXML.WriteAttributeString("QuerySortType", "Keyword");
            _querySortXML.WriteAttributeString("NAME", keywordTypeName);
            _querySortXML.WriteAttributeString("Ascending", ascending.ToString());
            _querySortXML.WriteEndElement();
        }

        /// <summary>
        /// Display items go into the same sort buffer as sort items, as QuerySortItem elements, so
        /// they appear in QuerySortItems in the order they were called.
        /// </summary>
        public void AddQueryDisplayAttribute(string attributeName)
        {
            _querySortXML.WriteStartElement("QuerySortItem");
            _querySortXML.WriteAttributeString("QuerySortType", "Attribute");
            _querySortXML.WriteAttributeString("NAME", attributeName);
            _querySortXML.WriteAttributeString("DisplayOnly", "TRUE");
            _querySortXML.WriteEndElement();
        }

        public void AddQueryDisplayKeywordByID(long keywordTypeID)
        {
            _querySortXML.WriteStartElement("QuerySortItem");
            _querySortXML.WriteAttributeString("QuerySortType", "Keyword");
            _querySortXML.WriteAttributeString("ID", keywordTypeID.ToString());
            _querySortXML.WriteAttributeString("DisplayOnly", "TRUE");
            _querySortXML.WriteEndElement();
        }

        public void AddQueryDisplayKeywordByName(string keywordTypeName)
        {
            _querySortXML.WriteStartElement("QuerySortItem");
            _querySortXML.WriteAttributeString("QuerySortType", "Keyword");
            _querySortXML.WriteAttributeString("NAME", keywordTypeName);
            _querySortXML.WriteAttributeString("DisplayOnly", "TRUE");
            _querySortXML.WriteEndElement();
        }

        #region |   ISupportCustomXmlFormat Implementation   |

        protected override string XmlName
        {
            get
            {
                return QueryTokenName;
            }
        }

        public override void WriteXml(XmlWriter writer, SerializationContext context)
        {
            // Output order is: the query type as a QueryItem NAME, then categories, keywords,
            // constraints and sort items. Each section element is written even when it is empty.
            writer.WriteStartElement(QueryTokenName);

            writer.WriteStartElement("QueryItem");
            writer.WriteAttributeString("NAME", _queryType);
            writer.WriteEndElement();

            writer.WriteStartElement("QueryCategories");
            // WriteRaw puts the buffered text in without escaping, because it is already XML made
            // by the category writer.
            writer.WriteRaw(_queryCategoriesString.ToString());
            writer.WriteEndElement();

            writer.WriteStartElement("QueryKeywords");
            // Treats every stored item as a ServiceObject and lets it write its own XML into the
            // shared writer.
            foreach (ServiceObject keyword in _keywords)
            {
                keyword.WriteXml(writer);
            }
            writer.WriteEndElement();

            writer.WriteStartElement("QueryConstraints");
            writer.WriteRaw(_queryConstraintsString.ToString());
            writer.WriteEndElement();

            writer.WriteStartElement("QuerySortItems");
            writer.WriteRaw(_querySortString.ToString());
            writer.WriteEndElement();

            writer.WriteEndElement();
        }

        protected override void ReadXmlInitial(XmlReader reader, SerializationContext context)
        {
        }

        protected override void ReadXmlLoop(XmlReader reader, SerializationContext context)
        {
            throw new NotImplementedException("ReadXml not implemented.");
        }

        #endregion

        #region IDisposable Support
        /// <summary>
        /// Makes a second Dispose call do nothing, so the writers are closed only once.
        /// </summary>
        private bool disposedValue = false; // To detect redundant calls
        protected virtual void Dispose(bool disposing)
        {
            if (!this.disposedValue)
            {
                if (disposing)
                {
                    // Only a call with disposing set to true closes the buffers and writers. After
                    // that, further Add calls or WriteXml would use closed writers.
                    this._queryCategoriesString.Close();
                    this._queryConstraintsString.Close();
                    this._querySortString.Close();
                    this._queryCategoriesXML.Close();
                    this._queryConstraintsXML.Close();
                    this._querySortXML.Close();

                }

                this.disposedValue = true;
            }
        }

        public void Dispose()
        {
            // Do not change this code.  Put cleanup code in Dispose(bool disposing) above.
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        #endregion
    }

    /// <summary>
    /// A named row of values. It can be built from an ElementTable and a value array, or empty for
    /// deserialization.
    /// </summary>
    [Serializable]
    public class RowElement : Element
    {
        private ElementTable _parentTable;

        /// <summary>
        /// Values are matched to parent.PropertyNames by position, so values must have at least as
        /// many entries as there are names. Null values are skipped, so that key is left unset. For
        /// example, names [A, B, C] with values ["x", null, 5] set only A and C.
        /// </summary>
        public RowElement(ElementTable parent, object[] values, string name = null)
        {
            _parentTable = parent;
            // Stores the optional name as the element's XML name; it is null when no name is
            // given.
            _xmlName = name;
            long i = 0;
            foreach (string key in parent.PropertyNames)
            {
                object val = values[i++];
                if (val != null)
                    this[key] = val;
            }
        }

        public RowElement() { }

        #region |   Special Attributes & Elements   |

        public long DeleteID { get; set; }
        public long ID { get; set; }
        public long Rights { get; set; }

        #endregion

    }
}
