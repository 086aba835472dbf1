/*
 * Lists the scanxitmtyp rows, ordered by SCANFILENUM, through a DatabaseContext obtained from a
 * data source name or passed in directly. The query is a static field built once and shared by all
 * instances.
 */
using System.Collections.Generic;
using System.Linq;
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using FenteLor;
using static Meldanix.Data.StaticQuery.Select;

namespace Meldanix.Core.Infrastructure
{
	public class ScanBarCodeDocumentTypeContext : IScanBarCodeDocumentTypeContext
	{
		private DatabaseContext _context;
		private static IQuery _getScanBarCodeDocumentTypesQuery = From<scanxitmtyp>()
																			.OrderAscendingBy.Column(scanxitmtyp.Columns.SCANFILENUM)
																			.EndQuery;

		internal ScanBarCodeDocumentTypeContext(DatabaseContext context)
		{
			_context = context;
		}

		public static IScanBarCodeDocumentTypeContext Create(string dataSourceName)
		{
			return Create(new DatabaseContext(dataSourceName));
		}

		public static IScanBarCodeDocumentTypeContext Create(DatabaseContext context)
		{
			return new ScanBarCodeDocumentTypeContext(context);
		}

		/// <summary>
		/// Maps each returned row to a scanxitmtyp, keeping the SCANFILENUM order.
		/// </summary>
		public IEnumerable<scanxitmtyp> GetScanBarCodeDocumentTypesQuery()
		{
			return _context
					.Execute(_getScanBarCodeDocumentTypesQuery)
					.Select(x => x.GetDataObject<scanxitmtyp>());
		}
	}
}
