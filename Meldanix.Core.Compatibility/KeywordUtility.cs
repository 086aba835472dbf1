/*
 * Turns keyword XML and element lists into KeywordRecordList objects whose records follow the
 * record types of a document type, a folder type or another keyword type container. It also
 * rewrites keyword XML from one element layout to another with XSLT. Two XML parsers do the main
 * work. One reads root-level QueryKeyword and QueryRecord nodes, the other reads Element nodes
 * matched by their TypeID or GroupID PROPERTY children. Each parser walks the container's record
 * types and branches on storage type: Dynamic gives one record holding every matching keyword,
 * DynamicSingle gives one record with at most one keyword per type, and Static gives one record
 * per matching group node. Every method is static and no state is shared between calls.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;
using System.Xml;
using System.Xml.Xsl;
using Meldanix.Common.Core.Keywords;
using Meldanix.Keywords;
using Meldanix.Types;
using KeywordRecord = Meldanix.Common.Core.Keywords.KeywordRecord;

namespace Meldanix.Core.Compatibility
{
    // The Core keyword types that KeywordType and the keyword records of a session give.
    using Keyword = Meldanix.Common.Core.Keywords.Keyword;

    /// <summary>
    /// Holds only static methods and no fields, so its methods can be called in any order and from
    /// any session.
    /// </summary>
    public class KeywordUtility
    {
        /// <summary>
        /// Looks the document type up by ID among the session's document types, then hands the XML
        /// to the QueryKeyword parser with that type as the container.
        /// </summary>
        public static KeywordRecordList GetDocumentKeywordRecordListFromXml(Session session, string keywordXml, long docTypeId)
        {
            DocumentType docType = DocumentType.GetDocumentTypes(session).Find(docTypeId);
            return GetKeywordRecordListFromXml(session, keywordXml, (IKeywordTypeContainer)docType);
        }

        /// <summary>
        /// Works like the document variant, but uses the session's folder types as the container.
        /// </summary>
        public static KeywordRecordList GetFolderKeywordRecordListFromXml(Session session, string keywordXml, long folderTypeId)
	    {
            FolderType folderType = FolderType.GetFolderTypes(session).Find(folderTypeId);
            return GetKeywordRecordListFromXml(session, keywordXml, folderType);
	    }

        /// <summary>
        /// Parses the Element/PROPERTY layout. Only Dynamic, DynamicSingle and Static record types
        /// add records, so other storage types give nothing. Keyword values come from
        /// CreateKeywordFromElementCollection.
        /// </summary>
        public static KeywordRecordList GetKeywordRecordListFromElementCollectionXml(Session session, string keywordXML, IKeywordTypeContainer keywordTypeContainer)
        {
            var krList = new KeywordRecordList();
            XmlDocument xDoc = new XmlDocument();
            // With no resolver, the loader does not fetch external entities or DTDs named in the
            // input.
            xDoc.XmlResolver = null;
            xDoc.SecureLoadXml(keywordXML);

            foreach (KeywordRecordType krType in keywordTypeContainer.KeywordRecordTypes)
            {
                var ktList = krType.KeywordTypes;
                // All keyword types of this record type feed one record, and the record is added
                // even when no element matched.
                if (krType.Type == KeywordStorageType.Dynamic)
                {
                    var kRecord = krType.CreateKeywordRecord(session);
                    foreach (KeywordType kType in ktList)
                    {
                        // The .// path searches the whole document from its root. For keyword type
                        // ID 42 it matches every Element at any depth whose TypeID property text
                        // is "42", including elements nested inside a group element.
                        XmlNodeList elemNodes = xDoc.SelectNodes(string.Format(".//Element[PROPERTY[@NAME=\"TypeID\"] = \"{0}\"]", kType.ID));
                        if (elemNodes != null)
                        {
                            foreach (XmlNode xmlNode in elemNodes)
                            {
                                var kwd = CreateKeywordFromElementCollection(session, kType, xmlNode);
                                // Skips a keyword already in the record, so repeated elements with
                                // the same value do not add duplicates.
                                if (kRecord.Keywords.IsKeywordPresent(kwd) == false)
                                {
                                    kRecord.AddKeyword(kwd);
                                }
                            }
                        }
                    }
                    krList.Add(kRecord);
                }
                else if (krType.Type == KeywordStorageType.DynamicSingle)
                {
                    // SelectSingleNode returns the first match in document order, so only one
                    // keyword per type is used. Types with no matching element are left unset, and
                    // the record is still marked not new.
                    var kRecord = krType.CreateKeywordRecord(session);
                    foreach (KeywordType kType in ktList)
                    {
                        XmlNode elemNode = xDoc.SelectSingleNode(".//Element[PROPERTY[@NAME=\"TypeID\"] = \"" + kType.ID.ToString() + "\"]");
                        if (elemNode != null)
                        {
                            var kwd = CreateKeywordFromElementCollection(session, kType, elemNode);
                            kRecord.SetKeyword(kwd);
                        }
                    }
                    kRecord.IsNew = false;
                    krList.Add(kRecord);
                }
                else if (krType.Type == KeywordStorageType.Static)
                {
                    // Each Element whose GroupID property equals this record type's ID becomes its
                    // own record, so two groups carrying the same GroupID give two records.
                    foreach (XmlNode xmlNode in xDoc.SelectNodes(".//Element[PROPERTY[@NAME=\"GroupID\"] = \"" + krType.ID.ToString() + "\"]"))
                    {
                        var kRecord = krType.CreateKeywordRecord(session);
                        // Reads the first descendant PROPERTY named ID. Convert.ToInt64 throws
                        // FormatException on non-numeric text.
                        long id = Convert.ToInt64(xmlNode.SelectSingleNode(".//PROPERTY[@NAME=\"ID\"]").InnerText);
                        // Only IDs of 1 or more mark the record as existing. A value of 0 or -1
                        // leaves it new, with its default ID.
                        if (id >= 1)
                        {
                            kRecord.ID = id;
                            kRecord.IsNew = false;
                        }
                        foreach (KeywordType kType in ktList)
                        {
                            // The search is relative to the group node, so only keywords inside
                            // this group's element are used, and the first one per type wins.
                            var elemNode = xmlNode.SelectSingleNode(".//Element[PROPERTY[@NAME=\"TypeID\"] = \"" + kType.ID.ToString() + "\"]");
                            if (elemNode != null)
                            {
                                var kwd = CreateKeywordFromElementCollection(session, kType, elemNode);
                                kRecord.SetKeyword(kwd);
                            }
                        }
                        krList.Add(kRecord);
                    }

                }
            }
            return krList;
        }

        /// <summary>
        /// Builds a keyword from one Element node. Its child nodes are found by their NAME
        /// attribute, whatever their element name. For currency types, the currency format is set
        /// before the value.
        /// </summary>
        private static Keyword CreateKeywordFromElementCollection(Session session, KeywordType keywordType, XmlNode keywordNode)
        {
            var kwd = keywordType.CreateKeyword(session);
            // The currencyFormat child is optional. When it is absent, the keyword keeps whatever
            // currency format CreateKeyword gave it.
            if (keywordType.DataType == KeywordDataType.Currency)
            {
                XmlNode currencyFormatNode = keywordNode.SelectSingleNode("*[@NAME=\"currencyFormat\"]");
                if (currencyFormatNode != null)
                {
                    // The format text must be an integer ID, which the session's currency format
                    // provider resolves.
                    long formatId = Convert.ToInt64(currencyFormatNode.InnerText);
                    kwd.CurrencyFormat = (Meldanix.Common.Core.CurrencyFormat)session.CurrencyFormatProvider.GetCurrencyFormatByID(formatId);
                }
            }

            // A Value child is required. When it is missing, reading InnerText throws
            // NullReferenceException.
            XmlNode valueNode = keywordNode.SelectSingleNode("*[@NAME=\"Value\"]");
            // For float and currency values, commas become dots before the normalized parse, so
            // "1234,56" is passed as "1234.56". Text of other types is passed unchanged.
            if (keywordType.DataType == KeywordDataType.Float || keywordType.DataType == KeywordDataType.Currency)
            {
                string elementCollectionValue = valueNode.InnerText.Replace(",", ".");
                kwd.SetNormalizedString(elementCollectionValue);
            }
            else
            {
                kwd.SetNormalizedString(valueNode.InnerText);
            }
            return kwd;
        }

        /// <summary>
        /// Parses the QueryKeyword layout, with Keywords as the root element. Unlike the Element
        /// parser, values go through SetLocalizedString inside CreateKeyword, and keyword types
        /// with no node still get an empty keyword.
        /// </summary>
        public static KeywordRecordList GetKeywordRecordListFromXml(Session session, string keywordXml, IKeywordTypeContainer keywordTypeContainer)
        {
            var krList = new KeywordRecordList();
            XmlDocument xDoc = new XmlDocument();
            xDoc.XmlResolver = null;
            xDoc.SecureLoadXml(keywordXml);

            foreach (KeywordRecordType krType in keywordTypeContainer.KeywordRecordTypes)
            {
                var ktList = krType.KeywordTypes;
                if (krType.Type == KeywordStorageType.Dynamic)
                {
                    var kRecord = krType.CreateKeywordRecord(session);
                    foreach (KeywordType kType in ktList)
                    {
                        // Absolute child steps match only QueryKeyword nodes directly under the
                        // root. For type ID 7 the path is /Keywords/QueryKeyword[@ID="7"], so
                        // keywords inside a QueryRecord are not picked up here.
                        var elemNodes = xDoc.SelectNodes("/Keywords/QueryKeyword[@ID=\"" + kType.ID.ToString() + "\"]");
                        if (elemNodes != null)
                        {
                            foreach (XmlNode xmlNode in elemNodes)
                            {
                                var keywordNode = CreateKeyword(session, kType, xmlNode);
                                if (kRecord.Keywords.IsKeywordPresent(keywordNode) == false)
                                {
                                    kRecord.AddKeyword(keywordNode);
                                }
                            }
                            
                        }
                    }
                    krList.Add(kRecord);
                }
                else if (krType.Type == KeywordStorageType.DynamicSingle)
                {
                    // One record per DynamicSingle type, flagged not new. Every keyword type in it
                    // is set, because a missing node (null) gives an empty value.
                    var kRecord = krType.CreateKeywordRecord(session);
                    foreach (KeywordType kType in ktList)
                    {
                        XmlNode elemNode = xDoc.SelectSingleNode("/Keywords/QueryKeyword[@ID=\"" + kType.ID.ToString() + "\"]");
                        // A null node is allowed here: CreateKeyword then sets an empty localized
                        // string.
                        var keywordNode = CreateKeyword(session, kType, elemNode);
                        kRecord.SetKeyword(keywordNode);
                    }
                    kRecord.IsNew = false;
                    krList.Add(kRecord);
                }
                else if (krType.Type == KeywordStorageType.Static)
                {
                    // Each QueryRecord whose ID attribute equals this record type's ID becomes its
                    // own record.
                    foreach (XmlNode xmlNode in xDoc.SelectNodes("/Keywords/QueryRecord[@ID=\"" + krType.ID.ToString() + "\"]"))
                    {
                        var kRecord = krType.CreateKeywordRecord(session);
                        // The InstanceID attribute is required. If it is missing, Attributes
                        // returns null and reading Value throws. Only positive values mark the
                        // record as existing.
                        long id = Convert.ToInt64(xmlNode.Attributes["InstanceID"].Value);
                        if (id > 0)
                        {
                            kRecord.ID = id;
                            kRecord.IsNew = false;
                        }
                        // The result of TryParse is ignored. A missing or malformed InstanceGuid
                        // leaves gid at default(Guid), and that value is still assigned.
                        Guid.TryParse(xmlNode.Attributes["InstanceGuid"]?.Value, out Guid gid);
                        kRecord.InstanceID = gid;
                        foreach (KeywordType kType in ktList)
                        {
                            // The lookup is relative to this QueryRecord, so a keyword type
                            // without a child node in this record gets an empty keyword.
                            var elemNode = xmlNode.SelectSingleNode("QueryKeyword[@ID=\"" + kType.ID.ToString() + "\"]");
                            var keywordNode = CreateKeyword(session, kType, elemNode);
                            kRecord.SetKeyword(keywordNode);
                        }
                        krList.Add(kRecord);
                    }
                }
            }
            return krList;
        }
        /// <summary>
        /// Sorts the elements into records. An element with a GroupID becomes a static record built
        /// from its nested "keywords" list. An element whose keyword type belongs to a
        /// DynamicSingle record type of the document type is merged into that type's single record.
        /// Every other element goes into one standalone record, which is added last.
        /// </summary>
        public static KeywordRecordList getKeywordRecordListFromElementList(Session session, DocumentType docType, ElementList keywords)
        {
            KeywordRecordList krList = new KeywordRecordList();
            KeywordList standaloneKeywords = new KeywordList();
            // Keeps one record per DynamicSingle record type. A record joins krList when it is
            // first created, so the list order follows the first time each type appears.
            Dictionary<KeywordRecordType, KeywordRecord> krTypeKRecords = new Dictionary<KeywordRecordType, KeywordRecord>();

            foreach (Element kwdElem in keywords)
            {
                // The GroupID is converted to a long and looked up among the document type's
                // record types. The nested "keywords" value must be an ElementList, or the cast
                // throws InvalidCastException.
                if (kwdElem.Properties.Contains("GroupID"))
                {
                    // its a static record
                    KeywordRecord kRecord = docType.KeywordRecordTypes.Find(Convert.ToInt64(kwdElem["GroupID"])).CreateKeywordRecord(session);
                    foreach (Element kElem in (ElementList)kwdElem["keywords"])
                    {
                        kRecord.SetKeyword(getKeywordFromElement(session, kElem));
                    }
                    krList.Add(kRecord);
                }
                else
                {
                    Keyword keyword = getKeywordFromElement(session, kwdElem);
                    IKeywordRecordType krType = null;
                    // Short-circuit order matters. The record type lookup runs only for a non-null
                    // keyword, and krType.Type is read only when the lookup succeeds. Dynamic or
                    // Static record types, and keyword types with no record type, fall to the
                    // standalone branch.
                    if (keyword != null && docType.GetKeywordRecordTypeForKeywordType(keyword.KeywordType, out krType) && krType.Type == KeywordStorageType.DynamicSingle)
                    {
                        KeywordRecordType krecType = (KeywordRecordType)krType;
                        KeywordRecord kRecord;
                        if (!krTypeKRecords.TryGetValue(krecType, out kRecord))
                        {
                            kRecord = krecType.CreateKeywordRecord(session);
                            krTypeKRecords.Add(krecType, kRecord);
                            krList.Add(kRecord);
                        }
                        kRecord.SetKeyword(keyword);
                    }
                    else
                    {
		                standaloneKeywords.Add(getKeywordFromElement(session, kwdElem));
                    }
                }
            }
            // The standalone record is created only when at least one keyword fell through to it.
            if (standaloneKeywords.Count > 0 )
            {
                KeywordRecord kRecord = KeywordRecordType.StandaloneKeywordRecordType.CreateKeywordRecord(session, standaloneKeywords);
                krList.Add(kRecord);
            }
            return krList;
        }
        /// <summary>
        /// Builds a keyword from the element's TypeID and Value entries. It resolves the keyword
        /// type through the session's data source name.
        /// </summary>
        static Keyword getKeywordFromElement(Session session, Element kwdElem)
        {
            long id = Convert.ToInt64(kwdElem["TypeID"]);
            string val = Convert.ToString(kwdElem["Value"]);
            // Convert.ToInt64 throws on non-numeric TypeID text. The value is read as a string and
            // parsed in normalized form.
            Keyword kwd = KeywordType.FromID(session.DataSourceName, id).CreateKeyword(session);
            kwd.SetNormalizedString(val);
            // The CurrencyFormat entry is read only for currency keywords, after the value has
            // been set.
            if (kwd.DataType == KeywordDataType.Currency)
            {
                long fmt = Convert.ToInt64(kwdElem["CurrencyFormat"]);
                kwd.CurrencyFormat = (Meldanix.Common.Core.CurrencyFormat)session.CurrencyFormatProvider.GetCurrencyFormatByID(fmt);
            }
            return kwd;
        }
        /// <summary>
        /// Builds a keyword from one QueryKeyword node, or from null when the XML has none for this
        /// type.
        /// </summary>
        static Keyword CreateKeyword(Session session, KeywordType keywordType, XmlNode keywordNode)
        {
            var kwd = keywordType.CreateKeyword(session);
            // A null node gives a keyword with an empty localized value, so callers can set every
            // keyword type of a record.
            if (keywordNode == null)
            {
                kwd.SetLocalizedString(String.Empty);
            }
            else
            {
                //Check for Currency Format
                XmlAttribute curFormatNode = keywordNode.Attributes["CURRENCYFORMAT"];
                // The CURRENCYFORMAT attribute is applied whenever it is present, without checking
                // the keyword's data type. It is set before the value.
                if (curFormatNode != null)
                {
                    long formatId = Convert.ToInt64(curFormatNode.InnerText);
                    kwd.CurrencyFormat = (Meldanix.Common.Core.CurrencyFormat)session.CurrencyFormatProvider.GetCurrencyFormatByID(formatId);
                }
                // The node's text is parsed in localized form, unlike the Element parser, which
                // uses the normalized form.
                kwd.SetLocalizedString(keywordNode.InnerText);
            }

            return kwd;
        }

        /// <summary>
        /// Serializes the list with ServiceObjectToXml, then transforms it into the
        /// ElementCollection/Element/PROPERTY layout that the Element parser's paths search. The
        /// stylesheet text is rebuilt on each call.
        /// </summary>
        public static string ConvertKeywordElementListToElementCollectionXml(ElementList keywordGroupList)
        {
            var light = Meldanix.Public.Utility.ServiceObjectToXml(keywordGroupList, SerializationContext.Empty);
            // The root collection becomes ElementCollection. Each item becomes an Element named
            // KeywordGroup, with one PROPERTY per child element holding its text. The
            // KeywordTypeCollection child is the exception: it becomes a PROPERTY holding one
            // Element named KeywordType per KeywordType child.
            String Xsl =
                                @"<xsl:stylesheet version=""1.0"" xmlns:xsl=""http://www.w3.org/1999/XSL/Transform"">
                                  <xsl:output omit-xml-declaration=""yes""/>

                                  <xsl:template match=""{0}Collection"">
                                    <ElementCollection>
                                      <xsl:apply-templates select=""{0}""/>
                                    </ElementCollection>
                                  </xsl:template>

                                  <xsl:template match=""{0}"">
                                    <Element NAME=""KeywordGroup"">
                                      <xsl:for-each select=""child::*"">
                                        <xsl:if test=""name() != 'KeywordTypeCollection'"">
                                          <PROPERTY NAME=""{{name()}}"">
                                            <xsl:value-of select="".""/>
                                          </PROPERTY>
                                        </xsl:if>
                                      </xsl:for-each>
                                      <xsl:apply-templates select=""KeywordTypeCollection""/>
                                    </Element>
                                  </xsl:template>

                                  <xsl:template match=""KeywordTypeCollection"">
                                    <PROPERTY NAME=""KeywordTypeCollection"">
                                      <xsl:for-each select=""KeywordType"">
                                        <Element NAME=""KeywordType"">
                                          <xsl:for-each select=""child::*"">
                                            <PROPERTY NAME=""{{name()}}"">
                                              <xsl:value-of select="".""/>
                                            </PROPERTY>
                                          </xsl:for-each>
                                        </Element>
                                      </xsl:for-each>
                                    </PROPERTY>
                                  </xsl:template>
                                </xsl:stylesheet>";
            // String.Format fills {0} with the collection type. The doubled braces in {{name()}}
            // become {name()}, an XSLT attribute value template. If the collection type were
            // Group, the templates would match GroupCollection and Group.
            Xsl = String.Format(Xsl, keywordGroupList.CollectionType); 
            XmlDocument LightList = new XmlDocument();
            LightList.XmlResolver = null;
            // Keeps whitespace-only text in the serialized input, so value-of copies property
            // values with their spaces.
            LightList.PreserveWhitespace = true;
            LightList.SecureLoadXml(light);

            XmlDocument XslX = new XmlDocument();
            XslX.XmlResolver = null;
            XslX.SecureLoadXml(Xsl);

            using (StringWriter sw = new StringWriter())
            {
                // A new XslCompiledTransform is built and compiled on each call, and nothing is
                // cached.
                XslCompiledTransform xsltScan = new XslCompiledTransform();
                xsltScan.Load(XslX);
                xsltScan.Transform(LightList, null, sw);
                // The replacement matches only that exact literal, which the stylesheet always
                // emits in that form. Every PROPERTY named Static gains xml:space="preserve".
                var output = sw.ToString();
                // the Static property keeps its whitespace
                return Regex.Replace(
                    output,
                    "<PROPERTY NAME=\"Static\">",
                    "<PROPERTY NAME=\"Static\" xml:space=\"preserve\">"
                );
            }
        }
        /// <summary>
        /// Rewrites ElementCollection XML into a KeywordRecordCollection. The first KeywordRecord,
        /// with GroupID 0 and ID -1, gathers the keywords of every Element whose Type property text
        /// equals 3, and it is emitted even when none match. Each other Element with a Type
        /// property gets its own KeywordRecord, with ID 0. Elements without a Type property are
        /// dropped.
        /// </summary>
        public static string ConvertVerboseToLightElementXml(string verboseElementList)
        {
            // GroupID is taken from the first PROPERTY child, whatever its name. Keyword elements
            // come only from a KeywordTypeCollection property. From those, DataLength, DataType,
            // Value and currencyFormat are copied by name, Name becomes TypeName and ID becomes
            // TypeID, and all others are dropped. Text children have no NAME attribute, so they
            // emit nothing.
            string Xsl =
            @"<xsl:stylesheet version=""1.0"" xmlns:xsl=""http://www.w3.org/1999/XSL/Transform"">
                                <xsl:output omit-xml-declaration=""yes""/>
                                <xsl:template match=""ElementCollection"">
                                <KeywordRecordCollection>
                                  <KeywordRecord>
                                    <xsl:element name=""GroupID"">0</xsl:element>
                                    <xsl:element name=""ID"">-1</xsl:element>
                                    <KeywordCollection isList=""true"">
                                        <xsl:for-each select=""//ElementCollection/Element[PROPERTY[@NAME='Type' and text()=3]]"">
                                            <xsl:for-each select=""child::*"">
                                                <xsl:call-template name=""PROPERTY"">
                                                </xsl:call-template>
                                            </xsl:for-each>
                                        </xsl:for-each>
                                    </KeywordCollection>
                                  </KeywordRecord>
                                  <xsl:for-each select=""//ElementCollection/Element[PROPERTY[@NAME='Type' and text()!=3]]"">
                                  <KeywordRecord>
                                  <xsl:element name=""GroupID""> <xsl:value-of select=""PROPERTY[1]""/></xsl:element>
                                  <xsl:element name=""ID"">0</xsl:element>
                                  <KeywordCollection isList=""true"">
                                    <xsl:for-each select=""child::*"">
                                        <xsl:call-template name=""PROPERTY"">
                                        </xsl:call-template>
                                    </xsl:for-each>
                                  </KeywordCollection>
                                  </KeywordRecord>
                                  </xsl:for-each>
                                </KeywordRecordCollection>
                              </xsl:template>
                                  <xsl:template name=""PROPERTY"">
                                    <xsl:if test=""@NAME = 'KeywordTypeCollection'"">
                                      <xsl:for-each select=""child::*"">
                                        <Keyword>
                                        <xsl:for-each select=""child::node()"">
                                          <xsl:call-template name=""DataField"">
                                            <xsl:with-param name=""TagName"" select=""@NAME""/>
                                            <xsl:with-param name=""TagValue"" select=""text()""/>
                                          </xsl:call-template>
                                        </xsl:for-each>
                                        </Keyword>
                                      </xsl:for-each>
                                    </xsl:if>
                                  </xsl:template>
                                  <xsl:template name=""DataField"">
                                    <xsl:param name=""TagName""/>
                                    <xsl:param name=""TagValue""/>
                                    <!--Only select tags for DataLength, DataType, TypeID, TypeName and Value -->
                                    <xsl:choose>
                                        <xsl:when test=""$TagName = 'DataLength' or $TagName = 'DataType' or $TagName = 'Value' or $TagName = 'currencyFormat'"">
                                            <!--&lt;<xsl:value-of select=""$TagName""/>&gt;<xsl:value-of select=""$TagValue""></xsl:value-of>&lt;/<xsl:value-of select=""$TagName""/>&gt;-->
                                            <xsl:element name=""{$TagName}""><xsl:value-of select=""$TagValue""></xsl:value-of></xsl:element>
                                        </xsl:when>
                                        <xsl:when test=""$TagName = 'Name'"">
                                            <xsl:element name=""TypeName""><xsl:value-of select=""$TagValue""></xsl:value-of></xsl:element>
                                        </xsl:when>
                                        <xsl:when test=""$TagName = 'ID'"">
                                            <xsl:element name=""TypeID""><xsl:value-of select=""$TagValue""></xsl:value-of></xsl:element>
                                        </xsl:when>
                                    </xsl:choose>
                                  </xsl:template>                                
                          </xsl:stylesheet>";

            XmlDocument verboseList = new XmlDocument();
            verboseList.XmlResolver = null;
            // Whitespace in the input is kept, so property text reaches the output with its
            // spacing.
            verboseList.PreserveWhitespace = true;
            verboseList.SecureLoadXml(verboseElementList);

            XmlDocument XslX = new XmlDocument();
            XslX.XmlResolver = null;
            XslX.SecureLoadXml(Xsl);

            // The transform writes into a StringWriter, and the result string is returned without
            // an XML declaration, because the stylesheet's output setting omits it.
            using (StringWriter sw = new StringWriter())
            {
                XslCompiledTransform xsltScan = new XslCompiledTransform();
                xsltScan.Load(XslX);
                xsltScan.Transform(verboseList, null, sw);
                return sw.ToString();
            }
        }
    }
}
