using System;

namespace Meldanix.Unity.WorkView
{
	/// <summary>
	/// Represents a specific instance of a notification.
	/// </summary>
	public sealed class Notification : UnityObject, IIndexed, IIndexedByID, IIndexedByName
	{
		internal Notification(Meldanix.Unity.Application app)
			: base(app)
		{
		}

		/// <summary>
		/// The notification test type attribute of the notification. 
		/// </summary>
		public NotificationTestType NotificationTestType { get; internal set; }

		/// <summary>
		/// The notification type of the notification.
		/// </summary>
		public NotificationType NotificationType { get; internal set; }

		/// <summary>Identifier used internally.</summary>
		public long ID { get; internal set; }

		/// <summary>Name of the notification.</summary>
		public string Name { get; internal set; }

		/// <summary>
		/// Send the notification with no associated object.
		/// </summary>
		public void Send()
		{
			// The value 0 is the object ID passed when no object is given.
			Send(0L);
		}

		/// <summary>
		/// Send the notification with the associated object ID.
		/// </summary>
		/// <param name="objectID">The ID of the object the notification should be sent on.</param>
		public void Send(long objectID)
		{
			Application.CoreContext.NotificationServiceAccess.Send(ID, objectID);
		}

		/// <summary>
		/// Sends the notification for the specified object.
		/// </summary>
		/// <param name="wvObject">The object to send the notification on.</param>
		public void Send(Object wvObject)
		{
			if (wvObject == null)
			{
				throw ArgumentExceptions.ObjectNull("wvObject");
			}

			// The object's ID is all that is sent; the check above only keeps a null object from
			// reaching this line.
			Send(wvObject.ID);
		}
	}

	/// <summary>
	/// A thread-safe list of <see cref="Notification"/>s
	/// </summary>
	public class NotificationList : NameOnlySearchableIndexedList<Notification>
	{
		/// <summary>
		/// The service-backed subclass passes the owning application in here, and it uses it for
		/// caching and service calls.
		/// </summary>
		internal Meldanix.Unity.Application Application;

		/// <summary>
		/// Class constructor
		/// </summary>
		internal NotificationList()
		{
		}
		/// <summary>
		/// Class constructor
		/// </summary>
		internal NotificationList(Meldanix.Unity.Application application)
		{
			Application = application;
		}
	}
}
