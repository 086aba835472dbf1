/*
 * Deletes a folder from a ShareBase library for a workflow item, then removes the local monitoring
 * records tied to that folder. Execute blocks on ExecuteAsync. ExecuteAsync resolves the profile
 * from the task configuration, decrypts its secret key and builds a client. It then finds the
 * library, and finds the folder by a path built from the configuration, the item and its
 * properties. Under "DeleteOnlyIfEmpty" it also checks that the folder is empty first. A missing
 * library throws, but a missing or non-empty folder is only traced and flagged through
 * LastExecutionStatus. After a successful remote delete, CleanShareBaseTables clears the import
 * and monitor rows.
 */
using System;
using System.Threading.Tasks;
using Meldanix.Common;
using Meldanix.Core.Workflow.Tasks.Configuration.ShareBase.Actions.DeleteShareBaseFolder;
using Meldanix.ShareBaseClient;
using Meldanix.ShareBaseClient.Workflow;
using Meldanix.ShareBaseSdk;
using Meldanix.ShareBaseSdk.Models;
using Meldanix.Workflow;
using Meldanix.Workflow.Core.Data;
using Meldanix.Workflow.Services;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.ShareBase.Actions.DeleteShareBaseFolder
{
	using Configuration = Meldanix.Core.Workflow.Tasks.Configuration.ShareBase.Actions.DeleteShareBaseFolder.Configuration;
	using Guard = Meldanix.Common.Guard;

	internal class Execution : ExecutionBase<Configuration, IWorkItem>
	{
        private readonly IPropertyBagService _propertyBagService;
        private readonly ITaskExecutionUtils _taskExecutionUtils;

		/// <summary>
		/// Null services are rejected here, so ExecuteAsync can hand them straight to the path
		/// helper without checking them again.
		/// </summary>
		public Execution(IPropertyBagService propertyBagService, ITaskExecutionUtils taskExecutionUtils)
		{
			Guard.VerifyArgumentNotNull(propertyBagService, nameof(propertyBagService));
			Guard.VerifyArgumentNotNull(taskExecutionUtils, nameof(taskExecutionUtils));

			_propertyBagService = propertyBagService;
			_taskExecutionUtils = taskExecutionUtils;
		}

		public override ExecutionResult Execute(Meldanix.ISession sessionIn, IWorkItem item, IQueue queue, Configuration configuration, ITaskExecutionArgs args)
		{
			// GetAwaiter().GetResult() blocks the calling thread until the async work ends and
			// rethrows its original exception rather than wrapping it in an AggregateException.
			return ExecuteAsync(sessionIn, item, queue, configuration, args).GetAwaiter().GetResult();
		}

		private async Task<ExecutionResult> ExecuteAsync(Meldanix.ISession sessionIn, IWorkItem item, IQueue queue, Configuration configuration, ITaskExecutionArgs args)
		{
			Guard.VerifyArgumentNotNull(sessionIn, nameof(sessionIn));
			Guard.VerifyArgumentNotNull(item, nameof(item));
			Guard.VerifyArgumentNotNull(configuration, nameof(configuration));
			Guard.VerifyArgumentNotNull(args, nameof(args));

			// Only a Meldanix.Core.Session works here; any other ISession implementation throws
			// InvalidCastException at this cast.
			var session = (Meldanix.Core.Session) sessionIn;
			// Never reassigned, so every path returns ExecutionResult.None; failures are signalled
			// through LastExecutionStatus or exceptions instead.
			var toReturn = ExecutionResult.None;

			// The localized task name is passed to the profile lookup and prefixes the
			// configuration exception message below.
			var resource = Meldanix.Localization.Strings.GetString("STR_DELETE_SB_FOLDER");

			// Find ShareBase profile in configuration
			var sbProfile = ShareBaseExecutionUtils.GetShareBaseProfileFromConfig(session, configuration.TaskConfiguration, resource);

			var fullFolderPath = ShareBaseExecutionUtils.CreateFullShareBasePath(session, _taskExecutionUtils, _propertyBagService, configuration.TaskConfiguration, args, item, true);

			var moduleId = "Meldanix.OnBase.Workflow.DeleteShareBaseFolder";
			// The decryption service is bound to the session's data source, and the decrypted key
			// is used only to build the client.
			var decryptedSecretKey = new Core.ShareBase.ShareBaseCryptographyService(session.DataSourceName).Decrypt(sbProfile);

			// Get the ShareBase client and library from the profile name and library
			var sbClient = WorkflowUtilsForShareBase.GetShareBaseClient(sbProfile.URL, decryptedSecretKey, moduleId);
			var sbLibrary = ShareBaseExecutionUtils.GetShareBaseLibraryFromConfig(sbClient, session, configuration.TaskConfiguration, args);
			// A missing library counts as a configuration error and stops the task, unlike a
			// missing folder further down.
			if (sbLibrary == null)
			{
				throw new TaskTypeConfigurationException($"{resource}:{Meldanix.Localization.Strings.GetString("STR_SB_LIBRARY_NOT_FOUND")}");
			}

			//find the folder in the ShareBase library
			var sbFolder = ShareBaseExecutionUtils.GetShareBaseFolderFromLibAndPath(sbClient, sbLibrary, fullFolderPath);
			// A missing folder does not throw: the task writes a trace line, sets the status to
			// Error and returns None.
			if (sbFolder == null)
			{
				args.WorkflowTrace.Write("Failed to delete Folder '{0}'. Could not find this folder in ShareBase", fullFolderPath);
				args.LastExecutionStatus = LastExecutionStatus.Error;
				return toReturn;
			}

			//If config specifies delete only if empty, make sure folder has no folders and no documents in it
			bool okToDelete = true;
			// When the key is absent, TryGetValue leaves checkIfEmpty false, so by default the
			// folder is deleted whatever it contains.
			configuration.TaskConfiguration.TryGetValue("DeleteOnlyIfEmpty", out bool checkIfEmpty);
			if (checkIfEmpty)
			{
				// Subfolders and documents are fetched one after the other, and either one having
				// items is enough to block the delete.
				var subFolders = await sbClient.GetSubFoldersAsync(sbFolder.FolderId)
					.ConfigureAwait(false);
				var docs = await sbClient.GetDocumentsInFolderAsync(sbFolder.FolderId)
					.ConfigureAwait(false);

				if (subFolders.HasItems() || docs.HasItems())
				{
					okToDelete = false;
				}
			}

			if (okToDelete)
			{
				try
				{
					// The catch covers both the remote delete and the table cleanup; either
					// failure is traced with the folder ID and rethrown by the bare throw with its
					// stack trace intact.
					await sbClient.DeleteFolderAsync(sbFolder.FolderId)
						.ConfigureAwait(false);
					//cleanup any monitor data related to this folder
					CleanShareBaseTables(sbFolder.FolderId, session, args.WorkflowTrace);
				}
				catch
				{
					args.WorkflowTrace.Write("Error: Failed to delete folder ID {0} from ShareBase", sbFolder.FolderId);
					throw;
				}
			}
			else
			{
				// A non-empty folder is reported like a missing one: trace plus Error status, with
				// no exception.
				args.WorkflowTrace.Write("Failed to delete Folder '{0}'. Folder is not empty", fullFolderPath);
				args.LastExecutionStatus = LastExecutionStatus.Error;
			}

			return toReturn;
		}

		/// <summary>
		/// Reads the monitor IDs linked to folderID, removes the import context and keyword rows
		/// for each one, and only then deletes the monitored-folder rows for folderID. The success
		/// trace is written even when no monitor IDs were found.
		/// </summary>
		private void CleanShareBaseTables(long folderID, Session session, IWorkflowTrace trace)
		{
			var dataAccess = new WFDataAccess(session.DataSourceName);
			var monitoredFolderIDs = dataAccess.GetMonitoredFolderIDs(folderID);
			foreach (var monitoredFolderId in monitoredFolderIDs)
			{
				dataAccess.DeleteDocImportContextForMonitor(monitoredFolderId);
				dataAccess.DeleteDocImportKeywordsForMonitor(monitoredFolderId);
			}

			dataAccess.DeleteMonitoredFolders(folderID);
			trace.Write($"Monitored folder with id '{folderID}', successfully deleted.");
		}
	}
}
