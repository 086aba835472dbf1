/*
 * Describes how one request or response header gets its value: a name, a mapping type, and the
 * keyword type ID, property name or constant value that type selects, fixed at construction.
 */
namespace Meldanix.Workflow.Tasks.Actions.CallRestAPI {
    public class Header {
        public string Name { get; private set; }
        public MappingType MappingType { get; private set; }
        public long KeywordTypeID { get; private set; }
        public string PropertyName { get; private set; }
        public string ConstantValue { get; private set; }

        public Header(string name, MappingType mappingType, long keywordTypeID, string propertyName, string constantValue) {
            Name = name;
            MappingType = mappingType;
            KeywordTypeID = keywordTypeID;
            PropertyName = propertyName;
            ConstantValue = constantValue;
        }
    }
}
