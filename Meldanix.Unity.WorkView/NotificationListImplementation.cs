/*
 * Wraps the WorkView notifications in a list that is loaded lazily through the Application cache.
 * The indexer, Count, Contains, CopyTo and enumeration all call getNotifications, which asks
 * TryGetUserList first and calls GetNotifications only on a miss, storing the result with
 * AddUserListToCache. Find by name or ID checks TryGetUserItem and, when nothing is cached,
 * requests just that notification with GetNotificationsByIdsOrNames and caches whatever comes
 * back.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using Meldanix.Unity.Extensions;
using Meldanix.Unity.WorkView.Services;


namespace Meldanix.Unity.WorkView
{
	/// <summary>
	/// A wrapper around an IList&lt;Notification&gt; returned from the service layer.
	/// </summary>
	internal class NotificationListImplementation : NotificationList, IEnumerable
	{
		public NotificationListImplementation( Meldanix.Unity.Application application )
			: base( application )
		{
		}

		public override Notification this[int index]
		{
			get
			{
				// Only a negative index is caught here; the loaded list handles indexes past the
				// end.
				if( index < 0 ) throw new ArgumentOutOfRangeException( "index" );
				return getNotifications()[index];
			}
		}

		public override int Count
		{
			get { return getNotifications().Count; }
		}

		public override bool Contains( Notification item )
		{
			if( item == null ) return false;

			Notification cachedEntity;
			// If the cache holds a notification with this ID, the result is its default equality
			// with item and the full list is not fetched.
			if( Application.TryGetUserItem( item.ID, out cachedEntity ) )
				return EqualityComparer<Notification>.Default.Equals( item, cachedEntity );

			return getNotifications().Contains( item );
		}

		public override void CopyTo( Notification[] array, int arrayIndex )
		{
			if( array == null ) throw new ArgumentNullException( "array" );
			if( arrayIndex < 0 )
				throw new ArgumentOutOfRangeException( "arrayIndex" );
			// arrayIndex may equal array.Length; copying zero or more items beyond that is then
			// checked by the list's CopyTo.
			if( arrayIndex > array.Length ) throw new ArgumentException( "arrayIndex" );

			getNotifications().CopyTo( array, arrayIndex );
		}

		public override Notification Find( string name )
		{
			// Null and empty names return null without touching the cache or the service.
			if( String.IsNullOrEmpty( name ) ) return null;

			Notification entity;
			if( !Application.TryGetUserItem( name, out entity ) )
			{
				entity = Application.CoreContext.WorkViewServiceAccess
					.GetNotificationsByIdsOrNames( null, new List<string> { name } )?.Find( name );
				Application.AddItemToCache( entity );
			}

			return entity;
		}

		internal override Notification Find(long id)
		{
			Notification entity;
			if( !Application.TryGetUserItem( id, out entity ) )
			{
				entity = Application.CoreContext.WorkViewServiceAccess
					.GetNotificationsByIdsOrNames( new List<long> { id }, null )?.Find( id );
				Application.AddItemToCache( entity );
			}

			return entity;
		}

		public override IEnumerator<Notification> GetEnumerator()
		{
			return getNotifications().GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}

		/// <summary>
		/// Retrieves all <see cref="Notification"/> from the service layer if it has not
		/// already done so.
		/// </summary>
		/// <returns>the <see cref="Notification"/>s</returns>
		private IList<Notification> getNotifications()
		{
			IList<Notification> entities;

			// The service is called only when TryGetUserList reports nothing cached.
			if( !Application.TryGetUserList( out entities ) )
			{
				entities = Application.CoreContext.WorkViewServiceAccess.GetNotifications();
				Application.AddUserListToCache( entities );
			}

			return entities;
		}
	}
}
