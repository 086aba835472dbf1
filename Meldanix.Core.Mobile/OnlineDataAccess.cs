using Meldanix.Data.Legacy;
using Meldanix.Types;

using dbDevice = FenteLor.mbdevice;
using SQ=Meldanix.Data.StaticQuery.Select;

namespace Meldanix.Core.Mobile
{
    /// <summary>
    /// The OnlineDataAccess class allows clients to access and manage Mobile Device objects
    /// </summary>
    public class OnlineDataAccess : DataAccessBase
    {
        #region Constructors

        /// <summary>
        /// Creates a new OnlineDataAccess object.
        /// </summary>
        /// <param name="datasource">DataSource name.</param>
        public OnlineDataAccess(string datasource)
            : base(datasource)
        {
        }
        #endregion

        #region GetDevice

        /// <summary>
        /// Gets a MobileDevice matching the given id.
        /// </summary>
        /// <param name="guid">The globally unique identifier of the device to retrieve.</param>
        /// <param name="userId">The unique ID of the user whose information is displayed</param>
        /// <returns>An existing Device object.</returns>
        public Device GetDevice(string guid, long userId)
        {
            // The argument order must match the order of the Value placeholders in fetchDeviceId:
            // guid first, then user number.
            return fetchDeviceId.ExecuteAs<Device>(NewDataOperation(), new object[] { guid, userId });
        }

        /// <summary>
        /// Creates a static query statement to get the provider columns.
        /// </summary>
        /// <remarks>
        /// The device GUID is passed as argument 0 to the query.
        /// </remarks>
        private readonly static Meldanix.Data.StaticQuery.IQuery fetchDeviceId =
            SQ.From<dbDevice>()
            .Where.Column(dbDevice.Columns.DEVICEGUID).Equals.Value
            .And.Column(dbDevice.Columns.USERNUM).Equals.Value
            .EndQuery;
        #endregion
    }
}
