/*
 * Parameter key names for IClientWorkflowScript and IWorkflowScript. Both groups carry the scoped,
 * session and persistent property bags, BatchDocumentsRemaining and ScriptResult. Suffixed groups
 * add a ClassID for the client WorkView object variant, and a document, EIS message item, folder
 * or WorkView object key for IWorkflowScript.
 */
namespace Meldanix.Unity.Scripts.Runtime.EventExecutors.Workflow
{
    public static class ParameterNames
    {
        /// <summary>
        /// ScriptResult is listed as a parameter here as well as in ResultNames, under the same
        /// string.
        /// </summary>
        public static class IClientWorkflowScript
        {
            /// <summary>
            /// InterfaceID and ContentID appear only in the client group.
            /// </summary>
            public const string InterfaceID = "InterfaceID";
            public const string Queue = "Queue";
            public const string SessionPropertyBag = "SessionPropertyBag";
            public const string ScopedPropertyBag = "ScopedPropertyBag";
            public const string PersistentPropertyBag = "PersistentPropertyBag";
            public const string BatchDocumentsRemaining = "BatchDocumentsRemaining";
            public const string ScriptResult = "ScriptResult";
            public const string ContentID = "ContentID";
        }

        /// <summary>
        /// The client WorkView object group adds only ClassID.
        /// </summary>
        public static class IClientWorkflowScript_WorkViewObject
        {
            public const string ClassID = "ClassID";
        }

        public static class IWorkflowScript
        {
            public const string BatchDocumentsRemaining = "BatchDocumentsRemaining";
            public const string QueueID = "QueueID";
            /// <summary>
            /// Its value is "Queue", the same string as IClientWorkflowScript.Queue. QueueID is a
            /// separate key.
            /// </summary>
            public const string QueueWorkaround = "Queue";
            public const string ScopedPropertyBag = "ScopedPropertyBag";
            public const string ScriptResult = "ScriptResult";
            public const string SessionPropertyBag = "SessionPropertyBag";
            public const string PersistentPropertyBag = "PersistentPropertyBag";
        }

        public static class IWorkflowScript_Document
        {
            public const string Document = "Document";
        }

        public static class IWorkflowScript_EISMessageItem
        {
            public const string EISMessageItem = "EISMessageItem";
        }

        public static class IWorkflowScript_Folder
        {
            public const string Folder = "Folder";
        }

        public static class IWorkflowScript_WorkViewObject
        {
            public const string WorkViewObject = "WorkViewObject";
        }
    }
}
