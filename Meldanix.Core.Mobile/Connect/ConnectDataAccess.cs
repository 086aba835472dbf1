using System;
using System.Linq;
using System.Security.Cryptography;
using Meldanix.Core.Mobile;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using StaticQuery = Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using FenteLor;
using Meldanix.Types;

/// <content>
///  Data access for the ConnectModule.
/// </content>
namespace Meldanix.Core.Mobile.Connect
{
	/// <summary>
	/// Our Local Data Access Layer for Connect
	/// </summary>
	public class ConnectDataAccess : DataAccessBase
	{
		/// <summary>
		/// Construct a <see cref="ConnectDataAccess"/> for a specified datasource
		/// </summary>
		/// <param name="datasource">Specified data source to construct data access for</param>
		public ConnectDataAccess(string datasource) : base(datasource)
		{}

		#region Queries

		/// <summary>
		/// Matches guid and user number together, so the same guid under another user is a separate
		/// device row.
		/// </summary>
		private static readonly StaticQuery.IQuery _fetchDeviceId = StaticQuery.Select.From<mbdevice>()
			.Where.Column( mbdevice.Columns.DEVICEGUID ).Equals.Value
			.And.Column( mbdevice.Columns.USERNUM ).Equals.Value
			.EndQuery;

		/// <summary>
		/// Replaces the user key, client OTP and timestamp only; the restricted and device keys
		/// stay as stored.
		/// </summary>
		private static readonly IModifierQuery<mbdevice> _updateEncryptionInformationForUser = Meldanix.Data.Update<mbdevice>.Set.Column( mbdevice.Columns.USERKEY ).Equals.Value
		.Column( mbdevice.Columns.CLIENTOTP ).Equals.Value
		.Column( mbdevice.Columns.USERKEYTIMESTAMP ).Equals.Value
		.Where.Column( mbdevice.Columns.MOBILEDEVICENUM ).Equals.Value
		.EndQuery;

		private static readonly IModifierQuery<mbdevice> _updateHashO2 = Meldanix.Data.Update<mbdevice>.Set.Column( mbdevice.Columns.SERVEROTPHASH ).Equals.Value
		.Column( mbdevice.Columns.SERVEROTPHASHTIME ).Equals.Value
		.Where.Column( mbdevice.Columns.MOBILEDEVICENUM ).Equals.Value
		.EndQuery;

		/// <summary>
		/// Values bind in Set order followed by the device number, so callers must pass arguments
		/// in exactly that order.
		/// </summary>
		private static readonly IModifierQuery<mbdevice> _persistEncryptionInformationForUser = Meldanix.Data.Update<mbdevice>.Set.Column( mbdevice.Columns.RESTRICTEDKEY ).Equals.Value
		.Column( mbdevice.Columns.USERKEY ).Equals.Value
		.Column( mbdevice.Columns.DEVICEKEY ).Equals.Value
		.Column( mbdevice.Columns.CLIENTOTP ).Equals.Value
		.Column( mbdevice.Columns.USERKEYTIMESTAMP ).Equals.Value
		.Where.Column( mbdevice.Columns.MOBILEDEVICENUM ).Equals.Value
		.EndQuery;

		private static readonly StaticQuery.IQuery _fetchDeviceRegistration = StaticQuery.Select.From<mbdevice>()
			.Where.Column( mbdevice.Columns.MOBILEDEVICENUM ).Equals.Value
			.EndQuery;

		#endregion

		#region General Methods

