/*
 * Serves the canvas provider's user command requests for the current session. The two read methods
 * for client-script and Unity event commands query UserCommandDisplayInfo with Session, convert
 * each result with createTaskElement, and put the resulting list in SoaResponse under their OUT
 * parameter name. The system task method sends back a smaller element holding only each task's id
 * and shortcut flag. saveCommandOptions goes the other way: it turns the request's task elements
 * into numbered options and passes them to UserCommandDisplayInfo.SaveCommandOptions.
 */
using System;
using System.Collections.Generic;
using Meldanix.Core.UserCommands;
using Meldanix.Services;
using Meldanix.Types;
using Meldanix.Common.Core.Enumerations;
using Meldanix.Core;

namespace Meldanix.Canvas.Services
{
    [ServiceClass(typeof(CanvasProvider), "Core\\UserCommands")]
    public class UserCommands : ServiceClassBase
    {
        /// <summary>
        /// Gets the client script user commands that the current user has access to.
        /// </summary>
        [ServiceMethod("GetClientScriptCommandInfo")]
        [ServiceParameter("usercmds", true, ServiceParameterDirection.OUT)]
        private void getClientScriptCommandInfo()
        {
            ElementList cmdList = new ElementList("usercmds");
            // The session decides which commands come back, so the list holds only commands the
            // current user can reach.
            IEnumerable<ClientScriptCommandDisplayInfo> cmds = UserCommandDisplayInfo.GetClientScriptCommands(Session);
            foreach (ClientScriptCommandDisplayInfo clientScript in cmds)
            {
                cmdList.Add(createTaskElement(clientScript));
            }

            SoaResponse.AddParameter("usercmds", cmdList);
        }

        /// <summary>
        /// Gets the script user commands of the given Unity event types that the current user has access to.
        /// </summary>
        [ServiceMethod("GetUserCommandsByUnityEventType")]
        [ServiceParameter("unitytypes", true, ServiceParameterDirection.IN)]
        [ServiceParameter("cmds", true, ServiceParameterDirection.OUT)]
        private void getUserCommandsByUnityEventType()
        {
            string unityTypes = GetRequestProperty("unitytypes", string.Empty);
            // Empty pieces are dropped, so "a,,b," gives ["a","b"], and an absent or empty
            // property gives no types at all.
            string[] types = unityTypes.Split(new char[] {',' }, StringSplitOptions.RemoveEmptyEntries);

            ElementList cmdList = new ElementList("cmds");

            // With no types the query is skipped, and the client gets an empty "cmds" list instead
            // of a call with an empty type array.
            if (types.Length > 0)
            {
                IEnumerable<ClientScriptCommandDisplayInfo> cmds = UserCommandDisplayInfo.GetUnityScriptCommandsByType(Session, types);
                foreach (ClientScriptCommandDisplayInfo clientScript in cmds)
                {
                    cmdList.Add(createTaskElement(clientScript));
                }
            }

            // Always added, even when empty, so the client can rely on the parameter being
            // present.
            SoaResponse.AddParameter("cmds", cmdList);
        }

        /// <summary>
        /// Both read methods build their "cmd" elements here, so the client sees the same keys from
        /// either call: "img" holds the large icon ID and "imgsm" the small one.
        /// </summary>
        private Element createTaskElement(ClientScriptCommandDisplayInfo clientScript)
        {
            return new Element("cmd")
            {
                ["id"] = clientScript.ID,
                ["name"] = clientScript.DisplayName,
                ["img"] = clientScript.LargeIconID,
                ["imgsm"] = clientScript.SmallIconID,
                ["help"] = clientScript.HelpText,
                ["soid"] = clientScript.ScriptedOperationID,
                ["isShortcut"] = clientScript.IsShortcut,
                ["isGlobal"] = clientScript.IsGlobal,
            };
        }

        /// <summary>
        /// Gets the user options of the given system task commands for the given context.
        /// </summary>
        [ServiceMethod("GetSystemTaskCommandInfo")]
        [ServiceParameter("sysTaskIDs", true, ServiceParameterDirection.IN)]
        [ServiceParameter("contextType", true, ServiceParameterDirection.IN)]
        [ServiceParameter("contextIDs", true, ServiceParameterDirection.IN)]
        [ServiceParameter("sysTaskOptions", true, ServiceParameterDirection.OUT)]
        private void getSystemTaskCommandInfo()
        {
            // A missing contextType falls back to 0, which is then cast to UserCommandContextType
            // as it is.
            long contextTypeValue = GetRequestProperty("contextType", 0L);
            ElementList taskIds = SoaRequest.Parameters.AccessList("sysTaskIDs") as ElementList;
            ElementList contextItems = SoaRequest.Parameters.AccessList("contextIDs") as ElementList;
            // Each list element must carry an "id" that Convert.ToInt64 accepts, for example the
            // string "42" or a numeric value.
            IEnumerable<long> taskIDs = taskIds.Convert(elem => Convert.ToInt64(elem["id"]));
            IEnumerable<long> contextIDs = contextItems.Convert(elem => Convert.ToInt64(elem["id"]));
            ElementList sysTaskOptionsList = new ElementList("sysTaskOptions");
            try
            {
                IEnumerable<UserCommandUserOptions> sysTasks = UserCommandDisplayInfo.GetSystemTaskCommands(Session, taskIDs, 
                    (UserCommandContextType)contextTypeValue, contextIDs);
                foreach (UserCommandUserOptions sysTask in sysTasks)
                {
                    Element options = new Element("sysTaskOptions");
                    options["id"] = sysTask.TaskID;
                    options["isShortcut"] = sysTask.IsShortcut;
                    sysTaskOptionsList.Add(options);
                }
            }
            catch
            {
            }

            // Added whether or not the query threw. The catch discards any exception, so the
            // client then gets whatever options were added before the failure, which may be none.
            SoaResponse.AddParameter("sysTaskOptions", sysTaskOptionsList);
        }

        /// <summary>
        /// Writes nothing to SoaResponse. The request's task order becomes the saved order.
        /// </summary>
        [ServiceMethod("SaveCommandOptions")]
        [ServiceParameter("commandType", true, ServiceParameterDirection.IN)]
        [ServiceParameter("contextType", true, ServiceParameterDirection.IN)]
        [ServiceParameter("contextid", true, ServiceParameterDirection.IN)]
        [ServiceParameter("tasks", true, ServiceParameterDirection.IN)]
        private void saveCommandOptions()
        {
            long commandTypeValue = GetRequestProperty("commandType", 0L);
            long contextType = GetRequestProperty("contextType", 0L);
            long contextId = GetRequestProperty("contextid", 0L);
            ElementList taskList = SoaRequest.Parameters.AccessList("tasks") as ElementList;
            UserCommandUserOptionsList commandsList = new UserCommandUserOptionsList();
            // The postfix increment numbers the tasks by their position in the list. Three tasks
            // get SequenceNums 1, 2 and 3, and the first takes 1 before the counter moves to 2.
            long sequenceNum = 1;
            foreach (Element taskElement in taskList)
            {
                UserCommandUserOptions option = new UserCommandUserOptions
                {
                    TaskID = Convert.ToInt64(taskElement["taskId"]),
                    SequenceNum = sequenceNum++,
                    IsShortcut = Convert.ToBoolean(taskElement["isShortcut"])
                };

                commandsList.Add(option);
            }

            // The numeric commandType and contextType values are cast straight to their enum
            // types. A missing contextid is passed on as 0.
            UserCommandDisplayInfo.SaveCommandOptions(Session, (UserCommandType)commandTypeValue, (UserCommandContextType)contextType, contextId, commandsList);
        }
    }
}
