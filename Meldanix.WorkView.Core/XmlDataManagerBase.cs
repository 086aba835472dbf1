/*
 * Turns the result of an external method call, described by mapping XML, into WorkView data: rows
 * for a filter, attribute values for one object, or a filter count. Each public entry point gets
 * method XML from the subclass, writes constraint or object-key values into its input mappings,
 * and has the subclass run the call. It then finds the type node flagged as the WorkView root,
 * letting the subclass set a default when none is flagged. Reflection walks the result tree down
 * the path to that root and yields one item per root value, each carrying simple sibling values
 * met on the way. The items are flattened into attribute-ID-to-value objects, merged with values
 * from the returned parameters, and filtered in memory when constraints could not be sent as
 * inputs.
 */
using Meldanix.Common.Core;
using Meldanix.Common.Core.WorkView;
using FenteLor;
using Meldanix.WorkView.Fake;
using Meldanix.WorkView.Services;
using Meldanix.WorkView.XmlDataMapping;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Xml;

namespace Meldanix.WorkView.Core
{
    /// <summary>
    /// This component processes Custom XML Data Sources.
    /// </summary>
    internal abstract class XmlDataManagerBase : IXmlDataManager
    {
        #region private variables

        /// <summary>
        /// Assigned in the constructor and read throughout. _class supplies the attribute list,
        /// composite-key and unique-index settings, and the in-memory filtering switch that steer
        /// processing.
        /// </summary>
        protected ISession _session;
        protected IClass _class;
        /// <summary>
        /// Supplies the factory for every post-processed object created here, and is handed to each
        /// FilterConstraint built from leftover key values.
        /// </summary>
        private readonly IDataObjectHelper _dataObjectHelper;
        /// <summary>
        /// Read only when _class.HasCompositeKey is true, to split an object ID into per-attribute
        /// key values.
        /// </summary>
        private readonly ICompositeKeyService _compositeKeyService;

        #endregion

        #region abstract methods / properties

        /// <summary>
        /// Gets the LoggingHelper.
        /// </summary>
        protected abstract ISessionDiagnosticsHelper LoggingHelper { get; }

        /// <summary>
        /// Gets the Xml used to determine how to get data for a new object.
        /// </summary>
        /// <returns></returns>
        protected abstract XmlDocument GetObjectMethodXml();

        /// <summary>
        /// Gets the Xml used to determine how to get data for a filter.
        /// </summary>
        /// <param name="filter"></param>
        /// <returns></returns>
        protected abstract XmlDocument GetFilterMethodXml(IFilter filter);

        /// <summary>
        /// Calls the additional class to get the results for an object.
        /// </summary>
        /// <param name="objectMethodXml"></param>
        /// <returns></returns>
        protected abstract ExecutionResults GetObjectExecutionResults(XmlDocument objectMethodXml);

        /// <summary>
        /// Calls the additional class to get the results for a filter.
        /// </summary>
        /// <param name="filter"></param>
        /// <param name="filterMethodXml"></param>
        /// <returns></returns>
        protected abstract ExecutionResults GetFilterExecutionResults(IFilter filter, XmlDocument filterMethodXml);

        /// <summary>
        /// Gets the XmlFormatProvider for this object if it exists.
        /// </summary>
        /// <returns></returns>
        protected abstract IXmlFormatProvider GetXmlFormatProvider();

        /// <summary>
        /// Allows the default WorkView root to be set.
        /// </summary>
        /// <param name="typeToProcess"></param>
        protected abstract void SetDefaultWVRoot(WSTypeInfo typeToProcess);

        #endregion

        #region constructor

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="session">Session object that is communicating to a WorkView Application Server.</param>
        /// <param name="cls">WorkView class object from the WorkView Database.</param>
        /// <param name="dataObjectHelper">Helper used to create data objects.</param>
        /// <param name="compositeKeyService">Service used to resolve composite key components.</param>
        protected XmlDataManagerBase(ISession session, IClass cls, IDataObjectHelper dataObjectHelper, 
            ICompositeKeyService compositeKeyService)
        {
            _session = session;
            _class = cls;
            _dataObjectHelper = dataObjectHelper;
            _compositeKeyService = compositeKeyService;
        }

        #endregion

        #region public methods

