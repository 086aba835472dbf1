namespace Meldanix.WorkView.Services
{
    /// <summary>
    /// Manages user subscriptions to objects. Each record is keyed by object ID and user number
    /// within a data source.
    /// </summary>
    public interface IUserDefinedNotificationService
    {
        /// <summary>
        /// Delete's a User Define Notification in a DataSource
        /// </summary>
        /// <param name="dataSourceName">The data source name.</param>
        /// <param name="objectId">The object identifier.</param>
        /// <param name="userNum">The user number.</param>
        void Delete(string dataSourceName, long objectId, long userNum);

        /// <summary>
        /// Checks if a User has been subscribed
        /// </summary>
        bool UserIsSubscribed(string dataSourceName, long objectID, long userNum);

        /// <summary>
        /// Inserts a <see cref="IUserDefinedNotification"/> record to the specified data source for the provided object ID and user number combination.
        /// </summary>
        /// <param name="dataSourceName">The name of the datasource where the object being subscribed to exists.</param>
        /// <param name="objectId">The ID of the object being subscribed to.</param>
        /// <param name="userNum">The user number to subscribe</param>
        void CreateAndInsertNotificationForObject(string dataSourceName, long objectId, long userNum);
    }
}
