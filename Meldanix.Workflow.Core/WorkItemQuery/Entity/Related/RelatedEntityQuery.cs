/*
 * Finds the entities related to a work item through a portfolio relation that targets an entity
 * type. The constructor checks the relation and builds a single query that returns every column of
 * that type. Execute supports only common-metadata relations: each mapping is validated and may
 * add an equality constraint to that query, taking its value from the work item, a keyword, a
 * date, a property bag or a fixed string. If no mapping adds one, empty results come back without
 * running the query. Constraints build up on the one query from the constructor, and nothing here
 * clears them between calls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Common.Core.Repository;
using Meldanix.Core;
using Meldanix.Entity;
using Meldanix.Entity.Common;
using Meldanix.Keywords;
using Meldanix.Workflow.Core.Portfolios;
using Meldanix.Workflow.Core.Trace;
using Meldanix.Workflow.Portfolios;
using Meldanix.Workflow.PropertyBags;
using Meldanix.Workflow.Services;
using Meldanix.Workflow.Shared;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.WorkItemQuery.Results;
using KeywordType = Meldanix.Common.Core.Keywords.KeywordType;
using ServiceProvider = Meldanix.Common.Core.ServiceProvider;

namespace Meldanix.Workflow.Core.WorkItemQuery.Entity.Related
{
    internal class RelatedEntityQuery
    {
        private readonly Session _session;
        private readonly PortfolioRelation _relation;
        private readonly IRelatedItemQueryOptions _options;
        /// <summary>
        /// Built once in the constructor; every mapping constraint and the Distinct flag are set on
        /// this same instance.
        /// </summary>
        private readonly Meldanix.Entity.Query _query;

        public RelatedEntityQuery(ISession session, IPortfolioRelation relation, IRelatedItemQueryOptions options)
        {
            Guard.VerifyArgumentNotNull(session, "session");
            Guard.DoNotVerify(relation);
            Guard.DoNotVerify(options);

            // A zero class ID or a non-entity target type is rejected before any cast or
            // repository lookup, so a misconfigured relation fails at construction rather than at
            // Execute.
            if (relation.TargetWorkItemClassID == 0
                || relation.TargetWorkItemType != WorkItemType.Entity)
            {
                throw new TaskTypeConfigurationException("Related entity type has not been configured");
            }

            // The casts require the concrete Session and PortfolioRelation types; any other
            // implementation throws InvalidCastException here.
            _session = (Session) session;
            _relation = (PortfolioRelation) relation;
            _options = options;
            var repository = TypeRepository.GetRepository(session.DataSourceName);
            var entityType = repository.GetType(_relation.TargetWorkItemClassID);
            // Every column of the entity type is requested, so the results carry all field values.
            _query = repository.CreateQuery(session, entityType)
                .AddAllColumnsForType();
        }

        public IRelatedWorkItemResults Execute(IWorkItem workItem, IEnumerable<IWorkItem> substituteItems)
        {
            Guard.DoNotVerify(workItem);
            Guard.DoNotVerify(substituteItems);

            Meldanix.Entity.Results results = null;
            if (_relation.RelationType == PortfolioRelationType.CommonMetadata)
            {
                results = GetEntitiesByCommonMetadata(workItem);
            }
            else
            {
                throw new NotImplementedException();
            }

            // The substitute items are handed to the results wrapper together with the entity
            // results.
            return new RelatedEntityResults(results, substituteItems);
        }

        protected Meldanix.Entity.Results GetEntitiesByCommonMetadata(IWorkItem primary)
        {
            Guard.DoNotVerify(primary);

            var mappings = _relation.Mappings;
            // An empty mapping list is treated as a configuration error, not as an empty result.
            if (mappings.Count == 0)
            {
                throw new TaskTypeConfigurationException("No related common metadata fields have been configured");
            }
            
            Trace(_session, "We have {0} mappings", mappings.Count);

            // Distinct is switched on only when the query reports that a distinct query is
            // possible.
            _query.Distinct = _query.DistinctQueryIsPossible;
            // Count with a predicate runs the mapping step for every mapping instead of stopping
            // at the first success, so all mappings are validated and each one that can
            // contributes a constraint. Example: with three mappings, a UniqueID mapping on a
            // non-document source (false), a scoped-property mapping with no bag (false) and a
            // source-field mapping that succeeds give a count of 1, so the query runs with one
            // constraint. A count of 0 skips the query, and any invalid mapping throws and ends
            // the whole lookup.
            if (mappings.Count(mapping => tryAddMappingConstraint(primary, mapping)) == 0)
            {
                Trace(_session, WorkflowTraceLevel.Info,
                    "No common metadata fields for Entity type [{0}] '{1}' on work item [{2}] '{3}'",
                    _query.Type.ID, _query.Type.Name, primary.ID, primary.Name);
                return Meldanix.Entity.Results.Empty();
            }

            // NOTE: Filter options are ignored in Entity due to the fact the query will never be persistent, and they can't be set at the moment
            RespectFilterOptions();

            return _query.Execute();
        }

        /// <summary>
        /// Validates one mapping's target side, then adds a constraint from its source side,
        /// returning true only when a constraint was added. The target must use mapping type None,
        /// must name a non-empty field, and that field must exist on the entity type; otherwise
        /// InvalidConfigurationException is thrown.
        /// </summary>
        private bool tryAddMappingConstraint(IWorkItem source, PortfolioRelationMapping mapping)
        {
            Guard.DoNotVerify(source);
            Guard.DoNotVerify(mapping);

            Trace(_session, "Mapping {0}", mapping);

            //originally we had '0' for the target mapping, sorry!  We now use none (8).
            if (mapping.TargetMappingType != PortfolioRelationMappingType.None)
            {
                throw new InvalidConfigurationException(
                    string.Format("Mapping {0}: Invalid target mapping type", mapping));
            }

            string targetentityfieldname = mapping.TargetMappingValue;
            if (StringUtils.IsNullOrEmpty(targetentityfieldname))
            {
                throw new InvalidConfigurationException(
                    string.Format("Mapping {0}: No target Entity Field specified", mapping));
            }

            if (_query.Type.Fields.Find(targetentityfieldname) == null)
            {
                throw new InvalidConfigurationException(
                    string.Format("Mapping {0}: Invalid Entity Field specified '{1}'", mapping,
                        targetentityfieldname));
            }

            switch (mapping.SourceMappingType)
            {
                case PortfolioRelationMappingType.DocumentUniqueID:
                    return constrainByUniqueID(targetentityfieldname, source, mapping);
                case PortfolioRelationMappingType.SpecificKeyword:
                    return constrainBySourceKeyword(targetentityfieldname, source, mapping);
                case PortfolioRelationMappingType.SessionProperty:
                    // Session properties come from the session's property bag, fetched with a
                    // write-through cache policy.
                    var propertyBagProvider = ServiceProvider.GetRequiredService<IPropertyBagProvider>();
                    return constrainByProperty(targetentityfieldname,
                        propertyBagProvider.GetSessionPropertyBag(_session, PropertyBagCachePolicy.WriteThrough),
                        mapping.SourceMappingValue);
                case PortfolioRelationMappingType.ScopedProperty:
                    // When the options have no scoped property bag, the && short-circuits, so the
                    // mapping is skipped (false) rather than failing.
                    return _options.ScopedPropertyBag != null
                           && constrainByProperty(targetentityfieldname, _options.ScopedPropertyBag,
                               mapping.SourceMappingValue);
                case PortfolioRelationMappingType.String:
                    // A fixed string always constrains; an empty value throws inside
                    // constrainByString instead of returning false.
                    constrainByString(targetentityfieldname, mapping.SourceMappingValue);
                    return true;
                case PortfolioRelationMappingType.SourceField:
                    return constrainByField(targetentityfieldname, source, mapping.SourceMappingValue);
                // None on the source side is handled exactly like SourceField.
                case PortfolioRelationMappingType.None:
                    return constrainByField(targetentityfieldname, source, mapping.SourceMappingValue);
                default:
                    throw new InvalidConfigurationException(
                        string.Format("Mapping: {0} Source Mapping Type {1} not currently supported for related Entities",
                            mapping, mapping.SourceMappingType));
            }
        }

        /// <summary>
        /// Only document sources qualify, and the target field is constrained to the source's ID;
        /// any other kind of work item is traced and skipped.
        /// </summary>
        private bool constrainByUniqueID(string entityFieldName, IWorkItem source, PortfolioRelationMapping mapping)
        {
            Guard.DoNotVerify(entityFieldName);
            Guard.DoNotVerify(source);
            Guard.DoNotVerify(mapping);

            if (source is Document == false)
            {
                Trace(_session, WorkflowTraceLevel.Info,
                    "Source {0} is not supported as a UniqueID portfolio source as it is not a document",
                    source.IdentificationStringLong);
                return false;
            }

            _query.AddConstraint(entityFieldName, source.ID);
            return true;
        }

        /// <summary>
        /// Sources without keywords are skipped. Otherwise the two negative IDs route to date
        /// matching against the source's initial date or its date, and any other ID is treated as a
        /// keyword type ID.
        /// </summary>
        private bool constrainBySourceKeyword(string entityFieldName, IWorkItem source, PortfolioRelationMapping mapping)
        {
            Guard.DoNotVerify(entityFieldName);
            Guard.DoNotVerify(source);
            Guard.DoNotVerify(mapping);

            if (source is IWorkItemWithKeywords == false)
            {
                Trace(_session, WorkflowTraceLevel.Info, "Source {0} does not support Keywords",
                    source.IdentificationStringLong);
                return false;
            }

            // Source Keyword types:
            // -7 Initial date/time [keyword]
            // -6 Date/time [keyword]
            // > 0 Specific Keyword [keyword]

            switch (mapping.SourceMappingID)
            {
                case -7:
                    return constrainByDate(entityFieldName, source.InitialDate);
                case -6:
                    return constrainByDate(entityFieldName, source.Date);
            }

            return constrainByKeyword(source, mapping, entityFieldName);
        }

        /// <summary>
        /// Resolves the keyword type from the mapping's ID in the session's data source and throws
        /// if it is unknown. Only the first keyword of that type becomes an Equals constraint on
        /// its localized string; later keywords are traced as ignored. Returns false when the
        /// source has no keywords of that type.
        /// </summary>
        private bool constrainByKeyword(IWorkItem source, PortfolioRelationMapping mapping, string entityFieldName)
        {
            Guard.DoNotVerify(source);
            Guard.DoNotVerify(mapping);
            Guard.DoNotVerify(entityFieldName);

            var kt = KeywordType.FromID(_session.DataSourceName, mapping.SourceMappingID);
            if (kt == null)
            {
                throw new InvalidConfigurationException(
                    string.Format("Mapping: {0} Invalid source keyword Type {1}", mapping, mapping.SourceMappingID));
            }

            // The keyword list is fetched here for the count and fetched again for the loop.
            Trace(_session, "Source {0} has {1} keywords of type {2}",
                source.IdentificationStringLong, ((IWorkItemWithKeywords) source).GetKeywordsOfType(kt).Count(), kt);

            var constrained = false;
            foreach (Meldanix.Common.Core.Keywords.Keyword kw in ((IWorkItemWithKeywords) source).GetKeywordsOfType(kt))
            {
                if (constrained)
                {
                    Trace(_session, WorkflowTraceLevel.Info,
                        "IGNORING Source Keyword [{0}] -> Entity Field '{1}' (already processed one value on this keyword)",
                        kw, entityFieldName);
                    continue;
                }

                Trace(_session, "Source Keyword [{0}] -> Entity Field '{1}'", kw, entityFieldName);
                var value = kw.GetLocalizedString();

                _query.AddConstraint(entityFieldName, value, QueryOperator.Equals);
                constrained = true;
            }

            return constrained;
        }

        /// <summary>
        /// Reads the named value from the source work item and constrains the target field to its
        /// string form. An empty source field name, or a value whose string is empty, throws;
        /// otherwise the result is always true.
        /// </summary>
        private bool constrainByField(string targetEntityFieldName, IWorkItem source, string sourceMappingValue)
        {
            Guard.DoNotVerify(targetEntityFieldName);
            Guard.DoNotVerify(source);
            Guard.DoNotVerify(sourceMappingValue);

            if (StringUtils.IsNullOrEmpty(sourceMappingValue))
            {
                throw new InvalidConfigurationException("Mapping is not configured to with a source value");
            }

            var value = source[sourceMappingValue];
            constrainByString(targetEntityFieldName, value.ToString());

            // report success
            return true;
        }

        /// <summary>
        /// Adds a constraint only when the target field is a Date or DateTime field. Any other
        /// type, or a missing field, which is given a type value matching neither, is traced and
        /// returns false.
        /// </summary>
        private bool constrainByDate(string entityFieldName, DateTime sourcedate)
        {
            Guard.DoNotVerify(entityFieldName);

            var constrained = false;

            var entityField = _query.Type.Fields.Find(entityFieldName);
            var fieldtype = entityField == null ? (EntityFieldType)(-1) : entityField.DataType;

            if (fieldtype != EntityFieldType.Date && fieldtype != EntityFieldType.DateTime)
            {
                Trace(_session, WorkflowTraceLevel.Info,
                    "Cannot match a date to target field '{0}', which is of type '{1}'",
                    entityFieldName, fieldtype);
            }
            else
            {
                // Both branches use the sortable "s" format. For a Date field the time part is
                // first cut to midnight, so only the day takes part in the match; DateTime fields
                // keep the full time to the second.
                var targetValue = (fieldtype == EntityFieldType.Date)
                    ? sourcedate.Date.ToString("s") // "2000-01-01T00:00:00"
                    : sourcedate.ToString("s"); // "2000-01-01T12:00:00"

                Trace(_session, "Source Date {0} -> Target Field {1}", targetValue, entityFieldName);
                _query.AddConstraint(entityFieldName, targetValue);
                constrained = true;
            }

            return constrained;
        }

        /// <summary>
        /// A null or empty value is a configuration error, so every caller that reaches here either
        /// adds a constraint or throws.
        /// </summary>
        private void constrainByString(string entityFieldName, string value)
        {
            Guard.DoNotVerify(entityFieldName);
            Guard.DoNotVerify(value);

            if (string.IsNullOrEmpty(value))
            {
                throw new InvalidConfigurationException(
                    string.Format("Null or empty string value for target Entity Field '{0}'", entityFieldName));
            }

            _query.AddConstraint(entityFieldName, value);
        }

        /// <summary>
        /// Looks up the named property as an array in the given bag. An empty name throws, and a
        /// missing property returns false. Only the first value becomes a constraint, through
        /// constrainByString, so an empty first value throws, while a zero-length array adds
        /// nothing and returns false. Example: values {A, B} constrain the field to A and trace B
        /// as ignored.
        /// </summary>
        private bool constrainByProperty(string entityFieldName, IPropertyBag propertyBag, string propertyName)
        {
            Guard.DoNotVerify(entityFieldName);
            Guard.DoNotVerify(propertyBag);
            Guard.DoNotVerify(propertyName);

            var propertyBagService = ServiceProvider.GetRequiredService<IPropertyBagService>();

            var constrained = false;

            if (string.IsNullOrEmpty(propertyName))
            {
                throw new InvalidConfigurationException(
                    string.Format("Null or empty source property name for Entity Field {0}", entityFieldName));
            }

            var wft = WorkflowTrace.GetWorkflowTrace(_session);

            Array values;
            if (!propertyBagService.TryGetPropertyArray(propertyBag, propertyName, out values))
            {
                Trace(_session, "No Source Property Name {0}", propertyName);
                return constrained;
            }

            Trace(_session, "Source Property Name {0} has {1} values", propertyName, values.Length);
            if (values.Length > 1)
            {
                Trace(_session, WorkflowTraceLevel.Info,
                    "Multiple properties values assigned to property '{0}' -- ignoring all but the first.",
                    propertyName);
            }

            foreach (var value in values)
            {
                if (constrained)
                {
                    Trace(_session, WorkflowTraceLevel.Info,
                        "IGNORING Source Property {0} '{1}' -> Target Entity Field {2} (already processed one value on this property)",
                        propertyName, value, entityFieldName);
                    continue;
                }

                constrainByString(entityFieldName, value.ToString());
                Trace(_session, "Source Property {0} '{1}' -> Target Entity Field {2}",
                    propertyName, value, entityFieldName);

                constrained = true;
            }

            return constrained;
        }

        #region Filter Options

        protected void RespectFilterOptions()
        {
            // Deliberate NOOP -- the configuration will never allow for persistence with Entity related items, neither Task Filter nor Group Participant Filter
        }

        /// <summary>
        /// Writes at Debug level; the overload below takes the level explicitly and otherwise
        /// writes the same way.
        /// </summary>
        protected void Trace(Session session, string message, params object[] args)
        {
            Guard.DoNotVerify(session);
            Guard.DoNotVerify(message);
            Guard.DoNotVerify(args);
            WorkflowTrace.GetWorkflowTrace(session).Write(WorkflowTraceLevel.Debug, 1, message, args);
        }

        protected void Trace(Session session, WorkflowTraceLevel level, string message, params object[] args)
        {
            Guard.DoNotVerify(session);
            Guard.DoNotVerify(message);
            Guard.DoNotVerify(args);
            WorkflowTrace.GetWorkflowTrace(session).Write(level, 1, message, args);
        }

        #endregion
    }
}
