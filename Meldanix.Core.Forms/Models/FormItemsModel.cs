using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Meldanix.Core.Forms.Models
{
    /// <summary>
    /// The result set of EForms document templates that the user has access to.
    /// </summary>
    [DataContract]
    public class FormItemsModel
    {
        /// <summary>
        /// The forms that the user has permissions.
        /// </summary>
        [DataMember(Name = "items")]
        public List<FormDetailsModel> Items { get; set; }
        /// <summary>
        /// Details about the document templates that the user has access to.
        /// </summary>
        [DataContract]
        public class FormDetailsModel
        {
            /// <summary>
            /// Type of the item as the client sees it; no summary is given because the serialized
            /// name is what the client reads.
            /// </summary>
            [DataMember(Name = "type")]
            public string Type { get; set; }

            /// <summary>
            /// The Document type group id that the document template is assigned to
            /// </summary>
            [DataMember(Name = "documentTypeGroupId")]
            public string DocumentTypeGroupId { get; set; }

            /// <summary>
            /// The Document type id that the document template is assigned to
            /// </summary>
            [DataMember(Name = "documentTypeId")]
            public string DocumentTypeId { get; set; }

            /// <summary>
            /// The small image id for the document type group or the null value if not set.
            /// </summary>
            [DataMember(Name = "smallImageId")]
            public string SmallImageId { get; set; }

            /// <summary>
            /// The large image id for the document type group or the null value if not set.
            /// </summary>
            [DataMember(Name = "largeImageId")]
            public string LargeImageId { get; set; }

            /// <summary>
            /// The unique identifier of the document template.
            /// </summary>
            [DataMember(Name = "formTemplateId", EmitDefaultValue = false)]
            public string FormTemplateId { get; set; }

            /// <summary>
            /// The name of the document template.
            /// </summary>
            [DataMember(Name = "name")]
            public string Name { get; set; }

            /// <summary>
            /// The system name of the document template.
            /// </summary>
            [DataMember(Name = "systemName")]
            public string SystemName { get; set; }

            /// <summary>
            /// The system name of the document type group the template is assigned to.
            /// </summary>
            public string DocTypeGroupName { get; set; }
        }
    }
}
