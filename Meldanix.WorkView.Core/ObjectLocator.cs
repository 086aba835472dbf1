/*
 * Finds or creates the transient object an import step maps to. GetObjectInstance resolves
 * key-field values from the attribute mappings, then tries in turn the context's objects by
 * source-id, the context's objects by a composite key string, and a filter query against stored
 * objects; with nothing found and createNew set it creates a new transient object and registers it
 * in the context. HasExistingObjectWithUniqueValue checks whether a mapped value of a unique,
 * non-key attribute already belongs to a different stored object. Both share performObjectLookup,
 * which returns the single match, null for none, and throws when several match.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.WorkView.Core.FilterQuery;
using Meldanix.WorkView.Providers;
using Meldanix.WorkView.Services;

namespace Meldanix.WorkView.Core
{
    /// <summary>
    /// Implementation of IObjectLocator
    /// </summary>
    public class ObjectLocator : IObjectLocator
    {
        #region [ Fields ]
        /// <summary>
        /// Passed to value resolvers, filter query construction and transient object creation.
        /// </summary>
        private Meldanix.ISession _session;
        private readonly ITransferObjectProvider _transferObjectFactory;
        private readonly IFilterQueryService _filterQueryService;
        private readonly IClassProvider _classProvider;
        private readonly IAttributeMappingResolverFactory _attributeMappingResolverFactory;
        #endregion // Fields

        #region [ Constructors ]
        public ObjectLocator(Meldanix.ISession session, ITransferObjectProvider transferObjectFactory, IFilterQueryService filterQueryService, IClassProvider classProvider, IAttributeMappingResolverFactory attributeMappingResolverFactory)
        {
            this._session = session;
            // Cache used by HasExistingObjectWithUniqueValue, keyed by the mappings list object;
            // it lives as long as this locator.
            this.cachedUniqueAttrsNotKeyed = new Dictionary<ICoreObjectList<IAttributeMapping>, CoreObjectList<IAttributeMapping>>();
            this._transferObjectFactory = transferObjectFactory;
            this._filterQueryService = filterQueryService;
            this._classProvider = classProvider;
            this._attributeMappingResolverFactory = attributeMappingResolverFactory;
        }
        #endregion // Constructors

        #region [ Properties ]
        protected Meldanix.ISession Session
        {
            get { return this._session; }
        }
        #endregion [ Properties ]

        #region [ Private / Protected Static Methods ]
        /// <summary>
        /// Throws ArgumentException naming the class and application when the class is not found.
        /// </summary>
        private static IClass GetClass(IApplication application, string className)
        {
            IClass cls = application.Classes.Find(className);
            if (cls == null)
            {
                throw new ArgumentException(string.Format("Invalid Class specified '{0}' for Application '{1}'.", className, application.Name));
            }
            return cls;
        }
        #endregion // Private / Protected Static Methods

        #region [ IObjectLocator Members ]

        /// <summary>
        /// The source-id attribute is read with the lookup's DataAddress plus an underscore as
        /// prefix, so DataAddress "Parent" reads "Parent_source-id"; the lookup's key mappings
        /// supply the key values.
        /// </summary>
        public virtual ITransientObjectInstance GetObjectInstance(IAttributeLookupMapping lookupMapping, IImportContext context, bool createNew)
        {
            return GetObjectInstance(lookupMapping.LookupClassName,
                string.Format("{0}_", lookupMapping.DataAddress),
                lookupMapping.KeyMappings,
                context,
                createNew
            );
        }

        /// <summary>
        /// An instance mapping uses no prefix, so it reads plain "source-id", and its attribute
        /// mappings supply the key values.
        /// </summary>
        public virtual ITransientObjectInstance GetObjectInstance(IInstanceMapping instanceMapping, IImportContext context, bool createNew)
        {
            return GetObjectInstance(instanceMapping.ClassName,
                 string.Empty,
                 instanceMapping.AttributeMappings,
                 context,
                 createNew);
        }

        /// <summary>
        /// Extra key used for negative source-ids, so they take part in the key string, the
        /// stored-object query and the instance's properties.
        /// </summary>
        private const string OBJECT_ID = "objectID";
        private const string SOURCE_ID = "source-id";

        protected virtual ITransientObjectInstance GetObjectInstance(string className, string relationshipPrefix, ICoreObjectList<IAttributeMapping> mappings, IImportContext context, bool createNew)
        {
            ITransientObjectInstanceList objects = context.Objects;

            // We always include a source-id attribute matching the APITransientObject.ID property --> 
            // this info is then used for ObjectSourceID and a means to specify a relationship without
            // a compoosite attribute lookup mapping lookup values --> <InstanceMapping Class="RecordRequest" DataAddress="Parents/ParentRequest" source-id="Request1"/>
            long sourceId = 0;    // 0 is no SourceID

            // Assign attribute lookup mapping a TransientObjectSourceID by appending the proper key to to actual source-id from the XML source definition
            string sourceIdValue = context.CurrentNavigator.GetAttribute(string.Concat(relationshipPrefix, SOURCE_ID), string.Empty);
            // A value that is not a valid long leaves sourceId at 0 through TryParse, which means
            // no source-id.
            if (!string.IsNullOrEmpty(sourceIdValue))
            {
                long.TryParse(sourceIdValue, out sourceId);
            }

            // Gather Key Values from attribute mappings

            StringBuilder sb = new StringBuilder(100);
            Dictionary<String, object> keyValues = new Dictionary<string, object>();

            // Only key fields count. If any key value resolves to null the method returns null at
            // once, even when createNew is true. Each value adds "address:value`" to the key, for
            // example "Name:Smith`Code:7`".
            foreach (var m in mappings)
            {
                if (m.KeyField)
                {
                    object val = _attributeMappingResolverFactory.GetResolver(m).ResolveValue(_session, m, context);
                    if (val == null)
                    {
                        return null;
                    }
                    // Two key mappings with the same DataAddress make Add throw ArgumentException.
                    keyValues.Add(m.DataAddress, val);

                    sb.Append(string.Format("{0}:{1}`", m.DataAddress, val.ToString()));
                }
            }

            ITransientObjectInstance instance = null;
            // The class is checked only after every key value resolved.
            IClass cls = ObjectLocator.GetClass(context.Application, className);

            // Check For Early Out for Source ID's
            if (sourceId != 0)
            {
                instance = objects.FindBySourceID(cls, sourceId);

                // Verify object type, it may need adjusting
                if (instance != null)
                {
                    // When the requested class can extend the found object's class, the instance
                    // is moved to the requested class.
                    if (cls.CanExtend(instance.WVClass.ID))
                    {
                        instance.WVClass = cls;
                    }
                }

                // Only negative source-ids add objectID to the key values; positive ones are used
                // solely for the source-id match above.
                if (sourceId < 0)
                {
                    keyValues.Add(OBJECT_ID, sourceId);

                    sb.Append(string.Format("{0}:{1}`", OBJECT_ID, sourceId));
                }
            }

            string key = sb.ToString();

            // With no key values, no key or stored-object lookup happens, and the result comes
            // from the source-id match or a new object.
            if (keyValues.Count > 0)
            {
                bool unknown = true;
                // The key is prefixed with the base class name and an apostrophe, for example
                // "Request'Name:Smith`", so classes sharing a base class share one key space.
                key = string.Format("{0}'{1}", cls.BaseClass.Name, key);

                ITransientObjectInstance found = objects.Find(key);
                if (found != null)
                {
                    if (instance == null)
                    {
                        instance = found;
                    }
                    else
                    {
                        // A source-id match and a key match that are different objects mean
                        // duplicate key values, which is an error.
                        if (!ReferenceEquals(instance, found))
                        {
                            throw new Exception(string.Format("One of the importing objects has the same key values as the object with 'source-id': {0}. Key values should be unique.", sourceId));
                        }
                    }

                    if (cls.CanExtend(instance.WVClass.ID))
                    {
                        instance.WVClass = cls;
                    }
                    unknown = false;
                }

                if (unknown)
                {
                    // Optimization: Check to see if we already should already have it in memory
                    IViewData data = performObjectLookup(cls, keyValues);
                    if (data != null)
                    {
                        long objectId = data.ID;
                        ITransientObjectInstance found2 = null;

                        found2 = objects.FindByObjectID(objectId);

                        // True when no source-id match exists, so the stored object becomes the
                        // result instead of being merged into one.
                        bool createNewObject = (instance == null);
                        // Check the list of known transient object instances
                        if (found2 != null)
                        {
                            if (createNewObject)
                            {
                                instance = found2;
                            }
                            else
                            {
                                if (!ReferenceEquals(instance, found2))
                                {
                                    throw new Exception(string.Format("One of the importing objects has the same key values as the object with 'source-id': {0}. Key values should be unique.", sourceId));
                                }
                            }
                        }
                        else
                        // Populate the newly discovered one with the located one
                        {
                            // The stored object is loaded as a transient object to copy from.
                            IObject obj = data.GetObject(GetObjectFlags.CreateTransientObject);

                            if (createNewObject)
                            {
                                instance = _transferObjectFactory.CreateTransientObjectInstance(this._session, obj);
                            }
                            else
                            {
                                // Merges stored attribute values into the object found by
                                // source-id, skipping names it already has, so values from the
                                // source win; copied values are flagged as from the system.
                                foreach (IAttributeValue attribute in obj.AttributeValues)
                                {
                                    // Don't overwrite any ones set from APITransientObject XML or other source
                                    if (false == instance.Properties.ContainsKey(attribute.Attribute.Name))
                                    {
                                        // Try to make relationship attribute value a TransientObject for uniform data types when making comparisons
                                        if (attribute is AttributeValueRelationship)
                                        {
                                            IAttribute relAttr = attribute.Attribute;
                                            // A relationship value becomes a transient object of
                                            // the related class whose ObjectID is the stored raw
                                            // value, marked as imported.
                                            ITransientObjectInstance relationshipTransObj = _transferObjectFactory.CreateTransientObjectInstance(_classProvider.FromID(this._session, relAttr.RelatedClassID));
                                            relationshipTransObj.ObjectID = Convert.ToInt64(attribute.RawValue);
                                            // Most Relationships will be from the System since we own them, but they may also be dirty ones from what the source says
                                            relationshipTransObj.HasBeenImported = true;
                                            instance.Properties.Add(relAttr.Name, new TransientProperty(relationshipTransObj, true));
                                        }
                                        else
                                        {
                                            instance.Properties.Add(attribute.Attribute.Name, new TransientProperty(attribute.RawValue, true));
                                        }
                                    }
                                }
                            }
                            // Both branches link the instance to the stored object's ID.
                            instance.ObjectID = objectId;
                        }

                        // Registered under the key and source-id in both the known and the newly
                        // loaded cases; the flag is true only when createNew was requested and
                        // there was no source-id match.
                        context.AddObject(instance, createNew & createNewObject, sourceId, key);
                    }
                }
            }

            // Without createNew and without any match the method returns null.
            if (instance == null)
            {
                if (createNew)
                {
                    instance = _transferObjectFactory.CreateTransientObjectInstance(cls);
                    context.AddObject(instance, true, sourceId, key);
                }
            }

            if (instance != null)
            {
                foreach (string name in keyValues.Keys)
                {
                    // Key values overwrite same-named properties and are flagged as not from the
                    // system; this includes objectID for negative source-ids.
                    instance.Properties[name] = new TransientProperty(keyValues[name], false);
                }
            }

            return instance;
        }

        private Dictionary<ICoreObjectList<IAttributeMapping>, CoreObjectList<IAttributeMapping>> cachedUniqueAttrsNotKeyed;

        /// <summary>
        /// Returns (true, address, value) for the first unique mapping whose value belongs to a
        /// different stored object, else (false, null, null).
        /// </summary>
        public virtual Tuple<bool, string, object> HasExistingObjectWithUniqueValue(IClass cls, ICoreObjectList<IAttributeMapping> mappings, IImportContext context, ITransientObjectInstance objectToUpdate)
        {
            CoreObjectList<IAttributeMapping> nonKeyedUniqueAttrMappings = null;

            // The cache key is the mappings list alone, so the unique subset is computed with the
            // class given on the first call for that list.
            if (cachedUniqueAttrsNotKeyed.ContainsKey(mappings))
            {
                nonKeyedUniqueAttrMappings = cachedUniqueAttrsNotKeyed[mappings];
            }
            else
            {
                //determine which of the mappings are unique (non-keyed) and do those first as it would be rare that a given
                //object would have unique attribute mappings and keyed mappings.
                nonKeyedUniqueAttrMappings = new CoreObjectList<IAttributeMapping>();
                // Attributes with IndexType above 1 count as unique here; the query is deferred
                // and re-enumerated for each mapping.
                var classUniqueAttrs = from attr in cls.Attributes
                                       where attr.IndexType > 1 select attr;

                foreach (IAttributeMapping attrMapping in mappings)
                {
                    // Key fields and lookup mappings are excluded; key fields are matched in
                    // GetObjectInstance.
                    if (!attrMapping.KeyField && !(attrMapping is IAttributeLookupMapping))
                    {
                        foreach (IAttribute attr in classUniqueAttrs)
                        {
                            // A mapping matches a unique attribute by exact, case-sensitive name
                            // equality of its DataAddress.
                            if (string.Equals(attrMapping.DataAddress, attr.Name))
                            {
                                nonKeyedUniqueAttrMappings.Add(attrMapping);
                            }
                        }
                    }
                }

                cachedUniqueAttrsNotKeyed.Add(mappings, nonKeyedUniqueAttrMappings);
            }

            //return unique attribute mapping value if it exists
            foreach (IAttributeMapping m in nonKeyedUniqueAttrMappings)
            {
                // Mappings that resolve to null are skipped and cannot report a conflict.
                object val = _attributeMappingResolverFactory.GetResolver(m).ResolveValue(_session, m, context);
                if (val != null)
                {
                    //if we're updating an existing object, skip the pre-existence check since this is expensive
                    if (objectToUpdate == null || (!objectToUpdate.Properties.ContainsKey(m.DataAddress)) || !object.Equals(objectToUpdate.Properties[m.DataAddress].Property, val))
                    {
                        Dictionary<string, object> searchValues = new Dictionary<String, object>();
                        searchValues.Add(m.DataAddress, val);

                        IViewData data = performObjectLookup(cls, searchValues);
                        if (data != null)
                        {
                            // A match on the object being updated itself is not a conflict.
                            if (objectToUpdate == null || objectToUpdate.ObjectID != data.ID)
                            {
                                return new Tuple<bool, string, object>(true, m.DataAddress, val);
                            }
                        }
                    }
                }
            }

            //no unique attribute mappings exist that have values or match an existing object
            return new Tuple<bool, string, object>(false, null, null);
        }
        #endregion // IObjectLocator Members

        #region [ Non-Public Methods ]
        /// <summary>
        /// Builds an equality filter on the class from searchValues and runs it: no result gives
        /// null, one gives that row, more throw ArgumentException listing each constraint's
        /// attribute and value.
        /// </summary>
        private IViewData performObjectLookup(IClass cls, Dictionary<string, object> searchValues)
        {
            CreateClassFilterQueryProps props = new CreateClassFilterQueryProps(_session, cls);
            IFilterQuery query = _filterQueryService.CreateFilterQuery(props);
            // Very important for the composite attribute mappings in import. Optimization may be needed here, since EnsureObjectIdIsResolvedForCompositeKeyResults
            // is somewhat costly. Think if there is a way to get only the objectId, perhaps through Product Service query endpoints.
            query.EnsureObjectIdIsResolvedForCompositeKeyResults();

            List<IFilterQueryConstraintProps> constraints = new List<IFilterQueryConstraintProps>();
            foreach (string name in searchValues.Keys)
            {
                object o = searchValues[name];
                string v = null;

                // Transient objects are compared by their ObjectID rather than their text form.
                if (o is ITransientObjectInstance)
                {
                    v = ((ITransientObjectInstance)o).ObjectID.ToString();
                }
                else if (o != null)
                {
                    v = o.ToString();
                }

                if (v != null)
                {
                    constraints.Add(new FilterQueryConstraintProps(name, wvOperator.Equals, v));
                }
                else
                {
                    // A null value becomes an IsNull constraint; GetObjectInstance never sends
                    // null key values, since it returns early on them.
                    constraints.Add(new FilterQueryConstraintProps(name, wvOperator.IsNull, string.Empty));
                }
            }

            query.AddConstraints(constraints);

            IQueryResults results = query.Execute(-1, false);
            if (results.Count == 0)
            {
                return null;
            }
            if (results.Count == 1)
            {
                return results.First();
            }

            StringBuilder sb = new StringBuilder();
            sb.Append("Failed to identify a unique ").Append(query.Filter.Class.Name).Append(" object with the specified key values.");

            foreach (IFilterConstraint constraint in query.Constraints)
            {
                // One indented line per constraint, with the attribute's display name and the
                // searched value.
                sb.Append("\n   - ").Append(constraint.LastAttribute.DisplayName).Append(": ").Append(constraint.AttributeValue);
            }

            throw new ArgumentException(sb.ToString());
        }

        #endregion // Non-Public Methods

    }
}
