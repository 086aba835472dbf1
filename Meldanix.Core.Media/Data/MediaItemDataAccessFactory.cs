/*
 * Default factory that the registry falls back to when none is registered; each call builds a new
 * data access object for the named data source.
 */
using System;

namespace Meldanix.Core.Media.Data
{
	internal class MediaItemDataAccessFactory : IMediaItemDataAccessFactory
	{
		public IMediaItemDataAccess Create(String dataSource)
		{
			return new MediaItemDataAccess(dataSource);
		}
	}
}
