/*
 * Builds and runs a WorkView query that finds the items related to a workflow work item under a
 * configured portfolio relation. Each Execute call first runs setupQuery, which depends on the
 * relation type. For some types it creates a filter or class filter query in _query. For others it
 * records a data address, property name or doc type association ID in fields. Execute then
 * switches on the same relation type, and either adds constraints and runs the query or looks up a
 * single related object directly. Constraints come from the relation's mappings: each mapping's
 * target becomes a numeric dotted address and its source (keyword, property value, attribute,
 * constant, unique ID or JSON path values) becomes one or more constraint props, with several
 * values wrapped in an Or group. Constraint building reads _query, so it only works after
 * setupQuery has run for the current item.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

using Meldanix.Common;
using Meldanix.Common.Core.Keywords;
using Meldanix.Common.Core.OnDemandDiagnostics;
using Meldanix.Common.Core.Repository;
using Meldanix.Core.OnDemandDiagnostics;
using Meldanix.Workflow;
using Meldanix.Workflow.Core.Portfolios;
using Meldanix.Workflow.Core.Trace;
using Meldanix.Workflow.Core.WorkItemMeta;
using Meldanix.Workflow.Portfolios;
using Meldanix.Workflow.Services;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.WorkItemQuery.Query;
using Meldanix.Workflow.WorkItemQuery.Results;
using Meldanix.WorkView;
using Meldanix.WorkView.Core;
using Meldanix.WorkView.Core.FilterQuery;
using Microsoft.Extensions.DependencyInjection;
using Keyword = Meldanix.Common.Core.Keywords.Keyword;
using IFilterQuery = Meldanix.WorkView.IFilterQuery;
using IFilterQueryConstraintProps = Meldanix.WorkView.IFilterQueryConstraintProps;
using IDataObjectHelper = Meldanix.WorkView.IDataObjectHelper;
using IQueryResults = Meldanix.WorkView.IQueryResults;
using wvConnector = Meldanix.WorkView.wvConnector;
using wvGrouping = Meldanix.WorkView.wvGrouping;
using wvOperator = Meldanix.WorkView.wvOperator;
using FilterQueryConstraintProps = Meldanix.WorkView.Core.FilterQuery.FilterQueryConstraintProps;
using CreateFilterQueryProps = Meldanix.WorkView.Core.FilterQuery.CreateFilterQueryProps;
using PropertyBagCachePolicy = Meldanix.Workflow.PropertyBags.PropertyBagCachePolicy;
using IPropertyBag = Meldanix.Workflow.PropertyBags.IPropertyBag;
using DocTypeAssociation = Meldanix.WorkView.Core.DocTypeAssociation;

namespace Meldanix.Core.Workview.Workflow
{
/// <summary>
/// One instance serves one session, relation and options set, fixed at construction. The query and
/// the per-relation-type fields are rebuilt or overwritten on every Execute.
/// </summary>
public class PortfolioQuery : IRelatedWorkItemQuery
  {
    /// <summary>
    /// Levels passed to the session logging helper: 1 for normal messages, 2 for detail messages
    /// (several callers check LoggingLevel against it before building dotted-address text), and 4
    /// as the fallback used by the level-aware Trace overload.
    /// </summary>
    private const long NormalLogLevel = 1L;
    private const long DetailLogLevel = 2L;
    private const long DefaultTraceLogLevel = 4L;
    /// <summary>
    /// Trace type passed with every WorkflowTrace write made by the two Trace helpers.
    /// </summary>
    private const int DatasourceTraceType = 1;
    /// <summary>
    /// Data address of the object ID attribute. As the string "1" it is the address checked for and
    /// added as a view attribute, and the address used in the object-ID-equals-0 constraint that
    /// forces an empty result.
    /// </summary>
    private const int ObjectIDAddress = 1;

    private readonly SessionDiagnosticsHelper _loggingHelper;
    private readonly IPropertyBagService _propertyBagService;

    /// <summary>
    /// The constructor casts the interface arguments to these concrete types, so other
    /// implementations of ISession or IPortfolioRelation fail there with InvalidCastException.
    /// </summary>
    private readonly Session                      _session;
    private readonly PortfolioRelation            _relation;
    private readonly IRelatedItemQueryOptions      _options;
    /// <summary>
    /// Replaced by setupQuery for the query-based relation types. It is read by the constraint
    /// helpers through _query.Filter.Class and _query.Class. For relation types that build no query
    /// it is left as it was.
    /// </summary>
    private IFilterQuery                       _query;
    /// <summary>
    /// Doc type association that createDTAQueryOnDemand builds its query from.
    /// </summary>
    private readonly DocTypeAssociation           _dta;

    /// <summary>
    /// Set only by the WithFilter variants of the object-related relation types. Execute then
    /// limits the query to items related to the current object.
    /// </summary>
    private bool         _constrainToCurrentObject;
    /// <summary>
    /// Per-relation-type state filled by setupQuery: _dataAddress for the data address variants;
    /// _propertyName, _sourceProperties and _targetClassID for DocumentRelatedToObject; _dtaID for
    /// DocumentRelatedToDocument. setupQuery does not clear these between calls.
    /// </summary>
    private string _dataAddress               = "";
    private string _propertyName              = "";
    private IPropertyBag _sourceProperties;
    private long         _targetClassID;
    private long         _dtaID;

    /// <summary>
    /// Resolves the workflow logging helper and the property bag service from the global service
    /// provider. No query is built until Execute runs.
    /// </summary>
    public PortfolioQuery(ISession session, IPortfolioRelation relation, IRelatedItemQueryOptions options)
    {
        _session        = (Session) session;
        _relation       = (PortfolioRelation) relation;
        _options        = options;

        _loggingHelper = SessionDiagnosticsHelper.GetHelper(session, SessionLoggingType.Workflow);
        _propertyBagService = Meldanix.Common.Core.ServiceProvider.GetRequiredService<IPropertyBagService>();
    }

    /// <summary>
    /// Prepares state for one execution against the item with the given class and object IDs.
    /// Filter-based types build _query from a configured filter. Object and document-to-document
    /// types build a class filter query from the target class. Data address and document-to-object
    /// types only capture what a direct lookup needs. Unknown types throw after logging.
    /// </summary>
    public void setupQuery(Session session, PortfolioRelation relation, IRelatedItemQueryOptions options, 
		long classID, long objectID)
		{
			var classProvider = Meldanix.Common.Core.ServiceProvider.GetRequiredService<Meldanix.WorkView.Providers.IClassProvider>();

			Trace(session, $@"Setting up WorkView PortfolioQuery: {relation.RelationType}");
			// Reset on every call, so a previous WithFilter run cannot leave the related-object
			// constraint switched on.
			_constrainToCurrentObject = false;

			switch (relation.RelationType)
			{
				// Both types use the filter whose ID is stored in TargetWorkItemItemTypeID. The
				// item's class and object IDs go into the creation props.
				case PortfolioRelationType.ObjectRelatedToDocument:
				case PortfolioRelationType.ObjectRelatedToDocumentWithFilter:
					if (relation.RelationType == PortfolioRelationType.ObjectRelatedToDocumentWithFilter) {
						_constrainToCurrentObject = true;
					}
					var filter = Meldanix.Common.Core.ServiceProvider.GetRequiredService<Meldanix.WorkView.Providers.IFilterProvider>().FromID(
						session.DataSourceName,
						relation.TargetWorkItemItemTypeID);
					var filterquery_props = new CreateFilterQueryProps((ISession) session, filter, classID, objectID);
					_query = Meldanix.Common.Core.ServiceProvider.GetRequiredService<Meldanix.WorkView.Services.IFilterQueryService>()
						.CreateFilterQuery(filterquery_props);
					break;

				// Builds a class filter query over the target class. If that class has a composite
				// key and lacks an object ID view attribute, one is added.
				case PortfolioRelationType.ObjectRelatedToObject:
				case PortfolioRelationType.ObjectRelatedToObjectWithFilter:
					if (relation.RelationType == PortfolioRelationType.ObjectRelatedToObjectWithFilter) {
						_constrainToCurrentObject = true;
					}
					var classfilterquery_props = new CreateClassFilterQueryProps(
						(ISession) session, classProvider.FromID((ISession) session,
							relation.TargetWorkItemClassID), classID, objectID);
					_query = Meldanix.Common.Core.ServiceProvider.GetRequiredService<Meldanix.WorkView.Services.IFilterQueryService>().CreateFilterQuery(classfilterquery_props);
					addObjectIDIfNeededAndNotInViewAttributes();
					break;

				// No query is built for these types. The first mapping's target value is either
				// the data address itself, or the name of a session property (reloaded with
				// Refresh policy) or scoped property that holds it. A missing property throws a
				// logged exception.
				case PortfolioRelationType.ObjectRelatedToDocumentViaDataAddress:
				case PortfolioRelationType.ObjectRelatedToDocumentViaDataAddressProperty:
				case PortfolioRelationType.ObjectRelatedToDocumentViaDataAddressScopedProperty:
					// Only the first mapping is consulted here; any others are ignored.
					var mapping = GetFirstMappingItem(relation);
					var value = mapping.TargetMappingValue;
					if (relation.RelationType == PortfolioRelationType.ObjectRelatedToDocumentViaDataAddress) {
						_dataAddress = value;
					} else if (relation.RelationType == PortfolioRelationType.ObjectRelatedToDocumentViaDataAddressProperty) {
						if (!Meldanix.Common.Core.ServiceProvider.GetRequiredService<Meldanix.Workflow.PropertyBags.IPropertyBagProvider>().GetSessionPropertyBag(
							session, PropertyBagCachePolicy.Refresh).TryGetValue(value,
								out _dataAddress)) {
							throw _loggingHelper.LogException(new Exception(
								$"Property \"{value}\" not found"), NormalLogLevel);
						}
					} else {
						if (!options.ScopedPropertyBag.TryGetValue(value, out _dataAddress)) {
							throw _loggingHelper.LogException(new Exception(
								$"Property \"{value}\" not found"), NormalLogLevel);
						}
					}
					break;

				// Records which property holds the target object ID and which bag to read it from.
				// The scoped bag is used when the mapping targets a scoped property; otherwise the
				// session bag with DataChange policy. Execute reads the value itself.
				case PortfolioRelationType.DocumentRelatedToObject:
					_targetClassID = relation.TargetWorkItemClassID;
					var relatedObjectMapping = GetFirstMappingItem(relation);
					_propertyName = relatedObjectMapping.TargetMappingValue;
					
					if (relatedObjectMapping.TargetMappingType ==
						PortfolioRelationMappingType.WorkItemScopedProperty) {
						_sourceProperties = options.ScopedPropertyBag;
					} else {
						var propertyBagProvider = Meldanix.Common.Core.ServiceProvider.GetRequiredService<Meldanix.Workflow.PropertyBags.IPropertyBagProvider>();
						_sourceProperties = propertyBagProvider.GetSessionPropertyBag(
							session, PropertyBagCachePolicy.DataChange);
					}
					break;

				// Builds the same class filter query as the object types. It also keeps the doc
				// type association ID from TargetWorkItemItemTypeID, so Execute can constrain
				// results to the document.
				case PortfolioRelationType.DocumentRelatedToDocument:
					var rdclassfilterquery_props = new CreateClassFilterQueryProps((ISession) session,
						classProvider.FromID((ISession) session,
							relation.TargetWorkItemClassID), classID, objectID);
					_query = Meldanix.Common.Core.ServiceProvider.GetRequiredService<Meldanix.WorkView.Services.IFilterQueryService>().CreateFilterQuery(rdclassfilterquery_props);
					addObjectIDIfNeededAndNotInViewAttributes();
					_dtaID = relation.TargetWorkItemItemTypeID;
					break;

				// Constraints for this variant come from the mappings in setupConstraints, not
				// from a doc type association.
				case PortfolioRelationType.DocumentRelatedToDocumentWithFilter:
					var classfilterquery2_props = new CreateClassFilterQueryProps((ISession) session,
						classProvider.FromID((ISession) session,
							relation.TargetWorkItemClassID), classID, objectID);
					_query = Meldanix.Common.Core.ServiceProvider.GetRequiredService<Meldanix.WorkView.Services.IFilterQueryService>().CreateFilterQuery(classfilterquery2_props);
					addObjectIDIfNeededAndNotInViewAttributes();
					break;

				default:
					throw _loggingHelper.LogException(new Exception(
						$"Unimplemented PortfolioRealtionType ({relation.RelationType}) - cannot create related items query"), NormalLogLevel);

			}
		}

    /// <summary>
    /// Appends the object ID view attribute only when the query's class has a composite key and no
    /// existing view attribute has address "1". Returns true only in that case; the callers ignore
    /// the result.
    /// </summary>
    private bool addObjectIDIfNeededAndNotInViewAttributes()
    {
      if (_query.Class.HasCompositeKey) {
        if (_query.ViewAttributes.FirstOrDefault(va => va.DataAddress == "1") == null) {
          _query.AddViewAttribute(Convert.ToString(ObjectIDAddress), "Object ID", true);
          return true;
        }
      }
      return false;
    }
    
    /// <summary>
    /// Returns the relation's first mapping. A null or empty mapping list, or a null first entry,
    /// throws a logged exception naming the relation type.
    /// </summary>
    private PortfolioRelationMapping GetFirstMappingItem(PortfolioRelation relation)
    {
      var configs = relation.Mappings;
      if (configs == null || configs.Count == 0 || configs[0] == null) {
        throw _loggingHelper.LogException(new Exception(
          $"No data address found in mappings for type: {relation.RelationType}"), NormalLogLevel);
      }
      return configs[0];
    }

    /// <summary>
    /// Replaces _query with a doc type association query for the given document ID, built from
    /// _dta.
    /// </summary>
    private void createDTAQueryOnDemand(long docID)
    {
      var query_props = new CreateDocTypeAssocFilterQueryProps((ISession) _session, _dta, docID);
      
      _query = Meldanix.Common.Core.ServiceProvider.GetRequiredService<Meldanix.WorkView.Services.IFilterQueryService>()
				.CreateFilterQuery(query_props);
    }

    /// <summary>
    /// Both overloads delegate to Execute. The single-argument form passes an empty substitute
    /// list.
    /// </summary>
    public IRelatedWorkItemResults GetWorkItems(IWorkItem primary, IEnumerable<IWorkItem> substituteItems)
    {
      return Execute(primary, substituteItems);
    }
    public IRelatedWorkItemResults GetWorkItems(IWorkItem primary)
    {
      return Execute(primary, Enumerable.Empty<IWorkItem>());
    }

    /// <summary>
    /// Rebuilds the query for this content item, then applies the relation-specific constraints and
    /// runs it. Data address and document-to-object types return early with zero or one result and
    /// do not use substituteItems. All other handled types wrap the WorkView results,
    /// substituteItems and the content item in PortfolioResults.
    /// </summary>
    public IRelatedWorkItemResults Execute(IWorkItem content, IEnumerable<IWorkItem> substituteItems)
    {
      IQueryResults wvResults = null;
      var dataObjectHelper = Meldanix.Common.Core.ServiceProvider.GetRequiredService<IDataObjectHelper>();

      // Must run first, because every branch below reads _query or fields that this call sets for
      // the current item.
      setupQuery(_session, _relation, _options, content.ClassID, content.ID);

      switch (_relation.RelationType)
      {
				case PortfolioRelationType.ObjectRelatedToDocument:
					case PortfolioRelationType.ObjectRelatedToDocumentWithFilter:
					// True only for the WithFilter variant, as set in setupQuery.
					if (_constrainToCurrentObject) {
						_query.ConstrainToRelatedObject(content.ClassID, content.ID);
					}
					wvResults = _query.Execute();
					break;

				case PortfolioRelationType.ObjectRelatedToObject:
					case PortfolioRelationType.ObjectRelatedToObjectWithFilter:
					if (_constrainToCurrentObject) {
						_query.ConstrainToRelatedObject(content.ClassID, content.ID);
					}
					// Mapping constraints are added after the related-object constraint, so both
					// apply to the same execution.
					setupConstraints(content);
					wvResults = _query.Execute();
					break;

				case PortfolioRelationType.ObjectRelatedToDocumentViaDataAddress:
					case PortfolioRelationType.ObjectRelatedToDocumentViaDataAddressProperty:
					case PortfolioRelationType.ObjectRelatedToDocumentViaDataAddressScopedProperty:
					// Resolves the content item as a WorkView object, then follows _dataAddress
					// from it to one related object. A null related object gives an empty result.
					var objectWV = getObject(content);
					var wvObject = objectWV.GetRelatedObject(_dataAddress);
					var resKeylessObj = new PortfolioResults();

					if (wvObject != null)
					resKeylessObj.AddResultItem(_session, wvObject);

					return resKeylessObj;
				
				case PortfolioRelationType.DocumentRelatedToObject:
					{
						// The property value is taken as an object ID. Convert.ToInt64 throws
						// FormatException for non-numeric text and OverflowException outside the
						// long range; a null string converts to 0.
						String value = "";
						if(!_sourceProperties.TryGetValue(_propertyName, out value))
						{
						throw _loggingHelper.LogException(new Exception(
							$"Property \"{_propertyName}\" not found"), NormalLogLevel);
						}
						// When the target class is found, the object is fetched read-only within
						// that class; otherwise it is fetched by ID alone.
						var targetClass = Meldanix.Common.Core.ServiceProvider.GetRequiredService<Meldanix.WorkView.Providers.IClassProvider>().FromID(_session.DataSourceName,
                _targetClassID);

                IObject targetObject = null;

                try
                {
                    targetObject = targetClass != null
						? Meldanix.Common.Core.ServiceProvider.GetRequiredService<Meldanix.WorkView.Providers.IObjectProvider>().GetObject(_session,targetClass, Convert.ToInt64(value),
                        GetObjectFlags.ReadOnly)
						: Meldanix.Common.Core.ServiceProvider.GetRequiredService<Meldanix.WorkView.Providers.IObjectProvider>().GetObject(_session, Convert.ToInt64(value),
                            GetObjectFlags.ReadOnly);
                }
                catch (InvalidObjectException)
                {
                    // An ID that does not resolve to a valid object gives an empty result rather
                    // than an error.
                    targetObject = null;
                }
                var result = new PortfolioResults();

                if (targetObject != null)
                    result.AddResultItem(_session, targetObject);

                return result;
            }

				case PortfolioRelationType.DocumentRelatedToDocument:
					// Limits the class filter query to objects linked to this document through the
					// doc type association stored in _dtaID.
					var dta = Meldanix.Common.Core.ServiceProvider.GetRequiredService<Meldanix.WorkView.Providers.IDocTypeAssociationProvider>().FromID(_session.DataSourceName,
						_dtaID);
					_query.AddDTAConstraintForDocument(dta, content.ID);
					wvResults = _query.Execute();
					break;

				case PortfolioRelationType.DocumentRelatedToDocumentWithFilter:
					setupConstraints(content);
					wvResults = _query.Execute();
					break;
				
				default:
					throw _loggingHelper.LogException(new NotSupportedException(
						$"Unsupported PortfolioRelationType ({_relation.RelationType})"), NormalLogLevel);
      }

      Trace(_session, WorkflowTraceLevel.Info, "WorkView PortfolioQuery: Creating results set");
      // Only query-based branches reach this point, with wvResults set by the branch that ran.
      var results = new PortfolioResults(wvResults, substituteItems, content);
      Trace(_session, "WorkView PortfolioQuery: Results set contains {0} items", results.Count);

      
      return results;
    }

    /// <summary>
    /// WorkView work items already carry their object. Other items are loaded read-only. If the
    /// item's class has extension classes, the class ID is dropped to 0 and the object is fetched
    /// by ID alone. A loaded object is marked as originating from workflow.
    /// </summary>
    IObject getObject(IWorkItem content)
		{
			if (content is IWorkViewWorkItem) {
				return (content as IWorkViewWorkItem).Object;
			}

			var classId = content.ClassID;
			var classProvider = Meldanix.Common.Core.ServiceProvider.GetRequiredService<Meldanix.WorkView.Providers.IClassProvider>();
			var wvClass = classProvider.FromID(
			_session.DataSourceName, classId);
			if (wvClass.GetExtensionClasses(_session).Count > 0) {
				classId = 0;
			}

			var objectProvider = Meldanix.Common.Core.ServiceProvider.GetRequiredService<Meldanix.WorkView.Providers.IObjectProvider>();
			var obj = (classId == 0)
			? objectProvider.GetObject(_session, content.ID, GetObjectFlags.ReadOnly)
			: objectProvider.GetObject(_session, classId, content.ID, GetObjectFlags.ReadOnly);
			if (obj != null) {
				obj.OriginatesFromWorkflow = true;
			}
			return obj;
		}
    /// <summary>
    /// Turns every mapping into constraint props, then adds them to _query in one call. An empty
    /// mapping list throws a configuration exception. A mapping can still contribute nothing, such
    /// as a unique ID mapping whose source is not a document.
    /// </summary>
    protected void setupConstraints(IWorkItem workItem)
    {
      var mappingConfigs = _relation.Mappings;

      if (mappingConfigs.Count == 0) {
        throw _loggingHelper.LogException(
          new TaskTypeConfigurationException("No attribute mappings have been configured"), NormalLogLevel);
      }

      Trace(_session, WorkflowTraceLevel.Detail, "We have {0} attriubute mappings", mappingConfigs.Count);

      var conditionList = new List<IFilterQueryConstraintProps>();
      foreach(PortfolioRelationMapping mapping in mappingConfigs) {
        addConstraint(workItem, mapping, conditionList);
      }

      // Force "NO_RESULTS" for an unimplementable constraint
      if (workItem is JsonWorkItem && conditionList.Count == 0) {
        // Address "1" is the object ID; requiring it to equal 0 matches nothing. Only JSON items
        // get this; for other item types the empty list is passed on as is.
        conditionList.Add(new FilterQueryConstraintProps("1", wvOperator.Equal, "0"));
        _loggingHelper.WriteToLog(NormalLogLevel, () => "Forcing NO RESULTS via an impossible-to-match constraint based on missing constraint value(s)");
      }

      _query.AddConstraints(conditionList);
      RespectFilterOptions();
    }

    /// <summary>
    /// Checks that the target is an attribute, a session property or a scoped property, resolves
    /// its numeric dotted address, then dispatches on the source type. Returns whether a constraint
    /// was added. Unsupported source types throw.
    /// </summary>
    private bool addConstraint(IWorkItem workItem, PortfolioRelationMapping mapping,
      IList<IFilterQueryConstraintProps> constraintPropsList)
    {
      Trace(_session, WorkflowTraceLevel.Normal, "Adding constraint from mapping: {0} (source type: {1}, target type: {2})",
            mapping, mapping.SourceMappingType, mapping.TargetMappingType);

      if (mapping.TargetMappingType != PortfolioRelationMappingType.AttributeValue &&
          mapping.TargetMappingType != PortfolioRelationMappingType.WorkItemScopedProperty &&
          mapping.TargetMappingType != PortfolioRelationMappingType.WorkItemProperty) {
        throw _loggingHelper.LogException(
			new InvalidConfigurationException(
				$"Mapping {mapping}: Invalid target mapping type"), NormalLogLevel);
      }

      var indirectAddress = getDottedAddressForConstraint(mapping);
      // The mapping operator is cast by numeric value, so its enum values must line up with
      // wvOperator.
      var operatr = (wvOperator)(int)mapping.MappingOperator;

      if ( StringUtils.IsNullOrEmpty(indirectAddress) ) {
        throw _loggingHelper.LogException(
			new InvalidConfigurationException(
				$"Mapping {mapping}: No target attribute specified"), NormalLogLevel);
      }

      // Null or empty tests need no source value, so the source is not read and an empty string is
      // used as the value.
      if (operatr == wvOperator.NullOrEmpty || operatr == wvOperator.NotNullNotEmpty) {
        constraintPropsList.Add(
          new FilterQueryConstraintProps(
            indirectAddress,
            operatr, string.Empty, getConnector(mapping), getGrouping(mapping)));
        return true;
      }

			// Resolved once here for the property-based source types below.
			var propertyBagProvider = Meldanix.Common.Core.ServiceProvider.GetRequiredService<Meldanix.Workflow.PropertyBags.IPropertyBagProvider>();

			switch (mapping.SourceMappingType) {
				case PortfolioRelationMappingType.WorkItemUniqueID:
					return addUniqueIDConstraint(workItem, mapping, constraintPropsList);

				case PortfolioRelationMappingType.WorkItemKeyword:
					return addSourceKeywordConstraint(workItem, mapping, constraintPropsList);

				case PortfolioRelationMappingType.WorkItemProperty:
					return addPropertyConstraint(
						propertyBagProvider.GetSessionPropertyBag(_session, PropertyBagCachePolicy.DataChange),
						mapping, constraintPropsList);

				case PortfolioRelationMappingType.PersistentPropertyBag:
					// A life cycle ID of 0 means there is no life cycle, and the persistent bag is
					// tied to one, so this throws (without the logging helper).
					if (_options.LifeCycleID == 0) {
						throw new InvalidConfigurationException($"Persistent property bag is not supported for this context for item {workItem.IdentificationStringShort} because there is no LifeCycle.");
					}

					IPropertyBag persistentPropertyBag =
						propertyBagProvider.GetWorkItemPersistentPropertyBag(
							_session, _options.LifeCycleID, workItem, PropertyBagCachePolicy.Refresh);

					return addPropertyConstraint(persistentPropertyBag, mapping, constraintPropsList);

				case PortfolioRelationMappingType.WorkItemScopedProperty:
					// Without a scoped bag in the options the mapping cannot be resolved, so it
					// throws a logged exception.
					if (_options.ScopedPropertyBag != null) {
						return addPropertyConstraint(
							_options.ScopedPropertyBag,
							mapping, constraintPropsList);
					}
					throw _loggingHelper.LogException(new Exception(
						"Scoped property is configured by no scoped property bag is available for property: " +
						mapping.SourceMappingValue), NormalLogLevel);

				case PortfolioRelationMappingType.ConstantValue:
					{
						// The configured text is used as the constraint value verbatim. A null or
						// empty value throws.
						string attributeValue = mapping.SourceMappingValue;
						if (string.IsNullOrEmpty(attributeValue)) {
							throw new InvalidConfigurationException(
								$"Null or empty string value for target Attribute '{mapping.TargetMappingValue}'");
						}

						constraintPropsList.Add(
							new FilterQueryConstraintProps(
								indirectAddress,
								operatr,
								attributeValue,
								getConnector(mapping), getGrouping(mapping)));

						return true;
					}

				case PortfolioRelationMappingType.AttributeValue:
				case PortfolioRelationMappingType.FormElement:
					{
						// Reads the named field through the work item's indexer and uses its
						// ToString text as the value, with the mapping's own connector and
						// grouping.
						var srcFieldName = mapping.SourceMappingValue;
						if (StringUtils.IsNullOrEmpty(srcFieldName)) {
							throw _loggingHelper.LogException(
								new InvalidConfigurationException("Mapping is not configured to with a source value"),
								NormalLogLevel);
						}

						var sourceValue = workItem[srcFieldName];

						constraintPropsList.Add(
							new FilterQueryConstraintProps(
								indirectAddress, operatr, sourceValue.ToString(), getConnector(mapping),
								getGrouping(mapping)));

						return true;
					}

				case PortfolioRelationMappingType.JsonPath:
					// Only valid for JsonWorkItem sources, because addJsonPathConstraint casts the
					// item.
					return addJsonPathConstraint(workItem, mapping, constraintPropsList);

				default:
					throw _loggingHelper.LogException(
						new InvalidConfigurationException(
							$"Mapping: {mapping} Source Mapping Type {mapping.SourceMappingType} not currently supported for related Entities"), NormalLogLevel);
			}
    }

    /// <summary>
    /// For property targets, the property's value names the target attribute. That value is read
    /// from the scoped or session bag, must be a single value, and is converted to a numeric dotted
    /// address on the filter's class. For attribute targets, the mapping's target value is
    /// converted directly. Any other target type returns TargetMappingValue unchanged.
    /// </summary>
    private string getDottedAddressForConstraint(PortfolioRelationMapping mapping)
    {
      var indirectAddress = mapping.TargetMappingValue;

			 var _trace = WorkflowTrace.GetWorkflowTrace(_session);

			if (mapping.TargetMappingType == PortfolioRelationMappingType.WorkItemScopedProperty ||
          mapping.TargetMappingType == PortfolioRelationMappingType.WorkItemProperty) {
        var doc = _query.Filter.Class;

        var attributeName = mapping.TargetMappingValue;
        IPropertyBag propertyBag = null;
        if (mapping.TargetMappingType == PortfolioRelationMappingType.WorkItemScopedProperty) {
          if (_options.ScopedPropertyBag != null) {
            propertyBag = _options.ScopedPropertyBag;
          } else {
            throw _loggingHelper.LogException(new Exception(
              "Scoped property is configured but no scoped property bag is available for property: " + attributeName), NormalLogLevel);
          }
        } else {
          propertyBag = Meldanix.Common.Core.ServiceProvider.GetRequiredService<Meldanix.Workflow.PropertyBags.IPropertyBagProvider>().GetSessionPropertyBag(
            _session, PropertyBagCachePolicy.Refresh);
        }

        Array propValueArray;
        if (!_propertyBagService.TryGetPropertyArray(propertyBag, attributeName, out propValueArray)) {
          Trace(_session, "No Source Property found by name {0}", attributeName);
          throw _loggingHelper.LogException(new Exception("No Source Property found by name " + attributeName), NormalLogLevel);
        }
        // Only one target attribute can be named, so a multi-value property throws a logged
        // exception.
        if (propValueArray.Length > 1) {
          throw _loggingHelper.LogException(new Exception(
            $"Array properties are not allowed for portfolio relation sources.  Offending property is {attributeName}."), NormalLogLevel);
        }

        // The single value's text is the attribute name passed to the dotted address conversion.
        var sourceName = propValueArray.GetValue(0).ToString();

				indirectAddress = WorkViewUtility.ConvertToNumericDottedAddress(Meldanix.Common.Core.ServiceProvider.GetRequiredService<IProviderAccess>(),
          _session.DataSourceName,
					doc, sourceName);

      } else if (mapping.TargetMappingType == PortfolioRelationMappingType.AttributeValue) {
        indirectAddress = WorkViewUtility.ConvertToNumericDottedAddress(Meldanix.Common.Core.ServiceProvider.GetRequiredService<IProviderAccess>(),
					_session.DataSourceName,
					_query.Filter.Class,
          mapping.TargetMappingValue);
      }

      return indirectAddress;
    }

 
    /// <summary>
    /// Uses the document's ID as the constraint value, with the mapping's operator, connector and
    /// grouping. A source that is not a document is traced and returns false, adding nothing.
    /// </summary>
    private bool addUniqueIDConstraint(IWorkItem source, PortfolioRelationMapping mapping,
      IList<IFilterQueryConstraintProps> constraintPropsList)
    {
			if (!(source is Document)) {
				Trace(_session, WorkflowTraceLevel.Detail,
					"Source {0} is not supported as a UniqueID portfolio source as it is not a document",
					source.IdentificationStringLong);
				return false;
			}

      var indirectAddress = getDottedAddressForConstraint(mapping);
      var operatr = (wvOperator)(int)mapping.MappingOperator;

      constraintPropsList.Add(new FilterQueryConstraintProps(indirectAddress, operatr, source.ID.ToString(), 
			getConnector(mapping), getGrouping(mapping)));
				
			// The named dotted address is looked up only when detail logging is on, so lower
			// levels skip that provider call.
			if (_loggingHelper.LoggingLevel >= DetailLogLevel)
			{
				var dottedAddress = Meldanix.Common.Core.ServiceProvider.GetRequiredService<Meldanix.WorkView.Providers.IDottedAddressProvider>().CreateDottedAddress(_session, _query.Filter.Class, indirectAddress);
				_loggingHelper.WriteToLog(DetailLogLevel, () => "UniqueID as constraint: " + dottedAddress.NamedDottedAddress
					+ " " + operatr + " [" + source.ID.ToString() + "]");
			}

			return true;
    }

    /// <summary>
    /// Reports whether values compared against this attribute must first be validated and unmasked.
    /// This is true when the attribute has a mask ID above 0 and the AlwaysEstablish flag is not
    /// set; then the mask is loaded. Otherwise mask stays null and removeMask false.
    /// </summary>
    private void getAttributeMaskInfo(IAttribute attr, out bool removeMask, out IAttributeMask mask)
		{
			mask = null;
			removeMask = false;

			if (attr.AttributeMaskId > 0 &&
					!FlagUtility.IsFlagSet(attr.MaskFlags, AttributeMaskFlags.AlwaysEstablish))
			{
				removeMask = true;
				mask = Meldanix.Common.Core.ServiceProvider.GetRequiredService<Meldanix.WorkView.Providers.IAttributeMaskProvider>().FromID(
				_session.DataSourceName, 
				attr.AttributeMaskId);
			}
		}

    /// <summary>
    /// Adds constraints to a query given an IWorkItem and a mapping configuration
    /// </summary>
    private bool addSourceKeywordConstraint(IWorkItem source, PortfolioRelationMapping mapping,
      IList<IFilterQueryConstraintProps> constraintPropsList)
    {
      // The source mapping ID selects the keyword type, and an unknown ID throws a logged
      // configuration exception. The source is later cast to IWorkItemWithKeywords, so items
      // without that interface fail with InvalidCastException.
      var keywordType = KeywordType.FromID(_session.DataSourceName,
				mapping.SourceMappingID);
      if (keywordType == null) {
        throw _loggingHelper.LogException(
          new InvalidConfigurationException(
            $"Mapping: {mapping} Invalid source keyword Type {mapping.SourceMappingID}"), NormalLogLevel);
      }

			Trace(_session, "Source {0} has {1} keywords of type {2}",
				source.IdentificationStringLong, ((IWorkItemWithKeywords) source).GetKeywordsOfType(keywordType).Count(), keywordType);

      var indirectAddress = getDottedAddressForConstraint(mapping);

      // Check for any attribute masks in the indirect address.  For now have to incorporate
      // here in order to properly remove the mask in the value constraint.  Eventually, a
      // filter query constraint should do this for us.
      var dottedAddress = Meldanix.Common.Core.ServiceProvider.GetRequiredService<Meldanix.WorkView.Providers.IDottedAddressProvider>().CreateDottedAddress(
			_session.DataSourceName,
				_query.Filter.Class, indirectAddress);
      // The last attribute of the dotted path is the one compared, so its mask decides whether
      // keyword values must be validated and unmasked.
      var orderAttribute = dottedAddress.GetLastAttribute();

      IAttributeMask mask;
      bool removeMask;
      getAttributeMaskInfo(orderAttribute, out removeMask, out mask);

      var operatr = (wvOperator)(int) mapping.MappingOperator;

      // create keyword constraints
      var keywordCollection = ((IWorkItemWithKeywords) source).GetKeywordsOfType(keywordType);
      // localCount marks the last constraint of an Or group. It is lowered for each value the mask
      // rejects, so the closing grouping lands on the last accepted value.
      var localCount = keywordCollection.LongCount();
      var hasMultipleKeywords = localCount > 1;

      // Three keywords come out as (Or, Start), (Or, None), (And, End): one parenthesised group. A
      // single keyword gets And with no grouping. The mapping's own connector and parentheses are
      // not used on this path.
      var connector = hasMultipleKeywords ? wvConnector.wvConOr : wvConnector.wvConAnd;
      var grouping = hasMultipleKeywords ? wvGrouping.wvGroupingStart : wvGrouping.wvGroupingNone;

      int localKeywordIdx = 0;

      var keywordConstraintCount = 0;

      foreach (Keyword keyword in keywordCollection) {
        Trace(_session, "Source Keyword [{0}] -> Attribute '{1}'", keyword.ToString(), indirectAddress);
        
        var keywordValueString = keyword.GetLocalizedString();
        if (removeMask) {
          // A value failing the mask is logged and skipped. With three keywords and the first
          // rejected, localCount becomes 2; the second and third then get indexes 1 and 2, so the
          // third closes the group.
          if (!mask.ValidateAttributeMask(_session, keywordValueString)) {
            var msg =
							string.Concat("Keyword value '",
							keywordValueString, "' fails to validate against the mask '",
							mask.AttributeMaskPlaceholder, "' for the attribute '",
							dottedAddress.NamedDottedAddress, "' (", indirectAddress, ")");
            Trace(_session, msg);
            _loggingHelper.WriteToLog(DetailLogLevel, () => msg);
            localCount--;
            continue;
          }
          // The constraint carries the value with the mask removed.
          keywordValueString = mask.RemoveAttributeMaskFromValue(_session, keywordValueString);
        }

        if (hasMultipleKeywords) {
          localKeywordIdx++;
          if (localKeywordIdx == localCount) {
            grouping = wvGrouping.wvGroupingEnd;
            connector = wvConnector.wvConAnd;
          }
        }

				// For classes that are not external, an empty value turns Equal into NullOrEmpty
				// and NotEqual into NotNullNotEmpty. The reassigned operatr carries over to the
				// remaining keywords in the loop.
				if (!_query.Class.IsExternal && StringUtils.IsNullOrEmpty(keywordValueString)) {
          if (operatr == wvOperator.Equal) {
            operatr = wvOperator.NullOrEmpty;
          } else if (operatr == wvOperator.NotEqual) {
            operatr = wvOperator.NotNullNotEmpty;
          }
        }

        constraintPropsList.Add(
          new FilterQueryConstraintProps(indirectAddress, operatr,
            keywordValueString, connector, grouping));

				if (_loggingHelper.LoggingLevel >= DetailLogLevel) {
					var keywordAddress = Meldanix.Common.Core.ServiceProvider.GetRequiredService<Meldanix.WorkView.Providers.IDottedAddressProvider>().CreateDottedAddress(_session, _query.Filter.Class, indirectAddress);
					_loggingHelper.WriteToLog(DetailLogLevel, () => "Keyword value as constraint: " + keywordAddress.NamedDottedAddress
						+ " " + operatr + " [" + keywordValueString + "]");
        }
        
        // Only the first constraint of a group carries Start. Later ones get None until the last
        // one sets End.
        grouping = wvGrouping.wvGroupingNone;
        keywordConstraintCount++;
      }

      // With no usable keywords (none present or all rejected by the mask), an object-ID-equals-0
      // constraint is added so this mapping yields no results. The count is then at least 1, so
      // the method always returns true.
      if (keywordConstraintCount == 0) {
        constraintPropsList.Add(
          new FilterQueryConstraintProps("1", wvOperator.Equal, "0"));

        keywordConstraintCount++;
        _loggingHelper.WriteToLog(NormalLogLevel, () => "Forcing NO RESULTS via an impossible-to-match constraint based on missing keyword value(s)");
      }

      return keywordConstraintCount > 0;
    }

		/// <summary>
		/// Follows the keyword path for the values a JSON path yields from a JsonWorkItem: mask
		/// check and removal, Or grouping for several values, and the empty-value operator rewrite.
		/// Unlike the keyword path, no values means nothing is added and false is returned.
		/// </summary>
		private bool addJsonPathConstraint(IWorkItem source, PortfolioRelationMapping mapping,
			IList<IFilterQueryConstraintProps> constraintPropsList) {
			TypeCode jsonTypeCode;
			IEnumerable<object> jsonValues = ((JsonWorkItem)source).ExecuteJsonPath(mapping.SourceMappingValue, out jsonTypeCode);
			var jsonValueCount = jsonValues.LongCount();
			Trace(_session, $"Json work item has {jsonValueCount} values from path '{mapping.SourceMappingValue}'");

			var indirectAddress = getDottedAddressForConstraint(mapping);
			var dottedAddress = Meldanix.Common.Core.ServiceProvider.GetRequiredService<Meldanix.WorkView.Providers.IDottedAddressProvider>().CreateDottedAddress(
				_session.DataSourceName,
				_query.Filter.Class, indirectAddress);
			var orderAttribute = dottedAddress.GetLastAttribute();

			IAttributeMask attrMask;
			bool removeMask;
			getAttributeMaskInfo(orderAttribute, out removeMask, out attrMask);

			var operatr = (wvOperator)(int)mapping.MappingOperator;

			// create keyword constraints
			var hasMultipleValues = jsonValueCount > 1;
			var connector = hasMultipleValues ? wvConnector.wvConOr : wvConnector.wvConAnd;
			var grouping = hasMultipleValues ? wvGrouping.wvGroupingStart : wvGrouping.wvGroupingNone;

			int jsonConstraintCount = 0;
			int localValueIdx = 0;

			foreach (object value in jsonValues) {
				// value.ToString() is the constraint text. Mask failures skip the value and lower
				// jsonValueCount, as in the keyword path, so the group still closes on the last
				// accepted value.
				string valueString = value.ToString();
				if (removeMask) {
					if (!attrMask.ValidateAttributeMask(_session, valueString)) {
						var msg =
							$"Keyword value '{valueString}' fails to validate against the mask '{attrMask.AttributeMaskPlaceholder}' for the attribute '{dottedAddress.NamedDottedAddress}' ({indirectAddress})";
						Trace(_session, msg);
						_loggingHelper.WriteToLog(DetailLogLevel, () => msg);
						jsonValueCount--;
						continue;
					}
					valueString = attrMask.RemoveAttributeMaskFromValue(_session, valueString);
				}

				if (hasMultipleValues) {
					localValueIdx++;
					if (localValueIdx == jsonValueCount) {
						grouping = wvGrouping.wvGroupingEnd;
						connector = wvConnector.wvConAnd;
					}
				}

				if (!_query.Class.IsExternal && StringUtils.IsNullOrEmpty(valueString)) {
					if (operatr == wvOperator.Equal) {
						operatr = wvOperator.NullOrEmpty;
					}
					else if (operatr == wvOperator.NotEqual) {
						operatr = wvOperator.NotNullNotEmpty;
					}
				}

				constraintPropsList.Add(
					new FilterQueryConstraintProps(indirectAddress, operatr,
						valueString, connector, grouping));

				if (_loggingHelper.LoggingLevel >= DetailLogLevel)
				{
					var dottedAddress2 = Meldanix.Common.Core.ServiceProvider.GetRequiredService<Meldanix.WorkView.Providers.IDottedAddressProvider>()
						.CreateDottedAddress(_session, _query.Filter.Class,indirectAddress);
					_loggingHelper.WriteToLog(DetailLogLevel, () => $"JSON path value as constraint: {dottedAddress2.NamedDottedAddress} {operatr} [{valueString}]");
				}

				grouping = wvGrouping.wvGroupingNone;
				jsonConstraintCount++;
			}

			return jsonConstraintCount > 0;
		}

		/// <summary>
		/// Adds constraints to a query given a property bag and a mapping configuration
		/// </summary>
		private bool addPropertyConstraint(
			IPropertyBag propertyBag, 
			PortfolioRelationMapping mapping,
			IList<IFilterQueryConstraintProps> constraintPropsList)
    {
      // Each value of the named property becomes one constraint on the resolved address. Two
      // values give (Or, Start) then (And, End). A single value keeps the mapping's own connector
      // and parentheses. An empty array adds nothing and returns false. There is no mask handling
      // or empty-value operator rewrite here.
      string propName = mapping.SourceMappingValue;

			var _trace = WorkflowTrace.GetWorkflowTrace(_session);

      var hasConstraints = false;

      if (string.IsNullOrEmpty(propName)) {
        throw _loggingHelper.LogException(
          new InvalidConfigurationException("Null or empty source property name"), NormalLogLevel);
      }

      var indirectAddress = getDottedAddressForConstraint(mapping);
      var operatr = (wvOperator) (int) mapping.MappingOperator;

      var constraintValue = new StringBuilder();

      Array propValueArray;
      // A missing property throws a plain Exception that does not go through the logging helper.
      if (!_propertyBagService.TryGetPropertyArray(propertyBag, propName, out propValueArray)) {
          Trace(_session, "No Source Property found by name {0}", propName);
        throw new Exception("No Source Property found by name " + propName);
      }

      bool hasMultipleValues = propValueArray.Length > 1;

      Trace(_session, "Source Property Name {0} has {1} values", propName, propValueArray.Length);

      wvConnector connector;
      wvGrouping grouping;
      if (hasMultipleValues) {
        connector = wvConnector.wvConOr;
        grouping = wvGrouping.wvGroupingStart;
      } else {
        connector = getConnector(mapping);
        grouping = getGrouping(mapping);
      }

      int localValueIdx = 0;
      foreach (object propValue in propValueArray) {
        
        Trace(_session, "Source Property {0} '{1}' added as a constraint for attribute", propName, propValue.ToString(), indirectAddress);
        
        hasConstraints = true;

        if (hasMultipleValues) {
          localValueIdx++;
          if (localValueIdx == propValueArray.Length) {
            grouping = wvGrouping.wvGroupingEnd;
            connector = wvConnector.wvConAnd;
          }
        }

        constraintPropsList.Add(
          new FilterQueryConstraintProps(indirectAddress, operatr, 
            propValue.ToString(), connector, grouping));

				if (_loggingHelper.LoggingLevel >= DetailLogLevel) {
					var dottedAddress = Meldanix.Common.Core.ServiceProvider.GetRequiredService<Meldanix.WorkView.Providers.IDottedAddressProvider>().CreateDottedAddress(_session, _query.Filter.Class, indirectAddress);
					_loggingHelper.WriteToLog(DetailLogLevel, () => "Property value as constraint: " + dottedAddress.NamedDottedAddress + " " + operatr + " [" + propValue + "]");
        }

        grouping = wvGrouping.wvGroupingNone;
      }

      return hasConstraints;
    }

    protected void RespectFilterOptions()
    {
    }

    /// <summary>
    /// Writes at Info level to the workflow trace and at the normal level to the session log. The
    /// message is formatted inside a lambda, so it is built only if the helper invokes it.
    /// </summary>
    protected void Trace(Session session, string message, params object[] args)
    {
      WorkflowTrace.GetWorkflowTrace(session).Write(WorkflowTraceLevel.Info,
        DatasourceTraceType, message, args);

      _loggingHelper.WriteToLog(NormalLogLevel, () => string.Format(message, args));
    }

    /// <summary>
    /// The session log entry uses the trace level's numeric value when the helper's level is at
    /// least that value, otherwise DefaultTraceLogLevel. For example, helper level 1 and a trace
    /// level of value 3 write at 4.
    /// </summary>
    protected void Trace(Session session, WorkflowTraceLevel level, string message, params object[] args)
    {
      WorkflowTrace.GetWorkflowTrace(session).Write(
        level, DatasourceTraceType, message, args);

      _loggingHelper.WriteToLog(_loggingHelper.LoggingLevel >= (long) level ? (long) level : DefaultTraceLogLevel
        , () => string.Format(message, args));
    }
    /// <summary>
    /// Cast by numeric value, so the mapping's connector values must match wvConnector.
    /// </summary>
    private wvConnector getConnector(PortfolioRelationMapping mapping)
    {
      return (wvConnector) (int)mapping.Connector;
    }

    /// <summary>
    /// Parenthesis counts above 0 set Start and End. Counts above 1 add nothing more, and a mapping
    /// with both gets Start | End.
    /// </summary>
    private wvGrouping getGrouping(PortfolioRelationMapping mapping)
    {
      var grouping = wvGrouping.wvGroupingNone;
      if (mapping.LeftParenthesis > 0) {
        grouping = grouping | wvGrouping.wvGroupingStart;
      }
      if (mapping.RightParenthesis > 0) {
        grouping = grouping | wvGrouping.wvGroupingEnd;
      }
      return grouping;
    }
  }
}
