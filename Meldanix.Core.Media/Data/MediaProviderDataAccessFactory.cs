namespace Meldanix.Core.Media.Data
{
	using Meldanix.Core;

	/// <summary>
	/// Default implementation of IMediaProviderDataAccessFactory
	/// </summary>
	internal class MediaProviderDataAccessFactory : IMediaProviderDataAccessFactory
	{
		/// <summary>
		/// Create a IMediaProviderDataAccess object with a session for the instance
		/// </summary>
		/// <param name="session"></param>
		public IMediaProviderDataAccess Create(Session session)
		{
			return new MediaProviderDataAccess(session);
		}

		/// <summary>
		/// Create a IMediaProviderDataAccess object for the datasource
		/// </summary>
		/// <param name="datasourceName"></param>
		public IMediaProviderDataAccess Create(string datasourceName)
		{
			return new MediaProviderDataAccess(datasourceName);
		}
	}
}
