using System.Collections.Generic;

namespace Meldanix.WorkView.InterfaceServices.ApplicationServerViewWriter
{
    /// <summary>
    /// Class that represents a request to associate objects.
    /// </summary>
    public class AssociateObjectsRequest
    {
        // List of objects to associate.
        public List<SerializableWorkViewObject> Objects
        {
            // The list is not created here, so it is null until assigned.
            get;
            set;
        }
    }
}
