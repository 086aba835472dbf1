using Meldanix.Core;
using Meldanix.Data.Legacy;
using Meldanix.Types;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Text;
using System.Xml;

namespace Meldanix.Entity
{
    /// <summary>
    /// Contains the items returned by the Query (formerly known as QueryResults)
    /// </summary>
    public class Results : DataObjectResults<EntityItem>, IEnumerable<EntityItem>
    {
        private Query               _sourceQuery;
        private List<Column>        _overriddenColumns;
        private EntityItemList      _sourceCollection;
        private bool                _keepOpenAfterWrite;

        /// <summary>
        /// Default constructor.
        /// </summary>
        public Results()
        {
            // By default, items come back as their entity type's own item class rather than as
            // plain EntityItem.
            ReturnItemsAsSourceType = true;
        }

        /// <summary>
        /// Gets an empty Results.
        /// </summary>
        public static Results Empty()
        {
            return new Results();
        }

        /// <summary>
        /// Creates the results from an existing list of EntityItems.
        /// </summary>
        /// <param name="session">The session.</param>
        /// <param name="type">The type.</param>
        /// <param name="resultList">The result list.</param>
        internal static Results CreateResultsFromList(Session session, EntityType type, EntityItemList resultList)
        {
            Results ret = new Results();
            ret.ReturnItemsAsSourceType = true;
            // Setting the source collection resets the read position to 0, so the static list is
            // read from its first item.
            ret.SourceCollection = resultList;

            // The repository is taken from the first item, so the list must not be empty or this
            // throws.
            Query query = resultList[0].Repository.CreateQuery(session, type);
            query.AddAllColumnsForType();
            ret.Query = query;
            return ret;
        }

        /// <summary>
        /// Whether or not to return items as their designated EntityType object instead of the based EntityItem type.
        /// </summary>
        public bool ReturnItemsAsSourceType
        {
            get;
            set;
        }

        private EntityItemList SourceCollection
        {
            get 
            { 
                return _sourceCollection; 
            }
            set 
            { 
                _sourceCollection = value;
                // A new collection always starts reading from its beginning.
                currentSourceIndex = 0;
            }
        }

        private long currentSourceIndex
        {
            get;
            set;
        }

        /// <summary>
        /// Gets the next result item.
        /// </summary>
        /// <param name="asSourceType">If true, returns as the type given in Query.ReturnItemsAsType(); otherwise, returns an EntityItem.</param>
        /// <returns></returns>
        public EntityItem GetNextResultItem(bool asSourceType)
        {
            EntityItem retItem = null;
            // A static list is read by position; otherwise rows are pulled from the underlying
            // data source with MoveNext.
            if (SourceCollection != null)
            {
                if (currentSourceIndex >= SourceCollection.Count)
                {
                    return null;
                }
                retItem = SourceCollection[(int)currentSourceIndex];
                currentSourceIndex++;
            }
            else
            {
                if (MoveNext() == false)
                {
                    return null;
                }
                retItem = Current;
            }
            retItem.Results = this;
            if (asSourceType == true)
            {
                // This conversion uses the query's Type, not DesiredResultType, unlike the
                // enumerator.
                retItem = _sourceQuery.Type.CreateItem(Query.Session, retItem);
            }

            if (Query != null)
            {
                // The per-row hook runs only for non-generic queries.
                if (IsGenericQuery == false)
                {
                    Query.OnEachResultRowReturned(retItem);
                }
            }
            return retItem;
        }

        /// <summary>
        /// Gets the next result item.
        /// </summary>
        public EntityItem GetNextResultItem()
        {
            return GetNextResultItem(ReturnItemsAsSourceType);
        }

