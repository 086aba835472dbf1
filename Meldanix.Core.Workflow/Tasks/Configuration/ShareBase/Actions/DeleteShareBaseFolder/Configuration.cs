using Meldanix.ADCU;
using Meldanix.Workflow.Configuration;
using Meldanix.Workflow.Tasks;
using System;
using System.Linq;

namespace Meldanix.Core.Workflow.Tasks.Configuration.ShareBase.Actions.DeleteShareBaseFolder
{
    /// <summary>
    /// Provides a mechanism for reading and writing task configuration values.
    /// </summary>
    public class Configuration
    : GenericTaskConfigurationBase
    {
        public Configuration()
        : base()
        {
        }

        /// <summary>
        /// After the base read, legacy settings are normalised, so a path holding a folder name is
        /// split into parent path and folder name.
        /// </summary>
        protected override void ReadOverride(ITaskConfigurationSerializationContext ctx, ITaskTypeConfigurationReader reader)
        {

            Guard.VerifyArgumentNotNull(reader, nameof(reader));

            base.ReadOverride(ctx, reader);

            // try to get the properties where we store the values we retrieve from F for these variables
            bool hasPath = false;
            bool queuePropertyNameExists = false;

            // The return value only records whether the key exists. Its value in hasPath decides
            // whether the folder name comes from a property.
            if (TaskConfiguration.TryGetValue("GetFolderNameFromProperty", out hasPath))
                queuePropertyNameExists = true;

            // check if we have path in properties
            bool getPathFromProperty = false;
            TaskConfiguration.TryGetValue("GetPathFromProperty", out getPathFromProperty);

            // make sure we got folderName, otherwise get it from path 
            if (!hasPath && !getPathFromProperty)
            {
                string folderName;
                if (!TaskConfiguration.TryGetValue("FolderName", out folderName) || (String.IsNullOrEmpty(folderName)))
                {

                    string path;
                    TaskConfiguration.TryGetValue("ShareBasePath", out path);
                    if (!string.IsNullOrEmpty(path))
                    {
                        string basePath;
                        // The last path segment becomes FolderName and the rest becomes
                        // ShareBasePath, so the folder is no longer part of the path.
                        TasksUtils.SplitPath(path, out basePath, out folderName);

                        TaskConfiguration.Set("ShareBasePath", basePath);
                        TaskConfiguration.Set("FolderName", folderName);
                        // reset it to false
                        TaskConfiguration.Set("GetFolderNameFromProperty", false);
                    }
                }
            }
            else if (getPathFromProperty && !queuePropertyNameExists)
            {
                // reset it to false
                TaskConfiguration.Set("GetFolderNameFromProperty", false);

            }
        }
    }
}
