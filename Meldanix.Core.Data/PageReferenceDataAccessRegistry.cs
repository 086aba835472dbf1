/*
 * Provides one lazily created, process-wide registry for the page reference data access factory. A
 * factory passed to InitializeFactory replaces the default for later GetService calls.
 */
using System;

namespace Meldanix.Core.Data
{
	/// <summary>
	/// Manager for PageReferenceDataAccess.
	/// </summary>
	public class PageReferenceDataAccessRegistry
	{
		#region Fields

		/// <summary>
		/// The instance is built on the first read of Instance, and that creation is thread-safe.
		/// </summary>
		private static Lazy<PageReferenceDataAccessRegistry> _instance =
			new Lazy<PageReferenceDataAccessRegistry>(() =>
				new PageReferenceDataAccessRegistry());

		private IPageReferenceDataAccessFactory _factory;

		#endregion

		#region Properties

		public static PageReferenceDataAccessRegistry Instance => _instance.Value;

		#endregion

		#region Constructors

		private PageReferenceDataAccessRegistry() 
		{}

		#endregion

		#region Methods

		public void InitializeFactory(IPageReferenceDataAccessFactory factory)
		{
			_factory = factory;
		}

		internal IPageReferenceDataAccessFactory GetService()
		{
			// If no factory has been set, each call makes a new default factory instead of storing
			// one.
			return _factory ?? new PageReferenceDataAccessFactory();
		}

		#endregion
	}
}
