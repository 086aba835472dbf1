/*
 * Serializable description of a class: its numeric id, display name and attribute list. All three
 * are always written, even when null.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Meldanix.WorkView.Services.DataFeedModels
{
    [DataContract]
    public class ClassModel
    {
        [DataMember(Name = "classId")]
        public long ClassId { get; set; }

        [DataMember(Name = "displayName")]
        public string DisplayName { get; set; }

        [DataMember(Name = "attributes")]
        public IEnumerable<AttributeModel> Attributes { get; set; }
    }
}
