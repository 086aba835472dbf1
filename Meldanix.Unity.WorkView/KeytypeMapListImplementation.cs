/*
 * Exposes keytype maps from the WorkView service as a list that loads on first use through the
 * Application cache. Every list-style member calls getKeytypeMaps, which tries TryGetUserList and,
 * only on a miss, fetches all maps with GetKeytypeMaps and stores them with AddUserListToCache.
 * The two Find overloads skip the full list: each tries TryGetUserItem with the ID or name, and on
 * a miss asks GetKeytypeMapsByIdsOrNames for that single key.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using Meldanix.Unity.Extensions;
using Meldanix.Unity.WorkView.Services;


namespace Meldanix.Unity.WorkView
{
	/// <summary>
	/// A wrapper around an IList&lt;KeytypeMap&gt; returned from the service layer.
	/// </summary>
	internal class KeytypeMapListImplementation : KeytypeMapList, IEnumerable
	{
		public KeytypeMapListImplementation( Meldanix.Unity.Application application )
			: base( application )
		{
		}

		public override int Count
		{
			get { return getKeytypeMaps().Count; }
		}

		public override KeytypeMap this[int index]
		{
			get
			{
				// Negative indexes fail here; too-large ones are reported by the underlying list.
				if( index < 0 ) throw new ArgumentOutOfRangeException( "index" );

				return getKeytypeMaps()[index];
			}
		}

		public override bool Contains( KeytypeMap item )
		{
			if( item == null ) return false;

			KeytypeMap cachedEntity;
			// A cached entity with the same ID settles the answer by equality without loading the
			// whole list.
			if( Application.TryGetUserItem( item.ID, out cachedEntity ) )
				return EqualityComparer<KeytypeMap>.Default.Equals( item, cachedEntity );

			return getKeytypeMaps().Contains( item );
		}

		public override void CopyTo( KeytypeMap[] array, int arrayIndex )
		{
			if( array == null ) throw new ArgumentNullException( "array" );
			if( arrayIndex < 0 )
				throw new ArgumentOutOfRangeException( "arrayIndex" );
			if( arrayIndex > array.Length ) throw new ArgumentException( "arrayIndex" );

			getKeytypeMaps().CopyTo( array, arrayIndex );
		}

		public override KeytypeMap Find( string name )
		{
			// A null or empty name returns null before any cache or service lookup.
			if( String.IsNullOrEmpty( name ) ) return null;

			KeytypeMap entity = null;
			if( !Application.TryGetUserItem( name, out entity ) )
			{
				entity = Application.CoreContext.WorkViewServiceAccess
					.GetKeytypeMapsByIdsOrNames( null, new List<string> { name } )?.Find( name );
				Application.AddItemToCache( entity );
			}

			return entity;
		}

		internal override KeytypeMap Find(long id)
		{
			KeytypeMap entity = null;
			if( !Application.TryGetUserItem( id, out entity ) )
			{
				// Only the ID list is filled; if the service returns no list, the null-conditional
				// call leaves entity null, and that null is still passed to AddItemToCache.
				entity = Application.CoreContext.WorkViewServiceAccess
					.GetKeytypeMapsByIdsOrNames( new List<long> { id }, null )?.Find( id );
				Application.AddItemToCache( entity );
			}

			return entity;
		}

		public override IEnumerator<KeytypeMap> GetEnumerator()
		{
			return getKeytypeMaps().GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}

		/// <summary>
		/// Retrieves all <see cref="KeytypeMap"/> from the service layer if it has not
		/// already done so.
		/// </summary>
		/// <returns>the <see cref="KeytypeMap"/>s</returns>
		private IList<KeytypeMap> getKeytypeMaps()
		{
			IList<KeytypeMap> entities;

			if( !Application.TryGetUserList( out entities ) )
			{
				entities = Application.CoreContext.WorkViewServiceAccess.GetKeytypeMaps();
				Application.AddUserListToCache( entities );
			}

			return entities;
		}
	}
}
