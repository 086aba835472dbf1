/*
 * Exports workflow transitions from the repository and applies add, update and delete commands to
 * them. Serialize loads transition properties and transition style rows once each into maps keyed
 * by transition number, then builds one item per transition from its row plus any matching
 * entries. SerializeRelationships exports the rule list and task list links, one relationship key
 * per call. ExecuteCommand first maps every referenced number to its allocated ID and only then
 * dispatches to AddOrUpdateTransition or to the delete call, so every write sees mapped numbers.
 */
using System;
using Meldanix.Services.Common;
using System.Collections.Generic;
using System.Threading;
using Meldanix.Common.Core.Configuration.Repository;
using Meldanix.Common.Core.Repository;
using Meldanix.Configuration.Repository;
using Meldanix.Core.Configuration.Repository.Data;
using Meldanix.Core.Configuration.Repository.Exceptions;
using Meldanix.Data.Legacy;
using FenteLor;
using Operator = Meldanix.Data.Operator;
using Meldanix.Services.Client;

namespace Meldanix.Core.Configuration.Repository.Items.Workflow;

/// <summary>
/// Repository handler for workflow transitions. Unlike timers and forms, no name column is given,
/// and no name check is done.
/// </summary>
[RepositoryItem(RepositoryItemTypeGroup.Workflow, RepositoryItemType.Transition, typeof(lctransition), "transitnum")]
[RepositoryCommand(RepositoryCommandType.AddTransition)]
[RepositoryCommand(RepositoryCommandType.UpdateTransition)]
[RepositoryCommand(RepositoryCommandType.DeleteTransition)]
internal class WFTransitionHandler : WFRepositoryItemBase
{
    public WFTransitionHandler(RepositoryItemAttribute attrib)
        : base(attrib)
    {
    }

    /// <summary>
    /// The result holds one item per transition that passes the context filter. Any failure for a
    /// single transition is logged with its number and rethrown, so one bad row stops the whole
    /// export rather than being skipped.
    /// </summary>
    public override RepositoryItemDataList Serialize(Session session, RepositoryDataAccess dataAccess, SerializationContext context)
    {
        RepositoryItemDataList results = new RepositoryItemDataList(base.ItemType);
        // Properties for every transition are read here in one query, including transitions the
        // context filter below will exclude; only the ones looked up in the loop are used.
        var transitionPropsMap = dataAccess.LoadRelatedDataObjects<lctransitionprops>(lctransitionprops.Columns.TRANSITNUM);

        WhereClause whereClause = new WhereClause();
        // Only style rows whose scope type is Transition are grouped by scope, so their scope
        // value matches the transition number.
        whereClause.Add(wfgfxstyle.Columns.SCOPETYPE, (long)RepositoryItemType.Transition);
        // The map key is the style row's scope value, which the lookup in the loop compares with
        // the transition number. For example, a style row with scope 12 and scope type Transition
        // attaches to transition 12.
        var transitionStyleInfosMap = dataAccess.LoadRelatedDataObjects<wfgfxstyle>(wfgfxstyle.Columns.SCOPE, whereClause);

        // This filter is separate from the style filter above and only limits which transitions
        // are exported.
        WhereClause serializeWhereClause = BuildInitialSerializeWhereClause(context);
        foreach (lctransition transition in dataAccess.LoadAll2<lctransition>(serializeWhereClause))
        {
            try
            {
                ServerRepositoryItemData itemData = new ServerRepositoryItemData(transition.transitnum);
                itemData.AddDataObject(transition);

                //Associate the transition properties to the transition
                List<lctransitionprops> transitionPropsList;
                // A transition with no property rows is exported without them; the same holds for
                // style rows below.
                if (transitionPropsMap.TryGetValue(transition.transitnum, out transitionPropsList))
                {
                    itemData.AddDataObjects(transitionPropsList);
                }

                // Associate the style info to the transition
                List<wfgfxstyle> transitionStyleInfos;
                if (transitionStyleInfosMap.TryGetValue(transition.transitnum, out transitionStyleInfos))
                {
                    itemData.AddDataObjects(transitionStyleInfos); 
                }

                results.AddItem(itemData);
            }
            catch (Exception ex)
            {
                // The bare throw that follows keeps the original exception and stack trace after
                // the item type and number are logged.
                ConfigurationLog.Write($"An error occured while serializing {base.ItemType} with ID: {transition.transitnum}");
                ConfigurationLog.Write(ex);
                throw;
            }
        }

        return results;
    }

