/*
 * Mutable per-instance data for an object: status, attribute values, institution and revision
 * details; IObject.InstanceData returns this type, and RevisionByRealName is its only read-only
 * member.
 */
namespace Meldanix.WorkView
{
    public interface IObjectInstance
    {
        Meldanix.WorkView.ObjectStatus ActiveStatus { get; set; }
        Meldanix.WorkView.IAttributeValueList AttributeValues { get; set; }
        long ID { get; set; }
        long InstanceID { get; set; }
        long Institution { get; set; }
        string RevisionBy { get; set; }
        string RevisionByRealName { get; }
        System.DateTime RevisionDate { get; set; }
        long RevisionID { get; set; }
    }
}
