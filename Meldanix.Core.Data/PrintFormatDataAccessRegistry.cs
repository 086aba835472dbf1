/*
 * Provides one lazily created, process-wide registry for the print format data access factory.
 * InitializeFactory swaps in another factory for later GetService calls.
 */
using System;

namespace Meldanix.Core.Data
{
	public class PrintFormatDataAccessRegistry
	{
		#region Fields

		private IPrintFormatDataAccessFactory _factory;
		private static Lazy<PrintFormatDataAccessRegistry> _instance = 
			new Lazy<PrintFormatDataAccessRegistry>(() => 
				new PrintFormatDataAccessRegistry());

		#endregion

		#region Properties

		public static PrintFormatDataAccessRegistry Instance => _instance.Value;

		#endregion

		#region Constructors

		private PrintFormatDataAccessRegistry() {}

		#endregion

		#region Methods

		public void InitializeFactory(IPrintFormatDataAccessFactory factory)
		{
			_factory = factory;
		}

		/// <summary>
		/// This GetService is public, so code outside this assembly can also get the factory.
		/// </summary>
		public IPrintFormatDataAccessFactory GetService()
		{
			return _factory ?? new PrintFormatDataAccessFactory();
		}

		#endregion
	}
}
