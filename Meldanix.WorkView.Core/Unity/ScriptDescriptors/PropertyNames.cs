using Meldanix.Unity.Scripts.Runtime.EventExecutors.WorkView;
using System;
using System.Linq;

namespace Meldanix.WorkView.Core.Unity.ScriptDescriptors
{
    /// <summary>
    /// Fixed names for values passed between WorkView and UnityScript. Renaming any of them changes
    /// what scripts must use.
    /// </summary>
    class PropertyNames
    {
        
        /// <summary>
        /// Variables that are returned from a UnityScript
        /// </summary>
        internal class ScriptResult
        {
            /// <summary>
            /// The Cancel event/action.
            /// </summary>
            public const string CancelEvent = "CancelEvent";

            /// <summary>
            /// The return message
            /// </summary>
            public const string ReturnMessage = "ReturnMessage";
        }

        /// <summary>
        /// Inputs received by a script.
        /// </summary>
        internal class UIActionType
        {
            /// <summary>
            /// This is where the UI Action Type code of the value will be stored.
            /// </summary>
            public const string ActionType = "UIActionType";

            /// <summary>
            /// Used to denote the classID of the object the action is being performed on.
            /// </summary>
            public const string ClassID = "ClassID";

            /// <summary>
            /// The object being acted on.
            /// </summary>
            public const string ObjectID = "ObjectID";

            /// <summary>
            /// The message for the action event. Usually used for notification actions
            /// so that a message can be passed in from UnityScript.
            /// </summary>
            public const string Message = "Message";

            /// <summary>
            /// The documentID to be used with UIActionType.ViewProperties
            /// </summary>
            public const string DocumentID = "DocumentID";
        }
    }

    
}
