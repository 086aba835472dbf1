using System;

namespace Meldanix.Core.Data
{
	/// <summary>
	/// This singleton gives access to the scan process DAO factory and falls back to a default
	/// factory when none is assigned.
	/// </summary>
	public class ScanProcessDataAccessRegistry
	{
		public static ScanProcessDataAccessRegistry Instance
		{
			get
			{
				return _instance.Value;
			}
		}

		/// <summary>
		/// Default constructor of ScanProcessDataAccessRegistry
		/// </summary>
		/// <remarks>Always use the static Instance property to access this class</remarks>
		private ScanProcessDataAccessRegistry()
		{
		}

		/// <summary>
		/// Assigns the DAO factory that is returned when GetService is called.
		/// </summary>
		public void InitializeFactory(IScanProcessDataAccessFactory factory)
		{
			// Passing null puts the registry back on the default factory.
			_factory = factory;
		}

		public IScanProcessDataAccessFactory GetService()
		{
			// Unlike the other registries, this one is public, and without a factory it returns a
			// new default factory on each call.
			return _factory ?? new ScanProcessDataAccessFactory();
		}

		private static Lazy<ScanProcessDataAccessRegistry> _instance
			                                       = new Lazy<ScanProcessDataAccessRegistry>(() => new ScanProcessDataAccessRegistry());
		private IScanProcessDataAccessFactory _factory;
	}
}
