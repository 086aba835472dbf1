/*
 * Declares the saving and reading of user commands: display info, security and per-context user
 * options are saved, and script and system task commands are read back. The factory builds an
 * accessor from a session only.
 */
using System.Collections.Generic;

namespace Meldanix.Core.Data
{
    public interface IUserCommandDataAccess
    {
        void SaveUserCommandDisplayInfo(Meldanix.Core.UserCommands.UserCommandDisplayInfo userCommandDisplayInfo);
        void SaveUserCommandSecurity(Meldanix.Core.UserCommands.UserCommandDisplayInfo userCommandDisplayInfo, Meldanix.Core.UserCommands.UserCommandSecurityList userCommandSecurity);
        /// <summary>
        /// Options are saved per command type, context type and context ID. GetSystemTaskCommands
        /// reads usercmduseroptions rows, filtered by system task IDs, a context type and context
        /// IDs.
        /// </summary>
        void SaveUserCommandUserOptions(Meldanix.Common.Core.Enumerations.UserCommandType commandType, Meldanix.Common.Core.Enumerations.UserCommandContextType contextType, long contextId, Meldanix.Core.UserCommands.UserCommandUserOptionsList options);
        IEnumerable<Meldanix.Data.StaticQuery.AggregateDataObject> GetUnityScriptCommandsByType(string[] unityEventTypes);
        IEnumerable<Meldanix.Data.StaticQuery.AggregateDataObject> GetClientScriptCommands();
        IEnumerable<Meldanix.Data.StaticQuery.AggregateDataObject> GetAllClientScriptCommands();
        Meldanix.Data.Legacy.DataObjectList<FenteLor.usercmduseroptions> GetSystemTaskCommands(IEnumerable<long> sysTaskIDs, Meldanix.Common.Core.Enumerations.UserCommandContextType contextType, IEnumerable<long> contextIDs);
    }

    public interface IUserCommandDataAccessFactory
    {
        IUserCommandDataAccess Create(Session session);
    }
}