        /// <summary>
        /// Gets the list of data according to the Xml filter that is passed in.
        /// </summary>
        /// <param name="filter"></param>
        /// <param name="constraints"></param>
        /// <param name="maxResults"></param>
        /// <returns><see cref="IList{Dictionary{String, Object}}"/></returns>
        public IList<Dictionary<string, object>> GetFilterData(IFilter filter, ICoreObjectList<IFilterConstraint> constraints, long maxResults = -1)
        {
            // The same XmlDocument instance goes to AddConstraintsToParameters and then to
            // GetFilterExecutionResults, so constraint values are substituted into its input
            // mappings before the call runs.
            XmlDocument filterMethodXml = GetFilterMethodXml(filter);

            // Gets back only the constraints whose attribute matched no input mapping. They become
            // the in-memory filter applied after the call returns.
            ICoreObjectList<IFilterConstraint> filterConstraints = AddConstraintsToParameters(filterMethodXml, constraints);

            ExecutionResults results = GetFilterExecutionResults(filter, filterMethodXml);
            // A null result from the subclass gives an empty list, not null, so callers can
            // enumerate the result without a check.
            if (results == null)
            {
                return new List<Dictionary<string, object>>();
            }

            // Depth-first search for the first type node flagged IsWVRoot, starting at the
            // method's return type.
            WSTypeInfo rootNode = GetWVRoot(results.MethodResults.TypeInfo);

            // With no flagged node, the top-level return type itself is used as the root, and the
            // subclass may mark it through SetDefaultWVRoot.
            if (rootNode == null)
            {
                rootNode = results.MethodResults.TypeInfo;
                SetDefaultWVRoot(rootNode);
            }

            // Only a warning is logged. A non-array root still goes through the walk below and
            // gives at most one row.
            if (rootNode != null && !rootNode.IsArray)
            {
                LoggingHelper?.WriteToLog(1, () =>
                                             "The root node is not a collection.  Due to this, the result " +
                                             "will only be a single item.  The root should be set to a collection in order " +
                                             "to return more than one result.  Each result in the root node will be translated " +
                                             "into a WorkView object.");
            }

            XmlDataProcessingSettings processingSettings = new XmlDataProcessingSettings();

            // Simple values lying beside the path to the root, for example a status field next to
            // the item array, are copied onto every item.
            processingSettings.IncludeSimpleDataOutsidePath = true;

            // viewattributes are considered the filter, so don't include other data as it can mess up the desired
            // behavior
            processingSettings.IncludeComplexDataOutsidePath = false;
            // Falls back to a DummyXmlFormatProvider when the subclass has none, so the settings
            // always carry a provider.
            processingSettings.XmlFormatProvider = GetResolvedFormatProvider();
            processingSettings.LoggingHelper = LoggingHelper;
            // GetObjectsInformation stops once its added-item count equals this value. With the
            // default of -1 that count, which starts at 1, can never match, so no limit applies.
            // With 10 it stops after the tenth item that passes the filters.
            processingSettings.DesiredMaxResults = maxResults;
            processingSettings.InMemoryFilterConstraints = filterConstraints;
            // When false, class attributes missing from the parameter values are not filled in
            // with nulls for filter rows.
            processingSettings.DefaultAttributesToNull = false;

            List<IPostProcessedXmlObject> foundObjects = GetObjectsInformation(results, processingSettings);

            // True when any view attribute has the DataAddress string "1". The flag is passed to
            // GetColumnsList along with the session, class and flattened objects.
            bool containsObjectID = filter.ViewAttributes.Any(o => o.DataAddress == "1");

            IList<Dictionary<string, object>> dataLines = 
                PostProcessedXmlObject.GetColumnsList(_session, _class, foundObjects, containsObjectID);
            return dataLines;

        }
        
        /// <summary>
        /// Gets the object data.
        /// </summary>
        /// <param name="objectId">The object identifier.</param>
        /// <param name="defaultAttributesToNull">Whether attributes without a value are set to null.</param>
        public IAttributeValueList GetObjectData(long objectId, bool defaultAttributesToNull)
        {
            IAttributeValueList attributeValues = new AttributeValueList();

            XmlDocument objectMethodXml = GetObjectMethodXml();

            // Puts the object's key values into the method XML inputs. Key parts that no input
            // consumes come back as an attribute-ID-to-value map.
            Dictionary<long, string> attributesAfterCompositeKeyProcessing =
                AddObjectKeysToParameters(objectMethodXml, objectId);

            // Each leftover key part becomes an Equal constraint. Filtering in memory with these
            // constraints narrows the returned items to the requested object when the external
            // method could not take the key as input.
            ICoreObjectList<IFilterConstraint> filterConstraints =
                GenerateFilterConstraints(attributesAfterCompositeKeyProcessing);

            ExecutionResults results = GetObjectExecutionResults(objectMethodXml);
            if (results == null)
            {
                // A null result from the subclass gives null here, while an empty result further
                // down gives a list of default values. Callers must handle both cases.
                return null;
            }

            // Only lets the subclass set a default root. The root is searched for again inside the
            // build-up steps.
            if (GetWVRoot(results.MethodResults.TypeInfo) == null)
            {
                SetDefaultWVRoot(results.MethodResults.TypeInfo);
            }

            XmlDataProcessingSettings processingSettings = new XmlDataProcessingSettings();

            processingSettings.IncludeSimpleDataOutsidePath = true;
            processingSettings.IncludeComplexDataOutsidePath = false;
            processingSettings.XmlFormatProvider = GetResolvedFormatProvider();
            processingSettings.LoggingHelper = LoggingHelper;
            processingSettings.InMemoryFilterConstraints = filterConstraints;
            // The same flag drives the nulling of missing attributes in GetObjectsInformation and
            // the conversion in GetAttributeValues.
            processingSettings.DefaultAttributesToNull = defaultAttributesToNull;

            List<IPostProcessedXmlObject> foundObjects = GetObjectsInformation(results, processingSettings);

            // One match gives its values. Several matches log a message and use the first, which
            // is the order the walk produced. No match gives an empty value for every class
            // attribute.
            if (foundObjects.Count == 1)
            {
                attributeValues = foundObjects[0].GetAttributeValues(_session, defaultAttributesToNull);
            }
            else if (foundObjects.Count > 1)
            {
                LoggingHelper?.WriteToLog(1, () => "More than one object returned.  Showing first result.");
                attributeValues = foundObjects[0].GetAttributeValues(_session, defaultAttributesToNull);
            }
            else
            {
                // Takes the path where the call succeeded but the walk or the in-memory filter
                // left no items.
                LoggingHelper?.WriteToLog(1, () => "No object returned.  Showing empty object.");

                // build an empty attribute value list with default values
                attributeValues = GetEmptyAttributeList();
            }

            return attributeValues;
        }

