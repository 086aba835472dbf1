using System;
using Meldanix.Types;
using Meldanix.Common.Core.Email;
using Meldanix.Core.XMLUserConfig.Data;

namespace Meldanix.Core.XMLUserConfig
{
    public class InvalidCheckSumException : MeldanixException
    {
        const string _errorCode = null;

        internal InvalidCheckSumException(string message)
            : base(message, _errorCode) { }
    }

    /// <summary>
    /// Provides the functionality for setting and retrieving setting files.
    /// </summary>
    public class Module : Meldanix.Core.Module
    {
        public Session Session { get { return _session; } }
        private readonly Session _session;

        public Module(Session session)
        {
            _session = session;
        }

        /// <summary>
        /// Retrieves the settings file for the specified User ID by first looking at the checksum to see if the XMLUserConfig for the specified context is newer than what the client already has.
        /// </summary>
        /// <param name="userID">The Object ID of a user to retrieve a settings file for</param>
        /// <param name="context">The context of the application which has UserConfig settings</param>
        /// <param name="clientCheckSum">What the client has as what the most up to date checksum is</param>
        /// <returns>A package that contains the Checksum status and the Settings File</returns>
        public SettingsFilePackage GetSettingsFile(long userID, XMLUserConfigContext context, string clientCheckSum)
        {
            return NewDataAccess().GetSettingsFile(userID, context, clientCheckSum);
        }

        /// <summary>
        /// Saves a settings file for the specified User ID. If user does not already have the settings file it will create one and add it in.
        /// </summary>
        /// <param name="userID">The Object ID of a user</param>
        /// <param name="context">The context of the application which has UserConfig settings</param>
        /// <param name="fileStream">The file content to save</param>
        public bool SaveSettingsFile(long userID, long context, System.IO.Stream fileStream)
        {
            return NewDataAccess().SaveSettingsFile(userID, context, fileStream);
        }

        private IXMLUserConfigDataAccess NewDataAccess()
        {
            return XMLUserConfigDataAccessRegistry.Instance.GetService().Create(this.Session);
        }
    }
}
