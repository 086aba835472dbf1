/*
 * Exports status steps with their settings, layout position and custom process settings, and
 * applies step commands, including user group links and graphical style updates. Serialize builds
 * one item per step from GetStepsData. SerializeRelationships answers three keys itself:
 * evaluators, user groups and timers. ExecuteCommand sends each command to a private method.
 * Create and update map the step and queue IDs through the SaveContext first and then write the
 * dependent records. Settings may arrive as an object or as an XML "settings" blob, but both are
 * stored as a DataContractSerializer blob that obblobnum refers to. Delete removes the dependent
 * records in a set order.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Xml;
using System.Xml.Serialization;

using Meldanix.Common.Core;
using Meldanix.Common.Core.Configuration.Repository;
using Meldanix.Common.Core.Repository;
using Meldanix.Configuration.Repository;
using Meldanix.Data.Legacy;
using FenteLor;

using Meldanix.Core.Configuration.Repository.Data;
using Meldanix.Core.Batch.Routing;
using System.Threading;

namespace Meldanix.Core.Configuration.Repository.Items
{
	[RepositoryItemAttribute(RepositoryItemTypeGroup.Scanning, RepositoryItemType.StatusStep, typeof(statusstep), "statusstepnum", "statusname")]
	[RepositoryCommand(RepositoryCommandType.UpdateGraphicalStepStyle)]
	class StatusStepHandler : RepositoryItemBase
	{
		public StatusStepHandler(RepositoryItemAttribute attrib)
			: base(attrib)
		{

		}

        public override RepositoryItemDataList Serialize(Session session, RepositoryDataAccess dataAccess, SerializationContext context)
        {
            // Scan processes are reconciled before loading, as in the timer export, so the steps
            // read reflect the reconciled state.
            ScanProcessManager.ReconcileProcesses(session);

            WhereClause initialFilter = BuildInitialSerializeWhereClause(context);
            RepositoryItemDataList returnValue = new RepositoryItemDataList(ItemType);

            ScanProcessRepositoryDataAccess stepData = new ScanProcessRepositoryDataAccess(dataAccess);

            DataObjectList<statusstep> steps = dataAccess.LoadAll2<statusstep>(initialFilter);
            // GetStepsData pairs each step with its settings, graphical location and custom
            // process rows; settings and location may be null, and each is added only when
            // present.
            foreach (ScanProcessRepositoryDataAccess.StatusStepWithData step in stepData.GetStepsData(steps))
            {
                try
                {
                    ServerRepositoryItemData item = new ServerRepositoryItemData(step.Step.statusstepnum);

                    //serialize the step
                    item.AddDataObject(step.Step);

                    if (step.Settings != null)
                        item.AddObject<BatchDocumentStepSettings>(step.Settings);

                    //serialize the workflow location data for the step
                    if (step.GraphicalLocation != null)
                        item.AddDataObject(step.GraphicalLocation);

                    //serialize the custom process settings for the step
                    foreach (sqbatchcustom queueSetting in step.CustomProcessSettings)
                    {
                        item.AddDataObject(queueSetting);
                    }

                    returnValue.AddItem(item);
                }
                catch (Exception ex)
                {
                    // The step ID is logged before rethrowing, so the export stops at the first
                    // step that fails.
                    ConfigurationLog.Write("An error occured while serializing " + this.ItemType + " with ID: " + step.Step.statusstepnum);

                    ConfigurationLog.Write(ex);

                    throw;
                }
            }

            return returnValue;
        }

        public override RepositoryRelationshipItemDataList SerializeRelationships(Session session, RepositoryDataAccess dataAccess, SerializationContext context, RepositoryRelationshipKey relationshipKey)
        {
            if (relationshipKey.Equals(RelationshipKeys.Scanning.StatusStep.Evaluator))
            {
                RepositoryRelationshipItemDataList returnValue = new RepositoryRelationshipItemDataList(ItemType, relationshipKey);

                //retrieve the evaluators for the step, in both directions
                Dictionary<long, List<long>> searchableFields = dataAccess.LoadRelationshipIDs<statusevaluator>(statusevaluator.Columns.SOURCENODENUM, statusevaluator.Columns.EVALUATORNUM);
                // Links where the step is the source and links where it is the target are merged
                // into one map. For example, source {5:[10]} plus target {5:[11], 7:[12]} gives
                // {5:[10,11], 7:[12]}. Lists are joined as they come, without removing repeats.
                foreach (KeyValuePair<long, List<long>> evaluator in dataAccess.LoadRelationshipIDs<statusevaluator>(statusevaluator.Columns.TARGETNODENUM, statusevaluator.Columns.EVALUATORNUM))
                {
                    if (searchableFields.ContainsKey(evaluator.Key))
                    {
                        searchableFields[evaluator.Key].AddRange(evaluator.Value);
                    }
                    else
                    {
                        searchableFields.Add(evaluator.Key, evaluator.Value);
                    }
                }

                foreach (KeyValuePair<long, List<long>> evaluator in searchableFields)
                {
                    RepositoryRelationshipItemData item = new RepositoryRelationshipItemData(evaluator.Key);

                    item.AddRelationships(evaluator.Value);

                    returnValue.AddItem(item);
                }

                return returnValue;
            }
            else if (relationshipKey.Equals(RelationshipKeys.Scanning.StatusStep.UserGroup_UserGroups))
            {
                RepositoryRelationshipItemDataList returnValue = new RepositoryRelationshipItemDataList(ItemType, relationshipKey);

                // User group links are grouped by STATUSSTEPNUM, and only each row's usergroupnum
                // is kept as the related ID.
                foreach (KeyValuePair<long, List<usergstatusstep>> item in dataAccess.LoadRelatedDataObjects<usergstatusstep>(usergstatusstep.Columns.STATUSSTEPNUM))
                {
                    RepositoryRelationshipItemData repositoryRelationshipItem = new RepositoryRelationshipItemData(item.Key);

                    repositoryRelationshipItem.AddRelationships(item.Value.Select(o => o.usergroupnum).ToList());

                    returnValue.AddItem(repositoryRelationshipItem);
                }

                return returnValue;
            }
            else if (relationshipKey.Equals(RelationshipKeys.Scanning.StatusStep.SPTimer))
            {
                // Timers are linked to a step through sptimer's PARENTNUM column; this is the same
                // parentnum that the timer handler remaps as a status step ID.
                return CreateRelationshipList<sptimer>(relationshipKey, dataAccess,
                    sptimer.Columns.PARENTNUM,
                    sptimer.Columns.SPTIMERNUM);
            }
            else
            {
                return base.SerializeRelationships(session, dataAccess, context, relationshipKey);
            }
        }

		/// <summary>
		/// Validation never rejects a command: the switch does nothing, and null is returned in
		/// every case.
		/// </summary>
		public override CommandValidationError Validate(RepositoryItemType commandItemType, RepositoryCommandType command, SaveContext context, RepositoryCommandData commandData)
		{
			CommandValidationError validationError = null;

			switch (command)
			{
				case RepositoryCommandType.UpdateGraphicalStepStyle:
					break;
			}

			return validationError;
		}

        /// <summary>
        /// A null commandData, or a command not listed here, leaves the store unchanged and returns
        /// empty results.
        /// </summary>
        public override ExecuteCommandResults ExecuteCommand(RepositoryItemType commandItemType, RepositoryCommandType command, SaveContext context, ServerRepositoryCommandData commandData, CancellationToken cancellation, IProgress<RepositoryProgressInfo> progress)
        {
            ExecuteCommandResults results = new ExecuteCommandResults();

            ScanProcessRepositoryDataAccess dataAccess = context.GetDataAccess<ScanProcessRepositoryDataAccess>();

            if (commandData != null)
            {
                switch (command)
                {
                    case RepositoryCommandType.UpdateGraphicalStepStyle:
                        addOrUpdateStatusStepGraphicalStyle(dataAccess, commandData);
                        break;
                    case RepositoryCommandType.Add:
                        createStatusStep(dataAccess, commandData, context);
                        break;
                    case RepositoryCommandType.Edit:
                        updateStatusStep(dataAccess, commandData, context);
                        break;
                    case RepositoryCommandType.Delete:
                        deleteStatusStep(dataAccess, commandData, context);
                        break;
                    case RepositoryCommandType.AddUserGroupLink:
                        addUserGroupToStatusStep(dataAccess, commandData, context);
                        break;
                    case RepositoryCommandType.RemoveUserGroupLink:
                        removeUserGroupFromStatusStep(dataAccess, commandData, context);
                        break;
                }
            }

            return results;
        }

		private void createStatusStep(ScanProcessRepositoryDataAccess dataAccess, ServerRepositoryCommandData commandData, SaveContext context)
		{
			statusstep ssDataObject = commandData.GetDataObject<statusstep>();

			if (ssDataObject != null)
			{
				// Both IDs are mapped before anything is written, because the settings, position,
				// custom settings and step row below all use the mapped values.
				ssDataObject.statusstepnum = context.AllocateIDIfRequired(ItemType, 0, ssDataObject.statusstepnum);
				ssDataObject.scanprocessxsqnum = context.AllocateIDIfRequired(RepositoryItemType.ScanProcessXSQueue, 0, ssDataObject.scanprocessxsqnum);

				Log(context.Session, string.Format("Adding settings for Status Step # '{0}'", ssDataObject.statusstepnum));

				BatchDocumentStepSettings settings = commandData.GetObject<BatchDocumentStepSettings>();

				// When no settings object was sent, the "settings" blob stream is read as XML into
				// BatchDocumentStepSettings, with DTDs ignored and no resolver, so the XML cannot
				// load outside content.
				if (null == settings)
				{
					using (Stream blobStream = commandData.GetBlobStream("settings"))
					{
						if (blobStream != null)
						{
							XmlSerializer serializer = new XmlSerializer(typeof(BatchDocumentStepSettings));

							using (XmlReader xmlReader = XmlReader.Create(blobStream, new XmlReaderSettings() { DtdProcessing = DtdProcessing.Ignore, XmlResolver = null }))
							{
								settings = serializer.Deserialize(xmlReader) as BatchDocumentStepSettings;
							}
						}
					}
				}

                if (settings != null)
				{
					using (MemoryStream memoryStream = new MemoryStream())
					{
						// Whichever form arrived, the settings are written again with
						// DataContractSerializer, so the stored blob always has that format.
						new DataContractSerializer(settings.GetType()).WriteObject(memoryStream, settings);
						memoryStream.Position = 0;
						// The blob is inserted before the step row so that obblobnum already
						// points to it when the step is written; without settings, obblobnum keeps
						// the value sent in.
						ssDataObject.obblobnum = dataAccess.InsertSettings(memoryStream);
					}
				}

				Log(context.Session, string.Format("Adding location information for Status Step # '{0}'", ssDataObject.statusstepnum));
				scanprocessxss position = commandData.GetDataObject<scanprocessxss>();

				if (position != null)
				{
					// The position row takes the mapped queue and step IDs, so whatever IDs it
					// arrived with are replaced.
					position.scanprocessxsqnum = ssDataObject.scanprocessxsqnum;
					position.statusstepnum = ssDataObject.statusstepnum;

					dataAccess.Insert(position);
				}

				Log(context.Session, string.Format("Adding custom process settings for Status Step # '{0}'", ssDataObject.statusstepnum));
				IEnumerable<sqbatchcustom> queueSettings = commandData.GetDataObjects<sqbatchcustom>();
				queueSettings.SafeForEach(setting =>
				{
					setting.statusstepnum = ssDataObject.statusstepnum;
					// Each queue number goes through TryGetAllocateID under SoftwareQueue, while
					// the step number is the newly mapped one.
					setting.queuenum = context.TryGetAllocateID(RepositoryItemType.SoftwareQueue, setting.queuenum);
				});

				dataAccess.InsertStepCustomProcessSettings(queueSettings);

				Log(context.Session, string.Format("Adding Status Step # '{0}' for custom process # '{1}'", ssDataObject.statusstepnum, ssDataObject.scanprocessxsqnum));
				// The step row is written last, after all the records that refer to it.
				dataAccess.Insert(ssDataObject);
			}
		}

		private void updateStatusStep(ScanProcessRepositoryDataAccess dataAccess, ServerRepositoryCommandData commandData, SaveContext context)
		{
			statusstep ssDataObject = commandData.GetDataObject<statusstep>();

			if (ssDataObject != null)
			{
				ssDataObject.statusstepnum = context.AllocateIDIfRequired(ItemType, 0, ssDataObject.statusstepnum);
				// As on create, the queue ID is remapped here under the custom process queue item type.
				ssDataObject.scanprocessxsqnum = context.AllocateIDIfRequired(RepositoryItemType.ScanProcessXSQueue, 0, ssDataObject.scanprocessxsqnum);

				Log(context.Session, string.Format("Updating settings for Status Step # '{0}'", ssDataObject.statusstepnum));

				// When the incoming step has an obblobnum of 0, the stored blob ID is looked up,
				// so the new settings overwrite the existing blob.
				if (ssDataObject.obblobnum == 0)
					ssDataObject.obblobnum = dataAccess.GetStatusStepBlobID(ssDataObject.statusstepnum);

				BatchDocumentStepSettings settings = commandData.GetObject<BatchDocumentStepSettings>();

				if (null == settings)
				{
					using (Stream blobStream = commandData.GetBlobStream("settings"))
					{
						if (blobStream != null)
						{
							XmlSerializer serializer = new XmlSerializer(typeof(BatchDocumentStepSettings));

							using (XmlReader xmlReader = XmlReader.Create(blobStream, new XmlReaderSettings() { DtdProcessing = DtdProcessing.Ignore, XmlResolver = null }))
							{
								settings = serializer.Deserialize(xmlReader) as BatchDocumentStepSettings;
							}
						}
					}
				}

				if (settings != null)
				{
					using (MemoryStream memoryStream = new MemoryStream())
					{
						new DataContractSerializer(settings.GetType()).WriteObject(memoryStream, settings);
						memoryStream.Position = 0;
						dataAccess.UpdateSettings(ssDataObject.obblobnum, memoryStream);
					}
				}

				Log(context.Session, string.Format("Updating location information for Status Step # '{0}'", ssDataObject.statusstepnum));
				scanprocessxss position = commandData.GetDataObject<scanprocessxss>();

				// Unlike create, the position is passed on as received, without the step's mapped
				// IDs being copied onto it.
				if (position != null)
				{
					dataAccess.UpdateStatusStepPositionAndStyle(position);
				}

				Log(context.Session, string.Format("Updating custom process settings for Status Step # '{0}'", ssDataObject.statusstepnum));
				IEnumerable<sqbatchcustom> queueSettings = commandData.GetDataObjects<sqbatchcustom>();
				// On update only statusstepnum is set on each row; queuenum is not remapped here
				// as it is on create.
				queueSettings.SafeForEach(setting =>
				{
					setting.statusstepnum = ssDataObject.statusstepnum;
				});

				// The step's custom process settings are replaced with the received set by a call
				// that takes the step ID.
				dataAccess.UpdateStepCustomProcessSettings(ssDataObject.statusstepnum, queueSettings);

				Log(context.Session, string.Format("Updating Status Step # '{0}' for custom process # '{1}", ssDataObject.statusstepnum, ssDataObject.scanprocessxsqnum));
				dataAccess.Update(ssDataObject);
			}
		}

		private void deleteStatusStep(ScanProcessRepositoryDataAccess dataAccess, ServerRepositoryCommandData commandData, SaveContext context)
		{
			// A missing "ID" reads as 0; if no step matches, nothing is deleted.
			statusstep ssDataObject = dataAccess.GetStatusStepByID(commandData.GetProperty<long>("ID", 0));

			if (ssDataObject != null)
			{
				Log(context.Session, string.Format("Deleting settings for Status Step # '{0}'", ssDataObject.statusstepnum));
				// The blob ID is read before the step row is deleted, while the row that holds it
				// still exists.
				long settingsID = dataAccess.GetStatusStepBlobID(ssDataObject.statusstepnum);
				dataAccess.DeleteSettings(settingsID);

				Log(context.Session, string.Format("Deleting location information for Status Step # '{0}'", ssDataObject.statusstepnum));
				dataAccess.DeleteLocation(ssDataObject.statusstepnum);

				Log(context.Session, string.Format("Deleting Status Step # '{0}' for custom process # '{1}", ssDataObject.statusstepnum, ssDataObject.scanprocessxsqnum));
				// Order: settings blob, location, step row, custom process settings, then user
				// group links; each later call uses only the step ID kept in memory.
				dataAccess.Delete(ssDataObject);

				Log(context.Session, string.Format("Deleting custom process settings for Status Step # '{0}'", ssDataObject.statusstepnum, ssDataObject.scanprocessxsqnum));
				dataAccess.DeleteStepCustomProcessSettings(ssDataObject.statusstepnum);

				Log(context.Session, string.Format("Removing all User Group Links from status step # '{0}'", ssDataObject.statusstepnum));
				dataAccess.RemoveUserGroupLinkByStepID(ssDataObject.statusstepnum);
			}
		}

		private void addUserGroupToStatusStep(ScanProcessRepositoryDataAccess dataAccess, ServerRepositoryCommandData commandData, SaveContext context)
		{
			// The step ID is mapped through the SaveContext, while the user group ID is used
			// exactly as received.
			long statusStepID = context.AllocateIDIfRequired(ItemType, 0, commandData.GetProperty<long>("ID", 0));
			long userGroupID = commandData.GetProperty<long>("UserGroupID", 0);

			Log(context.Session, string.Format("Adding User Group #'{0}' to status step # '{1}'", userGroupID, statusStepID));
			dataAccess.SaveStepToUserGroupLink(statusStepID, userGroupID, 1);
		}

		private void removeUserGroupFromStatusStep(ScanProcessRepositoryDataAccess dataAccess, ServerRepositoryCommandData commandData, SaveContext context)
		{
			long statusStepID = context.AllocateIDIfRequired(ItemType, 0, commandData.GetProperty<long>("ID", 0));
			long userGroupID = commandData.GetProperty<long>("UserGroupID", 0);

			Log(context.Session, string.Format("Removing User Group #'{0}' from status step # '{1}'", userGroupID, statusStepID));
			dataAccess.RemoveStepToUserGroupLink(statusStepID, userGroupID, 1);
		}

		/// <summary>
		/// Only the position and style row is updated; no IDs are mapped, so the row must already
		/// carry stored IDs.
		/// </summary>
		private void addOrUpdateStatusStepGraphicalStyle(ScanProcessRepositoryDataAccess dataAccess, ServerRepositoryCommandData commandData)
		{
			scanprocessxss position = commandData.GetDataObject<scanprocessxss>();

			if (position != null)
			{
				dataAccess.UpdateStatusStepPositionAndStyle(position);
			}
		}
	}
}
