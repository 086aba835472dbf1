/*
 * Holds a process-wide list of IDoc configuration entries and keeps it in step with the XML file
 * named by the "configFile" app setting. Read walks that file once with a forward-only reader. It
 * builds one IDocInfo per idoc element and hands each child element (mappings, overrides, object
 * keys, filters) to the entry being built, with ReadComponents and ReadQuery parsing nested
 * complex keys. Write truncates the file and re-serializes the in-memory list through the filter,
 * key and query helpers, using element names that Read matches case-insensitively. Loading, list
 * changes and writing all take syncLock, and the initialized flag stops a second parse after a
 * successful load. Session separately caches a connection opened from app settings on first use.
 */
using System;
using System.IO;
using System.Collections;
using System.Xml;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Configuration;
using Meldanix.Logging.Legacy;
using Meldanix.Logging;
using Meldanix.Core;

namespace Meldanix.SAPIntegration.BIC
{
    /// <summary>
    /// Contains the IDoc Configuration values in memory.
    /// </summary>
    public class Config
    {

        /// <summary>
        /// The default data source name.
        /// </summary>
        private const string dataSourceName = "SAP";
        /// <summary>
        /// The default user name.
        /// </summary>
        private const string userName = "MANAGER";
        /// <summary>
        /// The default password.
        /// </summary>
        private const string password = "PASSWORD";

        /// <summary>
        /// Default connection using the configured values
        /// </summary>
        private static Meldanix.Core.Session _session;
        /// <summary>
        /// Gets and Sets the user connection based on the Config Values
        /// </summary>
        
        public static Meldanix.Core.Session Session
        {
            // Connects lazily on first access and then hands back the cached session on every
            // later call.
            get
            {
                if(_session == null)
                {
                    lock (syncLock)
                    {
                        // The data source, user name and password come from the application
                        // settings, and the AppSettings indexer yields null for any key that is
                        // missing.
                        _session = Meldanix.Core.Session.Connect(ConfigurationManager.AppSettings["dmsDataSource"], ConfigurationManager.AppSettings["username"],ConfigurationManager.AppSettings["password"], true);
                    }
                }
                return _session;
            }
            set
            {
                // Replaces the cached session; assigning null makes the next get connect again.
                _session = value;
            }
        }

        /// <summary>
        /// List of all IDoc objects which have been configured.
        /// </summary>
        private static IDocInfoList idocList = new IDocInfoList();

        /// <summary>
        /// object protection for multithreading.
        /// </summary>
        private static object syncLock = new object();


        /// <summary>
        /// If this flag has been set, then we have read the configuration file successfully.
        /// </summary>
        private static bool initialized;

        /// <summary>
        /// Constructor which initializes the object.
        /// </summary>
        static Config()
        {

            // Starts unloaded, so the first GetIDocInformation call triggers the file parse.
            initialized = false;
        }

        /// <summary>
        /// Gets the IDoc Info items from the config file.
        /// </summary>
        /// <returns>List of IDoc Information</returns>
        public static IDocInfoList GetIDocInformation()
        {

            // The outer check avoids taking the lock once loading is done. The inner check covers
            // a thread that waited while another finished Read. Read locks syncLock again, which
            // is fine because Monitor locks are re-entrant.
            if (!initialized)
            {
                lock (syncLock)
                {
                    if (!initialized)
                        Read();
                }
            }
            // Returns the shared list itself, so later AppendIDoc and RemoveIDoc calls are visible
            // through this reference.
            return idocList;
        }

        /// <summary>
        /// Add an IDoc Info item to the list.
        /// </summary>
        /// <param name="info"></param>
        public static void AppendIDoc(IDocInfo info)
        {

            // Changes only the in-memory list, and nothing reaches disk until Write. If this runs
            // before the first load, Read later adds the file's entries after this one.
            lock (syncLock)
            {
                idocList.Add(info);
            }
        }

