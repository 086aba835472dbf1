/*
 * Creates a ShareBase folder for a workflow item by building a client and profile from the task
 * configuration and handing the work to CreateShareBaseFolderTask. The synchronous Execute blocks
 * on ExecuteAsync. ExecuteAsync resolves the configured profile, decrypts its secret for the
 * session's data source, and builds the client, module, adapted profile and keyword adaptor that
 * the folder task needs. The adapter passes the stored profile through but replaces its token with
 * the decrypted one. The action itself always returns ExecutionResult.None, so any failure reaches
 * the workflow only as an exception from setup or from the delegated task.
 */
using Meldanix.Common;
using Meldanix.Workflow;
using Meldanix.Workflow.Tasks;
using System;
using System.Threading.Tasks;
using Meldanix.Core.Workflow.Tasks.Configuration.ShareBase.Actions.CreateShareBaseFolder;
using Meldanix.ShareBaseClient;
using Meldanix.ShareBaseClient.Workflow;
using Meldanix.Workflow.Services;
using Meldanix.Workflow.Internal;


namespace Meldanix.Core.Workflow.Tasks.ShareBase.Actions.CreateShareBaseFolder
{
	using Configuration = Meldanix.Core.Workflow.Tasks.Configuration.ShareBase.Actions.CreateShareBaseFolder.Configuration;

	/// <summary>
	/// Workflow action that creates a ShareBase folder by handing the work to
	/// CreateShareBaseFolderTask with the decrypted profile and client.
	/// </summary>
	internal class Execution : ExecutionBase<Configuration, IWorkItem>
	{
        private readonly ITaskExecutionUtils _taskExecutionUtils;
        private readonly ILegacyWorkflow _legacyWorkflow;
        private readonly IPropertyBagService _propertyBagService;
        /// <summary>
        /// The three services are only stored here and handed on unchanged to
        /// CreateShareBaseFolderTask; the constructor rejects a null for any of them.
        /// </summary>
        public Execution(ITaskExecutionUtils taskExecutionUtils, ILegacyWorkflow legacyWorkflow, IPropertyBagService propertyBagService)
		{
            Guard.VerifyArgumentNotNull(taskExecutionUtils, nameof(taskExecutionUtils));
            Guard.VerifyArgumentNotNull(legacyWorkflow, nameof(legacyWorkflow));
            Guard.VerifyArgumentNotNull(propertyBagService, nameof(propertyBagService));

            _taskExecutionUtils = taskExecutionUtils;
            _legacyWorkflow = legacyWorkflow;
            _propertyBagService = propertyBagService;
        }

		public override ExecutionResult Execute(Meldanix.ISession sessionIn, IWorkItem item, IQueue queue, Configuration configuration, ITaskExecutionArgs args)
		{
			// GetResult rethrows a failure from the folder task as its original exception, not
			// wrapped in an AggregateException.
			return ExecuteAsync(sessionIn, item, queue, configuration, args).GetAwaiter().GetResult();
		}

		private async Task<ExecutionResult> ExecuteAsync(Meldanix.ISession sessionIn, IWorkItem item, IQueue queue, Configuration configuration, ITaskExecutionArgs args)
		{
			Meldanix.Common.Guard.VerifyArgumentNotNull(sessionIn, nameof(sessionIn));
			Meldanix.Common.Guard.VerifyArgumentNotNull(item, nameof(item));
			Meldanix.Common.Guard.VerifyArgumentNotNull(configuration, nameof(configuration));
			Meldanix.Common.Guard.VerifyArgumentNotNull(args, nameof(args));

			// The cast requires the concrete Core.Session. Any other ISession implementation
			// throws InvalidCastException here, before any ShareBase call is made.
			var session = ((Meldanix.Core.Session)sessionIn);
			var toReturn = ExecutionResult.None;
			var resource = Meldanix.Localization.Strings.GetString("STR_CREATE_SB_FOLDER");
			// moduleId goes to GetShareBaseClient as its third argument, the same position where
			// the add-document action passes its user-agent string.
			var moduleId = "Meldanix.OnBase.Workflow.CreateShareBaseFolder";
			var sbProfile = ShareBaseExecutionUtils.GetShareBaseProfileFromConfig(session, configuration.TaskConfiguration, resource);

			// The secret is decrypted once and used both for the client and, as the token, in the
			// profile adapter.
			var decryptedSecretKey = new Core.ShareBase.ShareBaseCryptographyService(session.DataSourceName).Decrypt(sbProfile);
			var sbClient = WorkflowUtilsForShareBase.GetShareBaseClient(sbProfile.URL, decryptedSecretKey, moduleId);
			var adaptedProfile = new ShareBaseProfileAdapter(sbProfile, decryptedSecretKey);
			var sbm = new Meldanix.Applications.ShareBase.ShareBaseModule(session);

			var keywordAdaptor = new ShareBaseKeywordAdaptor(session.DataSourceName);
			var createFolderTask = new CreateShareBaseFolderTask(sbClient, sbm, adaptedProfile, keywordAdaptor, configuration.TaskConfiguration, configuration.PropertyBagType, args.WorkflowTrace, _taskExecutionUtils, _legacyWorkflow, _propertyBagService);
			// The original sessionIn, not the cast session, is passed on. The property bag type
			// and trace travel in the task's constructor rather than in this call.
			await createFolderTask.ExecuteAsync(sessionIn, item, args)
				.ConfigureAwait(false);

			return toReturn;
		}
	}

	/// <summary>
	/// Shows the core ShareBase profile through IShareBaseProfile, with the decrypted secret given
	/// as AuthToken instead of the stored value.
	/// </summary>
	public class ShareBaseProfileAdapter : IShareBaseProfile
	{
		private readonly Core.ShareBase.ShareBaseProfile _sbProfile;
		private readonly string _token;

		/// <summary>
		/// Neither argument is checked for null; a null profile fails only when one of its
		/// properties is read.
		/// </summary>
		public ShareBaseProfileAdapter(Core.ShareBase.ShareBaseProfile sbProfile, string token)
		{
			_sbProfile = sbProfile;
			_token = token;
		}

		/// <summary>
		/// Each property reads the wrapped profile on every access, so any change to that profile's
		/// values shows through. Only AuthToken is fixed when the adapter is built.
		/// </summary>
		public long ID => _sbProfile.ID;
		public string Name => _sbProfile.Name;
		public string URL => _sbProfile.URL;
		public string AuthToken => _token;
		public long DefaultLibraryID => _sbProfile.DefaultLibraryID;
		public bool IsMonitorUpgraded => _sbProfile.IsMonitorUpgraded;

		public string WebhookURL => _sbProfile.WebhookURL;
	}
}
