/*
 * Loads the stored sptimer records for repository export and applies add, edit and delete commands
 * to them. Serialize reconciles scan processes first, then packs each timer with its optional
 * TimerSettings and the schedules that GetSchedulesForTimer returns for it. ExecuteCommand sends
 * each command to one private method. Create and update map the timer ID, and a status step parent
 * ID, through the SaveContext before they write. Settings are kept apart from the sptimer row as a
 * DataContractSerializer blob, linked by obblobnum, so the blob is written before the row that
 * points to it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Xml.Serialization;

using Meldanix.Configuration.Repository;
using Meldanix.Common.Core;
using Meldanix.Common.Core.Configuration.Repository;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Scheduler;
using Meldanix.Data.Legacy;
using FenteLor;
using Meldanix.Core.Configuration.Repository.Data;
using Meldanix.Core.Batch.Routing;
using Meldanix.Core.Applications.CaptureProcess.DataAccess;
using Meldanix.Core.Scheduler.Data;
using SchedulerDataAccess = Meldanix.Core.Applications.CaptureProcess.DataAccess.SchedulerDataAccess;

namespace Meldanix.Core.Configuration.Repository.Items
{
	[RepositoryItemAttribute(RepositoryItemTypeGroup.Scanning, RepositoryItemType.SPTimer, typeof(sptimer), "sptimernum", "sptimername")]
	class SPTimerHandler : RepositoryItemBase
	{
		public SPTimerHandler(RepositoryItemAttribute attrib)
            : base(attrib)
		{

		}

        public override RepositoryItemDataList Serialize(Session session, RepositoryDataAccess dataAccess, SerializationContext context)
        {
            // Scan processes are reconciled before any timer is read, so the export sees the
            // reconciled state rather than whatever was stored before.
            ScanProcessManager.ReconcileProcesses(session);

            WhereClause filter = BuildInitialSerializeWhereClause(context);

            RepositoryItemDataList returnValue = new RepositoryItemDataList(ItemType);

            ScanProcessRepositoryDataAccess spTimerData = new ScanProcessRepositoryDataAccess(dataAccess);

            //retrieve the SPTimers, ordered by displayorder
            ICollection<sptimer> spTimers = dataAccess.LoadAll2<sptimer>(filter).OrderBy(t => t.displayorder).ToList();

            //retrieve the schedule related data for the spTimers
            SchedulerDataAccess scheduleAccess = new SchedulerDataAccess(session);
            // All schedules are loaded once, before the loop, and passed to each per-timer lookup
            // below.
            IEnumerable<ScheduleInfo> allSchedules = new AdminDataAccess(session).GetAllSchedules(true);
            foreach (ScanProcessRepositoryDataAccess.SPTimerWithData spTimerWData in spTimerData.GetSPTimersData(spTimers))
            {
                try
                {
                    // Each exported item is keyed by sptimernum, the same ID that create and
                    // update map through the SaveContext.
                    ServerRepositoryItemData item = new ServerRepositoryItemData(spTimerWData.SPTimer.sptimernum);
                    //store the basic spTimer dataObject
                    item.AddDataObject(spTimerWData.SPTimer);

                    // Settings are optional per timer; when none were loaded, the item carries no
                    // TimerSettings object at all.
                    if (spTimerWData.Settings != null)
                        item.AddObject(spTimerWData.Settings);

                    List<SPScheduleInfo> spSchedules = new List<SPScheduleInfo>();
                    foreach (ScheduleInfo scheduleInfo in scheduleAccess.GetSchedulesForTimer(spTimerWData.SPTimer.sptimernum, allSchedules))
                    {
                        spSchedules.Add(new SPScheduleInfo(scheduleInfo));
                    }

                    // The schedule list is added even when it is empty, so every exported item has
                    // a schedule entry.
                    item.AddObject<SPScheduleInfo>(spSchedules);
                    returnValue.AddItem(item);
                }
                catch (Exception ex)
                {
                    // The failing timer's ID is logged before the exception is rethrown, so one
                    // bad timer stops the whole export instead of leaving out an item without
                    // notice.
                    ConfigurationLog.Write("An error occurred while serializing " + this.ItemType + " with ID: " + spTimerWData.SPTimer.sptimernum);

                    ConfigurationLog.Write(ex);

                    throw;
                }
            }

            return returnValue;
        }

        public override RepositoryRelationshipItemDataList SerializeRelationships(Session session, RepositoryDataAccess dataAccess, SerializationContext context, RepositoryRelationshipKey relationshipKey)
        {
            // Timer actions are linked to their timer through the PARENTNUM column of
            // sptimeraction, and each action is identified by SPTIMERACTIONNUM; other keys go to
            // the base handler.
            if (relationshipKey.Equals(RelationshipKeys.Scanning.SPTimer.TimerAction))
            {
                return CreateRelationshipList<sptimeraction>(relationshipKey, dataAccess,
                    sptimeraction.Columns.PARENTNUM,
                    sptimeraction.Columns.SPTIMERACTIONNUM);
            }
            else
            {
                return base.SerializeRelationships(session, dataAccess, context, relationshipKey);
            }
        }

		public override CommandValidationError Validate(RepositoryItemType commandItemType, RepositoryCommandType command, SaveContext context, RepositoryCommandData commandData)
		{
			return base.Validate(commandItemType, command, context, commandData);
		}

		/// <summary>
		/// A null commandData or any command other than Add, Edit or Delete does nothing, and the
		/// returned results are always a new, empty ExecuteCommandResults.
		/// </summary>
		public override ExecuteCommandResults ExecuteCommand(RepositoryItemType commandItemType, RepositoryCommandType command, SaveContext context, ServerRepositoryCommandData commandData, System.Threading.CancellationToken cancellation, System.IProgress<RepositoryProgressInfo> progress)
		{
			ExecuteCommandResults results = new ExecuteCommandResults();

			ScanProcessRepositoryDataAccess dataAccess = context.GetDataAccess<ScanProcessRepositoryDataAccess>();

			if (commandData != null)
			{
				switch (command)
				{
					case RepositoryCommandType.Add:
						createSPTimer(dataAccess, commandData, context);
						break;
					case RepositoryCommandType.Edit:
						updateSPTimer(dataAccess, commandData, context);
						break;
					case RepositoryCommandType.Delete:
						deleteSPTimer(dataAccess, commandData, context);
						break;
				}
			}

			return results;
		}

		private void createSPTimer(ScanProcessRepositoryDataAccess dataAccess, ServerRepositoryCommandData commandData, SaveContext context)
		{
			sptimer timer = commandData.GetDataObject<sptimer>();

			if (timer != null)
			{
				// The parent ID is remapped only when parenttype is StatusStep; for other parent
				// types parentnum is stored exactly as received.
				timer.sptimernum = context.AllocateIDIfRequired(ItemType, 0, timer.sptimernum);
                //convert the parent status step number
                if (timer.parenttype == (long)SPTimerParentType.StatusStep)
                    timer.parentnum = context.AllocateIDIfRequired(RepositoryItemType.StatusStep, 0, timer.parentnum); 

				Log(context.Session, String.Format("Adding settings for Timer ID {0}", timer.sptimernum));
				// The settings blob is inserted before the timer row so that obblobnum already
				// holds the new blob ID when the row is written; without settings, obblobnum keeps
				// the value sent in.
				TimerSettings settings = commandData.GetObject<TimerSettings>();
				if (settings != null)
				{
					using (MemoryStream memoryStream = new MemoryStream())
					{
						new DataContractSerializer(settings.GetType()).WriteObject(memoryStream, settings);
						memoryStream.Position = 0;
						timer.obblobnum = dataAccess.InsertTimerSettings(memoryStream);
					}
				}

				Log(context.Session, String.Format("Adding Timer ID {0} for {1} ID {2}", timer.sptimernum, (SPTimerParentType)timer.parenttype, timer.parentnum));
				dataAccess.Insert(timer);
			}
		}

		private void updateSPTimer(ScanProcessRepositoryDataAccess dataAccess, ServerRepositoryCommandData commandData, SaveContext context)
		{
			sptimer timer = commandData.GetDataObject<sptimer>();

			if (timer != null)
			{
				// The timer ID and, for status step parents, the parent ID are remapped as in create.
				timer.sptimernum = context.AllocateIDIfRequired(ItemType, 0, timer.sptimernum);
                if (timer.parenttype == (long)SPTimerParentType.StatusStep)
                    timer.parentnum = context.AllocateIDIfRequired(RepositoryItemType.StatusStep, 0, timer.parentnum);

				Log(context.Session, String.Format("Updating settings for {0} ID {1}", (SPTimerParentType)timer.parenttype, timer.parentnum));

				// The blob ID already stored for this timer is always used, and the settings
				// overwrite that blob.
				timer.obblobnum = dataAccess.GetTimerBlobID(timer.sptimernum);

				TimerSettings settings = commandData.GetObject<TimerSettings>();

				// With no settings in the command, the existing blob is left as it is, and only
				// the timer row below is updated.
				if (settings != null)
				{
					using (MemoryStream memoryStream = new MemoryStream())
					{
						new DataContractSerializer(settings.GetType()).WriteObject(memoryStream, settings);
						memoryStream.Position = 0;
						dataAccess.UpdateTimerSettings(timer.obblobnum, memoryStream);
					}
				}

				Log(context.Session, String.Format("Updating Timer ID {0} for {1} ID {2}", timer.sptimernum, (SPTimerParentType)timer.parenttype, timer.parentnum));
				dataAccess.Update(timer);
			}
		}

		private void deleteSPTimer(ScanProcessRepositoryDataAccess dataAccess, ServerRepositoryCommandData commandData, SaveContext context)
		{
			// A missing "ID" property reads as 0, and if no timer is found for that ID the command
			// does nothing.
			sptimer timer = dataAccess.GetSPTimerByID(commandData.GetProperty<long>("ID", 0));

			if (timer != null)
			{
                long timerID = timer.sptimernum;
				
                Log(context.Session, String.Format("Deleting settings for Timer ID {0}", timerID));
                // The blob ID is read from the store before the row is deleted, because it cannot
                // be looked up once the timer row is gone.
                long settingsID = dataAccess.GetTimerBlobID(timerID);
				dataAccess.DeleteTimerSettings(settingsID);

				Log(context.Session, String.Format("Deleting Timer ID {0} for {1} ID {2}", timerID, (SPTimerParentType)timer.parenttype, timer.parentnum));
                // Scheduler tasks that refer to the timer are removed only when Delete reports
                // success, so a failed delete leaves them in place.
                if (dataAccess.Delete(timer))
                {
                    Log(context.Session, String.Format("Removing any Unity Scheduler references for deleted Timer ID {0}", timerID));
                    dataAccess.RemoveSPSchedulerTasksBySPTimerNum(timerID);
                }
			}
		}
	}
}
