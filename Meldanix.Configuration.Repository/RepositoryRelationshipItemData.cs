/*
 * Holds the relationship data for one parent item: its id and one Element that stores, under
 * RELATIONSHIP_TAG, an ElementList of wrapper elements. Each AddRelationships call appends one
 * wrapper whose "ITEMS" list carries the related entries, and the list itself is created lazily on
 * first use. The class reads and writes this as an <ItemData id="..."> element with an optional
 * <RELATIONSHIPS> child. Clone round-trips it through that XML.
 */
using Meldanix.Common.Core;
using Meldanix.Common.Core.Repository;
using Meldanix.Data;
using Meldanix.Public.Generic;
using Meldanix.Types;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;

namespace Meldanix.Configuration.Repository
{
    public class RepositoryRelationshipItemData
    {
        #region static variables
        public const string XML_ITEMDATA = "ItemData";

        public const string XML_RELATIONSHIPS = "RELATIONSHIPS";
        /// <summary>
        /// Key inside _relationshipsElement under which the ElementList of wrappers is stored.
        /// </summary>
        public const string RELATIONSHIP_TAG = "__RELATIONSHIPS__";
        public const string ElementName_TYPE = "TYPE";
        public const string ElementName_TAG = "TAG";
        #endregion //static variables

        #region instance variables
        private long _parentId;
        /// <summary>
        /// Null until the first add, a read or SetRelationshipsElement, and null again after
        /// GetRelationships(true).
        /// </summary>
        private Element _relationshipsElement;
        #endregion //instance variables

        #region constructors
        public RepositoryRelationshipItemData(long parentId)
        {
            _parentId = parentId;
        }

        /// <summary>
        /// A null reader leaves the parent id at 0 and no relationships.
        /// </summary>
        public RepositoryRelationshipItemData(XmlReader xmlReader)
        {
            if (xmlReader != null)
            {
                ReadXml(xmlReader);
            }
        }
        #endregion //constructors

        #region instance methods
        public long ParentID => _parentId;

        /// <summary>
        /// Serializes through WriteXml into a string and then parses it back. The result is a
        /// RepositoryItemData built from the reader positioned on the &lt;ItemData&gt; element.
        /// </summary>
        public RepositoryItemData Clone()
        {
            StringBuilder sb = new StringBuilder();
            XmlWriterSettings ws = new XmlWriterSettings() { CheckCharacters = false };
            using (XmlWriter writer = XmlWriter.Create(sb, ws))
            {
                WriteXml(writer);
            }

            XmlReaderSettings settings = new XmlReaderSettings { CheckCharacters = false };
            using (StringReader sr = new StringReader(sb.ToString()))
            {
                using (XmlReader reader = XmlReader.Create(sr, settings))
                {
                    while (reader.NodeType != XmlNodeType.Element) reader.Read();
                    return new RepositoryItemData(reader);
                }
            }
        }

        internal ElementList GetRelationshipElementList()
        {
            ElementList elementList;
            if (_relationshipsElement == null)
            {
                _relationshipsElement = new Element();

                elementList = new ElementList(RepositoryRelationshipItemData.XML_RELATIONSHIPS);
                _relationshipsElement[RELATIONSHIP_TAG] = elementList;
            }
            else
            {
                // The cast assumes any element supplied by ReadXml or SetRelationshipsElement
                // holds an ElementList under RELATIONSHIP_TAG.
                elementList = (ElementList)_relationshipsElement[RELATIONSHIP_TAG];
            }

            return elementList;
        }

        /// <summary>
        /// Example: passing {5, 7} appends one wrapper whose ITEMS list has two elements, ID=5 and
        /// ID=7. A second call appends a second wrapper instead of merging.
        /// </summary>
        public void AddRelationships(IEnumerable<long> relatedIdList)
        {
            // An empty input returns before the relationship element is created, so WriteXml still
            // omits <RELATIONSHIPS>.
            if (!relatedIdList.Any()) return;

            ElementList topElementList = GetRelationshipElementList();

            ElementList idList = new ElementList("ID");
            foreach (long relatedId in relatedIdList)
            {
                Element idElement = new Element();
                idElement["ID"] = relatedId;
                idList.AddFast(idElement);
            }

            Element wrapperElement = new Element();
            wrapperElement["ITEMS"] = idList;
            topElementList.AddFast(wrapperElement);
        }

