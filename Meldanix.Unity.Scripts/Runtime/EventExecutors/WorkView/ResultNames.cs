/*
 * Result key names for the WorkView scripts. Every group except the after-filter and
 * get-external-object groups includes ScriptResult. The rest return data specific to each script:
 * filter result items, added constraints and sorts, views, modified or cleared attribute values,
 * action button content and UI actions, extension class IDs, external objects and document IDs.
 */
namespace Meldanix.Unity.Scripts.Runtime.EventExecutors.WorkView
{
    public static class ResultNames
    {
        /// <summary>
        /// Uses the same string as the parameter key of this name. This group has no ScriptResult.
        /// </summary>
        public static class IWorkViewAfterExecuteFilterScript
        {
            public const string ClientFilterQueryResultItems = "ClientFilterQueryResultItems";
        }

        public static class IWorkViewBeforeDeleteObjectScript
        {
            public const string ScriptResult = "ScriptResult";
        }

        public static class IWorkViewBeforeExecuteFilterScript
        {
            /// <summary>
            /// The identifiers carry an Added prefix, but the values are "FilterConstraints" and
            /// "FilterSorts". Code matching by string must use the values, not the identifier
            /// names.
            /// </summary>
            public const string AddedFilterConstraints = "FilterConstraints";
            public const string AddedFilterSorts = "FilterSorts";
            public const string DynamicConstraintsCleared = "DynamicConstraintsCleared";
            public const string ScriptResult = "ScriptResult";
        }

        public static class IWorkViewBeforeOpenObjectScript
        {
            public const string ScriptResult = "ScriptResult";
            public const string Views = "Views";
        }

        /// <summary>
        /// Save returns modified and cleared attribute value keys, as create does below.
        /// </summary>
        public static class IWorkViewBeforeSaveObjectScript
        {
            public const string ScriptResult = "ScriptResult";
            public const string ModifiedAttributeValues = "ModifiedAttributeValues";
            public const string ClearedAttributeValues = "ClearedAttributeValues";
        }

        public static class IWorkViewCreateObjectScript
        {
            /// <summary>
            /// Activate appears only in the create group.
            /// </summary>
            public const string Activate = "Activate";
            public const string ClearedAttributeValues = "ClearedAttributeValues";
            public const string ModifiedAttributeValues = "ModifiedAttributeValues";
            public const string ScriptResult = "ScriptResult";
        }

        /// <summary>
        /// Besides ScriptResult, this group returns content with its content type and a list of UI
        /// actions.
        /// </summary>
        public static class IWorkViewExecuteActionButtonScript
        {
            public const string Content = "Content";
            public const string ContentType = "ContentType";
            public const string ScriptResult = "ScriptResult";
            public const string UiActions = "UiActions";
        }

        /// <summary>
        /// Extend-on-create and transform return the same two keys.
        /// </summary>
        public static class IWorkViewGetExtendOnCreateClassesScript
        {
            public const string ExtensionClassIDs = "ExtensionClassIDs";
            public const string ScriptResult = "ScriptResult";
        }

        /// <summary>
        /// One key for a single external object and no ScriptResult. The filter-results group below
        /// returns the plural ExternalObjects with ScriptResult.
        /// </summary>
        public static class IWorkViewGetExternalClassDataScript_OnWorkViewGetExternalObject
        {
            public const string ExternalObject = "ExternalObject";
        }

        public static class IWorkViewGetExternalClassDataScript_OnWorkViewPopulateExternalFilterResults
        {
            public const string ExternalObjects = "ExternalObjects";
            public const string ScriptResult = "ScriptResult";
        }

        public static class IWorkViewGetTransformClassesScript
        {
            public const string ExtensionClassIDs = "ExtensionClassIDs";
            public const string ScriptResult = "ScriptResult";
        }

        /// <summary>
        /// The two load groups return only ScriptResult, and the document folder group adds
        /// DocumentIDs.
        /// </summary>
        public static class IWorkViewLoadApplicationGlobalScript
        {
            public const string ScriptResult = "ScriptResult";
        }

        public static class IWorkViewLoadApplicationSessionScript
        {
            public const string ScriptResult = "ScriptResult";
        }

        public static class IWorkViewPopulateDocumentFolderScript
        {
            public const string DocumentIDs = "DocumentIDs";
            public const string ScriptResult = "ScriptResult";
        }
    }
}
