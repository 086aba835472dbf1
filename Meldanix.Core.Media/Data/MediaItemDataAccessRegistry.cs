using System;

namespace Meldanix.Core.Media.Data
{
	/// <summary>
	/// Allow code to reference MediaItemDataAccess without direct access
	/// </summary>
	public class MediaItemDataAccessRegistry
	{
		private IMediaItemDataAccessFactory _factory;

		private static Lazy<MediaItemDataAccessRegistry> _instance =
			new Lazy<MediaItemDataAccessRegistry>(() => new MediaItemDataAccessRegistry());

		/// <summary>
		/// Singleton containing the IMediaItemDataAccessFactory registry
		/// </summary>
		public static MediaItemDataAccessRegistry Instance
		{
			get { return _instance.Value; }
		}

		// Hide default constructor
		private MediaItemDataAccessRegistry()
		{
		}

		/// <summary>
		/// Initialize with an implementation of IMediaItemDataAccessFactory
		/// </summary>
		/// <param name="factory"></param>
		public void InitializeFactory(IMediaItemDataAccessFactory factory)
		{
			_factory = factory;
		}

		/// <summary>
		/// Get the IMediaItemDataAccess factory instance
		/// </summary>
		internal IMediaItemDataAccessFactory GetService()
		{
			return _factory ?? new MediaItemDataAccessFactory();
		}
	}
}