        public void AddRelationships(List<Tuple<RepositoryItemType, long>> relatedList)
        {
            if (!relatedList.Any()) return;

            ElementList topElementList = GetRelationshipElementList();

            ElementList idList = new ElementList("ID");
            foreach (var tuple in relatedList)
            {
                Element idElement = new Element();
                // The item type is stored as its string form next to the numeric ID.
                idElement[ElementName_TYPE] = Convert.ToString(tuple.Item1);
                idElement["ID"] = tuple.Item2;
                idList.AddFast(idElement);
            }

            Element wrapperElement = new Element();
            wrapperElement["ITEMS"] = idList;
            topElementList.AddFast(wrapperElement);
        }

        public void AddRelationships(Dictionary<long, List<long>> relatedIdMap)
        {
            // A parent id missing from the map adds nothing. The List<long> value binds to the
            // IEnumerable<long> overload.
            if (relatedIdMap.TryGetValue(_parentId, out var idList))
            {
                AddRelationships(idList);
            }
        }

        public void AddRelationships(long useThisKeyIntoMapInsteadOfParentKey, Dictionary<long, List<long>> relatedIdMap)
        {
            if (relatedIdMap.TryGetValue(useThisKeyIntoMapInsteadOfParentKey, out var idList))
            {
                AddRelationships(idList);
            }
        }

        /// <summary>
        /// The HashSet is passed on as an IEnumerable&lt;long&gt;.
        /// </summary>
        public void AddRelationships(Dictionary<long, HashSet<long>> relatedIdMap)
        {
            if (relatedIdMap.TryGetValue(_parentId, out var relationshipValueSet))
            {
                AddRelationships(relationshipValueSet);
            }
        }

        /// <summary>
        /// Keys are taken only from objects that pass fnFilter. If none pass, the empty list makes
        /// the callee add nothing.
        /// </summary>
        public void AddRelationships<T>(Dictionary<long, List<T>> relatedMap, Func<T, long> fnSelectKey, Predicate<T> fnFilter) where T : DataObject, new()
        {
            if (relatedMap.TryGetValue(_parentId, out var relatedList))
            {
                List<long> idList = new List<long>();

                foreach (var obj in relatedList)
                {
                    if (fnFilter(obj))
                    {
                        idList.Add(fnSelectKey(obj));
                    }
                }

                AddRelationships(idList);
            }
        }

        public void AddRelationships<T>(Dictionary<long, List<T>> relatedMap, Action<Element, T> fnSetElement)
        {
            if (relatedMap.TryGetValue(_parentId, out var relatedList))
            {
                AddRelationships(relatedList, fnSetElement);
            }
        }

        /// <summary>
        /// The caller fills each entry through fnSetElement, so its field names are not fixed here.
        /// </summary>
        public void AddRelationships<T>(List<T> relatedList, Action<Element, T> fnSetElement)
        {
            if (!relatedList.Any()) return;

            ElementList topElementList = GetRelationshipElementList();

            ElementList idList = new ElementList("ID");
            foreach (T item in relatedList)
            {
                Element idElement = new Element();
                fnSetElement(idElement, item);
                idList.AddFast(idElement);
            }

            Element wrapperElement = new Element();
            wrapperElement["ITEMS"] = idList;
            topElementList.AddFast(wrapperElement);
        }

        public void AddRelationship(long relatedToID)
        {
            // An id of 0 is ignored.
            if (relatedToID == 0) return;

            List<long> tmp = new List<long>(1);
            tmp.Add(relatedToID);
            AddRelationships(tmp);
        }

        /// <summary>
        /// Calls GetRelationshipElementList on itemData, which creates an empty list there if it
        /// had none. The other object's wrappers are appended here one by one.
        /// </summary>
        public void AddRelationships(RepositoryRelationshipItemData itemData)
        {
            ElementList topElementList = GetRelationshipElementList();

            foreach (Element childElement in itemData.GetRelationshipElementList())
            {
                topElementList.AddFast(childElement);
            }
        }