        /// <summary>
        /// Gets the filter object count.
        /// </summary>
        /// <param name="filter">The filter.</param>
        /// <param name="constraints">The constraints.</param>
        /// <returns></returns>
        public long GetFilterObjectCount(IFilter filter, ICoreObjectList<IFilterConstraint> constraints)
        {
            // Stays 0 when the subclass returns no result.
            long objectCount = 0;

            XmlDocument filterMethodXml = GetFilterMethodXml(filter);

            ICoreObjectList<IFilterConstraint> filterConstraints = AddConstraintsToParameters(filterMethodXml, constraints);

            ExecutionResults results = GetFilterExecutionResults(filter, filterMethodXml);
            if (results == null)
            {
                return 0;
            }

            if (GetWVRoot(results.MethodResults.TypeInfo) == null)
            {
                SetDefaultWVRoot(results.MethodResults.TypeInfo);
            }

            // Leftover constraints force full flattening and in-memory filtering so the count
            // matches what GetFilterData would return. Without them only the raw root items are
            // counted, which skips flattening and parameter handling.
            if (filterConstraints.Count > 0)
            {
                XmlDataProcessingSettings processingSettings = new XmlDataProcessingSettings();

                processingSettings.IncludeSimpleDataOutsidePath = true;
                processingSettings.IncludeComplexDataOutsidePath = false;
                processingSettings.XmlFormatProvider = GetResolvedFormatProvider();
                processingSettings.LoggingHelper = LoggingHelper;
                processingSettings.InMemoryFilterConstraints = filterConstraints;

                objectCount = GetObjectsInformation(results, processingSettings).Count;
            }
            else
            {
                // Counts the items found at the root with no result limit and no gathering of
                // sibling values.
                objectCount = this.GetObjectCount(results.MethodResults);
            }

            return objectCount;
        }
        #endregion

        /// <summary>
        /// Returns the subclass's provider when it has one, or a new DummyXmlFormatProvider
        /// otherwise, so no processing step receives a null provider.
        /// </summary>
        private IXmlFormatProvider GetResolvedFormatProvider()
        {
            IXmlFormatProvider formatProvider = GetXmlFormatProvider();

            if (formatProvider == null)
            {
                formatProvider = new DummyXmlFormatProvider();
            }

            return formatProvider;
        }

        /// <summary>
        /// Builds one AttributeValue per class attribute, in _class.Attributes order, each created
        /// from an empty string, 0 and null. It represents "no object found".
        /// </summary>
        private AttributeValueList GetEmptyAttributeList()
        {
            AttributeValueList attributeValues = new AttributeValueList();

            foreach (IAttribute attribute in _class.Attributes)
            {
                attributeValues.Add(AttributeValue.CreateAttributeValue(_session, attribute, "", 0, null));
            }

            return attributeValues;
        }

        /// <summary>
        /// Gets the number of WorkView objects from a result based on passed in WSTypeInfo node
        /// </summary>
        /// <param name="methodResult"></param>
        /// <returns></returns>
        private long GetObjectCount(TypeInfoAndValue methodResult)
        {
            // Settings for counting only: no limit, and neither simple nor complex sibling data is
            // gathered, because only the number of items matters.
            XmlDataProcessingSettings processingSettings = new XmlDataProcessingSettings();

            processingSettings.DesiredMaxResults = -1;
            processingSettings.IncludeComplexDataOutsidePath = false;
            processingSettings.IncludeSimpleDataOutsidePath = false;
            processingSettings.LoggingHelper = LoggingHelper;

            return BuildUpToWorkViewObjects(methodResult, processingSettings).Count;
        }

        /// <summary>
        /// Adds the constraints to parameters.
        /// </summary>
        /// <param name="xmlMethodDoc">The XML method document.</param>
        /// <param name="constraints">The external constraints.</param>
        /// <returns>The value mappings for all input and ref mappings.</returns>
        private ICoreObjectList<IFilterConstraint> AddConstraintsToParameters(XmlDocument xmlMethodDoc, ICoreObjectList<IFilterConstraint> constraints)
        {
            // Attribute IDs that the method XML takes as inputs. A constraint on one of these is
            // sent to the external call instead of being applied in memory.
            List<long> inputAttributes = XmlMappingUtility.GetInputAttributeIDs(xmlMethodDoc);

            CoreObjectList<IFilterConstraint> unusedConstraints = new CoreObjectList<IFilterConstraint>();

            Dictionary<long, List<string>> inputValuesToSubstitute = new Dictionary<long, List<string>>();

            // Without constraints the loop is skipped, nothing is returned as unused, and the
            // input mappings are still processed with an empty map.
            if (constraints.HasItems())
            {
                foreach (FilterConstraint constraint in constraints)
                {
                    bool foundAttribute = false;
                    foreach (long inputAttributeID in inputAttributes)
                    {
                        // Matching uses the constraint's LastAttribute ID. Several constraints on
                        // the same input collect into one list, so two constraints on attribute 7
                        // with values "A" and "B" give {7: ["A", "B"]}.
                        if (constraint.LastAttribute.ID == inputAttributeID)
                        {
                            List<string> attributeValues;
                            if (inputValuesToSubstitute.TryGetValue(inputAttributeID, out attributeValues))
                            {
                                attributeValues.Add(constraint.AttributeValue);
                            }
                            else
                            {
                                attributeValues = new List<string>();
                                attributeValues.Add(constraint.AttributeValue);

                                inputValuesToSubstitute.Add(inputAttributeID, attributeValues);
                            }

                            foundAttribute = true;
                        }
                    }

                    if (!foundAttribute)
                    {
                        // A search constraint that is not sent to the call gets a trailing
                        // wildcard before in-memory filtering, so "Smith" becomes "Smith*". Values
                        // that already hold '*' are left as they are. The caller's constraint
                        // object is changed in place.
                        if (constraint.IsFilterDataSetSearchConstraint && !constraint.AttributeValue.Contains('*'))
                        {
                            constraint.AttributeValue = $"{constraint.AttributeValue}*";
                        }
                        unusedConstraints.Add(constraint);
                    }
                }
            }

            // Hands the collected input values to XmlMappingUtility together with the method XML.
            // The same call is made for object keys in AddObjectKeysToParameters.
            XmlMappingUtility.ProcessInputAndRefMappings(xmlMethodDoc, inputValuesToSubstitute);

            return unusedConstraints;
        }

