/*
 * Provides one lazily created, process-wide registry for the reverse keyset lookup data access
 * factory. A factory passed to InitializeFactory replaces the built-in factory for all later
 * GetService calls.
 */
using System;

namespace Meldanix.Core.Data
{
	/// <summary>
	/// Access registry for the ReverseKeysetLookupDataAccess.
	/// </summary>
	public class ReverseKeysetLookupDataAccessRegistry
	{
		#region FIELDS

		private IReverseKeysetLookupDataAccessFactory _factory;
		/// <summary>
		/// Lazy&lt;T&gt; with this constructor builds the single instance thread-safely on the
		/// first read of Instance.
		/// </summary>
		private static Lazy<ReverseKeysetLookupDataAccessRegistry> _instance = 
			new Lazy<ReverseKeysetLookupDataAccessRegistry>(() => 
				new ReverseKeysetLookupDataAccessRegistry());

		#endregion

		#region PROPERTIES

		public static ReverseKeysetLookupDataAccessRegistry Instance => 
			_instance.Value;

		#endregion

		#region CONSTRUCTORS

		private ReverseKeysetLookupDataAccessRegistry() {}

		#endregion

		#region METHODS

		public void InitializeFactory(IReverseKeysetLookupDataAccessFactory factory)
		{
			_factory = factory;
		}

		internal IReverseKeysetLookupDataAccessFactory GetService()
		{
			// Until a factory is set, or after null is set, each call makes a new default factory
			// rather than caching one.
			return _factory ?? new ReverseKeysetLookupDataAccessFactory();
		}

		#endregion
	}
}