        internal Query Query
        {
            get 
            { 
                return _sourceQuery;
            }
            set 
            { 
                _sourceQuery = value;
                // This setter reads the assigned query's members, so assigning null throws.
                IsGenericQuery = _sourceQuery.IsGenericQuery;
                if (_sourceQuery.DesiredResultType != null)
                {
                    // When a desired result type is set, a cloned column list has everything up to
                    // the first '.' removed from each data address. For "inst.name" the address
                    // becomes "name". The query's own columns are left unchanged.
                    _overriddenColumns = _sourceQuery.CloneColumnList();
                    foreach (Column item in _overriddenColumns)
                    {
                        int index = item.DataAddress.IndexOf('.');
                        if (index >= 0)
                        {
                            item.DataAddress = item.DataAddress.Substring(index + 1);
                        }
                    }
                }
            }
        }

        private bool IsGenericQuery
        {
            get;
            set;
        }

        /// <summary>
        /// Gets the TypeRepository.
        /// </summary>
        public TypeRepository Repository
        {
            get
            {
                return _sourceQuery.Repository;
            }
        }

        /// <summary>
        /// Gets the Query Columns (which include columns for Type fields, Type headers, and Query constraints).
        /// </summary>
        public List<Column> Columns
        {
            get 
            { 
                // The stripped copy is used when it exists; otherwise the query's columns are
                // returned.
                return _overriddenColumns ?? _sourceQuery.Columns; 
            }
        }

        /// <summary>
        /// Gets the entity Type of the query results.
        /// </summary>
        public EntityType Type
        {
            get 
            { 
                return _sourceQuery.Type; 
            }
        }

        /// <summary>
        /// Gets the desired result type.
        /// </summary>
        public EntityType DesiredResultType
        {
            get
            {
                return _sourceQuery.DesiredResultType;
            }
        }

        /// <summary>
        /// Whether or not this Query should be evaluated for Summary information.
        /// </summary>
        public bool ForSummary { get; internal set; }
        
        /// <summary>
        /// Gets the summary specification.
        /// </summary>
        public string SummarySpecification { get; internal set; }

        /// <summary>
        /// Runs a writer for query results.
        /// </summary>
        /// <param name="writer">The writer.</param>
        /// <param name="maxItems">The max items.</param>
        public void Write(QueryResultWriter writer, long maxItems)
        {
            // Column headers are written from the query's own columns, not the overridden copy
            // returned by Columns.
            writer.WriteQueryClassInformation(Type);

            foreach (Column col in _sourceQuery.Columns) 
            {
                writer.WriteDisplayColumn(col);
            }

            bool actionNameSpecified = false;
            ElementListQueryResultWriter elWriter = writer as ElementListQueryResultWriter;
            if (elWriter != null)
            {
                actionNameSpecified = StringUtils.IsNotNullOrEmpty(elWriter.PerformActionName);
            }

            bool orig = ReturnItemsAsSourceType;
            // Items are converted to their type's item class only when that type overrides
            // initialization or a perform action is named. The original setting is restored after
            // the loop.
            ReturnItemsAsSourceType &= this.Query.Type.InitializationMethodIsOverridden | actionNameSpecified;

            // A maxItems of 0 writes no items. A negative value never counts down to 0, so every
            // item is written. For maxItems 2, the test passes at 2 and 1 and stops at 0, giving
            // two items.
            if (maxItems != 0)
            {
                foreach (EntityItem item in this)
                {
                    if (maxItems-- == 0)
                    {
                        break;
                    }
                    writer.WriteResultItem(item);
                }
            }
            ReturnItemsAsSourceType = orig;

            // Unless kept open for a later reader, the results are disposed after writing, so a
            // Results object can be written only once.
            if (!_keepOpenAfterWrite)
            {
                Dispose();
            }
        }

        /// <summary>
        /// Converts Results to an element.
        /// </summary>
        /// <returns></returns>
        public Element ToElement()
        {
            // An item limit of -1 means no limit. A format value of 9 is the default option set.
            return ToElement(-1, 9, null);
        }

