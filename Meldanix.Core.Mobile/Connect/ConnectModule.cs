using System.Reflection;
using System.Security.Cryptography;
using Meldanix.Core.Mobile;
using Meldanix.Data;
using Meldanix.Logging;
using Meldanix.Types;

/// <content>
///  Base module for the OnBase Mobile Connect Service.
/// </content>
namespace Meldanix.Core.Mobile.Connect
{
	/// <summary>
	/// The Module for client interactions with the OnBase Mobile Connect Service
	/// </summary>
    public class ConnectModule
    {
        #region Constants

		/// <summary>
		/// The length of the RandomNumber byte array.
		/// </summary>
		private const int RANDOMNUMBER_SIZE = 32;

		/// <summary>
		/// The length of the K1 byte array.
		/// </summary>
		private const int K1_SIZE = 48;

        #endregion

        readonly ConnectDataAccess _connectDataAccess;
		private Session _session;

		/// <summary>
		/// Base constructor used by specific platform code to construct a <see cref="ConnectModule"/>.
		/// </summary>
		/// <param name="session">The webnav session</param>
		public ConnectModule(Session session)
		{
			// The session is kept for its user ID, which every device row is tied to.
			_session = session;
		    _connectDataAccess = new ConnectDataAccess(session.DataSourceName);
		}

        /// <summary>
        /// Persist device properties
        /// </summary>
        /// <param name="deviceGuid">Device guid</param>
        /// <param name="desiredWidth">Window width of device</param>
        /// <param name="desiredHeight">Window height of device</param>
        public void PersistDevice(string deviceGuid, long desiredWidth, long desiredHeight)
        {
            // Device properties default to 0 when the caller gives none.
            PersistDevice(deviceGuid, desiredWidth, desiredHeight, 0);
        }

		/// <summary>
		/// Persist device properties
		/// </summary>
		/// <param name="deviceGuid">Device guid</param>
		/// <param name="desiredWidth">Window width of device</param>
		/// <param name="desiredHeight">Window height of device</param>
        /// <param name="deviceProperties">Device properties</param>
        public void PersistDevice(string deviceGuid, long desiredWidth, long desiredHeight, long deviceProperties)
		{
            // The device is always registered to the current session user, never to a
            // caller-chosen user.
            _connectDataAccess.PersistDevice( deviceGuid, desiredWidth, desiredHeight, _session.User.ID, deviceProperties );
		}
	}
}