        /// <summary>
        /// Builds one Equal constraint per map entry, with the attribute ID as text in DataAddress
        /// and no connector or grouping. For example {12: "ABC"} gives DataAddress "12" with value
        /// "ABC". An empty map gives an empty list.
        /// </summary>
        private ICoreObjectList<IFilterConstraint> GenerateFilterConstraints(Dictionary<long, string> attributeIDToValues)
        {
            CoreObjectList<IFilterConstraint> filterConstraints = new CoreObjectList<IFilterConstraint>();

            foreach (KeyValuePair<long, string> attributeIDToValue in attributeIDToValues)
            {
                FilterConstraint constraint = new FilterConstraint(_session.DataSourceName, new rmfilterconstraint(), _dataObjectHelper);
                constraint.DataAddress = attributeIDToValue.Key.ToString();
                constraint.Operator = wvOperator.Equal;
                constraint.AttributeValue = attributeIDToValue.Value;
                constraint.ConnectorFlags = wvConnector.None;
                constraint.GroupingFlags = wvGrouping.NoParens;

                filterConstraints.Add(constraint);
            }

            return filterConstraints;
        }

        /// <summary>
        /// Pre-order depth-first search that returns the first node flagged IsWVRoot and stops at
        /// the first subtree that yields one. Each recursive call that finds nothing logs "No root
        /// set." at level 3, so a root-less parent with two leaf members logs three times.
        /// </summary>
        private WSTypeInfo GetWVRoot(WSTypeInfo typeToProcess)
        {
            if (typeToProcess.IsWVRoot)
            {
                return typeToProcess;
            }

            WSTypeInfo wvRoot = null;

            foreach (WSTypeInfo subTypeInfo in typeToProcess.MemberList)
            {
                wvRoot = GetWVRoot(subTypeInfo);

                if (wvRoot != null)
                {
                    break;
                }
            }

            if (wvRoot == null)
            {
                LoggingHelper?.WriteToLog(3, () => "No root set.");
            }

            return wvRoot;
        }

        /// <summary>
        /// Gets all objects in the resultsToProcess.
        /// </summary>
        /// <param name="resultsToProcess"></param>
        /// <returns>A List of PostProcessedXmlObjects</returns>
        private List<IPostProcessedXmlObject> GetObjectsInformation(ExecutionResults resultsToProcess, XmlDataProcessingSettings settings)
        {
            // Flattens the returned parameters once, then merges those values into every item
            // found at the root. In-memory filtering and the result limit are applied last, after
            // flattening.
            List<IPostProcessedXmlObject> objectsToReturn = new List<IPostProcessedXmlObject>();

            IPostProcessedXmlObject parameterValues = GetParameterValues(resultsToProcess.ParameterInfo, settings);

            List<PreProcessedXmlObject> foundItems = BuildUpToWorkViewObjects(resultsToProcess.MethodResults, settings);

            bool shouldPerformInMemoryFiltering = false;

            // When constraints are left but the class disallows in-memory filtering, a warning is
            // logged and every item is kept.
            if (settings.RequiresInMemoryFiltering)
            {
                if (_class.AllowInMemoryFiltering)
                {
                    LoggingHelper?.WriteToLog(2, () => "Performing in memory filtering.");

                    shouldPerformInMemoryFiltering = true;
                }
                else
                {
                    LoggingHelper?.WriteToLog(1,
                                              () =>
                                              $"Unused constraints were found, but in memory filtering is not enabled.  The results may not match what is expected.");
                }

            }

            // Missing class attributes get null entries in the shared parameter values, so each
            // item receives them when the parameter values are merged in.
            if (settings.DefaultAttributesToNull)
            {
                foreach (IAttribute classAttribute in _class.Attributes)
                {
                    if (!parameterValues.AttributeIDToValue.ContainsKey(classAttribute.ID))
                    {
                        parameterValues.SetTemporaryAttributeValue(classAttribute.ID, null, false);
                    }
                }
            }

            // Counts only items that passed the filter, so the limit applies to returned objects.
            // With DesiredMaxResults 5 and 8 passing items, 5 are returned.
            long resultsAdded = 0;

            foreach (PreProcessedXmlObject item in foundItems)
            {
                bool addObject = true;

                IPostProcessedXmlObject processedItem = ProcessTopLevelObject(item, settings);

                // Parameter values are merged with false as the second argument, while flattening
                // steps elsewhere pass true.
                processedItem.SetTemporaryAttributeValue(parameterValues, false);

                // add additional constraint validation
                if (shouldPerformInMemoryFiltering && !processedItem.PassesConstraints(_session, _class, settings.InMemoryFilterConstraints))
                {
                    addObject = false;
                }

                if (addObject)
                {
                    objectsToReturn.Add(processedItem);
                    resultsAdded++;

                    if (resultsAdded == settings.DesiredMaxResults)
                    {
                        break;
                    }
                }
            }

            return objectsToReturn;
        }

        /// <summary>
        /// Processes the parameters and creates an <see cref="IPostProcessedXmlObject"/> from them.
        /// </summary>
        /// <param name="parameters">The parameters to process.</param>
        /// <param name="settings">Processing settings, including the logging helper for the created <c>IPostProcessedXmlObject</c>.</param>
        /// <returns></returns>
        private IPostProcessedXmlObject GetParameterValues(IEnumerable<TypeInfoAndValue> parameters,
                                                                   XmlDataProcessingSettings settings)
        {
            // For an array parameter only its first element is flattened, and an empty array
            // contributes nothing. Parameters that are null or have no TypeInfo are skipped. Each
            // parameter's flattened values are merged into one object.
            IPostProcessedXmlObject parameterValues =
                _dataObjectHelper.HelperObjectFactory.CreatePostProcessedXmlObject(settings.XmlFormatProvider,
                                                                                   settings.LoggingHelper);
            foreach (TypeInfoAndValue parameter in parameters)
            {
                PreProcessedXmlObject processedDataSet = null;

                if (parameter != null && parameter.TypeInfo != null)
                {
                    if (parameter.TypeInfo.IsArray)
                    {
                        System.Array parameterValue = (System.Array)parameter.Value;

                        if (parameterValue.Length > 0)
                        {
                            processedDataSet = new PreProcessedXmlObject(
                                new TypeInfoAndValue(parameter.TypeInfo, parameterValue.GetValue(0)));
                        }
                    }
                    else
                    {
                        processedDataSet = new PreProcessedXmlObject(parameter);
                    }
                }

                if (processedDataSet != null)
                {
                    IPostProcessedXmlObject items = ProcessTopLevelObject(processedDataSet, settings);

                    parameterValues.SetTemporaryAttributeValue(items, true);
                }
            }

            return parameterValues;
        }

