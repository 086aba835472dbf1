/*
 * Upgrades the stored settings of the set-property-to-ShareBase-link action while they are read,
 * so that configurations saved in an older layout gain the keys that later code expects.
 * ReadOverride lets the base class read first, then checks GetFolderNameFromProperty and
 * GetPathFromProperty in TaskConfiguration. It either splits a legacy combined ShareBasePath into
 * a parent path and a FolderName, or writes an explicit false for GetFolderNameFromProperty.
 */
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Repository.ConfigReport;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository.ConfigReport;
using Meldanix.Configuration.Repository.Items;
using Meldanix.Core.Workflow.Tasks.Configuration.Attributes;
using Meldanix.Localization;
using Meldanix.Workflow;
using Meldanix.Workflow.Tasks;
using Repository = Meldanix.Configuration.Repository.Repository;
using Meldanix.ADCU;
using Meldanix.Workflow.Configuration;

namespace Meldanix.Core.Workflow.Tasks.Configuration.ShareBase.Actions.SetPropertyToShareBaseURL
{
    public class Configuration : GenericTaskConfigurationBase
    {
        public Configuration()
        {

        }

        /// <summary>
        /// The base read runs first; every check below reads TaskConfiguration and may Set values
        /// back into it.
        /// </summary>
        protected override void ReadOverride(ITaskConfigurationSerializationContext ctx, ITaskTypeConfigurationReader reader)
        {
            Guard.VerifyArgumentNotNull(reader, nameof(reader));

            base.ReadOverride(ctx, reader);
            bool fullPathInPropertyAndFolderNameOutSideOfPath = false;
            // foundSetting records only whether the GetFolderNameFromProperty key exists, not its
            // value; the else-if branch depends on that distinction.
            bool foundSetting = false;
            if (TaskConfiguration.TryGetValue("GetFolderNameFromProperty", out fullPathInPropertyAndFolderNameOutSideOfPath))
            {
                foundSetting = true;
            }

            bool getPathFromProperty = false;
            TaskConfiguration.TryGetValue("GetPathFromProperty", out getPathFromProperty);

            if (!fullPathInPropertyAndFolderNameOutSideOfPath && !getPathFromProperty)
            {//the path configured might have the folder name in it from a previous version. 
                string folderName;
                // The split runs only when no usable FolderName is stored; an existing non-empty
                // FolderName means the path is already in the newer form, so it is left untouched.
                if (!TaskConfiguration.TryGetValue("FolderName", out folderName) || StringUtils.IsNullOrEmpty(folderName))
                {
                    string fullPath;
                    TaskConfiguration.TryGetValue("ShareBasePath", out fullPath);
                    if (StringUtils.IsNotNullOrEmpty(fullPath))
                    {
                        //old path format: "png\42plus5"
                        string path;
                        TasksUtils.SplitPath(@"a\bbbb\cc\d",           out path, out folderName);
                        TasksUtils.SplitPath(@"a\b\c\d\",              out path, out folderName);
                        TasksUtils.SplitPath(@"a\b\\\c\d\\\\",         out path, out folderName);
                        TasksUtils.SplitPath(@"abc",                   out path, out folderName);
                        TasksUtils.SplitPath(@"\abc\",                 out path, out folderName);
                        // The outputs of this call are what gets written back: ShareBasePath
                        // becomes the parent part and FolderName becomes the final segment, and
                        // the flag is set to false so that the split folder name is used.
                        TasksUtils.SplitPath(fullPath,                 out path, out folderName);

                        TaskConfiguration.Set("ShareBasePath", path);
                        TaskConfiguration.Set("FolderName", folderName);
                        TaskConfiguration.Set("GetFolderNameFromProperty", false);
                    }
                }

            }
            else if (getPathFromProperty && !foundSetting)
            {//this config task existed before the {getFolderFrom}Property was added, so its in old mode
                // Reached when the path comes from a property but the folder-name flag was never
                // stored; writing false makes the folder name come from the FolderName value
                // rather than from a property.
                TaskConfiguration.Set("GetFolderNameFromProperty", false);
            }
        }
    }
}
