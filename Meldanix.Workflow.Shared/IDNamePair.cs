namespace Meldanix.Workflow.Shared
{
    /// <summary>
    /// The ID and name of an object (a user, group, role, load balance member), kept together
    /// so both can be shown or logged.
    /// </summary>
    public class IDNamePair
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="id">ID of the object</param>
        /// <param name="name">name of the object; empty when it has none</param>
        public IDNamePair(long id, string name)
        {
            this.ID = id;
            this.Name = name;
        }

        /// <summary>
        /// gets the ID of the object
        /// </summary>
        public long ID { get; private set; }

        /// <summary>
        /// gets the name of the object
        /// </summary>
        public string Name { get; private set; }
    }
}
