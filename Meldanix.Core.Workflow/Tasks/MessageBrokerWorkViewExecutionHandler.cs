using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using Meldanix.Common.Core;
using Meldanix.Core.Workflow.Tasks.Configuration.WorkView;
using Meldanix.Integrations.MessageBroker;
using Meldanix.WorkView;
using Meldanix.WorkView.Core;
using Meldanix.WorkView.Providers;
using Meldanix.WorkView.ResultObjects;
using Meldanix.WorkView.Services;
using Meldanix.Workflow;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks
{
    /// <summary>
    /// A MappingExecutionHandler extends the MappingExecutionHandler in the SDK
    /// and handles data destined in a WorkView attribute
    /// </summary>
    internal class MessageBrokerWorkViewExecutionHandler : MapperExecutionHandlerBase
    {
        // cache pointed to the WorkView object load inside the work item - this is the root object
        private CachedWVObject _cacheRoot = null;

        /// <summary>
        /// Parses the attribute string.
        /// </summary>
        /// <param name="inStr">The in string.</param>
        /// <returns></returns>
        private static List<IAttribute> parseAttributeString(string dataSourceName, String inStr)
        {
            // The list keeps the order of the dotted string, so the last entry is the leaf
            // attribute that receives the value; for "12.34" the chain is attribute 12 then
            // attribute 34.
            List<IAttribute> attrs = new List<IAttribute>();
            // Split into one hop per attribute
            string[] attrIDs = inStr.Split('.');
            foreach (string id in attrIDs)
            {
                // Empty segments from leading, trailing or doubled dots are skipped, so "12..34."
                // still yields two hops.
                if (!String.IsNullOrWhiteSpace(id))
                {
                    // A non-numeric segment throws FormatException here rather than being skipped.
                    Int64 attrID = Convert.ToInt64(id);
                    IAttribute attr = ServiceProvider.GetRequiredService<IAttributeProvider>().FromID(dataSourceName, attrID);
                    // Unknown attribute IDs are dropped silently, which shortens the chain; an
                    // empty result leaves the map data with no leaf attribute.
                    if(attr != null)
                    {
                        attrs.Add(attr);
                    }
                }
            }
            return attrs;
        }

        /// <summary>
        /// Creates the map data.
        /// </summary>
        /// <param name="dataSourceName">The data source name.</param>
        /// <param name="xmlMappingNode">The XML mapping node.</param>
        /// <returns></returns>
        internal static MappedItem.OBTypeData CreateMapData(String dataSourceName, XmlNode xmlMappingNode)
        {
            // Snarf the WV attribute string and parse it into an attribute chain, which we'll stick in the Extra field. We
            // do this so that we only do the indirection from the internal id into the attribute object once.
            return new WorkViewMapData(parseAttributeString(dataSourceName, XmlToOnBaseMapper.parseMapString(xmlMappingNode.InnerText)).ToList());
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="MessageBrokerWorkViewExecutionHandler"/> class.
        /// </summary>
        /// <param name="session">The session.</param>
        /// <param name="content">The content.</param>
        /// <param name="args">The args.</param>
        /// <param name="wvObjectInWorkflow">WorkView object associated with the current work item</param>
        /// <param name="mapperTool">The mapper tool.</param>
        public MessageBrokerWorkViewExecutionHandler(Session session, IWorkItem content, ITaskExecutionArgs args, IObject wvObjectInWorkflow, XmlToOnBaseMapper mapperTool)
            : base(MappedItem.MappedObjectTypeEnum.WorkViewAttribute, session, content, args)
        {
            // create the root of the data cache
            _cacheRoot = new CachedWVObject(wvObjectInWorkflow.Class);
            // The root stays in the cache with its loaded object, so posting later only updates it
            // and never creates it.
            _cacheRoot._wvObject = wvObjectInWorkflow;
        }

        internal override string HandlerName()
        {
            return "WorkView Handler";
        }

        /// <summary>
        /// Gets the map data
        /// </summary>
        /// <param name="mappedItem"></param>
        /// <returns></returns>
        private WorkViewMapData DestinationData(MappedItem mappedItem)
        {
            return mappedItem.DestinationData as WorkViewMapData;
        }

        /// <summary>
        /// For a specific attribute that has dependent objects, retrieves the objects and adds them to the cache
        /// object and its child cache object in one data hop up the WV chain
        /// </summary>
        /// <param name="parentObject"></param>
        /// <param name="relationAttr"></param>
        /// <param name="searchMappings"></param>
        private CachedWVObjectList RetrieveChildObjects(CachedWVObject parentObject, IAttribute relationAttr, IEnumerable<MappedItem> searchMappings)
        {
            // if the child object is already cached then we can just give that back. if not, we need to query for it
            CachedWVObjectList cachedObjects = parentObject.ChildObjectsThroughRelatedAttribute(relationAttr.ClassID);
            // The cache is keyed by the relation attribute's class ID, so a second hop through any
            // attribute of that class reuses this first result and does not query again.
            if (cachedObjects != null)
                return cachedObjects;

            //
            // Not cached so we need to load it up.
            //
            CachedWVObjectList objectList = new CachedWVObjectList();
            List<Meldanix.Integrations.MessageBroker.WorkviewUtility.ReturnValue> returnValues =
                new List<Meldanix.Integrations.MessageBroker.WorkviewUtility.ReturnValue>();

            // Dictionary.Add throws on a duplicate key, so two search mappings with the same
            // DestinationInfo fail here.
            Dictionary<string, string> attrNamesToValuesInMappings = new Dictionary<string, string>();

            foreach(var map in searchMappings)
            {
                attrNamesToValuesInMappings.Add(map.DestinationInfo, map.SourceValue);
            }

            // A parent that is not stored yet has no stored children to query.
            if (parentObject._wvObject == null)
                return objectList;

            // query the objects. this should result in a set of IDs we can use to materialize the objects
            
            var table = WorkviewUtility.QueryRelatedObject_WFMessaging(_session, parentObject._wvObject.ID,
                relationAttr.ClassID, relationAttr.ID, relationAttr.Class.Name, returnValues, attrNamesToValuesInMappings);
            
            // Each row carries the child object ID in GroupByType; a row whose ID parses to zero
            // is not a match and is ignored.
            foreach (var fieldDataOfReturnRow in table.RowList)
            {
                Int64 id = System.Int64.Parse(fieldDataOfReturnRow.GroupByType);
                if (id != 0)
                {
                    // found one.
                    var childObject = ServiceProvider.GetRequiredService<IObjectProvider>().GetObject(_session, relationAttr.ClassID, id, GetObjectFlags.IncludeReadOnlyAttributes);
                    if (childObject != null)
                    {
                        // cache the object
                        CachedWVObject newCachedChildObject = new CachedWVObject(relationAttr.Class, relationAttr);
                        newCachedChildObject._wvObject = childObject;
                        // add it to our list
                        objectList.Add(newCachedChildObject);
                        // add it to the parent object
                        parentObject.AddChild(relationAttr.ClassID, newCachedChildObject);
                    }
                    else
                    {
                        // A returned ID that cannot be loaded is treated as fatal, because mapping
                        // onto a missing object would lose the values without notice.
                        throw new Exception(String.Format("Unable to create WorkView child object. {0}.{1}[{2}]", relationAttr.RelatedClassID,
                            relationAttr.ClassID, relationAttr.ID));
                    }
                }
            }
            // An empty list means no child matched; the caller then decides whether to insert one.
            return objectList;
        }


        /// <summary>
        /// Creates an object for an attribute value. Either returns an exist one or adds one to the related list
        /// based on the attribute.
        /// </summary>
        /// <param name="wvMapData"></param>
        /// <param name="bAllowInsert"></param>
        /// <param name="searchMappings"></param>
        /// <returns></returns>
        private CachedWVObject GetCacheObjectOfMappedItem(WorkViewMapData wvMapData, bool bAllowInsert, IEnumerable<MappedItem> searchMappings)
        {
            // The walk starts at the root object and moves one relationship hop per attribute
            // until it reaches the class that owns the leaf attribute.
            CachedWVObject newCachedObject = _cacheRoot;
            CachedWVObject cacheObject = null;

            // Walk through all the hops IN THE MAPPED ATTRIBUTE and get (or create) the relavent objects for the mapped
            // object. Because we are implicitly loading the attribute values in the object when we query the hop, we will
            // always end up with a loaded object.
            foreach (IAttribute attr in wvMapData._attributeChain)
            {
                // Three cases here: the root object, an object dealt with through a relationship attribute and null case
                if (newCachedObject._class.ID == attr.ClassID)
                {
                    // Reaching the owning class ends the walk; this is the only normal exit that
                    // returns an object.
                    cacheObject = newCachedObject;
                    break;
                }

                // A nasty little wrinkle. If the attribute is a BASE class attribute, we will end up with a null cached object and we will try to create
                // a child of a non-existent object. Instead, check for a BASE class attribute and stop right there.
                if (isBaseClassAttribute(newCachedObject._class, attr))
                {
                    // A base-class attribute is stored on the current object itself, so no child
                    // hop is taken for it.
                    cacheObject = newCachedObject;
                    break;
                }

                if (newCachedObject._class.ID == attr.RelatedClassID)
                {
                    CachedWVObjectList wvObjectList = RetrieveChildObjects(newCachedObject, attr, searchMappings);
                    // When several children match but one of them was created during this run and
                    // not yet saved, that new one is preferred so later mappings write to the same
                    // pending record.
                    if (wvObjectList.Count > 1)
                    {
                        CachedWVObject newSingleCachedObject = wvObjectList.FindNew();
                        if (newSingleCachedObject != null)
                        {
                            wvObjectList = new CachedWVObjectList();
                            wvObjectList.Add(newSingleCachedObject);
                        }
                    }

                    // Still more than one match after that, so the target is ambiguous; the method
                    // returns null and the value is not written.
                    if (wvObjectList.Count > 1)
                    {
                        XmlToOnBaseMapper.Trace(_session, WorkflowTraceLevel.Verbose,
                            "Related WV object '{0}' not changed due to multiple objects found in the query.",
                            new object[] { wvMapData.ToString() });
                        break;
                    }
                    else if (wvObjectList.Count == 1)
                    {
                        newCachedObject = wvObjectList.First();
                    }
                    else if (bAllowInsert)
                    {
                        // A placeholder with no object is cached under the parent; it is created
                        // in the store only when PostProcessMapping runs, if it has values by
                        // then.
                        CachedWVObject singleNewCachedObject = new CachedWVObject(attr.Class, attr);
                        singleNewCachedObject._wvObject = null;
                        newCachedObject.AddChild(attr.ClassID, singleNewCachedObject);
                        // The query runs again only so the placeholder comes back from the cache;
                        // the list now holds it, so First() does not fail.
                        wvObjectList = RetrieveChildObjects(newCachedObject, attr, searchMappings);
                        newCachedObject = wvObjectList.First();
                    }
                    else
                    {
                        // The mode is not Add and nothing matched, so the method returns null and
                        // the mapping is skipped.
                        XmlToOnBaseMapper.Trace(_session, WorkflowTraceLevel.Verbose, "Related WV object '{0}' not changed due to update only mode.",
                            new object[] { wvMapData.ToString() });
                        break;
                    }
                    // The walk goes on with the child as the current object for the next attribute
                    // in the chain.
                    continue;
                }
                else
                    throw new Exception("internal error - cached class is not of expected class ID");
            }
            // This stays null when the loop ends without reaching the owning class, for example
            // when the chain runs out or is empty.
            return cacheObject;
        }

        // Determines whether or not this attribute is a BASE, that is, implicit, class attribute
        private bool isBaseClassAttribute(IClass wvClass, IAttribute wvAttribute)
        {
            // we've likely already got the loaded object either from our initial query in the task execution service or we
            // loaded it above when we retrieved the attribute so go grab what we need
            bool result = false;
            // An attribute of the root class applies to every class in the hierarchy.
            if (wvClass.RootClassID == wvAttribute.ClassID)
            {
                result = true;
            }
            else
            {
                // Walks up the extends chain, loading each parent class, until a class has no
                // parent (ExtendsClassID of zero or less).
                for (; wvClass.ExtendsClassID > 0; wvClass = ServiceProvider.GetRequiredService<IClassProvider>().FromID(_session.DataSourceName, wvClass.ExtendsClassID))
                {
                    if (wvClass.ExtendsClassID == wvAttribute.ClassID)
                    {
                        result = true;
                        break;
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Maps the specific value of the object to the WorkView attribute
        /// </summary>
        /// <param name="mappedItem"></param>
        /// <param name="newDestinationValues"></param>
        /// <param name="sourceData"></param>
        /// <param name="searchMappings"></param>
        /// <returns></returns>
        internal override bool ProcessMapping(ITaskExecutionUtils taskExecutionUtils, MappedItem mappedItem, String[] newDestinationValues, String sourceData, IEnumerable<MappedItem> searchMappings = null)
        {
            bool bModified = false;

            // Will we allow inserts?
            bool bAllowInsert = mappedItem.Mode == MappedItem.UpdateModeEnum.Add;
            // The cast assumes that destination data for this handler was built by CreateMapData;
            // any other type gives null and the next line throws.
            WorkViewMapData leafData = mappedItem.DestinationData as WorkViewMapData;

            // Transient and aggregate-target attributes cannot be stored, so the mapping is
            // skipped and reports no change.
            if (!leafData.LeafAttribute.IsTransient && !leafData.LeafAttribute.IsAggregateTarget)
            {
                // Only the first value is written; any further destination values are ignored.
                if (newDestinationValues.Length > 0)
                {
                    CachedWVObject mapObject = GetCacheObjectOfMappedItem(leafData, bAllowInsert, searchMappings);
                    if (mapObject != null)
                    {
                        // Since we might have created the entire path to the object, the attribute that's been specified
                        // might be missing from the attribute values in the target object. We need to make note of the modification,
                        // so create the new attribute value. Normally, this doesn't happen unless we're doing "special" things.
                        // Normal mapping operations find the existing attrvalue and just modify it.
                        IAttributeValue attrValue = mapObject._attributeValues.FindByAttributeName(leafData.LeafAttribute.Name);
                        // A newly created path has no value yet for this attribute, so one is
                        // added and the object is marked as having changes to post.
                        if (attrValue == null)
                        {
                            attrValue = AttributeValue.CreateAttributeValue(_session, leafData.LeafAttribute, newDestinationValues[0], 0);

                            // The attribute value list is immutable so we need to create a new one to add this value into
                            AttributeValueList listWithAdditionalValue = new AttributeValueList();
                            // The old values are copied into a new list because the existing list
                            // cannot be added to.
                            listWithAdditionalValue.AddRange(mapObject._attributeValues);
                            listWithAdditionalValue.Add(attrValue);
                            mapObject._attributeValues = listWithAdditionalValue;
                        }
                        else
                        {
                            // Set/update it
                            attrValue.Value = newDestinationValues[0].ToString();
                        }

                        // Only two placeholders are used, so the trimmed value in the third
                        // argument does not appear in the trace.
                        XmlToOnBaseMapper.Trace(_session, WorkflowTraceLevel.Verbose, "Mapped WorkView '{0}' to data: '{1}'",
                            new object[] { mappedItem.FullSourceName, leafData.ToString(), newDestinationValues[0].Trim() });
                        // Returns true when the value is set in the cache only; nothing reaches
                        // the store until PostProcessMapping.
                        bModified = true;
                    }
                }
            }
            return bModified;
        }

        /// <summary>
        /// Posts any pending changes in the data cache to the WV database
        /// </summary>
        internal override void PostProcessMapping()
        {
            // Starting at the root writes parents before children, so a new child can be given its
            // parent's ID.
            internalPostProcessMapping(_cacheRoot, null);
        }

        /// <summary>
        /// acks any changes from the work view cache to the work view instance
        /// </summary>
        /// <param name="cachedWvObject"></param>
        /// <param name="parentCacheWvObject"></param>
        private void internalPostProcessMapping(CachedWVObject cachedWvObject, CachedWVObject parentCacheWvObject)
        {
            StoreObjectOptions wvFlags = StoreObjectOptions.DoNotLock;
            wvFlags |= StoreObjectOptions.NormalEvaluate | StoreObjectOptions.SkipFullTextUpdate; // it does not appear we're allowing our calling code to control this and that's a bummer

            // Objects with no cached values are not written unless they are new and have children
            // that need their ID; children are still visited below.
            if (cachedWvObject._attributeValues.Count > 0 || (cachedWvObject._wvObject == null && cachedWvObject._childInstances.Count > 0))
            {
                if (cachedWvObject._wvObject == null)
                {
                    // A new child gets its relation attribute set to the parent's ID. The parent
                    // was processed first, so its object, and that ID, already exist.
                    if (parentCacheWvObject != null)
                    {
                        // Pass the child the parent info
                        IAttributeValue av = AttributeValue.CreateAttributeValue(_session, cachedWvObject._relationAttribute, parentCacheWvObject._wvObject.ID);
                        AttributeValueList listWithAdditionalValue = new AttributeValueList();
                        listWithAdditionalValue.AddRange(cachedWvObject._attributeValues);
                        listWithAdditionalValue.Add(av);
                        cachedWvObject._attributeValues = listWithAdditionalValue;
                    }
                    // Object does not already exist so create it. Using create with flags? We don't actually care about updating
                    // the return result because we're doing the query above to create the object and it'll create it populated
                    // with the attribute values already set
                    var createObjectResult = ServiceProvider.GetRequiredService<IObjectService>().CreateObject(_session, cachedWvObject._class, cachedWvObject._attributeValues, wvFlags, 0, 0);
                    // The newly created object is kept so that its children can link to its ID and
                    // the update below has an object to work on.
                    cachedWvObject._wvObject = createObjectResult.GetObject(_session);

                    // Inform WorkView that this object was created via a workflow task
                    cachedWvObject._wvObject.OriginatesFromWorkflow = true;
                }

                // Runs for both existing and new objects; for a new one it applies the same values
                // a second time.
                IUpdateObjectResult result = ServiceProvider.GetRequiredService<IObjectService>().UpdateObject(_session, cachedWvObject._class, cachedWvObject._wvObject,
                    cachedWvObject._attributeValues, wvFlags);

                // A failed update throws and stops the walk, so any sibling or child objects after
                // this one are not posted.
                if (result.Code != UpdateObjectReturnCode.Success)
                    throw new ApplicationException(result.ErrorMessage);

                XmlToOnBaseMapper.Trace(_session, WorkflowTraceLevel.Verbose, "Updated WorkView object '{0}[{1}]'",
                    new object[] { cachedWvObject._wvObject.Class.Name, cachedWvObject._wvObject.ID });
            }

            // Do children after parent since we might have needed to create the child through the parent.
            foreach (var childObjectList in cachedWvObject._childInstances.Values)
            {
                foreach (var anotherWvCachedObject in childObjectList)
                {
                    internalPostProcessMapping(anotherWvCachedObject, cachedWvObject);
                }
            }
        }

        /// <summary>
        /// Holds the chain of WorkView attributes that leads from the root object to a mapped destination attribute
        /// </summary>
        private class WorkViewMapData : MappedItem.OBTypeData
        {
            internal bool _isWritable = false;
            internal List<IAttribute> _attributeChain = new List<IAttribute>();
            internal WorkViewMapData(List<IAttribute> attributeChain)
            {
                _attributeChain = attributeChain;
                // This is evaluated in the constructor, so an empty chain throws here because
                // Last() has no element.
                _isWritable = (LeafAttribute.IsTransient || LeafAttribute.IsAggregateTarget) == false;
            }
            internal IAttribute LeafAttribute
            {
                get
                {
                    return _attributeChain.Last();
                }
            }

            public override string ToString()
            {
                System.Text.StringBuilder sb = new System.Text.StringBuilder(32);
                Dump(sb);
                return sb.ToString();
            }

            internal override void Dump(System.Text.StringBuilder sb)
            {
                foreach (IAttribute attr in _attributeChain)
                {
                    // Relationship hops are written as class.relatedClass[attr] with a trailing
                    // dot, and plain attributes as their bare ID, for example "5.7[12].34".
                    if (attr.RelatedClass != null)
                        sb.AppendFormat("{0}.{1}[{2}].", attr.ClassID, attr.RelatedClassID, attr.ID);
                    else
                        sb.AppendFormat("{0}", attr.ID);
                }
            }
        }

        /// <summary>
        /// Represents a single work view object in the work items tree. Tracks associated objects and attributes.
        /// </summary>
        private class CachedWVObject
        {
            internal IClass _class; 
            /// <summary>
            /// Set only on objects reached through a relationship; when a new object is created it
            /// receives the parent's ID through this attribute.
            /// </summary>
            internal IAttribute _relationAttribute = null; // our way of knowing which related objects belong to us.
            internal IObject _wvObject = null; // SDK object instance
            internal IAttributeValueList _attributeValues = new AttributeValueList(); // SDK attribute values list
            /// <summary>
            /// The key is the relation attribute's ClassID, so at most one child list is kept per
            /// related class, whichever attribute was used to reach it.
            /// </summary>
            internal Dictionary<long, CachedWVObjectList> _childInstances = new Dictionary<long, CachedWVObjectList>(); // wv object instances of related objects

            internal CachedWVObject(IClass wvClass, IAttribute relationAttribute = null)
            {
                _class = wvClass;
                _relationAttribute = relationAttribute;
            }

            /// <summary>
            /// Returns a list of child objects associated with this object through a specified relationship attribute. 
            /// We can't support multiple references to a single object through multiple attributes to the same object instance
            /// e.g.(Parent relates to N Child objects through one relation, M other objects through a different relationship)
            /// </summary>
            /// <param name="relatedAttrributeID">The ID of the related attribute.</param>
            /// <returns></returns>
            internal CachedWVObjectList ChildObjectsThroughRelatedAttribute(long relatedAttrributeID)
            {
                CachedWVObjectList collectionOfChildObjects = null;
                _childInstances.TryGetValue(relatedAttrributeID, out collectionOfChildObjects);
                return collectionOfChildObjects;
            }

            /// <summary>
            /// Adds a child object to this object by related class. Currently supporting multiple child objects with the same relationship.
            /// 1) Create a child object to allow mapping, 2) could not find the object in our model (for example, query finds NO OBJECTS or a child
            /// object for the attribute that is really, really needed though it doesn't exist.). Adding a child for an attribute that already has children
            /// will add to the end of the child list
            /// </summary>
            /// <param name="classID"></param>
            /// <param name="newChild"></param>
            internal void AddChild(long classID, CachedWVObject newChild)
            {
                CachedWVObjectList childObjects = null;
                // Adding under an existing key appends to that list, so a placeholder joins any
                // children already loaded.
                if (!_childInstances.TryGetValue(classID, out childObjects))
                {
                    childObjects = new CachedWVObjectList();
                    _childInstances.Add(classID, childObjects);
                }
                childObjects.Add(newChild);
            }

            internal IAttributeValue GetChangedAttributeValue(long attributeID)
            {
                // First() throws when no cached value has this attribute ID.
                return _attributeValues.First(attrValue => attrValue.Attribute.ID == attributeID);
            }
        }

        /// <summary>
        /// Defines a list of one or more child objects all dependent on a single parent
        /// </summary>
        private class CachedWVObjectList : List<CachedWVObject>
        {
            internal CachedWVObject FindNew()
            {
                // An object that is still null has not been saved yet, which marks a child created
                // during this run.
                return this.FirstOrDefault<CachedWVObject>(obj => obj._wvObject == null);
            }
        }
    }
}