        /// <summary>
        /// May return null. Clearing detaches the current element, so the next add starts a new
        /// list.
        /// </summary>
        public Element GetRelationships(bool clear)
        {
            var ret = _relationshipsElement;

            if (clear)
            {
                _relationshipsElement = null;
            }

            return ret;
        }

        internal void SetRelationshipsElement(Element element)
        {
            _relationshipsElement = element;
        }
        #endregion //instance methods

        #region xml methods
        /// <summary>
        /// The reader must sit on an &lt;ItemData&gt; start element or the method throws. On return
        /// it has moved past that element.
        /// </summary>
        public void ReadXml(XmlReader xmlReader)
        {
            if (!string.Equals(xmlReader.Name, XML_ITEMDATA, StringComparison.Ordinal))
            {
                throw new Exception("Unexpected xml element " + xmlReader.Name);
            }

            // attributes in the <ItemData/> element
            if (xmlReader.MoveToFirstAttribute())
            {
                do
                {
                    if (string.Equals(xmlReader.Name, "id", StringComparison.Ordinal))
                    {
                        // Convert.ToInt64 throws if the id attribute is not a valid number.
                        _parentId = Convert.ToInt64(xmlReader.Value);
                    }
                } while (xmlReader.MoveToNextAttribute());
                xmlReader.MoveToElement();
            }

            // An empty <ItemData/> skips child parsing. It then ends with only the
            // final Read.
            if (!XmlReaderUtils.IsEndElement(xmlReader, XML_ITEMDATA))
            {
                // children elements in the <ItemData/> element
                xmlReader.Read();
                while (! XmlReaderUtils.IsEndElement(xmlReader, XML_ITEMDATA))
                {
                    // Only <RELATIONSHIPS> is read; any other child is skipped whole.
                    if (string.Equals(xmlReader.Name, XML_RELATIONSHIPS, StringComparison.Ordinal))
                    {
                        ReadRelationshipsElement(xmlReader);
                    }
                    else
                    {
                        xmlReader.Skip();
                    }
                }
            }

            xmlReader.Read();
        }

        private void ReadRelationshipsElement(XmlReader xmlReader)
        {
            if (!XmlReaderUtils.IsEndElement(xmlReader, XML_RELATIONSHIPS))
            {
                // there are values inside <RELATIONSHIPS/>
                xmlReader.Read();
                while (!XmlReaderUtils.IsEndElement(xmlReader, XML_RELATIONSHIPS))
                {
                    // this is a new ElementList
                    _relationshipsElement = new Element();
                    // Each child replaces the field, so only the last one read remains.
                    // WriteRelationshipsElement writes a single Element here, so a round trip
                    // keeps it.
                    _relationshipsElement.ReadXml(xmlReader);

                    // next ElementList inside of <RELATIONSHIPS/>
                    xmlReader.Read();
                }
            }

            // finished reading <RELATIONSHIPS/>
            xmlReader.Read();
        }

        /// <summary>
        /// The id attribute is always written. &lt;RELATIONSHIPS&gt; appears only when a
        /// relationship element exists.
        /// </summary>
        public void WriteXml(XmlWriter xmlWriter)
        {
            xmlWriter.WriteStartElement(XML_ITEMDATA);
            xmlWriter.WriteAttributeString("id", Convert.ToString(_parentId));

            WriteRelationshipsElement(xmlWriter);

            xmlWriter.WriteEndElement();
        }

        private void WriteRelationshipsElement(XmlWriter xmlWriter)
        {
            if (_relationshipsElement == null) return;

            // <RELATIONSHIPS/>
            xmlWriter.WriteStartElement(XML_RELATIONSHIPS);

            _relationshipsElement.WriteXml(xmlWriter);

            // close <RELATIONSHIPS/>
            xmlWriter.WriteEndElement();
        }
        #endregion //xml methods
    }
}
