namespace Meldanix.Integrations.Fax
{
    /// <summary>
    /// A fax server user or group that a rule may be permitted for. A user has its group as
    /// parent; a group has an empty ParentID; empty ID and ParentID stand for all users.
    /// </summary>
    public class PermissionObject
    {
        /// <summary>For the remote configuration's serializer, which needs a parameterless constructor.</summary>
        public PermissionObject()
        {
        }

        public PermissionObject(string name, string id, string parentID)
        {
            Name = name;
            ID = id;
            ParentID = parentID;
        }

        public string Name { get; set; }

        public string ID { get; set; }

        public string ParentID { get; set; }
    }
}
