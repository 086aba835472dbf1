/*
 * Describes how one path parameter gets its value: a name, a mapping type, and either a keyword
 * type ID or a property name, all fixed by the constructor.
 */
namespace Meldanix.Workflow.Tasks.Actions.CallRestAPI {
    public class PathParameter {
        public string Name { get; private set; }
        public MappingType MappingType { get; private set; }
        public long KeywordTypeID { get; private set; }
        public string PropertyName { get; private set; }

        public PathParameter(string name, MappingType mappingType, long keywordTypeID, string propertyName) {
            Name = name;
            MappingType = mappingType;
            KeywordTypeID = keywordTypeID;
            PropertyName = propertyName;
        }
    }
}
