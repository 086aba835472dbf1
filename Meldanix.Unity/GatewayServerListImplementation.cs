/*
 * Lists gateway servers, fetching them from the gateway service only on demand. Count, the
 * indexer, CopyTo, enumeration and the fallback in Contains go through getGatewayServerList, which
 * loads every gateway on first use and stores the list with AddUserListToCache. Find by ID or name
 * checks the application's single-item cache and, on a miss, requests only that server and caches
 * the result, null included.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Unity.Extensions;
using Meldanix.Unity.Services;
namespace Meldanix.Unity
{
	/// <summary>
	/// Internal class used to lazily lookup Gateway Server objects
	/// </summary>
	internal class GatewayServerListImplementation : GatewayServerList, IEnumerable<GatewayServer>, IEnumerable
	{
		/// <summary>
		/// The base constructor stores the application, which every member below uses for cache and
		/// service access.
		/// </summary>
		public GatewayServerListImplementation(Application application) : base(application)
		{
		}

		public override GatewayServer this[int index]
		{
			get
			{
				return getGatewayServerList()[index];
			}
		}

		public override int Count
		{
			get { return this.getGatewayServerList().Count; }
		}

		public override Boolean Contains(GatewayServer item)
		{
			// A null server is reported as not contained without loading the list.
			if (item == null)
			{
				return false;
			}

			GatewayServer cachedServer;
			// With a cached server of the same ID, the answer is a default equality check against
			// it and the full list is not fetched.
			if (this.Application.TryGetUserItem(item.ID, out cachedServer))
			{
				return EqualityComparer<GatewayServer>.Default.Equals(item, cachedServer);
			}
			return this.getGatewayServerList().Contains(item);
		}

		public override void CopyTo(GatewayServer[] array, int arrayIndex)
		{
			if (array == null)
				throw new ArgumentNullException("array");
			if (arrayIndex < 0)
				throw new ArgumentOutOfRangeException("arrayIndex");
			// arrayIndex equal to array.Length passes; whether the servers fit is checked by the
			// list's CopyTo.
			if (arrayIndex > array.Length)
				throw new ArgumentException("arrayIndex");

			this.getGatewayServerList().CopyTo(array, arrayIndex);
		}

		public override GatewayServer Find(long id)
		{
			// IDs of zero or below return null without a lookup.
			if (id <= 0)
			{
				return null;
			}

			GatewayServer server;
			if (!this.Application.TryGetUserItem(id, out server))
			{
				IGatewayServiceAccess serviceAccess = this.Application.CoreContext.GatewayServiceAccess;
				// For ID 3 the service receives the list {3} and no names; the reply is searched
				// for 3, and a null reply leaves server null.
				server = serviceAccess.GetGatewayServersByIdsOrNames(new List<long> { id }, null)
					?.Find(id);
				this.Application.AddItemToCache(server);
			}

			return server;
		}

		public override GatewayServer Find(string name)
		{
			// A null or empty name returns null before any lookup.
			if (string.IsNullOrEmpty(name))
			{
				return null;
			}

			GatewayServer server;
			if (!this.Application.TryGetUserItem(name, out server))
			{
				IGatewayServiceAccess serviceAccess = this.Application.CoreContext.GatewayServiceAccess;
				server = serviceAccess.GetGatewayServersByIdsOrNames(null, new List<string> { name })
					?.Find(name);
				this.Application.AddItemToCache(server);
			}

			return server;
		}

		public override IEnumerator<GatewayServer> GetEnumerator()
		{
			return this.getGatewayServerList().GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return this.GetEnumerator();
		}

		private IList<GatewayServer> getGatewayServerList()
		{
			IList<GatewayServer> gatewayServerList;
			// GetGateways runs only when TryGetUserList reports no cached list.
			if (!this.Application.TryGetUserList<GatewayServer>(out gatewayServerList))
			{
				gatewayServerList = this.Application.CoreContext.GatewayServiceAccess.GetGateways();
				this.Application.AddUserListToCache(gatewayServerList);
			}

			return gatewayServerList;
		}
	}
}
