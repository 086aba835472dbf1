using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using FenteLor;

namespace Meldanix.Core.Healthcare.Data
{
	/// <summary>
	/// Data access for the <see cref="Banner"/> object.
	/// </summary>
	internal class BannerDataAccess
		: DataAccessBase
	{
        /// <summary>
        /// Kept so OnSessionAttach can hand this session to each data operation.
        /// </summary>
        private Session _session;
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="session">The session.</param>
		internal BannerDataAccess(Session session)
			: base(session.DataSourceName) {
			_session = session;
		}


        /// <summary>
        /// Gets a list of defined banners.
        /// </summary>
        /// <returns>A list of banners.</returns>
		internal BannerList GetBanners()
		{
			// Banners come back in no set order; the query has no ordering.
			BannerList banners = _getBanners.ExecuteListAs<BannerList>(NewDataOperation());

			return banners;
		}

		#region DataAccessBase

		protected internal override void OnSessionAttach(ISessionState obj)
		{
			// With no session, the session state is left as the base class set it.
			if (_session != null)
			{
				obj.SessionObject = _session;
			}
		}

		#endregion DataAccessBase

		#region SQL Query Definitions

		private static IQuery _getBanners =
			Select.From<medbanner>()
				.EndQuery;

		#endregion
	}
}
