/*
 * Rule that checks whether entities of a configured related type exist for the routed entity, and
 * can return those entities and store their count. Execute builds a query over the type named by
 * "RelatedEntityTypeId". If the primary entity's type is one of that type's dependent types, the
 * query is constrained to the key held in the primary's referencing field. Otherwise it is
 * constrained to children of the primary and, optionally, filtered by "FilterField" against the
 * configured source value. The query is then either executed, with the items returned, or only
 * counted. storeCount writes the count to the property bag on every non-throwing return when
 * "ShouldSaveCount" is set.
 */
using Meldanix.Common;
using Meldanix.Common.Core.Configuration;
using Meldanix.Core.Workflow.Tasks.Configuration.Entity.Rules.RelatedEntityExists;
using Meldanix.Entity;
using Meldanix.Entity.Common;
using Meldanix.Workflow;
using Meldanix.Workflow.Core;
using Meldanix.Workflow.PropertyBags;
using Meldanix.Workflow.Services;
using Meldanix.Workflow.Tasks;
using System.Collections.Generic;
using System.Linq;

namespace Meldanix.Core.Workflow.Tasks.Entity.Rules.RelatedEntityExists
{
    internal abstract class Execution<Tconfig> : EntityExecutionBase<Tconfig, IWorkItem>
       where Tconfig : Meldanix.Core.Workflow.Tasks.Configuration.Entity.Rules.RelatedEntityExists.Configuration
    {
        /// <summary>
        /// A separate copy of the utilities, because the base class field is private.
        /// </summary>
        private readonly ITaskExecutionUtils _taskExecutionUtils;
        private readonly IPropertyBagService _propertyBagService;

        public Execution(ITaskExecutionUtils taskExecutionUtils, IPropertyBagService propertyBagService)
           : base(taskExecutionUtils)
        {
            Guard.VerifyArgumentNotNull(taskExecutionUtils, "taskExecutionUtils");
            Guard.VerifyArgumentNotNull(propertyBagService, "propertyBagService");

            _taskExecutionUtils = taskExecutionUtils;
            _propertyBagService = propertyBagService;
        }

        public override ExecutionResult Execute(
           ISession sessionIn, IWorkItem itemIn, IQueue queue, Tconfig configuration, ITaskExecutionArgs args)
        {
            Guard.VerifyArgumentNotNull(sessionIn, "sessionIn");
            Guard.VerifyArgumentNotNull(itemIn, "itemIn");
            Guard.VerifyArgumentNotNull(configuration, "configuration");
            Guard.VerifyArgumentNotNull(args, "args");

            Session session = (Session)sessionIn;
            // The "as" cast turns a missing value or a value of another type into null, which is
            // rejected below.
            ItemID relatedType = configuration.TaskConfiguration["RelatedEntityTypeId"] as ItemID;
            if (relatedType == null)
            {
                throw new TaskTypeConfigurationException(
                   "Related Entity Exists rule not correctly configured -- no related type");
            }

            // A direct unboxing cast, so a missing or non-boolean value throws.
            bool shouldExecuteAgainstResults = (bool)configuration.TaskConfiguration["ShouldExecuteAgainstResults"];

            RoutableEntityItem primaryEntity = GetEntityItem(itemIn);
            TypeRepository repos = TypeRepository.GetRepository(session.DataSourceName);
            
            EntityType typeToQuery = repos.GetType(relatedType.DatabaseID);
            Query query = repos.CreateQuery(session, typeToQuery).AddAllColumnsForType();
            if (shouldExecuteAgainstResults)
            {
                // Text columns are added only when the matched items will be returned to the
                // caller.
                query.AddAllTextColumnsForType();
            }

            EntityField relatedEntityOnPrimary;
            object primaryEntityRelatedValue;
            if (isPrimaryPointingToRelated(typeToQuery, primaryEntity))
            {
                // Takes the first field on the primary type that references the queried type.
                // First throws InvalidOperationException if no field matches.
                relatedEntityOnPrimary = primaryEntity.EntityType.Fields.First(f => f.RelatedTypeID == typeToQuery.ID);
                primaryEntityRelatedValue = primaryEntity[relatedEntityOnPrimary];
                // An empty reference means nothing can match, so the count is stored as 0 and
                // False is returned without running the query.
                if (primaryEntityRelatedValue == null)
                {
                    storeCount(session, configuration, args, itemIn, 0);
                    return ExecutionResult.False;
                }
                // Constrains the related type's primary key to the referenced value, in string
                // form.
                query.AddConstraint(typeToQuery.PrimaryKey.Name, primaryEntityRelatedValue.ToString());
            }
            else
            {
                query.ConstrainToParentItem(primaryEntity.EntityType.ID, primaryEntity.ID);

                // Filtering is applied only on the child-items path; IsFilteringResults is never
                // read on the referencing-field path.
                if ((bool)configuration.TaskConfiguration["IsFilteringResults"])
                {
                    applyFilter(configuration, session, query, args, itemIn);
                }
            }

            if (shouldExecuteAgainstResults)
            {
                List<RoutableEntityItem> results = getRelatedItems(query);
                storeCount(session, configuration, args, itemIn, results.Count);
                // A non-empty result carries the matched items; an empty one gives False, after a
                // count of 0 has been stored.
                return results.Count > 0 ? new ExecutionResult(results) : ExecutionResult.False;
            }

            // Only counts the matches, without loading any items.
            long resultCount = query.ExecuteForCount();
            storeCount(session, configuration, args, itemIn, resultCount);
            return resultCount > 0 ? ExecutionResult.True : ExecutionResult.False;
        }

        private static bool isPrimaryPointingToRelated(EntityType typeToQuery, RoutableEntityItem primaryEntity) =>
           typeToQuery.DependentTypes.Contains(primaryEntity.EntityType);

        private void applyFilter(
           Tconfig configuration, Session session, Query query, ITaskExecutionArgs args, IWorkItem content)
        {
            string filteredProp = configuration.TaskConfiguration["FilterField"] as string;
            // A null source value becomes a null filter value, which is passed to AddConstraint as
            // is.
            string filterValue = GetSourceValue(
               session, args, configuration.TaskConfiguration, configuration.PropertyBagType, content)?.ToString();

            query.AddConstraint(filteredProp, filterValue);
        }

        /// <summary>
        /// Reads results until GetNextResultItem returns null, converting each EntityItem to a
        /// RoutableEntityItem in result order.
        /// </summary>
        private static List<RoutableEntityItem> getRelatedItems(Query query)
        {
            List<RoutableEntityItem> items = new List<RoutableEntityItem>();
            Results results = query.Execute();

            EntityItem item = results.GetNextResultItem();
            while (item != null)
            {
                RoutableEntityItem entity = RoutableEntityItem.FromEntityItem(item);
                items.Add(entity);
                item = results.GetNextResultItem();
            }

            return items;
        }

        private void storeCount(
           Session session, Tconfig configuration, ITaskExecutionArgs args, IWorkItem content, long resultCount)
        {
            // Read with an unboxing cast on every call, so the key must be present even when
            // counts are not saved.
            if (!(bool)configuration.TaskConfiguration["ShouldSaveCount"])
            {
                return;
            }

            // The bag is fetched with args.Session and the configured property bag type.
            IPropertyBag bag = _taskExecutionUtils.PropertyBags.GetPropertyBag(
               args.Session, configuration.PropertyBagType, content, args);

            // The count is stored as a long under the name in "CountProperty", through the
            // property bag service together with the workflow trace.
            string countPropName = configuration.TaskConfiguration["CountProperty"] as string;
            _propertyBagService.SetProperty(bag, args.WorkflowTrace, countPropName, resultCount);
        }
    }
}