        /// <summary>
        /// Removes an IDoc Info item from the list IDoc that have been configured are stored
        /// </summary>
        /// <param name="info"></param>
        public static void RemoveIDoc(IDocInfo info)
        {

            lock (syncLock)
            {
                idocList.Remove(info);
            }
        }

        /// <summary>
        /// This reads the various ObjectKey components defined in the XML
        /// </summary>
        /// <returns></returns>
        public static IDocObjectKeyComponentList ReadComponents(ref System.Xml.XmlTextReader reader)
        {
            // Expects the reader to be on the objectKey element or one of its attributes, and
            // returns with it on the node that ended the KeyComponent run.
            IDocObjectKeyComponentList ret = new IDocObjectKeyComponentList();
            string strUpper = "";

            // Moves from the objectKey attribute to its first child. Whitespace is switched off in
            // Read, so that child is the first KeyComponent.
            reader.Read();

            // KeyComponent end elements also match here and pass through with no effect. For
            // example, CONST content is read, the read below lands on </KeyComponent>, and the
            // loop runs once more with no attributes before moving on. The run stops at
            // </objectKey>.
            while (reader.Name.ToUpper() == "KEYCOMPONENT")
            {
                while (reader.MoveToNextAttribute())
                {
                    // Each attribute's value, not its name, decides the component type. Once a
                    // component is read the reader has left the attributes, so later attributes on
                    // that element are not examined.
                    strUpper = reader.Value.ToUpper();

                    if (strUpper == "CONST")
                    {
                        ConstKey constKey = new ConstKey();
                        // Steps from the attribute into the element's content; for a CONST written
                        // by WriteObjectKeyList this is the CDATA node, whose Value is the raw
                        // constant.
                        reader.Read();
                        constKey.Constant = reader.Value;
                        ret.Add(constKey);
                    }
                    else if (strUpper == "PATH")
                    {
                        XPathKey xpathKey = new XPathKey();
                        reader.Read();
                        xpathKey.XPath = reader.Value;
                        ret.Add(xpathKey);
                    }
                    else if (strUpper == "QUERY")
                    {
                        // ReadQuery starts from this attribute position and returns on the
                        // </Query> end element, which this loop then passes over.
                        QueryKey queryKey = ReadQuery(ref reader);
                        ret.Add(queryKey);
                    }
                }
                reader.Read();
            }
            return ret;
        }

        /// <summary>
        /// This reads the query information defining the SQL statements we are going to generate
        /// </summary>
        /// <returns></returns>
        public static QueryKey ReadQuery(ref System.Xml.XmlTextReader reader)
        {
            QueryKey query = new QueryKey();
            // Tracks whether a RecordSelection attribute has been seen; until then each attribute
            // pass resets SelectType to First.
            bool useDefaultRecSel = true;

            //query keytype="QUERY" table="DOCUMENTS" 
            reader.Read();

            // Reading from the keytype attribute lands on the Query element. Its attributes are
            // then matched by upper-cased name in any order.
            while (reader.MoveToNextAttribute())
            {
                string attribName = reader.Name.ToUpper();
                if (attribName == "TABLE")
                {
                    query.TableName = reader.Value;
                }
                if (attribName == "RETURNCOLUMN")
                {
                    query.ReturnColumn = reader.Value;
                }
                if (attribName == "RECORDSELECTION")
                {
                    useDefaultRecSel = false;
                    QueryKey.RecordSelection refType = QueryKey.RecordSelection.First;
                    // If parsing fails, TryParse sets refType to the enum's zero value rather than
                    // keeping First.
                    Enum.TryParse<QueryKey.RecordSelection>(reader.Value, true, out refType);
                    query.SelectType = refType;
                }
                // This runs on every attribute pass. Attributes before RecordSelection set First,
                // and RecordSelection then overwrites it. With no attributes at all, SelectType
                // keeps whatever QueryKey starts with.
                if (useDefaultRecSel)
                {
                    query.SelectType = QueryKey.RecordSelection.First;
                }
            }
            // Moves to the first QueryItem child, or to </Query> when there are none.
            reader.Read();


            // QueryItem elements written by WriteQueryKey are empty elements with no end tag, so
            // each read moves straight to the next item. The loop ends on </Query>.
            while (reader.Name.ToUpper() == "QUERYITEM")
            {
                string queryType = "";
                string queryVal = "";
                string queryClause = "";
                string queryConnector = "";
                while (reader.MoveToNextAttribute())
                {
                    if (reader.Name.ToUpper() == "QUERYTYPE")
                    {
                        queryType = reader.Value;
                    }
                    if (reader.Name.ToUpper() == "VAL")
                    {
                        queryVal = reader.Value;
                    }
                    if (reader.Name.ToUpper() == "CLAUSE")
                    {
                        queryClause = reader.Value;
                    }
                    if (reader.Name.ToUpper() == "CONNECTOR")
                    {
                        queryConnector = reader.Value;
                    }
                }
                // An item without QueryType is skipped; an unrecognised QueryType makes Enum.Parse
                // throw, and that exception leaves Read.
                if (queryType != "")
                {
                    SAPQueryInfo.QueryType ret = (SAPQueryInfo.QueryType)Enum.Parse(typeof(SAPQueryInfo.QueryType), queryType, true);


                    query.AddQueryInfo(ret, queryClause, queryVal, queryConnector);
                }
                reader.Read();
            }
            return query;
        }