        /// <summary>
        /// Produces the attribute values for one item. It first copies the values gathered along
        /// the path, then flattens every member of a complex root type, or maps a simple root value
        /// to the attribute ID in its Mapping/Attribute node.
        /// </summary>
        private IPostProcessedXmlObject ProcessTopLevelObject(PreProcessedXmlObject preProcessedObject, XmlDataProcessingSettings settings)
        {
            IPostProcessedXmlObject postProcessedObject =
                _dataObjectHelper.HelperObjectFactory.CreatePostProcessedXmlObject(settings.XmlFormatProvider,
                                                                                   settings.LoggingHelper);
            object value = preProcessedObject.TypeInfoAndValue.Value;
            WSTypeInfo rootType = preProcessedObject.TypeInfoAndValue.TypeInfo;

            // A null value returns an empty object before the path values are copied, so an item
            // with a null root value loses those values as well.
            if (value == null)
            {
                return postProcessedObject;
            }

            postProcessedObject.SetTemporaryAttributeValue(preProcessedObject.BuiltUpAttributeValues, true);

            if (rootType.IsComplexType)
            {
                foreach (WSTypeInfo child in rootType.MemberList)
                {
                    postProcessedObject.SetTemporaryAttributeValue(ProcessChildOfComplexObject_Flattening(value, child, settings), true);
                }
            }
            else
            {
                XmlNode attributeNode = rootType.XmlNode.SelectSingleNode("Mapping/Attribute");
                if (attributeNode != null)
                {
                    // The mapping text must be a whole number, or long.Parse throws a
                    // FormatException. With no Mapping/Attribute node the value is not mapped.
                    long attribute = long.Parse(attributeNode.InnerText);

                    postProcessedObject.SetTemporaryAttributeValue(attribute, value, true);
                }
            }
            return postProcessedObject;
        }


        /// <summary>
        /// Using the roots and paths determined, it builds up to the single items that match the root.
        /// In the case of an array, each item in the array is processed.
        /// </summary>
        /// <param name="infoAndValue">The object being processed recursively.</param>
        /// <returns></returns>
        private List<PreProcessedXmlObject> BuildUpToWorkViewObjects(TypeInfoAndValue infoAndValue, XmlDataProcessingSettings settings)
        {
            // Entry of the walk from a result down to the root items. When the current type is the
            // root, an array gives one item per element, capped at MaxResultsResolved when
            // HasMaxResultsSet, and a null array counts as empty. A non-array root gives a single
            // item. A complex non-root type is walked by the top-level processor, and any other
            // type throws.
            WSTypeInfo currentType = infoAndValue.TypeInfo;

            List<PreProcessedXmlObject> preProcessedObjects = new List<PreProcessedXmlObject>();

            if (currentType.IsWVRoot)
            {
                if (currentType.IsArray)
                {
                    System.Array rootTypeValue = (System.Array) infoAndValue.Value ?? new object[0];
                    long itemsToProcess;
                    if (settings.HasMaxResultsSet && rootTypeValue.Length > settings.MaxResultsResolved)
                    {
                        itemsToProcess = settings.MaxResultsResolved;
                    }
                    else
                    {
                        itemsToProcess = rootTypeValue.Length;
                    }

                    // Null array elements still become items here. ProcessTopLevelObject later
                    // turns them into empty objects.
                    for (int i = 0; i < itemsToProcess; i++)
                    {
                        PreProcessedXmlObject preProcessedObject =
                            new PreProcessedXmlObject(new TypeInfoAndValue(currentType, rootTypeValue.GetValue(i)));

                        preProcessedObjects.Add(preProcessedObject);
                    }
                }
                else
                {
                    PreProcessedXmlObject preProcessedObject = new PreProcessedXmlObject(infoAndValue);

                    preProcessedObjects.Add(preProcessedObject);
                }
            }
            else if (currentType.IsComplexType)
            {
                preProcessedObjects.AddRange(
                    BuildUpToWorkViewObjects_TopLevelProcessor(infoAndValue, settings));
            }
            else
            {
                throw new Exception("Current item is not the WorkView object root and is not a complex type.");
            }

            return preProcessedObjects;
        }


        /// <summary>
        /// Builds the chain of types from the outermost ancestor down to the root by following
        /// ParentType, and walks the value along it. For Response → Items → Item (root) the path is
        /// [Response, Items, Item], and the walk starts at path.First.
        /// </summary>
        private List<PreProcessedXmlObject> BuildUpToWorkViewObjects_TopLevelProcessor(TypeInfoAndValue infoAndValue, XmlDataProcessingSettings settings)
        {
            List<PreProcessedXmlObject> foundObjects = new List<PreProcessedXmlObject>();

            WSTypeInfo backupToWVRoot = GetWVRoot(infoAndValue.TypeInfo);

            LinkedList<WSTypeInfo> path = new LinkedList<WSTypeInfo>();

            long resultsCount = 0;

            WSTypeInfo currentPath = backupToWVRoot;

            while (currentPath != null)
            {
                path.AddFirst(currentPath);
                currentPath = currentPath.ParentType;
            }

            // Each non-null element of a top-level array is walked on its own. A running count
            // stops the loop once the limit is reached, although the element that crosses the
            // limit keeps all of its items.
            if (infoAndValue.TypeInfo.IsArray)
            {
                System.Array rootTypeValue = (System.Array)infoAndValue.Value ?? new object[0];
                for (int i = 0; i < rootTypeValue.Length; i++)
                {
                    object itemToProcess = rootTypeValue.GetValue(i);
                    if (itemToProcess != null)
                    {
                        List<PreProcessedXmlObject> builtUpParameters =
                            BuildUpToWorkViewObjects_ListProcessing(itemToProcess, path.First, settings, resultsCount);
                        resultsCount += builtUpParameters.Count;
                        foundObjects.AddRange(builtUpParameters);

                        if (settings.HasMaxResultsSet && resultsCount >= settings.MaxResultsResolved)
                        {
                            break;
                        }
                    }
                }
            }
            else if (infoAndValue.Value != null)
            {
                foundObjects = BuildUpToWorkViewObjects_ListProcessing(infoAndValue.Value, path.First, settings, 0);
            }

            return foundObjects;
        }