        /// <summary>
        /// Converts Results to an element.
        /// </summary>
        /// <param name="maxItems">The max items.</param>
        /// <returns></returns>
        public Element ToElement(long maxItems)
        {
            return ToElement(maxItems, 9, null);
        }

        /// <summary>
        /// Converts Results to an element.
        /// </summary>
        /// <param name="maxItems">The max items.</param>
        /// <param name="elementFormatOptions">The element format options.</param>
        /// <param name="performActionName">Name of the perform action.</param>
        /// <returns></returns>
        public Element ToElement(long maxItems, long elementFormatOptions, string performActionName)
        {
            // Flag 32 writes only the header with the compressed writer (maxItems 0) and attaches
            // a binary writer as "Results" to carry the rows. Flag 16 writes the rows themselves
            // in compressed form.
            if ((elementFormatOptions & 32) != 0)
            {
                Element ret = null;
                using (CompressedQueryResultWriter writer = new CompressedQueryResultWriter(this, elementFormatOptions))
                {
                    writer.PerformActionName = performActionName;
                    _keepOpenAfterWrite = true;
                    try
                    {
                        Write(writer, 0);
                    }
                    finally
                    {
                        _keepOpenAfterWrite = false;
                    }
                    ret = writer.Result;
                    ret["Results"] = new BinaryQueryResultsWriter(this);
                }
                return ret;
            }
            else if ((elementFormatOptions & 16) != 0)
            {
                Element ret = null;
                using (CompressedQueryResultWriter writer = new CompressedQueryResultWriter(this, elementFormatOptions))
                {
                    writer.PerformActionName = performActionName;
                    Write(writer, maxItems);
                    ret = writer.Result;
                }
                return ret;
            }
            else
            {
                ElementListQueryResultWriter writer = new ElementListQueryResultWriter(this, elementFormatOptions);
                writer.PerformActionName = performActionName;
                Write(writer, maxItems);
                return writer.Result;
            }
        }

        /// <summary>
        /// Converts Results to an element list, with no item limit and the default options of
        /// ToElement.
        /// </summary>
        public ElementList ToElementList()
        {
            return ToElementList(-1, 9, null);
        }

        /// <summary>
        /// Converts Results to an element list with the default options of ToElement.
        /// </summary>
        /// <param name="maxItems">The max items.</param>
        public ElementList ToElementList(long maxItems)
        {
            return ToElementList(maxItems, 9, null);
        }

        /// <summary>
        /// Converts Results to an element list.
        /// </summary>
        /// <param name="maxItems">The max items.</param>
        /// <param name="elementFormatOptions">The element format options.</param>
        /// <param name="performActionName">Name of the perform action.</param>
        /// <returns></returns>
        public ElementList ToElementList(long maxItems, long elementFormatOptions, string performActionName)
        {
            ElementListQueryResultWriter writer = new ElementListQueryResultWriter(this, elementFormatOptions);
            writer.PerformActionName = performActionName;
            Write(writer, maxItems);
            return writer.Results;
        }

        /// <summary>
        /// Converts Results to an element list.
        /// </summary>
        /// <param name="maxItems">The max items.</param>
        /// <param name="elementFormatOptions">The element format options.</param>
        /// <returns></returns>
        public ElementList ToElementList(long maxItems, long elementFormatOptions)
        {
            return ToElementList(maxItems, elementFormatOptions, null);
        }

        /// <summary>
        /// Converts Results to an item list.
        /// </summary>
        /// <returns></returns>
        public EntityItemList ToItemList()
        {
            return ToItemList(-1);
        }

        /// <summary>
        /// Converts Results to an item list.
        /// </summary>
        /// <param name="maxItems">The max items.</param>
        /// <returns></returns>
        public EntityItemList ToItemList(long maxItems)
        {
            EntityItemList ret = new EntityItemList();
            foreach (EntityItem item in this)
            {
                ret.Add(item);
                // maxItems is decremented after each add, so 3 returns three items. A value of -1
                // or 0 never reaches 0, so all items are returned.
                if ((--maxItems) == 0)
                {
                    break;
                }                    
            }
            // The results are disposed after this conversion, so they cannot be enumerated again
            // from the data source.
            Dispose();
            return ret;
        }