        /// <summary>
        /// Reads the configuration file and saves the results.
        /// </summary>
        public static void Read()
        {
            // The same check-lock-check pattern as GetIDocInformation lets Write and
            // GetIDocInformation call this freely while already holding syncLock.
            if (!initialized)
            {
                lock (syncLock)
                {
                    if (!initialized)
                    {
                        // OpenOrCreate creates an empty file when none exists, and FileShare.None
                        // keeps other openers out while parsing. A null "configFile" setting makes
                        // the FileStream constructor throw.
                        using (FileStream TextInput = new FileStream(ConfigurationManager.AppSettings["configFile"] , System.IO.FileMode.OpenOrCreate, System.IO.FileAccess.Read, System.IO.FileShare.None))
                        {
                            System.Xml.XmlTextReader reader = new System.Xml.XmlTextReader(TextInput);
                            reader.DtdProcessing = DtdProcessing.Ignore;
                            // Whitespace nodes must be suppressed because the loops below compare
                            // the name of the very next node. An indented file would otherwise
                            // stop the KeyComponent, QueryItem and Filter loops early.
                            reader.WhitespaceHandling = WhitespaceHandling.None;
                            bool more = true;

                            // Only this first read is guarded, so an unreadable document start
                            // just yields no entries; failures from later reads propagate.
                            try
                            {
                                more = reader.Read();
                            }
                            catch
                            {
                                more = false;
                            }

                            // The entry being built, which stays null until the first idoc
                            // element, so every handled child element must come after an idoc
                            // element.
                            IDocInfo current = null;

                            while (more)
                            {
                                // IsStartElement calls MoveToContent first, so non-content nodes
                                // are skipped before the name test.
                                if (reader.IsStartElement())
                                {
                                    if (reader.Name.ToUpper() == "IDOC")
                                    {
                                        // A new idoc element is what commits the previous entry;
                                        // the final entry is committed after the loop.
                                        if (current != null)
                                        {
                                            idocList.Add(current);
                                        }
                                        current = new IDocInfo();
                                        more = reader.Read();
                                    }
                                    else if (reader.Name.ToUpper() == "MAPPING")
                                    {
                                        string sapField = "";
                                        string keyTypeName = "";
                                        string sapDataPath = "";
                                        // Attribute names are matched case-insensitively, and any
                                        // attribute that is missing stays empty.
                                        while (reader.MoveToNextAttribute())
                                        {
                                            if (reader.Name.ToUpper() == "SAPFIELD")
                                            {
                                                sapField = reader.Value;
                                            }
                                            if (reader.Name.ToUpper() == "KEYWORDTYPENAME")
                                            {
                                                keyTypeName = reader.Value;
                                            }
                                            if (reader.Name.ToUpper() == "SAPDATAPATH")
                                            {
                                                sapDataPath = reader.Value;
                                            }
                                        }

                                        // A mapping without sapField is dropped, while one with
                                        // only sapField is kept with empty keyword type and data
                                        // path.
                                        if (sapField != "")
                                        {
                                            current.AddMapping(sapField, keyTypeName, sapDataPath);
                                        }
                                        // The reader sits on the last attribute, so this read
                                        // moves to the node after the mapping element.
                                        more = reader.Read();
                                    }
                                    else if (reader.Name.ToUpper() == "OVERRIDE")
                                    {
                                        string sapsource = "";
                                        string linktable = "";
                                        while (reader.MoveToNextAttribute())
                                        {
                                            if (reader.Name.ToUpper() == "SAPSOURCE")
                                            {
                                                sapsource = reader.Value;
                                            }
                                            else if (reader.Name.ToUpper() == "LINKTABLE")
                                            {
                                                linktable = reader.Value;
                                            }
                                        }
                                        // Unlike mappings, an override is added even when both
                                        // attributes are missing.
                                        current.AddLinkTableOverride(sapsource, linktable);
                                        more = reader.Read();
                                    }
                                    else if (reader.Name.ToUpper() == "LINKTABLE")
                                    {
                                        // ReadInnerXml returns the element's raw inner markup and
                                        // moves past its end tag, so no separate read is needed
                                        // here or in the next three branches.
                                        current.LinkTable = reader.ReadInnerXml();
                                    }
                                    else if (reader.Name.ToUpper() == "FRIENDLYNAME")
                                    {
                                        current.FriendlyName = reader.ReadInnerXml();
                                    }
                                    else if (reader.Name.ToUpper() == "IDOCSTRING")
                                    {
                                        current.IdString = reader.ReadInnerXml();
                                    }
                                    else if (reader.Name.ToUpper() == "MESSAGETYPE")
                                    {
                                        current.MessageType = reader.ReadInnerXml();
                                    }
                                    else if (reader.Name.ToUpper() == "OBJECTKEY")
                                    {
                                        // A missing KeyType attribute means a simple key. Write
                                        // emits "Complex", which becomes COMPLEX after
                                        // upper-casing.
                                        string type = "SIMPLE";
                                        while (reader.MoveToNextAttribute())
                                        {
                                            if (reader.Name.ToUpper() == "KEYTYPE")
                                            {
                                                type = reader.Value.ToUpper();
                                            }
                                        }

                                        if (type == "COMPLEX")
                                        {
                                            // ReadComponents leaves the reader on </objectKey>;
                                            // the outer loop then finds no start element and reads
                                            // past it.
                                            IDocObjectKeyComponentList ret = ReadComponents(ref reader);
                                            ret.Type = IDocObjectKeyComponentList.TypeEnum.Complex;
                                            current.AddComplexKey(ret);
                                        }
                                        else 
                                        {
                                            // After the attribute scan the reader is on an
                                            // attribute, and ReadInnerXml there would return that
                                            // attribute's value rather than the element's content.
                                            reader.MoveToElement();
                                            string retVal = reader.ReadInnerXml();
                                            current.AddObjectKey(retVal);
                                        }
                                    }
                                    else if (reader.Name.ToUpper() == "FILTERS")
                                    {
                                        string nodeName = "";
                                        // Moves from the Filters element to its first child. For
                                        // an empty Filters element this is the next sibling, and
                                        // the do-loop then exits after one pass with nothing
                                        // added.
                                        reader.Read();
                                        do
                                        {
                                            if (reader.Name.ToUpper() == "FILTER")
                                            {
                                                // Each Filter child is expected directly under
                                                // Filters; with none, nodeName stays empty and any
                                                // values are added under that name.
                                                nodeName = reader.GetAttribute("nodeName");
                                                reader.Read();
                                            }
                                            while (reader.Name.ToUpper() == "VALUE")
                                            {
                                                // ReadInnerXml consumes the Value element and its
                                                // end tag, so the reader is already on the next
                                                // sibling when the loop condition is checked again.
                                                string strVal = reader.ReadInnerXml();
                                                current.AddFilterValue(nodeName, strVal);
                                                reader.MoveToElement();
                                            }
                                            while (reader.Name.ToUpper() == "XPATH")
                                            {
                                                string strXpth = reader.ReadInnerXml();
                                                if (strXpth.Length > 0)
                                                {
                                                    current.AddFilterXPath(nodeName, strXpth);
                                                }
                                                reader.MoveToElement();
                                            }
                                            // After the last Value or XPath child, the reader is
                                            // on </Filter>. Stepping past it exposes the next
                                            // Filter element, or </Filters>, which ends the loop.
                                            if (reader.NodeType == XmlNodeType.EndElement && reader.Name.ToUpper() == "FILTER")
                                            {
                                                reader.Read();
                                            }
                                        } while (reader.NodeType == XmlNodeType.Element && reader.Name.ToUpper() == "FILTER");
                                    }
                                    else
                                    {
                                        // Container elements such as config, idocs, objectKeys and
                                        // mappings also end up here. Reading moves into their
                                        // children rather than skipping them, which is how nested
                                        // mapping and override elements are reached.
                                        more = reader.Read(); // We need to read past this one because it's not handled.
                                    }
                                }
                                else
                                {
                                    more = reader.Read();
                                }
                            }

                            // Store the last one.
                            if (current != null)
                            {
                                // No following idoc element exists to commit the last entry.
                                idocList.Add(current);
                            }

                            reader.Close();
                        }
                        // This is set only when parsing completes. If an exception escapes, the
                        // entries added so far stay in the list, and the next call parses the file
                        // again from the start.
                        initialized = true;
                    }
                }
            }
        }

