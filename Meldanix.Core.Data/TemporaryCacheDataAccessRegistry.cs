/*
 * Process-wide holder for the temporary-cache data-access factory; the single instance is created
 * lazily on first access to Instance.
 */
using System;

namespace Meldanix.Core.Data
{
	public class TemporaryCacheDataAccessRegistry
	{
		private static Lazy<TemporaryCacheDataAccessRegistry> _instance = new Lazy<TemporaryCacheDataAccessRegistry>(() => new TemporaryCacheDataAccessRegistry());

		private ITemporaryCacheDataAccessFactory _factory;

		public static TemporaryCacheDataAccessRegistry Instance => _instance.Value;

		private TemporaryCacheDataAccessRegistry()
		{
		}

		public void InitializeFactory(ITemporaryCacheDataAccessFactory factory)
		{
			_factory = factory;
		}

		internal ITemporaryCacheDataAccessFactory GetService()
		{
			// Until InitializeFactory sets a non-null factory, each call returns a new default
			// factory.
			return _factory ?? new TemporaryCacheDataAccessFactory();
		}
	}
}
