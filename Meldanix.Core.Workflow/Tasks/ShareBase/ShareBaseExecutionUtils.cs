/*
 * Resolves ShareBase targets for workflow tasks from task configuration: a profile from its stored
 * ID, a library from its configured ID, and a folder from a path. CreateFullShareBasePath builds
 * that path from a base path and a folder name. Each part comes either from a setting or from a
 * named workflow property. GetShareBaseFolderFromLibAndPath splits such a path into parent and
 * name to find the folder through the SDK client, blocking on each asynchronous call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Meldanix;
using Meldanix.Common.Core.Workflow;
using Meldanix.Core.Data;
using Meldanix.Core.ShareBase;
using Meldanix.Core.Workflow.Common;
using Meldanix.ShareBaseSdk;
using Meldanix.ShareBaseSdk.Models;
using Meldanix.Workflow;
using Meldanix.Workflow.PropertyBags;
using Meldanix.Workflow.Services;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.ShareBase
{
  static class ShareBaseExecutionUtils
  {
    /// <summary>
    /// A missing profile ID and an ID with no stored profile both throw the same configuration
    /// exception. Its message is the caller's context, a colon, and a localized not-configured
    /// text. The found record is wrapped in a ShareBaseProfile bound to the session's data source.
    /// </summary>
    public static ShareBaseProfile GetShareBaseProfileFromConfig(Session session, ITaskConfiguration configuration, string context)
    {
      var file = context + ":" + Meldanix.Localization.Strings.GetString("STR_SB_PROFILE_NOT_CONFIGURED");

      IItemID profileID;
      if (!configuration.TryGetValue("ShareBaseProfileID", out profileID))
      {
        throw new TaskTypeConfigurationException(file);
      }

      WorkflowDataAccess dataAccess = new WorkflowDataAccess(session.DataSourceName);
      var sbProfile = dataAccess.GetShareBaseProfileByID(profileID.ID);
      if (sbProfile == null)
      {
        throw new TaskTypeConfigurationException(file);
      }
      ShareBaseProfile profile = new ShareBaseProfile(session.DataSourceName, sbProfile);

      return profile;
    }

    /// <summary>
    /// Returns null when no library ID is configured or when nothing matches it. The direct lookup
    /// by ID comes first; only if it yields null are all libraries listed and scanned for the first
    /// one with an equal LibraryId.
    /// </summary>
    public static IShareBaseLibrary GetShareBaseLibraryFromConfig(Meldanix.ShareBaseSdk.ShareBaseClient SBClient, Session session, ITaskConfiguration configuration, ITaskExecutionArgs args)
    {
      IShareBaseLibrary sbLibrary = null;

      long libraryId;
      if (configuration.TryGetValue("ShareBaseLibrary", out libraryId))
      {
        // get the library by its id, falling back to a search through all libraries
        sbLibrary = SBClient.GetLibraryAsync(libraryId).Result;
        if (sbLibrary == null)
        {
          var libs = SBClient.GetLibrariesAsync().Result;
          if (libs != null && libs.Any())
          {
            foreach (var lib in libs)
            {
              if (lib.LibraryId == libraryId)
              {
                sbLibrary = lib;
                break;
              }
            }
          }
        }
      }
      return sbLibrary;
    }

    /// <summary>
    /// Joins the base path and folder name with a backslash unless either is empty or the path
    /// already ends in a slash or backslash. For example, 'Clients' and 'Acme' give 'Clients\Acme',
    /// 'Clients/' and 'Acme' give 'Clients/Acme', and an empty path with 'Acme' gives 'Acme'.
    /// allowEmptyName lets an absent FolderName setting pass instead of throwing.
    /// </summary>
    public static string CreateFullShareBasePath(ISession session, ITaskExecutionUtils taskExecutionUtils, IPropertyBagService propertyBagService, ITaskConfiguration configuration, ITaskExecutionArgs args, IWorkItem content, bool allowEmptyName)
    {
      string folderName;
      string folderPath;

      // Grab the path from the config, then folder name
      // If Path is null we already logged it
      GetShareBaseFolderPathFromConfig(session, taskExecutionUtils, propertyBagService, configuration, args, content, out folderPath);

      // Get the folder name 
      GetShareBaseFolderNameFromConfig(session, taskExecutionUtils, propertyBagService, configuration, args, content, allowEmptyName, out folderName);
      
      // combine the path and the folder name
      string path;

      //Need to handle empty paths properly
      if (StringUtils.IsNullOrEmpty(folderPath) || StringUtils.IsNullOrEmpty(folderName) || folderPath.EndsWith(@"\") || folderPath.EndsWith("/"))
      {
        path = String.Format("{0}{1}", folderPath, folderName);
      }
      else
      {
        path = String.Format(@"{0}\{1}", folderPath, folderName);
      }

      return path;
    }

    /// <summary>
    /// When GetPathFromProperty is set, the path is read from the workflow property named by
    /// PathPropertyName, in the bag type given by the configuration. Turning this on without a
    /// property name throws. A property that cannot be found is only traced as an error, and the
    /// join goes on with whatever TryGetProperty returned.
    /// </summary>
    private static Boolean GetShareBaseFolderPathFromConfig(ISession session, ITaskExecutionUtils taskExecutionUtils, IPropertyBagService propertyBagService, ITaskConfiguration configuration, ITaskExecutionArgs args, IWorkItem content, out string folderPath)
    {
      folderPath = String.Empty;
      bool getPathFromProperty = false;
      configuration.TryGetValue("GetPathFromProperty", out getPathFromProperty);
      if (getPathFromProperty)
      {
        string propertyName = string.Empty;
        if (!configuration.TryGetValue("PathPropertyName", out propertyName))
        {
          throw new TaskTypeConfigurationException("ShareBase Action: Property not configured");
        }

        PropertyBagType propertyBagType = WorkflowCommonUtils.GetWFPropertyBagType(configuration);
        IPropertyBag workflowPropertyBag = taskExecutionUtils.PropertyBags.GetPropertyBag(args.Session, propertyBagType, content, args);

        IWorkflowTrace trace = Meldanix.Workflow.Core.Trace.WorkflowTrace.GetWorkflowTrace(session);

        if (!propertyBagService.TryGetProperty(workflowPropertyBag, trace, propertyName, out folderPath))
        {
          trace.WriteAlways(WorkflowTraceLevel.Error, "ShareBase Action: No Property '{0}' found", propertyName);
        }
      }
      else
      {
        // An absent ShareBasePath setting is not an error here; CreateFullShareBasePath treats a
        // null or empty path as no base path.
        configuration.TryGetValue("ShareBasePath", out folderPath);
      }
      return true;
    }

    /// <summary>
    /// Mirrors the path lookup for the folder name, using GetFolderNameFromProperty,
    /// FolderNamePropertyName and FolderName. It differs in two ways: an absent FolderName setting
    /// throws unless allowEmpty is true, and a missing property is traced with Write rather than
    /// WriteAlways.
    /// </summary>
    private static Boolean GetShareBaseFolderNameFromConfig(ISession session, ITaskExecutionUtils taskExecutionUtils, IPropertyBagService propertyBagService, ITaskConfiguration configuration, ITaskExecutionArgs args, IWorkItem content, bool allowEmpty, out string folderName)
    {
      bool getNameFromProperty = false;
      configuration.TryGetValue("GetFolderNameFromProperty", out getNameFromProperty);
      if (getNameFromProperty)
      {
        string propertyName = string.Empty;
        if (!configuration.TryGetValue("FolderNamePropertyName", out propertyName))
        {
          throw new TaskTypeConfigurationException("ShareBase Action: Property not configured");
        }

        PropertyBagType propertyBagType = WorkflowCommonUtils.GetWFPropertyBagType(configuration);
        IPropertyBag workflowPropertyBag = taskExecutionUtils.PropertyBags.GetPropertyBag(args.Session, propertyBagType, content, args);

        IWorkflowTrace trace = Meldanix.Workflow.Core.Trace.WorkflowTrace.GetWorkflowTrace(session);

        if (!propertyBagService.TryGetProperty(workflowPropertyBag, trace, propertyName, out folderName))
        {
          trace.Write(WorkflowTraceLevel.Error, "ShareBase Action: No Property '{0}' found", propertyName);
        }
      }
      else
      {
        if (!configuration.TryGetValue("FolderName", out folderName)
          && !allowEmpty)
        {
          throw new TaskTypeConfigurationException("ShareBase Action: folder path was not configured");
        }
      }
      return true;
    }

    /// <summary>
    /// Returns null for an empty path or when no folder matches. Folders are listed under the
    /// parent path, or at the library root when there is no parent. The first one whose name equals
    /// the last part, ignoring case, is returned; for example, 'A/B\C' lists folders under 'A\B'
    /// and looks for 'C'.
    /// </summary>
    public static IShareBaseFolder GetShareBaseFolderFromLibAndPath(Meldanix.ShareBaseSdk.ShareBaseClient SBClient, IShareBaseLibrary sbLibrary, String fullPath)
    {
      if (StringUtils.IsNullOrEmpty(fullPath))
      {
        return null;
      }

      String parentFolder;
      String folderName;

      // Get the parent folder path and the folder name as separate values 
      var pathArray = fullPath.TrimEnd('\\', '/').Split(new[] { '\\', '/' });
      folderName = pathArray[pathArray.Length - 1];
      var builder = new StringBuilder();

      // Rejoins all parts but the last with backslashes; a one-part path such as 'C' leaves the
      // parent empty.
      for (int i = 0; i < pathArray.Length - 1; i++)
      {
        builder.Append(pathArray[i]);
        if (i < pathArray.Length - 2)
        {
          builder.Append(@"\");
        }
      }

      parentFolder = builder.ToString();

      // Find the parent folder, whether a subfolder of root or a folder in root
      IShareBaseFolder sbFolder = null;

      // support case when we need to check in the doc and folder is the root
      IEnumerable<IShareBaseFolder> parentFolders;

      if (StringUtils.IsNullOrEmpty(parentFolder))
      {
        // get folders at the root of the library
        parentFolders = SBClient.GetFoldersInLibraryAsync(sbLibrary.LibraryId).Result;
      }
      else
      {
        // get folders at the root or a specific folder path in the library
        parentFolders = SBClient.GetFoldersInLibraryAsync(sbLibrary.LibraryId, parentFolder).Result;
      }

      foreach (var folder in parentFolders)
      {
        // check the root folder for a folder with a matching name
        if (string.Compare(folder.FolderName, folderName, true) == 0)
        {
          sbFolder = folder;
          break;
        }
      }

      return sbFolder;
    }
  }
}
