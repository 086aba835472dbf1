/*
 * Serializable object instance: its ids and its attribute values keyed by string. It can also hold
 * a definition, operations, folder definitions, folders and an exception. Every member except
 * attributeValues is left out of the output while null, and attributeValues is written even when
 * null.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Meldanix.WorkView.Services.DataFeedModels
{
    [DataContract]
    public class ObjectModel
    {
        [DataMember(EmitDefaultValue = false, Name = "objectId")]
        public string ObjectId { get; set; }

        [DataMember(EmitDefaultValue = false, Name = "classId")]
        public string ClassId { get; set; }

        [DataMember(Name = "attributeValues")]
        public IDictionary<string, AttributeValueModel> AttributeValues { get; set; }

        /// <summary>
        /// Typed as PartialDefinitionModel, so a derived definition such as FilterDefinitionModel
        /// can also be stored here.
        /// </summary>
        [DataMember(EmitDefaultValue = false, Name = "objectDefinition")]
        public PartialDefinitionModel ObjectDefinition { get; set; }

        [DataMember(EmitDefaultValue = false, Name = "operations")]
        public IDictionary<string, OperationDefinitionModel> Operations { get; set; }

        [DataMember(EmitDefaultValue = false, Name = "folderDefinition")]
        public IDictionary<string, FolderDefinitionModel> FolderDefinition { get; set; }

        [DataMember(EmitDefaultValue = false, Name = "folders")]
        public IDictionary<string, FolderModel> Folders { get; set; }

        [DataMember(EmitDefaultValue = false, Name = "exception")]
        public ExceptionModel Exception { get; set; }
    }
}
