using System;

namespace Meldanix.Core.Data
{
	/// <summary>
	/// At the point of registration for a Meldanix.Core consumer, the service that will provide IGeoLocationDataAccess objects can be registered. 
	/// </summary>
	public class GeoLocationDataAccessRegistry
	{
		/// <summary>
		/// Lazy creation is thread-safe by default, so only one registry is ever built.
		/// </summary>
		private static readonly Lazy<GeoLocationDataAccessRegistry> _instance =
		 new Lazy<GeoLocationDataAccessRegistry>(() => new GeoLocationDataAccessRegistry());

		private IGeoLocationDataAccessFactory _factory;

		/// <summary>
		/// Singleton instance access point.
		/// </summary>  
		public static GeoLocationDataAccessRegistry Instance
		{
			get { return _instance.Value; }
		}

		private GeoLocationDataAccessRegistry()
		{
		}

		/// <summary>
		/// Assign a IGeoLocationDataAccessFactory for creating IGeoLocationDataAccess objects
		/// </summary>        
		/// <param name="factory">Factory service for supplying GeoLocationDataAccess objects.</param> 
		public void InitializeFactory(IGeoLocationDataAccessFactory factory)
		{
			// Passing null puts back the default factory, because GetService falls back to it.
			_factory = factory;
		}

		/// <summary>
		/// Retrieves the IGeoLocationDataAccessFactory previous assigned, or a default factory if it was not assigned.
		/// </summary>        

		internal IGeoLocationDataAccessFactory GetService()
		{
			// When no factory is set, a new default factory is returned on every call.
			return _factory ?? new GeoLocationDataAccessFactory();
		}
	}
}
