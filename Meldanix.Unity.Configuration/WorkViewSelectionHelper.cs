using System.Collections.Generic;

namespace Meldanix.Unity.Configuration
{
    /// <summary>
    /// Static helper class for WorkView selection lists
    /// </summary>
    public class WorkViewSelectionHelper
    {
        /// <summary>
        /// Retrieve the list of actions
        /// </summary>
        public static Dictionary<long, string> GetActions()
        {
            // Every helper here goes through the current configuration's service access, so each
            // call queries the server.
            return UnityConfiguration.ConfigurationInstance.ServiceAccess.GetActions();
        }

        /// <summary>
        /// Retrieve the list of classes for a particular application
        /// </summary>
        public static List<WorkViewObjectInfo> GetApplicationClasses(long id)
        {
            // id is the WorkView application id, as returned by the keys of GetApplications.
            return UnityConfiguration.ConfigurationInstance.ServiceAccess.GetApplicationClasses(id);
        }

        /// <summary>
        /// Retrieve the list of filters for a particular application
        /// </summary>
        public static List<WorkViewObjectInfo> GetApplicationFilters(long id)
        {
            // Same application id as GetApplicationClasses, returning filters in place of classes.
            return UnityConfiguration.ConfigurationInstance.ServiceAccess.GetApplicationFilters(id);
        }

        /// <summary>
        /// Retrieve the list of WorkView applications
        /// </summary>
        public static Dictionary<long, string> GetApplications()
        {
            return UnityConfiguration.ConfigurationInstance.ServiceAccess.GetApplications();
        }

        /// <summary>
        /// Returns whether or not this script is already assigned
        /// </summary>
        public static bool CheckIfUnityScriptExists(long objectType, long id, long selectedInterfaceType)
        {
            // Checks a script assignment on the server for the given object type, object id and
            // interface type.
            return UnityConfiguration.ConfigurationInstance.ServiceAccess.CheckIfUnityScriptExists(objectType, id, selectedInterfaceType);
        }
    }
}
