using System;

namespace Meldanix.Core.Data
{
	/// <summary>
	/// At the point of registration for a Meldanix.Core consumer, the service that will provide IFontDataAccess objects can be registered. 
	/// </summary>  
	public class FontDataAccessRegistry
	{
		/// <summary>
		/// Lazy creation is thread-safe by default, so only one registry is ever built.
		/// </summary>
		private static readonly Lazy<FontDataAccessRegistry> _instance =
		 new Lazy<FontDataAccessRegistry>(() => new FontDataAccessRegistry());

		private IFontDataAccessFactory _factory;

		/// <summary>
		/// Singleton instance access point.
		/// </summary>  
		public static FontDataAccessRegistry Instance
		{
			get { return _instance.Value; }
		}

		private FontDataAccessRegistry()
		{
		}

		/// <summary>
		/// Assign a IFontDataAccessFactory for creating IFontDataAccess objects
		/// </summary>        
		/// <param name="factory">Factory service for supplying FontDataAccess objects.</param> 
		public void InitializeFactory(IFontDataAccessFactory factory)
		{
			// Passing null puts back the default factory, because GetService falls back to it.
			_factory = factory;
		}

		/// <summary>
		/// Retrieves the IFontDataAccessFactory previous assigned, or a default factory if it was not assigned.
		/// </summary>        

		internal IFontDataAccessFactory GetService()
		{
			// When no factory is set, a new default factory is returned on every call.
			return _factory ?? new FontDataAccessFactory();
		}
	}
}
