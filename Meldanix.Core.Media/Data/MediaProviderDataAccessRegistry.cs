using System;

namespace Meldanix.Core.Media.Data
{
	/// <summary>
	/// Allow code to reference MediaProviderDataAccess without direct access
	/// </summary>
	public class MediaProviderDataAccessRegistry
	{
		private IMediaProviderDataAccessFactory _factory;

		private static Lazy<MediaProviderDataAccessRegistry> _instance = new Lazy<MediaProviderDataAccessRegistry>(() => new MediaProviderDataAccessRegistry());

		/// <summary>
		/// Singleton containing the IMediaProviderDataAccessFactory registry
		/// </summary>
		public static MediaProviderDataAccessRegistry Instance
		{
			get { return _instance.Value; }
		}

		// Hide default constructor
		private MediaProviderDataAccessRegistry()
		{
		}

		/// <summary>
		/// Initialize with an implementation of IMediaProviderDataAccessFactory
		/// </summary>
		/// <param name="factory"></param>
		public void InitializeFactory(IMediaProviderDataAccessFactory factory)
		{
			_factory = factory;
		}

		/// <summary>
		/// Get the IMediaProviderDataAccess factory instance
		/// </summary>
		public IMediaProviderDataAccessFactory GetService()
		{
			return _factory ?? new MediaProviderDataAccessFactory();
		}
	}
}
