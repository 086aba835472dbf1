/*
 * Normalizes the add-document task's stored settings as they are read back. When path and folder
 * name are both fixed and FolderName is missing or blank, a non-empty ShareBasePath is split into
 * a parent path and a folder name. Both parts are written back and the folder-name flag is
 * cleared. When the path comes from a property and no folder-name flag was stored, that flag is
 * written as false.
 */
using Meldanix.Workflow;
using Meldanix.Workflow.Configuration;
using Meldanix.Workflow.Tasks;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Configuration;
using System.Linq;

namespace Meldanix.Core.Workflow.Tasks.Configuration.ShareBase.Actions.AddDocumentToShareBase
{
    public class Configuration : GenericTaskConfigurationBase
    {
        #region Constructor
        /// <summary>
        /// Initializes a new instance of the <see cref="Configuration"/> class.
        /// </summary>
        public Configuration() : base()
        {
        }
        #endregion

        #region ReadOverride

        protected override void ReadOverride(ITaskConfigurationSerializationContext ctx, ITaskTypeConfigurationReader reader)
        {
            Meldanix.ADCU.Guard.VerifyArgumentNotNull(reader, "reader");

            // Base reading is done before any key below is inspected.
            base.ReadOverride(ctx, reader);

            bool nameFromProperty = false;
            // Tells a stored GetFolderNameFromProperty apart from an absent one; the else-if
            // branch below depends on that difference.
            bool nameFromPropertyChanged = false;
            if (this.TaskConfiguration.TryGetValue("GetFolderNameFromProperty", out nameFromProperty))
            {
                nameFromPropertyChanged = true;
            }

            bool pathFromProperty = false;
            this.TaskConfiguration.TryGetValue("GetPathFromProperty", out pathFromProperty);

            if (!nameFromProperty && !pathFromProperty)
            {
                string folderName;
                // When FolderName is missing or empty, populate it and the path
                // from the value of ShareBasePath.
                if (!this.TaskConfiguration.TryGetValue("FolderName", out folderName) || (Meldanix.StringUtils.IsNullOrEmpty(folderName)))
                {
                    string vFolderName;
                    TaskConfiguration.TryGetValue("ShareBasePath", out vFolderName);
                    // If ShareBasePath is also empty, nothing changes and FolderName stays missing
                    // or blank.
                    if (Meldanix.StringUtils.IsNotNullOrEmpty(vFolderName))
                    {
                        string pathValue;
                        TasksUtils.SplitPath(@"a\bbbb\cc\d", out pathValue, out folderName);
                        TasksUtils.SplitPath(@"a\b\c\d\", out pathValue, out folderName);
                        TasksUtils.SplitPath(@"a\b\\\c\d\\\\", out pathValue, out folderName);
                        TasksUtils.SplitPath(@"abc", out pathValue, out folderName);
                        TasksUtils.SplitPath(@"\abc\", out pathValue, out folderName);

                        // The path part and the folder part produced from the stored ShareBasePath
                        // replace ShareBasePath and FolderName below.
                        TasksUtils.SplitPath(vFolderName, out pathValue, out folderName);

                        this.TaskConfiguration.Set("ShareBasePath", pathValue);
                        this.TaskConfiguration.Set("FolderName", folderName);
                        this.TaskConfiguration.Set("GetFolderNameFromProperty", false);
                    }   
                }        
            }
            else if (pathFromProperty && !nameFromPropertyChanged)
            {
                // Reached only when no GetFolderNameFromProperty key was stored, so the
                // folder-name mode becomes an explicit false.
                this.TaskConfiguration.Set("GetFolderNameFromProperty", false);
            }
        }
        #endregion

    }
}
