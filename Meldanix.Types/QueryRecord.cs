/*
 * Builds a query record that holds keyword criteria and can only be written to XML; reading XML
 * and copying both throw. The Add methods fill one list: the short overloads pass "=", "AND" and
 * currency format 0 down to the two currency-format methods, which create a QueryKeyword set by
 * type ID or by type name. WriteXml then writes one element with ID or NAME and CONNECTOR
 * attributes, followed by each keyword's own XML inside it.
 */
using System;
using System.Collections;
using System.Xml;
using Meldanix.Public;

namespace Meldanix.Types
{
    [Serializable]
    public class QueryRecord : ServiceObject, Meldanix.Public.IQueryRecord, IQueryKeywordCollection
    {
        /// <summary>
        /// Stays 0 unless set, and WriteXml uses it only when it is positive; otherwise
        /// KeywordRecordName must be set.
        /// </summary>
        private long _recordId;
        private String _recordName;
        /// <summary>
        /// The connector defaults to "AND"; setting it to null or empty makes WriteXml throw.
        /// </summary>
        private String _connector = "AND";
        /// <summary>
        /// Any IQueryKeyword can be added, but WriteXml casts each entry to QueryKeyword and throws
        /// InvalidCastException for other types.
        /// </summary>
        private ArrayList _keywordCollection = new ArrayList();

        public QueryRecord() : base()
        {
        }

        public override void Copy(object o)
        {
            // Copying is not supported, and this type is write-only to XML.
            throw new NotImplementedException();
        }

        /// <summary>
        /// Counts every entry added, including IQueryKeyword objects passed to AddQueryKeyword that
        /// are not QueryKeyword.
        /// </summary>
        public int Count
        {
            get
            {
                return _keywordCollection.Count;
            }
        }

        public long KeywordRecordId
        {
            get
            {
                return _recordId;
            }
            set
            {
                _recordId = value;
            }
        }

        public String KeywordRecordName
        {
            get
            {
                return _recordName;
            }
            set
            {
                _recordName = value;
            }
        }

        public String Connector
        {
            get
            {
                return _connector;
            }
            set
            {
                _connector = value;
            }
        }

        /// <summary>
        /// Both read hooks throw, so an XmlReader can never fill this type.
        /// </summary>
        protected override void ReadXmlInitial(XmlReader reader, SerializationContext context)
        {
            throw new NotImplementedException("Xml Read Not Supported.");
        }

        protected override void ReadXmlLoop(XmlReader reader, SerializationContext context)
        {
            throw new NotImplementedException("Xml Read Not Supported.");
        }

        public override void WriteXml(XmlWriter writer, SerializationContext context)
        {
            // The element name comes from XmlName, which returns the ServiceObject.QueryRecord
            // constant.
            writer.WriteStartElement(this.XmlName);

            // ID takes precedence, and NAME is written only when the ID is 0 or negative. One of
            // the two is required.
            if (_recordId > 0)
            {
                writer.WriteAttributeString("ID", _recordId.ToString());
            }
            else if (!String.IsNullOrEmpty(_recordName))
            {
                writer.WriteAttributeString("NAME", _recordName);
            }
            else
            {
                throw new ArgumentException("ID or NAME needs to be specified on the Query Record");
            }
            // This check runs after the start element and the ID or NAME attribute are written, so
            // a throw here leaves them in the writer. For example, Connector = "" throws at this
            // point.
            if (!String.IsNullOrEmpty(_connector))
            {
                writer.WriteAttributeString("CONNECTOR", _connector);
            }
            else
            {
                throw new ArgumentException("CONNECTOR needs to be specified on the Query Record");
            }

            // Keywords are written in the order they were added.
            foreach (QueryKeyword keyword in _keywordCollection)
            {
                keyword.WriteXml(writer, context);
            }

            writer.WriteEndElement();
        }

        protected override String XmlName
        {
            get
            {
                return ServiceObject.QueryRecord;
            }
        }

        /// <summary>
        /// Stores the given object itself, so later changes to it show up in the written XML.
        /// </summary>
        public void AddQueryKeyword(IQueryKeyword k)
        {
            _keywordCollection.Add(k);
        }

        public void AddQueryKeywordByID(long keywordTypeId, String keywordValue)
        {
            // The defaults are the "=" operator and the "AND" connector, with currency format 0.
            AddQueryKeywordOpByID(keywordTypeId, keywordValue, "=", "AND");
        }

        /// <summary>
        /// Uses the same "=" and "AND" defaults as AddQueryKeywordByID, but the keyword is
        /// identified by type name.
        /// </summary>
        public void AddQueryKeywordByName(String keywordTypeName, String keywordValue)
        {
            AddQueryKeywordOpByName(keywordTypeName, keywordValue, "=", "AND");
        }

        /// <summary>
        /// Passes currency format 0, so only the currency-format methods can set a different
        /// format.
        /// </summary>
        public void AddQueryKeywordOpByID(long keywordTypeId, String keywordValue, String @operator, String connector)
        {
            AddQueryKeywordOpWithCurrencyFormatByID(keywordTypeId, keywordValue, @operator, connector, 0);
        }

        /// <summary>
        /// Same as the ID version, but it leads to a keyword that has TypeName set instead of
        /// TypeId.
        /// </summary>
        public void AddQueryKeywordOpByName(String keywordTypeName, String keywordValue, String @operator, String connector)
        {
            AddQueryKeywordOpWithCurrencyFormatByName(keywordTypeName, keywordValue, @operator, connector, 0);
        }

        public void AddQueryKeywordOpWithCurrencyFormatByID(long keywordTypeId, String keywordValue, String @operator, String connector, long currencyFormat)
        {
            // Only TypeId is set here, and TypeName keeps its default. The keyword's connector and
            // operator are separate from the record's own Connector.
            QueryKeyword keyword = new QueryKeyword();
            keyword.TypeId = keywordTypeId;
            keyword.Value = keywordValue;
            keyword.Connector = connector;
            keyword.Operator = @operator;
            keyword.CurrencyFormat = currencyFormat;
            _keywordCollection.Add(keyword);
        }

        public void AddQueryKeywordOpWithCurrencyFormatByName(String keywordTypeName, String keywordValue, String @operator, String connector, long currencyFormat)
        {
            // Only TypeName is set here. Each call appends a new entry, so adding the same name
            // twice gives two keywords.
            QueryKeyword keyword = new QueryKeyword();
            keyword.TypeName = keywordTypeName;
            keyword.Value = keywordValue;
            keyword.Connector = connector;
            keyword.Operator = @operator;
            keyword.CurrencyFormat = currencyFormat;
            _keywordCollection.Add(keyword);
        }
    }
}