        /// <summary>
        /// Writes all of the in-memory configurations to the configuration file.
        /// </summary>
        public static void Write()
        {

            // Holding the lock for the whole write keeps other threads from changing the list
            // while it is enumerated.
            lock (syncLock)
            {
                // The file must be loaded before FileMode.Create truncates it; otherwise stored
                // entries not yet read would be replaced by only what is in memory.
                Read();

                using (FileStream TextInput = new FileStream(ConfigurationManager.AppSettings["configFile"], System.IO.FileMode.Create, System.IO.FileAccess.ReadWrite, System.IO.FileShare.None))
                {
                    XmlWriterSettings settings = new XmlWriterSettings();
                    settings.Indent = true;
                    settings.Encoding = System.Text.Encoding.UTF8;
                    XmlWriter writer = XmlWriter.Create(TextInput, settings);

                    writer.WriteStartDocument();
                    // Read has no handler for config or idocs; its fallback branch simply reads
                    // into them.
                    writer.WriteStartElement("config");
                    writer.WriteStartElement("idocs");

                    foreach (IDocInfo current in idocList)
                    {
                        // Element names here differ in case from those Read checks, which is fine
                        // because Read upper-cases every name before comparing.
                        writer.WriteStartElement("idoc");
                        writer.WriteStartElement("friendlyName");
                        writer.WriteString(current.FriendlyName);
                        writer.WriteEndElement();

                        writer.WriteStartElement("linkTable");
                        writer.WriteString(current.LinkTable);
                        writer.WriteEndElement();

                        writer.WriteStartElement("idocString");
                        writer.WriteString(current.IdString);
                        writer.WriteEndElement();

                        writer.WriteStartElement("MessageType");
                        writer.WriteString(current.MessageType);
                        writer.WriteEndElement();
                        
                        writer.WriteStartElement("objectKeys");
                        // Simple keys are stored as strings and complex keys as component lists;
                        // any other object in ObjectKeys is not written.
                        foreach(object key in current.ObjectKeys){
                            if (key is string)
                            {
                                writer.WriteStartElement("objectKey");
                                writer.WriteString((string)key);
                                writer.WriteEndElement();
                            }
                            else if (key is IDocObjectKeyComponentList)
                            {
                                WriteObjectKeyList(ref writer, (IDocObjectKeyComponentList)key);
                            }
                        }
                        writer.WriteEndElement();

                        writer.WriteStartElement("mappings");
                        foreach (IDocInfo.Mapping m in current.Mappings)
                        {
                            writer.WriteStartElement("mapping");
                            writer.WriteAttributeString("sapField", m.SapField);
                            writer.WriteAttributeString("keywordTypeName", m.KeyTypeName);
                            writer.WriteAttributeString("sapDataPath", m.SAPDataPath);
                            writer.WriteEndElement();
                        }
                        writer.WriteEndElement();

                        writer.WriteStartElement("linkTableOverrides");
                        NameValueCollection linkTableOverrides = current.LinkTableOverrides;
                        // With several values for one source, the NameValueCollection indexer
                        // returns them comma-joined in a single attribute.
                        foreach (string key in linkTableOverrides.Keys)
                        {
                            writer.WriteStartElement("override");
                            writer.WriteAttributeString("sapSource", key);
                            writer.WriteAttributeString("linkTable", linkTableOverrides[key]);
                            writer.WriteEndElement();
                        }
                        writer.WriteEndElement();

                        // The filters are written last, as the final child of the idoc element.
                        WriteIDocFilters(ref writer, current);

                        writer.WriteEndElement();
                    }
                    writer.WriteEndElement();
                    writer.WriteEndElement();
                    // The writer is never closed, so this flush is what pushes its buffered output
                    // into the stream before the using block disposes it.
                    writer.Flush();
                }
            }
        }