        /// <summary>
        /// Elements to XML.
        /// </summary>
        /// <param name="element">The element.</param>
        /// <returns></returns>
        public string ElementToXML(Element element)
        {
            using (MemoryStream memStream = new MemoryStream())
            {
                using (StreamWriter stmWriter = new StreamWriter(memStream))
                {
                    using (XmlTextWriter xmlWriter = new XmlTextWriter(stmWriter))
                    {
                        element.WriteXml(xmlWriter);
                        xmlWriter.Flush();

                        // The writer is flushed first, then the stream is rewound so the whole
                        // buffer is read back. Bytes are decoded as UTF-8, matching the writer's
                        // encoding.
                        memStream.Seek(0, SeekOrigin.Begin);
                        byte[] byteArray = new byte[memStream.Length];
                        memStream.Read(byteArray, 0, (int)memStream.Length);

                        return Encoding.UTF8.GetString(byteArray);
                    }
                }
            }
        }

        /// <summary>
        /// Converts Results to an HTML string.
        /// </summary>
        /// <param name="maxResults">The max results.</param>
        /// <param name="title">The title.</param>
        /// <param name="objPopLinks">if set to <c>true</c> [object pop links].</param>
        /// <param name="optionsProps">The options props.</param>
        /// <returns></returns>
        public string ToHTML(int maxResults, string title, bool objPopLinks, string optionsProps)
        {
            StringBuilder sbHTML = new StringBuilder(40 * 1024);
            _ = Columns.Count;
            sbHTML.Append("<center>\n<TABLE cellpadding=3 cellspacing=0 bordercolor=\"#cccccc\" border=\"1\" style=\"font-family:Verdana, Arial, Helvetica, sans-serif;font-size:9pt;\" width=\"80%\">");

            sbHTML.AppendFormat("<TR><TD colspan=\"{0}\"><Center><B><Font size=+1>{1}</font></b></TD></TR>\n", Columns.Count, WebUtility.HtmlEncode(title));

            sbHTML.AppendFormat("<TR>\n");

            EntityField[] fields = new EntityField[Columns.Count];
            string[] addresses = new string[Columns.Count];
            bool[] isFieldUsed = new bool[Columns.Count];

            int columnIndex = 0;
            foreach (Column column in Columns)
            {
                string headingName = column.HeadingName;
                // The text after the last ':' (at position above 0) is dropped from the heading.
                // For "Name:String" the heading shown is "Name".
                int index = headingName.LastIndexOf(':');  // captures type of the object
                if (index > 0)
                {
                    headingName = headingName.Substring(0, index);
                }

                sbHTML.AppendFormat("  <TH><U>{0}</U></TH>\n", WebUtility.HtmlEncode(headingName));
                string address = column.DataAddress;
                addresses[columnIndex] = address;
                isFieldUsed[columnIndex] = address.Contains(".");
                columnIndex++;
            }
            sbHTML.Append("</TR>\n");

            long j = 1;
            foreach (EntityItem item in this)
            {
                appendItemHTML(sbHTML, objPopLinks, item);

                // At least one row is always written when results exist, even if maxResults is 0
                // or less.
                if ((j++) >= maxResults)
                {
                    break;
                }
            }

            sbHTML.Append("</TABLE></center>");
            return sbHTML.ToString();
        }

        /// <summary>
        /// Whether or not to truncate long text fields in HTML output.
        /// </summary>
        public bool TruncateTextFields
        {
            get;
            set;
        }

