using Meldanix.Common;
using Meldanix.Workflow.PropertyBags;

namespace Meldanix.WorkView.Core
{
	/// <summary>
	/// Factory for report manager instances.
	/// </summary>
	public class ReportManagerFactory : IReportManagerFactory
	{
		private readonly IPropertyBagProvider _propertyBagProvider;
		private readonly IDataObjectHelper _dataObjectHelper;

		/// <summary>
		/// Constructs the report manager factory.
		/// </summary>
		/// <param name="propertyBagProvider">Property bag provider for the instance we're creating</param>
		/// <param name="dataObjectHelper">Data object helper.</param>
		public ReportManagerFactory(IPropertyBagProvider propertyBagProvider, IDataObjectHelper dataObjectHelper)
		{
			// Both dependencies are checked here, so a missing one fails at construction rather
			// than later in CreateReportManager.
			Guard.VerifyArgumentNotNull(propertyBagProvider, nameof(propertyBagProvider));
			Guard.VerifyArgumentNotNull(dataObjectHelper, nameof(dataObjectHelper));
			
			this._propertyBagProvider = propertyBagProvider;
			this._dataObjectHelper = dataObjectHelper;
		}

		/// <summary>
		/// Create a report data manager for external class data.
		/// </summary>
		/// <param name="session">An active WorkView session</param>
		/// <returns>Report data manager</returns>
		public IReportManager CreateReportManager(ISession session)
		{
			Guard.VerifyArgumentNotNull(session, nameof(session));

			// A new manager is made on every call, and each one shares this factory's property bag
			// provider and data object helper.
			return new ReportManager(session, this._propertyBagProvider, this._dataObjectHelper);
		}
	}
}