        /// <summary>
        /// Reads the next node, and stops unless it is an element named exactly "Filter"; this name
        /// test is case-sensitive, unlike Read. The nodeName it reads is kept only in a local, and
        /// the following Value elements are read and discarded.
        /// </summary>
        private static void LoadFilters(ref System.Xml.XmlTextReader reader)
        {
            reader.Read();
            if (reader.Name == "Filter")
            {
                string nodeName = reader.GetAttribute("nodeName");
            }
            else
            {
                return;
            }

            if (reader.Read())
            {
                while (reader.Name == "Value")
                {
                    reader.ReadInnerXml();
                    // ReadInnerXml has already moved past the Value end tag, so this read advances
                    // one node further before the name is tested again.
                    reader.Read();
                }
            }
        }

        /// <summary>
        /// Reads a filter element and skips past its items.
        /// </summary>
        /// <param name="Reader"></param>
        private static void LoadElement(ref System.Xml.XmlTextReader Reader)
        {
            if (Reader.Name.ToUpper() == "FILTER")
            {
                // If nodeName is absent the reader stays on the element, whose Value is empty.
                Reader.MoveToAttribute("nodeName");
                string nodeName = Reader.Value;
                // Returning to the element matters because an attribute's Depth is one greater
                // than its element's. AddFilterItems would otherwise record the wrong starting
                // depth.
                Reader.MoveToElement();
                AddFilterItems(ref Reader);
            }
        }

