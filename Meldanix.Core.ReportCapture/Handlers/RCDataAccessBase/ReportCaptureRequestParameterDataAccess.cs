/*
 * Writes ReportCaptureRequestParameter records through a DatabaseContext bound to one session's
 * data source. The constructor picks that database once. Insert and Update then hand each
 * parameter's BackingItem, not the wrapper itself, to that context.
 */
using Meldanix.Common;
using Meldanix.Data;
using FenteLor;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.Core.ReportCapture.Handlers.RCDataAccessBase
{
	internal class ReportCaptureRequestParameterDataAccess
	{
		#region Private Members

		private readonly DatabaseContext _dbContext;

		#endregion

		#region Constructor

		public ReportCaptureRequestParameterDataAccess(Session session)
		{
			Guard.VerifyArgumentNotNull(session, nameof(session));
			// The data source name is read once here, so every later Insert and Update goes to
			// this database.
			_dbContext = new DatabaseContext(session.DataSourceName);
		}

		#endregion


		#region Public Methods

		internal void Insert(ReportCaptureRequestParameter reportCaptureRequestParameters)
		{
			_dbContext.Insert(reportCaptureRequestParameters.BackingItem, false);
		}

		internal void Update(ReportCaptureRequestParameter reportCaptureRequestParameters)
		{
			_dbContext.Update(reportCaptureRequestParameters.BackingItem);
		}
		#endregion
	}
}