        /// <summary>
        /// Steps one level down the path per call. At the root it wraps the value as one item.
        /// Above the root it reads the next path member by reflection, recurses into it, and then
        /// copies sibling values from this level onto every item returned.
        /// </summary>
        private List<PreProcessedXmlObject> BuildUpToWorkViewObjects_ListProcessing(object objectToProcess, LinkedListNode<WSTypeInfo> pathToWVRoot, XmlDataProcessingSettings settings, long currentResultCount)
        {
            List<PreProcessedXmlObject> processedItems = new List<PreProcessedXmlObject>();

            WSTypeInfo currentType = pathToWVRoot.Value;

            if (currentType.IsWVRoot)
            {
                TypeInfoAndValue objectValue = new TypeInfoAndValue(currentType, objectToProcess);
                processedItems.Add(new PreProcessedXmlObject(objectValue));
            }
            else
            {
                LinkedListNode<WSTypeInfo> next = pathToWVRoot.Next;
                WSTypeInfo next_TypeInfo = next.Value;
                Dictionary<long, object> nonWVPathValues = new Dictionary<long, object>();

                // Reaching a type with no members before the root means the path cannot continue,
                // so processing stops with an exception.
                if (currentType.MemberList.Count == 0)
                {
                    throw new Exception("The member list is empty, however the root has not been found yet.");
                }

                // Siblings are members other than the next path member, matched by exact name.
                // Simple or complex ones are flattened according to the settings. For example, a
                // Status member mapped to attribute 3 beside Items gives every Item {3: status}.
                if (settings.IncludeSimpleDataOutsidePath || settings.IncludeComplexDataOutsidePath)
                {
                    foreach (WSTypeInfo member in currentType.MemberList)
                    {
                        if (((!member.IsComplexType && settings.IncludeSimpleDataOutsidePath) ||
                             (member.IsComplexType && settings.IncludeComplexDataOutsidePath)) &&
                            !string.Equals(member.Name, next_TypeInfo.Name, StringComparison.Ordinal))
                        {
                            Meldanix.CollectionUtils.AddRange(nonWVPathValues, ProcessChildOfComplexObject_Flattening(objectToProcess, member, settings).AttributeIDToValue);
                        }
                    }
                }

                // Reads a public instance field or property named after the next path type. The
                // member name in the type info must match the runtime object's member exactly.
                object memberObject = objectToProcess.GetType().InvokeMember(next_TypeInfo.Name,
                                                                             BindingFlags.GetField |
                                                                             BindingFlags.GetProperty |
                                                                             BindingFlags.Public | BindingFlags.Instance,
                                                                             null, objectToProcess, new object[]
                                                                                                        {
                                                                                                        });

                // A null member ends this branch with no items, and the sibling values gathered at
                // this level are dropped with it.
                if (memberObject == null)
                {
                    return processedItems;
                }

                // Every non-null array element recurses with the running count and stops once the
                // limit is reached. A non-array member recurses once.
                if (next_TypeInfo.IsArray)
                {
                    System.Array memberArray = (System.Array)memberObject;

                    for (int i = 0; i < memberArray.Length; i++)
                    {
                        object item = memberArray.GetValue(i);

                        if (item != null)
                        {
                            List<PreProcessedXmlObject> results = BuildUpToWorkViewObjects_ListProcessing(item, next, settings, currentResultCount);

                            currentResultCount += results.Count;

                            processedItems.AddRange(results);

                            if (settings.HasMaxResultsSet && currentResultCount >= settings.MaxResultsResolved)
                            {
                                break;
                            }
                        }
                    }
                }
                else
                {
                    List<PreProcessedXmlObject> results = BuildUpToWorkViewObjects_ListProcessing(memberObject, next, settings, currentResultCount);

                    currentResultCount += results.Count;

                    processedItems.AddRange(results);
                }

                // Each level's sibling values are added once the deeper levels have returned, so
                // values from levels nearer the root are added before values from outer levels.
                if (processedItems != null)
                {
                    foreach (PreProcessedXmlObject processedItem in processedItems)
                    {
                        Meldanix.CollectionUtils.AddRange(processedItem.BuiltUpAttributeValues, nonWVPathValues);
                    }
                }
            }

            return processedItems;
        }

