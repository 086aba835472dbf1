/*
 * Handles timer actions for the configuration repository; each is stored as an sptimeraction
 * record, with its settings kept in a separate blob. Serialize loads matching records in display
 * order, pairs each with its settings through ScanProcessRepositoryDataAccess and emits one item
 * per action. ExecuteCommand routes create, update and delete to private helpers. Create and
 * update map IDs through the save context, serialize TimerActionSettings with
 * DataContractSerializer into a blob, store the blob number in obblobnum and then write the
 * record. Delete works the other way round, removing the settings blob before the record.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Threading;
using Meldanix.Common.Core;
using Meldanix.Common.Core.Configuration.Repository;
using Meldanix.Common.Core.Repository;
using Meldanix.Configuration.Repository;
using Meldanix.Core.Configuration.Repository.Data;
using Meldanix.Core.Configuration.Repository.Items.Workflow;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using FenteLor;

namespace Meldanix.Core.Configuration.Repository.Items
{
    /// <summary>
    /// Registers the handler in the SavedSearches group, bound to sptimeraction with
    /// sptimeractionnum and sptimeractionname as the column names passed.
    /// </summary>
    [RepositoryItem(
        RepositoryItemTypeGroup.SavedSearches,
        RepositoryItemType.TimerAction,
        typeof(sptimeraction),
        "sptimeractionnum",
        "sptimeractionname")]
    internal class TimerActionHandler : RepositoryItemBase
    {
        public TimerActionHandler(RepositoryItemAttribute attrib)
            : base(attrib)
        {
        }

        public override RepositoryItemDataList Serialize(Session session, RepositoryDataAccess dataAccess, SerializationContext context)
        {
            WhereClause whereClause = BuildInitialSerializeWhereClause(context);

            RepositoryItemDataList repositoryItemDataList = new RepositoryItemDataList(ItemType);

            ScanProcessRepositoryDataAccess scanProcessDataAccess = new ScanProcessRepositoryDataAccess(dataAccess);
            // Records are sorted by displayorder before being handed to GetTimerActionsData, whose
            // results are emitted in the order it returns them.
            ICollection<sptimeraction> sptaList = dataAccess.LoadAll2<sptimeraction>(whereClause)
                .OrderBy(ta => ta.displayorder)
                .ToList();

            var timerActionsData = scanProcessDataAccess.GetTimerActionsData(sptaList);

            foreach (var taWithData in timerActionsData)
            {
                try
                {
                    ServerRepositoryItemData taData = new ServerRepositoryItemData(taWithData.TimerAction.sptimeractionnum);
                    taData.AddDataObject(taWithData.TimerAction);

                    // An action without settings is exported as the record alone, with no
                    // TimerActionSettings object attached.
                    if (taWithData.ActionSettings != null)
                    {
                        taData.AddObject<TimerActionSettings>(taWithData.ActionSettings);
                    }

                    repositoryItemDataList.AddItem(taData);
                }
                catch (Exception exception)
                {
                    ConfigurationLog.Write(
                        $"An error occurred while serializing {ItemType} with ID {taWithData.TimerAction.sptimeractionnum}");
                    ConfigurationLog.Write(exception);
                    // Rethrowing makes a single failing action abort the whole export.
                    throw;
                }
            }

            return repositoryItemDataList;
        }

        /// <summary>
        /// This override and Validate only delegate to the base class, so relationships and
        /// validation follow its default behaviour.
        /// </summary>
        public override RepositoryRelationshipItemDataList SerializeRelationships(
            Session session,
            RepositoryDataAccess dataAccess,
            SerializationContext context,
            RepositoryRelationshipKey relationshipKey)
        {
            return base.SerializeRelationships(session, dataAccess, context, relationshipKey);
        }

        public override CommandValidationError Validate(
            RepositoryItemType commandItemType,
            RepositoryCommandType command,
            SaveContext context,
            RepositoryCommandData commandData)
        {
            return base.Validate(commandItemType, command, context, commandData);
        }

        public override ExecuteCommandResults ExecuteCommand(
            RepositoryItemType commandItemType,
            RepositoryCommandType command,
            SaveContext context,
            ServerRepositoryCommandData commandData,
            CancellationToken cancellation,
            System.IProgress<RepositoryProgressInfo> progress)
        {
            ExecuteCommandResults executeCommandResults = new ExecuteCommandResults();

            ScanProcessRepositoryDataAccess dataAccess = context.GetDataAccess<ScanProcessRepositoryDataAccess>();

            // A null command payload skips every branch and returns an empty result object;
            // unrecognised commands do the same.
            if (null != commandData)
            {
                switch (command)
                {
                    case RepositoryCommandType.TimerActi_Create:
                        createTimerAction(dataAccess, commandData, context);
                        break;
                    case RepositoryCommandType.TimerActi_Update:
                        updateTimerAction(dataAccess, commandData, context);
                        break;
                    case RepositoryCommandType.TimerActi_Delete:
                        deleteTimerAction(dataAccess, commandData, context);
                        break;
                }
            }

            return executeCommandResults;
        }

        private void createTimerAction(ScanProcessRepositoryDataAccess dataAccess, ServerRepositoryCommandData commandData, SaveContext context)
        {
            sptimeraction spta = commandData.GetDataObject<sptimeraction>();

            if (spta != null)
            {
                // The action's own ID goes through AllocateIDIfRequired for this handler's item
                // type, and the returned value is used in the log lines and the insert.
                spta.sptimeractionnum = context.AllocateIDIfRequired(ItemType, 0, spta.sptimeractionnum);

                // Only a DocType parent has its parentnum mapped, using the DocTypeGroup item
                // type; other parent types keep parentnum as received.
                if (spta.parenttype == (long)TimerActionParentType.DocType)
                {
                    spta.parentnum = context.AllocateIDIfRequired(RepositoryItemType.DocTypeGroup, 0, spta.parentnum);
                }

                Log(context.Session, $"Adding settings for TimerAction ID {spta.sptimeractionnum}");
                TimerActionSettings taSettings = commandData.GetObject<TimerActionSettings>();
                // When Settings is null no blob is written, and obblobnum keeps whatever value
                // came with the record.
                if (taSettings.Settings != null)
                {
                    if (spta.actiontype == (long)TimerActionType.Transition)
                    {
                        if (taSettings.Settings.ContainsKey("TargetStepID"))
                        {
                            // For a Transition action the target step is an ID too, mapped as a
                            // WFStep, and the stored value must be a boxed long or the unboxing
                            // cast throws; for example a TargetStepID of 12 is replaced by the
                            // result of AllocateIDIfRequired(WFStep, 0, 12).
                            taSettings.Settings["TargetStepID"] = context.AllocateIDIfRequired(RepositoryItemType.WFStep, 0, (long)taSettings.Settings["TargetStepID"]);
                        }
                    }

                    using (MemoryStream streamedSettings = new MemoryStream())
                    {
                        var serializer = new DataContractSerializer(taSettings.GetType());
                        serializer.WriteObject(streamedSettings, taSettings);
                        // Rewinding after WriteObject is needed because writing leaves the
                        // position at the end, so reading from there would supply no bytes to the
                        // insert.
                        streamedSettings.Position = 0;
                        // The new blob's number is stored on the record before Insert so the saved
                        // row points to its settings.
                        spta.obblobnum = dataAccess.InsertTimerActionSettings(streamedSettings);
                    }
                }

                Log(context.Session, $"Adding TimerAction ID {spta.sptimeractionnum} for {(TimerActionParentType)spta.parenttype} ID {spta.parentnum}");
                dataAccess.Insert(spta);
            }
        }

        private void updateTimerAction(ScanProcessRepositoryDataAccess dataAccess, ServerRepositoryCommandData commandData, SaveContext context)
        {
            sptimeraction spta = commandData.GetDataObject<sptimeraction>();

            if (spta != null)
            {
                // Unlike create, parentnum is not remapped here and is saved as received.
                spta.sptimeractionnum = context.AllocateIDIfRequired(ItemType, 0, spta.sptimeractionnum);

                Log(context.Session, $"Updating settings for {(TimerActionParentType)spta.parenttype} ID {spta.parentnum}");

                // A record arriving with obblobnum 0 gets the blob number already stored for this
                // action. For example, a lookup returning 37 leads to the settings being rewritten
                // into blob 37, while a lookup returning 0 leads to a new blob being inserted
                // below.
                if (spta.obblobnum == 0)
                {
                    spta.obblobnum = dataAccess.GetTimerActionBlobID(spta.sptimeractionnum);
                }

                TimerActionSettings taSettings = commandData.GetObject<TimerActionSettings>();
                if (taSettings.Settings != null)
                {
                    if (spta.actiontype == (long)TimerActionType.Transition)
                    {
                        if (taSettings.Settings.ContainsKey("TargetStepID"))
                        {
                            taSettings.Settings["TargetStepID"] = context.AllocateIDIfRequired(RepositoryItemType.WFStep, 0, (long)taSettings.Settings["TargetStepID"]);
                        }
                    }

                    using (MemoryStream streamedSettings = new MemoryStream())
                    {
                        var serializer = new DataContractSerializer(taSettings.GetType());
                        serializer.WriteObject(streamedSettings, taSettings);
                        streamedSettings.Position = 0;
                        // Settings are overwritten in place in the existing blob; a new one is
                        // created only when the timer action has none.
                        if (spta.obblobnum == 0)
                        {
                            spta.obblobnum = dataAccess.InsertTimerActionSettings(streamedSettings);
                        }
                        else
                        {
                            dataAccess.UpdateTimerActionSettings(spta.obblobnum, streamedSettings);
                        }
                    }
                }

                Log(context.Session, $"Updating TimerAction ID {spta.sptimeractionnum} for {(TimerActionParentType)spta.parenttype} ID {spta.parentnum}");
                // The record is written after the blob work so that a newly inserted blob number
                // is saved with it.
                dataAccess.Update(spta);
            }
        }

        private void deleteTimerAction(ScanProcessRepositoryDataAccess dataAccess, ServerRepositoryCommandData commandData, SaveContext context)
        {
            // Delete ignores any data object and loads the stored record by the ID property,
            // defaulting to 0 when it is absent; if no record is found, nothing is deleted.
            sptimeraction sptimeaction = dataAccess.GetTimerActionByID(commandData.GetProperty("ID", 0));
            if (sptimeaction != null)
            {
                Log(context.Session, $"Deleting settings for Time Action ID {sptimeaction.sptimeractionnum}");
                long obblobnum = dataAccess.GetTimerActionBlobID(sptimeaction.sptimeractionnum);
                // The blob number is looked up from storage rather than taken from the record, and
                // the settings are removed before the record itself.
                dataAccess.DeleteTimerActionSettings(obblobnum);

                Log(context.Session, $"Deleting TimerAction ID {sptimeaction.sptimeractionnum} for {(TimerActionParentType)sptimeaction.parenttype} ID {sptimeaction.parentnum}");
                dataAccess.Delete(sptimeaction);
            }
        }
    }
}
