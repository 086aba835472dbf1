namespace Meldanix.WorkView.InterfaceServices.ApplicationServerViewWriter
{
    /// <summary>
    /// Class that represents a serializable WorkView object reference.
    /// </summary>
    public class SerializableWorkViewObject
    {
        // Class ID of the object
        public long ClassId
        {
            // Together with ObjectId, this identifies a single object reference.
            get;
            set;
        }

        // Object ID of the object.
        public long ObjectId
        {
            get;
            set;
        }
    }
}