    /// <summary>
    /// Keys other than the three transition keys are passed to the base handler unchanged.
    /// </summary>
    public override RepositoryRelationshipItemDataList SerializeRelationships(Session session, RepositoryDataAccess dataAccess, SerializationContext context, RepositoryRelationshipKey relationshipKey)
    {
        if (relationshipKey == RelationshipKeys.Workflow.Transition.PreTransitionRule ||
            relationshipKey == RelationshipKeys.Workflow.Transition.PreTransitionTask ||
            relationshipKey == RelationshipKeys.Workflow.Transition.PostTransitionTask)
        {
            // Each key filters on its own column being nonzero, so only transitions that have that
            // rule list or task list are exported.
            WhereClause whereClause = new WhereClause();
            // Only one nonzero check is added per key, and no context-based clause is added to
            // this filter.
            if (relationshipKey == RelationshipKeys.Workflow.Transition.PreTransitionRule)
            {
                whereClause.Add(lctransition.Columns.RULELISTNUM, 0, Operator.NotEqual);
            }
            else if (relationshipKey == RelationshipKeys.Workflow.Transition.PreTransitionTask)
            {
                whereClause.Add(lctransition.Columns.PREACTIONLISTNUM, 0, Operator.NotEqual);
            }
            else if (relationshipKey == RelationshipKeys.Workflow.Transition.PostTransitionTask)
            {
                whereClause.Add(lctransition.Columns.POSTACTIONLISTNUM, 0, Operator.NotEqual);
            }

            RepositoryRelationshipItemDataList results = new RepositoryRelationshipItemDataList(ItemType, relationshipKey);

            foreach (var transition in dataAccess.LoadAll2<lctransition>(whereClause))
            {
                // Each exported transition yields one relationship item holding one target. For
                // example, transition 12 with rulelistnum 40 gives, under the pre-transition rule
                // key, an item for 12 linked to 40.
                var relationshipData = new RepositoryRelationshipItemData(transition.transitnum);
                if (relationshipKey == RelationshipKeys.Workflow.Transition.PreTransitionRule)
                {
                    relationshipData.AddRelationship(transition.rulelistnum);
                }
                else if (relationshipKey == RelationshipKeys.Workflow.Transition.PreTransitionTask)
                {
                    relationshipData.AddRelationship(transition.preactionlistnum);
                }
                else if (relationshipKey == RelationshipKeys.Workflow.Transition.PostTransitionTask)
                {
                    relationshipData.AddRelationship(transition.postactionlistnum);
                }
                else
                {
                    // This branch cannot be reached, since the outer check admits only the three
                    // keys handled above.
                    throw new Exception(string.Format("Unexpected relationship: {0}", relationshipKey));
                }
                                
                results.AddItem(relationshipData);
            }

            return results;
        }

        return base.SerializeRelationships(
            session,
            dataAccess,
            context,
            relationshipKey);
    }

    /// <summary>
    /// Returns the result of the workflow configuration permission check for the session. A denied
    /// check throws NotEnoughPermissionException only when throwException is true; otherwise it
    /// returns false, and the command type and data are not consulted.
    /// </summary>
    public override bool ValidateLicensesAndPrivileges(Session session, RepositoryCommandType commandType, RepositoryCommandData commandData, bool throwException)
    {
        var permissionService = Meldanix.Common.Core.ServiceProvider.GetRequiredService<Meldanix.Workflow.Services.IPermissionService>();
        bool isAllowed = permissionService.CanConfigureWorkflow(session);
        if (!isAllowed && throwException)
        {
            throw new NotEnoughPermissionException();
        }
        return isAllowed;
    }

