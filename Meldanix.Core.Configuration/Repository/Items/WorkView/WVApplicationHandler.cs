/*
 * Handles the repository's application item: it turns application rows, their workspace scripts
 * and their links to user groups, filter bars, mobile apps and classes into repository data, and
 * it applies the save commands that change applications. Serialize and SerializeRelationships each
 * load whole tables in a few grouped queries and then split the rows by application id, which
 * avoids a query per application. Saving runs in phases: Validate checks a lock on an existing
 * application, ExecuteAlterCommand deletes the application's classes while recording what
 * succeeded in a memento, RollBackAlterCommand reverts those recorded queries, and ExecuteCommand
 * dispatches the remaining commands. Every id taken from command data passes through the save
 * context's AllocateIDIfRequired before any query uses it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Core.Configuration.Repository.Data;
using Meldanix.Common.Core.Configuration.Repository;
using Meldanix.Common.Core.Repository;
using Meldanix.Configuration;
using Meldanix.Configuration.Repository;
using Meldanix.Data;
using Meldanix.Data.DynamicQuery;
using Meldanix.Logging;
using FenteLor;
using Meldanix.Types;
using Meldanix.WorkView;
using Meldanix.Core.Configuration.Repository.Items.WorkView;
using Microsoft.Extensions.Logging;
using Meldanix.Core.Configuration.Repository.Items.WorkView.DataObjectContainer;
using Meldanix.Core.Configuration.Repository.Items.WorkView.WVDataBaseValidation;

namespace Meldanix.Core.Configuration.Repository.Items.WorkView
{
	/// <summary>
	/// The attributes declare the item type, its table with its id and name columns, and each
	/// command this handler accepts; a new command case in ExecuteCommand needs its own attribute
	/// here too.
	/// </summary>
	[RepositoryItem(RepositoryItemTypeGroup.Category, RepositoryItemType.Application, typeof(rmapplication), "rmapplicationid", "rmapplicationname")]
	[RepositoryCommand(RepositoryCommandType.SaveApplicationItem)]
	[RepositoryCommand(RepositoryCommandType.UpdateApplicationItem)]
	[RepositoryCommand(RepositoryCommandType.AddExistingClassToApplication)]
	[RepositoryCommand(RepositoryCommandType.RemoveClassFromApplication)]
	[RepositoryCommand(RepositoryCommandType.DeleteApplication)]
	[RepositoryCommand(RepositoryCommandType.AddUserGroupToApplication)]
	[RepositoryCommand(RepositoryCommandType.RemoveUserGroupFromApplication)]
	[RepositoryCommand(RepositoryCommandType.UpdateApplicationClassSequence)]
	[RepositoryCommand(RepositoryCommandType.UpdateApplicationFilterBarSequence)]
	[RepositoryCommand(RepositoryCommandType.SetClassPositionOnLayout)]
	class WVApplicationHandler : WVRepositoryItemBase
	{
		/// <summary>
		/// Object type stored in rmunityscript.OBJECTTYPE for scripts attached to an application;
		/// Serialize filters on it and DeleteWVApplication deletes by it together with the
		/// application id as OBJECTKEY.
		/// </summary>
		private const long WorkspaceScriptObjectType = 1L;
		/// <summary>
		/// Security object type passed to DeleteSecurityEntries for each filter bar removed with an
		/// application.
		/// </summary>
		private const long FilterBarSecurityObjectType = 9L;

		public WVApplicationHandler(RepositoryItemAttribute attrib)
			: base(attrib)
		{
		}

		/// <summary>
		/// Builds one item per application that passes the context's initial where clause, holding
		/// the application row plus its workspace scripts.
		/// </summary>
		public override RepositoryItemDataList Serialize(Session session, RepositoryDataAccess dataAccess, SerializationContext context)
		{
			RepositoryItemDataList items = new RepositoryItemDataList(ItemType);

			//kind of a big query but also pretty fast and lot of memory and assembly time saved over using loadinforelateddataobjects or orderdataobjects for each object
			DynamicQuery consolidatedQuery2 = new DynamicQuery();

			// One query loads the workspace scripts of every application at once; grouping by
			// OBJECTKEY below splits them per application.
			consolidatedQuery2.Add(Select.From<rmunityscript>().End);

			consolidatedQuery2.Add(Where.Column(rmunityscript.Columns.OBJECTTYPE).Equals.ConstantValue(WorkspaceScriptObjectType).End);

			// Keys are OBJECTKEY values, so two scripts with OBJECTKEY 5 land in one list under
			// key 5, and an application with no scripts has no entry at all.
			Dictionary<long, List<rmunityscript>> unityScriptDictionary = dataAccess.LoadRelatedDataObjects<rmunityscript>(rmunityscript.Columns.OBJECTKEY, consolidatedQuery2);
	
			//get all applications
			List<rmapplication> apps = dataAccess.LoadAll2<rmapplication>(this.BuildInitialSerializeWhereClause<rmapplication>(context), dataAccess.DataSourceName).ToList();
			foreach (rmapplication app in apps)
			{
				try
				{
					ServerRepositoryItemData itemData = new ServerRepositoryItemData(app.rmapplicationid);
					itemData.AddDataObject(app);

					List<rmunityscript> unityscripts;
					// TryGetValue keeps applications without scripts valid: application 6 with no
					// entry still gets an item holding only its row.
					if (unityScriptDictionary.TryGetValue(app.rmapplicationid, out unityscripts))
					{
						itemData.AddDataObjects(unityscripts);
					}

					items.AddItem(itemData);
				}
				catch (Exception ex)
				{
					// The failing application id is logged before rethrowing, so one bad
					// application stops the whole serialization but leaves its id in the log.
					ConfigurationLog.Write("An error occurred while serializing " + ItemType + " with ID: " + app.rmapplicationid);
					ConfigurationLog.Write(ex);
					throw;
				}
			}

			return items;
		}

		/// <summary>
		/// Chooses the query by relationship key; keys not handled here fall through to the base
		/// class at the end.
		/// </summary>
		public override RepositoryRelationshipItemDataList SerializeRelationships(Session session, RepositoryDataAccess dataAccess,
			SerializationContext context, RepositoryRelationshipKey relationshipKey)
		{
			if (relationshipKey == RelationshipKeys.WorkView.Application.UserGroup)
			{
				RepositoryRelationshipItemDataList relationships = new RepositoryRelationshipItemDataList(ItemType, relationshipKey);
				DynamicQuery userGroupQuery = new DynamicQuery();
				userGroupQuery.Add(Select.From<rmusergobject>().End);
				// Only user-group rows whose object type is WV_APP belong to applications; the
				// same table holds rows for other object types.
				userGroupQuery.Add(Where.Column(rmusergobject.Columns.RMOBJECTTYPE).Equals.ConstantValue((long)Meldanix.WorkView.ObjectType.WV_APP).End);
				Dictionary<long, List<rmusergobject>> userGroupObjects = dataAccess.LoadRelatedDataObjects<rmusergobject>(rmusergobject.Columns.RMOBJECTKEY, userGroupQuery);
				// Each dictionary key is an application id, and each item is built with that id
				// while AddRelationships receives the whole dictionary plus a callback that copies
				// the group number and rights into each element.
				foreach (KeyValuePair<long, List<rmusergobject>> pair in userGroupObjects)
				{
					RepositoryRelationshipItemData itemData = new RepositoryRelationshipItemData(pair.Key);
					itemData.AddRelationships<rmusergobject>(userGroupObjects, (ele, ugObj) =>
					{
						ele["ID"] = ugObj.usergroupnum;
						ele["Rights"] = ugObj.rights;
					});
					relationships.AddItem(itemData);
				}
				return relationships;
			}
			if (relationshipKey == RelationshipKeys.WorkView.Application.FilterBar)
			{
				DynamicQuery filterBarQuery = new DynamicQuery();
				filterBarQuery.Add(Select.From<rmapplicationfilterbars>().End);
				// Ordering by application id and then sequence lets each application's filter-bar
				// id list come back in display order, which CreateRelationshipList preserves.
				filterBarQuery.Add(Order.AscendingBy.Column(rmapplicationfilterbars.Columns.RMAPPLICATIONID).End);
				filterBarQuery.Add(Order.AscendingBy.Column(rmapplicationfilterbars.Columns.SEQUENCEID).End);
				Dictionary<long, List<long>> filterBarIds = dataAccess.LoadRelationshipIDs<rmapplicationfilterbars>(rmapplicationfilterbars.Columns.RMAPPLICATIONID, rmapplicationfilterbars.Columns.FILTERBARID, filterBarQuery);
				return CreateRelationshipList(relationshipKey, filterBarIds);
			}
			if (relationshipKey == RelationshipKeys.WorkView.Application.MobileApp)
			{
				DynamicQuery mobileAppQuery = new DynamicQuery();
				mobileAppQuery.Add(Select.From<rmmobileapp>().End);
				// Mobile apps have no sequence column, so they are ordered by their own id within
				// each application.
				mobileAppQuery.Add(Order.AscendingBy.Column(rmmobileapp.Columns.RMAPPLICATIONID).End);
				mobileAppQuery.Add(Order.AscendingBy.Column(rmmobileapp.Columns.MOBILEAPPID).End);
				Dictionary<long, List<long>> mobileAppIds = dataAccess.LoadRelationshipIDs<rmmobileapp>(rmmobileapp.Columns.RMAPPLICATIONID, rmmobileapp.Columns.MOBILEAPPID, mobileAppQuery);
				return CreateRelationshipList(relationshipKey, mobileAppIds);
			}			
			if (relationshipKey == RelationshipKeys.WorkView.Application.Class)
			{
				RepositoryRelationshipItemDataList relationships = new RepositoryRelationshipItemDataList(ItemType, relationshipKey);
				DynamicQuery classQuery = new DynamicQuery();
				classQuery.Add(Select.From<rmapplicationclasses>().End);
				// Classes are ordered by sequence so the relationship list matches the order set
				// by UpdateApplicationClassSequence.
				classQuery.Add(Order.AscendingBy.Column(rmapplicationclasses.Columns.RMAPPLICATIONID).End);
				classQuery.Add(Order.AscendingBy.Column(rmapplicationclasses.Columns.SEQUENCEID).End);
				Dictionary<long, List<long>> classIds = dataAccess.LoadRelationshipIDs<rmapplicationclasses>(rmapplicationclasses.Columns.RMAPPLICATIONID, rmapplicationclasses.Columns.CLASSID, classQuery);
				// Layout positions are loaded for all applications with no where or order clause
				// and grouped by application id; the lambda below picks the entry for each class.
				Dictionary<long, List<rmappclasspositions>> id2ClassPositionList = dataAccess.LoadRelatedDataObjects<rmappclasspositions>(rmappclasspositions.Columns.APPLICATIONID, (Meldanix.Data.Legacy.WhereClause)null, (Meldanix.Data.Legacy.OrderClause)null);
				foreach (KeyValuePair<long, List<long>> pair in classIds)
				{
					RepositoryRelationshipItemData itemData = new RepositoryRelationshipItemData(pair.Key);
					itemData.AddRelationships<long>(classIds, (ele, clsid) =>
					{
						rmappclasspositions appClassPosition = null;
						List<rmappclasspositions> classPositionList;
						if (id2ClassPositionList.TryGetValue(pair.Key, out classPositionList))
						{
							// The position is matched on both application (the dictionary key) and
							// class id, since one class can sit in several applications at
							// different places.
							appClassPosition = classPositionList.FirstOrDefault(o => o.classid == clsid);
						}
						ele["ID"] = clsid;
						// A class with no stored position is reported at 0,0: for class 12 in
						// application 3 with no rmappclasspositions row, X and Y are both 0.
						ele["X"] = appClassPosition != null ? appClassPosition.xpos : 0;
						ele["Y"] = appClassPosition != null ? appClassPosition.ypos : 0;
					});
					relationships.AddItem(itemData);
				}
				return relationships;
			}
			return base.SerializeRelationships(session, dataAccess, context, relationshipKey);
		}

		/// <summary>
		/// Runs only for DeleteApplication; other commands pass through without effect here. It
		/// removes the application's classes through WVClassHandler so their queries are recorded
		/// in the memento, then removes install mappings and mobile apps.
		/// </summary>
		public override void ExecuteAlterCommand(RepositoryItemType commandItemType, RepositoryCommandType command, SaveContext context, RepositoryCommandData commandData, AlterCommandMemento alterQueryMemento)
		{
			WVRepositoryDataAccess dataAccess = context.GetDataAccess<WVRepositoryDataAccess>();

			// The id comes from the "ApplicationID" property, the same key DeleteWVApplication
			// reads later in ExecuteCommand.
			long applicationId = context.AllocateIDIfRequired(RepositoryItemType.Application, 0, commandData.GetProperty("ApplicationID", 0L));
			// if deleting the app, we need to delete the classes as well
			if (command == RepositoryCommandType.DeleteApplication)
			{
				// NOTE: if a class is being created and it has already been marked for delete then we should get 
				// the record for the ID and the necessary information to delete it. 
				DynamicQuery classForAppQuery = new DynamicQuery();
				classForAppQuery.Add(Select.From<rmapplicationclasses>().End);
				classForAppQuery.Add(Where.Column(rmapplicationclasses.Columns.RMAPPLICATIONID).Equals.ConstantValue(applicationId).End);

				// Reads the class links of the application before anything is deleted, since these
				// rows are the only source of the class ids.
				IEnumerable<rmapplicationclasses> rmdbAppClassObj = dataAccess.GetWVConfigurationObjectByIDList<rmapplicationclasses>(classForAppQuery, dataAccess.DataSourceName);
				if (rmdbAppClassObj.Count() > 0)
				{
					//not real classIds, aliased version. names are important
					List<WVClass> appClassIdList = new List<WVClass>();

					foreach (long classId in rmdbAppClassObj.Select(x => x.classid))
					{
						IList<rmclass> currentWVClasses = null;

						//this keeps track of the alias and does not alias twice
						WVClass wvClass = context.AllocateWVClassIfRequired(classId, dataAccess);

						// The class type decides when the class may be deleted: base extension
						// classes are held back, every other type is deleted immediately with its
						// own type.
						var classType = WVUtilities.GetClassType(wvClass, dataAccess, context, out currentWVClasses);

						//base extension classes have no tables (but will have individual forms in the app)
						//they must be deleted last because they have children
						//the application needs to be whatever object it is currently one from
						if (classType == WVClassType.BaseExtensionClass)
						{
							appClassIdList.Add(wvClass);
						}
						else
						{
							WVClassHandler.DeleteClassAlterCommnad(wvClass, context, alterQueryMemento, classType);
						}
					}


					// Base extension classes are deleted only after all others, and with the
					// StandardClass type rather than the type found above.
					foreach (WVClass wvClass in appClassIdList)
					{
						WVClassHandler.DeleteClassAlterCommnad(wvClass, context, alterQueryMemento, WVClassType.StandardClass);
					}
				}

				// Remove connected ApplicationInstallMappings
				deleteApplicationInstallMappings(dataAccess, applicationId);

				//remove mobile entries
				deleteMobileApplications(dataAccess, applicationId);
			}
		}

		/// <summary>
		/// Failures here are logged at Error level and swallowed, so a problem with install
		/// mappings never stops the application delete.
		/// </summary>
		private void deleteApplicationInstallMappings(WVRepositoryDataAccess dataAccess, long applicationId)
		{
			try
			{
				IModifierQuery deleteQuery = Meldanix.Data.Delete<rmappinstallmap>.Where
										.Column(rmappinstallmap.Columns.APPLICATIONID).Equals.ConstantValue(applicationId)
									.EndQuery;
				dataAccess.DeleteWVConfigurationObjects<rmappinstallmap>(deleteQuery, dataAccess.DataSourceName);
			}
			catch (Exception ex)
			{
				ErrorViewerWriter.Write(ex, null, Microsoft.Extensions.Logging.LogLevel.Error);
			}
		}

		/// <summary>
		/// Unlike the install mappings, this has no catch: an exception from deleting a mobile app
		/// propagates to the caller.
		/// </summary>
		private void deleteMobileApplications(WVRepositoryDataAccess dataAccess, long applicationId)
		{
			List<rmmobileapp> rmMobileApps = dataAccess.GetWVConfigurationObjectByIDList<rmmobileapp>(rmmobileapp.Columns.RMAPPLICATIONID, applicationId).ToList();
			foreach(rmmobileapp rmMobileApp in rmMobileApps)
			{
				WVMobileAppHandler.DeleteMobileApplication(dataAccess, rmMobileApp);
			}
		}

		/// <summary>
		/// Reverts only the queries the memento lists as successful; when none ran, nothing is sent
		/// to the data access.
		/// </summary>
		public override void RollBackAlterCommand(RepositoryItemType commandItemType, RepositoryCommandType command, SaveContext context, RepositoryCommandData commandData, AlterCommandMemento memento)
		{
			WVRepositoryDataAccess dataAccess = context.GetDataAccess<WVRepositoryDataAccess>();

			// Executing those queries should never throw.  This should handle a crash in the save container.
			if (memento.SuccessfulAlterQueries.Count > 0)
			{
				dataAccess.RollBackAlterQueries(memento.SuccessfulAlterQueries);
			}
		}

		/// <summary>
		/// Resolves the application's own ids first, when the command carries an application row,
		/// then dispatches on the command; every path returns ExecuteCommandResults.None.
		/// </summary>
		public override ExecuteCommandResults ExecuteCommand(RepositoryItemType commandItemType, RepositoryCommandType command,
			SaveContext context, ServerRepositoryCommandData commandData, System.Threading.CancellationToken cancellation, IProgress<RepositoryProgressInfo> progress)
		{
			WVRepositoryDataAccess dataAccess = context.GetDataAccess<WVRepositoryDataAccess>();
			rmapplication application = commandData.GetDataObject<rmapplication>();
			if (null != application)
			{
				// The problem here is that the ApplicationID property has value 0 when creating/saving an application
				application.rmapplicationid = context.AllocateIDIfRequired(RepositoryItemType.Application, 0, application.rmapplicationid);
				// The default catalog, default filter and calendar ids are resolved the same way,
				// so references to items created in the same save point at their final ids.
				application.defaultcatalogid = context.AllocateIDIfRequired(RepositoryItemType.Catalog, 0, application.defaultcatalogid);
				application.defaultfilterid = context.AllocateIDIfRequired(RepositoryItemType.Filter, 0, application.defaultfilterid);
				application.calendarid = context.AllocateIDIfRequired(RepositoryItemType.Calendar, 0, application.calendarid);
			}
			// Commands that do not carry an rmapplication read their ids from properties instead,
			// under "AppID" or "ApplicationID" depending on the command.
			switch (command)
			{
				case RepositoryCommandType.SaveApplicationItem:
					dataAccess.CreateWVConfigurationObject(application);
					break;
				case RepositoryCommandType.UpdateApplicationItem:
					dataAccess.UpdateWVConfigurationObject(application);
					break;
				case RepositoryCommandType.AddExistingClassToApplication:
					AddExistingClassToApplication(context, commandData);
					break;
				case RepositoryCommandType.RemoveClassFromApplication:
					RemoveClassFromApplication(context, commandData);
					break;
				case RepositoryCommandType.DeleteApplication:
					//NOTE: There is an EC: if a delete happens during a syncUp session, the users in that session
					//could be left with an app that does not exist. The stores would need to not allow versioning or create... annoying to create for this
					//one outlier scenario
					DeleteWVApplication(context, commandData);
					break;
				case RepositoryCommandType.AddUserGroupToApplication:
					// User-group links use the WV_APP object type and the "ApplicationID"
					// property, which matches the rows SerializeRelationships reads back.
					AddUserGroupToItem(context, commandData, (long)Meldanix.WorkView.ObjectType.WV_APP, RepositoryItemType.Application, "ApplicationID");
					break;
				case RepositoryCommandType.RemoveUserGroupFromApplication:
					RemoveUserGroupFromItem(context, commandData, (long)Meldanix.WorkView.ObjectType.WV_APP, RepositoryItemType.Application, "ApplicationID");
					break;
				case RepositoryCommandType.UpdateApplicationClassSequence:
					UpdateApplicationClassSequence(context, commandData);
					break;
				case RepositoryCommandType.UpdateApplicationFilterBarSequence:
					UpdateApplicationFilterBarSequence(context, commandData);
					break;
				case RepositoryCommandType.AddUnityScriptEventWorkspace:
					SetUnityScriptEventActiveStatus(Meldanix.WorkView.ObjectType.WV_APP, context, commandData);
					break;
				case RepositoryCommandType.DeleteUnityScriptEventWorkspace:
					DeleteUnityScriptEvent(Meldanix.WorkView.ObjectType.WV_APP, context, commandData);
					break;
				case RepositoryCommandType.SetClassPositionOnLayout:
					SetClassPositionOnLayout(context, commandData);
					break;
			}
			return ExecuteCommandResults.None;
		}

		
		/// <summary>
		/// Checks only existing applications: a command without an application row, or whose id is
		/// zero or less, gets null back.
		/// </summary>
		public override CommandValidationError Validate(RepositoryItemType commandItemType, RepositoryCommandType command, SaveContext context, RepositoryCommandData commandData)
		{
			WVRepositoryDataAccess dataAccess = context.GetDataAccess<WVRepositoryDataAccess>();
			var application = commandData.GetDataObject<rmapplication>();
			if (application is not null)
			{
				var applicationId = application.rmapplicationid;
				if (applicationId > 0)
				{
					return ApplicationLockValidation.ValidateApplication(dataAccess, applicationId);
				}
			}

			return null;
		}

        /// <summary>
        /// Rewrites the sequence of each filter bar in the given order, numbering from 1: for
        /// Sequence [30, 10, 20], filter bar 30 gets 1, 10 gets 2 and 20 gets 3. An empty array
        /// updates nothing.
        /// </summary>
        private void UpdateApplicationFilterBarSequence(SaveContext context, RepositoryCommandData commandData)
        {
            WVRepositoryDataAccess dataAccess = context.GetDataAccess<WVRepositoryDataAccess>();
            long applicationId = context.AllocateIDIfRequired(RepositoryItemType.Application, 0, commandData.GetProperty("AppID", 0L));
            long[] sequence = commandData.GetInt64ArrayProperty("Sequence");


            for (int i = 0; i < sequence.Length; i++)
            {

                // Each id is resolved through the save context before use, so filter bars created
                // earlier in the same save are matched by their final id.
                long filterbarid = context.AllocateIDIfRequired(RepositoryItemType.FilterBar, 0, sequence[i]);
                // The row object only carries the new sequence value into the update query; it is
                // never saved itself.
                rmapplicationfilterbars appfilterbars = new rmapplicationfilterbars();
                appfilterbars.sequenceid = i + 1;

                // The update matches both application and filter bar id, so the same filter bar in
                // another application keeps its own sequence.
                IModifierQuery queryForNewWFFilter = Meldanix.Data.Update<rmapplicationfilterbars>.Set
                    .Column(rmapplicationfilterbars.Columns.SEQUENCEID).Equals.ConstantValue(appfilterbars.sequenceid)
                    .Where
                         .Column(rmapplicationfilterbars.Columns.RMAPPLICATIONID).Equals.ConstantValue(applicationId)
                         .And.Column(rmapplicationfilterbars.Columns.FILTERBARID).Equals.ConstantValue(filterbarid).EndQuery;
                dataAccess.UpdateWVConfigurationObjectLegacy(dataAccess.DataSourceName, queryForNewWFFilter);
            }
        }

        /// <summary>
        /// Same scheme as the filter-bar version, for class links: position in Sequence plus one
        /// becomes the class's sequence id within this application only.
        /// </summary>
        private void UpdateApplicationClassSequence(SaveContext context, RepositoryCommandData commandData)
        {
            WVRepositoryDataAccess dataAccess = context.GetDataAccess<WVRepositoryDataAccess>();
            long applicationId = context.AllocateIDIfRequired(RepositoryItemType.Application, 0, commandData.GetProperty("AppID", 0L));
            long[] sequence = commandData.GetInt64ArrayProperty("Sequence");
           

            for(int i = 0; i< sequence.Length; i++)
            {
             
                long classId = context.AllocateIDIfRequired(RepositoryItemType.Class, 0, sequence[i]);
                rmapplicationclasses appClass = new rmapplicationclasses();
                appClass.sequenceid =  i+1;

                IModifierQuery queryForNewWFTask = Meldanix.Data.Update<rmapplicationclasses>.Set
                    .Column(rmapplicationclasses.Columns.SEQUENCEID).Equals.ConstantValue(appClass.sequenceid)
                    .Where
                        .Column(rmapplicationclasses.Columns.RMAPPLICATIONID).Equals.ConstantValue(applicationId)
                        .And.Column(rmapplicationclasses.Columns.CLASSID).Equals.ConstantValue(classId).EndQuery;
				dataAccess.UpdateWVConfigurationObjectLegacy(dataAccess.DataSourceName, queryForNewWFTask);
			}
		}

		/// <summary>
		/// Creates a new link row with its own generated id and appends the class to the end of the
		/// application's class list.
		/// </summary>
		private void AddExistingClassToApplication(SaveContext context, RepositoryCommandData commandData)
		{
			WVRepositoryDataAccess dataAccess = context.GetDataAccess<WVRepositoryDataAccess>();
			long applicationId = context.AllocateIDIfRequired(RepositoryItemType.Application, 0, commandData.GetProperty("AppID", 0L));
			long classId = context.AllocateIDIfRequired(RepositoryItemType.Class, 0, commandData.GetProperty("ClassID", 0L));
			long applicationClassId = dataAccess.GenerateWorkViewID(TableDefinitionManager.GetTableDefinition<rmapplicationclasses>(false).TableName);
			rmapplicationclasses appClass = new rmapplicationclasses();
			appClass.rmapplicationclassid = applicationClassId;
            appClass.rmapplicationid = applicationId;
            appClass.classid = classId;
            // The new sequence is the largest existing one for this application plus one: with
            // sequences 1 to 4 already present, the class gets 5.
            appClass.sequenceid = dataAccess.GetMaximumSequenceId<rmapplicationclasses>(rmapplicationclasses.Columns.RMAPPLICATIONID, applicationId) + 1;

            dataAccess.CreateWVConfigurationObject(appClass);
		}

		/// <summary>
		/// Removes the class's link and its layout position for this application only; the class
		/// itself and its links to other applications are untouched.
		/// </summary>
		private void RemoveClassFromApplication(SaveContext context, RepositoryCommandData commandData)
		{
			WVRepositoryDataAccess dataAccess = context.GetDataAccess<WVRepositoryDataAccess>();
			long applicationId = context.AllocateIDIfRequired(RepositoryItemType.Application, 0, commandData.GetProperty("AppID", 0L));
			long classId = context.AllocateIDIfRequired(RepositoryItemType.Class, 0, commandData.GetProperty("ClassID", 0L));

			IModifierQuery query = Meldanix.Data.Delete<rmapplicationclasses>.Where
										.Column(rmapplicationclasses.Columns.CLASSID).Equals.ConstantValue(classId)
										.And.Column(rmapplicationclasses.Columns.RMAPPLICATIONID).Equals.ConstantValue(applicationId)
									.EndQuery;
			dataAccess.DeleteWVConfigurationObjects<rmapplicationclasses>(query, dataAccess.DataSourceName);

			IModifierQuery deleteIndexEntryQuery = Meldanix.Data.Delete<rmappclasspositions>.Where
										.Column(rmappclasspositions.Columns.CLASSID).Equals.ConstantValue(classId)
										.And.Column(rmappclasspositions.Columns.APPLICATIONID).Equals.ConstantValue(applicationId)
									.EndQuery;

			dataAccess.DeleteWVConfigurationObjects<rmappclasspositions>(deleteIndexEntryQuery, dataAccess.DataSourceName);

			//recalculate sequence ids (for the class list view)
			WVClassHandler.RefreshApplicationClassSequenceIds(applicationId, dataAccess);
		}

		/// <summary>
		/// Deletes an application and everything hanging off it, in an order where dependent rows
		/// go before the rows their ids were read from: classes, class links, filter-bar items and
		/// filter bars, filter-bar links, layout positions, scripts, the application row and its
		/// security entries.
		/// </summary>
		private void DeleteWVApplication(SaveContext context, RepositoryCommandData commandData)
		{
			WVRepositoryDataAccess dataAccess = context.GetDataAccess<WVRepositoryDataAccess>();
			//will be allocated already
			long applicationId = context.AllocateIDIfRequired(RepositoryItemType.Application, 0, commandData.GetProperty("ApplicationID", 0L));

			// NOTE: if a class is being created and it has already been marked for delete then we should get 
			// the record for the ID and the necessary information to delete it. 
			DynamicQuery classForAppQuery = new DynamicQuery();
			classForAppQuery.Add(Select.From<rmapplicationclasses>().End);
			classForAppQuery.Add(Where.Column(rmapplicationclasses.Columns.RMAPPLICATIONID).Equals.ConstantValue(applicationId).End);

			// Class ids are read from the link rows, which is why the class delete must run before
			// the link rows are removed below.
			IEnumerable<long> classIdList = dataAccess.GetWVConfigurationObjectByIDList<rmapplicationclasses>(classForAppQuery, dataAccess.DataSourceName).Select(x => x.classid).Cast<long>().ToList();
			if (classIdList.Count() > 0)
			{
				// Class deletion gets both the WorkView data access and a new RepositoryDataAccess
				// built on the context's session.
				WVClassHandler.DeleteClass(classIdList.ToList(), applicationId, dataAccess, new RepositoryDataAccess(context.Session));
			}

			IModifierQuery deleteQueryClasses = Meldanix.Data.Delete<rmapplicationclasses>.Where
										.Column(rmapplicationclasses.Columns.RMAPPLICATIONID).Equals.ConstantValue(applicationId)
									.EndQuery;
			dataAccess.DeleteWVConfigurationObjects<rmapplicationclasses>(deleteQueryClasses, dataAccess.DataSourceName);

			DynamicQuery filterBarsForAppQuery = new DynamicQuery();
			filterBarsForAppQuery.Add(Select.From<rmapplicationfilterbars>().End);
			filterBarsForAppQuery.Add(Where.Column(rmapplicationfilterbars.Columns.RMAPPLICATIONID).Equals.ConstantValue(applicationId).End);
			// Filter-bar ids are also read from the link table, so their items, bars and security
			// entries are removed before the filter-bar links are deleted below.
			IEnumerable<rmapplicationfilterbars> filterbars = dataAccess.GetWVConfigurationObjectByIDList<rmapplicationfilterbars>(filterBarsForAppQuery, dataAccess.DataSourceName);
			if(filterbars.Count() > 0)
			{
				///DELETE ALL ITEMS FROM FILTERBAR ITEM
				dataAccess.DeleteWVConfigurationObjectByIDList<rmfilterbaritem>(rmfilterbaritem.Columns.FILTERBARID, filterbars.Select(x => x.filterbarid));
				///DELETE ALL ITEMS FROM FILTERBAR
				dataAccess.DeleteWVConfigurationObjectByIDList<rmfilterbar>(rmfilterbar.Columns.FILTERBARID, filterbars.Select(x => x.filterbarid));
				foreach (rmapplicationfilterbars filterbar in filterbars)
				{
					///DELETE ALL FILTERBAR SECURITY ENTRIES
					WVRepositoryItemBase.DeleteSecurityEntries(dataAccess, FilterBarSecurityObjectType, filterbar.filterbarid);
				}
			}

			IModifierQuery deleteQueryFilterBars = Meldanix.Data.Delete<rmapplicationfilterbars>.Where
										.Column(rmapplicationfilterbars.Columns.RMAPPLICATIONID).Equals.ConstantValue(applicationId)
									.EndQuery;
			dataAccess.DeleteWVConfigurationObjects<rmapplicationfilterbars>(deleteQueryFilterBars, dataAccess.DataSourceName);

			IModifierQuery deleteQueryClassPositions = Meldanix.Data.Delete<rmappclasspositions>.Where
										.Column(rmappclasspositions.Columns.APPLICATIONID).Equals.ConstantValue(applicationId)
									.EndQuery;
			dataAccess.DeleteWVConfigurationObjects<rmappclasspositions>(deleteQueryClassPositions, dataAccess.DataSourceName);

			// Only scripts of the workspace object type keyed by this application are deleted, the
			// same set Serialize loads for it.
			IModifierQuery deleteScriptEventQuery = Meldanix.Data.Delete<rmunityscript>.Where
										.Column(rmunityscript.Columns.OBJECTTYPE).Equals.ConstantValue(WorkspaceScriptObjectType)
										.And.Column(rmunityscript.Columns.OBJECTKEY).Equals.ConstantValue(applicationId)
									.EndQuery;
			dataAccess.DeleteWVConfigurationObjects<rmunityscript>(deleteScriptEventQuery, dataAccess.DataSourceName);

			IModifierQuery query = Meldanix.Data.Delete<rmapplication>.Where
										.Column(rmapplication.Columns.RMAPPLICATIONID).Equals.ConstantValue(applicationId)
									.EndQuery;
			dataAccess.DeleteWVConfigurationObjects<rmapplication>(query, dataAccess.DataSourceName);

			// Security entries go last, using the WV_APP object type with the application id.
			WVRepositoryItemBase.DeleteSecurityEntries(dataAccess, (long)Meldanix.WorkView.ObjectType.WV_APP, applicationId);
		}

		/// <summary>
		/// Stores a class's position on the application layout; missing "XPos" or "YPos" properties
		/// default to 0, matching the 0 that serialization reports for a class without a position.
		/// </summary>
		private void SetClassPositionOnLayout(SaveContext context, RepositoryCommandData commandData)
		{
			WVRepositoryDataAccess dataAccess = context.GetDataAccess<WVRepositoryDataAccess>();
			long applicationId = context.AllocateIDIfRequired(RepositoryItemType.Application, 0, commandData.GetProperty("AppID", 0L));
			long classId = context.AllocateIDIfRequired(RepositoryItemType.Class, 0, commandData.GetProperty("ClassID", 0L));
			long x = commandData.GetProperty("XPos", 0L);
			long y = commandData.GetProperty("YPos", 0L);


			dataAccess.SetClassPositionOnLayout(applicationId, classId, x, y);
		}

	}
}
