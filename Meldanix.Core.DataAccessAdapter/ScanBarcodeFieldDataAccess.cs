/*
 * Reads scan bar-code field definitions. The factory overloads take either a data source name or a
 * Session, and create the context from the data source name when none is supplied. The full list
 * is converted with the stored session, which is null for adapters built from a name. The
 * per-process lookup builds each field from the scanfield part of joined rows, using the data
 * source name passed to the call rather than the stored one.
 */
using System.Collections.Generic;
using Meldanix.Core.Batch;
using Meldanix.Core.Data;
using Meldanix.Core.Infrastructure;
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using FenteLor;
using Meldanix.Data.Legacy;

namespace Meldanix.Core.DataAccessAdapter
{
	public class ScanBarcodeFieldDataAccessAdapterFactory : IScanBarcodeFieldDataAccessFactory
	{
		public IScanBarcodeFieldDataAccess Create(string dataSourceName)
		{
			return Create(dataSourceName, ScanBarcodeFieldContext.Create(dataSourceName));
		}

		public IScanBarcodeFieldDataAccess Create(string dataSourceName, IScanBarcodeFieldContext context)
		{
			return new ScanBarcodeFieldDataAccessAdapter(dataSourceName, context);
		}

		/// <summary>
		/// Returns an instance of IScanBarcodeFieldDataAccess
		/// </summary>
		/// <param name="session"></param>
		/// <returns></returns>
		public IScanBarcodeFieldDataAccess Create(Session session)
		{
			return Create(session, ScanBarcodeFieldContext.Create(session.DataSourceName));
		}

		/// <summary>
		/// Returns an IScanBarcodeFieldDataAccess instance given a context.
		/// </summary>
		/// <param name="session">The session.</param>
		/// <param name="context">Tge database context.</param>
		/// <returns></returns>
		public IScanBarcodeFieldDataAccess Create(Session session, IScanBarcodeFieldContext context)
		{
			return new ScanBarcodeFieldDataAccessAdapter(session, context);
		}
	}

	internal class ScanBarcodeFieldDataAccessAdapter : IScanBarcodeFieldDataAccess
	{
		private string _dataSourceName;
		private IScanBarcodeFieldContext _context;
		private Session _session;

		/// <summary>
		/// No session is stored here, so GetScanBarcodeFields passes a null session to ConvertTo.
		/// </summary>
		internal ScanBarcodeFieldDataAccessAdapter(string dataSourceName, IScanBarcodeFieldContext context)
		{
			_dataSourceName = dataSourceName;
			_context = context;
		}

		internal ScanBarcodeFieldDataAccessAdapter(Session session, IScanBarcodeFieldContext context)
		{
			_dataSourceName = session.DataSourceName;
			_session = session;
			_context = context;
		}

		public ScanBarCodeFieldList GetScanBarcodeFields()
		{
			return _context.GetAllScanfields().ConvertTo<scanfield, ScanBarCodeFieldList>(_dataSourceName, _session);
		}
		public ScanBarCodeFieldList GetScanBarcodeFieldsByScanBarCodeProcessID(string dataSourceName, long scanBarcodeID)
		{
			// Rows come back as aggregates, and only their scanfield object is used.
			IEnumerable<AggregateDataObject> aggregateRows = _context.GetScanBarcodeFieldsByScanBarCodeProcessID(scanBarcodeID);
			ScanBarCodeFieldList scanBarCodeFields = new ScanBarCodeFieldList();
			foreach (AggregateDataObject aggregateRow in aggregateRows)
			{
				// The dataSourceName parameter is used here, not _dataSourceName, so the two can
				// differ.
				ScanBarCodeField field = new ScanBarCodeField(dataSourceName, aggregateRow.GetDataObject<scanfield>());
				if (field != null)
                {
					scanBarCodeFields.Add(field);
				}
			}
			return scanBarCodeFields;
		}
	}
}
