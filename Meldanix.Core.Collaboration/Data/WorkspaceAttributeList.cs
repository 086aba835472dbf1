/*
 * Filters template attributes in memory, without querying the database.
 */
namespace Meldanix.Core.Collaboration.Data {

    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlRootAttribute(ElementName = @"WorkspaceAttributeList", Namespace = @"")]
    public class WorkspaceAttributeList
        : Meldanix.Data.Legacy.DataObjectList<WorkspaceAttribute> {

        /// <summary>
        /// Returns a new list of the attributes whose WorkspaceTemplateID equals templateID, in
        /// enumeration order. The list is empty when none match.
        /// </summary>
        public WorkspaceAttributeList FilterForTemplate(long templateID)
        {
            WorkspaceAttributeList rtn = new WorkspaceAttributeList();

            foreach (WorkspaceAttribute attr in this)
            {
                if (attr.WorkspaceTemplateID == templateID)
                {
                    rtn.Add(attr);
                }
            }

            return rtn;
        }
    }

}
