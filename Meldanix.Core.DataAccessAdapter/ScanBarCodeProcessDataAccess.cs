/*
 * Loads scan bar-code processes through a context and converts them to domain objects. The factory
 * builds the adapter either from a Session, keeping both its data source name and the session, or
 * from a bare data source name, in which case no session is held. Both the list lookup and the
 * single lookup pass the stored session to ConvertTo.
 */
using Meldanix.Core.Batch;
using Meldanix.Core.Data;
using Meldanix.Data.StaticQuery;
using FenteLor;
using Meldanix.Data.Legacy;
using Meldanix.Data;
using Meldanix.Core.Infrastructure;

namespace Meldanix.Core.DataAccessAdapter
{
	public class ScanBarCodeProcessDataAccessAdapterFactory : IScanBarCodeProcessDataAccessFactory
	{
		public IScanBarCodeProcessDataAccess Create(Session session)
		{
			return Create(session, ScanBarCodeProcessContext.Create(session.DataSourceName));
		}

		public IScanBarCodeProcessDataAccess Create(Session session, IScanBarCodeProcessContext context)
		{
			return new ScanBarCodeProcessDataAccessAdapter(session, context);
		}


		public IScanBarCodeProcessDataAccess Create(string dataSourceName)
		{
			return Create(dataSourceName, ScanBarCodeProcessContext.Create(dataSourceName));
		}

		public IScanBarCodeProcessDataAccess Create(string dataSourceName, IScanBarCodeProcessContext context)
		{
			return new ScanBarCodeProcessDataAccessAdapter(dataSourceName, context);
		}
	}

	internal class ScanBarCodeProcessDataAccessAdapter : IScanBarCodeProcessDataAccess
	{
		private string _dataSourceName;
		private IScanBarCodeProcessContext _context;
		private Session _session;

		internal ScanBarCodeProcessDataAccessAdapter(Session session, IScanBarCodeProcessContext context)
		{
			_dataSourceName = session.DataSourceName;
			_session = session;
			_context = context;
		}

		/// <summary>
		/// _session stays null here, so ConvertTo receives a null session for adapters built this
		/// way.
		/// </summary>
		internal ScanBarCodeProcessDataAccessAdapter(string dataSourceName, IScanBarCodeProcessContext context)
		{
			_dataSourceName = dataSourceName;
			_context = context;
		}

		public ScanBarcodeProcessList GetScanBarCodeProcesses()
		{
			return _context.GetScanBarCodeProcesses().ConvertTo<scanfiledesc, ScanBarcodeProcessList>(_dataSourceName, _session);
		}
		public ScanBarCodeProcess GetScanBarCodeProcess(long scanBarCodeID)
		{
			scanfiledesc process = _context.GetScanBarCodeProcess(scanBarCodeID);
			// An ID with no matching row returns null instead of being converted.
			if (process == null) { return null; }
			return process.ConvertTo<scanfiledesc, ScanBarCodeProcess>(_dataSourceName, _session);
		}
	}
}
