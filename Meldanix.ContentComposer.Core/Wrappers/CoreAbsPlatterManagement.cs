/*
 * Reads a document page's stream from platter management and returns it as an AbsStream, which
 * disposes the stream when the caller disposes it.
 */
using Meldanix.Core.PlatterManagement;

namespace Meldanix.ContentComposer.Core.Wrappers
{
	public class CoreAbsPlatterManagement : ICoreAbsPlatterManagement
	{
		private readonly IPlatterManagement _pm;

		public CoreAbsPlatterManagement( IPlatterManagement pm )
		{
			_pm = pm;
		}

		public IAbsStream GetDocStream(IDocumentPage page)
		{
			// Only Meldanix.Core.DocumentPage pages pass this cast.
			return new AbsStream( _pm.GetDocStream( (Meldanix.Core.DocumentPage) page ));
		}
	}
}
