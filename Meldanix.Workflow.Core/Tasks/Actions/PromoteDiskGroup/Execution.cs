/*
 * Promotes one or more disk groups chosen from a workflow item. Execute first marks the status as
 * Error and rejects the None option. It then asks GetDiskGroupsToPromote for the groups and
 * promotes each one through the platter management factory, marking Success only if the list is
 * not empty. GetDiskGroupsToPromote loads the disk groups of the session's data source. It picks
 * from them by the document's first page or document type, by values of a configured keyword type,
 * or by a single configured ID.
 */
using Meldanix.Core.PlatterManagement;
using Meldanix.Workflow.Shared;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.Tasks.Actions.PromoteDiskGroup;
using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Keywords;
using Meldanix.Providers;

namespace Meldanix.Workflow.Core.Tasks.Actions.PromoteDiskGroup
{
  /// <summary>
  /// Default <see cref="TaskConfiguration"/> execution
  /// </summary>
  internal class Execution : ExecutionBase<TaskConfiguration, IWorkItem>
  {
    private readonly ITaskExecutionUtils _taskExecutionUtils;
    private readonly IDiskgroupProvider _diskgroupProvider;

    public Execution(ITaskExecutionUtils taskExecutionUtils, IDiskgroupProvider diskgroupProvider)
    {
      Guard.VerifyArgumentNotNull(taskExecutionUtils, nameof(taskExecutionUtils));
      Guard.VerifyArgumentNotNull(diskgroupProvider, nameof(diskgroupProvider));
      _taskExecutionUtils = taskExecutionUtils;
      _diskgroupProvider = diskgroupProvider;
    }

    /// <summary>
    /// Executes the specified action task.
    /// </summary>
    /// <inheritdoc />
    public override ExecutionResult Execute(
      ISession session, IWorkItem item, IQueue queue,
      TaskConfiguration configuration, ITaskExecutionArgs args)
    {
      Guard.VerifyArgumentNotNull(session, nameof(session));
      Guard.VerifyArgumentNotNull(item, nameof(item));
      Guard.DoNotVerify(queue);
      Guard.VerifyArgumentNotNull(configuration, nameof(configuration));
      Guard.VerifyArgumentNotNull(args, nameof(args));

      // Set before any work, so that a thrown exception or an empty list from the keyword option
      // ends the task as Error.
      args.LastExecutionStatus = LastExecutionStatus.Error;

      switch (configuration.DiskGroupPromotionOption)
      {
        case TaskConfiguration.DiskGroupPromotingOption.None:
          // Checked here so a misconfigured task fails before any disk groups are loaded.
          throw new TaskTypeConfigurationException("Promote option was not correctly configured");
      }
      List<IDiskgroup> diskGroup = GetDiskGroupsToPromote(session, item, configuration);
      foreach (IDiskgroup diskgroup in diskGroup)
      {
        args.WorkflowTrace.Write($"Promoting disk group [{diskgroup.ID}] {diskgroup.Name}");
        // The promote factory takes the concrete Meldanix.Core.Session, so any other ISession
        // implementation throws InvalidCastException here.
        var session1 = (Meldanix.Core.Session)session;
        // Groups are promoted one at a time; if one throws, those before it stay promoted while
        // the status remains Error.
        Meldanix.Core.PlatterManagement.Factory.GetPromote(session1).PromoteDiskgroup(diskgroup.ID);
      }

      if (diskGroup.Count > 0)
      {
        args.LastExecutionStatus = LastExecutionStatus.Success;
      }
      return ExecutionResult.None;
    }

    #region HELPER METHODS