		/// <summary>
        /// Persist device properties
        /// </summary>
        /// <param name="deviceguid">Device guid</param>
        /// <param name="desiredWidth">Window width of device</param>
        /// <param name="desiredHeight">Window height of device</param>
        /// <param name="userId">the user ID of the user</param>
        /// <param name="deviceProperties">The device properties</param>
        public void PersistDevice(string deviceguid, long desiredWidth, long desiredHeight, long userId, long deviceProperties)
        {
            // GetDeviceId returns 0 when no row matches, and fetching by 0 returns null, so a new
            // row is inserted. An existing row is never updated, and new width, height and
            // properties are ignored for it.
            long deviceId = GetDeviceId( deviceguid, userId );

            // Get device, if it is not their then we will make it. This method never update an existing device
            var device = _fetchDeviceRegistration.ExecuteAs<Device>( NewDataOperation(), deviceId );
            if( device == null )
            {
                var databaseDto = new mbdevice
                {
                    deviceguid = deviceguid,
                    usernum = userId,
                    desiredwidth = desiredWidth,
                    desiredheight = desiredHeight,
                    deviceproperties = deviceProperties,
                };

                Insert( databaseDto );
            }
        }

		/// <summary>
		/// Persist any encryption information for the given user.
		/// </summary>
		/// <param name="deviceId">The unique db identifier for the device.</param>
		/// <param name="k0">The unique key that restricts access to a users documents.  This is the K0 key.</param>
		/// <param name="k1">The key used to encrypt the restricted key.  This is the K1 key.</param>
		/// <param name="k2">The key used to encrypt the User Key.  This is the K2 key.</param>
		/// <param name="o1">Users Generated OTP</param>
		/// <param name="k1TimeStamp">The timestamp used for the OTP expiration.</param>
		/// <returns>The result of the update.</returns>
		public long PersistEncryptionInformationForUser(long deviceId, byte[] k0, byte[] k1, byte[] k2, byte[] o1, DateTime k1TimeStamp)
		{
			// Keys and OTP are stored as Base64 text and the timestamp as epoch time. Order
			// follows the columns: k0 restricted, k1 user, k2 device, o1 client OTP.
			return _persistEncryptionInformationForUser.Execute(NewDataOperation(),
															Convert.ToBase64String(k0),
															Convert.ToBase64String(k1),
															Convert.ToBase64String(k2),
															Convert.ToBase64String(o1),
															BelviZaEmptyTime.ToEpochTime( k1TimeStamp),
															deviceId);
		}

        /// <summary>
        /// Updates Encryption Information such as a new OTP that is passed from the server to the client, and
        /// back once a user changes their password.
        /// </summary>
        /// <param name="deviceId">The unique db identifier for the device.</param>
        /// <param name="k1">The user key.</param>
        /// <param name="o1">Server Generated OTP</param>
        /// <param name="k1TimeStamp">The timestamp used for the OTP expiration.</param>
        /// <returns>The result of the update.</returns>
        public long UpdateEncryptionInformationForUser(long deviceId, byte[] k1, byte[] o1, DateTime k1TimeStamp)
        {
            // Order follows the columns: user key, client OTP, timestamp, then the device number.
            return _updateEncryptionInformationForUser.Execute(NewDataOperation(),
                                                            Convert.ToBase64String(k1),
                                                            Convert.ToBase64String(o1),
                                                            BelviZaEmptyTime.ToEpochTime( k1TimeStamp),
                                                            deviceId );
		}

		/// <summary>
		/// Gets the mbdevice id for this devicguid and usernum pair.
		/// </summary>
		/// <param name="deviceGuid">Device guid</param>
		/// <param name="UserId">ID for the user for this device.</param>
		/// <returns>The device ID.</returns>
		public long GetDeviceId(string deviceGuid, long UserId)
		{
			// A result of 0 means no device is registered for this guid and user pair.
			var deviceId = 0L;
			var device = _fetchDeviceId.ExecuteAs<Device>( NewDataOperation(), deviceGuid, UserId );
			if( device != null )
			{
				deviceId = device.ID;
			}

			return deviceId;
		}

		/// <summary>
		/// Fetch the registration information for this device from the device table.
		/// <para/>
		/// This method will return an <see cref="Device"/> object.
		/// </summary>
		/// <param name="deviceId">The unique key using for registering this device.</param>
		/// <returns>The device, or null if it is not registered.</returns>
		public Device GetDeviceRegistration(long deviceId)
		{
			return _fetchDeviceRegistration.ExecuteAs<Device>( NewDataOperation(), deviceId );
		}

		#endregion
	}
}
