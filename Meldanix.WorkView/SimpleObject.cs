namespace Meldanix.WorkView
{
    /// <summary>
    /// Names an object by its class and its ID, without loading it.
    /// </summary>
    public class SimpleObject
    {
        public SimpleObject(long classId, long id)
        {
            ClassId = classId;
            ID = id;
        }

        /// <summary>
        /// The ID of the object's class.
        /// </summary>
        public long ClassId { get; set; }

        /// <summary>
        /// The ID of the object.
        /// </summary>
        public long ID { get; private set; }
    }
}
