/*
 * Defines string constants, each value spelled exactly like its member name. Being const, each
 * value is copied into the code that uses it at compile time, so a changed value takes effect only
 * after that code is rebuilt.
 */
namespace Meldanix.Unity.WorkView.Services.MeldanixServices.Formatters
{
    internal static class ElementListNames
    {
        public const string ActionsList = "ActionsList";
        public const string ApplicationList = "ApplicationList";
        public const string AttributeList = "AttributeList";
        public const string AttributeValueList = "AttributeValueList";
        public const string ClassesToSearch = "ClassesToSearch";
        public const string ClassList = "ClassList";
        public const string Columns = "Columns";
        public const string ExternalObjectList = "ExternalObjectList";
        public const string FilterConstraint = "FilterConstraint";
        public const string FilterSort = "FilterSort";
        public const string ModifiedCells = "ModifiedCells";
        public const string ObjectList = "ObjectList";
        public const string UIActions = "UIActions";
        public const string ViewList = "ViewList";
    }
}
