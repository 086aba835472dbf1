/*
 * Input key names for a document composition template script. They name the template ID, the
 * placeholders and a placeholder GUID, plus three source keys: a document ID, a WorkView object ID
 * and XML.
 */
namespace Meldanix.Unity.Scripts.Runtime.EventExecutors.DocumentComposition
{
    public static class ParameterNames
    {
        public static class IDocCompTemplateEventScript
        {
            public const string PlaceholderGuid = "PlaceholderGuid";
            public const string Placeholders = "Placeholders";
            public const string SourceDocumentID = "SourceDocumentID";
            public const string SourceWorkViewObjectID = "SourceWorkViewObjectID";
            public const string SourceXml = "SourceXml";
            public const string TemplateID = "TemplateID";
        }
    }
}
