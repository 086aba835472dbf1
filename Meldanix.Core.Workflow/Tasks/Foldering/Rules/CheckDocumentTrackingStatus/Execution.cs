using System;
using System.Linq;
using Meldanix;
using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.Core.Workflow.Tasks.Configuration.Foldering.Rules.CheckDocumentTrackingStatus;
using Meldanix.Workflow;
using Meldanix.Workflow.Tasks;
using KeywordList = Meldanix.Common.Core.Keywords.KeywordList;

namespace Meldanix.Core.Workflow.Tasks.Foldering.Rules.CheckDocumentTrackingStatus
{
  using Configuration = Meldanix.Core.Workflow.Tasks.Configuration.Foldering.Rules.CheckDocumentTrackingStatus.Configuration;
  using KeywordType = Meldanix.Common.Core.Keywords.KeywordType;
  /// <summary>
  /// Methods used to implement the Check Document Tracking Status semantic component
  /// </summary>
  internal class Execution
    : ExecutionBase<Configuration, IWorkItem>
  {
    private readonly ITaskExecutionUtils _taskExecutionUtils;

    public Execution(ITaskExecutionUtils taskExecutionUtils)
      : base()
    {
      Guard.VerifyArgumentNotNull(taskExecutionUtils, nameof(taskExecutionUtils));
      _taskExecutionUtils = taskExecutionUtils;
    }

    /// <summary>
    /// Finds the single folder of the configured type whose keywords match the document and returns
    /// True only when its tracking compliance status equals the configured one.
    /// </summary>
    public override ExecutionResult Execute(
      ISession sessionIn,
      IWorkItem item,
      IQueue queue,
      Configuration configuration,
      ITaskExecutionArgs args)
    {
      Guard.VerifyArgumentNotNull(sessionIn,      nameof(sessionIn));
      Guard.VerifyArgumentNotNull(item,           nameof(item));
      Guard.VerifyArgumentNotNull(configuration,  nameof(configuration));
      Guard.VerifyArgumentNotNull(args,           nameof(args));

      var session = (Session)sessionIn;

      long folderType = getFolderType(configuration.TaskConfiguration, session);
      AllOrSelectedOptions keywordStatus = (AllOrSelectedOptions)configuration.TaskConfiguration["AllOrSelected"];

      // DocSet = TrackStatus7~
      DocTrackStatus status = (DocTrackStatus)configuration.TaskConfiguration["DocTrackStatus"];
      // Zero means no status was chosen, so it is treated as a configuration error rather than a
      // value to compare against.
      if (status == 0)
      {
        throw new Meldanix.Workflow.Tasks.TaskTypeConfigurationException("Required property 'Status' not set.");
      }

      Document document = (Document)_taskExecutionUtils.WorkItems.GetWorkItemAs<IDocument>(item);

      // Create our Folder query.
      FolderQuery folderQuery = new FolderQuery(session);

      // Add our Folder Type.
      folderQuery.AddFolderType(folderType);

      // Get our search Keywords based on the Keyword Status result.
      KeywordList keywords;
      // All uses every keyword on the document; otherwise only the configured keyword types are
      // used, and an empty result gives False.
      if (keywordStatus == AllOrSelectedOptions.All)
      {
        // Get all of the document Keywords.
        keywords = document.KeywordRecords.Keywords;
      }
      else
      {
        // Get the Keywords by types.
        keywords = new KeywordList(document.GetKeywordsOfType(getKeywordTypes(configuration.TaskConfiguration, session)));
      }

      // If there aren't any search Keywords our configuration is bad.
      if (keywords.Count == 0)
      {
        return this.errorState(args, session, "No search Keywords found on Document {0}: {1}. Returning False.",
          document.ID, document.NameLocalized);
      }

      // Add all of our Keywords to the query.
      keywords.SafeForEach<Meldanix.Common.Core.Keywords.Keyword>(kw => folderQuery.AddKeyword(kw));

      using (var folderResults = folderQuery.Execute())
      {
        var folders = folderResults.ToList();

        // If we didn't find any Folders our configuration is probably bad.
        if (folders.Count == 0)
        {
          return errorState(args, session, "No Folders were returned from the Folder query. Returning False.");
        }
        // If there are more than 1 Folders we have a problem since the Folder options are meant to return
        // either 0 or 1 Folders.
        else if (folders.Count > 1)
        {
          return errorState(args, session, "Multiple Folders were returned from the Folder query. Returning False.");
        }
        else
        {
          // Get our Folder.
          Folder folder = folders[0];

          // Finally, lets validate that the Folder is a Document Tracking Folder and compare our Status.
          DocTrackDetail docTrackDetail = DocTrackDetail.GetDocTrackDetail(session.DataSourceName, folder);

          // A folder with no tracking detail is not a tracking folder, so there is no status to
          // compare.
          if (docTrackDetail == null)
          {
            return errorState(args, session, "Folder {0}: {1} is not a Document Tracking Folder. Returning False.", folder.ID, folder.NameLocalized);
          }

          if (docTrackDetail.ComplianceStatus == status)
          {
            args.LastExecutionStatus = LastExecutionStatus.None;
            return ExecutionResult.True;
          }
          else
          {
            // A status mismatch is also marked as an error, so a False from this rule always
            // leaves an error status behind.
            args.LastExecutionStatus = LastExecutionStatus.Error;
            return ExecutionResult.False;
          }
        }
      }
    }
    #region Support Methods

    /// <summary>
    /// Get the Folder Type from the Configuration file.
    /// </summary>
    private long getFolderType(ITaskConfiguration configuration, Session session)
    {
      var folderTypeID = configuration["FolderTypeID"] as Meldanix.Common.Core.Configuration.ItemID;

      // Both a missing value and an empty ItemID count as unset.
      if (folderTypeID == null || folderTypeID == Meldanix.Common.Core.Configuration.ItemID.None)
      {
        throw new Meldanix.Workflow.Tasks.TaskTypeConfigurationException("Required property 'Folder Type' not set.");
      }

      return folderTypeID.DatabaseID;
    }

    /// <summary>
    /// Get our KeywordTypes from the configuration.
    /// </summary>
    private Meldanix.Common.Core.Keywords.KeywordTypeList getKeywordTypes(ITaskConfiguration configuration, Session session)
    {
      var keywordTypes = configuration["KeywordTypeIDs"] as Meldanix.Common.Core.Configuration.ItemID[];

      if (keywordTypes == null)
      {
        throw new Meldanix.Workflow.Tasks.TaskTypeConfigurationException("Required property 'Selected Keywords' not set.");
      }

      return new Meldanix.Common.Core.Keywords.KeywordTypeList(keywordTypes.Select(itemID => KeywordType.FromID(session.DataSourceName, itemID.DatabaseID)));
    }

    /// <summary>
    /// Writes the formatted message to the trace, marks the step as an error and returns False, so
    /// every failure path ends the same way.
    /// </summary>
    private ExecutionResult errorState(ITaskExecutionArgs args, Session session, string traceMsg, params object[] traceMsgArgs)
    {
      args.WorkflowTrace.Write(traceMsg, traceMsgArgs);
      args.LastExecutionStatus = LastExecutionStatus.Error;

      return ExecutionResult.False;
    }

    #endregion
  }
}
