using Meldanix.Core;
using Meldanix.Logging;
using Meldanix.Services;
using Microsoft.Extensions.Logging;
using System;
using System.Linq;

namespace Meldanix.Desktop
{
	/// <summary>
	/// Utility class used by Desktop to safely log-in and log-out of the Server Object Model
	/// </summary>
	public class DesktopSOAUtility
	{
		/// <summary>
		/// Cached per session, so all three flags live exactly as long as the session's cache
		/// entry.
		/// </summary>
		class OwnershipInfo
		{
			public bool DesktopCreated = false;
			public bool DesktopOwned = false;
			public bool NonDesktopOwned = false; 
		}

		/// <summary>
		/// Marks this session as being created by desktop
		/// </summary>
		/// <param name="sessionID"></param>
		public static void MarkSessionAsCreatedByDesktop(string sessionID)
		{
			try
			{
				OwnershipInfo info = getSessionOwnershipInfo(sessionID);
				info.DesktopCreated = true;
				info.DesktopOwned = true;
			}
			catch (Exception ex)
			{
				ErrorViewerWriter.Write(ex, null, LogLevel.Error);
			}
		}

		/// <summary>
		/// Marks this session as having been pulled from the session pool to be used by Desktop
		/// </summary>
		/// <param name="sessionID"></param>
		public static void MarkSessionAsOwnedByDesktop(string sessionID)
		{
			try
			{
				OwnershipInfo info = getSessionOwnershipInfo(sessionID);
				info.DesktopOwned = true;
				if (!info.DesktopCreated)
				{
					// Set only when the session was not created by desktop, which means another
					// user of the session must still hold it.
					info.NonDesktopOwned = true;
				}
			}
			catch (Exception ex)
			{
				ErrorViewerWriter.Write(ex, null, LogLevel.Error);
			}
		}

		/// <summary>
		/// Give up ownership of this stream from the session stream pool.
		/// </summary>
		/// <param name="sessionID"></param>
		/// <returns></returns>
		public static bool DisconnectDesktop(string sessionID)
		{
			try
			{
				OwnershipInfo info = getSessionOwnershipInfo(sessionID);

				info.DesktopOwned = false;

				// Desktop ownership is dropped first, so a refused disconnect still leaves
				// CanDisconnect free to return true later.
				if (info.NonDesktopOwned)
				{
					// Somebody else is using this session.
					return false;
				}

				AppServices services = new AppServices();
				services.Disconnect(sessionID);
				return true;
			}
			catch (Exception ex)
			{
				ErrorViewerWriter.Write(ex, null, LogLevel.Error);
				return false;
			}
		}

		/// <summary>
		/// Determine if we should disconnect the session.
		/// Ex: We don't want to disconnect a SOA session because the Application Server is using it.
		/// </summary>
		/// <param name="sessionID"></param>
		/// <returns></returns>
		public static bool CanDisconnect(string sessionID)
		{
			try
			{
				OwnershipInfo info = getSessionOwnershipInfo(sessionID);

				// Seeing desktop ownership clears the shared-use flag, so the next
				// DisconnectDesktop call will disconnect the session.
				if (info.DesktopOwned)
				{
					info.NonDesktopOwned = false;
					return false;
				}
				else
				{
					return true;
				}
			}
			catch (Exception ex)
			{
				ErrorViewerWriter.Write(ex, null, LogLevel.Error);

				// Errors lean towards disconnecting rather than leaving the session open.
				return true; // will shut-down the session if exception occurs.
			}
		}

		private static OwnershipInfo getSessionOwnershipInfo(string sessionID)
		{
			AppServices services = new AppServices();
			Session session = services.GetSession(sessionID);

			object rawInfo = null;
			// Looking up the entry and adding it are separate steps, so two callers racing on a
			// new session could each add their own record.
			if (!session.Cache.TryGetItem(Meldanix.Core.CacheKey.SessionOwnershipInfo, out rawInfo))
			{

				rawInfo = new OwnershipInfo();
				session.Cache.AddItem(Meldanix.Core.CacheKey.SessionOwnershipInfo, rawInfo);
			}
			return (OwnershipInfo)rawInfo;
		}
	}
}
