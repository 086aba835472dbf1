/*
 * Converts portfolio relations between three forms. The first is the FenteLor database rows: a
 * portfoliorelation plus its portfoliorelmapping rows. The second is the Element property bags
 * used for serialization, and the third is the IPortfolioRelation wrapper
 * DeserializePortfolioRelationInfo. Serialize writes the relation columns under lowercase keys and
 * nests the mappings as an ElementList under "Mappings". DeserializeToIPortfolioRelation reads
 * those keys back, resolving IDs through a SaveContext. GetPortfolioRelation instead looks a
 * relation up by ID in two maps keyed by portfoliorelnum, one of relation rows and one of
 * mapping-row sequences, both supplied by an IPortfolioRelationServiceCache.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Meldanix.Core.Configuration.Repository.Data;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Repository.Items;
using Meldanix.Common.Core.Repository.Services;
using static Meldanix.Public.Utility;
using FenteLor;
using Meldanix.Types;
using Meldanix.Types.Serialization;
using Meldanix.Common;
using Meldanix.Common.Core.Configuration;
using Meldanix.Public;
using System.Threading.Tasks;
using System.Threading; 
using Meldanix.Public.Generic; 

namespace Meldanix.Core.Configuration.Repository.Workflow
{
    internal static class PortfolioRelationSerializer
    {
        /// <summary>
        /// Key names match the ones DeserializeToDbObject reads, including the spelling
        /// "sourcecontentypeid", and the mappings go under "Mappings", which
        /// DeserializeToIPortfolioRelation reads, so this output can be turned back into rows.
        /// </summary>
        public static Meldanix.Types.Element Serialize(FenteLor.portfoliorelation dbRelation,
            IEnumerable<FenteLor.portfoliorelmapping> dbMappings)
        {
            return new Meldanix.Types.Element
            {
                ["portfoliorelnum"] = dbRelation.portfoliorelnum,
                ["relationname"] = dbRelation.relationname,
                ["sourcecontenttype"] = dbRelation.sourcecontenttype,
                ["sourcecontentypeid"] = dbRelation.sourcecontentypeid,
                ["destcontenttype"] = dbRelation.destcontenttype,
                ["destcontenttypeid"] = dbRelation.destcontenttypeid,
                ["destcontclassnum"] = dbRelation.destcontclassnum,
                ["relationshiptype"] = dbRelation.relationshiptype,
                ["flags"] = dbRelation.flags,
                ["sourceappnum"] = dbRelation.sourceappnum,
                ["destappnum"] = dbRelation.destappnum,
                ["Mappings"] = PortfolioRelationMappingSerializer.Serialize(dbMappings)
            };
        }

        /// <summary>
        /// Maps portfoliorelmapping rows to and from Elements with PascalCase keys; the keys
        /// registered in _serializer and the keys read in Deserialize must stay in step for a
        /// mapping to survive a round trip.
        /// </summary>
        private class PortfolioRelationMappingSerializer
        {
            /// <summary>
            /// Each AddValue pairs an element key with a column getter, and several columns appear
            /// under other names: constraintoperator as "MappingOperator", numleftparens as
            /// "NumLeftParenthesis", seqnum as "SequenceNumber".
            /// </summary>
            private static readonly ElementSerializer<portfoliorelmapping> _serializer =
                ElementSerializerFactory.BuildSerializer<portfoliorelmapping>().
                AddValue<long>("RelationID", (o) => o.portfoliorelnum).
                AddValue<long>("SourceMappingType", (o) => o.sourcemappingtype).
                AddValue<long>("SourceMappingID", (o) => o.sourcemappingid).
                AddValue<string>("SourceMappingValue", (o) => o.sourcemappingvalue).
                AddValue<long>("DestMappingType", (o) => o.destmappingtype).
                AddValue<long>("DestMappingID", (o) => o.destmappingid).
                AddValue<long>("Flags", (o) => o.flags).
                AddValue<string>("DestMappingValue", (o) => o.destmappingvalue).
                AddValue<long>("MappingOperator", (o) => o.constraintoperator).
                AddValue<long>("NumLeftParenthesis", (o) => o.numleftparens).
                AddValue<long>("NumRightParenthesis", (o) => o.numrightparens).
                AddValue<long>("Connector", (o) => o.connector).
                AddValue<long>("SequenceNumber", (o) => o.seqnum).
                CreateSerializer();

            public static Meldanix.Types.Element Serialize(portfoliorelmapping mapping)
            {
                return _serializer.CreateElement(mapping);
            }

            /// <summary>
            /// Produces an ElementList with one element per mapping row, using the same key set as
            /// the single-row overload.
            /// </summary>
            public static ElementList Serialize(IEnumerable<FenteLor.portfoliorelmapping> mappingList)
            {
                return _serializer.CreateElementList(mappingList);
            }

            /// <summary>
            /// RelationID goes through AllocateIDIfRequired with the same item type and arguments
            /// that DeserializeToDbObject uses for the relation's own portfoliorelnum, so the
            /// mapping's relation ID is resolved through the context in the same way.
            /// </summary>
            public static portfoliorelmapping Deserialize(SaveContext context, Meldanix.Types.Element element)
            {
                FenteLor.portfoliorelmapping mapping = new FenteLor.portfoliorelmapping()
                {
                    portfoliorelnum = context.AllocateIDIfRequired(RepositoryItemType.PortfolioRelation, 0,
                        Convert.ToInt64(element["RelationID"])),
                    sourcemappingtype = Convert.ToInt64(element["SourceMappingType"]),
                    sourcemappingid = Convert.ToInt64(element["SourceMappingID"]),
                    sourcemappingvalue = Convert.ToString(element["SourceMappingValue"]),
                };

                // ApiCore may send destmapping type as a string in one scenario. Convert accordingly
                long destMappingType = 0;
                // TryParse works on the value's text, so both a number and a numeric string are
                // accepted; text that does not parse leaves destMappingType at 0 instead of
                // throwing, e.g. "7" gives 7 and "abc" gives 0.
                Int64.TryParse(element["DestMappingType"].ToString(), out destMappingType);
                mapping.destmappingtype = destMappingType;

                // The remaining fields use Convert, which throws on a string it cannot parse, so a
                // malformed value here stops deserialization, unlike DestMappingType.
                mapping.destmappingid = Convert.ToInt64(element["DestMappingID"]);
                mapping.destmappingvalue = Convert.ToString(element["DestMappingValue"]);
                mapping.constraintoperator = Convert.ToInt64(element["MappingOperator"]);
                mapping.numleftparens = Convert.ToInt64(element["NumLeftParenthesis"]);
                mapping.numrightparens = Convert.ToInt64(element["NumRightParenthesis"]);
                mapping.connector = Convert.ToInt64(element["Connector"]);
                mapping.flags = Convert.ToInt64(element["Flags"]);
                // SequenceNumber is written by Serialize and read back here to keep mapping order.
                mapping.seqnum = Convert.ToInt64(element["SequenceNumber"]);

                return mapping;
            }
        }

        /// <summary>
        /// Overload for callers holding a SerializationContext: wraps it in an adapter so both maps
        /// are read through that context's cache.
        /// </summary>
        public static IPortfolioRelation GetPortfolioRelation(
            long portfolioRelationID,
            SerializationContext context)
        {
            SerializationContextPortfolioRelationServiceCache cache =
                new SerializationContextPortfolioRelationServiceCache(context);
            return GetPortfolioRelation(portfolioRelationID, cache);
        }

        /// <summary>
        /// Given a portfolio relation ID, return the portfolio relation object.
        /// </summary>
        /// <param name="portfolioRelationID">ID of the Portfolio Relation</param>
        /// <returns>unserialized portfolio relation object</returns>
        public static IPortfolioRelation GetPortfolioRelation(
            long portfolioRelationID,
            IPortfolioRelationServiceCache cache)
        {
            // ID 0 means "no relation" and returns null before any map is loaded.
            if (portfolioRelationID == 0)
            {
                return null;
            }

            // Both maps are keyed by portfoliorelnum: the relation map holds one row per ID, the
            // mapping map a sequence of rows per ID.
            IReadOnlyDictionary<long, portfoliorelation> portfolioRelations =
                cache.GetPortfolioRelationDataObjectsMap();
            IReadOnlyDictionary<long, IEnumerable<portfoliorelmapping>> portfolioRelationMappings
                = cache.GetPortfolioRelationMappingDataObjectsMap();

            portfoliorelation dbRelation;
            // no (current) portfolioRelation, return null
            if (!portfolioRelations.TryGetValue(portfolioRelationID, out dbRelation))
            {
                return null;
            }

            IEnumerable<portfoliorelmapping> mappings;
            // A relation with no entry in the mapping map still resolves, with an empty list
            // rather than null, so PortfolioMappingDBObjects can be enumerated without a null
            // check.
            if (!portfolioRelationMappings.TryGetValue(portfolioRelationID, out mappings))
            {
                mappings = new List<portfoliorelmapping>();
            }

            return new DeserializePortfolioRelationInfo(dbRelation, mappings);
        }

        /// <summary>
        /// Rebuilds an IPortfolioRelation from an element shaped like Serialize's output: the
        /// relation row comes from DeserializeToDbObject and each entry of "Mappings" from the
        /// mapping deserializer, all under the same SaveContext.
        /// </summary>
        public static IPortfolioRelation DeserializeToIPortfolioRelation(
            SaveContext context,
            IElement element)
        {
            // The cast requires element to be an Element instance; any other IElement
            // implementation throws InvalidCastException here.
            FenteLor.portfoliorelation dbRelation = DeserializeToDbObject(context, (Element)element);

            List<FenteLor.portfoliorelmapping> mappings =
                new List<FenteLor.portfoliorelmapping>();
            // The "as" cast yields null when "Mappings" holds something other than an ElementList,
            // and the relation is then returned with an empty mapping list.
            ElementList list = ((Element)element)["Mappings"] as ElementList;
            if (list != null)
            {
                foreach (Element mappingEle in list)
                {
                    FenteLor.portfoliorelmapping mapping = PortfolioRelationMappingSerializer.Deserialize(
                        context, mappingEle);
                    mappings.Add(mapping);
                }
            }

            return new DeserializePortfolioRelationInfo(dbRelation, mappings);
        }

        public static portfoliorelation DeserializeToDbObject(
           SaveContext context,
           Element element)
        {
            WFRepositoryDataAccess dataAccess = context.GetDataAccess<WFRepositoryDataAccess>();

            // AllocateIDIfRequired settles the final ID from the element's portfoliorelnum;
            // IsNewRepositoryItem then decides between a fresh row carrying that ID and the
            // existing row loaded through WFRepositoryDataAccess.
            long relationID = context.AllocateIDIfRequired(RepositoryItemType.PortfolioRelation, 0,
                Convert.ToInt64(element["portfoliorelnum"]));

            portfoliorelation dbObject = null;
            if (context.IsNewRepositoryItem(RepositoryItemType.PortfolioRelation, relationID))
            {
                dbObject = new portfoliorelation();
                dbObject.portfoliorelnum = relationID;
            }
            else
            {
                dbObject = dataAccess.GetPortfolioRelationDBObject(relationID);
            }

            // Every column is overwritten from the element, so for an existing row a key missing
            // from the element sets that column to an empty string or 0 instead of keeping the
            // stored value.
            dbObject.relationname = GetPropertyAsString(element, "relationname");
            dbObject.sourcecontenttype = GetPropertyAsInt64(element, "sourcecontenttype");
            dbObject.sourcecontentypeid = GetPropertyAsInt64(element, "sourcecontentypeid");
            dbObject.destcontenttype = GetPropertyAsInt64(element, "destcontenttype");
            dbObject.destcontenttypeid = GetPropertyAsInt64(element, "destcontenttypeid");
            dbObject.destcontclassnum = GetPropertyAsInt64(element, "destcontclassnum");
            dbObject.relationshiptype = GetPropertyAsInt64(element, "relationshiptype");
            dbObject.flags = GetPropertyAsInt64(element, "flags");
            dbObject.destappnum = GetPropertyAsInt64(element, "destappnum");
            dbObject.sourceappnum = GetPropertyAsInt64(element, "sourceappnum");

            return dbObject;
        }

        /// <summary>
        /// IPortfolioRelation over a relation row and its mapping rows. GetPortfolioRelation and
        /// DeserializeToIPortfolioRelation return it, and
        /// PortfolioRelationService.CreatePortfolioRelation persists it. The constructor stores the
        /// references it is given, so the row objects are shared with the caller.
        /// </summary>
        public class DeserializePortfolioRelationInfo : IPortfolioRelation
        {
            private readonly portfoliorelation _dbObject;
            private readonly IEnumerable<portfoliorelmapping> _dbMappingObjectList;

            public DeserializePortfolioRelationInfo(
                portfoliorelation dbObject,
                IEnumerable<portfoliorelmapping> dbMappingObjectList)
            {
                _dbObject = dbObject;
                _dbMappingObjectList = dbMappingObjectList;
            }

            /// <summary>
            /// Always empty for this wrapper.
            /// </summary>
            public string ConfigurationDisplayText
            {
                get { return string.Empty; }
            }

            public portfoliorelation PortfolioRelationDBObject
            {
                get { return _dbObject; }
            }

            public IEnumerable<portfoliorelmapping> PortfolioMappingDBObjects
            {
                get { return _dbMappingObjectList; }
            }

            /// <summary>
            /// True when the AdHocPortfolioRelation bit is set in the row's flags column.
            /// </summary>
            public bool IsAdHocPortfolioRelation
            {
                get
                {
                    return FlagUtility.IsFlagSet(
                        _dbObject.flags, PortfolioRelationFlags.AdHocPortfolioRelation);
                }
            }

            /// <summary>
            /// Re-serializes the wrapped rows with the outer Serialize, giving the Element shape
            /// that DeserializeToIPortfolioRelation accepts.
            /// </summary>
            public Element ToElement()
            {
                return Meldanix.Core.Configuration.Repository.Workflow.PortfolioRelationSerializer.Serialize(_dbObject, _dbMappingObjectList);
            }

            #region IRepositoryItem members

            /// <summary>
            /// Built from portfoliorelnum on every read, so it follows any later change to that
            /// column; PortfolioRelationService uses its DatabaseID as the new relation's ID.
            /// </summary>
            public ItemID ID
            {
                get { return new ItemID(RepositoryItemType.PortfolioRelation, _dbObject.portfoliorelnum); }
            }

            /// <summary>
            /// Name and DisplayName both return relationname, and the async variants wrap those
            /// same values in completed tasks.
            /// </summary>
            public string Name
            {
                get { return _dbObject.relationname; }
            }

            public string DisplayName
            {
                get { return _dbObject.relationname; }
            }

            public Task<string> GetNameAsync()
            {
                return Task.FromResult(Name);
            }

            public Task<string> GetDisplayNameAsync()
            {
                return Task.FromResult(DisplayName);
            }

            public IRepository Repository { get { throw new NotImplementedException(); } }

            public RepositoryItemType RepositoryItemType
            {
                get { return RepositoryItemType.PortfolioRelation; }
            }

            public Task<IEnumerable<IRepositoryItem>> GetRelatedRepositoryItemsAsync(RepositoryItemRelationshipType relationshipType, CancellationToken cancellation)
            {
                throw new NotImplementedException();
            }

            public IEnumerable<IRepositoryItem> GetParents(params RepositoryItemType[] itemTypes)
            {
                throw new NotImplementedException();
            }

            public Task<IEnumerable<T>> GetParentsAsync<T>(CancellationToken cancellation, params RepositoryItemType[] itemTypes) where T : class, IRepositoryItem
            {
                throw new NotImplementedException();
            }

            public IEnumerable<IRepositoryItem> GetChildren()
            {
                throw new NotImplementedException();
            }

            public Task<IEnumerable<IRepositoryItem>> GetChildrenAsync(CancellationToken cancellation)
            {
                throw new NotImplementedException();
            }

            public int CompareTo(IRepositoryItem other)
            {
                throw new NotImplementedException();
            }

            #endregion
        }

        /// <summary>
        /// Returns string.Empty instead of failing when the property is absent.
        /// </summary>
        public static string GetPropertyAsString(Element element, string name)
        {
            if (element.ContainsProperty(name))
            {
                return Convert.ToString(element[name]);
            }
            else
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Returns 0 when the property is absent; a present value that Convert cannot turn into a
        /// long still throws.
        /// </summary>
        public static long GetPropertyAsInt64(Element element, string name)
        {
            if (element.ContainsProperty(name))
            {
                return Convert.ToInt64(element[name]);
            }
            else
            {
                return 0;
            }
        }

        /// <summary>
        /// Lets GetPortfolioRelation read its maps through a SerializationContext; each map is kept
        /// in the context's Cache under its own CacheKey, and the lambda passed to
        /// TryAddItemHighCacheHit builds it from RepositoryDataAccess.
        /// </summary>
        private class SerializationContextPortfolioRelationServiceCache : IPortfolioRelationServiceCache
        {
            private readonly SerializationContext _context;

            public SerializationContextPortfolioRelationServiceCache(SerializationContext context)
            {
                _context = context;
            }

            public IReadOnlyDictionary<long, portfoliorelation> GetPortfolioRelationDataObjectsMap()
            {
                IReadOnlyDictionary<long, portfoliorelation> portfolioRelations = null;
                // The lambda loads every portfolio relation, not just the requested one, grouped
                // by PORTFOLIORELNUM.
                _context.Cache.TryAddItemHighCacheHit(
                    SerializationContext.CacheKey.PortfolioRelations,
                    () =>
                    {
                        RepositoryDataAccess dataAccess =
                            _context.GetDataAccess<RepositoryDataAccess>();

                        // load all portolio relations.
                        IReadOnlyDictionary<long, IEnumerable<portfoliorelation>> dbPortfolioRelationsMap =
                                        dataAccess.LoadRelatedDataObjectsReadOnly<portfoliorelation>(
                                        portfoliorelation.Columns.PORTFOLIORELNUM, null, null);

                        Dictionary<long, portfoliorelation> result = new Dictionary<long, portfoliorelation>();
                        // Flattens the groups to one row per ID: empty groups are dropped and
                        // otherwise the first row is kept, so groups {5: [A], 6: []} give {5: A}.
                        result.AddRange(
                            dbPortfolioRelationsMap
                                .Where(o => o.Value.Any())
                                .Select(o => new KeyValuePair<long, portfoliorelation>(o.Key, o.Value.First())));

                        return result;
                    },
                    out portfolioRelations);
                return portfolioRelations;
            }

            public IReadOnlyDictionary<long, IEnumerable<portfoliorelmapping>> GetPortfolioRelationMappingDataObjectsMap()
            {
                IReadOnlyDictionary<long, IEnumerable<portfoliorelmapping>> portfolioRelationMappings = null;
                // Mappings are kept grouped as loaded, so one ID maps to all its mapping rows; an
                // ID missing from this map is handled by GetPortfolioRelation with an empty list.
                _context.Cache.TryAddItemHighCacheHit(
                    SerializationContext.CacheKey.PortfolioRelationMappings,
                    () =>
                    {
                        RepositoryDataAccess dataAccess =
                            _context.GetDataAccess<RepositoryDataAccess>();

                        // get all mappings for all portfolio relations.
                        return dataAccess.LoadRelatedDataObjectsReadOnly<portfoliorelmapping>(
                            portfoliorelmapping.Columns.PORTFOLIORELNUM, null, null);
                    },
                    out portfolioRelationMappings);
                return portfolioRelationMappings;
            }
        }
    }
}
