/*
 * Lazily created process-wide singleton holding an optional factory for system data access
 * objects.
 */
using System;

namespace Meldanix.Core.Data
{
	public class SystemDataAccessRegistry
	{
		private static Lazy<SystemDataAccessRegistry> _instance =
			new Lazy<SystemDataAccessRegistry>(() => { return new SystemDataAccessRegistry(); });
		private ISystemDataAccessFactory _factory;

		public static SystemDataAccessRegistry Instance
		{
			get { return _instance.Value; }
		}

		private SystemDataAccessRegistry()
		{
		}

		public void InitializeFactory(ISystemDataAccessFactory factory)
		{
			_factory = factory;
		}

		internal ISystemDataAccessFactory GetService()
		{
			// Without an initialized factory, a new default factory is created on every call and
			// not stored.
			return _factory ?? new SystemDataAccessFactory();
		}

	}
}