        private static void AddFilterItems(ref System.Xml.XmlTextReader Reader)
        {
            // Reads until the reader comes back to the Filter element's own depth. For example, a
            // Filter at depth 2 with Value children at depth 3 stops on </Filter> at depth 2.
            int depthVal = Reader.Depth;
            Reader.Read();
            while (depthVal != Reader.Depth)
            {
                if (Reader.NodeType == System.Xml.XmlNodeType.Element)
                {
                    Reader.ReadInnerXml();
                }
                Reader.Read();
            }
        }

        /// <summary>
        /// Filters come from a Hashtable, so they are written in its enumeration order, not the
        /// order they were added.
        /// </summary>
        private static void WriteIDocFilters(ref System.Xml.XmlWriter writer, IDocInfo info)
        {
            writer.WriteStartElement("Filters");
            Hashtable allFilter = info.Filters;
            foreach (string key in allFilter.Keys)
            {
                IDocFilter filter = (IDocFilter)allFilter[key];
                // A filter with neither values nor an XPath is left out, so Read never meets an
                // empty Filter element.
                if (filter.FilterValues.Count > 0 || filter.XPathQuery.Length>0)
                {
                    writer.WriteStartElement("Filter");
                    writer.WriteAttributeString("nodeName", filter.NodeName);
                    WriteFilterValues(ref writer, filter);
                    writer.WriteEndElement();
                }
            }
            writer.WriteEndElement();
        }

