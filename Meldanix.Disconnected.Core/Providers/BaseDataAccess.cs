/*
 * Base for data-access classes: it keeps the OnBaseDataContext given at construction and exposes
 * it to subclasses through DataContext.
 */
using Meldanix.Common;
using Meldanix.Disconnected.Core.DataContexts;

namespace Meldanix.Disconnected.Core.Providers
{
	internal class BaseDataAccess
	{
		private readonly OnBaseDataContext _context;

		protected BaseDataAccess(OnBaseDataContext context)
		{
			_context = context;
		}

		protected OnBaseDataContext DataContext
		{
			get { return _context; }
		}
	}
}
