/*
 * Workflow action that cancels Content Composer processes linked to a work item. Execute validates
 * the configured profile, which must have a URL and a REST endpoint, then gathers either the
 * single process named in a property bag value or every process of the item. With processes found,
 * it points the composer service at the profile URL, obtains an access token and pings the
 * endpoint. For each process it closes it as Cancelled, deletes it remotely when the close
 * succeeds, and deletes the local record. args.LastExecutionStatus becomes Success only after the
 * loop finishes.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;
using System.Threading.Tasks;
using Meldanix.Common;
using Meldanix.ContentComposer;
using Meldanix.Workflow;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.ContentComposer.Actions.CancelBundle
{
   using Configuration = Meldanix.Core.Workflow.Tasks.Configuration.ContentComposer.Actions.CancelContentComposerBundle.Configuration;

   internal class Execution : ExecutionBase<Configuration, IWorkItem>
   {
      #region Fields
      private readonly ITaskExecutionUtils _taskExecutionUtils;
      private readonly IContentComposerProfileProvider _profileProvider;
      private readonly IContentComposerProcessProvider _processProvider;
      private readonly ITokenService _tokenService;
      private readonly IContentComposerService _composerService;
      #endregion

      #region ctor
      /// <summary>
      /// Dependencies are stored as given, with no null checks.
      /// </summary>
      public Execution(ITaskExecutionUtils utils, 
         IContentComposerProfileProvider profileProvider, 
         IContentComposerProcessProvider processProvider,
         IContentComposerService composerService,
         ITokenService tokenService)
      {
         _taskExecutionUtils = utils;
         _profileProvider = profileProvider;
         _processProvider = processProvider;
         _composerService = composerService;
         _tokenService = tokenService;
      }
      #endregion

      #region Overrides
      public override ExecutionResult Execute(ISession session, IWorkItem item, IQueue queue, Configuration configuration, ITaskExecutionArgs args)
      {
         Guard.VerifyArgumentNotNull(session, nameof(session));
         Guard.VerifyArgumentNotNull(item, nameof(item));
         Guard.VerifyArgumentNotNull(configuration, nameof(configuration));
         Guard.VerifyArgumentNotNull(args, nameof(args));

         // Stays Failure on every early return or exception, including the no-process return
         // below.
         args.LastExecutionStatus = LastExecutionStatus.Failure;

         var propBag = _taskExecutionUtils.PropertyBags.GetPropertyBag(session, configuration.PropertyBagType, item, args);
         var cfgProfile = _profileProvider.FromID(session, configuration.ComposerProfileId);

         if (cfgProfile == null || string.IsNullOrWhiteSpace(cfgProfile.URL))
         {
            throw new TaskTypeConfigurationException(string.Format("Invalid Content Composer Profile {0}", configuration.ComposerProfileId));
         }

         if (!cfgProfile.HasRestEndpoint)
         {
            args.WorkflowTrace.Write(string.Format("Content Composer Profile with ID {0} uses an MWS SOAP endpoint which is no longer supported. Please create a new profile using an MWS REST API endpoint.",
                                                   configuration.ComposerProfileId));
            throw new TaskTypeConfigurationException(string.Format("Content Composer Profile with ID {0} uses an MWS SOAP endpoint which is no longer supported.",
                                                                    configuration.ComposerProfileId));
         }

         var processes = new List<IContentComposerProcess>();

         // A configured property name selects exactly one process: the bag must contain a
         // non-blank process ID that resolves, or a configuration exception is thrown. Without a
         // property name, every process the provider links to the item is collected.
         if (!string.IsNullOrWhiteSpace(configuration.BundlePropertyName))
         {
            string propValue = string.Empty;
            if (!propBag.TryGetValue(configuration.BundlePropertyName, out propValue))
            {
               throw new TaskTypeConfigurationException("No value found for property " + configuration.BundlePropertyName + " in the property bag");
            }

            if (string.IsNullOrWhiteSpace(propValue))
            {
               throw new TaskTypeConfigurationException("Property " + configuration.BundlePropertyName + " contains invalid value");
            }

            var process = _processProvider.FromProcessID(session, propValue);
            if (process == null)
            {
               throw new TaskTypeConfigurationException("Invalid Content Composer process " + propValue);
            }

            processes.Add(process);
         }
         else
         {
            processes.AddRange(_processProvider.FromWorkItem(session, item));
         }

         // With nothing to cancel, the task ends quietly without contacting the endpoint, and the
         // status remains Failure.
         if (processes.Count == 0)
         {
            args.WorkflowTrace.Write(string.Format("No processes to cancel for workitem {0}", item));
            return ExecutionResult.None;
         }

         // Set before Ping and the communication calls so that they target the profile's endpoint.
         _composerService.Url = cfgProfile.URL;

         // Note: Blocking call required here as TMWF does not support async actions
         var accessToken = Task.Run(() => _tokenService.GetAccessTokenAsync(Constants.ContentComposerScopes)).Result;
         // The token is fetched once and reused for every process; an empty or null token aborts
         // before any remote call.
         if (string.IsNullOrEmpty(accessToken))
         {
            throw new ApplicationException("Failed to retrieve access token from idp");
         }

         // Pinging after the token check and before the loop means an unreachable endpoint aborts
         // before any process is changed.
         if (!_composerService.Ping())
         {
            throw new ApplicationException(string.Format("Failed to ping MWS endpoint at {0} for Content Composer Profile {1} ({2})", cfgProfile.URL, cfgProfile.Name, cfgProfile.ID));
         }

         args.WorkflowTrace.Write("Successfully pinged MWS endpoint at " + cfgProfile.URL);

         // Failures inside the loop are logged with WriteAlways and do not stop it; with two
         // processes where the first fails to close, the second is still processed.
         foreach (var process in processes)
         {
            if (_composerService.CloseCommunication(accessToken, process.ComposerProcessID, CommunicationStatus.Cancelled))
            {
               args.WorkflowTrace.Write(string.Format("Successfully closed process {0} with status {1}", process.ComposerProcessID, CommunicationStatus.Cancelled));

               // Remote delete is attempted only after a successful close.
               if (_composerService.DeleteCommunication(accessToken, process.ComposerProcessID))
               {
                  args.WorkflowTrace.Write("Successfully deleted process with id " + process.ComposerProcessID);
               }
               else
               {
                  args.WorkflowTrace.WriteAlways("Failed to delete process with id " + process.ComposerProcessID + ".");
               }
            }
            else
            {
               args.WorkflowTrace.WriteAlways("Failed to close process with id " + process.ComposerProcessID + ".");
            }

            // The local record is deleted whatever the remote outcome, so a process that failed to
            // close is still removed here.
            process.Delete(session);

         }

         args.LastExecutionStatus = LastExecutionStatus.Success;

         return ExecutionResult.None;
      }
      #endregion
   }
}
