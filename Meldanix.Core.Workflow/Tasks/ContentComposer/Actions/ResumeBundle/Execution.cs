/*
 * Resumes the Content Composer processes tied to a work item through a profile's REST endpoint,
 * optionally uploading the latest revision of each bundle document before resuming. Execute
 * validates its arguments, loads and checks the profile, then collects either one process named by
 * a property-bag value or every process linked to the work item. It then gets an access token and
 * pings the service before touching any process. Each process is started with the
 * resume-everything command, closed, and deleted locally. The task status starts as Failed and
 * becomes OK only after every process has been handled.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

using Meldanix.Common;
using Meldanix.ContentComposer;
using Meldanix.Core.Workflow.Tasks.Configuration.ContentComposer.Actions.ResumeContentComposerBundle;
using Meldanix.Providers;
using Meldanix.Types;
using Meldanix.Workflow;
using Meldanix.Workflow.PropertyBags;
using Meldanix.Workflow.Tasks;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.Core.Workflow.Tasks.ContentComposer.Actions.ResumeBundle
{
  using Configuration = global::Meldanix.Core.Workflow.Tasks.Configuration.ContentComposer.Actions.ResumeContentComposerBundle.Configuration;

  /// <seealso cref="Meldanix.Workflow.Tasks.ExecutionBase{Meldanix.Core.Workflow.Tasks.Configuration.ContentComposer.Actions.ResumeContentComposerBundle.Configuration, Meldanix.Workflow.IWorkItem}" />
  internal class Execution : ExecutionBase< Configuration, IWorkItem >
  {
    private readonly ITaskExecutionUtils _taskExecutionUtils;
    private readonly IContentComposerProfileProvider _composerProfileProvider;
    private readonly IContentComposerProcessProvider _composerProcessProvider;
    private readonly IContentComposerDocumentProvider _composerDocumentProvider;
    private readonly ICoreAbsPlatterMangementProvider _platterManagementProvider;
    private readonly Meldanix.Providers.IDocumentProvider _documentProvider;
    private readonly ITokenService _tokenService;
    private readonly IContentComposerService _composerService;

    /// <summary>
    /// Stores the injected collaborators as given; nothing here checks them for null, so a missing
    /// dependency surfaces at first use inside Execute.
    /// </summary>
    public Execution(
      ITaskExecutionUtils utils, 
      IContentComposerProfileProvider composerProfileProvider,
      IContentComposerProcessProvider composerProcessProvider,
      IContentComposerDocumentProvider composerDocumentProvider,
      ICoreAbsPlatterMangementProvider platterManagementProvider,
      Meldanix.Providers.IDocumentProvider documentProvider,
      IContentComposerService composerService,
      ITokenService tokenService)
    {
      _taskExecutionUtils = utils;
      _composerProfileProvider = composerProfileProvider;
      _composerProcessProvider = composerProcessProvider;
      _composerDocumentProvider = composerDocumentProvider;
      _platterManagementProvider = platterManagementProvider;
      _documentProvider = documentProvider;
      _composerService = composerService;
      _tokenService = tokenService;
    }

    public override ExecutionResult Execute( 
      Meldanix.ISession session, 
      IWorkItem item,
      IQueue queue,
      Configuration configuration, 
      ITaskExecutionArgs args )
    {
      Guard.VerifyArgumentNotNull( session, nameof( session ), null );
      Guard.VerifyArgumentNotNull(
         item, nameof( item ), null );
      Guard.VerifyArgumentNotNull(
         configuration, nameof( configuration ), null );
      Guard.VerifyArgumentNotNull(
         args, nameof( args ), null );

      // Set before any work so that every exception thrown below leaves the status as Failed; only
      // the final assignment marks success.
      args.LastExecutionStatus = Meldanix.Workflow.Tasks.LastExecutionStatus.Failed;

      var profile = _composerProfileProvider.FromID( session, configuration.ComposerProfileId );

      // A missing profile and a profile with a blank URL are reported the same way, as a
      // configuration error rather than a runtime failure.
      if( profile == null || string.IsNullOrWhiteSpace( profile.URL ) )
      {
        throw new TaskTypeConfigurationException( $"Invalid Content Composer Profile { configuration.ComposerProfileId }" );
      }

      if( !profile.HasRestEndpoint )
      {
        // This functionality relies on the REST API for Content Composer.
        args.WorkflowTrace.Write( $"Content Composer Profile with ID {configuration.ComposerProfileId} uses an MWS SOAP endpoint which is no longer supported. Please create a new profile using an MWS REST API endpoint." );
        throw new TaskTypeConfigurationException( $"Content Composer Profile with ID {configuration.ComposerProfileId} uses an MWS SOAP endpoint which is no longer supported." );
      }

      List<IContentComposerProcess> processes = new List<IContentComposerProcess>();
      // With a property name configured, exactly one process is resumed, identified by the bag
      // value; without one, every process the provider links to the work item is resumed.
      if( !string.IsNullOrWhiteSpace( configuration.BundlePropertyName ) )
      {
        var bag = _taskExecutionUtils.PropertyBags.GetPropertyBag( session, configuration.PropertyBagType, item, args );
        string processId = string.Empty;
        // A missing property and a present but blank value raise different messages so the trace
        // shows which case occurred.
        if( !bag.TryGetValue( configuration.BundlePropertyName, out processId ) )
        {
          throw new TaskTypeConfigurationException( $"No value found for property {configuration.BundlePropertyName} in the property bag" );
        }

        if( string.IsNullOrWhiteSpace( processId ) )
        {
          throw new TaskTypeConfigurationException( $"Property {configuration.BundlePropertyName} contains invalid value" );
        }
        var process = _composerProcessProvider.FromProcessID( session, processId );
        if( process == null )
        {
          throw new TaskTypeConfigurationException( $"Invalid Content Composer process {processId}" );
        }
        processes.Add( process );
      }
      else
      {
        processes.AddRange( _composerProcessProvider.FromWorkItem( session, item ) );
      }

      // Reached when the work item has no linked processes; the method returns without calling the
      // service, and the status keeps the Failed value set above.
      if( processes.Count == 0 )
      {
        args.WorkflowTrace.Write( $"No processes to resume for workitem {item}" );
        return ExecutionResult.None;
      }

      // The URL must be assigned before Ping and every later service call, since those calls take
      // no endpoint argument.
      _composerService.Url = profile.URL;
      // Blocks on the async token call through Task.Run; any failure inside it arrives as an
      // AggregateException from Result.
      var accessToken =
          Task.Run<string>(
             async () =>
             await _tokenService.GetAccessTokenAsync( Constants.ContentComposerScopes ) ).Result;
      if( string.IsNullOrEmpty( accessToken ) )
      {
        throw new ApplicationException( "Failed to retrieve access token from idp" );
      }
      // Checked after the token and before the loop, so an unreachable endpoint fails the task
      // before any document is uploaded or any process is deleted.
      if( !_composerService.Ping() )
      {
        throw new ApplicationException(
           $"Failed to ping MWS endpoint at {profile.URL} for Content Composer Profile {profile.Name} ({profile.ID})" );
      }
      args.WorkflowTrace.Write( $"Successfully pinged MWS endpoint at {profile.URL}" );

      foreach( var process in processes )
      {
        if( configuration.UpdateBundleWithRevisedDocs )
        {
          var documents = _composerDocumentProvider.GetDocumentsForProcess( session, process.ID );
          // An empty document list is treated as the process being absent from the database, not
          // as a process with nothing to upload.
          if( !documents.Any() )
          {
            throw new ApplicationException( $"Failed to locate process {process.ID} in the database" );
          }

          // One platter management instance is created per process and shared by all of its
          // documents.
          ICoreAbsPlatterManagement platMgmt = _platterManagementProvider.Create( session );
          // The override lasts only for this using block, covering the document lookups for this
          // process and ending before the resume call.
          using( session.Security.OverrideDocumentQuerySecurityChecks() )
          {
            foreach( var doc in documents )
            {
              var apiDocument = _documentProvider.GetDocument( session, doc.ItemNum );
              if( apiDocument == null )
              {
                throw new ApplicationException( $"Failed to locate document {doc.ItemNum}" );
              }

              // Documents with a maximum revision ID below 1 are skipped without a trace entry and
              // are not uploaded.
              if( apiDocument.MaximumRevisionID >= 1 )
              {
                // only 1 rendition, only one file
                var pages = apiDocument.LatestRevision.DefaultRendition.Pages;
                byte[] fileBytes;

                // Only the first page of the default rendition is read, so a multi-page rendition
                // uploads just that page.
                using( var stream = platMgmt.GetDocStream( pages[ 0 ] ) )
                {
                  // The buffer is sized from the stream's Length, so the stream must report its
                  // length; if it ends early, the rest of the buffer stays zero.
                  fileBytes = new byte[ stream.Length ];
                  // Read is repeated until the buffer sized from the stream length is filled or the
                  // stream ends.
                  int offset = 0, read;
                  while( offset < fileBytes.Length && ( read = stream.Read( fileBytes, offset, fileBytes.Length - offset ) ) > 0 )
                  {
                    offset += read;
                  }
                }

                // A failed upload throws and stops the whole task; processes handled in earlier
                // iterations have already been resumed and deleted.
                if( !_composerService.UploadDocument( accessToken, process.ComposerProcessID, doc.ComposerFileName, fileBytes ) )
                {
                  throw new ApplicationException( $"Failed to upload bundle document {doc.ComposerFileName} ({doc.ItemNum}) to Content Composer." );
                }

                args.WorkflowTrace.Write( $"Successfully uploaded revision {apiDocument.MaximumRevisionID} of {apiDocument.NameLocalized} ({apiDocument.ID}) to composer document {doc.ComposerFileName}" );
              }
            }
          }
        }

        IEnumerable<IMWSObject> propList;
        IMWSObject memberList;

        // Resuming happens whether or not documents were uploaded for this process.
        if( _composerService.StartCommunication( accessToken, process.ComposerProcessID, StartCommand.ResumeProcessEverything, out propList, out memberList ) )
        {
          args.WorkflowTrace.Write( $"Successfully started process {process.ComposerProcessID} with command {StartCommand.ResumeProcessEverything}" );
          if( _composerService.CloseCommunication( accessToken, process.ComposerProcessID, CommunicationStatus.FinishedOkay ) )
          {
            args.WorkflowTrace.Write( $"Successfully closed process {process.ComposerProcessID} with status {CommunicationStatus.FinishedOkay}" );
          }
          else
          {
            // A close failure is written to the trace and does not throw, so the loop goes on to
            // the next process.
            args.WorkflowTrace.WriteAlways( $"Failed to close process {process.ComposerProcessID} with status {CommunicationStatus.FinishedOkay}" );
          }
          // Deletion follows any successful start, even when closing failed.
          process.Delete( session );
        }
        else
        {
          // A failed start leaves this process record in place and stops the remaining processes.
          throw new ApplicationException( $"Failed to start Content Composer process with ID {process.ComposerProcessID} ({process.ID})" );
        }
      }
      args.LastExecutionStatus = Meldanix.Workflow.Tasks.LastExecutionStatus.OK;
      return ExecutionResult.None;
    }
  }
}
