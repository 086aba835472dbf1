using System;
using System.Collections.Generic;
using Meldanix.Core.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using FenteLor;
using Meldanix.Common.Core.Enumerations;
using UserCommandType = Meldanix.Common.Core.Enumerations.UserCommandType;


namespace Meldanix.Core.UserCommands
{
    public class UserCommandDisplayInfo : CoreDataObjectContainerSessionBased<usercmddisplayinfo>
    {
        #region Public Properties

        /// <summary>
        /// The unique identifier for the user command
        /// </summary>
        public long ID
        {
            get { return this.dataObject.usercmdnum; }
            set { this.dataObject.usercmdnum = value; }
        }

        /// <summary>
        /// The title displayed in the user interfaces
        /// </summary>
        public string DisplayName
        {
            get { return this.dataObject.usercmdname; }
            set { this.dataObject.usercmdname = value; }
        }

        /// <summary>
        /// The unique identifier for the large icon image to display for this user command
        /// </summary>
        public long LargeIconID
        {
            get { return this.dataObject.largeiconnum; }
            set { this.dataObject.largeiconnum = value; }
        }

        /// <summary>
        /// The unique identifier for the small icon image to display for this user command
        /// </summary>
        public long SmallIconID
        {
            get { return this.dataObject.smalliconnum; }
            set { this.dataObject.smalliconnum = value; }
        }

        /// <summary>
        /// Descriptive text for what this user command does
        /// </summary>
        public string HelpText
        {
            get { return this.dataObject.helptext; }
            set { this.dataObject.helptext = value; }
        }
        #endregion

        public UserCommandDisplayInfo()
        {
        }

        public UserCommandDisplayInfo(Session session, string displayName, long iconID, long smallIconID, string helpText)
        {
            this.Session = session;
            this.DisplayName = displayName;
            this.LargeIconID = iconID;
            this.SmallIconID = smallIconID;
            this.HelpText = helpText;
        }

        /// <summary>
        /// Saves the settings of this user command display information object except for the security settings.
        /// </summary>
        public void Save()
        {
            UserCommandDataAccess uca = new UserCommandDataAccess(this.Session);
            uca.SaveUserCommandDisplayInfo(this);
        }


        /// <summary>
        /// Saves the security settings for this user command. Note that the ID for this user command 
        /// must be set with an existing ID.
        /// </summary>
        /// <param name="userCommandSecurityList">The list of user groups that have permission to use this command.</param>
        public void SaveSecurity(UserCommandSecurityList userCommandSecurityList)
        {
            UserCommandDataAccess uca = new UserCommandDataAccess(this.Session);
            uca.SaveUserCommandSecurity(this, userCommandSecurityList);
        }

        /// <summary>
        /// Returns client script commands linked to any of the given event types, with one entry
        /// per command ID.
        /// </summary>
        public static List<ClientScriptCommandDisplayInfo> GetUnityScriptCommandsByType(Session session, string[] unityEventTypes)
        {
            UserCommandDataAccess ucda = new UserCommandDataAccess(session);
            IEnumerable<AggregateDataObject> adol = ucda.GetUnityScriptCommandsByType(unityEventTypes);
            return processUserCommandResults(session, adol);
        }

        public static List<ClientScriptCommandDisplayInfo> GetClientScriptCommands(Session session)
        {
            UserCommandDataAccess uca = new UserCommandDataAccess(session);
            IEnumerable<AggregateDataObject> adol = uca.GetClientScriptCommands();
            return processUserCommandResults(session, adol);
        }

        public static List<ClientScriptCommandDisplayInfo> GetAllClientScriptCommands(Session session)
        {
            UserCommandDataAccess uca = new UserCommandDataAccess(session);
            IEnumerable<AggregateDataObject> adol = uca.GetAllClientScriptCommands();
            return processUserCommandResults(session, adol);
        }

