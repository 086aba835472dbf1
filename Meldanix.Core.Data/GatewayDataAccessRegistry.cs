using System;

namespace Meldanix.Core.Data
{
	/// <summary>
	/// At the point of registration for a Meldanix.Core consumer, the service that will provide IGatewayDataAccess objects can be registered. 
	/// </summary>
	public class GatewayDataAccessRegistry
	{
		/// <summary>
		/// Lazy creation is thread-safe by default, so only one registry is ever built.
		/// </summary>
		private static readonly Lazy<GatewayDataAccessRegistry> _instance =
			new Lazy<GatewayDataAccessRegistry>(() => new GatewayDataAccessRegistry());

		private IGatewayDataAccessFactory _factory;

		/// <summary>
		/// Singleton instance access point.
		/// </summary>  
		public static GatewayDataAccessRegistry Instance
		{
			get { return _instance.Value; }
		}

		private GatewayDataAccessRegistry()
		{
		}

		/// <summary>
		/// Assign a IGatewayDataAccessFactory for creating IGatewayDataAccess objects
		/// </summary>        
		/// <param name="factory">Factory service for supplying GatewayDataAccess objects.</param> 
		public void InitializeFactory(IGatewayDataAccessFactory factory)
		{
			// Passing null puts back the default factory, because GetService falls back to it.
			_factory = factory;
		}

		/// <summary>
		/// Retrieves the IGatewayDataAccessFactory, or a default factory if one has not been assigned.
		/// </summary>        
		internal IGatewayDataAccessFactory GetService()
		{
			// When no factory is set, a new default factory is returned on every call.
			return _factory ?? new GatewayDataAccessFactory();
		}
	}
}
