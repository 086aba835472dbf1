/*
 * Exposes WorkView filter operations as SOA service methods. Clients can read filter definitions
 * and class attributes for editing, save new or existing filters, and run filters into compressed
 * result models, either in one call or through cursors held in the session cache. Static
 * serializers map WorkView objects to the lower-case Element property names the client reads.
 * Deserializers turn posted ElementLists into property objects, each stamped with the ID of the
 * filter being saved. Save methods share one order: create or update the filter row, delete its
 * child rows when updating, insert view attributes, entry attributes, constraints and sorts,
 * attach the filter to a user-defined filter bar where needed, and clear caches. Execution methods
 * load the filter with access checks, build an IFilterQuery, constrain it to a related object and
 * to user-entry values, resolve the row limit, execute it, and compute a total count.
 */
using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.Common.Core.WorkView.Models;
using Meldanix.Common.Core.WorkView.Models.FilterModels;
using Meldanix.Core;
using Meldanix.Core.Applications;
using Meldanix.Core.FullText;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Drawing;
using Meldanix.Logging;
using Meldanix.Public;
using Meldanix.Public.Generic;
using Meldanix.Services;
using Meldanix.Types.Serialization;
using Meldanix.WorkView;
using Meldanix.WorkView.Core;
using Meldanix.WorkView.Core.FilterQuery;
using Meldanix.WorkView.Core.FullText;
using Meldanix.WorkView.Providers;
using Meldanix.WorkView.Shared.Models;
using Element = Meldanix.Types.Element;
using ElementList = Meldanix.Types.ElementList;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace Meldanix.Canvas.Services.WorkView
{
    /// <summary>
    /// Registered with the Canvas provider under the WorkView\Filters path. Every service method
    /// begins with EnsureValidSession, reads inputs through GetRequestProperty or
    /// GetRequestElement(List), and writes outputs with SoaResponse.AddParameter under the names
    /// declared in its ServiceParameter attributes.
    /// </summary>
    [ServiceClass(typeof(CanvasProvider), @"WorkView\Filters")]
    public class FilterService : WorkViewService
    {
        /// <summary>
        /// Orders serialized attribute Elements by their "name" property, which
        /// _attributeSerializer fills from DisplayNameLocalized, so the attribute picker lists
        /// attributes alphabetically by their localized display name.
        /// </summary>
        private class FilterAttributesSortCompare : IComparer
        {
            public int Compare(object x, object y)
            {
                Element attributeElementX = x as Element;
                Element attributeElementY = y as Element;
                // Both arguments must be Elements that have a non-null "name". The comparison uses
                // string.CompareTo, which is culture-sensitive, so the order follows the current
                // culture rather than raw character codes.
                return attributeElementX["name"].ToString().CompareTo(attributeElementY["name"].ToString());
            }
        }

        /// <summary>
        /// Serializes class attributes for the filter designer. "type" is the AttributeType cast to
        /// long. "dsavailable" is true only when the attribute has a non-zero DataID, so a client
        /// can tell which attributes have a data set it can offer.
        /// </summary>
        private static readonly ElementSerializer<Meldanix.WorkView.IAttribute> _attributeSerializer =
                 ElementSerializerFactory.BuildSerializer<Meldanix.WorkView.IAttribute>()
                                         .AddProperty("ID").RenameTo("id")
                                         .AddProperty("DisplayNameLocalized").RenameTo("name")
                                         .AddProperty("IsTransient").RenameTo("istransient")
                                         .AddProperty("DataID").RenameTo("dataid")
                                         .AddValue("type", attribute => { return (long)attribute.Type; })
                                         .AddProperty("RelatedClassID").RenameTo("classid")
                                         .AddValue("dsavailable", attribute => { return attribute != null && attribute.DataID != 0L; })
                                         .CreateSerializer();

        /// <summary>
        /// Serializes full-text attributes returned by GetFullTextFilterEntryConstraints. The
        /// catalog ID is included so the client can tie each attribute to the full-text catalog it
        /// was resolved against.
        /// </summary>
        private static readonly ElementSerializer<Meldanix.WorkView.IFullTextAttribute> _fullTextAttributeSerializer = ElementSerializerFactory.BuildSerializer<IFullTextAttribute>()
                     .AddProperty("ID").RenameTo("id")
                     .AddProperty("NameLocalized").RenameTo("name")
                     .AddProperty("ClassID").RenameTo("classid")
                     .AddProperty("DataAddress").RenameTo("dataaddress")
                     .AddProperty("CatalogID").RenameTo("catalogid")
                     .CreateSerializer();

        /// <summary>
        /// Minimal class shape of id and localized name, shared by GetFilterData and
        /// GetNewFilterData for class pickers.
        /// </summary>
        private static readonly ElementSerializer<IClass> _classSerializer =
                ElementSerializerFactory.BuildSerializer<IClass>()
                                        .AddProperty("ID").RenameTo("id")
                                        .AddProperty("DisplayNameLocalized").RenameTo("name")
                                        .CreateSerializer();

        /// <summary>
        /// Serializes entry attributes for the filter editor in GetFilterData. Unlike
        /// _filterEntryAttributeSerializer, it emits edit-time fields such as "dupes", "seqno" and
        /// "default", and a named "attribute" address. The state argument must be the filter's
        /// IClass, because the "attribute" value reads cls.DataSourceName after an "as" cast that
        /// yields null for anything else.
        /// </summary>
        private static readonly ElementSerializer<IFilterEntryAttribute> _customFilterEntryAttributeSerializer =
            ElementSerializerFactory.BuildSerializer<IFilterEntryAttribute>()
                                    .AddProperty("ID").RenameTo("id")
                                    .AddProperty("Operator").RenameTo("op")
                                    .AddProperty("Required").RenameTo("required")
                                    .AddProperty("AllowDuplicates").RenameTo("dupes")
                                    .AddProperty("PromptStringLocalized").RenameTo("prompt")
                                    .AddProperty("DataAddress").RenameTo("dataaddress")
                                    .AddProperty("SequenceID").RenameTo("seqno")
                                    .AddProperty("DefaultValue").RenameTo("default")
                                    .AddValue("dsavailable", (IFilterEntryAttribute fea, object state) =>
                                    {
                                        // A missing LastAttribute gives false rather than an
                                        // exception, so an entry attribute whose address cannot be
                                        // resolved is reported as having no data set.
                                        var la = fea.LastAttribute;
                                        return la != null && la.DataID != 0L;
                                    })
                                    .AddValue("dataset", (IFilterEntryAttribute fea, object state) => Convert.ToInt64(fea.DropDownType))
                                    .AddValue("attribute", (IFilterEntryAttribute fea, object state) =>
                                    {
                                        // Converts the stored numeric dotted address into its
                                        // named form, relative to the filter's class, so the
                                        // editor can show readable attribute paths. The resolution
                                        // needs the class's data source, taken from the same state
                                        // object.
                                        var cls = state as IClass;
                                        return Meldanix.WorkView.Core.WorkViewUtility.NumericDottedAddressToNamedDottedAddress(
                                            ServiceProvider.GetRequiredService<IProviderAccess>(),
                                            cls.DataSourceName,
                                            cls,
                                            fea.DataAddress);
                                    })
                                    .CreateSerializer();

        /// <summary>
        /// Serializes the filter header. "classname" follows the Class navigation property, so the
        /// filter's Class must be loadable when this runs. "fulltextsearchenabled" tells the client
        /// whether a full-text entry field will be offered.
        /// </summary>
        private static readonly ElementSerializer<Meldanix.WorkView.IFilter> _filterSerializer =
                ElementSerializerFactory.BuildSerializer<Meldanix.WorkView.IFilter>()
                                        .AddProperty("ID").RenameTo("id")
                                        .AddProperty("ClassID").RenameTo("classid")
                                        .AddProperty("Name").RenameTo("name")
                                        .AddProperty("CatalogNum").RenameTo("hscatalognum")
                                        .AddProperty("IsUserDefined").RenameTo("isuserdefined")
                                        .AddProperty("Class.DisplayName").RenameTo("classname")
                                        .AddProperty("IncludeFullTextSearching").RenameTo("fulltextsearchenabled")
                                        .CreateSerializer();

        /// <summary>
        /// Turns posted entry-attribute Elements into FilterEntryAttributeProperties for insertion.
        /// "dataset" arrives as a long and is cast to ConstraintDropDownType, mirroring how the
        /// serializers emit DropDownType with Convert.ToInt64.
        /// </summary>
        private static readonly ElementDeserializer<FilterEntryAttributeProperties> _filterEntryAttributeDeserializer =
            ElementSerializerFactory.BuildDeserializer<FilterEntryAttributeProperties>()
                        .SetProperty("ID").FromValue("id")
                        .SetProperty("DataAddress").FromValue("dataaddress")
                        .SetProperty("PromptString").FromValue("prompt")
                        .SetProperty("DefaultValue").FromValue("default")
                        .SetProperty("SequenceID").FromValue("seqno")
                        .SetFromValue<long>("dataset", (fea, value) => fea.DropDownType = (ConstraintDropDownType)Convert.ToInt64(value))
                        .SetFromValue<long>("id", (fea, value, state) =>
                        {
                            // The state passed to CreateFromElementList is the ID of the filter
                            // being saved. Writing it to FilterID ties every posted row to that
                            // filter, even when the row came from a different filter or has no
                            // filter at all. The element's own "id" value is not used by this
                            // setter.
                            long filterID = Convert.ToInt64(state);
                            fea.FilterID = filterID;
                        }).CreateDeserializer();

        /// <summary>
        /// Serializes entry attributes for the runtime constraint form returned by
        /// GetFilterEntryConstraints. The computed fields cover values the form needs: data-set
        /// filter and parent IDs (0 when no data set), the drop-down type, a "value" pre-filled
        /// from DefaultValue and a "connector" that is always 0.
        /// </summary>
        private static readonly ElementSerializer<IFilterEntryAttribute> _filterEntryAttributeSerializer =
            ElementSerializerFactory.BuildSerializer<IFilterEntryAttribute>()
                                    .AddProperty("FilterID").RenameTo("filterid")
                                    .AddProperty("PromptStringLocalized").RenameTo("prompt")
                                    .AddProperty("DataAddress").RenameTo("dataaddress")
                                    .AddProperty("AttributeDataType").RenameTo("datatype")
                                    .AddProperty("Operator").RenameTo("operator")
                                    .AddProperty("Required").RenameTo("required")
                                    .AddProperty("DataSetId").RenameTo("datasetid")
                                    .AddProperty("HasAttributeMask").RenameTo("hasmask")
                                    .AddProperty("AttributeMaskPattern").RenameTo("maskpattern")
                                    .AddProperty("AttributeMaskPlaceholder").RenameTo("maskplaceholder")
                                    //Add Computed GUI additional properties
                                    .AddValue("datasetfilterid", (IFilterEntryAttribute fea) => fea.DataSet?.FilterID ?? 0L)
                                    .AddValue("dropdowntype", (IFilterEntryAttribute fea) => Convert.ToInt64(fea.DropDownType))
                                    .AddValue("parentdatasetid", (IFilterEntryAttribute fea) => fea.DataSet?.ParentID ?? 0L)
                                    .AddValue("datalength", (IFilterEntryAttribute fea) => fea.DataAddress == FullTextFilterEntryAttribute.DataAddress ? 255L : fea.LastAttribute.DataLen)
                                    .AddValue("value", (IFilterEntryAttribute fea) => { return fea.DefaultValue; })
                                    .AddValue("connector", (IFilterEntryAttribute fea) => 0L)
                                    .AddValue("isfulltextsearchattribute", (IFilterEntryAttribute fea) => fea.DataAddress == FullTextFilterEntryAttribute.DataAddress)
                                    .CreateSerializer();


        /// <summary>
        /// Rebuilds fixed constraints from posted Elements. The "openparen" and "closeparen"
        /// booleans are ORed into GroupingFlags, so both can be set on one constraint. For example,
        /// openparen=true and closeparen=false leaves only OpenParen added to the flags already
        /// present.
        /// </summary>
        private static readonly ElementDeserializer<FilterConstraintProperties> _filterFixedConstraintDeserializer =
            ElementSerializerFactory.BuildDeserializer<FilterConstraintProperties>()
                        .SetProperty("ID").FromValue("id")
                        .SetFromValue<bool>("openparen", (fc, openparen) =>
                        {
                            if (openparen != null)
                            {
                                // A false value ORs in default(wvGrouping), which leaves the flags
                                // unchanged. Only true adds the paren bit, and a missing (null)
                                // value skips the assignment entirely.
                                wvGrouping groupingFlags = fc.GroupingFlags | (openparen.Value ? wvGrouping.OpenParen : default(wvGrouping));
                                fc.GroupingFlags = groupingFlags;
                            }
                        })
                        .SetFromValue<bool>("closeparen", (fc, closeparen) =>
                        {
                            if (closeparen != null)
                            {
                                wvGrouping groupingFlags = fc.GroupingFlags | (closeparen.Value ? wvGrouping.CloseParen : default(wvGrouping));
                                fc.GroupingFlags = groupingFlags;
                            }
                        })
                        .SetProperty("ConnectorFlags").FromValue("connector")
                        .SetProperty("DataAddress").FromValue("dataaddress")
                        .SetProperty("Operator").FromValue("op")
                        .SetProperty("AttributeValue").FromValue("value")
                        .SetProperty("SequenceID").FromValue("seqno")
                        .SetFromValue<long>("id", (fc, value, state) =>
                        {
                            // As with the other deserializers, FilterID comes from the state,
                            // which is the target filter's ID, and not from the element.
                            long filterID = Convert.ToInt64(state);
                            fc.FilterID = filterID;
                        }).CreateDeserializer();

        /// <summary>
        /// Inverse of _filterFixedConstraintDeserializer: GroupingFlags are split back into
        /// separate "openparen" and "closeparen" booleans, so a round trip through the editor keeps
        /// the paren grouping. The state must be the filter's IClass for the "attribute" value.
        /// </summary>
        private static readonly ElementSerializer<IFilterConstraint> _filterFixedConstraintSerializer =
                ElementSerializerFactory.BuildSerializer<IFilterConstraint>()
                                        .AddProperty("ID").RenameTo("id")
                                        .AddProperty("Operator").RenameTo("op")
                                        .AddProperty("AttributeValue").RenameTo("value")
                                        .AddProperty("DataAddress").RenameTo("dataaddress")
                                        .AddProperty("ConnectorFlags").RenameTo("connector")
                                        .AddProperty("DataSetId").RenameTo("datasetid")
                                        .AddProperty("DataSetAvailable").RenameTo("dsavailable")
                                        .AddValue("openparen", (IFilterConstraint c) => (c.GroupingFlags & wvGrouping.OpenParen) != 0)
                                        .AddValue("closeparen", (IFilterConstraint c) => (c.GroupingFlags & wvGrouping.CloseParen) != 0)
                                        .AddProperty("SequenceID").RenameTo("seqno")
                                        .AddValue("attribute", (IFilterConstraint fc, object state) =>
                                        {
                                            // Same named-address conversion as the entry-attribute
                                            // serializer. It fails if the state is not an IClass.
                                            var cls = state as IClass;
                                            return Meldanix.WorkView.Core.WorkViewUtility.NumericDottedAddressToNamedDottedAddress(
                                                ServiceProvider.GetRequiredService<IProviderAccess>(),
                                                cls.DataSourceName,
                                                cls,
                                                fc.DataAddress);
                                        })
                                        .CreateSerializer();

        /// <summary>
        /// Rebuilds sort rows from posted Elements, mapping "sort" to SortDirection and "seqno" to
        /// Sequence. Note that the property here is Sequence, not SequenceID as on the other row
        /// types.
        /// </summary>
        private static readonly ElementDeserializer<FilterSortProperties> _filterSortDeserializer =
            ElementSerializerFactory.BuildDeserializer<FilterSortProperties>()
                        .SetProperty("ID").FromValue("id")
                        .SetProperty("DataAddress").FromValue("dataaddress")
                        .SetProperty("SortDirection").FromValue("sort")
                        .SetProperty("Sequence").FromValue("seqno")
                        .SetFromValue<long>("id", (fs, value, state) =>
                        {
                            // Stamps each sort row with the target filter's ID taken from the
                            // state.
                            long filterID = Convert.ToInt64(state);
                            fs.FilterID = filterID;
                        })
                        .CreateDeserializer();

        /// <summary>
        /// Serializes fixed sorts, including sorts added in memory from user overrides in
        /// GetFilterData. The state must be the filter's IClass so that "attribute" can be shown as
        /// a named address.
        /// </summary>
        private static readonly ElementSerializer<IFilterSort> _filterSortSerializer =
                ElementSerializerFactory.BuildSerializer<IFilterSort>()
                                        .AddProperty("ID").RenameTo("id")
                                        .AddProperty("Sequence").RenameTo("seqno")
                                        .AddProperty("DataAddress").RenameTo("dataaddress")
                                        .AddProperty("SortDirection").RenameTo("sort")
                                        .AddValue("attribute", (IFilterSort fs, object state) =>
                                        {
                                            var cls = state as IClass;
                                            return Meldanix.WorkView.Core.WorkViewUtility.NumericDottedAddressToNamedDottedAddress(
                                                ServiceProvider.GetRequiredService<IProviderAccess>(),
                                                cls.DataSourceName,
                                                cls,
                                                fs.DataAddress);
                                        })
                                        .CreateSerializer();

        /// <summary>
        /// Rebuilds view attributes (result columns) from posted Elements, translating the numeric
        /// "halign" into alignment flags that are ORed onto Flags.
        /// </summary>
        private static readonly ElementDeserializer<FilterViewAttributeProperties> _filterViewAttributeDeserializer =
            ElementSerializerFactory.BuildDeserializer<FilterViewAttributeProperties>()
                        .SetProperty("ID").FromValue("id")
                        .SetProperty("DataAddress").FromValue("dataaddress")
                        .SetProperty("HeadingName").FromValue("heading")
                        .SetProperty("SequenceID").FromValue("seqno")
                        .SetFromValue<long>("halign", (fva, halign) =>
                        {
                            if (halign != null)
                            {
                                // Only 0, 1 and 2 are recognized as left, center and right. Any
                                // other number, or a missing value, adds no alignment flag.
                                switch (halign.Value)
                                {
                                    case 0: //Left
                                        fva.Flags |= FilterViewAttributeFlags.AlignLeft;
                                        break;
                                    case 1: //Center
                                        fva.Flags |= FilterViewAttributeFlags.AlignCenter;
                                        break;
                                    case 2: //Right
                                        fva.Flags |= FilterViewAttributeFlags.AlignRight;
                                        break;
                                }
                            }
                        })
                        .SetFromValue<long>("id", (fva, value, state) =>
                        {
                            // Stamps each view attribute with the target filter's ID taken from
                            // the state.
                            long filterID = Convert.ToInt64(state);
                            fva.FilterID = filterID;
                        })
                        .CreateDeserializer();

        /// <summary>
        /// Serializes result columns. "attribute" comes from NamedDataAddress on the object itself,
        /// so unlike the other serializers this one needs no class state. "halign" reverses the
        /// flags mapping used by the deserializers.
        /// </summary>
        private static readonly ElementSerializer<IFilterViewAttribute> _filterViewAttributeSerializer =
                ElementSerializerFactory.BuildSerializer<IFilterViewAttribute>()
                                        .AddProperty("ID").RenameTo("id")
                                        .AddProperty("NamedDataAddress").RenameTo("attribute")
                                        .AddProperty("HeadingNameLocalized").RenameTo("heading")
                                        .AddProperty("Width").RenameTo("width")
                                        .AddValue("halign", (IFilterViewAttribute fva) =>
                                        {
                                            // Center is tested before Right, and everything else,
                                            // including no alignment flag at all, becomes 0. For
                                            // example, Flags with only AlignLeft, or with no
                                            // alignment bit, both give 0, so left is the default
                                            // alignment on read-back.
                                            if (fva.Flags.IsFlagSet(FilterViewAttributeFlags.AlignCenter))
                                            {
                                                return 1L;
                                            }
                                            else if (fva.Flags.IsFlagSet(FilterViewAttributeFlags.AlignRight))
                                            {
                                                return 2L;
                                            }
                                            else
                                            {
                                                return 0L;
                                            }
                                        })
                                        .AddProperty("SequenceID").RenameTo("seqno")
                                        .AddProperty("DataAddress").RenameTo("dataaddress")
                                        .CreateSerializer();

        /// <summary>
        /// Returns the attributes of one class that can be used in a user-defined filter,
        /// serialized with _attributeSerializer and sorted by localized name.
        /// </summary>
        [ServiceMethod("GetClassAttributesForFilter")]
        [ServiceParameter("ClassID", true)]
        [ServiceParameter("IncludeStockAttributes", false)]
        [ServiceParameter("Attributes", false, ServiceParameterDirection.Out)]
        void GetClassAttributesForFilter()
        {
            EnsureValidSession();
            long classID = GetRequestProperty("ClassID", 0L);
            // When the client omits IncludeStockAttributes, stock attributes are included, because
            // the default passed here is true.
            bool includeStockAttributes = GetRequestProperty("IncludeStockAttributes", true);

            var cls = ServiceProvider.GetRequiredService<IClassProvider>().FromID(Session, classID);
            // An unknown class ID is reported as an ArgumentException instead of returning an
            // empty list.
            if (cls == null)
            {
                throw new ArgumentException(string.Format("Failed to locate Class '{0}'.", classID));
            }

            var attributes = cls.GetAttributesForUserDefinedFilter(Session, includeStockAttributes);

            ElementList attributeElements = _attributeSerializer.CreateElementList(attributes);
            // Sorting is skipped for a null or empty list, so the comparer never sees a missing
            // element. The Attributes parameter is still added in those cases.
            if (attributeElements != null && attributeElements.Count > 0)
            {
                attributeElements.Sort(new FilterAttributesSortCompare());
            }

            SoaResponse.AddParameter(@"Attributes", attributeElements);
        }

        /// <summary>
        /// Loads everything the filter editor needs in one response: the catalogs, all classes, the
        /// filter header, and its columns, entry constraints, fixed constraints and sorts, after
        /// applying the current user's column overrides.
        /// </summary>
        [ServiceMethod("GetFilterData")]
        [ServiceParameter("FilterID", true)]
        [ServiceParameter("Classes", false, ServiceParameterDirection.Out)]
        [ServiceParameter("Filter", false, ServiceParameterDirection.Out)]
        [ServiceParameter("ViewAttributes", false, ServiceParameterDirection.Out)]
        [ServiceParameter("UserEntryConstraints", false, ServiceParameterDirection.Out)]
        [ServiceParameter("FixedConstraints", false, ServiceParameterDirection.Out)]
        [ServiceParameter("Sorts", false, ServiceParameterDirection.Out)]
        [ServiceParameter("Catalogs", false, ServiceParameterDirection.Out)]
        void GetFilterData()
        {
            EnsureValidSession();

            long filterID = GetRequestProperty("FilterID", 0L);
            // The filter is loaded through a security resolver for the session's data source,
            // checked against the session user for the Search module, before any of its data is
            // serialized.
            IFilter filter = ServiceProvider.GetRequiredService<ISecurityResolverFactory>().CreateSecurityResolver(Session.DataSourceName).GetFilterAndValidateAccess(Session.User, filterID, ModuleType.Search);
            var catalogs = FtCatalog.GetCatalogs(Session);
            // The catalog serializer is built for each call and keeps the property names ID and
            // Name unchanged, unlike the lower-case names used by the static serializers.
            ElementList catalogElements = ElementSerializerFactory.BuildSerializer<FtCatalog>()
                                                                 .AddProperty("ID")
                                                                 .AddProperty("Name")
                                                                 .CreateSerializer()
                                                                 .CreateElementList(catalogs);

                  SoaResponse.AddParameter(@"Catalogs", catalogElements);

            SoaResponse.AddParameter(@"Classes", _classSerializer.CreateElementList(ServiceProvider.GetRequiredService<IClassProvider>().GetClasses(Session)));
            SoaResponse.AddParameter(@"Filter", _filterSerializer.CreateElement(filter));

            //Check for user-overrides
            ICoreObjectList<Meldanix.WorkView.IFilterUserOverride> userOverrides = ServiceProvider.GetRequiredService<Meldanix.WorkView.Data.IFilterUserOverrideDataAccess>().GetUserOverrides(Session.DataSourceName, filter.ID, Session.User.ID, FilterExecutionContext.WorkView);
            // Overrides are per filter, per user and per WorkView execution context. They change
            // the loaded filter objects before serialization, so the response reflects the user's
            // own column widths, order and sorts.
            if (userOverrides != null && userOverrides.Count > 0)
            {
                foreach (Meldanix.WorkView.IFilterUserOverride uo in userOverrides)
                {
                    // Overrides that point at a view attribute the filter no longer has are
                    // skipped silently.
                    IFilterViewAttribute viewAttribute = filter.ViewAttributes.Find(uo.FilterViewAttributeID);
                    if (viewAttribute != null)
                    {
                        viewAttribute.Width = uo.ColumnWidth;
                        viewAttribute.SequenceID = uo.Sequencenum;
                        // A Sortnum of 0 or less means the user set no sort on this column, so
                        // only width and sequence are applied.
                        if (uo.Sortnum > 0)
                        {
                            // A sort is matched to the column by data address, and only the first
                            // match is used. For example, an override with Sortnum 2 and
                            // Sequencenum 3 on an unsorted column appends a new sort of
                            // (SortType)2 at sequence 3. On a column that is already sorted, it
                            // rewrites that sort's direction and sequence only when either one
                            // differs.
                            IFilterSort userSort = filter.FixedSorts.FirstOrDefault(o => o.DataAddress == viewAttribute.DataAddress);
                            if (userSort == null)
                            {
                                // The new sort is added to a new list built from the current
                                // FixedSorts, and that list is assigned back to the filter, so the
                                // serializer below sees the added sort.
                                CoreObjectList<Meldanix.WorkView.IFilterSort> sortList = new CoreObjectList<Meldanix.WorkView.IFilterSort>(filter.FixedSorts);
                                Meldanix.WorkView.Services.IFilterService filterService = ServiceProvider.GetRequiredService<Meldanix.WorkView.Services.IFilterService>();
                                sortList.Add(filterService.CreateFilterSortInstance(Session.DataSourceName, filter.ID, viewAttribute.DataAddress, (SortType)uo.Sortnum, uo.Sequencenum));
                                filter.FixedSorts = sortList;
                            }
                            else if(userSort.SortDirection != (SortType)uo.Sortnum || userSort.Sequence != uo.Sequencenum)
                            {
                                // The existing sort object is updated in place, so the Sorts
                                // output below carries the user's direction and order.
                                userSort.SortDirection = (SortType)uo.Sortnum;
                                userSort.Sequence = uo.Sequencenum;
                            }
                        }
                    }
                }
            }
            ICoreObjectList<IFilterViewAttribute> viewAttributes = filter.ViewAttributes;
            // These outputs must be produced after the override loop, or the client would receive
            // the filter's stored layout instead of the user's.
            SoaResponse.AddParameter(@"ViewAttributes", _filterViewAttributeSerializer.CreateElementList(filter.ViewAttributes));
            // filter.Class is passed as state to each serializer that needs to turn numeric dotted
            // addresses into named ones.
            SoaResponse.AddParameter(@"UserEntryConstraints", _customFilterEntryAttributeSerializer.CreateElementList(filter.EntryAttributes, filter.Class));
            SoaResponse.AddParameter(@"FixedConstraints", _filterFixedConstraintSerializer.CreateElementList(filter.FixedConstraints, filter.Class));
            SoaResponse.AddParameter(@"Sorts", _filterSortSerializer.CreateElementList(filter.FixedSorts, filter.Class));
        }

        /// <summary>
        /// Returns the filter header and the list of entry fields a user fills in before running
        /// the filter. When the filter includes full-text searching, a full-text pseudo entry comes
        /// first.
        /// </summary>
        [ServiceMethod("GetFilterEntryConstraints")]
        [ServiceParameter("FilterID", true)]
        [ServiceParameter("Filter", false, ServiceParameterDirection.Out)]
        [ServiceParameter("ConstraintList", false, ServiceParameterDirection.Out)]
        void GetFilterEntryConstraints()
        {
            EnsureValidSession();

            long filterID = GetRequestProperty("FilterID", 0L);
            IFilter filter = ServiceProvider.GetRequiredService<ISecurityResolverFactory>().CreateSecurityResolver(Session.DataSourceName).GetFilterAndValidateAccess(Session.User, filterID, ModuleType.Search);

            CoreObjectList<IFilterEntryAttribute> entryAttributes = new CoreObjectList<IFilterEntryAttribute>();
            // The full-text entry is created for each request and inserted before the regular
            // entry attributes. The client can recognize it through "isfulltextsearchattribute",
            // which compares its DataAddress with FullTextFilterEntryAttribute.DataAddress.
            if (filter.IncludeFullTextSearching)
            {
                var ftFEAService = ServiceProvider.GetRequiredService<Meldanix.WorkView.Services.IFullTextFilterEntryAttributeService>();
                var feaId = ftFEAService.CreateInstance(Session.DataSourceName, ServiceProvider.GetRequiredService<Meldanix.WorkView.CoreAbstractions.Meldanix.Localization.ICoreAbsStrings>(), filter.ID);
                entryAttributes.Add(feaId);
            }
            // The entry attributes defined on the filter follow the full-text entry, keeping their
            // own order.
            entryAttributes.AddRange(filter.GetEntryAttributes(false));

            SoaResponse.AddParameter(@"Filter", _filterSerializer.CreateElement(filter));
            // Uses the runtime serializer, which reports a datalength of 255 for the full-text
            // entry and the last attribute's DataLen for every other entry.
            var elements = _filterEntryAttributeSerializer.CreateElementList(entryAttributes);
            SoaResponse.AddParameter(@"ConstraintList", elements);
        }

        /// <summary>
        /// Returns the full-text attributes available to the filter's class within the catalog that
        /// applies to this filter.
        /// </summary>
        [ServiceMethod("GetFullTextFilterEntryConstraints")]
        [ServiceParameter("FilterID", true)]
        [ServiceParameter("FullTextAttributes", false, ServiceParameterDirection.Out)]
        void GetFullTextFilterEntryConstraints()
        {
            EnsureValidSession();

            long filterID = GetRequestProperty("FilterID", 0L);
            IFilter filter = ServiceProvider.GetRequiredService<ISecurityResolverFactory>().CreateSecurityResolver(this.Session.DataSourceName)
                                                    .GetFilterAndValidateAccess(this.Session.User, filterID, ModuleType.Search);
            var app = ServiceProvider.GetRequiredService<Meldanix.WorkView.IWorkViewContext>().GetApplication(this.Session, filter.Class);
            // The catalog is worked out from the filter together with the application of the
            // filter's class. Changing either one can change which full-text attributes are
            // returned.
            long catalogID = ServiceProvider.GetRequiredService<Meldanix.WorkView.IWorkViewUtility>().DetermineCatalogIDFromFilter(filter, app);

            var fullTextAttributes = ServiceProvider.GetRequiredService<Meldanix.WorkView.Providers.IFullTextAttributeProvider>().GetFullTextAttributes(this.Session.DataSourceName, filter.ClassID, catalogID);
            ElementList elements = _fullTextAttributeSerializer.CreateElementList(fullTextAttributes);
            SoaResponse.AddParameter(@"FullTextAttributes", elements);
        }

        /// <summary>
        /// Returns the classes that may be chosen for a new user-defined filter.
        /// </summary>
        [ServiceMethod("GetNewFilterData")]
        [ServiceParameter("Classes", false, ServiceParameterDirection.Out)]
        void GetNewFilterData()
        {
            EnsureValidSession();
            SoaResponse.AddParameter(@"Classes", _classSerializer.CreateElementList(getClassesAvailableToUserDefinedFilter(Session)));
        }

        /// <summary>
        /// Returns every class of the session except those flagged as LOB-external or WCF-external.
        /// The order is that of IClassProvider.GetClasses.
        /// </summary>
        ICoreObjectList<IClass> getClassesAvailableToUserDefinedFilter(Meldanix.Core.Session session)
        {
            CoreObjectList<IClass> classes = new CoreObjectList<IClass>();

            var allClasses = ServiceProvider.GetRequiredService<IClassProvider>().GetClasses(Session);
            foreach (IClass cls in allClasses)
            {
                // A class is kept only when both external flags are clear. A class with either
                // flag set is left out.
                if (!cls.IsLOBExternal && !cls.IsWCFExternal)
                {
                    classes.Add(cls);
                }
            }

            return classes;
        }

        /// <summary>
        /// Saves a user-defined filter: it updates the filter when FilterID is non-zero and creates
        /// it when FilterID is 0. The child rows are then replaced by those in the request, and the
        /// filter is placed on the application's user-defined filter bar.
        /// </summary>
        [ServiceMethod("SaveFilterData")]
        [ServiceParameter("FilterID", true)]
        [ServiceParameter("ClassID", true)]
        [ServiceParameter("Name", true)]
        [ServiceParameter("ViewAttributes", true)]
        [ServiceParameter("EntryAttributes", true)]
        [ServiceParameter("FixedConstraints", true)]
        [ServiceParameter("Sorts", true)]
        void SaveFilterData()
        {
            EnsureValidSession();

            //Load the Filter
            long filterID = GetRequestProperty("FilterID", 0);
            var filterProvider = ServiceProvider.GetRequiredService<Meldanix.WorkView.Providers.IFilterProvider>();
            var filterService = ServiceProvider.GetRequiredService<Meldanix.WorkView.Services.IFilterService>();
            bool newFilter = false;
            IFilter filter = null;
            // A FilterID of 0 is the signal to create a new filter. Any other value must identify
            // an existing filter, which is loaded and then renamed and possibly moved to another
            // class.
            if (filterID != 0)
            {
                filter = filterProvider.FromID(Session, filterID, true);
                filter.Name = GetRequestProperty("Name", "");
                filter.ClassID = GetRequestProperty("ClassID", 0L);
            }
            else
            {
                newFilter = true;
                // The new filter is inserted right away so that it has an ID. The child rows
                // deserialized below need that ID as their FilterID.
                filter = filterService.CreateAndInsertUserDefinedFilter(Session, GetRequestProperty("Name", ""), GetRequestProperty("ClassID", 0L), false);
                filter.Name = GetRequestProperty("Name", "");
                filter.UserNum = Session.User.ID;
            }

            // For an existing filter, the header is updated and all child rows are deleted before
            // any row is inserted. Without the delete, saving twice would duplicate every column,
            // constraint and sort. A new filter has no children, so this step is skipped.
            if (!newFilter)
            {
                filterService.UpdateFilter(Session, filter);
                filterService.DeleteSubFilterItems(Session, filter);
            }

            // Each list is stamped with filter.ID through the deserializer state, so posted rows
            // always attach to the filter being saved.
            var filterViewAttributePropertiesList = _filterViewAttributeDeserializer.CreateFromElementList<List<FilterViewAttributeProperties>>(GetRequestElementList("ViewAttributes"), filter.ID);
            var filterEntryAttributePropertiesList = _filterEntryAttributeDeserializer.CreateFromElementList<List<FilterEntryAttributeProperties>>(GetRequestElementList("EntryAttributes"), filter.ID);
            var filterConstraintPropertiesList = _filterFixedConstraintDeserializer.CreateFromElementList<List<FilterConstraintProperties>>(GetRequestElementList("FixedConstraints"), filter.ID);
            var filterSortPropertiesList = _filterSortDeserializer.CreateFromElementList<List<FilterSortProperties>>(GetRequestElementList("Sorts"), filter.ID);

            // Child rows are inserted in the order view attributes, entry attributes, fixed
            // constraints, sorts, the same order used by the other save paths.
            filterService.InsertFilterViewAttributes(Session, filterViewAttributePropertiesList);
            filterService.InsertFilterEntryAttributes(Session, filterEntryAttributePropertiesList);
            filterService.InsertFilterConstraints(Session, filterConstraintPropertiesList);
            filterService.InsertFilterSorts(Session, filterSortPropertiesList);

            // ApplicationID is not among the declared parameters. It is read with a default of 0,
            // and app.ID below needs the application to resolve.
            long applicationID = GetRequestProperty("ApplicationID", 0);
            var app = ServiceProvider.GetRequiredService<Meldanix.WorkView.Providers.IApplicationProvider>().FromID(Session.DataSourceName, applicationID);
            var filterBars = ServiceProvider.GetRequiredService<Meldanix.WorkView.Providers.IFilterBarProvider>().GetFilterBarsForApplication(Session, app.ID);
            IFilterBar userFilterBar = null;
            // Only the first user-defined filter bar of the application is used. Any further
            // user-defined bars are ignored.
            foreach (IFilterBar fb in filterBars)
            {
                if (fb.IsUserDefined)
                {
                    userFilterBar = fb;
                    break;
                }
            }

            // The filter has already been saved when this is thrown, so a missing user-defined bar
            // leaves a saved filter with no bar item.
            if (userFilterBar == null)
            {
                throw new Exception("Failed to locate user-defined FilterBar.");
            }

            ICoreObjectList<IFilterBarItem> filterBarItems = userFilterBar.GetFilterBarItems(Session);
            IFilterBarItem existingFilterBarItem = null;
            foreach (IFilterBarItem fbi in filterBarItems)
            {
                if (fbi.FilterID == filter.ID)
                {
                    existingFilterBarItem = fbi;
                    break;
                }
            }

            // If the filter already has an item on the bar, it is only renamed. Otherwise a new
            // item is appended at the next position: for example, a bar with 4 items gets the new
            // one at sequence 5.
            if (existingFilterBarItem == null)
            {
                long fbiSeqNo = filterBarItems.Count + 1;
                IFilterBarItem newFbi = ServiceProvider.GetRequiredService<Meldanix.WorkView.Services.IFilterBarItemService>().CreateAndInsert(Session, userFilterBar.ID, filter, filter.Name, fbiSeqNo, true);
            }
            else
            {
                existingFilterBarItem.Name = filter.Name;
                ServiceProvider.GetRequiredService<Meldanix.WorkView.Services.IFilterBarItemService>().Update(Session.DataSourceName, existingFilterBarItem);
            }
            // Both caches are cleared last, so later reads rebuild the filter query and the user's
            // user-defined filter list from the saved data rather than from cached copies.
            ServiceProvider.GetRequiredService<Meldanix.WorkView.Core.IQueryItemService>().ClearFilterQuery(Session, filter);
            ServiceProvider.GetRequiredService<Meldanix.WorkView.Internal.IUserDefinedCache>().ClearUserDefinedCache(Session.User.ID);
        }

        /// <summary>
        /// Saves changes to an existing filter through the data access layer: the header is
        /// updated, the child rows are replaced, and a bar item is added or renamed only for
        /// user-defined filters when an application is given.
        /// </summary>
        [ServiceMethod("SaveExistingFilterData")]
        [ServiceParameter("AdminMode", true)]
        [ServiceParameter("FilterID", true)]
        [ServiceParameter("ClassID", true)]
        [ServiceParameter("ApplicationID", false)]
        [ServiceParameter("Name", true)]
        [ServiceParameter("ViewAttributes", true)]
        [ServiceParameter("EntryAttributes", true)]
        [ServiceParameter("FixedConstraints", true)]
        [ServiceParameter("Sorts", true)]
        [ServiceParameter("Filter", false, ServiceParameterDirection.Out)]
        void SaveExistingFilterData()
        {
            EnsureValidSession();

            //Load the Filter
            long filterID = GetRequestProperty("FilterID", 0L);
            IFilter filter = null;
            // The filter is loaded only for a non-zero FilterID. This method has no create path;
            // SaveNewFilter handles new filters.
            if (filterID != 0)
            {
                filter = ServiceProvider.GetRequiredService<Meldanix.WorkView.Providers.IFilterProvider>().FromID(Session, filterID);
            }

            //Update Filter properties.
            filter.Name = GetRequestProperty("Name", "");
            filter.ClassID = GetRequestProperty("ClassID", 0L);

            //Update Filter (and delete sub-filter items)
            var filterDataAccess = ServiceProvider.GetRequiredService<Meldanix.WorkView.Data.IFilterDataAccess>();
            // As in SaveFilterData, the update and the delete of child rows run before the
            // inserts, so the request's lists become the filter's complete set of children.
            filterDataAccess.UpdateFilter(filter);
            filterDataAccess.DeleteSubFilterItems(filter);

            // View attributes are built by getViewAttributesFromElementList from the request's
            // FilterID. That helper sets alignment with plain assignment instead of the
            // deserializer's OR.
            ICoreObjectList<IFilterViewAttributeProperties> filterViewAttributePropertiesList = getViewAttributesFromElementList(GetRequestElementList("ViewAttributes"), filterID);
            var filterEntryAttributePropertiesList = _filterEntryAttributeDeserializer.CreateFromElementList<List<FilterEntryAttributeProperties>>(GetRequestElementList("EntryAttributes"), filter.ID);
            var filterConstraintPropertiesList = _filterFixedConstraintDeserializer.CreateFromElementList<List<FilterConstraintProperties>>(GetRequestElementList("FixedConstraints"), filter.ID);
            var filterSortPropertiesList = _filterSortDeserializer.CreateFromElementList<List<FilterSortProperties>>(GetRequestElementList("Sorts"), filter.ID);

            var filterService = ServiceProvider.GetRequiredService<Meldanix.WorkView.Services.IFilterService>();
            filterService.InsertFilterViewAttributes(Session, filterViewAttributePropertiesList);
            filterService.InsertFilterEntryAttributes(Session, filterEntryAttributePropertiesList);
            filterService.InsertFilterConstraints(Session, filterConstraintPropertiesList);
            filterService.InsertFilterSorts(Session, filterSortPropertiesList);

            long applicationID = GetRequestProperty("ApplicationID", 0);
            var app = ServiceProvider.GetRequiredService<Meldanix.WorkView.Providers.IApplicationProvider>().FromID(Session, applicationID);
            // The filter-bar step runs only when ApplicationID resolves to an application and the
            // filter is user-defined. Admin filters saved here are never placed on a bar.
            if (app != null && filter.IsUserDefined)
            {
                var filterBars = ServiceProvider.GetRequiredService<Meldanix.WorkView.Providers.IFilterBarProvider>().GetFilterBarsForApplication(Session, app.ID);

                IFilterBar userFilterBar = null;
                foreach (IFilterBar fb in filterBars)
                {
                    if (fb.IsUserDefined)
                    {
                        userFilterBar = fb;
                        break;
                    }
                }
                // Unlike SaveFilterData, a missing user-defined bar is reported as an
                // ArgumentException. It is thrown after the filter rows have already been written.
                if (userFilterBar == null)
                {
                    throw new ArgumentException("Failed to locate the user defined filter bar");
                }
                var filterBarItems = userFilterBar.GetFilterBarItems(Session);
                IFilterBarItem existingFilterBarItem = null;
                foreach (IFilterBarItem fbi in filterBarItems)
                {
                    if (fbi.FilterID == filter.ID)
                    {
                        existingFilterBarItem = fbi;
                        break;
                    }
                }

                if (existingFilterBarItem == null)
                {
                    // A filter not yet on the bar is appended after the existing items, for
                    // example at sequence 3 when there are 2 items, and is named with the
                    // localized filter name.
                    long fbiSequenceNo = filterBarItems.Count + 1;

                    existingFilterBarItem = ServiceProvider.GetRequiredService<Meldanix.WorkView.Services.IFilterBarItemService>().CreateAndInsert(Session, userFilterBar.ID, filter, filter.NameLocalized, fbiSequenceNo, true);
                }
                else
                {
                    //Update the NameLocalized
                    existingFilterBarItem.Name = filter.NameLocalized;
                    // The rename is persisted through the bar-item service so that the bar shows
                    // the new name.
                    ServiceProvider.GetRequiredService<Meldanix.WorkView.Services.IFilterBarItemService>().Update(Session.DataSourceName, existingFilterBarItem);
                }
            }
            
            // The user-defined cache is reached here through the private data source cache of the
            // session's data source, rather than the IUserDefinedCache service used by
            // SaveFilterData.
            ServiceProvider.GetRequiredService<Meldanix.WorkView.Core.IQueryItemService>().ClearFilterQuery(Session, filter);
            ServiceProvider.GetRequiredService<Meldanix.WorkView.Core.IPrivateDataSourceCacheProvider>().GetPrivateDataSourceCache(Session.DataSourceName).GetUserDefinedCache().ClearUserDefinedCache(Session.User.ID);
        }

        /// <summary>
        /// Creates a filter from the request. Without AdminMode it saves a user-defined filter
        /// placed on the user's filter bar. With AdminMode it creates a plain filter without a bar
        /// item. Either way the new filter's ID, localized name and class ID are returned in the
        /// Filter parameter.
        /// </summary>
        [ServiceMethod("SaveNewFilter")]
        [ServiceParameter("ApplicationID", true)]
        [ServiceParameter("AdminMode", true)]
        [ServiceParameter("ClassID", true)]
        [ServiceParameter("Name", true)]
        [ServiceParameter("ViewAttributes", true)]
        [ServiceParameter("EntryAttributes", true)]
        [ServiceParameter("FixedConstraints", true)]
        [ServiceParameter("Sorts", true)]
        [ServiceParameter("Filter", true, ServiceParameterDirection.Out)]
        void SaveNewFilter()
        {
            EnsureValidSession();

            bool adminMode = GetRequestProperty("AdminMode", false);

            // AdminMode defaults to false, so a request without it takes the user-defined path,
            // which writes its own Filter output.
            if (!adminMode)
            {
                saveFilterAsUserDefinedFilter();
                return;
            }

            var applicationID = GetRequestProperty("ApplicationID", 0);
            var clsId = GetRequestProperty("ClassID", 0L);
            var filterName = GetRequestProperty("Name", string.Empty);
            var filterService = ServiceProvider.GetRequiredService<Meldanix.WorkView.Services.IFilterService>();
            // The filter row is inserted first so that newFilter.ID exists to stamp the child
            // rows.
            var newFilter = filterService.CreateAndInsertFilter(Session.DataSourceName, filterName, clsId);

            // View attributes for the admin path go through getViewAttributesFromElementList. The
            // other lists use the static deserializers, all with newFilter.ID.
            ICoreObjectList<IFilterViewAttributeProperties> filterViewAttributePropertiesList = getViewAttributesFromElementList(GetRequestElementList("ViewAttributes"), newFilter.ID);
            var filterEntryAttributePropertiesList = _filterEntryAttributeDeserializer.CreateFromElementList<List<FilterEntryAttributeProperties>>(GetRequestElementList("EntryAttributes"), newFilter.ID);
            var filterConstraintPropertiesList = _filterFixedConstraintDeserializer.CreateFromElementList<List<FilterConstraintProperties>>(GetRequestElementList("FixedConstraints"), newFilter.ID);
            var filterSortPropertiesList = _filterSortDeserializer.CreateFromElementList<List<FilterSortProperties>>(GetRequestElementList("Sorts"), newFilter.ID);

            filterService.InsertFilterViewAttributes(Session, filterViewAttributePropertiesList);
            filterService.InsertFilterEntryAttributes(Session, filterEntryAttributePropertiesList);
            filterService.InsertFilterConstraints(Session, filterConstraintPropertiesList);
            filterService.InsertFilterSorts(Session, filterSortPropertiesList);

            var app = ServiceProvider.GetRequiredService<Meldanix.WorkView.Providers.IApplicationProvider>().FromID(Session.DataSourceName, applicationID);
            // The user's user-defined cache is cleared after the inserts so that later lookups do
            // not serve a stale list.
            ServiceProvider.GetRequiredService<Meldanix.WorkView.Core.IPrivateDataSourceCacheProvider>().GetPrivateDataSourceCache(Session.DataSourceName).GetUserDefinedCache().ClearUserDefinedCache(Session.User.ID);

            //Put filter properties into out-parameters
            Element filterElement = new Element("Filter");
            // The response uses capitalized property names (ID, Name, ClassID), not the lower-case
            // names used by the static serializers.
            filterElement.SetProperty("ID", newFilter.ID);
            filterElement.SetProperty("Name", newFilter.NameLocalized);
            filterElement.SetProperty("ClassID", newFilter.ClassID);
            SoaResponse.AddParameter("Filter", filterElement);
        }

        /// <summary>
        /// Reports through Exists, as 1 or 0, whether any filter of the application already has the
        /// given name.
        /// </summary>
        [ServiceMethod("CheckIfFilterNameExists")]
        [ServiceParameter("ApplicationID", true)]
        [ServiceParameter("FilterName", true)]
        [ServiceParameter("Exists", true, ServiceParameterDirection.Out)]
        void CheckIfFilterNameExists()
        {
            EnsureValidSession();

            long boolReturnValue = 0L;
            long ApplicationID = GetRequestProperty("ApplicationID", 0);
            string FilterName = GetRequestProperty("FilterName", string.Empty);
            // The application is looked up with its own read of ApplicationID. The earlier local
            // copies of ApplicationID and FilterName serve only the name comparison.
            var app = ServiceProvider.GetRequiredService<Meldanix.WorkView.Providers.IApplicationProvider>().FromID(Session.DataSourceName, GetRequestProperty("ApplicationID", 0L));
            var filters = app.GetFilters(Session);
            foreach (Meldanix.WorkView.IFilter filter in filters)
            {
                string compareFilterName = filter.NameLocalized;
                // The match is an exact, case-sensitive ordinal comparison against each filter's
                // localized name. "Orders" and "orders" do not match, and the loop stops at the
                // first match.
                if (FilterName == compareFilterName)
                {
                    boolReturnValue = 1L;
                    break;
                }
            }
            SoaResponse.AddParameter("Exists", boolReturnValue);
        }

        /// <summary>
        /// Runs a filter constrained to one related object and returns a compressed result model
        /// named FilterResults, with the related object's name when that object can be loaded.
        /// </summary>
        [ServiceMethod("GetSubFilterResults")]
        [ServiceParameter("FilterID", true)]
        [ServiceParameter("ObjectId", true)]
        [ServiceParameter("BaseClassId", false)]
        [ServiceParameter("FilterResults", false, ServiceParameterDirection.Out)]
        void GetSubFilterResults()
        {
            EnsureValidSession();
            // Every failure inside this block is written to the error viewer and not rethrown. In
            // that case the response has no FilterResults parameter and reports no error to the
            // caller.
            try
            {
                long filterId = GetRequestProperty("FilterID", 0);
                IFilter filter = GetFilterFromRequestAndValidateAccess();
                if (filter == null)
                {
                    throw new Exception(String.Format("Failed to locate Filter {0}.", filterId));
                }

                long objectId = GetRequestProperty("ObjectId", 0L);
                long clsId = GetRequestProperty("BaseClassId", 0L);

                var queryProps = new CreateFilterQueryProps(Session, filter);

                // The query props carry the base class and object IDs, and the query is then
                // explicitly constrained to that same object.
                IFilterQuery query = ServiceProvider.GetRequiredService<Meldanix.WorkView.Services.IFilterQueryService>().CreateFilterQuery(new CreateFilterQueryProps(Session, filter, clsId, objectId));
                query.ConstrainToRelatedObject(clsId, objectId);

                // The client's limit, 1000 by default, is passed through the filter's
                // ResolveMaxResults, which decides the limit actually used.
                long maxResults = GetRequestProperty(@"MaxResults", 1000L);
                maxResults = filter.ResolveMaxResults(maxResults);

                IQueryResults results = query.Execute(maxResults, false);
                // The model is built with a fixed limit of 1000 regardless of the resolved
                // maxResults.
                CompressedFilterModel model = ModelBuilder.Build(ServiceProvider.GetRequiredService<IDataSetProvider>(),
                                                                 ServiceProvider.GetRequiredService<Meldanix.WorkView.Services.IAttributeService>(),
                                                                 ServiceProvider.GetRequiredService<Meldanix.WorkView.Providers.IAttributeMaskProvider>(),
                                                                 ServiceProvider.GetRequiredService<Meldanix.WorkView.Services.ICompositeKeyService>(),
                                                                 ServiceProvider.GetRequiredService<Meldanix.WorkView.CoreAbstractions.Meldanix.Localization.ICoreAbsStrings>(),
                                                                 results, FilterExecutionContext.WorkView, 1000L, SerializerType.Dynamic) as CompressedFilterModel;
                // A result set smaller than the limit is complete, so its size is the total. For
                // example, with a limit of 1000, 250 rows give Count 250, while exactly 1000 rows
                // cause a separate count query.
                if (results.Count < maxResults)
                {
                    model.Count = results.Count;
                }
                else
                {
                    model.Count = query.ExecuteForCount();
                }

                IObjectProvider op = ServiceProvider.GetRequiredService<IObjectProvider>();
                // The related object is loaded only to label the results. When it cannot be found,
                // ObjectName is left unset.
                IObject obj = op.GetObject(Session, clsId, objectId);
                if (obj != null)
                {
                    model.ObjectName = obj.Name;
                }

                Meldanix.Types.Element filterResults = CompressedFilterModel.CreateElement(model);
                filterResults.Name = "FilterResults";
                SoaResponse.AddParameter(@"FilterResults", filterResults);
            }
            catch (Exception ex)
            {
                Meldanix.Logging.ErrorViewerWriter.Write(ex, null, Microsoft.Extensions.Logging.LogLevel.Error);
            }
        }

        /// <summary>
        /// Runs a filter with the user's constraint values and returns one batch of results as a
        /// compressed model with a total count. The query can be based on a pseudo object posted by
        /// the client or on base class and object IDs.
        /// </summary>
        [ServiceMethod("GetFilterExecutionResults")]
        [ServiceParameter("FilterID", true)]
        [ServiceParameter("ConstraintValues", false)]
        [ServiceParameter("FullTextConstraintValues", false)]
        [ServiceParameter("IsFullTextSearchValuePresent", false)]
        [ServiceParameter("FilterBarID", false)]
        [ServiceParameter("FilterBarItemID", false)]
        [ServiceParameter("BaseClassID", false)]
        [ServiceParameter("BaseObjectID", false)]
        [ServiceParameter("BaseObject", false)]
        [ServiceParameter("BaseObjectMode", false)]
        [ServiceParameter("MaxResults", false)]
        [ServiceParameter("CompressResults", false)]
        [ServiceParameter("FilterResults", false, ServiceParameterDirection.Out)]
        [ServiceParameter("OldFilterResults", false, ServiceParameterDirection.Out)]
        [ServiceParameter("Count", false, ServiceParameterDirection.Out)]
        void GetFilterExecutionResults()
        {
            EnsureValidSession();

            //Parameters
            long filterID = GetRequestProperty("FilterID", 0);
            IFilter filter = GetFilterFromRequestAndValidateAccess();
            if (filter == null)
            {
                throw new Exception(String.Format("Failed to locate Filter {0}.", filterID));
            }
            long baseClassID = GetRequestProperty("BaseClassID", 0);
            long baseObjectID = GetRequestProperty("BaseObjectID", 0);
            // The system-wide maximum for the session's data source is only the default. A
            // MaxResults in the request replaces it, and ResolveMaxResults then applies the
            // filter's own rule.
            var maxFilterResults = ServiceProvider.GetRequiredService<ISystemPropertyProvider>().GetMaxFilterResults(Session.DataSourceName);
            long maxResults = GetRequestProperty(@"MaxResults", maxFilterResults);
            GetRequestProperty(@"CompressResults", false);
            bool isFullTextSearchValuePresent = GetRequestProperty(@"IsFullTextSearchValuePresent", false);
            // Whether BaseObjectMode was sent at all matters, not only its value. When it is
            // absent, baseObjectMode stays null and both the query props and
            // ConstrainToRelatedObject are told the mode was not set.
            bool isBaseObjectModeSet = SoaRequest.Parameters.Values.ContainsKey("BaseObjectMode");
            FilterExecution_BaseObjectMode? baseObjectMode = null;
            if (isBaseObjectModeSet)
            {
                baseObjectMode = (FilterExecution_BaseObjectMode)GetRequestProperty(@"BaseObjectMode", 0);
            }

            IFilterQuery query = null;

            //Build Filter Query based on whether or not the base object is a pseudo object
            Element baseObject = GetRequestElement("BaseObject");
            // A posted BaseObject takes precedence over BaseClassID/BaseObjectID when building the
            // query. The IDs are still passed to ConstrainToRelatedObject below.
            if (baseObject != null)
            {

                //Build Filter Query for base object
                Meldanix.WorkView.PseudoObjectModel baseObjectModel = PseudoObjectModelSerializer.CreateFromElement(baseObject);
                query = ServiceProvider.GetRequiredService<Meldanix.WorkView.Services.IFilterQueryService>().CreateFilterQuery(new CreateFilterQueryProps(Session, filter, baseObjectModel, false, isFullTextSearchValuePresent));
            }
            else
            {
                //Build Filter Query for non-base object
                query = ServiceProvider.GetRequiredService<Meldanix.WorkView.Services.IFilterQueryService>().CreateFilterQuery(new CreateFilterQueryProps(Session, filter, baseClassID, baseObjectID, isBaseObjectModeSet, isFullTextSearchValuePresent));

            }

            //Constrain to related object based on the BaseObjectMode
            query.ConstrainToRelatedObject(baseClassID, baseObjectID, baseObjectMode);
            // The user-entry and full-text constraint values are added after the related-object
            // constraint, from the same request.
            addFilterQueryUserEntryConstraints(query);

            // The limit is resolved just before execution so that both Execute and the count
            // decision use the same value.
            maxResults = filter.ResolveMaxResults(maxResults);

            //Execute and write results
            IQueryResults results = query.Execute(maxResults, false); //NOTE: This is also called in othe api methods.
            // The model is built with the resolved limit, unlike GetSubFilterResults, which uses a
            // fixed 1000.
            CompressedFilterModel filterResultModel = ModelBuilder.Build(ServiceProvider.GetRequiredService<IDataSetProvider>(),
                                                                    ServiceProvider.GetRequiredService<Meldanix.WorkView.Services.IAttributeService>(),
                                                                    ServiceProvider.GetRequiredService<Meldanix.WorkView.Providers.IAttributeMaskProvider>(),
                                                                    ServiceProvider.GetRequiredService<Meldanix.WorkView.Services.ICompositeKeyService>(),
                                                                    ServiceProvider.GetRequiredService<Meldanix.WorkView.CoreAbstractions.Meldanix.Localization.ICoreAbsStrings>(),
                                                                    results, FilterExecutionContext.WorkView, maxResults, SerializerType.Dynamic) as CompressedFilterModel;
            long totalCount = 0;
            // Example: a note class returning 500 rows with a limit of 500 reports 500 and runs no
            // count query. Any other class in that case would run ExecuteForCount.
            if (filter.Class.IsAnyFlagSet(ClassFlags.OutOfBoxNote) || filter.Class.IsAnyFlagSet(ClassFlags.OutOfBoxEmail))
            {
                // For classes, Notes and Emails, where paging is not supported, respond with the actual count of returned results.
                totalCount = results.Count;
            }
            else if(results.Count < maxResults)
            {
                totalCount = results.Count;
            }
            else
            {
                totalCount = query.ExecuteForCount();
            }
            filterResultModel.Count = totalCount;
            // This tells the client whether full-text values took part, copied from the request
            // flag and not taken from the query.
            filterResultModel.ContainsFullTextConstraints = isFullTextSearchValuePresent;

            Element filterResults = CompressedFilterModel.CreateElement(filterResultModel);
            filterResults.Name = "FilterResults";
            SoaResponse.AddParameter(@"FilterResults", filterResults);
        }

        /// <summary>
        /// Decides whether base IDs should restrict a query to related objects. Example:
        /// BaseObjectMode present with the RelatedObjects flag and IDs 12 and 40 gives true.
        /// BaseObjectMode present without that flag gives false even with both IDs. BaseObjectMode
        /// absent gives true whenever both IDs are positive.
        /// </summary>
        bool ShouldConstrainToRelatedObject(long baseClassId, long baseObjectId)
        {
            if (SoaRequest.Parameters.Values.ContainsKey("BaseObjectMode"))
            {
                //The "Related To" checkbox has been checked
                if (FlagUtility.IsFlagSet(GetRequestProperty("BaseObjectMode", 0), FilterExecution_BaseObjectMode.RelatedObjects) && baseClassId > 0L && baseObjectId > 0L)
                {
                    return true;
                }
            }
            else
            {
                // The older non-gui Flex call has no defined "parameter" for the RelatedObject check box.
                if (baseClassId > 0L && baseObjectId > 0L)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Runs the query of a document type association for one document and returns results in
        /// the same shape as GetFilterExecutionResults, without related-object or user-entry
        /// constraints.
        /// </summary>
        [ServiceMethod("GetDocTypeAssocFilterExecutionResults")]
        [ServiceParameter("FilterID", true)]
        [ServiceParameter("DocTypeAssocId", true)]
        [ServiceParameter("DocumentId", true)]
        [ServiceParameter("MaxResults", false)]
        [ServiceParameter("FilterResults", false, ServiceParameterDirection.Out)]
        [ServiceParameter("Count", false, ServiceParameterDirection.Out)]
        void GetDocTypeAssocFilterExecutionResults()
        {
            EnsureValidSession();

            long filterID = GetRequestProperty("FilterID", 0);
            long docTypeAssocId = GetRequestProperty("DocTypeAssocId", 0);
            long documentId = GetRequestProperty("DocumentId", 0);
            IFilter filter = GetFilterFromRequestAndValidateAccess();
            if (filter == null)
            {
                throw new Exception(String.Format("Failed to locate Filter {0}.", filterID));
            }

            // The query is built only from the association and the document ID. The requested
            // filter is used only for the access check and for resolving the row limit.
            var dta = ServiceProvider.GetRequiredService<Meldanix.WorkView.Providers.IDocTypeAssociationProvider>().GetDocTypeAssociations(Session.DataSourceName).Find(docTypeAssocId);
            IFilterQuery filterQuery = ServiceProvider.GetRequiredService<Meldanix.WorkView.Services.IFilterQueryService>().CreateFilterQuery(new CreateDocTypeAssocFilterQueryProps(Session, dta, documentId));

            long maxFilterResults = ServiceProvider.GetRequiredService<ISystemPropertyProvider>().GetMaxFilterResults(Session.DataSourceName);
            long maxResults = GetRequestProperty(@"MaxResults", maxFilterResults);
            // Same limit rule as the main execution method: system default, then the request's
            // MaxResults, then the filter's ResolveMaxResults.
            maxResults = filter.ResolveMaxResults(maxResults);

            //Execute and write results
            IQueryResults results = filterQuery.Execute(maxResults, false);
            CompressedFilterModel filterResultModel = ModelBuilder.Build(ServiceProvider.GetRequiredService<IDataSetProvider>(),
                                                                    ServiceProvider.GetRequiredService<Meldanix.WorkView.Services.IAttributeService>(),
                                                                    ServiceProvider.GetRequiredService<Meldanix.WorkView.Providers.IAttributeMaskProvider>(),
                                                                    ServiceProvider.GetRequiredService<Meldanix.WorkView.Services.ICompositeKeyService>(),
                                                                    ServiceProvider.GetRequiredService<Meldanix.WorkView.CoreAbstractions.Meldanix.Localization.ICoreAbsStrings>(),
                                                                    results, FilterExecutionContext.WorkView, maxResults, SerializerType.Dynamic) as CompressedFilterModel;
            // A count query runs only when the returned rows reach the limit, the same rule as in
            // the other execution methods.
            if (results.Count < maxResults)
            {
                filterResultModel.Count = results.Count;
            }
            else
            {
                filterResultModel.Count = filterQuery.ExecuteForCount();
            }

            Element filterResults = CompressedFilterModel.CreateElement(filterResultModel);
            filterResults.Name = "FilterResults";
            SoaResponse.AddParameter(@"FilterResults", filterResults);
        }

        /// <summary>
        /// Prepares a query like GetFilterExecutionResults and opens a result cursor. The cursor is
        /// stored in the session cache under a new GUID, which is returned for paging with
        /// GetFilterCursorResults and for release with CloseFilterCursor.
        /// </summary>
        [ServiceMethod("InitializeFilterCursor")]
        [ServiceParameter("FilterID", true)]
        [ServiceParameter("ConstraintValues", false)]
        [ServiceParameter("FilterBarID", false)]
        [ServiceParameter("FilterBarItemID", false)]
        [ServiceParameter("BaseClassID", false)]
        [ServiceParameter("BaseObjectID", false)]
        [ServiceParameter("BaseObjectMode", false)]
        [ServiceParameter("GetTotalResultsCount", false)]
        [ServiceParameter("TotalResultsCount", false, ServiceParameterDirection.Out)]
        [ServiceParameter("CursorGuid", false, ServiceParameterDirection.Out)]
        void InitializeFilterCursor()
        {
            EnsureValidSession();

            long filterID = GetRequestProperty("FilterID", 0);
            long baseClassID = GetRequestProperty("BaseClassID", 0);
            long baseObjectID = GetRequestProperty("BaseObjectID", 0);
            bool isBaseObjectModeSet = SoaRequest.Parameters.Values.ContainsKey("BaseObjectMode");
            bool getTotalResultsCount = GetRequestProperty(@"GetTotalResultsCount", false);

            IFilter filter = GetFilterFromRequestAndValidateAccess();
            if (filter == null)
            {
                throw new Exception(String.Format("Failed to locate Filter {0}.", filterID));
            }

            FilterExecution_BaseObjectMode? baseObjectMode = null;
            if (isBaseObjectModeSet)
            {
                baseObjectMode = (FilterExecution_BaseObjectMode)GetRequestProperty(@"BaseObjectMode", 0);
            }

            var queryProps = new CreateFilterQueryProps(Session, filter);
            IFilterQuery query = ServiceProvider.GetRequiredService<Meldanix.WorkView.Services.IFilterQueryService>().CreateFilterQuery(new CreateFilterQueryProps(Session, filter, baseClassID, baseObjectID, isBaseObjectModeSet, false));
            query.ConstrainToRelatedObject(baseClassID, baseObjectID, baseObjectMode);
            addFilterQueryUserEntryConstraints(query);

            // The cursor is opened before any optional count, and the count runs as a separate
            // query on the same IFilterQuery.
            IQueryResultsCursor results = query.ExecuteCursor();
            // TotalResultsCount is added only when requested, so by default the extra count query
            // is avoided.
            if (getTotalResultsCount)
            {
                SoaResponse.AddParameter(@"TotalResultsCount", query.ExecuteForCount());
            }

            Guid cursorGuid = Guid.NewGuid();
            CacheMap cacheCollection = null;
            // All cursors of a session share one CacheMap under ApixCacheKeys.QueryCursor. It is
            // created and added on first use.
            if (Session.Cache.TryGetItem<CacheMap>(ApixCacheKeys.QueryCursor, out cacheCollection) == false)
            {
                cacheCollection = new CacheMap();
                Session.Cache.AddItem(ApixCacheKeys.QueryCursor, cacheCollection);
            }
            // A fresh GUID is practically unique, so this add normally creates a new entry. The
            // update delegate replaces any existing entry with the new cursor.
            cacheCollection.AddOrUpdate(cursorGuid.ToString(), results, (key, value) => { return results; });

            SoaResponse.AddParameter("CursorGuid", cursorGuid.ToString());
        }

        /// <summary>
        /// Reads the next batch from a cursor opened by InitializeFilterCursor, identified by
        /// CursorGuid, and returns it as FilterResults.
        /// </summary>
        [ServiceMethod("GetFilterCursorResults")]
        [ServiceParameter("CursorGuid", true)]
        [ServiceParameter("Count", true)]
        [ServiceParameter("CompressResults", false)]
        [ServiceParameter("FilterResults", false, ServiceParameterDirection.Out)]
        void GetFilterCursorResults()
        {
            EnsureValidSession();

            GetRequestProperty(@"CompressResults", false);
            string cursorGuidString = GetRequestProperty("CursorGuid", "");
            // Count is the batch size, 2000 by default. It is also the limit given to
            // ModelBuilder.Build.
            long count = GetRequestProperty("Count", 2000);

            Meldanix.WorkView.Core.QueryResultsCursor results = null;
            CacheMap cacheCollection = null;
            // When no cursor map exists for the session, or the GUID is not in it, results stays
            // null when it reaches ModelBuilder.
            if (Session.Cache.TryGetItem<CacheMap>(ApixCacheKeys.QueryCursor, out cacheCollection))
            {
                cacheCollection.TryGetValue(cursorGuidString.ToString(), out results);
            }

            CompressedFilterModel model = ModelBuilder.Build(ServiceProvider.GetRequiredService<IDataSetProvider>(),
                                                            ServiceProvider.GetRequiredService<Meldanix.WorkView.Services.IAttributeService>(),
                                                            ServiceProvider.GetRequiredService<Meldanix.WorkView.Providers.IAttributeMaskProvider>(),
                                                            ServiceProvider.GetRequiredService<Meldanix.WorkView.Services.ICompositeKeyService>(),
                                                            ServiceProvider.GetRequiredService<Meldanix.WorkView.CoreAbstractions.Meldanix.Localization.ICoreAbsStrings>(),
                                                            results, FilterExecutionContext.WorkView, count, SerializerType.Dynamic) as CompressedFilterModel;
            // Count reports the requested batch size, not the number of rows read. For example,
            // asking for 2000 when only 300 remain still reports 2000.
            model.Count = count;
            Meldanix.Types.Element filterResults = CompressedFilterModel.CreateElement(model);
            filterResults.Name = "FilterResults";
            SoaResponse.AddParameter(@"FilterResults", filterResults);
        }

        /// <summary>
        /// Removes a cursor from the session's cursor map so that it is no longer held in the
        /// session cache. Nothing is returned to the caller.
        /// </summary>
        [ServiceMethod("CloseFilterCursor")]
        [ServiceParameter("CursorGuid", true)]
        void CloseFilterCursor()
        {
            EnsureValidSession();
            string cursorGuidString = GetRequestProperty("CursorGuid", "");

            CacheMap cacheCollection = null;
            if (Session.Cache.TryGetItem<CacheMap>(ApixCacheKeys.QueryCursor, out cacheCollection))
            {
                object objectRemoved = null;
                cacheCollection.TryRemove(cursorGuidString.ToString(), out objectRemoved);
            }
        }

        /// <summary>
        /// Describes the sub-filters of the filter's bar item: for each sub-filter, its class
        /// information and display columns, with no results.
        /// </summary>
        [ServiceMethod("GetSubFilterInformation")]
        [ServiceParameter("FilterID", true)]
        [ServiceParameter("ApplicationID", false)]
        [ServiceParameter("FilterBarItemID", false)]
        [ServiceParameter("SubFilters", false, ServiceParameterDirection.Out)]
        void GetSubFilterInformation()
        {
            EnsureValidSession();
            long filterID = GetRequestProperty("FilterID", 0);

            var fp = ServiceProvider.GetRequiredService<Meldanix.WorkView.Providers.IFilterProvider>();
            var filter = fp.FromID(Session, filterID);
            if (filter == null)
            {
                throw new Exception(String.Format("Failed to locate Filter {0}.", filterID));
            }

            IFilterBarItem filterBarItem = null;
            long filterBarItemID = GetRequestProperty("FilterBarItemID", 0);
            // A positive FilterBarItemID selects the item directly. Otherwise all filter bars are
            // searched for the first item whose FilterID is this filter's.
            if (filterBarItemID > 0)
            {
                filterBarItem = ServiceProvider.GetRequiredService<Meldanix.WorkView.Providers.IFilterBarItemProvider>().FromID(Session, filterBarItemID);
            }
            else
            {
                // The search covers every filter bar of the session, not only those of one
                // application. ApplicationID is not read.
                var filterBars = ServiceProvider.GetRequiredService<Meldanix.WorkView.Providers.IFilterBarProvider>().GetFilterBars(Session);
                foreach (IFilterBar filterBar in filterBars)
                {
                    bool filterBarItemFound = false;
                    var filterBarItems = filterBar.GetFilterBarItems(Session);
                    foreach (IFilterBarItem fbi in filterBarItems)
                    {
                        if (fbi.FilterID == filter.ID)
                        {
                            filterBarItemFound = true;
                            filterBarItem = fbi;
                            break;
                        }
                    }
                    // The flag ends the outer loop as soon as the inner loop finds the item, so
                    // the first match across all bars wins.
                    if (filterBarItemFound)
                    {
                        break;
                    }
                }
            }

            // When no bar item is found, or it has no sub-filters, SubFilters is left out of the
            // response entirely instead of being sent empty.
            if (filterBarItem != null)
            {
                var subFilters = filterBarItem.GetSubFilters();
                if (subFilters.Count > 0)
                {
                    ElementList results = new ElementList("SubFilters");
                    foreach (IFilterBarSubFilter subFilterItem in subFilters)
                    {
                        // Each sub-filter is loaded by ID and written into its own SubFilter
                        // element through a CanvasQueryResultWriter, with the display columns
                        // placed between the start and end markers.
                        var subFilter = fp.FromID(Session, subFilterItem.FilterID);

                        Element subFilterInfo = new Element("SubFilter");
                        CanvasQueryResultWriter resultWriter = new CanvasQueryResultWriter(Session, subFilterInfo);
                        resultWriter.WriteFilterClassInformation(subFilter.ID, subFilter.ClassID, subFilter.Class.DisplayNameLocalized);
                        resultWriter.WriteStartDisplayColumns();

                        CoreObjectList<IFilterViewAttribute> viewAttributes = new CoreObjectList<IFilterViewAttribute>();
                        viewAttributes.AddRange(subFilter.ViewAttributes);
                        // Display columns come from ModelBuilderHelper for the WorkView context,
                        // using a copy of the sub-filter's view attributes.
                        var dictionaryDisplayColumns = ModelBuilderHelper.GetDisplayColumns(Session, FilterExecutionContext.WorkView, viewAttributes, subFilter.ID).FilterDisplayColumns;
                        foreach (var column in dictionaryDisplayColumns)
                            resultWriter.WriteDisplayColumn(column);

                        resultWriter.WriteEndDisplayColumns();

                        results.Add(subFilterInfo);
                    }
                    SoaResponse.AddParameter(@"SubFilters", results);
                }
            }
        }

        /// <summary>
        /// Returns lookahead values for a data-set constraint, running the data set's own filter
        /// against the search term with the posted pseudo object as context.
        /// </summary>
        [ServiceMethod("GetFilterDataSetResults")]
        [ServiceParameter("ConstraintFilterID", true)]
        [ServiceParameter("DataSetID", true)]
        [ServiceParameter("PseudoObject", true)]
        [ServiceParameter("SearchTerm", true)]
        [ServiceParameter("LookaheadResults", true, ServiceParameterDirection.Out)]
        void GetFilterDataSetResults()
        {
            EnsureValidSession();
            //The base object for filter executation MUST exist or results become unpredictable or an error occurs.
            Meldanix.WorkView.PseudoObjectModel baseObject = PseudoObjectModelSerializer.CreateFromElement(GetRequestElement("PseudoObject"));
            long dataSetID = GetRequestProperty("DataSetID", 0L);
            string searchTerm = GetRequestProperty("SearchTerm", "");
            string attributeFieldAddress = string.Empty;

            long constraintFilterId = GetRequestProperty("ConstraintFilterID", 0L);
            var constraintFilter = ServiceProvider.GetRequiredService<Meldanix.WorkView.Providers.IFilterProvider>().FromID(Session, constraintFilterId);
            // The pseudo object's class is forced to the constraint filter's class, so the data
            // set query is evaluated relative to the filter that owns the constraint.
            baseObject.ClassID = constraintFilter.ClassID;

            var dataSetDefinition = ServiceProvider.GetRequiredService<Meldanix.WorkView.Providers.IDataSetProvider>().FromID(Session, dataSetID);
            var filter = ServiceProvider.GetRequiredService<Meldanix.WorkView.Providers.IFilterProvider>().FromID(Session, dataSetDefinition.FilterID);
            // Two filters are involved here: the constraint filter supplies the context class,
            // while the data set's FilterID supplies the filter that is actually run.
            IFilterQuery dataSetFilterQuery = ServiceProvider.GetRequiredService<Meldanix.WorkView.Services.IFilterQueryService>().CreateFilterQuery(new CreateFilterDataSetFilterQueryProps(Session, dataSetDefinition, filter, searchTerm, baseObject));

            //Gather information about the results
            var viewAttributes = dataSetFilterQuery.ViewAttributes;
            // Results are formatted by the first view attribute of the data set query. When there
            // is none, an empty address is passed.
            if (EnumerableUtils.HasItems(viewAttributes))
            {
                attributeFieldAddress = viewAttributes[0].DataAddress;
            }

            SoaResponse.AddParameter(@"LookaheadResults", dataSetFilterQuery.GetFormattedLookaheadResults(attributeFieldAddress).ToElement());
        }

        /// <summary>
        /// Returns distinct lookahead values for one constraint field. It either treats the dotted
        /// address as a relationship path from the filter's class or, for the open-search wizard,
        /// resolves it down to its last attribute and that attribute's class.
        /// </summary>
        [ServiceMethod("GetRelationshipFilterResultsForConstraint")]
        [ServiceParameter("FilterID", true)]
        [ServiceParameter("DottedAddress", true)]
        [ServiceParameter("SearchTerm", true)]
        [ServiceParameter("SearchType", true)]
        [ServiceParameter("ConstraintsToApply", true)]
        [ServiceParameter("RelationshipFilterResultsForConstraint", true, ServiceParameterDirection.Out)]
        void GetRelationshipFilterResultsForConstraint()
        {
            EnsureValidSession();

            long filterId = GetRequestProperty("FilterID", 0L);
            string dottedAddressString = GetRequestProperty("DottedAddress", (string.Empty)).ToString();
            string searchTerm = GetRequestProperty("SearchTerm", (string.Empty)).ToString();
            // SearchType defaults to Tabbed. Any value other than OpenSearchWizard takes the
            // relationship branch.
            int searchType = (int)GetRequestProperty("SearchType", Convert.ToInt64(ConstraintDropDownType.Tabbed));

            List<Meldanix.WorkView.ConstraintModel> constraintsToApply = ConstraintModelSerializer.CreateFromElementList(GetRequestElementList("ConstraintsToApply"));
            List<IFilterQueryConstraintProps> QueryConstraints = new List<IFilterQueryConstraintProps>();
            var elements = new Element("RelationshipFilterResultsForConstraint");
            var result = new LookaheadConstraintResultListModel();
            result.Results = new List<LookaheadConstraintResultModel>();

            IFilter filter = ServiceProvider.GetRequiredService<Meldanix.WorkView.Providers.IFilterProvider>().FromID(Session, filterId);
            string dottedAddress;
            long classID;
            bool attributeIsRelationship;
            // Wizard case: for a stock last attribute in a multi-hop address, the class is the
            // previous hop's RelatedClassID; for a stock attribute reached directly, it is the
            // filter's class; otherwise it is the attribute's own ClassID. The address is reduced
            // to the last attribute's ID.
            if (searchType == Convert.ToInt64(ConstraintDropDownType.OpenSearchWizard))
            {
                var dottedAddressObject = ServiceProvider.GetRequiredService<Meldanix.WorkView.Providers.IDottedAddressProvider>().CreateDottedAddress(Session, filter.Class, dottedAddressString);
                var dottedAddressAttributes = dottedAddressObject.GetAllDottedAddressAttributes();
                var lastAttribute = dottedAddressAttributes[dottedAddressAttributes.Count - 1];
                // The stock-attribute check decides which class the lookahead runs against, so the
                // single attribute ID below can be resolved.
                if (lastAttribute is IStockAttribute)
                {
                    if (dottedAddressAttributes.Count > 1)
                    {
                        classID = dottedAddressAttributes[dottedAddressAttributes.Count - 2].RelatedClassID;
                    }
                    else
                    {
                        classID = filter.ClassID;
                    }
                }
                else
                {
                    classID = lastAttribute.ClassID;
                }
                dottedAddress = lastAttribute.ID.ToString();
                attributeIsRelationship = false;
            }
            else
            {
                classID = filter.ClassID;
                dottedAddress = dottedAddressString;
                attributeIsRelationship = true;
            }
            // A temporary, distinct filter on the chosen class returns each value once. Its single
            // column, its constraint on the search term with the Default operator, and its sort
            // all use the same address.
            IFilter lookaheadFilter = ServiceProvider.GetRequiredService<Meldanix.WorkView.Services.IFilterService>().CreateFilterInstance(Session.DataSourceName, classID, false);
            lookaheadFilter.UseDistinct = true;
            IFilterQuery filterQuery = ServiceProvider.GetRequiredService<Meldanix.WorkView.Services.IFilterQueryService>().CreateFilterQuery(new CreateFilterQueryProps(Session, lookaheadFilter));
            //Add view Attribute
            filterQuery.AddViewAttribute(dottedAddress, string.Empty, true);
            //Add constraints.
            filterQuery.AddConstraint(new Meldanix.WorkView.Core.FilterQuery.FilterQueryConstraintProps(dottedAddress, Meldanix.WorkView.wvOperator.Default, searchTerm));

            filterQuery.AddSort(dottedAddress);

            // The filter's fixed constraints apply only in the relationship branch, where the
            // lookahead runs on the filter's own class. In the wizard branch the class can differ,
            // so they are skipped.
            if (attributeIsRelationship)
            {
                //Apply Fixed Constraints.
                foreach (IFilterConstraint constraint in filter.FixedConstraints)
                {
                    QueryConstraints.Add(new Meldanix.WorkView.Core.FilterQuery.FilterQueryConstraintProps(constraint.DataAddress, constraint.Operator, constraint.AttributeValue, constraint.ConnectorFlags, constraint.GroupingFlags));
                }
                filterQuery.AddConstraints(QueryConstraints);
            }

            //Apply User Entry Constraints.
            QueryConstraints.Clear();

            // The client's constraints are always applied, each with its own operator, connector
            // and grouping.
            foreach (var constraint in constraintsToApply)
            {
                QueryConstraints.Add(new Meldanix.WorkView.Core.FilterQuery.FilterQueryConstraintProps(constraint.DottedAddress,
                                                                       constraint.Operator,
                                                                       constraint.Value,
                                                                       constraint.Connector,
                                                                       constraint.Grouping));
            }

            filterQuery.AddConstraints(QueryConstraints);

            // The lookahead values are formatted by the same address used for the view attribute.
            SoaResponse.AddParameter(@"RelationshipFilterResultsForConstraint", filterQuery.GetFormattedLookaheadResults(dottedAddress).ToElement());
        }

        #region Execute Query Helper Methods

        /// <summary>
        /// Adds the request's constraint values to a query: regular ConstraintValues, with
        /// unmasking and paren pairing, followed by FullTextConstraintValues. Each list is added
        /// only when its parameter is present.
        /// </summary>
        private void addFilterQueryUserEntryConstraints(IFilterQuery query)
        {
            bool isFullTextSearchValuePresent = GetRequestProperty("IsFullTextSearchValuePresent", false);

            //Regular Constraint Values
            List<IFilterQueryConstraintProps> QueryConstraints = new List<IFilterQueryConstraintProps>();
            FilterQueryConstraintProps previousConstraint = null;
            // Without a ConstraintValues parameter, no regular constraints are added at all. A
            // list that is present but empty adds an empty set.
            if (SoaRequest.Parameters.Values.ContainsKey(@"ConstraintValues"))
            {
                ElementList constraintValues = GetRequestElementList(@"ConstraintValues");

                for (int ix = 0; ix < constraintValues.Count; ++ix)
                {
                    Element ele = (Element)constraintValues[ix];
                    // A missing value becomes an empty string. Dropdown attributes below then turn
                    // empty values into null.
                    var constraintValue = (ele.GetProperty("value") == null ? string.Empty : ele.GetProperty("value")).ToString();
                    var dottedAddress = ServiceProvider.GetRequiredService<Meldanix.WorkView.Providers.IDottedAddressProvider>().CreateDottedAddress(Session, 
                                                                                                   query.Filter.Class, 
                                                                                                   Convert.ToString((string)ele.GetProperty("dataaddress"))
                                                                                                   ).GetLastAttribute(); //For masked values we need to traverse the list of attributes and grab the *LAST* one to determine if we should strip off the mask.
                    AttributeType attributeType = dottedAddress.Type;
                    // Empty dropdown values become null, while other types keep the empty string.
                    // The type comes from the last attribute of the address.
                    if (attributeType == AttributeType.DropdownAdmin || attributeType == AttributeType.DropdownUser)
                    {
                        if (StringUtils.IsNullOrEmpty(constraintValue))
                        {
                            constraintValue = null;
                        }
                    }

                    // Only free-form, text and phone-number attributes are unmasked. The dropdown
                    // types are a separate branch, so constraintValue is never null when ToString
                    // is called here.
                    if (attributeType == AttributeType.FreeForm || attributeType == AttributeType.Text || attributeType == AttributeType.PhoneNumber)
                    {
                        // If the attribute has a mask, the constraint is masked, and we are not in MaskedPropertyHandling=Character mode, then we must unmask the value before constraining.
                        var attributeMaskId = dottedAddress.AttributeMaskId;
                        // The value is unmasked only when the attribute has a mask and the value
                        // is non-empty. Masks flagged ShouldReturnMasked keep the masked value as
                        // the user typed it.
                        if (attributeMaskId > 0 && StringUtils.IsNotNullOrEmpty(constraintValue.ToString()))
                        {
                            var mask = ServiceProvider.GetRequiredService<Meldanix.WorkView.Providers.IAttributeMaskProvider>().FromID(Session.DataSourceName, attributeMaskId);
                            if (!FlagUtility.IsFlagSet(dottedAddress.MaskFlags, AttributeMaskFlags.ShouldReturnMasked))
                            {

                                constraintValue = mask.RemoveAttributeMaskFromValue(Session, constraintValue.ToString());

                            }
                        }
                    }

                    var constraintFieldAddress = (string)ele.GetProperty("dataaddress");
                    if (constraintFieldAddress == "97")
                        constraintFieldAddress = "99";

                    // The constraint is built from the address after the substitution above, and
                    // operator, connector and grouping are converted from longs on the element.
                    var newConstraint = new FilterQueryConstraintProps(
                        constraintFieldAddress,
                        (wvOperator)Convert.ToInt64(ele.GetProperty("operator")),
                        constraintValue,
                        (wvConnector)Convert.ToInt64(ele.GetProperty("connector")),
                        (wvGrouping)Convert.ToInt64(ele.GetProperty("grouping")),
                        true,
                        false);

                    // Pairs an OpenParentheses entry with an empty Default entry that follows it
                    // on the same address, turning the pair into a group. For example, entries 0
                    // and 1 both on one address, with entry 1 empty, get Grouping OpenParen and
                    // CloseParen, replacing their earlier grouping values.
                    if (previousConstraint != null && previousConstraint.DottedAddress == newConstraint.DottedAddress && previousConstraint.Operator == wvOperator.OpenParentheses && newConstraint.Operator == wvOperator.Default && newConstraint.Value == string.Empty)
                    {
                        newConstraint.Grouping = wvGrouping.CloseParen;
                        previousConstraint.Grouping = wvGrouping.OpenParen;
                        QueryConstraints[ix - 1] = previousConstraint;
                    }

                    QueryConstraints.Add(newConstraint);
                    previousConstraint = newConstraint;
                }
                query.AddConstraints(QueryConstraints);
            }

            //FullText Constraint Values
            QueryConstraints.Clear();

            // Full-text constraints are collected into the cleared list and added in one call
            // after the regular ones.
            if (SoaRequest.Parameters.Values.ContainsKey(@"FullTextConstraintValues"))
            {
                ElementList fullTextConstraintValues = GetRequestElementList(@"FullTextConstraintValues");
                foreach (Element ele in fullTextConstraintValues)
                {
                    // Elements with an empty value are skipped, so blank full-text fields add no
                    // constraint. The "type" value sets the full-text entry constraint type.
                    if (StringUtils.IsNotNullOrEmpty(ele.GetProperty("value").ToString()))
                    {
                       QueryConstraints.Add(new FilterQueryConstraintProps(
                            Convert.ToString((string)ele.GetProperty("dataaddress")),
                            (wvOperator)Convert.ToInt64(ele.GetProperty("operator")),
                            (ele.GetProperty("value") == null ? string.Empty : ele.GetProperty("value")).ToString(),
                            (wvConnector)Convert.ToInt64(ele.GetProperty("connector")),
                            (FullTextEntryConstraintType)Convert.ToInt64(ele.GetProperty("type"))));
                    }
                }
                query.AddConstraints(QueryConstraints);
            }
        }

        #endregion

        #region FilterFunctions
        /// <summary>
        /// Builds view-attribute properties by hand from posted Elements, stamped with the given
        /// filter ID. Unlike _filterViewAttributeDeserializer, it assigns Flags outright from
        /// halign instead of ORing them.
        /// </summary>
        ICoreObjectList<IFilterViewAttributeProperties> getViewAttributesFromElementList(Meldanix.Types.ElementList list, long filterID)
        {
            CoreObjectList<IFilterViewAttributeProperties> filterViewAttributeProperties = new CoreObjectList<IFilterViewAttributeProperties>();
            foreach (Element element in list)
            {
                long id = Convert.ToInt64(element.GetProperty("id"));
                string dataAddress = element.GetProperty("dataaddress") as string;
                string headingName = element.GetProperty("heading") as string;
                long seqNo = Convert.ToInt64(element.GetProperty("seqno"));
                // Convert.ToInt64 returns 0 for a null object, so a missing "halign" or "seqno"
                // reads as 0, and 0 for halign means left alignment.
                long halign = Convert.ToInt64(element.GetProperty("halign"));

                var fp = new FilterViewAttributeProperties();
                fp.FilterID = filterID;
                fp.DataAddress = dataAddress;
                fp.HeadingName = headingName;
                fp.SequenceID = seqNo;
                // Example: halign 2 gives AlignRight, while 5 gives default flags with no
                // alignment bit, which the serializer later reports back as 0 (left).
                fp.Flags = halign == 0 ? FilterViewAttributeFlags.AlignLeft
                         : halign == 1 ? FilterViewAttributeFlags.AlignCenter
                         : halign == 2 ? FilterViewAttributeFlags.AlignRight
                         : default(FilterViewAttributeFlags);
                filterViewAttributeProperties.Add(fp);
            }

            return filterViewAttributeProperties;

        }

        /// <summary>
        /// Non-admin path of SaveNewFilter. It always creates a new user-defined filter owned by
        /// the session user, inserts its child rows, appends it to the application's first
        /// user-defined filter bar, and returns its ID, localized name and class ID.
        /// </summary>
        void saveFilterAsUserDefinedFilter()
        {
            //This is for Action Items and Custom Pages. The last call for the legacy user defined filters.

            IFilter filter = null;
            var filterService = Meldanix.Common.Core.ServiceProvider.GetRequiredService<Meldanix.WorkView.Services.IFilterService>();
            // The filter is inserted before the child rows so that filter.ID exists to stamp them.
            filter = filterService.CreateAndInsertUserDefinedFilter(Session, GetRequestProperty("Name", ""), GetRequestProperty("ClassID", 0L), false);
            filter.Name = GetRequestProperty("Name", "");
            filter.UserNum = Session.User.ID;

            var filterViewAttributePropertiesList = _filterViewAttributeDeserializer.CreateFromElementList<List<FilterViewAttributeProperties>>(GetRequestElementList("ViewAttributes"), filter.ID);
            var filterEntryAttributePropertiesList = _filterEntryAttributeDeserializer.CreateFromElementList<List<FilterEntryAttributeProperties>>(GetRequestElementList("EntryAttributes"), filter.ID);
            var filterConstraintPropertiesList = _filterFixedConstraintDeserializer.CreateFromElementList<List<FilterConstraintProperties>>(GetRequestElementList("FixedConstraints"), filter.ID);
            var filterSortPropertiesList = _filterSortDeserializer.CreateFromElementList<List<FilterSortProperties>>(GetRequestElementList("Sorts"), filter.ID);

            filterService.InsertFilterViewAttributes(Session, filterViewAttributePropertiesList);
            filterService.InsertFilterEntryAttributes(Session, filterEntryAttributePropertiesList);
            filterService.InsertFilterConstraints(Session, filterConstraintPropertiesList);
            filterService.InsertFilterSorts(Session, filterSortPropertiesList);

            //Set the filter on the FilterBarItem
            long applicationID = GetRequestProperty("ApplicationID", 0);
            var app = ServiceProvider.GetRequiredService<Meldanix.WorkView.Providers.IApplicationProvider>().FromID(Session.DataSourceName, applicationID);
            var filterBars = ServiceProvider.GetRequiredService<Meldanix.WorkView.Providers.IFilterBarProvider>().GetFilterBarsForApplication(Session, app.ID);
            IFilterBar userFilterBar = null;
            foreach (IFilterBar fb in filterBars)
            {
                if (fb.IsUserDefined)
                {
                    userFilterBar = fb;
                    break;
                }
            }

            // The new item goes after the existing bar items, for example at sequence 6 on a bar
            // with 5 items. Unlike SaveFilterData, there is no check for a missing user-defined
            // bar before userFilterBar is used.
            long fbiSequenceNo = userFilterBar.GetFilterBarItems(Session).Count + 1;

            // After the item is created, its Name is set and saved again through Update. The
            // filter provider is then cast to ISessionProviderBase to clear the session's
            // user-defined cache, which requires the provider to implement that interface.
            IFilterBarItem newFbi = ServiceProvider.GetRequiredService<Meldanix.WorkView.Services.IFilterBarItemService>().CreateAndInsert(Session, userFilterBar.ID, filter, filter.Name, fbiSequenceNo, true);
            newFbi.Name = filter.Name;
            ServiceProvider.GetRequiredService<Meldanix.WorkView.Services.IFilterBarItemService>().Update(Session.DataSourceName, newFbi);
            ((Meldanix.WorkView.Providers.ISessionProviderBase)ServiceProvider.GetRequiredService<Meldanix.WorkView.Providers.IFilterProvider>()).ClearUserDefinedCache(Session);

            //Put filter properties into out-parameters
            Element filterElement = new Element("Filter");
            // Same out-parameter shape as the admin path of SaveNewFilter, so callers read both
            // results the same way.
            filterElement.SetProperty("ID", filter.ID);
            filterElement.SetProperty("Name", filter.NameLocalized);
            filterElement.SetProperty("ClassID", filter.ClassID);
            SoaResponse.AddParameter("Filter", filterElement);
        }
        #endregion
    }
}
