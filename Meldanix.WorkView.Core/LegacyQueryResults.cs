/*
 * Turns the rows of an executed filter query into output, either through an IQueryResultWriter
 * (WriteTo, and a paged variant that can sort in memory and return row IDs) or as an XML string
 * (ToXml). Each output method first rebuilds the parallel column arrays (attr, dataAddress,
 * isRelatedAttribute, columnAlias, isODBCExternal) from its column list. It then fills the
 * external data cache for the rows it will emit. Finally it formats each row through getFieldData
 * and the shared writeFieldData, adding object, delete and composite-key IDs. Related columns
 * whose class is an external kind are not shown from the row itself: their numeric key column is
 * read, registered with the external data manager, and the display value is fetched from its
 * cache. The column arrays are instance state shared by these methods, indexed by column position,
 * so they must be built before any row is formatted.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Data.Legacy;
using Meldanix.Types;
using System.Text;
using Meldanix.Common;
using Meldanix.WorkView.Internal;
using Meldanix.WorkView.Services;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.WorkView.Core
{
    /// <summary>
    /// Each output method reassigns the column arrays declared below, so they describe the columns
    /// of the most recent call.
    /// </summary>
    public class LegacyQueryResults : QueryResults
    {

        /// <summary>
        /// Created in each constructor with this instance; it resolves object IDs from row data for
        /// opening rows and for ID lists.
        /// </summary>
        private ModelBuilderHelper _modelBuilderHelper;
        #region fields
        /// <summary>
        /// Parallel arrays with one slot per output column, in the order of the list last used to
        /// build them: the attribute (may be null), its dotted data address, whether the address
        /// holds a dot, the row column name, and whether the attribute's class is an external kind.
        /// </summary>
        private IAttribute[] attr;
        private string[] dataAddress;
        private bool[] isRelatedAttribute;
        /// <summary>
        /// Row column name formed as "_" plus the data address with dots turned into underscores,
        /// e.g. "12.34" becomes "_12_34".
        /// </summary>
        private string[] columnAlias;
        /// <summary>
        /// True only for non-stock attributes whose class has any of the ODBCExternal, JsonApi,
        /// CsvImport or OdbcMultiTable flags; such values come from the external data cache.
        /// </summary>
        private bool[] isODBCExternal;
        protected bool? _hasExtenalExtensionColumn;

        #endregion
        /// <summary>
        /// Used for external data caching, for class, attribute and mask lookups, and for composite
        /// keys.
        /// </summary>
        private readonly IExternalDataManager _externalDataManager;
        private readonly IProviderAccess _providerAccess;
        private readonly ICompositeKeyService _compositeKeyService;

        /// <summary>
        /// Wraps rows already loaded as a GenericDataObjectList.
        /// </summary>
        public LegacyQueryResults(IDataObjectHelper dataObjectHelper, ISession session,
            IFilter filter, IClass wvClass, GenericDataObjectList rdoList,
            IFilterQuery filterQuery, IExternalDataManager externalDataManager,
            IProviderAccess providerAccess, ICompositeKeyService compositeKeyService) :
            base(dataObjectHelper, session, filter, wvClass, rdoList, filterQuery)
        {
            _externalDataManager = externalDataManager;
            _providerAccess = providerAccess;
            _compositeKeyService = compositeKeyService;
            _modelBuilderHelper = new ModelBuilderHelper(this, compositeKeyService);
        }

        /// <summary>
        /// Same as the list form, but the base class receives the rows as column-name dictionaries.
        /// </summary>
        public LegacyQueryResults(IDataObjectHelper dataObjectHelper, ISession session,
            IFilter filter, IClass wvClass, IList<Dictionary<string, object>> columnsList,
            IFilterQuery filterQuery, IExternalDataManager externalDataManager,
            IProviderAccess providerAccess, ICompositeKeyService compositeKeyService) :
            base(dataObjectHelper, session, filter, wvClass, columnsList, filterQuery)
        {
            _externalDataManager = externalDataManager;
            _providerAccess = providerAccess;
            _compositeKeyService = compositeKeyService;
            _modelBuilderHelper = new ModelBuilderHelper(this, compositeKeyService);
        }

        /// <summary>
        /// Starts with an empty GenericDataObjectList and delegates to the first constructor.
        /// </summary>
        public LegacyQueryResults(IDataObjectHelper dataObjectHelper, ISession session,
            IFilter filter, IClass wvClass, IFilterQuery filterQuery,
            IExternalDataManager externalDataManager,
            IProviderAccess providerAccess, ICompositeKeyService compositeKeyService) :
            this(dataObjectHelper, session, filter, wvClass, new GenericDataObjectList(),
                filterQuery, externalDataManager, providerAccess, compositeKeyService)
        { }

        /// <summary>
        /// Registers the numeric keys of every external related value in the row window that starts
        /// at startIndex and spans at most maxResults rows, then asks the external data manager to
        /// load them in one call. It must run before getFieldData or ResolveExternalData read those
        /// values from the cache. Columns are matched to the arrays by their position in
        /// displayColumns.
        /// </summary>
        internal void PopulateExternalDataCache(ICoreObjectList<IFilterDisplayColumn> displayColumns,
                                                int startIndex, long maxResults)
        {
            // Fallback for callers that have not gone through an output method; builds the arrays
            // from FilterViewAttributes.
            if (attr == null)
            {
                initializeColumnInfo();
            }

            int i = 0;
            foreach (IFilterDisplayColumn dc in displayColumns)
            {
                // Only related columns on external classes carry a numeric key that needs caching;
                // other columns are skipped but still advance i so positions stay matched.
                if (attr[i] != null && isRelatedAttribute[i] && isODBCExternal[i])
                {
                    // Build numeric alias.
                    string tempAlias = @"_$" + columnAlias[i].Substring(1);
                    // Drops the last segment, leaving the key column of the relating attribute:
                    // "_12_34" gives "_$12_34", whose last '_' is at index 4, so the alias becomes
                    // "_$12".
                    int lidx = tempAlias.LastIndexOf('_');
                    tempAlias = tempAlias.Substring(0, lidx);

                    // Stops at the end of the rows or after maxResults rows, whichever comes
                    // first; a startIndex at or past the end registers nothing.
                    for (int j = 0; j + startIndex < GenericDataObjectList.Count && j < maxResults; j++)
                    {
                        GenericDataObject rdo = GenericDataObjectList[j + startIndex];
                        // The alias is checked once, on the first row of the window, and the
                        // possibly adjusted name is reused for all later rows.
                        if (j == 0)
                        {
                            tempAlias = testTempAliasAndAdjustIfNeeded(tempAlias, rdo);
                        }

                        object val = null;
                        // A row lacking the key column stops the whole operation with an
                        // exception.
                        if (!rdo.TryGetValue(tempAlias, out val))
                        {

                            // we could not find the numeric column.  ServerVars, the old column naming
                            // convention for external column, has been disabled.
                            throw new Exception("Could not resolve unique key for related external data value.");
                        }
                        // Null and DBNull keys have nothing to fetch. A key that does not parse as
                        // long is skipped here without error, while getFieldData throws for it.
                        if(val != DBNull.Value && val != null)
                        {
                            long alias = 0;
                            if (long.TryParse(Convert.ToString(val), out alias))
                            {
                                // Each key is registered against the class of the column's
                                // attribute.
                                _externalDataManager.AddID(Session, attr[i].Class, alias);
                            }
                        }
                    }
                }
                i++;
            }
            // Called even when no key was registered.
            _externalDataManager.RetrieveExternalData(Session);
        }

        /// <summary>
        /// Returns the alias to use for the external key lookup: keeps the "_$" form when the row
        /// has it, otherwise drops the "$", so "_$12" becomes "_12". The fallback name is not
        /// checked against the row; callers find a still-missing column on their own lookup.
        /// </summary>
        private string testTempAliasAndAdjustIfNeeded(string tempAlias, GenericDataObject rdo)
        {
            object val;
            if (!rdo.TryGetValue(tempAlias, out val))
            {
                if (tempAlias.StartsWith(@"_$"))
                {
                    // we first tried the new style column alias with the numeric
                    // external column value.  Some queries might not have this new style column, we will
                    // check for the old style.  The old style may still exist if
                    // ServerVars are still being used or a query was used that was auto
                    // generated before this change.
                    tempAlias = "_" + tempAlias.Substring(2);
                }
            }
            return tempAlias;
        }

        /// <summary>
        /// Builds the column arrays from FilterViewAttributes only when they have not been built
        /// yet; later calls do nothing.
        /// </summary>
        private void initializeColumnInfo()
        {
            if (attr == null)
            {
                var tmpFvas = FilterViewAttributes;
                int numCols = tmpFvas.Count;
                attr = new IAttribute[numCols];
                dataAddress = new string[numCols];
                isRelatedAttribute = new bool[numCols];
                columnAlias = new string[numCols];
                isODBCExternal = new bool[numCols];

                int i = 0;
                foreach (FilterViewAttribute fva in tmpFvas)
                {
                    string header = fva.HeadingNameLocalized;
                    int lidx = header.LastIndexOf(':');
                    if (lidx > 0)
                    {
                        header = header.Substring(0, lidx);
                    }

                    IAttribute attribute = fva.GetAttribute();
                    attr[i] = attribute;
                    string da = fva.DataAddress;
                    dataAddress[i] = da;
                    // A dot marks an attribute reached through another attribute, e.g. "12.34"; a
                    // plain "34" is a column of the filter class itself.
                    isRelatedAttribute[i] = da.Contains(".");
                    columnAlias[i] = @"_" + da.Replace('.', '_');

                    // Null and stock attributes leave the flag false, so their values are read
                    // straight from the row.
                    if (attr[i] != null && !attr[i].IsStockAttribute)
                    {
                        isODBCExternal[i] = (attr[i].Class.IsAnyFlagSet(ClassFlags.ODBCExternal)
                            || attr[i].Class.IsAnyFlagSet(ClassFlags.JsonApi)
                            || attr[i].Class.IsAnyFlagSet(ClassFlags.CsvImport)
                            || attr[i].Class.IsAnyFlagSet(ClassFlags.OdbcMultiTable));
                    }
                    i++;
                }
            }
        }

        /// <summary>
        /// Writes a full result set: class information, column headers, at most maxResults rows
        /// from the first one, then counts. The column arrays are rebuilt from displayColumns
        /// first, so PopulateExternalDataCache and getFieldData use the same column order as the
        /// rows written.
        /// </summary>
        public void WriteTo(IQueryResultWriter writer, FilterExecutionContext context, long maxResults)
        {
            Guard.VerifyArgumentNotNull(writer, "writer");
            ICoreObjectList<IFilterDisplayColumn> displayColumns = GetDisplayColumns(context);
            long assocObjectAttrId = 0;
            // The class reported is the open-as class when one is set, otherwise the filter's
            // class.
            long assocClassId = OpenAsClass > 0 ? OpenAsClass : WVClass.ID;
            writer.WriteStartQueryResults();
            writer.WriteFilterClassInformation(_filterQuery.Filter.ID, assocClassId, WVClass.DisplayNameLocalized);
            writer.WriteStartDisplayColumns();
            int numCols = displayColumns.Count;
            attr = new IAttribute[numCols];
            dataAddress = new string[numCols];
            isRelatedAttribute = new bool[numCols];
            columnAlias = new string[numCols];
            isODBCExternal = new bool[numCols];

            // Refreshed from the query on each call, before any header is written.
            _transientRequiredAddresses = _filterQuery.TransientRequiredAddresses;
            int j = 0;
            foreach (IFilterDisplayColumn dc in displayColumns)
            {
                var viewAttribute = dc.FilterViewAttribute;
                // A column skipped here gets no header but still gets its array slot, so array
                // positions keep matching displayColumns.
                if (ShouldViewAttributeBeIncludedInResults(viewAttribute.DataAddress))
                {
                    writer.WriteDisplayColumn(dc);
                }

                IAttribute attribute = viewAttribute.GetAttribute();
                attr[j] = attribute;
                string da = viewAttribute.DataAddress;
                dataAddress[j] = da;
                isRelatedAttribute[j] = da.Contains(".");
                columnAlias[j] = @"_" + da.Replace('.', '_');

                if (attr[j] !=null && !attr[j].IsStockAttribute)
                {
                    IClass cls = attribute.Class;
                    isODBCExternal[j] = cls.IsAnyFlagSet(ClassFlags.ODBCExternal) ||
                                        cls.IsAnyFlagSet(ClassFlags.JsonApi) ||
                                        cls.IsAnyFlagSet(ClassFlags.CsvImport) ||
                                        cls.IsAnyFlagSet(ClassFlags.OdbcMultiTable);

                    // With an open-as class, the first non-stock attribute that points to that
                    // class gives the attribute whose value is the ID to open; 0 means none
                    // matched, and WriteFieldData then uses AssociationAttributeID.
                    if (assocObjectAttrId == 0 && OpenAsClass > 0)
                    {
                        if (attr[j].RelatedClassID == OpenAsClass)
                        {
                            assocObjectAttrId = attr[j].ID;
                        }
                    }
                }
                j++;
            }
            writer.WriteEndDisplayColumns();

            // Must follow the array rebuild and precede the row loop, since row formatting reads
            // external values from the cache filled here.
            PopulateExternalDataCache(displayColumns, 0, maxResults);

            // At most maxResults rows are written; none are written when it is zero or less.
            for (int i1 = 0; i1 < GenericDataObjectList.Count && i1 < maxResults; i1++)
            {
                GenericDataObject gdo = GenericDataObjectList[i1];
                writer.WriteStartResultRow();
                WriteFieldData(writer, gdo, displayColumns, assocObjectAttrId);
                writer.WriteEndResultRow();
            }
            // Reports the total from a separate count query, the number of rows loaded, and page
            // 1.
            writer.WriteFilterQueryInfo(_filterQuery.ExecuteForCount(), GenericDataObjectList.Count, 1,
                TruncateTextFields);
            writer.WriteEndQueryResults();
        }

        /// <summary>
        /// Paged variant of WriteTo: optionally re-sorts the loaded rows in memory, writes up to
        /// maxResults rows from startIndex, and, when returnFullIDList is set, returns the object
        /// IDs of all rows in order so the caller can step between them. Otherwise the returned
        /// list is empty. A supplied resultCount skips the count query.
        /// </summary>
        public List<string> WriteToNewViewerEmbeddedFilter(IQueryResultWriter writer, FilterExecutionContext context,
                    int startIndex, long maxResults, long? resultCount = null, bool returnFullIDList = false,
                    Dictionary<string, SortType> inMemorySorts = null)
        {
            Guard.VerifyArgumentNotNull(writer, "writer");
            ICoreObjectList<IFilterDisplayColumn> displayColumns = GetDisplayColumns(context);
            long assocObjectAttrId = 0;
            long assocClassId = OpenAsClass > 0 ? OpenAsClass : WVClass.ID;
            writer.WriteStartQueryResults();
            // Unlike WriteTo, the class name written here is WVClass.Name rather than its
            // localized display name.
            writer.WriteFilterClassInformation(_filterQuery.Filter.ID, assocClassId, WVClass.Name);
            writer.WriteStartDisplayColumns();
            int numCols = displayColumns.Count;
            attr = new IAttribute[numCols];
            dataAddress = new string[numCols];
            isRelatedAttribute = new bool[numCols];
            columnAlias = new string[numCols];
            isODBCExternal = new bool[numCols];

            _transientRequiredAddresses = _filterQuery.TransientRequiredAddresses;
            int i = 0;
            foreach (IFilterDisplayColumn dc in displayColumns)
            {
                var viewAttribute = dc.FilterViewAttribute;
                if (ShouldViewAttributeBeIncludedInResults(viewAttribute.DataAddress))
                {
                    writer.WriteDisplayColumn(dc);
                }

                IAttribute attribute = viewAttribute.GetAttribute();
                attr[i] = attribute;
                string da = viewAttribute.DataAddress;
                dataAddress[i] = da;
                isRelatedAttribute[i] = da.Contains(".");
                columnAlias[i] = @"_" + da.Replace('.', '_');

                // Each column named in inMemorySorts re-sorts the whole row list by that column
                // and rebuilds _rdoList. A later sorted column replaces the order set by an
                // earlier one, and because List.Sort is not stable, ties need not keep their
                // earlier order.
                if(inMemorySorts != null && inMemorySorts.ContainsKey(da))
                {
                    var internalSortResults = _rdoList.ToList<GenericDataObject>();
                    // Compares by the attribute's type when there is an attribute, otherwise by
                    // the view attribute's own type.
                    internalSortResults.Sort(new filterRDOCompare(inMemorySorts[da], columnAlias[i],
                        attribute != null ? attribute.Type : viewAttribute.AttributeType));
                    _rdoList = new GenericDataObjectList();

                    foreach(GenericDataObject rdo in internalSortResults)
                    {
                        _rdoList.Add(rdo);
                    }
                }

                if (attr[i] !=null && !attr[i].IsStockAttribute)
                {
                    IClass cls = attribute.Class;
                    isODBCExternal[i] = cls.IsAnyFlagSet(ClassFlags.ODBCExternal) ||
                                        cls.IsAnyFlagSet(ClassFlags.JsonApi) ||
                                        cls.IsAnyFlagSet(ClassFlags.CsvImport) ||
                                        cls.IsAnyFlagSet(ClassFlags.OdbcMultiTable);

                    if (assocObjectAttrId == 0 && OpenAsClass > 0)
                    {
                        if (attr[i].RelatedClassID == OpenAsClass)
                        {
                            assocObjectAttrId = attr[i].ID;
                        }
                    }
                }
                i++;
            }
            writer.WriteEndDisplayColumns();

            List<String> idList = new List<String>();
            int startIncrement = 0;
            // Example: with 25 rows, startIndex 10, maxResults 10 and the full list requested,
            // rows 0-9 add their IDs here, rows 10-19 as they are written, and rows 20-24
            // afterwards, 25 IDs in all.
            if (returnFullIDList && startIndex > 0)
            {
                //loop from 0 to startIndex to get IDs of the issues we are not displaying.
                for (startIncrement = 0; startIncrement < startIndex; startIncrement++)
                {
                    //just get ID of issue and add to list.  We won't store the whole RDO.
                    GenericDataObject gdo = GenericDataObjectList[startIncrement];
                    object id = _modelBuilderHelper.GetSimpleObjectIDFromFieldData(gdo, assocObjectAttrId);
                    idList.Add(id.ToString());
                }
            }

            // A startIndex equal to the row count is kept and writes no rows; only a larger one
            // restarts at the first row.
            if(startIndex > GenericDataObjectList.Count)
            {
                //our increment has placed us past the end of the theResults set, we need to start over.
                startIndex = 0;
            }

            // Fills the cache only for the window about to be written.
            PopulateExternalDataCache(displayColumns, startIndex, maxResults);

            startIncrement = 0;
            // Writes the rows from startIndex up to but not including startIndex + maxResults, cut
            // at the end of the rows.
            for (startIncrement = 0; startIncrement + startIndex < GenericDataObjectList.Count && startIncrement < maxResults; startIncrement++)
            {
                GenericDataObject gdo = GenericDataObjectList[startIncrement + startIndex];
                writer.WriteStartResultRow();
                WriteFieldData(writer, gdo, displayColumns, assocObjectAttrId);
                writer.WriteEndResultRow();

                if(returnFullIDList)
                {
                    object id = _modelBuilderHelper.GetSimpleObjectIDFromFieldData(gdo, assocObjectAttrId);
                    idList.Add(id.ToString());
                }
            }

            if(returnFullIDList && ((startIndex + maxResults) < GenericDataObjectList.Count))
            {
                //If we've returned all possible, we don't have to go through this operation
                for (startIncrement = startIndex + Convert.ToInt32(maxResults); startIncrement < GenericDataObjectList.Count; startIncrement++)
                {
                    //keep getting id's because we'll need them for selecting Next etc
                    GenericDataObject gdo = GenericDataObjectList[startIncrement];
                    object id = _modelBuilderHelper.GetSimpleObjectIDFromFieldData(gdo, assocObjectAttrId);
                    idList.Add(id.ToString());
                }
            }

            // Avoids a second count query when the caller already knows the total.
            if (!resultCount.HasValue)
                resultCount = _filterQuery.ExecuteForCount();

            // Page number is 1 plus the integer division of startIndex by maxResults: startIndex
            // 20 with maxResults 10 gives page 3, as does startIndex 25; after a reset to 0 it is
            // page 1. maxResults is reported as the page size.
            writer.WriteFilterQueryInfo(resultCount.Value, maxResults, Convert.ToInt32(1 + (startIndex / maxResults)),
                       TruncateTextFields);
            writer.WriteEndQueryResults();

            return idList;
        }

        /// <summary>
        /// Builds the result set as an XML string under rmViewData: ClassID, ClassName in CDATA,
        /// one Field element per shown column, then one FieldData element per row with its values,
        /// ObjectID and DeleteID. Columns here come from FilterViewAttributes rather than
        /// GetDisplayColumns, and at most maxResults rows are emitted.
        /// </summary>
        public string ToXml(long maxResults)
        {
            long assocObjectAttrId = 0;
            long assocClassId = OpenAsClass > 0 ? OpenAsClass : WVClass.ID;
            StringBuilder xmlData = new StringBuilder(24000);
            xmlData.Append("<rmViewData>\n");
            xmlData.Append("  <ClassID>").Append(assocClassId).Append("</ClassID>\n");
            xmlData.Append("  <ClassName><![CDATA[").Append(WVClass.DisplayNameLocalized).Append("]]></ClassName>\n");
            xmlData.Append("  <Fields>\n");
            int numCols = FilterViewAttributes.Count;
            attr = new IAttribute[numCols];
            dataAddress = new string[numCols];
            isRelatedAttribute = new bool[numCols];
            columnAlias = new string[numCols];
            isODBCExternal = new bool[numCols];

            _transientRequiredAddresses = _filterQuery.TransientRequiredAddresses;
            int j = 0;
            foreach (FilterViewAttribute fva in FilterViewAttributes)
            {
                // A column skipped here gets no Field element but still fills its array slot.
                if (ShouldViewAttributeBeIncludedInResults(fva.DataAddress))
                {
                    appendAttribute(xmlData, fva);
                }
                IAttribute attribute = fva.GetAttribute();
                attr[j] = attribute;
                string da = fva.DataAddress;
                dataAddress[j] = da;
                isRelatedAttribute[j] = da.Contains(".");
                columnAlias[j] = "_" + da.Replace(@".", "_");

                if (attr[j] !=null && !attr[j].IsStockAttribute)
                {
                    IClass cls = attribute.Class;
                    isODBCExternal[j] = cls.IsAnyFlagSet(ClassFlags.ODBCExternal) ||
                                        cls.IsAnyFlagSet(ClassFlags.JsonApi) ||
                                        cls.IsAnyFlagSet(ClassFlags.CsvImport) ||
                                        cls.IsAnyFlagSet(ClassFlags.OdbcMultiTable);

                    // Same open-as attribute search as in WriteTo.
                    if (assocObjectAttrId == 0 && OpenAsClass > 0)
                    {
                        if (attr[j].RelatedClassID == OpenAsClass)
                        {
                            assocObjectAttrId = attr[j].ID;
                        }
                    }
                }
                j++;
            }
            xmlData.Append("  </Fields>\n");

            // As in WriteTo, at most maxResults rows are written; none when it is zero or less.
            for (int i1 = 0; i1 < GenericDataObjectList.Count && i1 < maxResults; i1++)
            {
                GenericDataObject gdo = GenericDataObjectList[i1];
                xmlData.Append("  <FieldData>\n\n");
                // A fresh display column list is built for each row from the same
                // FilterViewAttributes that filled the arrays.
                writeFieldData(xmlData, gdo, new FilterDisplayColumnList(Session, FilterViewAttributes, false).FilterDisplayColumns, assocObjectAttrId);
                xmlData.Append("\n</FieldData>\n");
            }

            xmlData.Append("</rmViewData>");
            return xmlData.ToString();
        }

        #region private members
        /// <summary>
        /// Appends one row's values as elements named by _tag, each wrapped in CDATA, followed by
        /// ObjectID and DeleteID.
        /// </summary>
        private void writeFieldData(StringBuilder xmlData, GenericDataObject rdo, ICoreObjectList<IFilterDisplayColumn> displayColumns,
            long assocObjectAttrId)
        {
            writeFieldData(rdo, displayColumns, data =>
            {
                xmlData.Append("<").Append(_tag).Append(">");
                // A "]]>" inside a value would end the section early, so it is split: "a]]>b"
                // becomes "a]]]]><![CDATA[>b", which reads back as the original text.
                xmlData.Append("<![CDATA[").Append(data.Value.Replace("]]>", "]]]]><![CDATA[>")).Append("]]>");
                xmlData.Append("</").Append(_tag).Append(">");
            });
            #region
            // The row's own object ID sits in column "_1"; Convert.ToString yields an empty string
            // for null.
            object idValue = Convert.ToString(rdo["_1"]);
            // Open-as with no base class: the ObjectID is the value of the association attribute's
            // column, looked up first as "_<id>" and then as "_$<id>"; if neither exists the
            // method throws.
            if (OpenAsClass > 0 && BaseClassId == 0)
            {
                // new viewer passes a "current" associated id, but it's doesnt work in views, so we need to
                // get the actual associated id from the column.
                if (assocObjectAttrId == 0)
                {
                    assocObjectAttrId = AssociationAttributeID;
                }

                object assocValue = null;
                string attrkey = "_" + assocObjectAttrId.ToString();
                if (!rdo.TryGetValue(attrkey, out assocValue))
                {
                    attrkey = "_$" + assocObjectAttrId.ToString();
                    if (!rdo.TryGetValue(attrkey, out assocValue))
                    {
                        throw new Exception("The Filter is configured with 'Display as class' but the associated Objects Id could not be found.");
                    }
                }

                // When this check returns true, 0 is written as the ObjectID.
                if(IsAssociatedObjectIDValueValid(assocValue))
                {
                    //for external data, there are times the id won't be found for deleting weblinks.
                    assocValue = 0;
                }
                xmlData.Append("<ObjectID>").Append(assocValue).Append(@"</ObjectID>");
            }
            else
            {
                if (IsAssociation || OpenAsClass > 0)
                {
                    // With both a base class and a base object, the helper decides which object
                    // this row opens.
                    if (BaseClassId > 0 && BaseObjectId > 0)
                    {
                        xmlData.Append("<ObjectID>")
                            .Append(_modelBuilderHelper.GetIdOfTheObjectThatWillBeOpened(rdo, idValue)).Append(@"</ObjectID>");
                    }
                    else
                    {
                        xmlData.Append("<ObjectID>").Append(idValue).Append(@"</ObjectID>");
                    }
                }
                else
                {
                    xmlData.Append("<ObjectID>").Append(idValue).Append(@"</ObjectID>");
                }
            }
            #endregion
            //delete the association object even if display is overridden
            xmlData.Append("<DeleteID>").Append(idValue).Append(@"</DeleteID>");
        }

        #region associationIssueSupport
        #region associationIssueSupport
        /// <summary>
        /// Calls the action once per field emitted for a row. For most filters that is every
        /// display column in order. For a same-class association filter, only addresses in the
        /// query's ExistingViewAttributes are emitted, in that list's order, with primary-side
        /// addresses mapped to the secondary side depending on where the base object sits.
        /// </summary>
        private void writeFieldData(GenericDataObject rdo, ICoreObjectList<IFilterDisplayColumn> displayColumns,
            Action<FieldData> actionCalledPerFieldDataAddedToResults)
        {
            var fieldData = getFieldData(rdo, displayColumns);

            if (FilterIsDisplayingSameClassAssociation)
            {
                // Stays true unless the base object is the secondary attribute's related object
                // and not the primary's.
                bool SwapLeftAndRightIfBaseObjectIsRightSide = true;
                if (BaseObjectId != _modelBuilderHelper.GetRelatedObjectIdFromAttribute(rdo, _filterQuery.SameClassAssociationInformation.PrimaryAttributeId) &&
                    BaseObjectId == _modelBuilderHelper.GetRelatedObjectIdFromAttribute(rdo, _filterQuery.SameClassAssociationInformation.SecondaryAttributeId))
                {
                    SwapLeftAndRightIfBaseObjectIsRightSide = false;
                }
                string primAttrWithPeriod = _filterQuery.SameClassAssociationInformation.PrimaryAttributeId.ToString() + ".";
                HashSet<long> processedIDs = new HashSet<long>();
                foreach (var dottedAddress in _filterQuery.SameClassAssociationInformation.ExistingViewAttributes)
                {
                    string actualDottedAddressToFind = dottedAddress;
                    if (SwapLeftAndRightIfBaseObjectIsRightSide && dottedAddress.StartsWith(primAttrWithPeriod))
                    {
                        // Keeps everything from the first dot: with primary 10 and secondary 20,
                        // "10.55" becomes "20.55".
                        actualDottedAddressToFind = string.Format("{0}{1}", _filterQuery.SameClassAssociationInformation.SecondaryAttributeId, dottedAddress.Substring(dottedAddress.IndexOf('.')));
                    }
                    // Case-sensitive invariant-culture match; an address with no field data is
                    // skipped.
                    var fd = fieldData.Find(f => string.Compare(f.DottedAddress, actualDottedAddressToFind, false, System.Globalization.CultureInfo.InvariantCulture) == 0);
                    if (fd != null)
                    {
                        // The field takes the ID of the first view attribute with the original
                        // address not yet used, so two columns with the same address get different
                        // IDs in turn; if none is left, the field keeps its own view attribute's
                        // ID.
                        var realFva = FilterViewAttributes.FirstOrDefault(fva => !processedIDs.Contains(fva.ID) && string.Compare(fva.DataAddress, dottedAddress, false, System.Globalization.CultureInfo.InvariantCulture) == 0);
                        if (realFva != null)
                        {
                            fd.ID = realFva.ID;
                            processedIDs.Add(realFva.ID);
                        }
                        actionCalledPerFieldDataAddedToResults.Invoke(fd);
                    }
                }
            }
            else
            {
                foreach (var item in fieldData)
                {
                    actionCalledPerFieldDataAddedToResults.Invoke(item);
                }
            }
        }

        #endregion

        #region associationIssueSupport
        /// <summary>
        /// Stores the row's composite key under "_compositeKey": the service's combined value when
        /// the class is external, has a composite key and every component is present in the row,
        /// otherwise an empty string.
        /// </summary>
        private void SetCompositeKeyValue(GenericDataObject rdo, IClass wvClass)
        {
            var key = "_compositeKey";
            if (wvClass.IsExternal && wvClass.HasCompositeKey && _compositeKeyService.AllCompositeKeyComponentsExist(wvClass, rdo))
            {
                rdo[key] = _compositeKeyService.CreateCompositeKeyMash(wvClass, rdo);
            }
            else
            {
                rdo[key] = string.Empty;
            }
        }
        #endregion

        /// <summary>
        /// Writes one row through the writer: its field values keyed by view attribute ID, then the
        /// composite key, object ID and delete ID. The delete ID is captured before any open-as or
        /// open-related substitution, so it always names the row's own object.
        /// </summary>
        private void WriteFieldData(IQueryResultWriter writer, GenericDataObject gdo, ICoreObjectList<IFilterDisplayColumn> displayColumns,
            long assocObjectAttrId)
        {
            writeFieldData(gdo, displayColumns, data =>
                        {
                            writer.WriteResultValue(data.ID, data.Value);
                        });

            #region
            object idValue = Convert.ToString(gdo["_1"]);
            SetCompositeKeyValue(gdo, Filter.Class);
            // An empty "_1" means the row has no single ID; for an external class with composite
            // key components a key is built from their columns instead.
            if (idValue is string && idValue.ToString().Length == 0)
            {
                IClass cls = _filterQuery.Filter.Class;
                if (cls.IsExternal)
                {
                    ICoreObjectList<IAttribute> itemList = cls.CompositeKeyComponents;
                    if (itemList.Count > 0)
                    {
                        StringBuilder allCKeyComponents = new StringBuilder(100);
                        foreach (IAttribute a in itemList)
                        {
                            string ckIdentifier = "_" + a.ID.ToString();
                            string sValue = gdo[ckIdentifier].ToString();
                            // Each component is written as its length, a comma and its text; the
                            // whole is prefixed with "*" and its total length. Components "ab" and
                            // "cde" give "2,ab3,cde", length 9, so the ID is "*9,2,ab3,cde"; the
                            // lengths let the parts be split apart even when they contain commas.
                            allCKeyComponents.Append(sValue.Length.ToString() + ",");
                            allCKeyComponents.Append(sValue);
                        }

                        idValue = string.Format("*{0},{1}", allCKeyComponents.Length, allCKeyComponents.ToString());
                    }
                }
            }
            var deleteKey = idValue;
            // Same open-as lookup as in the XML variant; the found value replaces the ObjectID but
            // not the delete ID.
            if (OpenAsClass > 0 && BaseClassId == 0)
            {
                // new viewer passes a "current" associated id, but it's doesnt work in views, so we need to
                // get the actual associated id from the column.
                if (assocObjectAttrId == 0)
                {
                    assocObjectAttrId = AssociationAttributeID;
                }

                object assocValue = null;
                string attrkey = "_" + assocObjectAttrId.ToString();
                if (!gdo.TryGetValue(attrkey, out assocValue))
                {
                    attrkey = "_$" + assocObjectAttrId.ToString();
                    if (!gdo.TryGetValue(attrkey, out assocValue))
                    {
                        throw new Exception("The Filter is configured with 'Display as class' but the associated Objects Id could not be found.");
                    }
                }
                if (IsAssociatedObjectIDValueValid(assocValue))
                {
                    //for external data, there are times the id won't be found for deleting weblinks.
                    assocValue = 0;
                }
                idValue = assocValue;
            }
            else if (_modelBuilderHelper.TheIdOfThisObjectNeedsResolvedSoItIsOpenedInsteadOfTheAssociationObject())
            {
                //Dynamic attributes of type 'Issue' and DynamicMethods are regarded as associations but
                //if we need to open the related object instead obtain the idValue by this Attribute.
                idValue = _modelBuilderHelper.GetIdOfTheObjectThatWillBeOpened(gdo, idValue);
            }

            if(gdo.ContainsColumn("_compositeKey"))
            {
                writer.WriteResultCompositeKey(gdo["_compositeKey"]);
            }
            else
            {
                writer.WriteResultCompositeKey(string.Empty);
            }
            writer.WriteResultObjectID(idValue);

            // this is outside the if/else to make sure it is always there even
            // if display intercept is set.
            writer.WriteResultDeleteObjectID(deleteKey);
            #endregion
        }

        /// <summary>
        /// Produces one FieldData per display column, in order, holding the text to show. External
        /// related columns take their value from the external cache by numeric key; other columns
        /// are read from the row by alias and formatted by type. Relies on the column arrays having
        /// been built for the same column order.
        /// </summary>
        private List<FieldData> getFieldData(GenericDataObject rdo, ICoreObjectList<IFilterDisplayColumn> displayColumns)
        {
            List<FieldData> data = new List<FieldData>();
            int i = 0;
            foreach (IFilterDisplayColumn dc in displayColumns)
            {
                IFilterViewAttribute fva = dc.FilterViewAttribute;
                object val = null;
                // Same alias derivation as PopulateExternalDataCache, but the fallback check is
                // made on every row.
                if (attr[i] != null && isRelatedAttribute[i] && isODBCExternal[i])
                {
                    // Build numeric alias.
                    string tempAlias = @"_$" + columnAlias[i].Substring(1);
                    int lidx = tempAlias.LastIndexOf('_');
                    tempAlias = tempAlias.Substring(0, lidx);
                    tempAlias = testTempAliasAndAdjustIfNeeded(tempAlias, rdo);
                    // No key column even after the fallback throws, as in
                    // PopulateExternalDataCache.
                    if (!rdo.TryGetValue(tempAlias, out val))
                    {
                        throw new Exception("Could not resolve unique key for related external data value.");
                    }

                    object assocObjVal = null;
                    if(val != DBNull.Value && val != null)
                    {
                        // externals need the value masked via the external cache along with getting | delimeter handling.
                        long alias = 0;
                        // Unlike the cache fill, a non-numeric key is an error here; the
                        // attribute's class is looked up only to name it in the message.
                        if (long.TryParse(Convert.ToString(val), out alias))
                        {
                            assocObjVal = _externalDataManager.GetExternalDataValue(Session, attr[i], alias);
                        }
                        else
                        {
                            IAttribute attribute = fva.GetAttribute();
                            IClass attributeClass = _providerAccess.ClassProvider.FromID(Session.DataSourceName, attribute.ClassID);
                            throw new ArgumentException(String.Format("The column used as the unique index for the external Class ({0}) needs to be a numeric type.", attributeClass.Name));
                        }
                    }

                    // The mask applies to the cached text; a null or DBNull key leaves the value
                    // null, which Convert.ToString turns into an empty string.
                    if (attr[i] != null && attr[i].AttributeMaskId > 0)
                    {
                        assocObjVal = _providerAccess.AttributeMaskProvider.FromID(Session.DataSourceName,
                            attr[i].AttributeMaskId).ApplyAttributeMaskToValue(Session, Convert.ToString(assocObjVal));
                    }
                    data.Add(new FieldData(fva, Convert.ToString(assocObjVal)));
                }
                else
                {
                    string sv = String.Empty;
                    // A column missing from the row yields an empty string, which can still be
                    // masked below.
                    if (rdo.TryGetValue(columnAlias[i], out val))
                    {
                        // Doubles get six decimals unless the attribute is a Float column or, with
                        // no attribute, a dynamic decimal view attribute, which get two: 3.14159
                        // shows as "3.141590" or "3.14".
                        if (val is double)
                        {
                            string format = "F6";

                            if (attr[i] != null)
                            {
                                if (attr[i].DBType == Meldanix.Data.DataType.Float)
                                {
                                    format = "F2";
                                }
                            }
                            else
                            {
                                FilterViewAttribute fva2 = fva as FilterViewAttribute;
                                if (fva2 != null && fva2.IsDynamicAttribute && fva2.AttributeType == AttributeType.Decimal)
                                {
                                    format = "F2";
                                }
                            }
                            sv = ((double)val).ToString(format);
                        }
                        else if (val is bool)
                        {
                            // Booleans become "1" or "0".
                            sv = ((bool)val) ? "1" : "0";
                        }
                        else
                        {
                            sv = Convert.ToString(val);
                        }
                        if (!String.IsNullOrEmpty(sv))
                        {
                            // Trailing spaces are dropped before the length check.
                            sv = sv.TrimEnd(' ');
                            int svlen = sv.Length;
                            // Truncates only above 258 characters: a 300-character value becomes
                            // its first 255 plus "...", 258 in all, while a 258-character value is
                            // kept whole.
                            if ((TruncateTextFields) && (svlen > 258))
                            {
                                sv = sv.Substring(0, 255) + @"...";
                            }
                        }
                    }

                    // The mask runs after formatting and truncation, on the text to be shown.
                    if (attr[i] != null && attr[i].AttributeMaskId > 0)
                    {
                        sv = _providerAccess.AttributeMaskProvider.FromID(Session.DataSourceName,
                            attr[i].AttributeMaskId).ApplyAttributeMaskToValue(Session, sv.ToString());
                    }
                    data.Add(new FieldData(fva, sv));
                }
                i++;
            }
            return data;
        }
        #endregion

        /// <summary>
        /// Appends one Field element describing a column: data type, address, justification,
        /// editing details when the result is editable, a named address for Unity API callers, and
        /// the localized heading in CDATA.
        /// </summary>
        private void appendAttribute(StringBuilder sb, FilterViewAttribute fva)
        {
            bool isRelatedAttribute = false;
            bool isDynamicAttribute = false;
            FilterViewAttribute fvaTest = fva as FilterViewAttribute;
            if ((fvaTest != null) && fvaTest.IsDynamicAttribute == true)
            {
                isDynamicAttribute = true;
            }

            string numericAttributeID = String.Empty;
            // The attribute ID is the last dotted segment: "12.34" gives "34" and marks the column
            // as related, while "34" is used whole.
            int lidx = fva.DataAddress.LastIndexOf('.');
            if (lidx > 0)
            {
                isRelatedAttribute = true;
                numericAttributeID = fva.DataAddress.Substring(lidx + 1);
            }
            else
            {
                numericAttributeID = fva.DataAddress;
            }

            IAttribute attr = null;
            int dt = 0;
            if (!isDynamicAttribute)
            {
                // Non-dynamic addresses must end in a number, since Convert.ToInt64 throws
                // otherwise. IDs up to 100 are looked up among stock attributes, larger ones among
                // the data source's attributes.
                long id = Convert.ToInt64(numericAttributeID);
                if (id <= 100)
                {
                    attr = _providerAccess.AttributeProvider.GetStockAttributes().Find(id);
                }
                else
                {
                    attr = _providerAccess.AttributeProvider.GetAttributes(Session.DataSourceName).Find(id);
                }
                dt = (int)attr.Type;
            }
            else
            {
                dt = (int)(fva.AttributeType);
            }

            sb.Append("    <Field dataType=\"").Append(dt).Append("\" ");
            // The address is written with an "x" prefix, e.g. "x12.34".
            sb.Append("dataAddress=\"x").Append(fva.DataAddress).Append("\" ");

            // Right wins over center when both flags are set; with neither, the column is
            // left-justified.
            if (FlagUtility.IsFlagSet(fva.Flags, FilterViewAttributeFlags.RightJust))
            {
                sb.Append("justify=\"right\" ");
            }
            else if (FlagUtility.IsFlagSet(fva.Flags, FilterViewAttributeFlags.CenterJust))
            {
                sb.Append("justify=\"center\" ");
            }
            else
            {
                sb.Append("justify=\"left\" ");
            }

            // Dynamic attributes have no attribute to describe, so they never get editing details.
            if (_editable && !isDynamicAttribute)
            {
                // Stock attributes keep data set ID 0, so for them dataSet is false and readonly
                // is true.
                long dataSetId = 0;
                if (!attr.IsStockAttribute)
                {
                    dataSetId = attr.DataID;
                }

                sb.Append(@"maxLength=""").Append(attr.DataLen).Append(@""" ");
                string boolToString = dataSetId > 0 ? @"true" : @"false";
                sb.Append(@"dataSet=""").Append(boolToString).Append(@""" ");
                sb.Append(@"dataSetID=""").Append(dataSetId).Append(@""" ");
                boolToString = attr.IsStockAttribute ? @"true" : @"false";
                sb.Append(@"readonly=""").Append(boolToString).Append(@""" ");    //even editable can't edit stock attributes
                boolToString = isRelatedAttribute ? @"true" : @"false";
                sb.Append(@"related=""").Append(boolToString).Append(@""" ");
            }

            if (IsFromUnityApi)
            {
                // convert the dotted address to be named based instead of numeric based. 
                string namedOrder = WorkViewUtility.NumericDottedAddressToNamedDottedAddress(_providerAccess, Session.DataSourceName, WVClass, fva.DataAddress);
                sb.Append("dottedAddress=\"").Append(namedOrder).Append("\" ");
            }

            sb.Append(">");
            sb.Append("<![CDATA[").Append(fva.HeadingNameLocalized).Append("]]>");
            sb.Append("</Field>\n");
        }

        /// <summary>
        /// Returns the display value of an external related column for one row, by column index:
        /// the row's numeric key is read, the cached external value fetched and then masked. Unlike
        /// getFieldData it does not try the fallback alias. externalAttr only supplies the class
        /// named in the error message.
        /// </summary>
        internal object ResolveExternalData(GenericDataObject gdo, int iCol, IAttribute externalAttr)
        {
            // Build numeric alias.
            string tempAlias = @"_$" + columnAlias[iCol].Substring(1);
            int lidx = tempAlias.LastIndexOf('_');
            tempAlias = tempAlias.Substring(0, lidx);

            object val = null;
            if (!gdo.TryGetValue(tempAlias, out val))
            {
                // we could not find the numeric column.  ServerVars, the old column naming
                // convention for external column, has been disabled.
                 throw new Exception("Could not resolve unique key for related external data value.");
            }

            object retVal = null;
            // Null and DBNull keys leave retVal null; a masked column then passes an empty string
            // to the mask.
            if (val != DBNull.Value && val != null)
            {
                // externals need the value masked via the external cache along with getting | delimiter handling.
                long alias = 0;
                if (long.TryParse(Convert.ToString(val), out alias))
                {
                    retVal = _externalDataManager.GetExternalDataValue(Session, attr[iCol], alias);
                }
                else
                {
                    IClass attributeClass = _providerAccess.ClassProvider.FromID(Session.DataSourceName, externalAttr.ClassID);
                    throw new ArgumentException(String.Format("The column used as the unique index for the external Class ({0}) needs to be a numeric type.", attributeClass.Name));
                }
            }

            if (attr[iCol] != null && attr[iCol].AttributeMaskId > 0)
            {
                retVal = _providerAccess.AttributeMaskProvider.FromID(Session.DataSourceName,
                    attr[iCol].AttributeMaskId).ApplyAttributeMaskToValue(Session, Convert.ToString(retVal));
            }
            return retVal;
        }
        #endregion

        /// <summary>
        /// Orders rows by the value of one column for the in-memory sort, comparing as dates,
        /// integers, doubles, decimals or case-insensitive text according to the attribute type,
        /// and reverses the result for descending order.
        /// </summary>
        private class filterRDOCompare : IComparer<GenericDataObject>
        {
            private SortType _sortDirection;
            private AttributeType _attrType;
            private string _colAlias = "";

            public filterRDOCompare(SortType direction, string colAlias, AttributeType attrType)
            {
                this._sortDirection = direction;
                this._colAlias = colAlias;
                this._attrType = attrType;
            }

            public int Compare(GenericDataObject x, GenericDataObject y)
            {
                object xObj;
                // A missing column or a null value compares as an empty string.
                x.TryGetValue(_colAlias, out xObj);

                object yObj;
                y.TryGetValue(_colAlias, out yObj);

                string xData = (xObj ?? String.Empty).ToString();
                string yData = (yObj ?? String.Empty).ToString();

                int result = 0;
                switch(_attrType)
                {
                    case AttributeType.Date:
                    case AttributeType.DateTime:
                        result = CompareDates(xData, yData);
                        break;

                    case AttributeType.Int:
                    case AttributeType.Long:
                        result = CompareInt(xData, yData);
                        break;

                    case AttributeType.Float:
                        result = CompareDouble(xData, yData);
                        break;

                    case AttributeType.Decimal:
                    case AttributeType.Currency:
                        result = CompareDecimal(xData, yData);
                        break;

                    default:
                        result = CompareStrings(xData, yData);
                        break;
                }

                if (_sortDirection == SortType.DESC)
                {
                    // Every helper returns -1, 0 or 1, so negating cannot overflow.
                    result *= -1;
                }

                return result;
            }

            /// <summary>
            /// Ordinal and case-insensitive: "abc" and "ABC" compare equal.
            /// </summary>
            private int CompareStrings(string x, string y)
            {
                return Math.Sign(String.Compare(x, y, StringComparison.OrdinalIgnoreCase));
            }

            private int CompareInt(string x, string y)
            {
                // Empty text counts as 0, so it sorts together with zero; any other text must be a
                // valid integer or Convert.ToInt64 throws FormatException.
                long xInt = String.IsNullOrEmpty(x) ? 0 : Convert.ToInt64(x);
                long yInt = String.IsNullOrEmpty(y) ? 0 : Convert.ToInt64(y);

                return Math.Sign(xInt.CompareTo(yInt));
            }

            private int CompareDouble(string x, string y)
            {
                // Empty text counts as 0.0; other text must parse as a double.
                double xDouble = String.IsNullOrEmpty(x) ? 0.0 : Convert.ToDouble(x);
                double yDouble = String.IsNullOrEmpty(y) ? 0.0 : Convert.ToDouble(y);

                return Math.Sign(xDouble.CompareTo(yDouble));
            }

            private int CompareDecimal(string x, string y)
            {
                // Empty text counts as 0; other text must parse as a decimal.
                decimal xDecimal = String.IsNullOrEmpty(x) ? 0.0m : Convert.ToDecimal(x);
                decimal yDecimal = String.IsNullOrEmpty(y) ? 0.0m : Convert.ToDecimal(y);

                return Math.Sign(xDecimal.CompareTo(yDecimal));
            }

            /// <summary>
            /// Empty dates go after every real date in ascending order and before them in
            /// descending order, and two empties are equal. Non-empty text goes through
            /// DateTime.Parse, which throws on text it cannot read.
            /// </summary>
            private int CompareDates(string x, string y)
            {
                // Non(empty) sorts above (empty)
                
                if ((x == string.Empty) && (y != string.Empty))
                {
                    return 1;
                }

                if ((x != string.Empty) && (y == string.Empty))
                {
                    return -1;
                }

                if ((x != string.Empty) && (y != string.Empty))
                {
                    DateTime xDt = DateTime.Parse(x);
                    DateTime yDt = DateTime.Parse(y);

                    return Math.Sign(DateTime.Compare(xDt, yDt));
                }

                return 0;
            }
        }

        /// <summary>
        /// Holds one field's display text together with the view attribute it came from.
        /// </summary>
        private class FieldData
        {
            private IFilterViewAttribute _fva;
            private long? _id;

            public FieldData(IFilterViewAttribute fva, string value)
            {
                _fva = fva;
                Value = value;
            }

            /// <summary>
            /// Defaults to the view attribute's ID, read on first use; a set value overrides it, as
            /// writeFieldData does for same-class associations.
            /// </summary>
            public long ID
            {
                get
                {
                    if (_id == null)
                    {
                        _id = _fva.ID;
                    }
                    return _id.GetValueOrDefault();
                }
                set
                {
                    _id = value;
                }
            }

            /// <summary>
            /// Always the view attribute's address, even after ID is overridden.
            /// </summary>
            public string DottedAddress
            {
                get
                {
                    return _fva.DataAddress;
                }
            }

            public string Value { get; set; }
        }
    }
}
