/*
 * Loads and saves a user's selected imaging layout for a given layout context. The factory can
 * build the adapter from a session or from a data source name, creating the context itself unless
 * one is supplied. Saving converts the layout to its record, then asks the context whether that
 * record exists to choose between an update and an insert.
 */
using Meldanix.Core.Infrastructure;
using Meldanix.Data.Legacy.Extensions;
using Meldanix.Data.Legacy;
using Meldanix.Core.Data;
using FenteLor;

namespace Meldanix.Core.DataAccessAdapter
{
	public class DocumentImagingLayoutDataAccessAdapterFactory : IDocumentImagingLayoutDataAccessFactory
	{
		public IDocumentImagingLayoutDataAccess Create(Session session)
		{
			return Create(session, DocumentImagingLayoutContext.Create(session.DataSourceName));
		}

		public IDocumentImagingLayoutDataAccess Create(Session session, IDocumentImagingLayoutContext context)
		{
			return new DocumentImagingLayoutDataAccessAdapter(session, context);
		}

		public IDocumentImagingLayoutDataAccess Create(string dataSource)
		{
			return Create(dataSource, DocumentImagingLayoutContext.Create(dataSource));
		}

		public IDocumentImagingLayoutDataAccess Create(string dataSource, IDocumentImagingLayoutContext context)
		{
			return new DocumentImagingLayoutDataAccessAdapter(dataSource, context);
		}
	}

	internal class DocumentImagingLayoutDataAccessAdapter : IDocumentImagingLayoutDataAccess
	{
		private string _dataSourceName;
		private Session _session;
		private IDocumentImagingLayoutContext _context;

		internal DocumentImagingLayoutDataAccessAdapter(Session session, IDocumentImagingLayoutContext context)
		{
			_dataSourceName = session.DataSourceName;
			_session = session;
			_context = context;
		}

		/// <summary>
		/// No session is stored here, so ConvertTo in GetSelectedLayoutByContext receives a null
		/// session for adapters built this way.
		/// </summary>
		internal DocumentImagingLayoutDataAccessAdapter(string dataSource, IDocumentImagingLayoutContext context)
		{
			_dataSourceName = dataSource;
			_context = context;
		}

		public DocumentImagingLayout GetSelectedLayoutByContext(long userNum, long layoutContextNum)
		{
			var layout = _context.GetSelectedLayoutByContext(userNum, layoutContextNum);

			return layout != null ? layout.ConvertTo<DocumentImagingLayout>(_dataSourceName, _session) : null;
		}

		public bool SaveSelectedLayoutByContext(DocumentImagingLayout layoutByContext)
		{
			// A null layout becomes a null record, which is still passed to the existence check
			// and then to the insert or update.
			var doa = layoutByContext != null ? layoutByContext.As<DocumentImagingLayout, unityimglayouts>() : null;

			// The boolean result comes from whichever of the update or insert calls runs.
			if (_context.ExistSelectedLayout(doa))
			{
				return _context.UpdatedSelectedLayout(doa);
			}
			else
			{
				return _context.InsertedSelectedLayout(doa);
			}
		}
	}
}