    /// <summary>
    /// For add and update the results come from AddOrUpdateTransition; for delete the initial empty
    /// result is returned.
    /// </summary>
    public override ExecuteCommandResults ExecuteCommand(RepositoryItemType commandItemType, RepositoryCommandType command, SaveContext context, ServerRepositoryCommandData commandData, CancellationToken cancellation, IProgress<RepositoryProgressInfo> progress)
    {
        ExecuteCommandResults results = ExecuteCommandResults.None;
        WFRepositoryDataAccess dataAccess = context.GetDataAccess<WFRepositoryDataAccess>();
        lctransition dbObject = commandData.GetDataObject<lctransition>();
        // The check must come before the mapping below, which reads and writes fields of this
        // object.
        if (dbObject == null)
        {
            throw new Exception(string.Format("dbObject cannot be null when executing {0}", command.ToString()));
        }

        // The transition, its life cycle, both states, both task lists and the rule list are
        // mapped before any write, so all references use allocated IDs.
        dbObject.transitnum = context.AllocateIDIfRequired(RepositoryItemType.Transition, 0L, dbObject.transitnum);
        dbObject.lcnum = context.AllocateIDIfRequired(RepositoryItemType.LifeCycle, 0L, dbObject.lcnum);
        dbObject.statenumfrom = context.AllocateIDIfRequired(RepositoryItemType.State, 0L, dbObject.statenumfrom);
        dbObject.statenumto = context.AllocateIDIfRequired(RepositoryItemType.State, 0L, dbObject.statenumto);
        dbObject.preactionlistnum = context.AllocateIDIfRequired(RepositoryItemType.TaskList, 0L, dbObject.preactionlistnum);
        dbObject.postactionlistnum = context.AllocateIDIfRequired(RepositoryItemType.TaskList, 0L, dbObject.postactionlistnum);
        dbObject.rulelistnum = context.AllocateIDIfRequired(RepositoryItemType.RuleList, 0L, dbObject.rulelistnum);
        // A command other than the three listed leaves the switch untouched, but the ID mapping
        // above has already run.
        switch (command)
        {
            case RepositoryCommandType.AddTransition:
            case RepositoryCommandType.UpdateTransition:
                {
                    results = AddOrUpdateTransition(command, dbObject, context, commandData);
                    break;
                }
            case RepositoryCommandType.DeleteTransition:
                {
                    // Delete runs directly with no life cycle version update, unlike add and
                    // update.
                    dataAccess.DeleteTransition(dbObject.transitnum);
                    break;
                }
        }
        return results;
    }

    /// <summary>
    /// Writes the transition row and then its full property set. Callers must pass a row whose
    /// numbers have already been mapped, since the row and its properties are written as given.
    /// </summary>
    private ExecuteCommandResults AddOrUpdateTransition(RepositoryCommandType command, lctransition dbObject, SaveContext context, RepositoryCommandData commandData)
    {
        ExecuteCommandResults results = new ExecuteCommandResults();
        WFRepositoryDataAccess dataAccess = context.GetDataAccess<WFRepositoryDataAccess>();

        // The life cycle version is bumped before the row is written, for add and update alike.
        UpdateLifeCycleConfigVersion(results, dbObject.lcnum);

        // The transition row is written before any property row, so each inserted property refers
        // to a transition that already exists in this save.
        if (command == RepositoryCommandType.AddTransition)
        {
            dataAccess.Insert(dbObject);
        }
        else if (command == RepositoryCommandType.UpdateTransition)
        {
            dataAccess.Update(dbObject);
            // On update, all old properties are removed so the inserted set fully replaces them. A
            // command with no properties leaves the transition with none.
            dataAccess.DeleteAllTransitionConfigurationProperties(dbObject.transitnum);
        }

        // Properties from the command are inserted on both add and update; on add there are no
        // earlier properties to remove.
        foreach (lctransitionprops prop in commandData.GetDataObjects<lctransitionprops>())
        {
            // Each property is re-pointed at the mapped transition number.
            prop.transitnum = dbObject.transitnum;
            dataAccess.Insert(prop);
        }

        // The results carry only what UpdateLifeCycleConfigVersion recorded; no created or
        // modified item change is logged here for the transition itself.
        return results;
    }
}
