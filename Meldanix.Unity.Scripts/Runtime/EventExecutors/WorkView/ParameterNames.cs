/*
 * Parameter key names for the WorkView scripts, one group per event. The events are filters before
 * and after execution; object open, save, delete and create; action buttons; class lists for
 * extend-on-create and transform; external class data; application load; and document folder
 * population. Every unsuffixed group has Application, and all of them except the external class
 * data group have SessionPropertyBag. The external class data keys are split over a base group and
 * two suffixed groups.
 */
namespace Meldanix.Unity.Scripts.Runtime.EventExecutors.WorkView
{
    public static class ParameterNames
    {
        /// <summary>
        /// ClientFilterQueryResultItems is also the name of this script's result key.
        /// </summary>
        public static class IWorkViewAfterExecuteFilterScript
        {
            public const string Application = "Application";
            public const string ClientFilterQueryResultItems = "ClientFilterQueryResultItems";
            public const string SessionPropertyBag = "SessionPropertyBag";
        }

        public static class IWorkViewBeforeDeleteObjectScript
        {
            public const string Application = "Application";
            public const string DeleteObject = "DeleteObject";
            public const string SessionPropertyBag = "SessionPropertyBag";
        }

        /// <summary>
        /// DynamicConstraints here pairs with the DynamicConstraintsCleared result key.
        /// </summary>
        public static class IWorkViewBeforeExecuteFilterScript
        {
            public const string Application = "Application";
            public const string ClientFilterQuery = "ClientFilterQuery";
            public const string DynamicConstraints = "DynamicConstraints";
            public const string SessionPropertyBag = "SessionPropertyBag";
        }

        /// <summary>
        /// Views is both a parameter key and a result key for this script.
        /// </summary>
        public static class IWorkViewBeforeOpenObjectScript
        {
            public const string Application = "Application";
            public const string OpenObject = "OpenObject";
            public const string SessionPropertyBag = "SessionPropertyBag";
            public const string Views = "Views";
        }

        public static class IWorkViewBeforeSaveObjectScript
        {
            public const string Application = "Application";
            public const string SaveObject = "SaveObject";
            public const string SessionPropertyBag = "SessionPropertyBag";
        }

        /// <summary>
        /// ContextObject appears only in this group.
        /// </summary>
        public static class IWorkViewCreateObjectScript
        {
            public const string Application = "Application";
            public const string CreateObject = "CreateObject";
            public const string ContextObject = "ContextObject";
            public const string SessionPropertyBag = "SessionPropertyBag";
        }

        public static class IWorkViewExecuteActionButtonScript
        {
            public const string Application = "Application";
            public const string Object = "Object";
            public const string SessionPropertyBag = "SessionPropertyBag";
        }

        /// <summary>
        /// Holds the same four keys as the transform classes group below. Both return
        /// ExtensionClassIDs.
        /// </summary>
        public static class IWorkViewGetExtendOnCreateClassesScript
        {
            public const string Application = "Application";
            public const string ClassList = "ClassList";
            public const string FilterQueryBaseObject = "FilterQueryBaseObject";
            public const string SessionPropertyBag = "SessionPropertyBag";
        }

        /// <summary>
        /// Base keys for external class data: Application and Class, with no SessionPropertyBag.
        /// The two suffixed groups below hold the keys for each variant.
        /// </summary>
        public static class IWorkViewGetExternalClassDataScript
        {
            public const string Application = "Application";
            public const string Class = "Class";
        }

        /// <summary>
        /// One key, ExternalObjectID, for the get-external-object variant.
        /// </summary>
        public static class IWorkViewGetExternalClassDataScript_OnWorkViewGetExternalObject
        {
            public const string ExternalObjectID = "ExternalObjectID";
        }

        /// <summary>
        /// Keys for the populate-filter-results variant: constraints, sorts, view attributes, the
        /// filter query and the session bag.
        /// </summary>
        public static class IWorkViewGetExternalClassDataScript_OnWorkViewPopulateExternalFilterResults
        {
            public const string Constraints = "Constraints";
            public const string FilterViewAttributes = "FilterViewAttributes";
            public const string PopulateExternalClassFilterQuery = "PopulateExternalClassFilterQuery";
            public const string SessionPropertyBag = "SessionPropertyBag";
            public const string Sorts = "Sorts";
        }

        public static class IWorkViewGetTransformClassesScript
        {
            public const string Application = "Application";
            public const string ClassList = "ClassList";
            public const string FilterQueryBaseObject = "FilterQueryBaseObject";
            public const string SessionPropertyBag = "SessionPropertyBag";
        }

        /// <summary>
        /// The global and session load groups hold identical keys.
        /// </summary>
        public static class IWorkViewLoadApplicationGlobalScript
        {
            public const string Application = "Application";
            public const string SessionPropertyBag = "SessionPropertyBag";
        }

        public static class IWorkViewLoadApplicationSessionScript
        {
            public const string Application = "Application";
            public const string SessionPropertyBag = "SessionPropertyBag";
        }

        /// <summary>
        /// DocumentFolder and PopulateDocumentFolderObject are separate keys. The matching result
        /// group returns DocumentIDs.
        /// </summary>
        public static class IWorkViewPopulateDocumentFolderScript
        {
            public const string Application = "Application";
            public const string DocumentFolder = "DocumentFolder";
            public const string PopulateDocumentFolderObject = "PopulateDocumentFolderObject";
            public const string SessionPropertyBag = "SessionPropertyBag";
        }
    }
}