        private static void WriteFilterValues(ref System.Xml.XmlWriter writer, IDocFilter filter)
        {
            // An XPath query takes precedence, and when it is set the individual values are not
            // written. This matches IDocFilter.ToString, which also returns the XPath when one is
            // set.
            if (filter.XPathQuery.Length == 0)
            {
                foreach (string strVal in filter.FilterValues)
                {
                    writer.WriteStartElement("Value");
                    writer.WriteString(strVal);
                    writer.WriteEndElement();
                }
            }
            else
            {
                writer.WriteStartElement("XPath");
                writer.WriteString(filter.XPathQuery);
                writer.WriteEndElement();
            }
        }


        private static void WriteObjectKeyList(ref System.Xml.XmlWriter writer, IDocObjectKeyComponentList objectKey)
        {
            writer.WriteStartElement("objectKey");
            // Read upper-cases this value, so "Complex" becomes COMPLEX there.
            writer.WriteAttributeString("KeyType", IDocObjectKeyComponentList.TypeEnum.Complex.ToString());
            foreach (IDocObjectKeyComponent keyComp in objectKey)
            {
                writer.WriteStartElement("KeyComponent");
                if (keyComp is ConstKey)
                {
                    writer.WriteAttributeString("keytype", "CONST");
                    // CDATA keeps the constant's characters unescaped, and ReadComponents reads
                    // them back from the CDATA node's Value.
                    writer.WriteCData(((ConstKey)keyComp).Constant);
                }
                else if (keyComp is XPathKey)
                {
                    writer.WriteAttributeString("keytype", "PATH");
                    writer.WriteString(((XPathKey)keyComp).XPath);
                }
                else if (keyComp is QueryKey)
                {
                    // Called straight after the KeyComponent start tag because its keytype
                    // attribute must be written before the nested Query element begins.
                    WriteQueryKey(ref writer, (QueryKey)keyComp);
                }

                writer.WriteEndElement();
            }
            writer.WriteEndElement();

        }

        private static void WriteQueryKey(ref System.Xml.XmlWriter writer, QueryKey key)
        {
            writer.WriteAttributeString("keytype", "QUERY");
            writer.WriteStartElement("Query");
            writer.WriteAttributeString("table", key.TableName);
            writer.WriteAttributeString("ReturnColumn", key.ReturnColumn);
            // The enum name written here is parsed back case-insensitively by TryParse in
            // ReadQuery.
            writer.WriteAttributeString("RecordSelection", key.SelectType.ToString());

            foreach (SAPQueryInfo info in key.QueryComponents)
            {
                writer.WriteStartElement("QueryItem");
                writer.WriteAttributeString("Clause", info.Clause);
                SAPQueryInfo.QueryType queryType = info.Type;
                // ReadQuery parses this name back with Enum.Parse. The attribute order does not
                // matter there, because Read matches attributes by name.
                writer.WriteAttributeString("QueryType", queryType.ToString());
                writer.WriteAttributeString("Val", info.Value);
                writer.WriteAttributeString("Connector", info.Connector);
                writer.WriteEndElement();
            }
            writer.WriteEndElement();

        }
    }
}
