using FenteLor;

namespace Meldanix.ReportingDashboards
{
    /// <summary>
    /// <para>Defines the contract specifying a strongly-typed class that represents an Item.</para>
    /// <para/>
    /// </summary>
    public interface IItem
    {
        /// <summary>
        /// Indicates whether this item is normal.
        /// </summary>
        bool IsNormal { get; }

        /// <summary>
        /// Indicates whether this item is public.
        /// </summary>
        bool IsPublic { get; }

        /// <summary>
        /// Indicates whether this item is an administration item.
        /// </summary>
        bool IsAdmin { get; }

        /// <summary>
        /// The unique ID for this instance
        /// </summary>
        long ID { get; }

        /// <summary>
        /// The blobId for the data for this instance
        /// NOTE: Only used to help fulfill downloading the data associated with the item to editing software
        /// </summary>
        long LayoutXmlBlobID { get; set; }

        /// <summary>
        /// The name of the dashboard
        /// </summary>
        string Name { get; }

        /// <summary>
        /// Access to the underlying database object
        /// </summary>
        dashboardinfo DataObject { get; }
    }
}
