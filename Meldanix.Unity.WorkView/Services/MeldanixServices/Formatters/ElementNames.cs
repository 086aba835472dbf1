/*
 * Defines string constants for single elements, each value spelled exactly like its member name
 * and inlined at compile time wherever it is used.
 */
namespace Meldanix.Unity.WorkView.Services.MeldanixServices.Formatters
{
    internal static class ElementNames
    {
        public const string Application = "Application";
        public const string Attribute = "Attribute";
        public const string AttributeValue = "AttributeValue";
        public const string Cell = "Cell";
        public const string Class = "Class";
        public const string Column = "Column";
        public const string ExternalObject = "ExternalObject";
        public const string Object = "Object";
        public const string Options = "Options";
        /// <summary>
        /// ScriptResult and ScriptResultElement are distinct texts, so one never equals the other.
        /// </summary>
        public const string ScriptResult = "ScriptResult";
        public const string ScriptResultElement = "ScriptResultElement";
        public const string UIAction = "UIAction";
        public const string UIActionCloseObject = "UIActionCloseObject";
        public const string UIActionDisplayDocument = "UIActionDisplayDocument";
        public const string UIActionMessageBox = "UIActionMessageBox";
        public const string UIActionOpenObject = "UIActionOpenObject";
        public const string View = "View";
        public const string ViewAction = "ViewAction";
    }
}
