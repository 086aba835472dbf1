/*
 * Reads scan bar-code document types through a context and filters them by process. The factory
 * either creates the context from a data source name or uses one that is passed in, and the
 * adapter converts rows using that data source name.
 */
using Meldanix.Core.Batch;
using Meldanix.Core.Data;
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using FenteLor;
using Meldanix.Core.Infrastructure;
using Meldanix.Data.Legacy;

namespace Meldanix.Core.DataAccessAdapter
{
	public class ScanBarCodeDocumentTypeDataAccessAdapterFactory : IScanBarCodeDocumentTypeDataAccessFactory
	{
		public IScanBarCodeDocumentTypeDataAccess Create(string dataSourceName)
		{
			return Create(dataSourceName, ScanBarCodeDocumentTypeContext.Create(dataSourceName));
		}

		public IScanBarCodeDocumentTypeDataAccess Create(string dataSourceName, IScanBarCodeDocumentTypeContext context)
		{
			return new ScanBarCodeDocumentTypeDataAccessAdapter(dataSourceName, context);
		}
	}

	public class ScanBarCodeDocumentTypeDataAccessAdapter : IScanBarCodeDocumentTypeDataAccess
	{
		private string _dataSourceName;
		private IScanBarCodeDocumentTypeContext _context;

		internal ScanBarCodeDocumentTypeDataAccessAdapter(string dataSourceName, IScanBarCodeDocumentTypeContext context)
		{
			_dataSourceName = dataSourceName;
			_context = context;
		}

		public ScanBarCodeDocumentTypeList GetScanBarCodeDocumentTypes()
		{
			return _context.GetScanBarCodeDocumentTypesQuery().ConvertTo<scanxitmtyp, ScanBarCodeDocumentTypeList>(_dataSourceName);
		}

		public ScanBarCodeDocumentTypeList GetScanBarCodeDocumentTypesForScanBarCodeProcess(long id)
		{
			ScanBarCodeDocumentTypeList documentTypes = new ScanBarCodeDocumentTypeList();
			// Every type is loaded and then filtered in memory; with id 5, types whose process ID
			// is 0 or 5 are kept and all others are dropped.
			foreach (ScanBarCodeDocumentType documentType in GetScanBarCodeDocumentTypes())
			{
				// Show scanber code - Any Process
				if (documentType.ScanBarCodeProcessID == 0 || documentType.ScanBarCodeProcessID == id)
				{
					documentTypes.Add(documentType);
				}
			}
			return documentTypes;
		}
	}
}
