namespace Meldanix.Configuration.Repository
{
    /// <summary>
    /// The extra item data of a WorkView action that the action table does not hold: the Unity
    /// project linked to a Unity script action, as the server's action handler exports it.
    /// </summary>
    public class WVActionData
    {
        /// <summary>
        /// The database ID of the linked Unity project, 0 when none is linked.
        /// </summary>
        public long UnityProjectID { get; set; }
    }
}
