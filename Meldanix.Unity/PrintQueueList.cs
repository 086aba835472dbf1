namespace Meldanix.Unity
{
    /// <summary>
    /// A list of Printqueues contained within the <see cref="Application"/>
    /// 
    /// Access to this information is done through <see cref="Application.PrintManagement"/>.<see cref="PrintManagement.PrintQueues"/>
    /// and may be used when setting <see cref="PrintRequestProperties"/>.<see cref="PrintRequestProperties.PrintQueue"/>
    /// </summary>
    public class PrintQueueList : SearchableIndexedList<PrintQueue>
    {
        /// <summary>
        /// Null when built with the parameterless constructor. PrintQueueListImplementation needs
        /// it for every cache and service lookup.
        /// </summary>
        internal Application Application;

        internal PrintQueueList() : base() { }

        internal PrintQueueList(Application application)
        {
            Application = application;
        }
    }
}
