/*
 * Provides one lazily created, process-wide registry for the print queue data access factory.
 * InitializeFactory swaps in another factory for later GetService calls.
 */
using System;

namespace Meldanix.Core.Data
{
	public class PrintQueueDataAccessRegistry
	{
		#region Fields

		private IPrintQueueDataAccessFactory _factory;
		private static Lazy<PrintQueueDataAccessRegistry> _instance = 
			new Lazy<PrintQueueDataAccessRegistry>(() => 
				new PrintQueueDataAccessRegistry());

		#endregion

		#region Properties

		public static PrintQueueDataAccessRegistry Instance => _instance.Value;

		#endregion

		#region Constructors

		private PrintQueueDataAccessRegistry() {}

		#endregion

		#region Methods

		public void InitializeFactory(IPrintQueueDataAccessFactory factory)
		{
			_factory = factory;
		}

		internal IPrintQueueDataAccessFactory GetService()
		{
			// With no factory set, each call returns a new default factory.
			return _factory ?? new PrintQueueDataAccessFactory();
		}

		#endregion
	}
}