        /// <summary>
        /// Flattens one member of a parent object into attribute values. A null member gives an
        /// empty object. A member marked ProcessAsXmlDocument goes through XPath mappings. A
        /// complex member recurses into each of its members, and a simple member maps to the
        /// attribute ID in its Mapping/Attribute node.
        /// </summary>
        private IPostProcessedXmlObject ProcessChildOfComplexObject_Flattening(object parentObject,
                                                                                                  WSTypeInfo childTypeInfo, XmlDataProcessingSettings settings)
        {
            IPostProcessedXmlObject postProcessedObject =
                _dataObjectHelper.HelperObjectFactory.CreatePostProcessedXmlObject(settings.XmlFormatProvider,
                                                                                   settings.LoggingHelper);

            object currentSubObject = parentObject.GetType().InvokeMember(childTypeInfo.Name,
                                                                          BindingFlags.GetField |
                                                                          BindingFlags.GetProperty |
                                                                          BindingFlags.Public | BindingFlags.Instance,
                                                                          null, parentObject, new object[]
                                                                                              {
                                                                                              });

            if (currentSubObject == null)
            {
                return _dataObjectHelper.HelperObjectFactory.CreatePostProcessedXmlObject(settings.XmlFormatProvider,
                                                                                          settings.LoggingHelper);
            }

            if (childTypeInfo.ProcessAsXmlDocument)
            {
                return ProcessXmlDocument_CreateDocument(currentSubObject, childTypeInfo, settings);
            }

            if (childTypeInfo.IsComplexType)
            {
                object baseObject = null;

                // For complex arrays only the first element is flattened. An empty array adds
                // nothing, and the rest of the elements are ignored.
                if (childTypeInfo.IsArray)
                {
                    Array baseObjectArray = (Array)currentSubObject;

                    if (EnumerableUtils.HasItems(baseObjectArray))
                    {
                        baseObject = baseObjectArray.GetValue(0);
                    }
                }
                else
                {
                    baseObject = currentSubObject;
                }

                if (baseObject != null)
                {
                    foreach (WSTypeInfo grandChild in childTypeInfo.MemberList)
                    {
                        postProcessedObject.SetTemporaryAttributeValue(ProcessChildOfComplexObject_Flattening(baseObject, grandChild, settings), true);
                    }
                }
            }
            else
            {
                XmlNode attributeNode = childTypeInfo.XmlNode.SelectSingleNode("Mapping/Attribute");

                if (attributeNode == null)
                {
                    return postProcessedObject;
                }

                long attribute = long.Parse(attributeNode.InnerText);
                // Simple arrays keep only their first element. For example, a string array {"555",
                // "777"} mapped to attribute 9 gives {9: "555"}.
                if (childTypeInfo.IsArray)
                {
                    Array objectArray = (Array)currentSubObject;

                    if (EnumerableUtils.HasItems(objectArray))
                    {
                        postProcessedObject.SetTemporaryAttributeValue(attribute, objectArray.GetValue(0), true);
                    }
                }
                else
                {
                    postProcessedObject.SetTemporaryAttributeValue(attribute, currentSubObject, true);
                }
            }

            return postProcessedObject;
        }


        /// <summary>
        /// Converts a object of unknown type into an array of Xml Nodes so it can be 
        /// converted from an Xml Document.
        /// </summary>
        /// <param name="objectToProcess"></param>
        /// <param name="typeInfo"></param>
        /// <param name="settings"></param>
        /// <returns></returns>
        private IPostProcessedXmlObject ProcessXmlDocument_CreateDocument(object objectToProcess,
                                                                          WSTypeInfo typeInfo, XmlDataProcessingSettings settings)
        {
            // Only an XmlNode array can be handled. Its nodes are copied deeply into a new
            // document under one wrapper element named after the type. With a type named Extra,
            // absolute XPaths in the mappings therefore start with /Extra.
            XmlNode[] xmlNodes = objectToProcess as XmlNode[];

            if (xmlNodes != null)
            {
                XmlDocument xmlDocument = new XmlDocument();
                // Setting XmlResolver to null stops the new document from resolving external
                // resources.
                xmlDocument.XmlResolver = null;
                xmlDocument.AppendChild(xmlDocument.CreateElement(typeInfo.Name));

                for (int i = 0; i < xmlNodes.Length; i++)
                {
                    xmlDocument.DocumentElement.AppendChild(xmlDocument.ImportNode(xmlNodes[i], true));
                }

                return ProcessXmlDocument(xmlDocument, typeInfo, settings);
            }

            // Any other runtime type is logged and gives an empty object rather than an exception.
            LoggingHelper?.WriteToLog(1, () =>
                                         $"Could not process Xml document because the object could not be converted to an array of XmlNodes.");

            return _dataObjectHelper.HelperObjectFactory.CreatePostProcessedXmlObject(settings.XmlFormatProvider,
                settings.LoggingHelper);
        }

        /// <summary>
        /// Retreieves information from the Xml Document for populting a WorkView object.
        /// </summary>
        /// <param name="xmlDocument"></param>
        /// <param name="typeInfo"></param>
        /// <param name="settings"></param>
        /// <returns></returns>
        private IPostProcessedXmlObject ProcessXmlDocument(XmlDocument xmlDocument, WSTypeInfo typeInfo, XmlDataProcessingSettings settings)
        {
            IPostProcessedXmlObject document =
                _dataObjectHelper.HelperObjectFactory.CreatePostProcessedXmlObject(settings.XmlFormatProvider,
                                                                                   settings.LoggingHelper);
            // Prefixes from the type's CustomNamespace entries are registered so that mapping
            // XPaths can use them. Each entry is expected to have both a URI node and a prefix
            // node.
            XmlNamespaceManager manager = new XmlNamespaceManager(xmlDocument.NameTable);

            string nameSpacesSelector = "./CustomNamespaces/CustomNamespace";
            XmlNodeList nameSpaceNodes = typeInfo.XmlNode.SelectNodes(nameSpacesSelector);
            foreach (XmlNode node in nameSpaceNodes)
            {
                XmlNode uriNode = node.SelectSingleNode("./CustomNamespaceURI");
                XmlNode prefixNode = node.SelectSingleNode("./CustomNamespacePrefix");

                manager.AddNamespace(prefixNode.InnerText, uriNode.InnerText);
            }

            string customMappingsSelector = "./CustomXPathMappings/CustomXPathMapping";
            XmlNodeList nodes = typeInfo.XmlNode.SelectNodes(customMappingsSelector);

            // Each CustomXPathMapping pairs an XPath with an attribute ID. Mappings whose
            // attribute text is not a whole number are skipped without logging. No match logs a
            // message and sets nothing, and several matches log the count and use the first node's
            // inner text.
            foreach (XmlNode node in nodes)
            {
                XmlNode xPathNode = node.SelectSingleNode("./XPath");
                XmlNode attributeNode = node.SelectSingleNode("./Attribute");

                long attributeId;
                if (long.TryParse(attributeNode.InnerText, out attributeId))
                {
                    XmlNodeList valueNodes = xmlDocument.SelectNodes(xPathNode.InnerText, manager);

                    if (valueNodes.Count == 0)
                    {
                        LoggingHelper?.WriteToLog(1, () => $"Could not find Xml node for XPath '{xPathNode.InnerText}'.");
                    }
                    else
                    {
                        if (valueNodes.Count > 1)
                        {
                            LoggingHelper?.WriteToLog(1, () => $"Found multiple ({valueNodes.Count}) nodes matching XPath '{xPathNode.InnerText}'.");
                        }

                        // even if the value matched multiple nodes, return the first node's InnerText anyway
                        document.SetTemporaryAttributeValue(attributeId, valueNodes[0].InnerText, true);
                    }
                }
            }

            return document;
        }