        /// <summary>
        /// Builds one command per joined row and keeps only the first row for each command ID.
        /// </summary>
        private static List<ClientScriptCommandDisplayInfo> processUserCommandResults(Session session, IEnumerable<AggregateDataObject> adol)
        {
            List<ClientScriptCommandDisplayInfo> result = new List<ClientScriptCommandDisplayInfo>();
            foreach (AggregateDataObject ado in adol)
            {
                ClientScriptCommandDisplayInfo cmd = new ClientScriptCommandDisplayInfo(
                    session,
                    ado.GetDataObject<usercmddisplayinfo>(),
                    ado.GetDataObject<usercmdxunityscript>(),
                    ado.GetDataObject<usercmduseroptions>(),
                    ado.GetDataObject<unityhandlercat>()
                    );
                result.Add(cmd);
            }

            // Remove duplicates caused by client scripts added to multiple event groups.
            List<ClientScriptCommandDisplayInfo> distinctResult = new List<ClientScriptCommandDisplayInfo>();
            foreach (ClientScriptCommandDisplayInfo cmdInfo in result)
            {
                if (distinctResult.Find(info => info.ID == cmdInfo.ID) == null)
                    distinctResult.Add(cmdInfo);
            }

            return distinctResult;
        }

        #region ClientShortcut related methods

        /// <summary>
        /// Returns a list of UserCmdInfo user command option objects that can be applied for the sysTaskIDs for the
        /// supplied contextType and contextIDs.
        /// </summary>
        /// <param name="session">Current session object.</param>
        /// <param name="sysTaskIDs">A list of IDs for the types of user commands we're looking for (e.g. Client Shortcuts = 5).</param>
        /// <param name="contextType">The type of context our commands will be for (e.g. Document = 0).</param>
        /// <param name="contextIDs">A list of IDs to search for the for the contextType (e.g. 123,223,333 for a set of Documents to display commands for).</param>
        /// <returns>A list of UserCmdInfo user command option objects that can be applied for the sysTaskIDs for the supplied contextOption and IDs.</returns>
        public static IEnumerable<UserCommandUserOptions> GetSystemTaskCommands(Session session, IEnumerable<long> sysTaskIDs,
                                                                          UserCommandContextType contextType, IEnumerable<long> contextIDs)
        {

            if (!sysTaskIDs.HasItems() || !contextIDs.HasItems())
                return new List<UserCommandUserOptions>();

            UserCommandDataAccess uca = new UserCommandDataAccess(session);

            var allCommandOptions = uca.GetSystemTaskCommands(sysTaskIDs, contextType, contextIDs)
               .Convert(dbObj => new UserCommandUserOptions(dbObj));

            List<UserCommandUserOptions> taskOptions = new List<UserCommandUserOptions>();

            // Rows are merged per TaskID, so a task found under several context IDs appears once;
            // only the first row's other fields are kept.
            foreach (var taskOption in allCommandOptions)
            {
                var existingTask = taskOptions.Find(opt => opt.TaskID == taskOption.TaskID);
                if (existingTask == null)
                    taskOptions.Add(taskOption);
                else
                    existingTask.IsShortcut |= taskOption.IsShortcut; // if one context ID is a shortcut, we're setting the shortcut for all.
            }

            return taskOptions;
        }

        /// <summary>
        /// Saves a list of user command options for the given user in the given context. The options are system tasks.
        /// Only the sysTask and isShortcut properties will be saved.
        /// </summary>
        /// <param name="session">Current session object.</param>
        /// <param name="commandType">The type of user command for which we're setting the  options.</param>
        /// <param name="contextType">The type of context for which we're setting the options.</param>
        /// <param name="contextId">The context ID for which we're setting the options.</param>
        /// <param name="options">The list of options to be saved.</param>
        public static void SaveCommandOptions(Session session, UserCommandType commandType, UserCommandContextType contextType, long contextId,
                                                UserCommandUserOptionsList options)
        {
            options.Action(ucOption =>
                               {
                                   ucOption.UserID = session.User.ID;
                                   ucOption.CommandType = commandType;
                                   ucOption.ContextID = contextId;
                                   ucOption.ContextType = contextType;
                               });

            UserCommandDataAccess uca = new UserCommandDataAccess(session);
            uca.SaveUserCommandUserOptions(commandType, contextType, contextId, options);
        }

        #endregion
    }
}
