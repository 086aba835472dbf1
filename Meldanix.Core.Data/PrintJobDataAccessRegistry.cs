/*
 * Provides one lazily created, process-wide registry for the print job data access factory. A
 * factory passed to InitializeFactory replaces the default.
 */
using System;

namespace Meldanix.Core.Data
{
	public class PrintJobDataAccessRegistry
	{
		#region Fields

		private IPrintJobDataAccessFactory _factory;
		private static Lazy<PrintJobDataAccessRegistry> _instance = 
			new Lazy<PrintJobDataAccessRegistry>(() => 
				new PrintJobDataAccessRegistry());

		#endregion

		#region Properties

		public static PrintJobDataAccessRegistry Instance => _instance.Value;

		#endregion

		#region Constructors

		private PrintJobDataAccessRegistry() {}

		#endregion

		#region Methods

		public void InitializeFactory(IPrintJobDataAccessFactory factory)
		{
			_factory = factory;
		}

		internal IPrintJobDataAccessFactory GetService()
		{
			// With no factory set, each call returns a new default factory.
			return _factory ?? new PrintJobDataAccessFactory();
		}

		#endregion
	}
}