        /// <summary>
        /// Updates the parameters passed in for the constraints.  This is for when constraints
        /// external to the data source is passed in.
        /// </summary>
        /// <param name="methodXml">The Xml used to determine what inputs are needed.</param>
        /// <param name="objectID">The object ID.</param>
        /// <returns>The new parameters that were not meant for the constraints themselves.</returns>
        private Dictionary<long, string> AddObjectKeysToParameters(XmlDocument methodXml, long objectID)
        {
            // Turns an object ID into values for the method XML inputs. It returns the key parts
            // the inputs did not take, which GetObjectData then uses for in-memory matching.
            Dictionary<long, List<string>> keyValues = new Dictionary<long, List<string>>();
            Dictionary<long, string> attributeIDToValueAfterCompositePortionRemoved = null;

            List<long> inputAttributeIds = XmlMappingUtility.GetInputAttributeIDs(methodXml);

            // Composite key: the service splits the ID into values per attribute. Parts that are
            // inputs are substituted and removed from the returned map. With components {4: "A",
            // 5: "B"} and inputs [4], the inputs get {4: ["A"]} and {5: "B"} is returned.
            if (_class.HasCompositeKey)
            {
                IDictionary<long, string> compositeKeyComponents = _compositeKeyService
                    .GetKeyComponentsForExternalObject(_session, _class, objectID);

                attributeIDToValueAfterCompositePortionRemoved = new Dictionary<long, string>(compositeKeyComponents);
                foreach (long attribute in inputAttributeIds)
                {
                    if (compositeKeyComponents.TryGetValue(attribute, out string attributeValue))
                    {
                        List<string> attributeIdKeyValues = new List<string> { attributeValue };
                        keyValues.Add(attribute, attributeIdKeyValues);

                        attributeIDToValueAfterCompositePortionRemoved.Remove(attribute);
                    }
                }
            }
            else
            {
                // Single key: the unique index attribute receives the object ID with its sign
                // flipped, as text. An ID of 42 gives "-42" and an ID of -15 gives "15". The value
                // goes to the input when the index attribute is one; otherwise it is returned for
                // matching. A class without a unique index gives an empty map.
                IAttribute uniqueIndex = _class.UniqueIndexAttribute;

                attributeIDToValueAfterCompositePortionRemoved = new Dictionary<long, string>();

                if (uniqueIndex != null)
                {
                    string objectIDText = Convert.ToString(objectID * -1);

                    // if the XML has it as an input, store it for later
                    if (inputAttributeIds.Contains(uniqueIndex.ID))
                    {
                        List<string> attributeIdKeyValues = new List<string> { objectIDText };

                        keyValues.Add(uniqueIndex.ID, attributeIdKeyValues);
                    }
                    // if not, replace any searches on unique index directly
                    else
                    {
                        attributeIDToValueAfterCompositePortionRemoved.Add(uniqueIndex.ID, objectIDText);
                    }
                }
            }

            // Runs even with an empty key map, the same way AddConstraintsToParameters does.
            XmlMappingUtility.ProcessInputAndRefMappings(methodXml, keyValues);

            return attributeIDToValueAfterCompositePortionRemoved;
        }

        /// <summary>
        /// Writes two entries through LoggingHelper. Level 1 includes class, object ID and two
        /// caller-info strings from WorkViewUtility at depths 4 and 5. Level 2 names the external
        /// type. Nothing is logged when LoggingHelper is null.
        /// </summary>
        internal void LogGetExternalObjectEntry(string externalType, IClass WVClass, long objectId)
        {
            LoggingHelper?.WriteToLog(1,
                                      () =>
                                          $"Getting external object: class {WVClass.Name} (#{WVClass.ID}), ObjectID {objectId} (from {WorkViewUtility.GetCallerInfo(4)} then {WorkViewUtility.GetCallerInfo(5)})");

            LoggingHelper?.WriteToLog(2,
                                      () =>
                                          $"Getting {externalType} external object: class {WVClass.Name} (#{WVClass.ID}), ObjectID {objectId}");
        }

        /// <summary>
        /// One item found at the root. It holds the root type with its value, plus the attribute
        /// values gathered from siblings along the path, which ProcessTopLevelObject copies first.
        /// </summary>
        private class PreProcessedXmlObject
        {
            public TypeInfoAndValue TypeInfoAndValue { get; private set; }
            public Dictionary<long, object> BuiltUpAttributeValues { get; set; }

            public PreProcessedXmlObject(TypeInfoAndValue typeInfoAndValue)
            {
                // Starts empty, so the walk can add sibling values without a null check.
                BuiltUpAttributeValues = new Dictionary<long, object>();
                TypeInfoAndValue = typeInfoAndValue;
            }
        }
    }
}
