/*
 * Stores and reads user command display info, security rows and per-user options through a user
 * command context for the session's data source. The overloads without a user argument take the
 * user number, manager-or-administrator status and groups from the session. They pass these to
 * overloads that take them explicitly. Each save first deletes the existing rows by key and then
 * inserts the new ones, so a save replaces rather than merges.
 */
using System.Collections.Generic;
using System.Linq;
using Meldanix.Core.Data;
using FenteLor;
using Meldanix.Core.Infrastructure;
using Meldanix.Data;
using Meldanix.Common.Core.Enumerations;
using Meldanix.Core.UserCommands;
using Meldanix.Data.StaticQuery;
using Meldanix.Data.Legacy;
using Meldanix.Data.Legacy.Extensions;

namespace Meldanix.Core.DataAccessAdapter
{
    public class UserCommandDataAccessAdapterFactory : IUserCommandDataAccessFactory
    {
        public IUserCommandDataAccess Create(Session session)
        {
            // The context is created from the session's data source name, so the session and the
            // context refer to the same data source.
            return Create(session, UserCommandContext.Create(session.DataSourceName));
        }

        public IUserCommandDataAccess Create(Session session, IUserCommandContext context)
        {
            return new UserCommandDataAccessAdapter(session, context);
        }
    }
    public class UserCommandDataAccessAdapter : IUserCommandDataAccess
    {
        #region Private Field(s)

        /// <summary>
        /// The session supplies the user for the convenience overloads and the data source name for
        /// the final conversion of option rows.
        /// </summary>
        private Session _session;
        private IUserCommandContext _context;
        #endregion

        public UserCommandDataAccessAdapter(Session session, IUserCommandContext context)
        {
            _session = session;
            _context = context;
        }

        public void SaveUserCommandDisplayInfo(UserCommandDisplayInfo userCommandDisplayInfo)
        {
            // Deleting by ID first makes the insert replace any earlier display row for that
            // command.
            _context.DeleteUserCmdDisplayInfoById(userCommandDisplayInfo.ID);
            _context.InsertUserCmdDisplayInfo(userCommandDisplayInfo.As<usercmddisplayinfo>());
        }

        public void SaveUserCommandSecurity(UserCommandDisplayInfo userCommandDisplayInfo, UserCommandSecurityList userCommandSecurity)
        {
            // Security rows are removed by the command's ID rather than per item, so an empty list
            // clears all security for the command.
            _context.DeleteUserGxUserCmdById(userCommandDisplayInfo.ID);

            foreach (UserCommandSecurity userCommandSecurityItem in userCommandSecurity)
            {
                _context.InsertUserGxUserCmd(userCommandSecurityItem.As<usergxusercmd>());
            }
        }

        public void SaveUserCommandUserOptions(UserCommandType commandType, UserCommandContextType contextType, long contextId, UserCommandUserOptionsList options)
        {
            // The session user's ID becomes the user number that keys the delete.
            this.SaveUserCommandUserOptions(commandType, contextType, contextId, options, _session.User.ID);
        }

        public IEnumerable<AggregateDataObject> GetUnityScriptCommandsByType(string[] unityEventTypes)
        {
            return GetUnityScriptCommandsByType(unityEventTypes, _session.User.ID, _session.User.IsManagerOrAdministrator, _session.User.GetUserGroups());
        }

        public IEnumerable<AggregateDataObject> GetClientScriptCommands()
        {
            return GetClientScriptCommands(_session.User.ID, _session.User.IsManagerOrAdministrator, _session.User.GetUserGroups());
        }

        public IEnumerable<AggregateDataObject> GetAllClientScriptCommands()
        {
            return GetAllClientScriptCommands(_session.User.ID);
        }

        public DataObjectList<usercmduseroptions> GetSystemTaskCommands(IEnumerable<long> sysTaskIDs, UserCommandContextType contextType, IEnumerable<long> contextIDs)
        {
            return GetSystemTaskCommands(sysTaskIDs, contextType, contextIDs, _session.User.ID);
        }

        #region Internal Method(s)

        public void SaveUserCommandUserOptions(UserCommandType commandType, UserCommandContextType contextType, long contextId, UserCommandUserOptionsList options, long userNum)
        {
            // Existing options are deleted by user number, command type, context ID and context
            // type. Only rows matching all four are removed before the new list is inserted.
            _context.DeleteUserCmdUserOptionsById(
                userNum,
                (long)commandType,
                contextId,
                (long)contextType);

            foreach (UserCommandUserOptions userCommandUserOption in options)
            {
                _context.InsertUserCmdUserOptions(userCommandUserOption.As<usercmduseroptions>());
            }
        }

        public IEnumerable<AggregateDataObject> GetUnityScriptCommandsByType(string[] unityEventTypes, long userNum, bool specialUserId, UserGroupList userGroups)
        {
            // Managers and administrators get commands filtered only by event type. For other
            // users the query is also restricted to their group IDs.
            if (specialUserId)
            {
                return _context.GetUnityScriptCommandsByTypeIfUserIsManagerOrAdministrator(
                    1,
                    userNum,
                    new InClauseList(unityEventTypes));
            }
            else
            {
                return _context.GetUnityScriptCommandsByTypeIfUserIsNotManagerOrAdministrator(
                    1,
                    userNum,
                    new InClauseList(userGroups.Select(u => u.ID)),
                    new InClauseList(unityEventTypes));
            }
        }

        public IEnumerable<AggregateDataObject> GetClientScriptCommands(long userNum, bool specialUserId, UserGroupList userGroups)
        {
            // This uses the same role split as above, without an event-type filter.
            if (specialUserId)
            {
                return _context.GetClientScriptCommandsIfUserIsManagerOrAdministrator(
                    1,
                    userNum);
            }
            else
            {
                return _context.GetClientScriptCommandsIfUserIsNotManagerOrAdministrator(
                    1,
                    userNum,
                    new InClauseList(userGroups.Select(u => u.ID)));
            }
        }

        public IEnumerable<AggregateDataObject> GetAllClientScriptCommands(long userNum)
        {
            // This always uses the manager-or-administrator query, so the user's groups are never
            // applied whatever the user's role.
            return _context.GetClientScriptCommandsIfUserIsManagerOrAdministrator(1, userNum);
        }

        public DataObjectList<usercmduseroptions> GetSystemTaskCommands(IEnumerable<long> sysTaskIDs, UserCommandContextType contextType, IEnumerable<long> contextIDs, long userNum)
        {
            var contexts = _context.GetUserCmdUserOptionsById(userNum,
                (long)UserCommandType.System,
                (long)contextType,
                new InClauseList(sysTaskIDs),
                new InClauseList(contextIDs));
            // The option rows from the context are converted into a usercmduseroptions list for
            // the session's data source, with null passed as the final argument.
            return contexts.ConvertTo<usercmduseroptions, DataObjectList<usercmduseroptions>>(_session.DataSourceName, _session, null);
        }

        #endregion
    }
}
