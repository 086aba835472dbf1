/*
 * Holds a lazily created, process-wide registry that hands out the media file data access factory;
 * if InitializeFactory was never called or was given null, each GetService call returns a new
 * default factory that builds MediaFileDataAccess objects.
 */
using System;

namespace Meldanix.Core.Media.Data
{
	public class MediaFileDataAccessRegistry
	{
		public static MediaFileDataAccessRegistry Instance { get { return _instance.Value; } }
		static Lazy<MediaFileDataAccessRegistry> _instance = new Lazy<MediaFileDataAccessRegistry>(() => new MediaFileDataAccessRegistry());

		private IMediaFileDataAccessFactory _factory;

		private MediaFileDataAccessRegistry() { }

		public void InitializeFactory(IMediaFileDataAccessFactory factory)
		{
			_factory = factory;
		}
		
		internal IMediaFileDataAccessFactory GetService()
		{
			return _factory ?? new MediaFileDataAccessFactory();
		}
	}

	internal class MediaFileDataAccessFactory : IMediaFileDataAccessFactory
	{
		public IMediaFileDataAccess Create(string datasourceName)
		{
			return new MediaFileDataAccess(datasourceName);
		}
	}
}
