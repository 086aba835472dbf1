namespace Meldanix.Configuration.Repository
{
    /// <summary>
    /// The extra item data of a WorkView attribute that the attribute table does not hold: the ID
    /// of the class attribute row that relates it to its class, as the server's attribute handler
    /// exports it.
    /// </summary>
    public class WVAttributeData
    {
        /// <summary>
        /// The class attribute ID, 0 when the attribute data carries none.
        /// </summary>
        public long ClassAttributeID { get; set; }
    }
}
