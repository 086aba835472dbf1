/*
 * Maps a JSON path to one target chosen by the mapping type: a property name, a keyword type ID or
 * an attribute. Each constructor stores the path and the type, then fills only the target that
 * matches. The other targets keep their defaults of an empty string or zero.
 */
using System.Collections.Generic;
namespace Meldanix.Workflow
{
    public class ApiTaskMapping
    {
        public string JsonPath { get; set; } = string.Empty;
        public string PropertyName { get; set; } = string.Empty;
        public string Attribute { get; set; } = string.Empty;

        public ApiTaskMapping(string jsonPath, string propertyName)
        {
            JsonPath = jsonPath;
            PropertyName = propertyName;
            MappingType = ApiTaskMappingType.ApiTaskExecution_Json2PropertyName;
        }

        /// <summary>
        /// The ID is kept only for DocumentCreate_Json2KeywordType. For any other type it is
        /// dropped, and KeywordTypeID stays 0.
        /// </summary>
        public ApiTaskMapping(ApiTaskMappingType mappingType, string jsonPath, long mappedToId)
        {
            JsonPath = jsonPath;
            MappingType = mappingType;
            if (mappingType == ApiTaskMappingType.DocumentCreate_Json2KeywordType)
            {
                KeywordTypeID = mappedToId;
            }
        }

        /// <summary>
        /// mappedTo goes into Attribute only for WorkViewObjectCreate_Json2Attribute. Otherwise
        /// Attribute stays empty, and PropertyName stays empty in every case.
        /// </summary>
        public ApiTaskMapping(ApiTaskMappingType mappingType, string jsonPath, string mappedTo)
        {
            JsonPath = jsonPath;
            MappingType = mappingType;
            if (mappingType == ApiTaskMappingType.WorkViewObjectCreate_Json2Attribute)
            {
                Attribute = mappedTo;
            }
        }

        public ApiTaskMappingType MappingType { get; set; }

        public long KeywordTypeID { get; set; }
    }

    /// <summary>
    /// A list of ApiTaskMappings.
    /// </summary>
    public class ApiTaskMappingList : List<ApiTaskMapping>
    {
        public ApiTaskMappingList() { }
    }
}