    private List<IDiskgroup> GetDiskGroupsToPromote(
      ISession session, IWorkItem item, TaskConfiguration configuration)
    {
      Guard.VerifyArgumentNotNull(session, nameof(session));
      Guard.VerifyArgumentNotNull(item, nameof(item));
      Guard.VerifyArgumentNotNull(configuration, nameof(configuration));

      List<IDiskgroup> diskgroupsToPromote = new List<IDiskgroup>();
      // The disk groups are fetched once, and each option looks up its matches in this list.
      var diskgroups = _diskgroupProvider.GetDiskgroups(session.DataSourceName);
      switch (configuration.DiskGroupPromotionOption)
      {
        case TaskConfiguration.DiskGroupPromotingOption.DocType:
          IDocument doc = _taskExecutionUtils.WorkItems.GetWorkItemAs<IDocument>(item);
          Meldanix.Common.Core.CoreObjectList<IDocumentPage> pageList = new Meldanix.Common.Core.CoreObjectList<IDocumentPage>();
          // Privilege checks for viewing files and file versioning are lifted only while the
          // latest revision's default rendition and its pages are read; the pages are copied into
          // pageList inside the scope.
          using (session.Security.OverrideDocumentTypePrivilegeChecks(new List<DocumentPrivilege>
          {
              DocumentPrivilege.AllowViewFile,
              DocumentPrivilege.AllowFileVersioning
          }))
          {
            var revision = doc.DefaultRenditionOfLatestRevision;
            var pages = revision.Pages;
            pageList.AddRange(pages);
          }

          IDiskgroup diskgroup = null;
          // Only the first page decides the disk group. With no pages, or with a first page of the
          // excluded file type, the document type's disk group is used instead; either lookup
          // throws when it finds no match.
          if (pageList.Count > 0 && pageList[0].FileTypeID != 27) // Don't use the page if it contains a revision locator
          {
            diskgroup = diskgroups.Where(o => o.ID == pageList[0].DiskgroupID).FirstOrDefault();
            if (diskgroup == null)
            {
              throw new Exception("Document page configured for invalid disk group");
            }
          }
          else
          {
            var diskgroupIDOfDocType = doc.DocumentType.DiskgroupID;
            diskgroup = diskgroups.Where(o => o.ID == diskgroupIDOfDocType).FirstOrDefault();
            if (diskgroup == null)
            {
              throw new Exception("Document type configured for invalid disk group");
            }
          }

          if (diskgroup != null)
          {
            diskgroupsToPromote.Add(diskgroup);
          }

          break;
        case TaskConfiguration.DiskGroupPromotingOption.KeywordValue:
          IWorkItemWithKeywords keywords = _taskExecutionUtils.WorkItems.GetWorkItemAs<IWorkItemWithKeywords>(item);
          IKeywordType keywordType = Meldanix.Common.Core.Keywords.KeywordType.FromID(session.DataSourceName, configuration.KeywordTypeID);

          foreach (IKeyword keyword in keywords.GetKeywordsOfType(keywordType))
          {
            string keywordValue = keyword.GetLocalizedString(ForceSecurityMask.AllowView);
            // The value must parse as a long: "12" selects the group with ID 12, while "abc" or an
            // unknown ID is skipped silently.
            if (configuration.IsKeywordValueForDiskGroupID)
            {
              if (long.TryParse(keywordValue, out long diskGroupID))
              {
                IDiskgroup diskgroup1 = diskgroups.Where(o => o.ID == diskGroupID).FirstOrDefault();
                if (diskgroup1 != null)
                {
                  diskgroupsToPromote.Add(diskgroup1);
                }
              }
            }
            else
            {
              // Names are compared ignoring case in the current culture, so "archive" finds
              // "Archive". Unmatched values are skipped, and repeated values add the same group
              // more than once.
              IDiskgroup diskgroup1 = diskgroups.Where(o => String.Compare(o.Name, keywordValue, StringComparison.CurrentCultureIgnoreCase) == 0).FirstOrDefault();
              if (diskgroup1 != null)
              {
                diskgroupsToPromote.Add(diskgroup1);
              }
            }
          }


          break;
        default:
          // Any option other than DocType and KeywordValue lands here and uses the single
          // configured ID; None never arrives because Execute throws on it first.
          IDiskgroup specifiedDiskGroup = diskgroups.Where(o => o.ID == configuration.SpecificDiskGroupID).FirstOrDefault();
          if (specifiedDiskGroup == null)
          {
            throw new TaskTypeConfigurationException($"Invalid disk group ID configured: {configuration.SpecificDiskGroupID}");
          }

          diskgroupsToPromote.Add(specifiedDiskGroup);
          break;
      }

      return diskgroupsToPromote;
    }
    #endregion
  }
}