        private void appendItemHTML(StringBuilder sbHTML, bool objPopLinks, EntityItem item)
        {
            long id = item.ID;
            string clientDir = "??";

            sbHTML.Append("<TR style='COLOR: navy; BACKGROUND-COLOR: white'>\n");

            int columnIndex = 0;
            foreach (Column column in Columns)
            {
                string headingName = column.HeadingName;
                int index = headingName.LastIndexOf(':');  // captures type of the object
                if (index > 0)
                {
                    headingName = headingName.Substring(0, index);
                }

                string text = "";
                object fieldValueObj = null;
                if (item.TryGetValue(column.DataAddress, out fieldValueObj))
                {
                    // A value found under the address but stored as null would throw here.
                    text = fieldValueObj.ToString();
                    if (StringUtils.IsNotNullOrEmpty(text))
                    {
                        int len = text.Length;
                        // Text longer than 258 characters is cut to 255 characters plus "...".
                        // Text of 256 to 258 characters is kept whole.
                        if (TruncateTextFields && len > 258)
                        {
                            text = text.Substring(0, 255) + "...";
                        }
                    }
                }

                sbHTML.Append("<TD>");
                // Only the first cell of each row is wrapped in a link to the object's page.
                if (objPopLinks && columnIndex == 0)
                {
                    sbHTML.AppendFormat("<a href=\"{0}/Workview/ObjectPop.aspx?objectId={1}&classID={2}\">"
                        , clientDir
                        , id
                        , Type.ID
                        );
                }

                if (text.Length == 0)
                {
                    sbHTML.Append("&nbsp;");
                }
                else
                {
                    sbHTML.Append(WebUtility.HtmlEncode(text));
                }

                if (objPopLinks && columnIndex == 0)
                {
                    sbHTML.Append("</a>");
                }
                sbHTML.Append("</TD>\n");
                columnIndex++;
            }
            sbHTML.Append("</TR>\n");
        }

        /// <summary>
        /// Returns an enumerator that iterates through the collection.
        /// </summary>
        /// <returns>
        /// A <see cref="T:System.Collections.Generic.IEnumerator`1" /> that can be used to iterate through the collection.
        /// </returns>
        public IEnumerator<EntityItem> GetEnumerator()
        {
            // Once a data-source enumeration has filled SourceCollection, later enumerations
            // replay that list instead of reading the data source again.
            if (SourceCollection != null)
            {
                return getStaticListEnumerator();
            }
            else
            {
                return getDataSourceEnumerator();
            }
        }

        private IEnumerator<EntityItem> getStaticListEnumerator()
        {
            return SourceCollection.GetEnumerator();
        }

        private IEnumerator<EntityItem> getDataSourceEnumerator()
        {
            Stopwatch sw = new Stopwatch();

            // Every item yielded is also stored in the list, so a partial enumeration leaves a
            // partial list that later enumerations will replay.
            SourceCollection = new EntityItemList();

            foreach (EntityItem item in ((DataObjectResultsBase<EntityItem>)this))
            {
                EntityItem itemToReturn = item;
                itemToReturn.Results = this;
                itemToReturn.SetSession((ISession)this.Query.Session);
                
                if (ReturnItemsAsSourceType)
                {
                    sw.Start();
                    // A desired result type, when set, takes precedence over the query's type for
                    // the created item.
                    itemToReturn = (DesiredResultType ?? _sourceQuery.Type).CreateItem((ISession)this.Query.Session, item);
                    sw.Stop();
                }
                if (this.Query != null)
                {
                    if (IsGenericQuery == false)
                    {
                        this.Query.OnEachResultRowReturned(itemToReturn);
                    }
                }

                SourceCollection.Add(itemToReturn);
                yield return itemToReturn;
            }
            double seconds = sw.Elapsed.TotalSeconds;
        }

        /// <summary>
        /// Returns an enumerator that iterates through a collection.
        /// </summary>
        /// <returns>
        /// An <see cref="T:System.Collections.IEnumerator" /> object that can be used to iterate through the collection.
        /// </returns>
        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
